/*
 * Shows a modal custom message window and returns the user's answer, with a second variant that
 * also returns a checkbox state. Each call builds a new window, configures it, blocks on
 * ShowDialog, then copies results out before disposal.
 */
using System.Windows.Forms;

namespace Prescription;

public static class RevMsgBox
{
	public static int Show(string sText, string sTitle = "", float fSize = 9f, string bt = "btOK", MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton def = MessageBoxDefaultButton.Button1)
	{
		var btRtn = -1;
		using (var f = new RevMsgWindow())
		{
			f.SetFontSize(fSize);
			if (icon != MessageBoxIcon.None) f.SetImage(icon);

			f.SetTitle(sTitle);
			f.SetResult(bt);
			f.SetMessage(sText);
			f.SetDefButton(def);
			f.ShowDialog();
			// Read before the using block ends and disposes the window.
			btRtn = f.btRtn;
		}

		return btRtn;
	}

	public static int[] ShowWithCheck(string sText, string sTitle = "", float fSize = 9f, string bt = "OK", MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton def = MessageBoxDefaultButton.Button1)
	{
		// Slot 0 holds the button result, slot 1 the checkbox result.
		var theRslt = new int[] { -1, 0 };
		using (var f = new RevMsgWindow())
		{
			f.SetFontSize(fSize);
			f.ShowCheck();
			if (icon != MessageBoxIcon.None) f.SetImage(icon);

			f.SetTitle(sTitle);
			f.SetResult(bt);
			f.SetMessage(sText);
			f.SetDefButton(def);
			f.ShowDialog();
			theRslt[0] = f.btRtn;
			theRslt[1] = f.ckRtn;
		}

		return theRslt;
	}
}
