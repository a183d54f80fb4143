using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>署名者リスト・リモート署名認証トークン・PINキャッシュ・署名付き登録(署名モジュールの代替 stubs/sign)</summary>
    public class SignTests
    {
        /// <summary>リモート署名の代替が持つ認証トークン(アダプタポート既定3000)</summary>
        private static string Token(string sID)
        {
            return Path.Combine(Helpers.Stubs, "sign", "state", "token_3000_" + sID);
        }

        [Fact]
        public void TokenCommandLogsInUntilLogout()
        {
            Helpers.NewSetting(s => s.ShomeiAppliIndex2 = (int)RemoteComp.FP_MYSECURE2);
            File.Delete(Token("T-CMD"));

            Assert.Equal(0, Helpers.Run(out _, "/token", "2", "T-CMD", "医師 一郎"));
            Assert.True(File.Exists(Token("T-CMD")));

            // 設定のモジュールがリモート署名ならログアウトする
            using (new XmlSign("T-CMD")) { }
            Assert.False(File.Exists(Token("T-CMD")));
        }

        [Fact]
        public void SignerListAddsOnceAndOkSavesIt()
        {
            Helpers.NewSetting(s => s.ShomeiList.Add(new Shomeisha("D1", "医師 一郎")));
            using (frmShomeiID f = new frmShomeiID())
            {
                f.Show();
                Control Find(string s) => f.Controls.Find(s, true)[0];
                Find("txID").Text = "D2";
                Find("txName").Text = "医師 二郎";
                ((Button)Find("btAdd")).PerformClick();
                ((Button)Find("btOK")).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
            SetDoc sd = new SetDoc();
            Assert.Equal(new[] { "D1", "D2" }, sd.appSettings.ShomeiList.Select(x => x.ID).ToArray());
        }

        [Fact]
        public void ShortcutRunsTokenCommandForTheSigner()
        {
            string sWork = Helpers.Work("shortcut");
            Helpers.NewSetting(s => s.ShomeiAppliIndex2 = (int)RemoteComp.FP_DESKTOP);
            File.Delete(Token("T-LNK"));

            string sFile = frmToken.CreateShortcut(sWork, (int)RemoteComp.FP_DESKTOP, new Shomeisha("T-LNK", "医師 三郎"));
            string sExec = File.ReadAllLines(sFile).First(l => l.StartsWith("Exec=")).Substring(5);
            Assert.Contains("/token 3 \"T-LNK\" \"医師 三郎\"", sExec);

            // ショートカットのコマンド(テストの Prescription.exe に置き換えて)を実行する
            sExec = sExec.Replace(Application.ExecutablePath, Path.Combine(Helpers.Dir, "Prescription.exe"));
            using (Process p = Process.Start(new ProcessStartInfo("sh", "-c '" + sExec + "'") { UseShellExecute = false, WorkingDirectory = Helpers.Dir }))
            {
                p.WaitForExit();
            }
            Assert.True(File.Exists(Token("T-LNK")));
            using (new XmlSign("T-LNK")) { }
        }

        [Fact]
        public void PinCacheHoldsFirstPinForSameCardWithinHours()
        {
            Helpers.NewSetting();
            using (XmlSign xs = new XmlSign((int)SignComp.HPKI))
            {
                xs.SetPinCash(true, "");
                Assert.Equal("", xs.CheckPinCash(true, 8m));
                xs.SetPinCash(true, "1234");
                xs.SetPinCash(true, "9999");            // 保持中は置き換えない
                Assert.Equal("1234", xs.CheckPinCash(true, 8m));
                Assert.Equal("", xs.CheckPinCash(true, 0.9m));  // 時間は切り捨て(0時間)
                Assert.Equal("", xs.CheckPinCash(false, 8m));   // 使わない設定なら返さない

                // 別のカード(証明書が違う)なら返さない
                Environment.SetEnvironmentVariable("SIGNSTUB_CARD", "other");
                try
                {
                    Assert.Equal("", xs.CheckPinCash(true, 8m));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SIGNSTUB_CARD", null);
                }

                xs.SetPinCash(false, "1234");           // 使わない設定は保持分も消す
                Assert.False(Program.workPinCash);
                Assert.Equal("", Program.workPIN);
            }
        }
    }
}
