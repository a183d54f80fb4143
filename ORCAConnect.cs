/*
 * Wraps an XML-over-HTTP patient API: it looks up patients and their insurance and public-expense
 * records, lists insurance kinds, and registers patient data from an embedded XML template. Each
 * public lookup builds a request body by string concatenation, sends it with the POST
 * GetWebResponse to a URL made from Host and Port in sd.appSettings, loads the reply into an
 * XmlDocument and copies child elements into Shikaku and Kouhi objects through GetInnerText.
 * Failures are written to ErrorLog and not thrown, so callers get partly filled objects, empty
 * lists or a message string. Every request sets process-wide ServicePointManager state
 * (certificate callback and protocol flags) before sending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace Prescription
{
    /// <summary>
    /// Holds no per-call state besides sd, so one instance can serve several lookups in sequence;
    /// each lookup makes one or more HTTP round trips.
    /// </summary>
    class ORCAConnect : IDisposable
    {
        /// <summary>
        /// Content type sent with every POST body built by this class.
        /// </summary>
        private const string CONTENT_TYPE = "application/xml";
        /// <summary>
        /// Milliseconds slept right before each response is read, so every round trip takes at
        /// least this long; the name-based GetPatient pays it once per matched patient as well.
        /// </summary>
        private const int WAIT_TIME = 100;
        private SetDoc sd = new SetDoc();

        /// <summary>
        /// Releases nothing; the only effect is that the finalizer queue skips this instance.
        /// </summary>
        public void Dispose()
        {
            //ファイナライズ不要を通知（保留中のファイナライズに呼び出されないように）
            GC.SuppressFinalize(this);
        }

        // 患者ID指定
        public void GetORCAData(string sPtID, ref Shikaku sk)
        {
            // Two round trips: patientlst2v2 fills the basic fields of sk, and only when that
            // reply passes its result check is patientlst6v2 asked for the insurance list. Every
            // failure is logged and swallowed at the level where it happens, so sk may come back
            // with basic fields set and insurance fields left as the caller passed them.
            try
            {
                // 患者基本情報
                string sUri = GetURL_PatientIns();

                // リクエスト文字列
                string sRequest = "<data>\r\n";
                sRequest += "   <patientlst2req type=\"record\">\r\n";
                sRequest += "   \t<Patient_ID_Information type=\"array\">\r\n";
                sRequest += "   \t    <Patient_ID_Information_child type=\"record\">\r\n";
                // sPtID is placed into the XML text as is, so the caller must pass a bare ID; no
                // escaping happens here.
                sRequest += "   \t        <Patient_ID type=\"string\">" + sPtID + "</Patient_ID>\r\n";
                sRequest += "   \t    </Patient_ID_Information_child>\r\n";
                sRequest += "   \t</Patient_ID_Information>\r\n";
                sRequest += "   </patientlst2req>\r\n";
                sRequest += "</data>";

                // Throws on any HTTP failure; the outermost catch logs it and the method returns
                // with sk unchanged.
                string sXML = GetWebResponse(sUri, sRequest);
                // An empty reply skips all parsing and leaves sk as passed.
                if (sXML != "")
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        // A body that is not well-formed XML throws here and is logged by the
                        // catch that pairs with this try.
                        xDoc.Load(new StringReader(sXML));
                        XmlNode xNode = xDoc.DocumentElement;

                        // If Api_Result is missing, SelectSingleNode returns null and reading
                        // InnerText throws, which this try turns into a log entry.
                        try
                        {
                            // 処理結果
                            if (xNode.SelectSingleNode("/xmlio2/patientlst2res/Api_Result").InnerText == "00")
                            {
                                // The path is absolute, so it is evaluated from the document root
                                // no matter which node calls it. With several matching children
                                // the fields are overwritten each pass and the last child wins.
                                foreach (XmlNode xRoot in xNode.SelectNodes("/xmlio2/patientlst2res/Patient_Information/Patient_Information_child"))
                                {
                                    // Missing child elements yield "" through GetInnerText instead
                                    // of null.
                                    sk.PtID = GetInnerText(xRoot, "Patient_ID");
                                    sk.Name = GetInnerText(xRoot, "WholeName");
                                    sk.NameKana = GetInnerText(xRoot, "WholeName_inKana");
                                    sk.Birth = GetInnerText(xRoot, "BirthDate");
                                    sk.Sex = GetInnerText(xRoot, "Sex");
                                }

                                // 患者保険一覧
                                string sUri3 = GetURL_PatientIns3();

                                // リクエスト文字列
                                string sRequest3 = "<data>\r\n";
                                // Reqest_Number is spelled as the element name the request uses;
                                // changing the spelling changes the element sent.
                                sRequest3 += "   <patientlst6req type=\"record\">\r\n";
                                sRequest3 += "   \t<Reqest_Number type = \"string\">01</Reqest_Number>\r\n";
                                sRequest3 += "   \t<Patient_ID type=\"string\">" + sPtID + "</Patient_ID>\r\n";
                                // The base date is the local machine's current date, formatted
                                // like 2024-04-01 in yyyy-MM-dd, so results depend on the client
                                // clock.
                                sRequest3 += "   \t<Base_Date type=\"string\">" + DateTime.Now.ToString("yyyy-MM-dd") + "</Base_Date>\r\n";
                                sRequest3 += "   \t<Start_Date type=\"string\"></Start_Date>\r\n";
                                sRequest3 += "   \t<End_Date type=\"string\"></End_Date>\r\n";
                                sRequest3 += "   </patientlst6req>\r\n";
                                sRequest3 += "</data>";

                                // The second call runs only after the first reply's check
                                // succeeded; its own failures are logged by the catch on this
                                // branch and leave the basic fields already copied.
                                string sXML3 = GetWebResponse(sUri3, sRequest3);
                                if (sXML3 != "")
                                {
                                    try
                                    {
                                        XmlDocument xDoc3 = new XmlDocument();
                                        xDoc3.Load(new StringReader(sXML3));
                                        XmlNode xNode3 = xDoc3.DocumentElement;

                                        // 処理結果
                                        if (xNode3.SelectSingleNode("/xmlio2/patientlst2res/Api_Result").InnerText == "000")
                                        {
                                            // 保険
                                            foreach (XmlNode xRoot in xNode3.SelectNodes("/xmlio2/patientlst2res/HealthInsurance_Information/HealthInsurance_Information_child"))
                                            {
                                                // A health insurance record is copied only when it
                                                // has a non-empty provider number; records without
                                                // one still reach the public-insurance scan below.
                                                if (StrUty.NotEmpty(GetInnerText(xRoot, "InsuranceProvider_Number")))
                                                {
                                                    // sk is written in place through ref, so these
                                                    // values overwrite whatever the caller had in the
                                                    // same fields.
                                                    sk.H_bango = GetInnerText(xRoot, "InsuranceProvider_Number");
                                                    // InsurerName joins class and name with one space,
                                                    // so a record with class 01 and name X gives "01 X",
                                                    // and two empty values give " ".
                                                    sk.InsurerName = GetInnerText(xRoot, "InsuranceProvider_Class") + " " + GetInnerText(xRoot, "InsuranceProvider_WholeName");
                                                    sk.Kigo = GetInnerText(xRoot, "HealthInsuredPerson_Symbol");
                                                    sk.Bango = GetInnerText(xRoot, "HealthInsuredPerson_Number");
                                                    sk.EdaBan = GetInnerText(xRoot, "HealthInsuredPerson_Branch_Number");
                                                    sk.StartDate = GetInnerText(xRoot, "Certificate_StartDate");
                                                    sk.EndDate = GetInnerText(xRoot, "Certificate_ExpiredDate");
                                                    sk.HonKzkKbn = GetInnerText(xRoot, "RelationToInsuredPerson");
                                                }

                                                // 012情報
                                                foreach (XmlNode xRoot2 in xRoot.SelectNodes("PublicInsurance_Information/PublicInsurance_Information_child"))
                                                {
                                                    // Scans the public-insurance children nested under
                                                    // the current health insurance record, a relative
                                                    // path evaluated from xRoot.
                                                    string w012 = GetInnerText(xRoot2, "PublicInsurance_Class");
                                                    // Only the class string "012" is taken; NotEmpty is
                                                    // checked first, then exact equality.
                                                    if (StrUty.NotEmpty(w012) && w012 == "012")
                                                    {
                                                        // A "012" record overwrites H_bango, InsurerName,
                                                        // Bango and the dates, but Kigo, EdaBan and
                                                        // HonKzkKbn keep the values set from the health
                                                        // insurance record above, if any.
                                                        sk.H_bango = GetInnerText(xRoot2, "PublicInsurer_Number");
                                                        sk.InsurerName = GetInnerText(xRoot2, "PublicInsurance_Name");
                                                        sk.Bango = GetInnerText(xRoot2, "PublicInsuredPerson_Number");
                                                        sk.StartDate = GetInnerText(xRoot2, "Certificate_IssuedDate");
                                                        sk.EndDate = GetInnerText(xRoot2, "Certificate_ExpiredDate");
                                                        // Stops at the first "012" record in this health
                                                        // insurance record.
                                                        break;
                                                    }
                                                }

                                                // Stops walking health insurance records once
                                                // sk.H_bango holds anything, so the first record
                                                // that supplied a number, from either source,
                                                // decides the result.
                                                if (StrUty.NotEmpty(sk.H_bango)) break;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logged failure from the insurance list; the basic fields
                                        // already copied stay in sk.
                                        ErrorLog.Write(ex.Message);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches the HTTP failure rethrown by GetWebResponse, among others.
                ErrorLog.Write(ex.Message);
            }
        }

        // 氏名、生年月日、性別
        public List<Shikaku> GetPatient(string sName, string sBirth, string sSex)
        {
            // Returned even on failure, so callers see an empty list rather than null when nothing
            // could be read.
            List<Shikaku> list = new List<Shikaku>();
            // One patientlst3v2 call finds candidates, then one patientlst6v2 call is made per
            // candidate, so N matches cost N+1 requests and N+1 waits of WAIT_TIME.
            try
            {
                // 患者基本情報
                string sUri = GetURL_PatientIns2();

                // リクエスト文字列
                string sRequest = "<data>\r\n";
                sRequest += "   <patientlst3req type=\"record\">\r\n";
                // The same sBirth fills both the start and end of the birth range, so only that
                // exact date is asked for.
                sRequest += "   \t<WholeName type=\"string\">" + sName + "</WholeName>\r\n";
                sRequest += "   \t<Birth_StartDate type=\"string\">" + sBirth + "</Birth_StartDate>\r\n";
                sRequest += "   \t<Birth_EndDate type=\"string\">" + sBirth + "</Birth_EndDate>\r\n";
                sRequest += "   \t<Sex type=\"string\">" + sSex + "</Sex>\r\n";
                sRequest += "   \t<InOut type=\"string\"></InOut>\r\n";
                sRequest += "   </patientlst3req>\r\n";
                sRequest += "</data>";

                // An exception here or while parsing leaves the list empty; one thrown later
                // inside the loop keeps the patients already added.
                string sXML = GetWebResponse(sUri, sRequest);
                if (sXML != "")
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.Load(new StringReader(sXML));
                        XmlNode xNode = xDoc.DocumentElement;

                        try
                        {
                            // 処理結果
                            if (xNode.SelectSingleNode("/xmlio2/patientlst2res/Api_Result").InnerText == "00")
                            {
                                // Each child becomes its own new Shikaku, unlike GetORCAData which
                                // reuses a single caller object.
                                foreach (XmlNode xRoot in xNode.SelectNodes("/xmlio2/patientlst2res/Patient_Information/Patient_Information_child"))
                                {
                                    // 基本
                                    Shikaku sk = new Shikaku();
                                    sk.PtID = GetInnerText(xRoot, "Patient_ID");
                                    sk.Name = GetInnerText(xRoot, "WholeName");
                                    sk.NameKana = GetInnerText(xRoot, "WholeName_inKana");
                                    sk.Birth = GetInnerText(xRoot, "BirthDate");
                                    sk.Sex = GetInnerText(xRoot, "Sex");

                                    {
                                        // 患者保険一覧
                                        string sUri3 = GetURL_PatientIns3();

                                        // リクエスト文字列
                                        string sRequest3 = "<data>\r\n";
                                        sRequest3 += "   <patientlst6req type=\"record\">\r\n";
                                        sRequest3 += "   \t<Reqest_Number type = \"string\">01</Reqest_Number>\r\n";
                                        // Uses the ID read from the reply, not any caller input,
                                        // to fetch that patient's insurance.
                                        sRequest3 += "   \t<Patient_ID type=\"string\">" + sk.PtID + "</Patient_ID>\r\n";
                                        sRequest3 += "   \t<Base_Date type=\"string\">" + DateTime.Now.ToString("yyyy-MM-dd") + "</Base_Date>\r\n";
                                        sRequest3 += "   \t<Start_Date type=\"string\"></Start_Date>\r\n";
                                        sRequest3 += "   \t<End_Date type=\"string\"></End_Date>\r\n";
                                        sRequest3 += "   </patientlst6req>\r\n";
                                        sRequest3 += "</data>";

                                        // A failure in this per-patient call propagates out of the
                                        // loop to the catch at the parse level, so later patients
                                        // are not processed and the ones already added remain.
                                        string sXML3 = GetWebResponse(sUri3, sRequest3);
                                        if (sXML3 != "")
                                        {
                                            try
                                            {
                                                XmlDocument xDoc3 = new XmlDocument();
                                                xDoc3.Load(new StringReader(sXML3));
                                                XmlNode xNode3 = xDoc3.DocumentElement;

                                                // 処理結果
                                                if (xNode3.SelectSingleNode("/xmlio2/patientlst2res/Api_Result").InnerText == "000")
                                                {
                                                    // 保険
                                                    foreach (XmlNode xRoot2 in xNode3.SelectNodes("/xmlio2/patientlst2res/HealthInsurance_Information/HealthInsurance_Information_child"))
                                                    {
                                                        // Unlike GetORCAData, public-insurance records are
                                                        // scanned only when this health insurance record has
                                                        // no provider number, so a record with one never has
                                                        // its fields replaced by a "012" entry.
                                                        if (StrUty.NotEmpty(GetInnerText(xRoot2, "InsuranceProvider_Number")))
                                                        {
                                                            sk.H_bango = GetInnerText(xRoot2, "InsuranceProvider_Number");
                                                            sk.InsurerName = GetInnerText(xRoot2, "InsuranceProvider_Class") + " " + GetInnerText(xRoot2, "InsuranceProvider_WholeName");
                                                            sk.Kigo = GetInnerText(xRoot2, "HealthInsuredPerson_Symbol");
                                                            sk.Bango = GetInnerText(xRoot2, "HealthInsuredPerson_Number");
                                                            sk.EdaBan = GetInnerText(xRoot2, "HealthInsuredPerson_Branch_Number");
                                                            sk.StartDate = GetInnerText(xRoot2, "Certificate_StartDate");
                                                            sk.EndDate = GetInnerText(xRoot2, "Certificate_ExpiredDate");
                                                            sk.HonKzkKbn = GetInnerText(xRoot2, "RelationToInsuredPerson");
                                                        }
                                                        else
                                                        {
                                                            // 012情報
                                                            foreach (XmlNode xRoot3 in xRoot2.SelectNodes("PublicInsurance_Information/PublicInsurance_Information_child"))
                                                            {
                                                                // Only "012" is copied, into the same sk fields used
                                                                // for health insurance; KouhiList is not touched in
                                                                // this overload.
                                                                string w012 = GetInnerText(xRoot3, "PublicInsurance_Class");
                                                                if (StrUty.NotEmpty(w012) && w012 == "012")
                                                                {
                                                                    sk.H_bango = GetInnerText(xRoot3, "PublicInsurer_Number");
                                                                    sk.InsurerName = GetInnerText(xRoot3, "PublicInsurance_Name");
                                                                    sk.Bango = GetInnerText(xRoot3, "PublicInsuredPerson_Number");
                                                                    sk.StartDate = GetInnerText(xRoot3, "Certificate_IssuedDate");
                                                                    sk.EndDate = GetInnerText(xRoot3, "Certificate_ExpiredDate");
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        // The first record that leaves sk.H_bango non-empty
                                                        // ends the walk for this patient.
                                                        if (StrUty.NotEmpty(sk.H_bango)) break;
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A parse or result-read failure on the insurance
                                                // reply is logged and the patient is still added
                                                // below with basic fields only.
                                                ErrorLog.Write(ex.Message);
                                            }
                                        }
                                    }

                                    // 追加
                                    list.Add(sk);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure inside the patient loop lands here and ends the loop,
                            // keeping the patients added so far.
                            ErrorLog.Write(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(ex.Message);
            }

            // Holds zero or more patients, in reply order, each with at most one insurance set.
            return list;
        }

        // 生年月日、性別
        public List<Shikaku> GetPatient(string sBirth, string sSex)
        {
            // Single request: insurance and public-expense data are read from inside each patient
            // record of the patientlst3v2 reply, so no per-patient second call is made.
            List<Shikaku> list = new List<Shikaku>();
            try
            {
                // 患者基本情報
                string sUri = GetURL_PatientIns2();

                // リクエスト文字列
                string sRequest = "<data>\r\n";
                sRequest += "   <patientlst3req type=\"record\">\r\n";
                // The literal "*" is sent in WholeName in place of a caller name; filtering then
                // rests on birth date and sex.
                sRequest += "   \t<WholeName type=\"string\">" + "*" + "</WholeName>\r\n";
                sRequest += "   \t<Birth_StartDate type=\"string\">" + sBirth + "</Birth_StartDate>\r\n";
                sRequest += "   \t<Birth_EndDate type=\"string\">" + sBirth + "</Birth_EndDate>\r\n";
                sRequest += "   \t<Sex type=\"string\">" + sSex + "</Sex>\r\n";
                sRequest += "   \t<InOut type=\"string\"></InOut>\r\n";
                sRequest += "   </patientlst3req>\r\n";
                sRequest += "</data>";

                string sXML = GetWebResponse(sUri, sRequest);
                if (sXML != "")
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.Load(new StringReader(sXML));
                        XmlNode xNode = xDoc.DocumentElement;

                        try
                        {
                            // 処理結果
                            if (xNode.SelectSingleNode("/xmlio2/patientlst2res/Api_Result").InnerText == "00")
                            {
                                // Absolute path again, so it reads from the document root.
                                foreach (XmlNode xRoot in xNode.SelectNodes("/xmlio2/patientlst2res/Patient_Information/Patient_Information_child"))
                                {
                                    // 基本
                                    Shikaku sk = new Shikaku();
                                    sk.PtID = GetInnerText(xRoot, "Patient_ID");
                                    sk.Name = GetInnerText(xRoot, "WholeName");
                                    sk.NameKana = GetInnerText(xRoot, "WholeName_inKana");
                                    sk.Birth = GetInnerText(xRoot, "BirthDate");
                                    sk.Sex = GetInnerText(xRoot, "Sex");

                                    {
                                        // 保険
                                        foreach (XmlNode xHoken in xRoot.SelectNodes("HealthInsurance_Information/HealthInsurance_Information_child"))
                                        {
                                            // Takes the first health insurance child with a
                                            // non-empty provider number and breaks, so later ones
                                            // are ignored; if none has one, those fields keep
                                            // Shikaku's defaults.
                                            if (StrUty.NotEmpty(GetInnerText(xHoken, "InsuranceProvider_Number")))
                                            {
                                                sk.H_bango = GetInnerText(xHoken, "InsuranceProvider_Number");
                                                sk.InsurerName = GetInnerText(xHoken, "InsuranceProvider_Class") + " " + GetInnerText(xHoken, "InsuranceProvider_WholeName");
                                                sk.Kigo = GetInnerText(xHoken, "HealthInsuredPerson_Symbol");
                                                sk.Bango = GetInnerText(xHoken, "HealthInsuredPerson_Number");
                                                sk.EdaBan = GetInnerText(xHoken, "HealthInsuredPerson_Branch_Number");
                                                sk.StartDate = GetInnerText(xHoken, "Certificate_StartDate");
                                                sk.EndDate = GetInnerText(xHoken, "Certificate_ExpiredDate");
                                                sk.HonKzkKbn = GetInnerText(xHoken, "RelationToInsuredPerson");
                                                break;
                                            }
                                        }
                                    }

                                    {
                                        // 公費
                                        sk.KouhiList.Clear();
                                        // Relative path under the patient record, so only that
                                        // patient's public-expense entries are read.
                                        foreach (XmlNode xKouhi in xRoot.SelectNodes("PublicInsurance_Information/PublicInsurance_Information_child"))
                                        {
                                            string w012 = GetInnerText(xKouhi, "PublicInsurance_Class");
                                            // All "012" entries are collected, not just the first,
                                            // each as its own Kouhi in reply order.
                                            if (StrUty.NotEmpty(w012) && w012 == "012")
                                            {
                                                Kouhi k = new Kouhi();
                                                k.Class = w012;
                                                k.Name = GetInnerText(xKouhi, "PublicInsurance_Name");
                                                k.FutanNo = GetInnerText(xKouhi, "PublicInsurer_Number");
                                                k.JyukyushaNo = GetInnerText(xKouhi, "PublicInsuredPerson_Number");
                                                k.StartDate = GetInnerText(xKouhi, "Certificate_IssuedDate");
                                                k.EndDate = GetInnerText(xKouhi, "Certificate_ExpiredDate");
                                                sk.KouhiList.Add(k);
                                            }
                                        }
                                    }

                                    // 追加
                                    list.Add(sk);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(ex.Message);
            }

            // Empty when the request, the parse or the result check fails.
            return list;
        }

        // 生年月日、性別、保険者番号、記号、番号
        public List<Shikaku> GetPatient(string sBirth, string sSex, string H_bango, string Kigo, string Bango, string EdaBan = "")
        {
            // The list stays empty when no patient passes the number match below.
            List<Shikaku> list = new List<Shikaku>();

            // Runs before the try, so an exception from StrUty.GetSeireki reaches the caller
            // instead of being logged.
            sBirth = StrUty.GetSeireki(sBirth, "yyyy-MM-dd");
            try
            {
                // 患者基本情報
                string sUri = GetURL_PatientIns2();

                // リクエスト文字列
                string sRequest = "<data>\r\n";
                sRequest += "   <patientlst3req type=\"record\">\r\n";
                // The server is asked only by birth date and sex; the insurance numbers are
                // matched on the client after the reply.
                sRequest += "   \t<WholeName type=\"string\">" + "*" + "</WholeName>\r\n";
                sRequest += "   \t<Birth_StartDate type=\"string\">" + sBirth + "</Birth_StartDate>\r\n";
                sRequest += "   \t<Birth_EndDate type=\"string\">" + sBirth + "</Birth_EndDate>\r\n";
                sRequest += "   \t<Sex type=\"string\">" + sSex + "</Sex>\r\n";
                sRequest += "   \t<InOut type=\"string\"></InOut>\r\n";
                sRequest += "   </patientlst3req>\r\n";
                sRequest += "</data>";

                string sXML = GetWebResponse(sUri, sRequest);
                if (sXML != "")
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.Load(new StringReader(sXML));
                        XmlNode xNode = xDoc.DocumentElement;

                        try
                        {
                            // 処理結果
                            if (xNode.SelectSingleNode("/xmlio2/patientlst2res/Api_Result").InnerText == "00")
                            {
                                // Each patient is built completely before the match test, so the
                                // filter sees the same H_bango, Kigo and Bango this overload
                                // copies.
                                foreach (XmlNode xRoot in xNode.SelectNodes("/xmlio2/patientlst2res/Patient_Information/Patient_Information_child"))
                                {
                                    // 基本
                                    Shikaku sk = new Shikaku();
                                    sk.PtID = GetInnerText(xRoot, "Patient_ID");
                                    sk.Name = GetInnerText(xRoot, "WholeName");
                                    sk.NameKana = GetInnerText(xRoot, "WholeName_inKana");
                                    sk.Birth = GetInnerText(xRoot, "BirthDate");
                                    sk.Sex = GetInnerText(xRoot, "Sex");

                                    {
                                        // 保険
                                        foreach (XmlNode xHoken in xRoot.SelectNodes("HealthInsurance_Information/HealthInsurance_Information_child"))
                                        {
                                            // First health insurance child with a provider number
                                            // wins; its H_bango, Kigo and Bango are the ones
                                            // tested below.
                                            if (StrUty.NotEmpty(GetInnerText(xHoken, "InsuranceProvider_Number")))
                                            {
                                                sk.H_bango = GetInnerText(xHoken, "InsuranceProvider_Number");
                                                sk.InsurerName = GetInnerText(xHoken, "InsuranceProvider_Class") + " " + GetInnerText(xHoken, "InsuranceProvider_WholeName");
                                                sk.Kigo = GetInnerText(xHoken, "HealthInsuredPerson_Symbol");
                                                sk.Bango = GetInnerText(xHoken, "HealthInsuredPerson_Number");
                                                sk.EdaBan = GetInnerText(xHoken, "HealthInsuredPerson_Branch_Number");
                                                sk.StartDate = GetInnerText(xHoken, "Certificate_StartDate");
                                                sk.EndDate = GetInnerText(xHoken, "Certificate_ExpiredDate");
                                                sk.HonKzkKbn = GetInnerText(xHoken, "RelationToInsuredPerson");
                                                break;
                                            }
                                        }
                                    }

                                    {
                                        // 公費
                                        sk.KouhiList.Clear();
                                        // Same collection of "012" entries as the previous
                                        // overload, done before filtering so matched patients
                                        // carry them.
                                        foreach (XmlNode xKouhi in xRoot.SelectNodes("PublicInsurance_Information/PublicInsurance_Information_child"))
                                        {
                                            string w012 = GetInnerText(xKouhi, "PublicInsurance_Class");
                                            if (StrUty.NotEmpty(w012) && w012 == "012")
                                            {
                                                Kouhi k = new Kouhi();
                                                k.Class = w012;
                                                k.Name = GetInnerText(xKouhi, "PublicInsurance_Name");
                                                k.FutanNo = GetInnerText(xKouhi, "PublicInsurer_Number");
                                                k.JyukyushaNo = GetInnerText(xKouhi, "PublicInsuredPerson_Number");
                                                k.StartDate = GetInnerText(xKouhi, "Certificate_IssuedDate");
                                                k.EndDate = GetInnerText(xKouhi, "Certificate_ExpiredDate");
                                                sk.KouhiList.Add(k);
                                            }
                                        }
                                    }

                                    // 保険者番号、記号、番号、枝番が一致する患者を追加
                                    if (StrUty.IgnoreWidth(sk.H_bango, H_bango) && StrUty.IgnoreWidth(sk.Kigo, Kigo) && StrUty.IgnoreWidth(sk.Bango, Bango))
                                    {
                                        // Default EdaBan "" skips the branch-number test, so a
                                        // caller who omits it matches any EdaBan; any other value
                                        // must pass StrUty.IgnoreWidth against sk.EdaBan.
                                        if (EdaBan == "" || StrUty.IgnoreWidth(sk.EdaBan, EdaBan))
                                        {
                                            // Every requested number must pass its
                                            // StrUty.IgnoreWidth test; a patient whose first
                                            // health insurance record differs is left out even if
                                            // another record would match.
                                            list.Add(sk);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(ex.Message);
            }

            // Zero, one or more patients; duplicates are possible when several records carry the
            // same numbers.
            return list;
        }

        // 保険種別取得
        public void GetHokenSyubetsu(ref List<string> hokenList, ref List<string> kouhiList)
        {
            // Formatted once so the request carries today's local date as yyyy-MM-dd.
            string sTodayYMD = DateTime.Now.ToString("yyyy-MM-dd");

            // Cleared before any request so a failure never leaves earlier contents behind.
            hokenList.Clear();
            kouhiList.Clear();

            try
            {
                // Uses the request body from GetRequest_HokenSyubetsu, which fixes Request_Number
                // to 01.
                string sURL = GetURL_HokenSyubetsu();
                string sReqBody = GetRequest_HokenSyubetsu(sTodayYMD);

                string sXML = GetWebResponse(sURL, sReqBody);
                if (sXML != "")
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.Load(new StringReader(sXML));
                        XmlNode xNode = xDoc.DocumentElement;

                        // 保険
                        try
                        {
                            // No Api_Result check is made; an error reply simply matches no nodes
                            // and leaves the list empty.
                            foreach (XmlNode xRoot in xNode.SelectNodes("/xmlio2/insuranceinfres/Insurance_Information/HealthInsurance_Information/HealthInsurance_Information_child"))
                            {
                                // Each entry is class and name joined by one space, for example
                                // "01 X".
                                string hoken = GetInnerText(xRoot, "InsuranceProvider_Class") + " " + GetInnerText(xRoot, "InsuranceProvider_WholeName");
                                hokenList.Add(hoken);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure part way through the health list empties it, so callers
                            // see all or none of that list; the public list is still tried.
                            hokenList.Clear();
                            ErrorLog.Write(ex.Message);
                        }

                        // 公費
                        try
                        {
                            // Read independently of the health list, so one list can be filled
                            // while the other is empty.
                            foreach (XmlNode xRoot in xNode.SelectNodes("/xmlio2/insuranceinfres/Insurance_Information/PublicInsurance_Information/PublicInsurance_Information_child"))
                            {
                                string kouhi = GetInnerText(xRoot, "PublicInsurance_Class") + " " + GetInnerText(xRoot, "PublicInsurance_Name");
                                kouhiList.Add(kouhi);
                            }
                        }
                        catch (Exception ex)
                        {
                            kouhiList.Clear();
                            ErrorLog.Write(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse failure of the whole reply empties both lists.
                        hokenList.Clear();
                        kouhiList.Clear();
                        ErrorLog.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // HTTP failure rethrown by GetWebResponse ends here with both lists empty.
                hokenList.Clear();
                kouhiList.Clear();
                ErrorLog.Write(ex.Message);
            }
        }

        // 患者情報登録
        public string SetPatient(string sMode, Shikaku sk)
        {
            // 返回値
            string sRet = "";
            // Holds first the template text, then the reply text.
            string sXML = "";

            // テンプレート読込
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // Manifest resource name looked up in the executing assembly; a null stream leaves
            // sXML empty and triggers the early return below.
            string strEmbeddedResourcePath = "PublicExpense.add_template";
            using (Stream stream = myAssembly.GetManifestResourceStream(strEmbeddedResourcePath))
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        sXML = reader.ReadToEnd();
                    }
                }
            }
            // Returns a Japanese message instead of "OK" when the template is absent or empty, so
            // callers must compare the result with "OK".
            if (string.IsNullOrEmpty(sXML))
            {
                sRet = "公費登録用テンプレートが見つかりません";
                return sRet;
            }

            // テンプレートに値セット
            XmlDocument xDocTemp = new XmlDocument();
            // Parsed outside any try, so a malformed template throws to the caller.
            xDocTemp.Load(new StringReader(sXML));
            XmlNode xNode = xDocTemp.DocumentElement;

            try
            {
                // Each helper writes into the template only if the element exists and silently
                // skips otherwise, so a template lacking an element sends it unchanged.
                SetPatientData(ref xNode, "Patient_ID", sk.PtID);
                SetPatientData(ref xNode, "WholeName", sk.Name);
                SetPatientData(ref xNode, "WholeName_inKana", sk.NameKana);
                SetPatientData(ref xNode, "BirthDate", sk.Birth);
                SetPatientData(ref xNode, "Sex", sk.Sex);

                // モード04以外は保険情報をセット
                if (sMode != "04")
                {
                    // These fields are written only when sMode is not "04"; for "04" the
                    // template's own insurance and public-expense values go out unchanged. sk.Kbn
                    // fills the class element here, while the lookup methods fill InsurerName from
                    // class plus name.
                    SetHokenData(ref xNode, "InsuranceProvider_Class", sk.Kbn);
                    SetHokenData(ref xNode, "InsuranceProvider_WholeName", sk.InsurerName);
                    SetHokenData(ref xNode, "InsuranceProvider_Number", sk.H_bango);
                    SetHokenData(ref xNode, "HealthInsuredPerson_Symbol", sk.Kigo);
                    SetHokenData(ref xNode, "HealthInsuredPerson_Number", sk.Bango);
                    SetHokenData(ref xNode, "HealthInsuredPerson_Branch_Number", sk.EdaBan);
                    SetHokenData(ref xNode, "RelationToInsuredPerson", sk.HonKzkKbn);
                    // Entry i of KouhiList goes to the i-th public-insurance child of the
                    // template; entries beyond the template's children find no node and are
                    // dropped without error.
                    for (int i = 0; i < sk.KouhiList.Count; i++)
                    {
                        // Six calls per entry, each re-running the same XPath over the document,
                        // so cost grows with entries times template children.
                        SetKouhiData(ref xNode, i, "PublicInsurance_Class", sk.KouhiList[i].Class);
                        SetKouhiData(ref xNode, i, "PublicInsurance_Name", sk.KouhiList[i].Name);
                        SetKouhiData(ref xNode, i, "PublicInsurer_Number", sk.KouhiList[i].FutanNo);
                        SetKouhiData(ref xNode, i, "PublicInsuredPerson_Number", sk.KouhiList[i].JyukyushaNo);
                        SetKouhiData(ref xNode, i, "Certificate_IssuedDate", sk.KouhiList[i].StartDate);
                        SetKouhiData(ref xNode, i, "Certificate_ExpiredDate", sk.KouhiList[i].EndDate);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while filling returns a Japanese failure message with the exception
                // text and sends nothing.
                sRet = "データ読込に失敗しました\r\n" + ex.Message;
                ErrorLog.Write(ex.Message);
                return sRet;
            }

            // sMode is passed as the class query value of the registration URL.
            try
            {
                // URL
                string sURL = GetURL_AddPatient(sMode);

                // XMLデータ
                string sPostData = xDocTemp.OuterXml;

                // データ送信
                sXML = GetWebResponse(sURL, sPostData);
                // An empty reply leaves sRet as "", which is neither "OK" nor a failure message.
                if (sXML != "")
                {
                    try
                    {
                        xDocTemp = new XmlDocument();
                        xDocTemp.Load(new StringReader(sXML));
                        xNode = xDocTemp.DocumentElement;

                        try
                        {
                            // エラー確認
                            if (xNode.SelectSingleNode("/xmlio2/patientmodres/Api_Result").InnerText == "00")
                            {
                                // Only Api_Result "00" under patientmodres yields "OK".
                                sRet = "OK";
                            }
                            else
                            {
                                // A missing Api_Result_Message throws here and the catch below
                                // supplies the exception text instead.
                                string sMsg = xNode.SelectSingleNode("/xmlio2/patientmodres/Api_Result_Message").InnerText;
                                sRet = "登録に失敗しました\r\n" + sMsg;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failure messages all start with the same Japanese prefix followed by
                            // a line break and the detail text.
                            sRet = "登録に失敗しました\r\n" + ex.Message;
                            ErrorLog.Write(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        sRet = "登録に失敗しました\r\n" + ex.Message;
                        ErrorLog.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                sRet = "登録に失敗しました\r\n" + ex.Message;
                ErrorLog.Write(ex.Message);
            }

            // "OK", "", or a Japanese message beginning with a line of text and a CRLF.
            return sRet;
        }

        // XML処理：患者データ
        private void SetPatientData(ref XmlNode root, string sNode, string sValue)
        {
            try
            {
                // Absolute path, so root only has to belong to the template document; a null
                // result or a failing XPath leaves the template unchanged.
                XmlNode temp = root.SelectSingleNode("/data/patientmodreq/" + sNode);
                if (temp != null)
                {
                    temp.InnerText = sValue;
                }
            }
            catch
            {
            }
        }

        // XML処理：保険データ
        private void SetHokenData(ref XmlNode root, string sNode, string sValue)
        {
            try
            {
                // Writes only the first matching element under HealthInsurance_Information.
                XmlNode temp = root.SelectSingleNode("/data/patientmodreq/HealthInsurance_Information/" + sNode);
                if (temp != null)
                {
                    temp.InnerText = sValue;
                }
            }
            catch
            {
            }
        }

        // XML処理：公費データ
        private void SetKouhiData(ref XmlNode root, int iIndex, string sNode, string sValue)
        {
            try
            {
                // XmlNodeList's indexer returns null for an index past the end, so the null check
                // covers extra KouhiList entries; in this template the public-insurance block sits
                // inside HealthInsurance_Information.
                XmlNode temp = root.SelectNodes("/data/patientmodreq/HealthInsurance_Information/PublicInsurance_Information/PublicInsurance_Information_child/" + sNode)[iIndex];
                if (temp != null)
                {
                    temp.InnerText = sValue;
                }
            }
            catch
            {
            }
        }

        // URL 患者取得
        private string GetURL_ORCAData(string sPtID)
        {
            string prt = sd.appSettings.Port;
            if (sd.appSettings.Port != "") prt = ":" + prt;
            return sd.appSettings.Host + prt + "/api/api01rv2/patientgetv2?id=" + sPtID;
        }

        // URL 患者情報取得（患者ID指定）
        private string GetURL_PatientIns()
        {
            // Port gets a leading colon only when set: Host h and Port 8000 give
            // h:8000/api/api01rv2/patientlst2v2?class=01, and an empty Port gives h/api/... with
            // no colon.
            string prt = sd.appSettings.Port;
            if (sd.appSettings.Port != "") prt = ":" + prt;
            return sd.appSettings.Host + prt + "/api/api01rv2/patientlst2v2?class=01";
        }

        // URL 患者情報取得（氏名・生年月日・性別指定）
        private string GetURL_PatientIns2()
        {
            // Same Host and Port joining; used by all three GetPatient overloads.
            string prt = sd.appSettings.Port;
            if (sd.appSettings.Port != "") prt = ":" + prt;
            return sd.appSettings.Host + prt + "/api/api01rv2/patientlst3v2?class=01";
        }

        // URL 患者保険一覧取得
        private string GetURL_PatientIns3()
        {
            // No query string; the request body alone selects the patient.
            string prt = sd.appSettings.Port;
            if (sd.appSettings.Port != "") prt = ":" + prt;
            return sd.appSettings.Host + prt + "/api/api01rv2/patientlst6v2";
        }

        // URL 保険種別取得
        private string GetURL_HokenSyubetsu()
        {
            // Same Host and Port joining as the other URL builders.
            string prt = sd.appSettings.Port;
            if (sd.appSettings.Port != "") prt = ":" + prt;
            return sd.appSettings.Host + prt + "/api/api01rv2/insuranceinf1v2";
        }

        // URL 患者情報登録
        private string GetURL_AddPatient(string sClass)
        {
            string prt = sd.appSettings.Port;
            if (sd.appSettings.Port != "") prt = ":" + prt;
            // sClass is appended without encoding, so it must already be a bare query value such
            // as the mode string SetPatient passes.
            return sd.appSettings.Host + prt + "/api/orca12/patientmodv2?class=" + sClass;
        }

        // リクエストデータ 保険種別取得
        private string GetRequest_HokenSyubetsu(string sDateYMD)
        {
            // sDateYMD is inserted unescaped; GetHokenSyubetsu passes yyyy-MM-dd.
            return "<data>\r\n"
                    + "   <insuranceinfreq type=\"record\">\r\n"
                    + "       <Request_Number type=\"string\">01</Request_Number>\r\n"
                    + "       <Base_Date type=\"string\">" + sDateYMD + "</Base_Date>\r\n"
                    + "   </insuranceinfreq>\r\n"
                    + "</data>";
        }

        // HTTP GETリクエスト
        private string GetWebResponse(string URL)
        {
            string sData = "";
            try
            {
                // SSL通信でのエラー解決
                if (ServicePointManager.ServerCertificateValidationCallback == null)
                {
                    ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
                }
                // TLS1.0では、エラーになる場合がある
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URL);

                req.Method = "GET";

                // BASIC認証ヘッダー
                string id = Convert.ToBase64String(Encoding.ASCII.GetBytes(sd.appSettings.User + ":" + sd.appSettings.Pass));
                req.Headers.Add("Authorization", "Basic " + id);

                // SSL対応
                if (sd.appSettings.UseSSL)
                {
                    // クライアント証明書のロード
                    X509Certificate2 cert = new X509Certificate2(sd.appSettings.SSLFile, sd.appSettings.SSLPass);
                    req.ClientCertificates.Add(cert);
                }

                // データ受信
                System.Threading.Thread.Sleep(WAIT_TIME);
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                {
                    if (res != null)
                    {
                        using (Stream stream = res.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                sData = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                throw ex;
            }

            return sData;
        }

        // HTTP POSTリクエスト、リスポンス取得
        private string GetWebResponse(string URL, string BODY)
        {
            // Stays "" only if the response object is null; every other failure throws to the
            // caller.
            string sData = "";
            try
            {
                // SSL通信でのエラー解決
                if (ServicePointManager.ServerCertificateValidationCallback == null)
                {
                    // The callback is added only while the process-wide slot is null, so one set
                    // elsewhere is kept and this one is added once; it is an instance method, so
                    // the first instance to register it stays referenced by ServicePointManager.
                    ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
                }
                // Process-wide setting applied on every call; it affects every later HTTP request
                // in the process, not just this class.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                // バイト配列に変換
                byte[] bytes = Encoding.UTF8.GetBytes(BODY);

                // HTTPリクエスト生成
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URL);

                // ContentLength is the UTF-8 byte count, not the character count: a body with one
                // "あ" is 3 bytes longer than one with "a".
                req.Method = "POST";
                req.ContentType = CONTENT_TYPE;
                req.ContentLength = bytes.Length;

                // BASIC認証ヘッダー
                string id = Convert.ToBase64String(Encoding.ASCII.GetBytes(sd.appSettings.User + ":" + sd.appSettings.Pass));
                // Basic credentials are Base64 of the ASCII bytes of User:Pass; User "a" and Pass
                // "b" give "a:b", sent as "Basic YTpi". Under ASCII encoding, non-ASCII characters
                // in either value become '?'.
                req.Headers.Add("Authorization", "Basic " + id);

                // SSL対応
                if (sd.appSettings.UseSSL)
                {
                    // クライアント証明書のロード
                    X509Certificate2 cert = new X509Certificate2(sd.appSettings.SSLFile, sd.appSettings.SSLPass);
                    // The certificate file is opened on every request when UseSSL is on; a wrong
                    // path or password throws and the request is not sent.
                    req.ClientCertificates.Add(cert);
                }

                // データ送信
                using (Stream stream = req.GetRequestStream())
                {
                    // The body must be written in full before GetResponse; ContentLength already
                    // promised this many bytes.
                    stream.Write(bytes, 0, bytes.Length);
                }

                // データ受信
                System.Threading.Thread.Sleep(WAIT_TIME);
                // GetResponse throws WebException for HTTP error statuses, so only successful
                // replies are read here.
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                {
                    if (res != null)
                    {
                        using (Stream stream = res.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                sData = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows to the caller, whose own catch logs the message.
                throw ex;
            }

            // The reply body decoded by StreamReader's default detection, UTF-8 unless a byte
            // order mark says otherwise.
            return sData;
        }

        /// <summary>
        /// Accepts a server certificate only when no policy error is reported; any flag logs one
        /// Japanese line per error kind and refuses the connection.
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(
        object sender, X509Certificate certificate, X509Chain chain,
        System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }
            // Several flags can be set at once, so each is tested separately and may each add a
            // log line.
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
            {
                ErrorLog.Write("ChainStatusが、空でない配列を返しました");
            }
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch) == System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch)
            {
                ErrorLog.Write("証明書名が不一致です");
            }
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable) == System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)
            {
                ErrorLog.Write("証明書が利用できません");
            }
            // Refusing makes the pending request throw a WebException, which the calling method
            // logs.
            return false;
        }

        // InnerText取得
        private string GetInnerText(XmlNode nRoot, string sNodeName)
        {
            // Returns "" whenever the element is absent or the XPath is invalid, so callers never
            // get null.
            string sValue = "";
            try
            {
                // sNodeName is an XPath relative to nRoot; with several matches only the first
                // one's text is used, including the text of any nested elements.
                var xNode = nRoot.SelectSingleNode(sNodeName);
                if (xNode != null)
                {
                    sValue = xNode.InnerText;
                }
            }
            catch
            {
            }
            return sValue;
        }
    }
}
