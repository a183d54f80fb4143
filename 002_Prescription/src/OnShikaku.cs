namespace Prescription
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using 電子処方箋環境チェック;

    /// <summary>
    /// オンライン資格確認端末のファイル連携(要求ファイルをReqDirへ作成し、応答ファイルをResDirから読む)
    /// </summary>
    class OnShikaku : IDisposable
    {
        #region 要求種別
        public const string PRE_CHECK = "EPSsiDMP01";       // 重複投薬チェック事前処理
        public const string CHECK = "EPSsiDMP02";           // 重複投薬チェック
        public const string REGIST = "EPSsiPIR01";          // 処方箋登録
        public const string CANCEL = "EPSsiPIR02";          // 処方箋取消
        public const string CHANGE = "EPSsiPIR03";          // 処方箋変更
        public const string CANCEL_UNDO = "EPSsiPIR04";     // 処方箋取消の取消
        public const string CHANGE_UNDO = "EPSsiPIR05";     // 処方箋変更の取消
        public const string HIKAE = "EPSsiPIR06";           // 処方箋控え
        public const string ID_SEARCH = "EPSsiPIR07";       // 処方箋ID検索
        public const string CHOZAI = "EPSsiDRR01";          // 調剤結果取得
        public const string COMM = "EPSsiCOM01";            // 疎通確認
        public const string YAKUREKI = "OQSsiPDF01";        // 薬剤情報PDF
        public const string KENSIN = "OQSsiPDF02";          // 特定健診情報PDF
        public const string DOUI = "OQSsiCNS01";            // 同意情報取得
        #endregion

        private const string RESULT_OK = "1";
        private const string BAK_REQ = "req";
        private const string BAK_RES = "res";

        private SetDoc sd = new SetDoc();

        /// <summary>最後に作成した要求のファイル識別子</summary>
        private string sReqID = "";

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #region 要求・応答
        /// <summary>
        /// 要求ファイルをReqDirに作成し、bWait時は応答ファイルをTimeOutCount秒まで待って読む
        /// </summary>
        /// <returns>bWait時：応答の処理結果が正常ならtrue(resに応答のMessageBody)、bWaitなし：作成できればtrue</returns>
        private bool SendRequest(string sKind, string sKey, XElement body, bool bWait, out XElement res, bool bTimeOutErr = true)
        {
            res = null;
            Encoding enc = StrUty.GetEnc(sd.appSettings.SJIS);
            sReqID = StrUty.NotEmpty(sd.appSettings.FileIdent) ? sd.appSettings.FileIdent : sKey + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            string sReqFile = sKind + "req_" + sReqID + ".xml";

            XDocument doc = new XDocument(new XDeclaration("1.0", enc.WebName, null),
                new XElement("XmlMsg",
                    new XElement("MessageHeader",
                        new XElement("ProcessExecutionTime", DateTime.Now.ToString("yyyyMMddHHmmss")),
                        new XElement("MedicalInstitutionCode", sd.appSettings.HospCode),
                        new XElement("ArbitraryFileIdentifier", sReqID)),
                    body));
            using (XmlTextWriter wr = new XmlTextWriter(Path.Combine(sd.appSettings.ReqDir, sReqFile), enc))
            {
                doc.Save(wr);
            }
            TraceLog.Write("要求ファイル作成[" + sReqFile + "]");
            FileUty.Backup(sd, BAK_REQ, sReqFile, doc, enc, "要求ファイルバックアップ");
            if (!bWait)
            {
                return true;
            }

            string sResPath = Path.Combine(sd.appSettings.ResDir, sKind + "res_" + sReqID + ".xml");
            DateTime dtLimit = DateTime.Now.AddSeconds((double)sd.appSettings.TimeOutCount);
            while (!File.Exists(sResPath))
            {
                if (DateTime.Now > dtLimit)
                {
                    ErrorLog.Write("応答ファイルが作成されませんでした[" + Path.GetFileName(sResPath) + "]", null, false);
                    if (bTimeOutErr)
                    {
                        ErrCode.SetErr(ErrCode.TIME_OUT);
                    }
                    return false;
                }
                System.Threading.Thread.Sleep(200);
            }
            res = ReadResponse(sResPath);
            FileUty.Move(sd, sResPath, BAK_RES);
            return IsResultOK(res);
        }

        /// <summary>応答ファイルを読み、MessageBodyを返す(ヘッダーの識別子・日時はMessageBodyの属性に写す)</summary>
        private XElement ReadResponse(string sResPath)
        {
            XDocument doc = null;
            // 書込み中のファイルは読めないため、少し待って読み直す
            for (int i = 0; doc == null; i++)
            {
                try
                {
                    using (TempFile tf = new TempFile(sResPath))
                    {
                        doc = XDocument.Load(tf.path);
                    }
                }
                catch (Exception)
                {
                    if (i >= 10)
                    {
                        throw;
                    }
                    System.Threading.Thread.Sleep(200);
                }
            }
            XElement header = doc.Root.Element("MessageHeader");
            XElement body = doc.Root.Element("MessageBody");
            body.SetAttributeValue("ArbitraryFileIdentifier", StrUty.GetValue(header.Element("ArbitraryFileIdentifier")));
            body.SetAttributeValue("ProcessExecutionTime", StrUty.GetValue(header.Element("ProcessExecutionTime")));
            return body;
        }

        /// <summary>処理結果が正常か(異常時は結果メッセージをエラーログに出力)</summary>
        private bool IsResultOK(XElement res)
        {
            if (StrUty.GetValue(res.Element("ProcessingResultStatus")) == RESULT_OK)
            {
                return true;
            }
            ErrorLog.Write("処理結果エラー：" + StrUty.GetValue(res.Element("ProcessingResultCode")) + " " + StrUty.GetValue(res.Element("ProcessingResultMessage")), null, false);
            return false;
        }

        /// <summary>被保険者証の記号・番号等の要素</summary>
        private static XElement[] InsuredElements(string sHknNo, string sKigo, string sBango, string sEdaban)
        {
            return new XElement[] {
                new XElement("InsurerNumber", sHknNo),
                new XElement("InsuredCardSymbol", sKigo),
                new XElement("InsuredIdentificationNumber", sBango),
                new XElement("InsuredBranchNumber", sEdaban) };
        }
        #endregion

        #region 重複投薬チェック
        /// <summary>
        /// 処方箋CSVファイルを読み、重複チェックデータに変換
        /// </summary>
        public ChofukuCheck GetShohouCSVData(string sCSVFile)
        {
            using (TempFile tf = new TempFile(sCSVFile))
            {
                Encoding enc = StrUty.GetFileEncode(tf.path);
                string sCSV = File.ReadAllText(tf.path, enc);
                if (sCSV.Contains("[FALLBACK]"))
                {
                    ErrorLog.Write("[処方箋CSV読込]：文字エンコードが不明です[" + sCSVFile + "]", null, false);
                    ErrCode.SetErr(ErrCode.CSV_ENCODE_ERR);
                    return null;
                }
                return ParseShohouCSV(sCSV);
            }
        }

        /// <summary>処方箋CSVの内容(文字列)を重複チェックデータに変換</summary>
        private ChofukuCheck ParseShohouCSV(string sCSV)
        {
            ChofukuCheck cfc = new ChofukuCheck();
            cfc.CSV = sCSV.Replace("\r\n", "\n");
            bool bPatient = false;
            foreach (string sLine in cfc.CSV.Split('\n'))
            {
                if (StrUty.IsEmpty(sLine.Trim()))
                {
                    continue;
                }
                string[] v = sLine.Trim().Split(',');
                int iRecord;
                if (!int.TryParse(v[0], out iRecord))
                {
                    ErrorLog.Write("[処方箋CSV読込]：レコード番号が不正です[" + sLine + "]", null, false);
                    ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR);
                    return null;
                }
                switch (iRecord)
                {
                    case 11:    // 患者氏名
                        cfc.PtID = StrUty.GetArrayVlue(v, 1);
                        cfc.Name = StrUty.GetArrayVlue(v, 2);
                        bPatient = true;
                        break;
                    case 22:    // 保険者番号
                        cfc.HknNo = StrUty.GetArrayVlue(v, 1);
                        break;
                    case 23:    // 被保険者証記号・番号・枝番
                        cfc.Kigo = StrUty.GetArrayVlue(v, 1);
                        cfc.Bango = StrUty.GetArrayVlue(v, 2);
                        cfc.Edaban = StrUty.GetArrayVlue(v, 4);
                        break;
                    case 201:   // 薬品
                        ChofukuDrug drug = new ChofukuDrug();
                        drug.DrugCode = StrUty.GetArrayVlue(v, 5);
                        drug.DrugName = StrUty.GetArrayVlue(v, 6);
                        drug.Amount = StrUty.GetArrayVlue(v, 7);
                        drug.Unit = StrUty.GetArrayVlue(v, 9);
                        cfc.DrugList.Add(drug);
                        break;
                }
            }
            if (!bPatient || cfc.DrugList.Count == 0)
            {
                ErrorLog.Write("[処方箋CSV読込]：患者または薬品のレコードがありません", null, false);
                ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR);
                return null;
            }
            return cfc;
        }

        /// <summary>
        /// 重複投薬チェック事前処理(応答を待つ)
        /// </summary>
        public bool CreatePreCheckRequest(ChofukuCheck cfc, string sKey)
        {
            XElement res;
            return SendRequest(PRE_CHECK, sKey, new XElement("MessageBody", InsuredElements(cfc.HknNo, cfc.Kigo, cfc.Bango, cfc.Edaban)), true, out res);
        }

        /// <summary>
        /// 重複投薬チェック要求(応答はResDirの監視またはReadCheckResultFileで読む)
        /// </summary>
        /// <param name="bJiin">自院の登録処方も対象にする</param>
        /// <param name="bDoui">患者の同意あり</param>
        public bool CreateCheckRequest(ChofukuCheck cfc, string sKey, bool bJiin, bool bDoui)
        {
            XElement res;
            XElement body = new XElement("MessageBody", InsuredElements(cfc.HknNo, cfc.Kigo, cfc.Bango, cfc.Edaban),
                new XElement("PrescriptionInformation", StrUty.ToBase64String(cfc.CSV)),
                new XElement("OwnInstitutionCheck", bJiin ? "1" : "0"),
                new XElement("ConsentFlag", bDoui ? "1" : "0"));
            bool bRtn = SendRequest(CHECK, sKey, body, false, out res);
            cfc.UUID = sReqID;
            return bRtn;
        }

        /// <summary>
        /// 重複投薬チェック結果を読み、チェック一覧の該当データに反映(一覧に無ければ追加)
        /// </summary>
        public ChofukuCheck ReadCheckResultFile(string sFileName)
        {
            XElement res = ReadResponse(sFileName);
            string sID = res.Attribute("ArbitraryFileIdentifier").Value;
            ChofukuCheck cfc = Program.ChkTable.GetChofukuFromUUID(sID);
            if (cfc == null)
            {
                cfc = new ChofukuCheck();
                cfc.UUID = sID;
                cfc.PtID = StrUty.GetValue(res.Element("PatientId"));
                cfc.Name = StrUty.GetValue(res.Element("Name"));
                cfc.HknNo = StrUty.GetValue(res.Element("InsurerNumber"));
                cfc.Kigo = StrUty.GetValue(res.Element("InsuredCardSymbol"));
                cfc.Bango = StrUty.GetValue(res.Element("InsuredIdentificationNumber"));
                cfc.Edaban = StrUty.GetValue(res.Element("InsuredBranchNumber"));
                Program.ChkTable.ChofukuCheckList.Add(cfc);
            }
            cfc.CheckDate = StrUty.GetDateValue(res.Attribute("ProcessExecutionTime").Value);
            cfc.ChofukuList.Clear();
            foreach (XElement dup in res.Descendants("Duplicate"))
            {
                ChofukuDrug drug = new ChofukuDrug();
                drug.DrugCode = StrUty.GetValue(dup.Element("DrugCode"));
                drug.DrugName = StrUty.GetValue(dup.Element("DrugName"));
                drug.ShohouDate = StrUty.GetDateValue(StrUty.GetValue(dup.Element("PrescriptionDate")));
                drug.Kikan = StrUty.GetValue(dup.Element("MedicalInstitutionName"));
                cfc.ChofukuList.Add(drug);
            }
            if (!IsResultOK(res))
            {
                cfc.Result = "エラー";
            }
            else
            {
                cfc.Result = cfc.ChofukuList.Count > 0 ? "重複あり" : "重複なし";
            }
            return cfc;
        }

        /// <summary>
        /// 疎通確認(応答を待つ)
        /// </summary>
        public bool CreateCommCheck(string sKey)
        {
            XElement res;
            return SendRequest(COMM, sKey, new XElement("MessageBody"), true, out res, false);
        }
        #endregion

        #region 処方箋登録・変更・取消・控え (issue 4)
        public bool CreateNoShomeiRequest(ChofukuCheck cfc, string sMes, string sKey, bool bWatch) { throw new NotImplementedException("issue 4"); }
        public int CreateHenkouNoShomeiRequest(ChofukuCheck cfc, string sShohouID, string sMes, string sKey, bool bWatch) { throw new NotImplementedException("issue 4"); }
        public bool CreateNoShomeiMultiRequest(ChofukuCheck cfc, string sMes, ref string sPreID, string sKey, bool bWatch) { throw new NotImplementedException("issue 4"); }
        public bool CreateHenkouNoShomeiMultiRequest(ChofukuCheck cfc, string sShohouID, string sMes, ref string sPreID, string sKey, bool bWatch) { throw new NotImplementedException("issue 4"); }
        public bool CreateSakujoRequest(string sShohouID, string sKey) { throw new NotImplementedException("issue 4"); }
        public bool CreateSakujoUndoRequest(string sShohouID, string sKey) { throw new NotImplementedException("issue 4"); }
        public bool CreateHenkouUndoRequest(string sNewID, string sOldID, string sKey) { throw new NotImplementedException("issue 4"); }
        public bool CreateHikaeRequest(string sShohouID, string sKey, bool bWatch, bool bView) { throw new NotImplementedException("issue 4"); }
        public ShohouResult ReadResultFile(string sFileName) { throw new NotImplementedException("issue 4"); }
        #endregion

        #region 調剤結果・処方箋ID検索・薬歴・健診・同意 (issue 5)
        // 処理結果コード：該当データなし・閲覧同意なし(薬剤情報・特定健診情報PDF)
        private const string RES_NOTHING = "OQSW0001";
        private const string RES_NOCONSENT = "OQSW0002";

        /// <summary>最後の調剤結果取得・処方箋ID検索の応答(MessageBody、画面が一覧に表示する)</summary>
        public XElement ResBody { get; private set; }

        /// <summary>
        /// 調剤結果取得(処方箋ID指定時はその処方箋、ID無しは期間From～Toに発行した処方箋の調剤結果)
        /// 応答ファイルはChkResSave時にResDirに残り(呼出元が読む)、ResBodyにも保持
        /// </summary>
        /// <param name="bDecode">残した応答ファイルの調剤情報(Base64)を復号する</param>
        /// <param name="bRefill">リフィルの調剤結果も取得する</param>
        public bool CreateChozaiRequest(string sFrom, string sShohouID, string sTo, string sKey, bool bDecode, bool bRefill)
        {
            XElement res;
            XElement body = new XElement("MessageBody");
            if (StrUty.NotEmpty(sShohouID))
            {
                body.Add(new XElement("PrescriptionId", sShohouID));
            }
            else
            {
                body.Add(new XElement("StartDate", StrUty.GetSeireki(sFrom, "yyyyMMdd")),
                    new XElement("EndDate", StrUty.GetSeireki(sTo, "yyyyMMdd")));
            }
            body.Add(new XElement("RefillFlag", bRefill ? "1" : "0"));
            bool bRtn = SendRequest(CHOZAI, sKey, body, true, out res);
            ResBody = res;

            string sResPath = Path.Combine(sd.appSettings.ResDir, CHOZAI + "res_" + sReqID + ".xml");
            if (bRtn && bDecode && File.Exists(sResPath))
            {
                //調剤情報を復号して書き直す
                Encoding enc = StrUty.GetEnc(sd.appSettings.SJIS);
                XDocument doc = XDocument.Load(sResPath);
                foreach (XElement info in doc.Descendants("DispensingInformation"))
                {
                    info.Value = StrUty.FromBase64String(info.Value);
                }
                using (XmlTextWriter wr = new XmlTextWriter(sResPath, enc))
                {
                    doc.Save(wr);
                }
            }
            return bRtn;
        }

        /// <summary>
        /// 処方箋ID検索(被保険者の期間From～Toの処方箋、応答はResDir(ChkResSave時)とResBody)
        /// </summary>
        public bool CreateShohouIDRequest2(string sHBango, string sKigo, string sBango, string sEda, string sFrom, string sTo, string sKey)
        {
            XElement res;
            XElement body = new XElement("MessageBody", InsuredElements(sHBango, sKigo, sBango, sEda),
                new XElement("StartDate", StrUty.GetSeireki(sFrom, "yyyyMMdd")),
                new XElement("EndDate", StrUty.GetSeireki(sTo, "yyyyMMdd")));
            bool bRtn = SendRequest(ID_SEARCH, sKey, body, true, out res);
            ResBody = res;
            return bRtn;
        }

        /// <summary>
        /// 薬剤情報PDF取得(期間は当日までのMonthヵ月)
        /// </summary>
        /// <returns>YakurekiPDFDirに保存したPDFのパス(取得できない時は"")</returns>
        public string CreateYakurekiRequest(Shikaku s, int iType, string sKey, string sKbn)
        {
            XElement body = new XElement("MessageBody", InsuredElements(s.H_bango, s.Kigo, s.Bango, s.EdaBan),
                new XElement("StartDate", DateTime.Today.AddMonths(-(int)sd.appSettings.Month).ToString("yyyyMMdd")),
                new XElement("EndDate", DateTime.Today.ToString("yyyyMMdd")),
                new XElement("ViewType", iType.ToString()),
                new XElement("Classification", sKbn));
            return SavePDF(YAKUREKI, s, sKey, body, ErrCode.YKJ_PDF_NOTHING, ErrCode.YKJ_PDF_NOCONSENT);
        }

        /// <summary>
        /// 特定健診情報PDF取得
        /// </summary>
        /// <returns>YakurekiPDFDirに保存したPDFのパス(取得できない時は"")</returns>
        public string CreateKensinRequest(Shikaku s, string sKey, string sKbn)
        {
            XElement body = new XElement("MessageBody", InsuredElements(s.H_bango, s.Kigo, s.Bango, s.EdaBan),
                new XElement("Classification", sKbn));
            return SavePDF(KENSIN, s, sKey, body, ErrCode.TKK_PDF_NOTHING, ErrCode.TKK_PDF_NOCONSENT);
        }

        /// <summary>
        /// 同意情報取得
        /// </summary>
        /// <returns>応答をYakurekiPDFDirに保存したファイルのパス(取得できない時は"")</returns>
        public string CreateDouiRequest(Shikaku s, string sKey)
        {
            XElement res;
            XElement body = new XElement("MessageBody", InsuredElements(s.H_bango, s.Kigo, s.Bango, s.EdaBan),
                new XElement("Birthdate", s.Birth),
                new XElement("InsuredCardClassification", s.Kbn));
            if (!SendRequest(DOUI, sKey, body, true, out res))
            {
                return "";
            }
            string sFile = Path.Combine(sd.appSettings.YakurekiPDFDir, DOUI + "_" + s.Name + ".xml");
            Encoding enc = StrUty.GetEnc(sd.appSettings.SJIS);
            using (XmlTextWriter wr = new XmlTextWriter(sFile, enc))
            {
                new XDocument(new XDeclaration("1.0", enc.WebName, null), new XElement("XmlMsg", res)).Save(wr);
            }
            TraceLog.Write("同意情報保存[" + sFile + "]");
            return sFile;
        }

        /// <summary>
        /// PDF取得要求を送り、応答のPDFをYakurekiPDFDirに保存
        /// 該当データなし・閲覧同意なしの応答はiNothing・iNoConsentのエラーにする
        /// </summary>
        private string SavePDF(string sKind, Shikaku s, string sKey, XElement body, int iNothing, int iNoConsent)
        {
            XElement res;
            if (!SendRequest(sKind, sKey, body, true, out res))
            {
                string sCode = res == null ? "" : StrUty.GetValue(res.Element("ProcessingResultCode"));
                if (sCode == RES_NOTHING)
                {
                    ErrCode.SetErr(iNothing);
                }
                else if (sCode == RES_NOCONSENT)
                {
                    ErrCode.SetErr(iNoConsent);
                }
                return "";
            }
            string sFile = Path.Combine(sd.appSettings.YakurekiPDFDir, sKind + "_" + s.Name + ".pdf");
            File.WriteAllBytes(sFile, Convert.FromBase64String(StrUty.GetValue(res.Element("PdfData"))));
            TraceLog.Write("PDF保存[" + sFile + "]");
            return sFile;
        }
        #endregion

        #region 署名付き登録・変更・認証 (issue 6)
        public int CreateShomeiRequest(ChofukuCheck cfc, string sMes, XmlSign xs, string sKey, string sPin, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public int CreateHenkouShomeiRequest(ChofukuCheck cfc, string sShohouID, string sMes, XmlSign xs, string sKey, string sPin, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public int CreateShomeiMultiRequest(ChofukuCheck cfc, string sMes, ref string sPreID, string sKey, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public int CreateHenkouShomeiMultiRequest(ChofukuCheck cfc, string sShohouID, string sMes, ref string sPreID, string sKey, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        /// <summary>
        /// リモート署名の認証トークン取得(署名モジュール種別・署名者ID・署名者名)
        /// </summary>
        public bool LoginNinsyo(int iType, string sID, string sName)
        {
            using (XmlSign xs = new XmlSign())
            {
                return xs.LoginNinsyo(iType, sID, sName);
            }
        }
        #endregion

        #region 顔認証資格確認結果・ORCA処方 (issue 7)
        public Shikaku ReadFaceFile(string sFileName) { throw new NotImplementedException("issue 7"); }
        public ChofukuCheck ExtractShohouCSVData(string sFileName) { throw new NotImplementedException("issue 7"); }
        #endregion
    }
}
