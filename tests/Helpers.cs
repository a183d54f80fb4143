using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Prescription;

namespace Prescription.Tests
{
    /// <summary>
    /// 試験用の作業フォルダと設定ファイル、プログラムのコマンド起動
    /// </summary>
    static class Helpers
    {
        /// <summary>試験の出力フォルダ(Prescription.exeと、そのコマンドが読む設定ファイルの場所)</summary>
        public static string Dir { get { return Path.GetDirectoryName(typeof(Helpers).Assembly.Location); } }

        /// <summary>作業フォルダ(毎回空にする)</summary>
        public static string Work(string sName)
        {
            string s = Path.Combine(Dir, "work", sName);
            // Deletes what an earlier run left, so each test starts with an empty folder.
            if (Directory.Exists(s)) Directory.Delete(s, true);
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>既定値から設定を作り直して保存する</summary>
        public static SetDoc NewSetting(Action<MySetting> edit = null)
        {
            // Removes the previous test's file before a new SetDoc is made and saved.
            File.Delete(SetDoc.SettingPath);
            SetDoc sd = new SetDoc();
            // edit runs before Save, so its changes are what gets written.
            edit?.Invoke(sd.appSettings);
            sd.Save();
            // 試験内の呼出(Application.StartupPath)とコマンド起動の両方に同じ設定を置く
            File.Copy(SetDoc.SettingPath, Path.Combine(Dir, SetDoc.SETTING_FILE), true);
            return sd;
        }

        /// <summary>リポジトリのstubsフォルダ</summary>
        public static string Stubs { get { return Path.GetFullPath(Path.Combine(Dir, "..", "..", "..", "..", "stubs")); } }

        /// <summary>
        /// 資格確認端末の代替(stubs/terminal.py)を作業フォルダで起動し、設定をそのフォルダに向ける
        /// </summary>
        public static Terminal StartTerminal(string sWork, Action<MySetting> edit = null)
        {
            NewSetting(s =>
            {
                s.ReqDir = Path.Combine(sWork, "req");
                s.ResDir = Path.Combine(sWork, "res");
                s.CSVDir = Path.Combine(sWork, "csv");
                s.HospCode = "1312345678";
                s.TimeOutCount = 10;
                // edit runs last, so a test's own values override these, as the comm check does
                // with its shorter TimeOutCount.
                edit?.Invoke(s);
            });
            foreach (string d in new[] { "req", "res", "csv" }) Directory.CreateDirectory(Path.Combine(sWork, d));
            var psi = new ProcessStartInfo("python3", string.Format("\"{0}\" --req \"{1}/req\" --res \"{1}/res\" --state \"{1}/state\"", Path.Combine(Stubs, "terminal.py"), sWork));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            p.StandardOutput.ReadLine();    // 起動メッセージ
            return new Terminal(p);
        }

        /// <summary>終了時に代替プロセスを止める</summary>
        public class Terminal : IDisposable
        {
            private Process p;
            public Terminal(Process p) { this.p = p; }
            /// <summary>
            /// Waits for the killed process to exit before the next test reuses its folders.
            /// </summary>
            public void Dispose() { p.Kill(); p.WaitForExit(); p.Dispose(); }
        }

        /// <summary>試験データ(tests/data)のファイル</summary>
        public static string Data(string sName)
        {
            return Path.GetFullPath(Path.Combine(Dir, "..", "..", "..", "data", sName));
        }

        /// <summary>プログラムをコマンドで起動し、終了コードと標準出力を返す</summary>
        public static int Run(out string sOut, params string[] args)
        {
            // Every argument is wrapped in double quotes, so an empty argument still counts as
            // one.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "Prescription.exe") + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.WorkingDirectory = Dir;
            using (Process p = Process.Start(psi))
            {
                // Reading all output before WaitForExit keeps a full stdout pipe from stalling the
                // child.
                sOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Only the exit code's low byte comes through, so callers compare against code &
                // 0xFF.
                return p.ExitCode;
            }
        }
    }
}
