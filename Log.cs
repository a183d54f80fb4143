/*
 * Appends timestamped lines to per-day files in the log folder. Trace lines are written only when
 * ChkTrace is set, and error lines are always written, then optionally followed by a message box.
 * Both writers pass through LogFile.Append, which builds the file name from the kind and today's
 * date.
 */
namespace Prescription
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// トレースログ(設定でトレース出力が有効な場合のみ、log/Trace_yyyyMMdd.log に追記)
    /// </summary>
    public static class TraceLog
    {
        public static void Write(string sMes, Exception ex = null)
        {
            if (new SetDoc().appSettings.ChkTrace)
            {
                LogFile.Append("Trace", sMes, ex);
            }
        }

        public static void CmdsWrite(string[] cmds)
        {
            Write("起動パラメータ：" + string.Join(" ", cmds));
        }
    }

    /// <summary>
    /// エラーログ(log/Error_yyyyMMdd.log に追記、設定でメッセージ表示が有効ならメッセージボックス表示)
    /// </summary>
    public static class ErrorLog
    {
        public static void Write(string sMes, Exception ex = null, bool bMsgBox = true)
        {
            LogFile.Append("Error", sMes, ex);
            // The box appears only when the caller asks for it and ChkMsgbox is set, and the log
            // line has already been written either way.
            if (bMsgBox && new SetDoc().appSettings.ChkMsgbox)
            {
                RevMsgBox.Show(sMes + (ex != null ? "\r\n" + ex.Message : ""), "エラー", 9f, "btOK", MessageBoxIcon.Error);
            }
        }
    }

    static class LogFile
    {
        public static void Append(string sKind, string sMes, Exception ex)
        {
            // Any failure, such as folder creation or a locked file, is swallowed, so logging
            // never throws into the caller and the line is simply lost.
            try
            {
                string sDir = Path.Combine(Application.StartupPath, Program.LOG_DIR);
                Directory.CreateDirectory(sDir);
                string sFile = Path.Combine(sDir, sKind + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                // Each line holds a millisecond timestamp, a tab and the message, plus, when an
                // exception is given, another tab and its full ToString text, which can span
                // several lines.
                string sLine = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "\t" + sMes + (ex != null ? "\t" + ex.ToString() : "");
                File.AppendAllText(sFile, sLine + Environment.NewLine, Encoding.UTF8);
            }
            catch
            {
            }
        }
    }
}
