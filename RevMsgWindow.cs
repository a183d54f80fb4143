/*
 * Builds a topmost fixed dialog with an optional icon, a message label, an optional checkbox and a
 * row of buttons, and reports the outcome through the public fields. The caller configures it
 * through the Set methods and then shows it. SetImage and SetResult change what SetMessage
 * measures, so they come before it, and SetDefButton needs the buttons that SetResult creates. A
 * button click records the button's number and the checkbox state, then closes the form.
 */
namespace Prescription
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// RevMsgBoxが表示するメッセージウィンドウ(ボタン名は"btOK"または"|"区切りの表示名)
    /// </summary>
    public class RevMsgWindow : Form
    {
        /// <summary>押されたボタンの番号(1から)、押されずに閉じた場合は-1</summary>
        public int btRtn = -1;
        /// <summary>チェックボックスの状態(1:チェックあり)</summary>
        public int ckRtn = 0;

        private PictureBox picIcon = new PictureBox();
        private Label lblMessage = new Label();
        private CheckBox chkCheck = new CheckBox();
        private FlowLayoutPanel pnlButton = new FlowLayoutPanel();

        public RevMsgWindow()
        {
            Text = "";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;

            picIcon.Size = new Size(32, 32);
            picIcon.Location = new Point(12, 12);
            picIcon.Visible = false;
            lblMessage.AutoSize = true;
            // Width is capped at 560 while height 0 leaves it unbounded, so long text wraps and
            // grows downward.
            lblMessage.MaximumSize = new Size(560, 0);
            lblMessage.Location = new Point(12, 16);
            chkCheck.Text = "今後表示しない";
            chkCheck.AutoSize = true;
            chkCheck.Visible = false;
            pnlButton.AutoSize = true;
            pnlButton.FlowDirection = FlowDirection.RightToLeft;
            pnlButton.WrapContents = false;
            Controls.AddRange(new Control[] { picIcon, lblMessage, chkCheck, pnlButton });
        }

        public void SetFontSize(float fSize)
        {
            // Keeps the current family but builds a new font at the given size with default style;
            // child controls without their own font follow it.
            Font = new Font(Font.FontFamily, fSize);
        }

        public void SetImage(MessageBoxIcon icon)
        {
            // Any other value, including None, shows the information icon; Hand and Stop share
            // Error's value, and Exclamation shares Warning's.
            Icon sysIcon = SystemIcons.Information;
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    sysIcon = SystemIcons.Error;
                    break;
                case MessageBoxIcon.Warning:
                    sysIcon = SystemIcons.Warning;
                    break;
                case MessageBoxIcon.Question:
                    sysIcon = SystemIcons.Question;
                    break;
            }
            picIcon.Image = sysIcon.ToBitmap();
            picIcon.Visible = true;
            // Moves the message right of the 32-pixel icon: 12 + 32 + 12 gives a left edge of 56.
            lblMessage.Left = picIcon.Right + 12;
        }

        public void SetTitle(string sTitle)
        {
            Text = sTitle;
        }

        public void SetResult(string bt)
        {
            // The literal "btOK" yields one OK button; anything else is split on '|', so "Yes|No"
            // gives buttons 1 and 2, and an empty string gives one blank button.
            string[] captions = bt == "btOK" ? new string[] { "OK" } : bt.Split('|');
            pnlButton.Controls.Clear();
            // 右から左へ並べるため、最後のボタンから追加する
            for (int i = captions.Length - 1; i >= 0; i--)
            {
                Button b = new Button();
                b.Text = captions[i];
                b.AutoSize = true;
                b.MinimumSize = new Size(88, 28);
                // The 1-based caption position kept in Tag is what the click handler and
                // SetDefButton read back.
                b.Tag = i + 1;
                b.Click += (s, e) =>
                {
                    btRtn = (int)((Button)s).Tag;
                    ckRtn = chkCheck.Checked ? 1 : 0;
                    Close();
                };
                pnlButton.Controls.Add(b);
            }
        }

        public void SetMessage(string sText)
        {
            lblMessage.Text = sText;
            chkCheck.Location = new Point(lblMessage.Left, lblMessage.Bottom + 12);
            int iTop = (chkCheck.Visible ? chkCheck.Bottom : lblMessage.Bottom) + 16;
            pnlButton.Location = new Point(12, iTop);
            // Forces the auto-sized panel to lay out its buttons now, so Right and Width include
            // them before they are measured.
            pnlButton.PerformLayout();
            // Example: a label ending at 400 and a panel ending at 212 give 400; the panel then
            // moves to 400 minus its width, right-aligned under the text, and the client area
            // becomes 412 wide.
            int iWidth = System.Math.Max(lblMessage.Right, pnlButton.Right);
            pnlButton.Left = iWidth - pnlButton.Width;
            ClientSize = new Size(iWidth + 12, pnlButton.Bottom + 12);
        }

        public void SetDefButton(MessageBoxDefaultButton def)
        {
            // Button1 and any other value map to 1; if that number exceeds the buttons created,
            // nothing matches and AcceptButton stays as it was.
            int iIndex = def == MessageBoxDefaultButton.Button2 ? 2 : def == MessageBoxDefaultButton.Button3 ? 3 : 1;
            foreach (Button b in pnlButton.Controls)
            {
                if ((int)b.Tag == iIndex)
                {
                    AcceptButton = b;
                    ActiveControl = b;
                }
            }
        }

        public void ShowCheck()
        {
            chkCheck.Visible = true;
        }
    }
}
