using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>疎通確認・重複投薬チェック(資格確認端末の代替を相手に)</summary>
    public class CheckTests
    {
        /// <summary>応答ファイルを待って読む</summary>
        internal static XDocument WaitRes(string sWork, string sPattern)
        {
            // Polls the res folder up to 50 times at 100 ms, about five seconds in all, then
            // throws a TimeoutException carrying the pattern.
            for (int i = 0; i < 50; i++)
            {
                string f = Directory.GetFiles(Path.Combine(sWork, "res"), sPattern).FirstOrDefault();
                // When several files match, the first one listed is taken, and it waits a further
                // 100 ms before loading so the writer can finish the file.
                if (f != null) { Thread.Sleep(100); return XDocument.Load(f); }
                Thread.Sleep(100);
            }
            throw new TimeoutException(sPattern);
        }

        /// <summary>他院の登録済み処方(b.csv)を代替に登録させる</summary>
        internal static void RegistOther(string sWork)
        {
            string b64 = Convert.ToBase64String(File.ReadAllBytes(Helpers.Data("b.csv")));
            File.WriteAllText(Path.Combine(sWork, "req", "EPSsiPIR01req_OTHER.xml"),
                "<XmlMsg><MessageHeader><MedicalInstitutionCode>1399999999</MedicalInstitutionCode><ArbitraryFileIdentifier>OTHER</ArbitraryFileIdentifier></MessageHeader>"
                + "<MessageBody><InsurerNumber>06123456</InsurerNumber><InsuredCardSymbol>記号A</InsuredCardSymbol><InsuredIdentificationNumber>1234</InsuredIdentificationNumber>"
                + "<InsuredBranchNumber>01</InsuredBranchNumber><PrescriptionInformation>" + b64 + "</PrescriptionInformation></MessageBody></XmlMsg>");
            WaitRes(sWork, "EPSsiPIR01res_OTHER.xml");
        }

        [Fact]
        public void CommCheckAnswersWhileTheTerminalRunsAndFailsAfterTimeOut()
        {
            string sWork = Helpers.Work("comm");
            string sOut;
            // The terminal runs only inside this block, and TimeOutCount 2 keeps its wait short.
            using (Helpers.StartTerminal(sWork, s => s.TimeOutCount = 2))
            {
                Assert.Equal(0, Helpers.Run(out sOut, "/commcheck", "K1"));
            }
            // With the terminal stopped, the setting points at the same folders with TimeOutCount
            // 1, so the second /commcheck gets no answer.
            Helpers.NewSetting(s => { s.ReqDir = Path.Combine(sWork, "req"); s.ResDir = Path.Combine(sWork, "res"); s.TimeOutCount = 1; });
            // The exit code arrives as its low byte, so -10000 is seen as 240.
            Assert.Equal(-10000 & 0xFF, Helpers.Run(out sOut, "/commcheck", "K2"));
            // Trim drops a leading U+FEFF so that the message text itself is compared.
            Assert.StartsWith("疎通チェック", File.ReadAllText(Path.Combine(Helpers.Dir, "ErrMes")).Trim('\uFEFF'));
        }

        [Fact]
        public void CheckReportsTheDrugThatAnotherRegisteredPrescriptionHolds()
        {
            string sWork = Helpers.Work("check");
            using (Helpers.StartTerminal(sWork))
            {
                RegistOther(sWork);
                string sOut;
                // Exit 0 alone does not show a duplicate, so the result is read from the
                // EPSsiDMP02 response file that follows.
                Assert.Equal(0, Helpers.Run(out sOut, "/check", "ORDER1", Helpers.Data("a.csv"), "0", "1"));
                XDocument res = WaitRes(sWork, "EPSsiDMP02res_ORDER1*.xml");
                // Single fails unless exactly one Duplicate came back: the drug held by the other
                // clinic's registration.
                var dup = res.Descendants("Duplicate").Single();
                Assert.Equal("620000001", dup.Element("DrugCode").Value);
                Assert.Equal("他院クリニック", dup.Element("MedicalInstitutionName").Value);
                // Amount and Unit are separate elements, and joined they give the quantity text.
                Assert.Equal("3錠", dup.Element("Amount").Value + dup.Element("Unit").Value);
                // 待って読んだ事前処理の応答は、ChkResSaveなしでは消す
                Assert.Empty(Directory.GetFiles(Path.Combine(sWork, "res"), "EPSsiDMP01res_*"));
            }
        }

        [Fact]
        public void OnlyAndMultiVariantsSendTheirRequests()
        {
            string sWork = Helpers.Work("variants");
            string sBak = Path.Combine(sWork, "bak", "req");
            // Returns 0 instead of throwing when no backup folder was created.
            Func<string, int> count = p => Directory.Exists(sBak) ? Directory.GetFiles(sBak, p).Length : 0;
            // ChkBackup with BackupDir copies each sent request under bak/req, so the requests can
            // be counted after the commands finish.
            using (Helpers.StartTerminal(sWork, s => { s.ChkBackup = true; s.BackupDir = Path.Combine(sWork, "bak"); }))
            {
                string sOut;
                Assert.Equal(0, Helpers.Run(out sOut, "/checkonly", "ONLY", Helpers.Data("a.csv")));
                Assert.Equal(0, Helpers.Run(out sOut, "/pre_check", "PRE", "06123456", "記号A", "1234", "01"));
                Assert.Equal(0, Helpers.Run(out sOut, "/check_multi", "MUL", Helpers.Data("a.csv"), Helpers.Data("b.csv")));
                Assert.Equal(0, Helpers.Run(out sOut, "/checkonly_multi", "MON", Helpers.Data("a.csv"), Helpers.Data("b.csv")));
            }
            // 事前処理は固定キーCSTRで、/checkonlyと*_onlyでは送らず、複数では1枚目だけ
            Assert.Equal(2, count("EPSsiDMP01req_CSTR*"));
            Assert.Equal(1, count("EPSsiDMP02req_ONLY*"));
            Assert.Equal(0, count("EPSsiDMP02req_PRE*"));
            // Each CSV of a multi check gets its own key: the given key plus a two-digit index, as
            // in MUL01 and MUL02.
            Assert.Equal(1, count("EPSsiDMP02req_MUL01*"));
            Assert.Equal(1, count("EPSsiDMP02req_MUL02*"));
            // MON0* matches both MON01 and MON02, hence 2.
            Assert.Equal(2, count("EPSsiDMP02req_MON0*"));
        }

        [Fact]
        public void CommandsRefuseMissingCsv()
        {
            Helpers.NewSetting();
            string sOut;
            // A missing CSV path ends with -2100, seen as 204 after the low-byte cut.
            Assert.Equal(-2100 & 0xFF, Helpers.Run(out sOut, "/check", "K", "/nonexistent/rx.csv"));
            // A missing first CSV fails the same way in a multi command, even when the second path
            // is empty.
            Assert.Equal(-2100 & 0xFF, Helpers.Run(out sOut, "/check_multi", "K", Helpers.Data("nothing.csv"), ""));
            // With both paths empty the code is -100, seen as 156, not the missing-file code.
            Assert.Equal(-100 & 0xFF, Helpers.Run(out sOut, "/checkonly_multi", "K", "", ""));
        }

        [Fact]
        public void CsvIsReadInItsOwnEncodingAndRefusedWithoutPatientOrDrugs()
        {
            Helpers.NewSetting();
            ErrCode.Init();
            using (OnShikaku o = new OnShikaku())
            {
                // a_sjis.csv is read in its own encoding, so the full-width name and drug name
                // decode intact.
                ChofukuCheck cfc = o.GetShohouCSVData(Helpers.Data("a_sjis.csv"));
                Assert.Equal("処方　花子", cfc.Name);
                Assert.Equal(new[] { "06123456", "記号A", "1234", "01" }, new[] { cfc.HknNo, cfc.Kigo, cfc.Bango, cfc.Edaban });
                Assert.Equal("ロキソニン錠６０ｍｇ", cfc.DrugList[0].DrugName);

                string sBad = Path.Combine(Helpers.Work("csv"), "nodrug.csv");
                // Drops every line that starts with 201, the drug rows, leaving a CSV that has a
                // patient but no drugs.
                File.WriteAllLines(sBad, File.ReadAllLines(Helpers.Data("a.csv")).Where(l => !l.StartsWith("201,")));
                Assert.Null(o.GetShohouCSVData(sBad));
                Assert.Equal(ErrCode.SYOHOUCSV_ERR, Program.exeRtn);
                // Resets exeRtn so that the next assertion shows the non-CSV text sets the error
                // by itself.
                ErrCode.Init();
                File.WriteAllText(sBad, "<xml>not a csv</xml>");
                Assert.Null(o.GetShohouCSVData(sBad));
                Assert.Equal(ErrCode.SYOHOUCSV_ERR, Program.exeRtn);
            }
            // exeRtn is static, so it is reset for the tests that run after this one.
            ErrCode.Init();
        }

        [Fact]
        public void CheckAnswerUpdatesTheWindowsRowOrAddsOneForACommand()
        {
            string sWork = Helpers.Work("readcheck");
            Helpers.NewSetting(s => { s.ReqDir = Path.Combine(sWork, "req"); s.ResDir = Path.Combine(sWork, "res"); });
            // ChkTable is static and shared, so it starts and ends empty here.
            Program.ChkTable.Clear();
            ChofukuCheck mine = new ChofukuCheck { UUID = "MINE1", PtID = "P001" };
            Program.ChkTable.ChofukuCheckList.Add(mine);
            // Writes a DMP02 response whose ArbitraryFileIdentifier is the given id, with fixed
            // patient P009 and the given Duplicate elements, and returns its path.
            Func<string, string, string> answer = (id, dups) =>
            {
                string f = Path.Combine(sWork, "EPSsiDMP02res_" + id + ".xml");
                File.WriteAllText(f, "<XmlMsg><MessageHeader><ProcessExecutionTime>20261213101010</ProcessExecutionTime><ArbitraryFileIdentifier>" + id
                    + "</ArbitraryFileIdentifier></MessageHeader><MessageBody><ProcessingResultStatus>1</ProcessingResultStatus><PatientId>P009</PatientId><Name>外来</Name>"
                    + "<DuplicateList>" + dups + "</DuplicateList></MessageBody></XmlMsg>", Encoding.UTF8);
                return f;
            };
            using (OnShikaku o = new OnShikaku())
            {
                // The identifier MINE1 equals mine's UUID, so the answer fills the row already in
                // the table instead of adding one.
                ChofukuCheck c1 = o.ReadCheckResultFile(answer("MINE1", "<Duplicate><DrugCode>1</DrugCode><DrugName>A錠</DrugName><Amount>2</Amount><Unit>錠</Unit><PrescriptionDate>20261201</PrescriptionDate></Duplicate>"));
                Assert.Same(mine, c1);
                Assert.Equal("重複あり", c1.Result);
                // The yyyyMMddHHmmss execution time becomes a yyyy/MM/dd check date, and the
                // prescription date is reformatted the same way.
                Assert.Equal("2026/12/13", c1.CheckDate);
                Assert.Equal("2026/12/01", c1.ChofukuList[0].ShohouDate);
                Assert.Equal("2錠", c1.ChofukuList[0].Amount + c1.ChofukuList[0].Unit);

                // CMD1 matches no row, so a new row is made from the response, taking PtID from
                // PatientId. An empty DuplicateList gives 重複なし.
                ChofukuCheck c2 = o.ReadCheckResultFile(answer("CMD1", ""));
                Assert.Equal("重複なし", c2.Result);
                Assert.Equal("P009", c2.PtID);
                Assert.Equal(2, Program.ChkTable.ChofukuCheckList.Count);
            }
            Program.ChkTable.Clear();
        }

        [Fact]
        public void PreCheckTimesOutWithoutTheTerminal()
        {
            string sWork = Helpers.Work("timeout");
            // No terminal runs, and requests and answers share one folder, so with TimeOutCount 1
            // nothing answers.
            Helpers.NewSetting(s => { s.ReqDir = sWork; s.ResDir = sWork; s.TimeOutCount = 1; });
            ErrCode.Init();
            using (OnShikaku o = new OnShikaku())
            {
                Assert.False(o.CreatePreCheckRequest(new ChofukuCheck(), "K"));
            }
            Assert.Equal(ErrCode.TIME_OUT, Program.exeRtn);
            // The request was still written, exactly once, before the wait failed.
            Assert.Single(Directory.GetFiles(sWork, "EPSsiDMP01req_K*.xml"));
            ErrCode.Init();
        }
    }
}
