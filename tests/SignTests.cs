/*
 * Checks signing end to end: the signer list form saves new entries, the /token command and a
 * desktop shortcut create a per-signer token file that disposing XmlSign removes, the PIN cache
 * keeps or drops PINs by card and hours, and /shomei commands register signed XML through the
 * terminal. The module is picked by ShomeiAppliIndex2, set per test before running the program or
 * changed mid-test by SetModule. SIGNSTUB_CARD switches the card the signing side presents and is
 * reset in a finally block each time it is set.
 */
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
            // A file named by adapter port and signer ID; the tests treat its existence as being
            // logged in.
            return Path.Combine(Helpers.Stubs, "sign", "state", "token_3000_" + sID);
        }

        [Fact]
        public void TokenCommandLogsInUntilLogout()
        {
            Helpers.NewSetting(s => s.ShomeiAppliIndex2 = (int)RemoteComp.FP_MYSECURE2);
            // Removing any leftover token first means the later existence check proves this run
            // created it.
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
                // Searches nested controls by name; indexing [0] throws when the name is not
                // found.
                Control Find(string s) => f.Controls.Find(s, true)[0];
                Find("txID").Text = "D2";
                Find("txName").Text = "医師 二郎";
                ((Button)Find("btAdd")).PerformClick();
                ((Button)Find("btOK")).PerformClick();
                // OK closes with DialogResult.OK and stores the list, so the fresh SetDoc below
                // reads it from the saved file.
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
            // The shortcut is a desktop-entry style text file; the command follows the Exec=
            // prefix, whose five characters are cut off.
            string sExec = File.ReadAllLines(sFile).First(l => l.StartsWith("Exec=")).Substring(5);
            Assert.Contains("/token 3 \"T-LNK\" \"医師 三郎\"", sExec);

            // ショートカットのコマンド(テストの Prescription.exe に置き換えて)を実行する
            sExec = sExec.Replace(Application.ExecutablePath, Path.Combine(Helpers.Dir, "Prescription.exe"));
            // The command is wrapped in single quotes for sh -c, so its double-quoted ID and name
            // stay single arguments.
            using (Process p = Process.Start(new ProcessStartInfo("sh", "-c '" + sExec + "'") { UseShellExecute = false, WorkingDirectory = Helpers.Dir }))
            {
                p.WaitForExit();
            }
            Assert.True(File.Exists(Token("T-LNK")));
            // Disposing logs the signer out so the token does not carry into other tests.
            using (new XmlSign("T-LNK")) { }
        }

        [Fact]
        public void PinCacheHoldsFirstPinForSameCardWithinHours()
        {
            Helpers.NewSetting();
            using (XmlSign xs = new XmlSign((int)SignComp.HPKI))
            {
                xs.SetPinCache(true, "");
                Assert.Equal("", xs.CheckPinCache(true, 8m));
                xs.SetPinCache(true, "1234");
                xs.SetPinCache(true, "9999");            // 保持中は置き換えない
                Assert.Equal("1234", xs.CheckPinCache(true, 8m));
                Assert.Equal("", xs.CheckPinCache(false, 8m));   // 使わない設定なら返さない

                // 別のカード(証明書が違う)なら返さず、そのカードで入力したPINを保持し直す
                Environment.SetEnvironmentVariable("SIGNSTUB_CARD", "other");
                try
                {
                    Assert.Equal("", xs.CheckPinCache(true, 8m));
                    xs.SetPinCache(true, "5678");
                    Assert.Equal("5678", xs.CheckPinCache(true, 8m));
                    Assert.Equal("", xs.CheckPinCache(true, 0.9m));  // 時間は切り捨て(0時間)
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SIGNSTUB_CARD", null);
                }

                xs.SetPinCache(false, "1234");           // 使わない設定は保持分も消す
                // Disabling clears the flag and held PIN kept on Program, not just state in this
                // instance.
                Assert.False(Program.workPinCache);
                Assert.Equal("", Program.workPIN);
            }
        }

        /// <summary>資格確認端末の代替が登録した処方箋(prescriptions.json)</summary>
        private static string Kept(string sWork)
        {
            return File.ReadAllText(Path.Combine(sWork, "state", "prescriptions.json"));
        }

        /// <summary>署名付きXML(代替が保持する処方箋情報のBase64を戻したもの)に署名があるか</summary>
        private static bool HasSignedPayload(string sWork)
        {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Kept(sWork), "\"payload\": \"([^\"]+)\"");
            // If no payload field matches, the group value is empty, which decodes to no bytes and
            // yields false.
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value)).Contains("<Signature><SignatureValue>");
        }

        [Fact]
        public void ShomeiWithCardRegistersSignedXmlAndRefusesWrongPin()
        {
            string sWork = Helpers.Work("shomei");
            using (Helpers.StartTerminal(sWork, s => s.ShomeiAppliIndex2 = (int)SignComp.HPKI))
            {
                // The argument after the CSV is the PIN; a wrong one makes signing fail with
                // ADD_SIGN_ERR.
                Assert.Equal(ErrCode.ADD_SIGN_ERR & 0xFF, Helpers.Run(out _, "/shomei", "S1", Helpers.Data("a.csv"), "9999", "1", "1"));
                Assert.Equal(0, Helpers.Run(out string sOut, "/shomei", "S2", Helpers.Data("a.csv"), "1234", "1", "1"));
                // A single /shomei registration prints nothing to stdout, unlike the multi-sheet
                // commands that print IDs.
                Assert.Equal("", sOut.Trim());
                Assert.True(HasSignedPayload(sWork));
            }
        }

        [Fact]
        public void SignatureThatDoesNotVerifyIsRefusedWhenChecked()
        {
            string sWork = Helpers.Work("verify");
            using (Helpers.StartTerminal(sWork, s => s.ShomeiAppliIndex2 = (int)SignComp.MS))
            {
                // 信頼されていない別のカードで署名する
                Environment.SetEnvironmentVariable("SIGNSTUB_CARD", "other");
                try
                {
                    // The argument after the PIN turns verification on: with 1 the untrusted
                    // card's signature is refused with VERIFY_SIGN_ERR, with 0 the same
                    // registration succeeds.
                    Assert.Equal(ErrCode.VERIFY_SIGN_ERR & 0xFF, Helpers.Run(out _, "/shomei", "V1", Helpers.Data("a.csv"), "1234", "1", "1"));
                    Assert.Equal(0, Helpers.Run(out _, "/shomei", "V2", Helpers.Data("a.csv"), "1234", "0", "1"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SIGNSTUB_CARD", null);
                }
            }
        }

        [Fact]
        public void ModuleIndexChoosesToolRemoteOrNone()
        {
            string sWork = Helpers.Work("dispatch");
            string sTool = Path.Combine(Helpers.Stubs, "sign", "state", "tool_token_T-DSP");
            File.Delete(sTool);
            File.Delete(Token("T-DSP"));
            // The settings name the signer and the external signing program, so /token 7 and
            // /shomei act for T-DSP without a PIN.
            using (Helpers.StartTerminal(sWork, s =>
            {
                s.ShomeiAppliIndex2 = (int)RemoteComp.MD_SOLUTION;
                s.ShomeiID = "T-DSP";
                s.ShomeiName = "医師 四郎";
                s.MelsignExe = Path.Combine(Helpers.Dir, "PrescriptionSign.exe");
            }))
            {
                // 外部署名ツール：ログイン(PrePinCache)前は署名できない
                Assert.Equal(ErrCode.ADD_SIGN_ERR & 0xFF, Helpers.Run(out _, "/shomei", "D1", Helpers.Data("a.csv"), "", "1", "1"));
                // Logging in through /token creates the tool's token, after which the same /shomei
                // call succeeds.
                Assert.Equal(0, Helpers.Run(out _, "/token", "7", "T-DSP", "医師 四郎"));
                Assert.Equal(0, Helpers.Run(out _, "/shomei", "D2", Helpers.Data("a.csv"), "", "1", "1"));

                // リモート署名：トークン取得後はPINなし。検証できないモジュールは署名検証の指定があっても検証しない
                SetModule((int)RemoteComp.FP_MYSECURE2);
                Assert.Equal(0, Helpers.Run(out _, "/token", "2", "T-DSP", "医師 四郎"));
                Assert.Equal(0, Helpers.Run(out _, "/shomei", "D3", Helpers.Data("a.csv"), "", "1", "1"));
                using (new XmlSign("T-DSP")) { }

                SetModule(0);
                // With module index 0 no signing module is chosen, so even a valid PIN ends in
                // SIGN_NOT_SELECT.
                Assert.Equal(ErrCode.SIGN_NOT_SELECT & 0xFF, Helpers.Run(out _, "/shomei", "D4", Helpers.Data("a.csv"), "1234", "1", "1"));
            }
            File.Delete(sTool);
        }

        [Fact]
        public void SignedChangeAndMultiRegisterWithOnePin()
        {
            string sWork = Helpers.Work("multi");
            using (Helpers.StartTerminal(sWork, s => s.ShomeiAppliIndex2 = (int)SignComp.HPKI))
            {
                // The PIN follows the request ID and is given once for both sheets; the output
                // lists both issued IDs separated by commas.
                Assert.Equal(0, Helpers.Run(out string sOut, "/syomei_multi", "M1", "1234", Helpers.Data("a.csv"), "", Helpers.Data("b.csv"), "", "", "1"));
                string[] ids = sOut.Trim().Split(',');
                Assert.Equal(2, ids.Length);

                // Passing ids[0] after the flags makes this a signed change; the regex confirms
                // that ID's record now has status changed.
                Assert.Equal(0, Helpers.Run(out _, "/shomei", "C1", Helpers.Data("b.csv"), "1234", "1", "1", ids[0]));
                Assert.Matches("\"id\": \"" + ids[0] + "\"[^}]*\"status\": \"changed\"", Kept(sWork));

                // 1枚目のCSVなしでIDだけ指定すると、その処方箋を取り消す
                Assert.Equal(0, Helpers.Run(out _, "/syomei_multi", "M2", "1234", "", ids[1], Helpers.Data("a.csv"), "", "", "1"));
                Assert.Matches("\"id\": \"" + ids[1] + "\"[^}]*\"status\": \"cancelled\"", Kept(sWork));
            }
        }

        /// <summary>試験用の設定の署名モジュールを変える</summary>
        private static void SetModule(int iModule)
        {
            SetDoc sd = new SetDoc();
            sd.appSettings.ShomeiAppliIndex2 = iModule;
            sd.Save();
            // The program started by Helpers.Run runs from Helpers.Dir, so the saved settings file
            // is copied there, overwriting the old one, for the next run to use the new module.
            File.Copy(SetDoc.SettingPath, Path.Combine(Helpers.Dir, SetDoc.SETTING_FILE), true);
        }
    }
}
