/*
 * Tests OnShikaku.ReadFaceFile on face-recognition qualification results, the ORCA searches and
 * registration run from frmShikaku, and the parsing of ORCA prescription replies. Face writes a
 * sample qualification XML, Res wraps inner XML in an ORCA-style reply carrying an Api_Result, and
 * Pt builds one patient record with a chosen insured number. The nested Orca class is a loopback
 * HTTP server. It answers each request path from its Ans table and logs every request in Req, and
 * UseOrca points a fresh setting at it. Form tests show frmShikaku in-process, click its buttons,
 * then check its label, its list and the logged requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>
    /// 顔認証資格確認結果の読込、frmShikakuのORCA連携、ORCA応答の解析(応答は試験内で返す、形はstubs/orca.pyと同じ)
    /// </summary>
    public class FaceOrcaTests
    {
        /// <summary>
        /// Insurer 138057, symbol A1, number 1234567, branch 01. A Pt record matches this card only
        /// when it is given 1234567 as its number.
        /// </summary>
        const string CARD = "<InsurerNumber>138057</InsurerNumber><InsuredCardSymbol>A1</InsuredCardSymbol><InsuredIdentificationNumber>1234567</InsuredIdentificationNumber><InsuredBranchNumber>01</InsuredBranchNumber>";

        /// <summary>
        /// Writes the answer to face_0001.xml in sWork. sStatus fills ProcessingResultStatus and
        /// sBirth fills Birthdate, so a test can supply an error status or a birthdate that is not
        /// a date.
        /// </summary>
        static string Face(string sWork, string sStatus = "1", string sBirth = "19851103")
        {
            string s = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><XmlMsg><MessageHeader><QualificationConfirmationDate>20250401</QualificationConfirmationDate></MessageHeader><MessageBody>"
                + "<ProcessingResultStatus>" + sStatus + "</ProcessingResultStatus><QualificationValidity>1</QualificationValidity><ResultList><ResultOfQualificationConfirmation>"
                + "<InsuredCardClassification>01</InsuredCardClassification>" + CARD + "<PersonalFamilyClassification>1</PersonalFamilyClassification>"
                + "<Name>鈴木　花子</Name><NameKana>スズキ　ハナコ</NameKana><Sex1>2</Sex1><Birthdate>" + sBirth + "</Birthdate><InsuredCardValidDate>20190401</InsuredCardValidDate>"
                + "<LimitApplicationCertificateRelatedInfo><LimitApplicationCertificateClassification>01</LimitApplicationCertificateClassification><LimitApplicationCertificateClassificationFlag>A01</LimitApplicationCertificateClassificationFlag></LimitApplicationCertificateRelatedInfo>"
                + "<PublicExpenseResultList><PublicExpenseResult><PublicExpenseClassification>P1</PublicExpenseClassification><ProviderNumber>81136015</ProviderNumber><RecipientNumber>7654321</RecipientNumber></PublicExpenseResult>"
                + "<PublicExpenseResult><PublicExpenseClassification>P2</PublicExpenseClassification><ProviderNumber>51136018</ProviderNumber><RecipientNumber>1112223</RecipientNumber></PublicExpenseResult></PublicExpenseResultList>"
                + "<PharmacistsInfoConsFlg>1</PharmacistsInfoConsFlg><SpecificHealthCheckupsInfoConsFlg>0</SpecificHealthCheckupsInfoConsFlg><PrescriptionIssueSelect>2</PrescriptionIssueSelect>"
                + "</ResultOfQualificationConfirmation></ResultList></MessageBody></XmlMsg>";
            string sFile = Path.Combine(sWork, "face_0001.xml");
            File.WriteAllText(sFile, s);
            return sFile;
        }

        /// <summary>
        /// sRes names the record element and sResult fills Api_Result; sInner follows Api_Result
        /// unchanged.
        /// </summary>
        static string Res(string sRes, string sResult, string sInner)
        {
            return "<?xml version='1.0' encoding='utf-8'?><xmlio2><" + sRes + " type=\"record\"><Api_Result type=\"string\">" + sResult + "</Api_Result>" + sInner + "</" + sRes + "></xmlio2>";
        }

        /// <summary>
        /// Every record made here has the same birthdate, sex, insurer and symbol; only ID, name
        /// and insured number vary.
        /// </summary>
        static string Pt(string sID, string sName, string sNumber)
        {
            return "<Patient_Information_child type=\"record\"><Patient_ID type=\"string\">" + sID + "</Patient_ID><WholeName type=\"string\">" + sName + "</WholeName><BirthDate type=\"string\">1985-11-03</BirthDate><Sex type=\"string\">2</Sex>"
                + "<HealthInsurance_Information type=\"array\"><HealthInsurance_Information_child type=\"record\"><InsuranceProvider_Class type=\"string\">060</InsuranceProvider_Class><InsuranceProvider_Number type=\"string\">138057</InsuranceProvider_Number>"
                + "<HealthInsuredPerson_Symbol type=\"string\">A1</HealthInsuredPerson_Symbol><HealthInsuredPerson_Number type=\"string\">" + sNumber + "</HealthInsuredPerson_Number><HealthInsuredPerson_Branch_Number type=\"string\">01</HealthInsuredPerson_Branch_Number></HealthInsurance_Information_child></HealthInsurance_Information></Patient_Information_child>";
        }

        /// <summary>ORCAの応答をパスごとに返すHTTPサーバ(127.0.0.1)、受けた要求を記録</summary>
        sealed class Orca : IDisposable
        {
            HttpListener hl = new HttpListener();
            public Dictionary<string, string> Ans = new Dictionary<string, string>();
            public List<string> Req = new List<string>();
            public int Port;

            public Orca()
            {
                // Binding to port 0 lets the system choose a free port; that listener is stopped
                // so HttpListener can take the same port.
                TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
                tl.Start();
                Port = ((IPEndPoint)tl.LocalEndpoint).Port;
                tl.Stop();
                hl.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                hl.Start();
                // Requests are served one at a time on a background thread, which does not keep
                // the test process alive.
                new Thread(() =>
                {
                    while (hl.IsListening)
                    {
                        try
                        {
                            // Once Dispose closes the listener, GetContext throws; the catch
                            // swallows it, and the loop ends because IsListening is then false.
                            HttpListenerContext c = hl.GetContext();
                            string sBody = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                            // Each entry is the path and query, a newline, then the body, so tests
                            // can match the path with StartsWith and the body with Contains.
                            lock (Req) Req.Add(c.Request.Url.PathAndQuery + "\n" + sBody);
                            // 氏名「*」の検索(保険証・生年月日性別)には「パス*」の応答があればそれを返す
                            string s;
                            // Example: a patientlst3v2 request whose body has WholeName * gets
                            // Ans["/api/api01rv2/patientlst3v2*"] if that key exists. Otherwise,
                            // and for any other name, the exact path key is used.
                            if (!(sBody.Contains(">*</WholeName>") && Ans.TryGetValue(c.Request.Url.AbsolutePath + "*", out s)))
                                Ans.TryGetValue(c.Request.Url.AbsolutePath, out s);
                            // A path with no answer gets a patientlst2res reply with Api_Result 01
                            // and no patients.
                            byte[] b = Encoding.UTF8.GetBytes(s ?? Res("patientlst2res", "01", ""));
                            c.Response.OutputStream.Write(b, 0, b.Length);
                            c.Response.Close();
                        }
                        catch { }
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { hl.Close(); }
        }

        static void UseOrca(int iPort)
        {
            // Replaces the setting with one that has ORCA use switched on and points at the
            // loopback server on the port the Orca instance picked.
            Helpers.NewSetting(m => { m.UseORCA = true; m.Host = "http://127.0.0.1"; m.Port = iPort.ToString(); m.User = "ormaster"; m.Pass = "ormaster"; });
        }

        /// <summary>資格情報を表示したfrmShikakuで検索を押す</summary>
        static frmShikaku Search(Shikaku sk)
        {
            frmShikaku f = new frmShikaku();
            f.sk = sk;
            f.Show();
            // Lets the shown form process its pending messages before the search button is
            // clicked.
            Application.DoEvents();
            ((Button)f.Controls.Find("btSearch", true)[0]).PerformClick();
            // The form stays open, and callers dispose it.
            return f;
        }

        [Fact]
        public void FaceFileGivesValidityLimitKouhiAndConsents()
        {
            Helpers.NewSetting();
            string sFile = Face(Helpers.Work("face1"));
            Shikaku sk = new OnShikaku().ReadFaceFile(sFile);
            Assert.Equal("有効", sk.Yuukou);
            // Gendo joins the limit certificate's classification code and flag code, each with its
            // label.
            Assert.Equal("01:限度額適用区分認定証 A01:ア", sk.Gendo);
            // The first public-expense entry, class P1, supplies its name and its ProviderNumber
            // as FutanNo.
            Assert.Equal("子育て支援", sk.KouhiList[0].Name);
            Assert.Equal("81136015", sk.KouhiList[0].FutanNo);
            // PharmacistsInfoConsFlg 1 gives true, SpecificHealthCheckupsInfoConsFlg 0 gives
            // false, and PrescriptionIssueSelect 2 gives false for DensiShohou.
            Assert.True(sk.YakujoDoui);
            Assert.False(sk.KensinDoui);
            Assert.False(sk.DensiShohou);
            // No ORCA server is set up in this test, and the patient ID comes back empty.
            Assert.Equal("", sk.PtID);
            // Reading leaves the face file in place.
            Assert.True(File.Exists(sFile));
        }

        [Fact]
        public void FaceFileWithErrorStatusGivesNoRow()
        {
            Helpers.NewSetting();
            // ProcessingResultStatus 2 yields null instead of a Shikaku.
            Assert.Null(new OnShikaku().ReadFaceFile(Face(Helpers.Work("face2"), "2")));
        }

        [Fact]
        public void FaceFileTakesOrcaPatientWhoseCardMatches()
        {
            using (Orca o = new Orca())
            {
                // Two candidates come back. Only 00002 carries the card's insured number, 1234567;
                // 00007 differs in both name and number.
                o.Ans["/api/api01rv2/patientlst3v2"] = Res("patientlst2res", "00", "<Patient_Information type=\"array\">" + Pt("00007", "鈴木　花", "9999999") + Pt("00002", "鈴木　花子", "1234567") + "</Patient_Information>");
                UseOrca(o.Port);
                Shikaku sk = new OnShikaku().ReadFaceFile(Face(Helpers.Work("face3")));
                Assert.Equal("00002", sk.PtID);
                // The first request shows the face file's yyyyMMdd birthdate sent as a yyyy-MM-dd
                // Birth_StartDate.
                Assert.Contains("<Birth_StartDate type=\"string\">1985-11-03</Birth_StartDate>", o.Req[0]);
            }
        }

        [Fact]
        public void FaceFileStillReadWhenOrcaIsDown()
        {
            int iPort;
            // Creating and disposing an Orca only yields a port number that nothing listens on
            // afterwards.
            using (Orca o = new Orca()) iPort = o.Port;
            UseOrca(iPort);
            Shikaku sk = new OnShikaku().ReadFaceFile(Face(Helpers.Work("face4")));
            // The failed ORCA lookup leaves PtID empty, but the card data, such as the name, is
            // still read.
            Assert.Equal("", sk.PtID);
            Assert.Equal("鈴木　花子", sk.Name);
        }

        [Fact]
        public void OrcaDataOfPublicAssistancePatientTakesThe012Numbers()
        {
            using (Orca o = new Orca())
            {
                // patientlst2v2 supplies the name for ID 00003. patientlst6v2 supplies an
                // insurance entry whose InsuranceProvider_Number is empty and that holds one
                // public insurance of class 012.
                o.Ans["/api/api01rv2/patientlst2v2"] = Res("patientlst2res", "00", "<Patient_Information type=\"array\"><Patient_Information_child type=\"record\"><Patient_ID type=\"string\">00003</Patient_ID><WholeName type=\"string\">佐藤　一郎</WholeName></Patient_Information_child></Patient_Information>");
                o.Ans["/api/api01rv2/patientlst6v2"] = Res("patientlst2res", "000", "<HealthInsurance_Information type=\"array\"><HealthInsurance_Information_child type=\"record\"><InsuranceProvider_Number type=\"string\" />"
                    + "<PublicInsurance_Information type=\"array\"><PublicInsurance_Information_child type=\"record\"><PublicInsurance_Class type=\"string\">012</PublicInsurance_Class><PublicInsurance_Name type=\"string\">生活保護</PublicInsurance_Name>"
                    + "<PublicInsurer_Number type=\"string\">12136017</PublicInsurer_Number><PublicInsuredPerson_Number type=\"string\">1234567</PublicInsuredPerson_Number></PublicInsurance_Information_child></PublicInsurance_Information></HealthInsurance_Information_child></HealthInsurance_Information>");
                UseOrca(o.Port);
                Shikaku sk = new Shikaku();
                new ORCAConnect().GetORCAData("00003", ref sk);
                Assert.Equal("佐藤　一郎", sk.Name);
                // The class-012 entry's public insurer number fills H_bango, and its name fills
                // InsurerName.
                Assert.Equal("12136017", sk.H_bango);
                Assert.Equal("生活保護", sk.InsurerName);
            }
        }

        [Fact]
        public void ShikakuFormRegistersUnknownPatientWithOrcaInsuranceKind()
        {
            using (Orca o = new Orca())
            {
                // No patient-list answer is set, so every search gets the default empty reply.
                // insuranceinf1v2 supplies the insurance class and name used when registering.
                o.Ans["/api/api01rv2/insuranceinf1v2"] = Res("insuranceinfres", "000", "<Insurance_Information type=\"record\"><HealthInsurance_Information type=\"array\"><HealthInsurance_Information_child type=\"record\"><InsuranceProvider_Class type=\"string\">060</InsuranceProvider_Class><InsuranceProvider_WholeName type=\"string\">国保</InsuranceProvider_WholeName></HealthInsurance_Information_child></HealthInsurance_Information></Insurance_Information>");
                o.Ans["/api/orca12/patientmodv2"] = Res("patientmodres", "00", "");
                UseOrca(o.Port);
                Shikaku sk = new OnShikaku().ReadFaceFile(Face(Helpers.Work("face5")));
                using (frmShikaku f = Search(sk))
                {
                    Assert.Contains("見つかりませんでした", f.Controls.Find("lbMsg", true)[0].Text);
                    ((Button)f.Controls.Find("btRegist", true)[0]).PerformClick();
                    Assert.StartsWith("ORCAに登録しました", f.Controls.Find("lbMsg", true)[0].Text);
                }
                // The registration is the logged request whose path and query start with
                // patientmodv2?class=01.
                string sReg = o.Req.Find(s => s.StartsWith("/api/orca12/patientmodv2?class=01"));
                // The body sends Patient_ID as *. It also carries the birthdate in yyyy-MM-dd
                // form, the ORCA insurance class and name, the card number, and both
                // public-expense provider numbers from the face file.
                Assert.Contains("<Patient_ID type=\"string\">*</Patient_ID>", sReg);
                Assert.Contains("<BirthDate type=\"string\">1985-11-03</BirthDate>", sReg);
                Assert.Contains("<InsuranceProvider_Class type=\"string\">060</InsuranceProvider_Class>", sReg);
                Assert.Contains("<InsuranceProvider_WholeName type=\"string\">国保</InsuranceProvider_WholeName>", sReg);
                Assert.Contains("<HealthInsuredPerson_Number type=\"string\">1234567</HealthInsuredPerson_Number>", sReg);
                Assert.Contains("<PublicInsurer_Number type=\"string\">81136015</PublicInsurer_Number>", sReg);
                Assert.Contains("<PublicInsurer_Number type=\"string\">51136018</PublicInsurer_Number>", sReg);
            }
        }

        [Fact]
        public void ShikakuFormAdoptsNoPatientFoundByBirthDateAndSexOnly()
        {
            using (Orca o = new Orca())
            {
                // Only searches whose WholeName is * get this answer, a patient whose insured
                // number differs from the card's; all other searches get the default empty reply.
                o.Ans["/api/api01rv2/patientlst3v2*"] = Res("patientlst2res", "00", "<Patient_Information type=\"array\">" + Pt("00007", "鈴木　花", "9999999") + "</Patient_Information>");
                UseOrca(o.Port);
                // Runs once with a real birthdate and once with 不明, which is not a date.
                foreach (string sBirth in new[] { "19851103", "不明" })
                {
                    // Work recreates face6 on each pass, so the face file is written afresh.
                    Shikaku sk = new OnShikaku().ReadFaceFile(Face(Helpers.Work("face6"), "1", sBirth));
                    // Clears the log after ReadFaceFile so that only the form's searches are
                    // counted.
                    o.Req.Clear();
                    using (frmShikaku f = Search(sk))
                    {
                        ListView lst = (ListView)f.Controls.Find("lstORCA", true)[0];
                        // 生年月日が日付でなければ生年月日・性別の検索はしない
                        Assert.Equal(sBirth == "不明" ? 0 : 1, lst.Items.Count);
                        // Example: with a real birthdate three patientlst3v2 searches go out and
                        // the wildcard one lists 00007; with 不明 only two go out and nothing is
                        // listed.
                        Assert.Equal(sBirth == "不明" ? 2 : 3, o.Req.FindAll(r => r.StartsWith("/api/api01rv2/patientlst3v2")).Count);
                        // A patient found only this way is shown but not selected, and sk.PtID
                        // stays empty.
                        Assert.Empty(lst.SelectedItems);
                        Assert.Equal("", sk.PtID);
                    }
                }
            }
        }

        [Fact]
        public void OrcaPrescriptionXmlGivesTheSameCheckDataAsItsCsv()
        {
            Helpers.NewSetting();
            string sFile = Path.Combine(Helpers.Work("orcaxml2"), "rx.xml");
            // The bytes of a_sjis.csv, Base64-encoded, go into Csv_Data of a prescriptionres reply
            // with Api_Result 0000.
            File.WriteAllText(sFile, Res("prescriptionres", "0000", "<Csv_Data>" + Convert.ToBase64String(File.ReadAllBytes(Helpers.Data("a_sjis.csv"))) + "</Csv_Data>"));
            using (OnShikaku o = new OnShikaku())
            {
                ChofukuCheck x = o.ExtractShohouCSVData(sFile);
                ChofukuCheck c = o.GetShohouCSVData(Helpers.Data("a.csv"));
                // The CSV text taken from the XML equals what GetShohouCSVData reads from a.csv,
                // so both inputs give the same check data.
                Assert.Equal(c.CSV, x.CSV);
                Assert.Equal("処方　花子", x.Name);
            }
        }

        [Fact]
        public void OrcaPrescriptionXmlWithErrorResultGivesNoCheck()
        {
            Helpers.NewSetting();
            ErrCode.Init();
            string sFile = Path.Combine(Helpers.Work("orcaxml1"), "rx.xml");
            // An Api_Result of E10 with a message and no Csv_Data.
            File.WriteAllText(sFile, Res("medicalres", "E10", "<Api_Result_Message>該当なし</Api_Result_Message>"));
            Assert.Null(new OnShikaku().ExtractShohouCSVData(sFile));
            Assert.Equal(ErrCode.SYOHOUCSV_ERR, Program.exeRtn);
        }
    }
}
