/*
 * Drives the built program through Helpers.Run against a terminal started in each test's own work
 * folder, then checks exit codes, the response XML files it leaves and the prescription states it
 * keeps in state/prescriptions.json. Each test registers first and reads the issued ID back from
 * the response file named after the request ID given on the command line, so change, cancel and
 * copy commands act on a real ID. Error exit codes are compared as the low eight bits of the
 * ErrCode constant, and the last two tests call OnShikaku in-process.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>処方箋の登録・変更・取消・控え(資格確認端末の代替を相手に)</summary>
    public class RegistTests
    {
        /// <summary>応答を残す設定(ChkResSave)で代替を起動</summary>
        static Helpers.Terminal Start(string sWork, bool bAutoHikae = false)
        {
            // ChkResSave keeps the response files so ResID can read IDs from them, and copies go
            // to the work folder's pdf subfolder where the copy tests look for them.
            return Helpers.StartTerminal(sWork, s => { s.ChkResSave = true; s.HikaePDFDir = Path.Combine(sWork, "pdf"); s.AutoHikae = bAutoHikae; });
        }

        /// <summary>ResDirに残った応答の処方箋ID</summary>
        static string ResID(string sWork, string sPattern)
        {
            // Waits for a response file matching the pattern and returns its first PrescriptionId;
            // First throws when there is none, which fails the test.
            return CheckTests.WaitRes(sWork, sPattern).Descendants("PrescriptionId").First().Value;
        }

        /// <summary>代替が保持する処方箋の状態</summary>
        static string State(string sWork, string sID)
        {
            string s = File.ReadAllText(Path.Combine(sWork, "state", "prescriptions.json"));
            // The lazy [^{}]* keeps the match inside one JSON object, so the status found is the
            // one that follows this ID in the same record; with no match Groups[1].Value is an
            // empty string, which then fails the equality checks.
            return Regex.Match(s, "\"id\": \"" + sID + "\"[^{}]*?\"status\": \"(\\w+)\"").Groups[1].Value;
        }

        /// <summary>登録で新しい処方箋ID、変更で別のIDに置き換わる(元は変更済)。CSVが無ければ-2100</summary>
        [Fact]
        public void RegistIssuesIdAndChangeReplacesIt()
        {
            string sWork = Helpers.Work("regist");
            string sOut;
            using (Start(sWork))
            {
                Assert.Equal(0, Helpers.Run(out sOut, "/regist", "R1", Helpers.Data("a.csv"), "1"));
                string sID = ResID(sWork, "EPSsiPIR01res_R1*.xml");
                // Passing the earlier ID as an extra argument makes this a change: its response
                // comes back as an EPSsiPIR03res file carrying a new ID, while the old record is
                // marked changed.
                Assert.Equal(0, Helpers.Run(out sOut, "/regist", "R2", Helpers.Data("b.csv"), "1", sID));
                Assert.NotEqual(sID, ResID(sWork, "EPSsiPIR03res_R2*.xml"));
                Assert.Equal("changed", State(sWork, sID));
                Assert.Equal(ErrCode.CSVFILE_NOT_FOUND & 0xFF, Helpers.Run(out sOut, "/regist", "R3", Path.Combine(sWork, "none.csv"), "1"));
            }
        }

        [Fact]
        public void CancelSucceedsOnceAndFailsAgain()
        {
            string sWork = Helpers.Work("cancel");
            string sOut;
            using (Start(sWork))
            {
                Helpers.Run(out sOut, "/regist", "R1", Helpers.Data("a.csv"), "1");
                string sID = ResID(sWork, "EPSsiPIR01res_R1*.xml");
                // The first cancel of a registered ID exits with 0; repeating it on the same ID
                // must fail with CANCEL_ERR.
                Assert.Equal(0, Helpers.Run(out sOut, "/cancel", "C1", sID));
                Assert.Equal(ErrCode.CANCEL_ERR & 0xFF, Helpers.Run(out sOut, "/cancel", "C2", sID));
            }
        }

        [Fact]
        public void HikaeWritesPdfAndFailsForUnknownId()
        {
            string sWork = Helpers.Work("hikae");
            string sOut;
            using (Start(sWork))
            {
                Helpers.Run(out sOut, "/regist", "R1", Helpers.Data("a.csv"), "1");
                string sID = ResID(sWork, "EPSsiPIR01res_R1*.xml");
                Assert.Equal(0, Helpers.Run(out sOut, "/hikae", "H1", sID));
                // The copy is written as the ID plus .pdf in the configured PDF folder and must
                // start with the %PDF file signature.
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(sWork, "pdf", sID + ".pdf")));
                Assert.Equal(ErrCode.GET_HIKAE_ERR & 0xFF, Helpers.Run(out sOut, "/hikae", "H2", "99999999999999999999"));
            }
        }

        /// <summary>2枚登録でID1,ID2を出力(AutoHikaeで両方の控え)。2枚目のCSVが無ければ1枚目を取り消して-2100(監視フラグなしでも応答を待つ)</summary>
        [Fact]
        public void RegistMultiPrintsIdsAndCancelsFirstWhenSecondCsvIsMissing()
        {
            string sWork = Helpers.Work("multi");
            string sOut;
            using (Start(sWork, true))
            {
                // Each sheet takes a CSV path and an existing-ID argument, an empty ID meaning a
                // new registration; stdout is the issued IDs joined by commas.
                Assert.Equal(0, Helpers.Run(out sOut, "/regist_multi", "M1", Helpers.Data("a.csv"), "", Helpers.Data("b.csv"), "", "", "1"));
                string[] ids = sOut.Trim().Split(',');
                Assert.Equal(2, ids.Length);
                Assert.All(ids, s => Assert.True(File.Exists(Path.Combine(sWork, "pdf", s + ".pdf"))));

                Assert.Equal(ErrCode.CSVFILE_NOT_FOUND & 0xFF, Helpers.Run(out sOut, "/regist_multi", "M2", Helpers.Data("a.csv"), "", Path.Combine(sWork, "none.csv"), "", "", "0"));
                // Sheet responses are named with the request ID followed by the sheet number, so
                // M201 is sheet one of request M2, the sheet that was cancelled.
                Assert.Equal("cancelled", State(sWork, ResID(sWork, "EPSsiPIR01res_M201*.xml")));
            }
        }

        /// <summary>変更の後で2枚目が失敗すると、変更で発行されたIDが取り消され元のIDが戻る</summary>
        [Fact]
        public void RegistMultiUndoesChangeWhenSecondCsvIsMissing()
        {
            string sWork = Helpers.Work("multichg");
            string sOut;
            using (Start(sWork))
            {
                Helpers.Run(out sOut, "/regist_multi", "M1", Helpers.Data("a.csv"), "", "", "", "", "1");
                // Only one sheet was given, so trailing commas are trimmed to leave the single
                // issued ID.
                string sOld = sOut.Trim().TrimEnd(',');
                Helpers.Run(out sOut, "/regist_multi", "M2", Helpers.Data("b.csv"), sOld, Path.Combine(sWork, "none.csv"), "", "", "1");
                // The change on sheet one issued a new ID, read from its EPSsiPIR03res response;
                // undoing it leaves that ID withdrawn rather than cancelled and returns the
                // original to registered.
                Assert.Equal("withdrawn", State(sWork, ResID(sWork, "EPSsiPIR03res_M201*.xml")));
                Assert.Equal("registered", State(sWork, sOld));
            }
        }

        /// <summary>2枚取消で2枚目が失敗すると1枚目の取消を取り消す</summary>
        [Fact]
        public void CancelMultiUndoesFirstWhenSecondFails()
        {
            string sWork = Helpers.Work("cancelmulti");
            string sOut;
            using (Start(sWork))
            {
                Helpers.Run(out sOut, "/regist_multi", "M1", Helpers.Data("a.csv"), "", Helpers.Data("b.csv"), "", "", "1");
                string[] ids = sOut.Trim().Split(',');
                // The second ID is unknown, so its cancel fails and the first, already cancelled,
                // is restored to registered.
                Assert.Equal(ErrCode.CANCEL_ERR & 0xFF, Helpers.Run(out sOut, "/cancel_multi", "C1", ids[0], "99999999999999999999"));
                Assert.Equal("registered", State(sWork, ids[0]));
                Assert.Equal(0, Helpers.Run(out sOut, "/cancel_multi", "C2", ids[0], ids[1]));
                Assert.Equal("cancelled", State(sWork, ids[1]));
            }
        }

        /// <summary>画面(frmKanri/frmResult)から：取消・取消の取消・控えが一覧の該当データに反映される</summary>
        [Fact]
        public void WindowCancelUndoAndCopyUpdateTheListedResult()
        {
            string sWork = Helpers.Work("kanri");
            string sOut;
            using (Start(sWork))
            {
                Helpers.Run(out sOut, "/regist", "R1", Helpers.Data("a.csv"), "1");
                // The result is put in Program.SyoTable so the OnShikaku requests can update the
                // listed entry with this PrescriptionId; the asserts read that change back on sr.
                ShohouResult sr = new ShohouResult { PrescriptionId = ResID(sWork, "EPSsiPIR01res_R1*.xml"), ResultStatus = "登録済" };
                Program.SyoTable.Clear();
                Program.SyoTable.ShohouList.Add(sr);
                using (OnShikaku os = new OnShikaku())
                {
                    Assert.True(os.CreateSakujoRequest(sr.PrescriptionId, "CSTR"));
                    Assert.Equal("取消済", sr.ResultStatus);
                    Assert.True(os.CreateSakujoUndoRequest(sr.PrescriptionId, "CSTR"));
                    Assert.Equal("登録済", sr.ResultStatus);
                    Assert.True(os.CreateHikaeRequest(sr.PrescriptionId, "CSTR", true, false));
                    Assert.True(sr.HikaeFlg);
                }
                Program.SyoTable.Clear();
            }
        }

        /// <summary>登録・変更の応答(ResDirの監視で読む)を登録結果に変換、エラー応答はエラー</summary>
        [Fact]
        public void ReadResultFileParsesChangeAnswerAndError()
        {
            string sWork = Helpers.Work("result");
            Helpers.NewSetting();
            string f1 = Path.Combine(sWork, "EPSsiPIR03res_X1.xml");
            string f2 = Path.Combine(sWork, "EPSsiPIR01res_X2.xml");
            File.WriteAllText(f1, "<XmlMsg><MessageHeader><ProcessExecutionTime>20261213091530</ProcessExecutionTime><ArbitraryFileIdentifier>X1</ArbitraryFileIdentifier></MessageHeader>"
                + "<MessageBody><ProcessingResultStatus>1</ProcessingResultStatus><PrescriptionId>12345678901234567890</PrescriptionId><AccessCode>0042</AccessCode>"
                + "<PatientId>P001</PatientId><Name>処方　花子</Name></MessageBody></XmlMsg>");
            File.WriteAllText(f2, "<XmlMsg><MessageHeader><ProcessExecutionTime>20261213</ProcessExecutionTime><ArbitraryFileIdentifier>X2</ArbitraryFileIdentifier></MessageHeader>"
                + "<MessageBody><ProcessingResultStatus>2</ProcessingResultStatus><ProcessingResultCode>EPSE1</ProcessingResultCode></MessageBody></XmlMsg>");
            using (OnShikaku os = new OnShikaku())
            {
                ShohouResult sr = os.ReadResultFile(f1);
                // Status 1 in a change response reads as 変更済, and the 14-digit time is formatted
                // with slashes, hours and minutes, the seconds dropped.
                Assert.Equal(new[] { "P001", "処方　花子", "変更済", "2026/12/13 09:15", "12345678901234567890", "0042" },
                    new[] { sr.PtID, sr.Name, sr.ResultStatus, sr.ShohouDate, sr.PrescriptionId, sr.AccessCode });
                sr = os.ReadResultFile(f2);
                // Status 2 gives エラー, an 8-digit time yields only the date part, and a missing
                // PrescriptionId becomes an empty string rather than null.
                Assert.Equal(new[] { "エラー", "2026/12/13", "" }, new[] { sr.ResultStatus, sr.ShohouDate, sr.PrescriptionId });
            }
        }
    }
}
