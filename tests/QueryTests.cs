using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>
    /// 調剤結果・処方箋ID検索・薬剤情報/特定健診PDF・同意情報のコマンド(端末スタンドイン stubs/terminal.py を相手に)
    /// </summary>
    public class QueryTests : IDisposable
    {
        // stubs/consent.json: 記号Aの人は両方の同意と健診記録あり、記号Bの人は同意のみ(健診記録なし)
        static readonly string[] PERSON = { "06123456", "記号A", "1234", "01" };
        static readonly string[] NODATA = { "06123456", "記号B", "5678", "01" };
        static readonly string[] NOCONSENT = { "01999999", "X", "1", "01" };

        readonly string sReq, sRes, sPdf, sTerm;
        readonly Process pTerm;

        public QueryTests()
        {
            string w = Helpers.Work("query");
            sReq = Directory.CreateDirectory(Path.Combine(w, "req")).FullName;
            sRes = Directory.CreateDirectory(Path.Combine(w, "res")).FullName;
            sPdf = Directory.CreateDirectory(Path.Combine(w, "pdf")).FullName;
            // ChkResSave keeps response files in ResDir for Kept, and YakurekiPDFDir is where the
            // PDFs and the consent answer are saved.
            Helpers.NewSetting(m => { m.ReqDir = sReq; m.ResDir = sRes; m.YakurekiPDFDir = sPdf; m.HospCode = "1312345678"; m.TimeOutCount = 10; m.ChkResSave = true; });
            string sStubs = Path.GetFullPath(Helpers.Dir);
            // Walks up from the output folder until it reaches one that holds stubs/terminal.py.
            while (!File.Exists(Path.Combine(sStubs, "stubs", "terminal.py")))
            {
                sStubs = Path.GetDirectoryName(sStubs);
            }
            // Kept as a field so that the --dispense run reuses the same script and state folder.
            sTerm = "\"" + Path.Combine(sStubs, "stubs", "terminal.py") + "\" --state \"" + Path.Combine(w, "state") + "\"";
            var psi = new ProcessStartInfo("python3", sTerm + " --req \"" + sReq + "\" --res \"" + sRes + "\"");
            psi.UseShellExecute = false;
            pTerm = Process.Start(psi);
        }

        public void Dispose()
        {
            pTerm.Kill();
            pTerm.WaitForExit();
        }

        /// <summary>端末へ処方箋登録(EPSsiPIR01)の要求ファイルを置き、発行された処方箋IDを返す</summary>
        string Register()
        {
            // One prescription, in the CSV form the program reads, for the PERSON card, dated
            // today, with a single 201 drug row.
            string sCSV = "1,1,1312345678,13,テスト医院\n11,P001,処方　花子,ｼｮﾎｳ ﾊﾅｺ\n22,06123456\n23,記号A,1234,1,01\n51," + DateTime.Today.ToString("yyyyMMdd") + "\n201,1,1,1,2,620000001,ロキソニン錠６０ｍｇ,3,1,錠\n";
            // The CSV goes into PrescriptionInformation as UTF-8 bytes in Base64, under key REG.
            new XElement("XmlMsg", new XElement("MessageHeader", new XElement("MedicalInstitutionCode", "1312345678"), new XElement("ArbitraryFileIdentifier", "REG")),
                new XElement("MessageBody", new XElement("InsurerNumber", PERSON[0]), new XElement("InsuredCardSymbol", PERSON[1]),
                    new XElement("InsuredIdentificationNumber", PERSON[2]), new XElement("InsuredBranchNumber", PERSON[3]),
                    new XElement("PrescriptionInformation", Convert.ToBase64String(Encoding.UTF8.GetBytes(sCSV))))).Save(Path.Combine(sReq, "EPSsiPIR01req_REG.xml"));
            string sRes1 = Path.Combine(sRes, "EPSsiPIR01res_REG.xml");
            // Polls up to 50 times at 200 ms, then waits 200 ms more for the file to be complete;
            // if the file never appears, the load below fails.
            for (int i = 0; i < 50 && !File.Exists(sRes1); i++) System.Threading.Thread.Sleep(200);
            System.Threading.Thread.Sleep(200);
            return XDocument.Load(sRes1).Descendants("PrescriptionId").First().Value;
        }

        /// <summary>ResDirに残った応答ファイル(ChkResSave)の内容</summary>
        string Kept(string sKind, string sKey)
        {
            // Single throws unless exactly one response matches the kind and key.
            return File.ReadAllText(Directory.GetFiles(sRes, sKind + "res_" + sKey + "*.xml").Single());
        }

        int Run(out string sOut, string sCmd, string sKey, string[] person, params string[] rest)
        {
            // Arguments go in this order: command, key, the four card fields, then the rest.
            return Helpers.Run(out sOut, new[] { sCmd, sKey }.Concat(person).Concat(rest).ToArray());
        }

        [Fact]
        public void DosingAnswersRegisteredPrescriptionAndFailsForUnknownId()
        {
            string sID = Register();
            string sOut;
            Assert.Equal(0, Helpers.Run(out sOut, "/dosing", "D1", sID));
            Assert.Contains("<PrescriptionId>" + sID + "</PrescriptionId>", Kept("EPSsiDRR01", "D1"));
            Assert.Equal(ErrCode.GET_CZI_ERR & 0xFF, Helpers.Run(out sOut, "/dosing", "D2", "99999999999999999999"));
            // 薬局の調剤(代替の--dispense)は、その後の別の登録でも残り、復号して返る
            Process.Start(new ProcessStartInfo("python3", sTerm + " --dispense " + sID) { UseShellExecute = false }).WaitForExit();
            // A second, unrelated registration comes between the dispensing and the query.
            Assert.Equal(0, Helpers.Run(out sOut, "/regist", "R2", Helpers.Data("b.csv"), "1"));
            // With the trailing 1, the kept response holds the dispensing CSV, which begins with
            // Register's first row.
            Assert.Equal(0, Helpers.Run(out sOut, "/dosing", "D3", sID, "1"));
            Assert.Contains("<DispensingInformation>1,1,1312345678,13,テスト医院", Kept("EPSsiDRR01", "D3"));
        }

        [Fact]
        public void SearchListsThePersonsPrescriptions()
        {
            string sID = Register();
            string sOut;
            // The range is wide enough to include today's registration.
            Assert.Equal(0, Run(out sOut, "/search", "S1", PERSON, "20000101", "20991231"));
            Assert.Contains("<PrescriptionId>" + sID + "</PrescriptionId>", Kept("EPSsiPIR07", "S1"));
        }

        [Fact]
        public void SearchRefusesBadDatesBeforeAnyRequest()
        {
            string sOut;
            // Month 13 fails the from-date check, and a non-digit fails the to-date check.
            Assert.Equal(ErrCode.PREID_FROM_ERR & 0xFF, Run(out sOut, "/search", "S2", PERSON, "20261301", "20261231"));
            Assert.Equal(ErrCode.PREID_TO_ERR & 0xFF, Run(out sOut, "/search", "S3", PERSON, "20260101", "2026123X"));
            // An empty ResDir shows that no answer came back for either command.
            Assert.Empty(Directory.GetFiles(sRes));
        }

        [Fact]
        public void YakurekiSavesPdfListingThePersonsDrugs()
        {
            Register();
            string sOut;
            Assert.Equal(0, Run(out sOut, "/yakureki", "Y1", PERSON, "1", "0"));
            // The saved PDF's path is printed on stdout and lies in YakurekiPDFDir.
            Assert.Equal(sPdf, Path.GetDirectoryName(sOut.Trim()));
            // ASCII decoding is enough to search the PDF's textual header and hex strings.
            string sPdfText = Encoding.ASCII.GetString(File.ReadAllBytes(sOut.Trim()));
            Assert.StartsWith("%PDF", sPdfText);
            // 文字列はUTF-16BEの16進で書かれる
            Assert.Contains(BitConverter.ToString(Encoding.BigEndianUnicode.GetBytes("ロキソニン")).Replace("-", "").ToLower(), sPdfText);
        }

        [Fact]
        public void KensinSavesPdf()
        {
            string sOut;
            Assert.Equal(0, Run(out sOut, "/kensin", "K1", PERSON, "0"));
            Assert.True(File.Exists(sOut.Trim()) && sOut.Trim().EndsWith(".pdf"));
        }

        [Fact]
        public void YakurekiWithoutConsentIsNoConsent()
        {
            string sOut;
            // A card without consent fails with YKJ_PDF_NOCONSENT, compared by its low byte, and
            // leaves its message in ErrMes.
            Assert.Equal(ErrCode.YKJ_PDF_NOCONSENT & 0xFF, Run(out sOut, "/yakureki", "Y2", NOCONSENT, "1", "0"));
            Assert.Contains("閲覧同意が無い", File.ReadAllText(Path.Combine(Helpers.Dir, "ErrMes")));
        }

        [Fact]
        public void KensinWithoutRecordsIsNothing()
        {
            string sOut;
            Assert.Equal(ErrCode.TKK_PDF_NOTHING & 0xFF, Run(out sOut, "/kensin", "K2", NODATA, "0"));
        }

        [Fact]
        public void DouiSavesTheConsentAnswer()
        {
            string sOut;
            Assert.Equal(0, Run(out sOut, "/doui", "C1", PERSON, "19800101", "1"));
            // The consent answer is saved as an OQSsiCNS01_*.xml file in the PDF folder, and
            // exactly one must be there.
            string sFile = Directory.GetFiles(sPdf, "OQSsiCNS01_*.xml").Single();
            Assert.Equal("1", XDocument.Load(sFile).Descendants("PharmacistsInfoConsFlg").Single().Value);
        }
    }
}
