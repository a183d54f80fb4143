/*
 * Exchanges XML files with the qualification-confirmation terminal. Each request is written to
 * ReqDir as kind + "req_" + identifier. When a method waits, it polls ResDir for kind + "res_" +
 * the same identifier, reads the MessageBody and hands the file to FileUty.Move. Public methods
 * build the body for one operation and map the response onto ChofukuCheck, ShohouResult, Shikaku
 * or files on disk. Every SendRequest call overwrites sReqID, which some callers read straight
 * afterwards, and failures are reported through ErrorLog and ErrCode.
 */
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
        /// <summary>
        /// Each kind is the prefix of both file names; for example, CHECK with identifier X gives
        /// EPSsiDMP02req_X.xml and EPSsiDMP02res_X.xml.
        /// </summary>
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

        /// <summary>
        /// Only the exact ProcessingResultStatus text "1" counts as success, and any other value is
        /// a failure.
        /// </summary>
        private const string RESULT_OK = "1";
        /// <summary>
        /// These two names are passed to FileUty.Backup and FileUty.Move to tell request copies
        /// from response copies.
        /// </summary>
        private const string BAK_REQ = "req";
        private const string BAK_RES = "res";

        /// <summary>
        /// This settings object is created once per OnShikaku instance and read by every method.
        /// </summary>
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
            // res stays null both when no wait is requested and when the wait times out, and
            // ResultMessage and SavePDF check for that.
            res = null;
            Encoding enc = StrUty.GetEnc(sd.appSettings.SJIS);
            // When FileIdent is set, every request reuses that fixed identifier; otherwise the
            // identifier is sKey followed by the 17-digit yyyyMMddHHmmssfff time.
            sReqID = StrUty.NotEmpty(sd.appSettings.FileIdent) ? sd.appSettings.FileIdent : sKey + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            string sReqFile = sKind + "req_" + sReqID + ".xml";

            // The declaration takes its encoding name from the same Encoding the writer uses, so
            // the bytes and the declared encoding agree.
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
            // Without waiting, success only means the file was written, and the response is read
            // elsewhere, for example by ReadCheckResultFile or ReadResultFile.
            if (!bWait)
            {
                return true;
            }

            string sResPath = Path.Combine(sd.appSettings.ResDir, sKind + "res_" + sReqID + ".xml");
            // The deadline is TimeOutCount seconds from now, and existence is tested every 200 ms,
            // so the wait can run up to about 200 ms past the deadline.
            DateTime dtLimit = DateTime.Now.AddSeconds((double)sd.appSettings.TimeOutCount);
            while (!File.Exists(sResPath))
            {
                if (DateTime.Now > dtLimit)
                {
                    // A timeout is always logged without a box, but TIME_OUT is set only when
                    // bTimeOutErr is true, so callers that pass false set their own code.
                    ErrorLog.Write("応答ファイルが作成されませんでした[" + Path.GetFileName(sResPath) + "]", null, false);
                    if (bTimeOutErr)
                    {
                        ErrCode.SetErr(ErrCode.TIME_OUT);
                    }
                    return false;
                }
                System.Threading.Thread.Sleep(200);
            }
            // The body is read before the file is moved, so res is filled even when false comes
            // back for a bad status.
            res = ReadResponse(sResPath);
            FileUty.Move(sd, sResPath, BAK_RES);
            return IsResultOK(res);
        }

        /// <summary>応答ファイルを読み、MessageBodyを返す(ヘッダーの識別子・日時はMessageBodyの属性に写す)</summary>
        private XElement ReadResponse(string sResPath)
        {
            // The loop retries while the terminal may still be writing the file: failures on
            // attempts 0 to 9 sleep 200 ms each, and the failure at i = 10 is rethrown, which
            // gives about two seconds of retries.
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
            // The header's identifier and time are copied onto the body as attributes, so callers
            // that get only the body can match it to a request (ReadCheckResultFile) and date it
            // (ReadResultFile).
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
            // Failure is logged with its code and message but no box, and the caller chooses which
            // ErrCode to set.
            ErrorLog.Write("処理結果エラー：" + StrUty.GetValue(res.Element("ProcessingResultCode")) + " " + StrUty.GetValue(res.Element("ProcessingResultMessage")), null, false);
            return false;
        }

        /// <summary>被保険者証の記号・番号等の要素</summary>
        private static XElement[] InsuredElements(string sHknNo, string sKigo, string sBango, string sEdaban)
        {
            // Returned as an array so that callers can pass it as content next to further
            // elements, each of which becomes a MessageBody child in this order.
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
            // The text is read through TempFile's path, using the encoding that
            // StrUty.GetFileEncode detects.
            using (TempFile tf = new TempFile(sCSVFile))
            {
                Encoding enc = StrUty.GetFileEncode(tf.path);
                string sCSV = File.ReadAllText(tf.path, enc);
                // The literal marker [FALLBACK] in the decoded text is taken to mean that the
                // encoding was not found, and the file is rejected with CSV_ENCODE_ERR instead of
                // being parsed.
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
            // Line endings are normalised to LF before storing, so the CSV that is later
            // base64-sent or written out for signing has LF endings only.
            cfc.CSV = sCSV.Replace("\r\n", "\n");
            bool bPatient = false;
            foreach (string sLine in cfc.CSV.Split('\n'))
            {
                if (StrUty.IsEmpty(sLine.Trim()))
                {
                    continue;
                }
                // The line is split at every comma, so v[0] is the record number and the indices
                // below count from it.
                string[] v = sLine.Trim().Split(',');
                int iRecord;
                // A single line whose first field is not an integer aborts the whole parse with
                // SYOHOUCSV_ERR and null, even if earlier records were good.
                if (!int.TryParse(v[0], out iRecord))
                {
                    ErrorLog.Write("[処方箋CSV読込]：レコード番号が不正です[" + sLine + "]", null, false);
                    ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR);
                    return null;
                }
                // Only records 11, 22, 23 and 201 are read, and any other number is skipped; for
                // example, "201,a,b,c,d,CODE,NAME,3,x,TAB" gives code CODE, name NAME, amount 3
                // and unit TAB.
                switch (iRecord)
                {
                    case 11:    // 患者氏名
                        cfc.PtID = StrUty.GetArrayValue(v, 1);
                        cfc.Name = StrUty.GetArrayValue(v, 2);
                        bPatient = true;
                        break;
                    case 22:    // 保険者番号
                        cfc.HknNo = StrUty.GetArrayValue(v, 1);
                        break;
                    case 23:    // 被保険者証記号・番号・枝番
                        cfc.Kigo = StrUty.GetArrayValue(v, 1);
                        cfc.Bango = StrUty.GetArrayValue(v, 2);
                        // Index 3 is not read, and the branch number comes from index 4.
                        cfc.Edaban = StrUty.GetArrayValue(v, 4);
                        break;
                    case 201:   // 薬品
                        ChofukuDrug drug = new ChofukuDrug();
                        drug.DrugCode = StrUty.GetArrayValue(v, 5);
                        drug.DrugName = StrUty.GetArrayValue(v, 6);
                        drug.Amount = StrUty.GetArrayValue(v, 7);
                        drug.Unit = StrUty.GetArrayValue(v, 9);
                        // Each 201 line adds one drug, so a repeated drug stays as separate
                        // entries in file order.
                        cfc.DrugList.Add(drug);
                        break;
                }
            }
            // A record 11 and at least one drug are required, while the insurer and card records
            // are optional and their fields stay empty when absent.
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
            // Waits for the response but discards the body, so only the response status decides
            // the result.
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
            // The whole normalised CSV is sent base64-encoded, and each flag is written as "1" or
            // "0".
            XElement body = new XElement("MessageBody", InsuredElements(cfc.HknNo, cfc.Kigo, cfc.Bango, cfc.Edaban),
                new XElement("PrescriptionInformation", StrUty.ToBase64String(cfc.CSV)),
                new XElement("OwnInstitutionCheck", bJiin ? "1" : "0"),
                new XElement("ConsentFlag", bDoui ? "1" : "0"));
            // Does not wait; sReqID, which SendRequest has just set, becomes the UUID so that
            // ReadCheckResultFile can find this object when the response arrives.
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
            // ReadResponse copied this attribute from the header, and it equals the UUID that
            // CreateCheckRequest stored when the response answers that request.
            string sID = res.Attribute("ArbitraryFileIdentifier").Value;
            ChofukuCheck cfc = Program.ChkTable.GetChofukuFromUUID(sID);
            // A response with no matching entry still gets a new entry, built from the patient and
            // card fields in the response and added to the list.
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
            // CheckDate is refreshed from the header time on every read.
            cfc.CheckDate = StrUty.GetDateValue(res.Attribute("ProcessExecutionTime").Value);
            // The duplicates are replaced rather than appended, so reading the same response again
            // gives the same list.
            cfc.ChofukuList.Clear();
            foreach (XElement dup in res.Descendants("Duplicate"))
            {
                ChofukuDrug drug = new ChofukuDrug();
                drug.DrugCode = StrUty.GetValue(dup.Element("DrugCode"));
                drug.DrugName = StrUty.GetValue(dup.Element("DrugName"));
                drug.ShohouDate = StrUty.GetDateValue(StrUty.GetValue(dup.Element("PrescriptionDate")));
                drug.Kikan = StrUty.GetValue(dup.Element("MedicalInstitutionName"));
                drug.Amount = StrUty.GetValue(dup.Element("Amount"));
                drug.Unit = StrUty.GetValue(dup.Element("Unit"));
                cfc.ChofukuList.Add(drug);
            }
            // Duplicates are collected before the status test, so an error result can still carry
            // any duplicates that were listed.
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
            // Sends an empty body, and bTimeOutErr false leaves the timeout error code to the
            // caller.
            return SendRequest(COMM, sKey, new XElement("MessageBody"), true, out res, false);
        }
        #endregion

        #region 処方箋登録・変更・取消・控え
        /// <summary>
        /// ReadResultFile and SetShohouStatus write these texts into ShohouResult.ResultStatus.
        /// </summary>
        private const string STATUS_REGIST = "登録済";
        private const string STATUS_CHANGE = "変更済";
        private const string STATUS_CANCEL = "取消済";
        private const string STATUS_ERROR = "エラー";

        /// <summary>
        /// 処方箋登録(署名なし)
        /// </summary>
        /// <param name="bWatch">応答を待ち、発行された処方箋IDをProgram.workPrescriptionIdに返す</param>
        public bool CreateNoShomeiRequest(ChofukuCheck cfc, string sMes, string sKey, bool bWatch)
        {
            string sPreID = "";
            // sPreID is discarded here, but with bWatch the issued ID still reaches
            // Program.workPrescriptionId.
            return SendShohouRequest(REGIST, cfc, "", sMes, sKey, bWatch, ref sPreID);
        }

        /// <summary>
        /// 処方箋変更(署名なし)
        /// </summary>
        /// <returns>終了コード(正常時0、エラー時はErrCodeの最初のエラー)</returns>
        public int CreateHenkouNoShomeiRequest(ChofukuCheck cfc, string sShohouID, string sMes, string sKey, bool bWatch)
        {
            string sPreID = "";
            // On failure CHANGE_ERR is set again and the value from SetErr is returned; success
            // returns NO_ERR.
            if (!SendShohouRequest(CHANGE, cfc, sShohouID, sMes, sKey, bWatch, ref sPreID))
            {
                return ErrCode.SetErr(ErrCode.CHANGE_ERR);
            }
            return ErrCode.NO_ERR;
        }

        /// <summary>
        /// 複数処方登録(署名なし)：取消に処方箋IDが要るため、常に応答を待つ
        /// </summary>
        public bool CreateNoShomeiMultiRequest(ChofukuCheck cfc, string sMes, ref string sPreID, string sKey, bool bWatch)
        {
            return SendShohouRequest(REGIST, cfc, "", sMes, sKey, true, ref sPreID);
        }

        /// <summary>
        /// 複数処方変更(署名なし)：変更の取消に処方箋IDが要るため、常に応答を待つ
        /// </summary>
        public bool CreateHenkouNoShomeiMultiRequest(ChofukuCheck cfc, string sShohouID, string sMes, ref string sPreID, string sKey, bool bWatch)
        {
            return SendShohouRequest(CHANGE, cfc, sShohouID, sMes, sKey, true, ref sPreID);
        }

        /// <summary>
        /// 処方箋登録・変更要求(署名なし・署名ありで共通)
        /// </summary>
        /// <param name="sKind">REGIST(登録) または CHANGE(変更)</param>
        /// <param name="cfc">処方データ(被保険者証の記号・番号等、処方箋CSV)</param>
        /// <param name="sShohouID">変更元の処方箋ID(登録時は"")</param>
        /// <param name="sMes">変更時メッセージ</param>
        /// <param name="sKey">オーダーID</param>
        /// <param name="bWait">応答を待ち、発行された処方箋IDをsPreIDとProgram.workPrescriptionIdに返す</param>
        /// <param name="sPreID">発行された処方箋ID</param>
        /// <param name="sPayload">処方箋情報(省略時は処方箋CSVのBase64。署名ありは署名済XMLのBase64)</param>
        /// <returns>正常ならtrue。falseの時はErrCodeにタイムアウト、または登録エラー(-2000)／変更エラー(-6000)を設定済み</returns>
        private bool SendShohouRequest(string sKind, ChofukuCheck cfc, string sShohouID, string sMes, string sKey, bool bWait, ref string sPreID, string sPayload = null)
        {
            // The body is built in this order: PrescriptionId (change only, added first), the four
            // card fields, PrescriptionInformation, then ChangeMessage when one is given.
            XElement body = new XElement("MessageBody", InsuredElements(cfc.HknNo, cfc.Kigo, cfc.Bango, cfc.Edaban),
                new XElement("PrescriptionInformation", sPayload ?? StrUty.ToBase64String(cfc.CSV)));
            // An empty sShohouID marks a registration, so no PrescriptionId is sent.
            if (StrUty.NotEmpty(sShohouID))
            {
                body.AddFirst(new XElement("PrescriptionId", sShohouID));
            }
            if (StrUty.NotEmpty(sMes))
            {
                body.Add(new XElement("ChangeMessage", sMes));
            }
            XElement res;
            if (!SendRequest(sKind, sKey, body, bWait, out res))
            {
                // After a timeout, TIME_OUT is already set and res is null, so the detail text is
                // empty; CHANGE maps to CHANGE_ERR and every other kind maps to ADD_SYOHOU_ERR.
                ErrCode.SetErr(sKind == CHANGE ? ErrCode.CHANGE_ERR : ErrCode.ADD_SYOHOU_ERR, ResultMessage(res));
                return false;
            }
            // Only a waited response has a PrescriptionId to read; without waiting, sPreID keeps
            // its incoming value.
            if (bWait)
            {
                sPreID = StrUty.GetValue(res.Element("PrescriptionId"));
                Program.workPrescriptionId = sPreID;
                TraceLog.Write("処方箋ID取得[" + sPreID + "]");
            }
            return true;
        }

        /// <summary>
        /// 処方箋取消(応答を待つ。タイムアウト時のエラーコードは呼出元が設定)
        /// </summary>
        public bool CreateSakujoRequest(string sShohouID, string sKey)
        {
            XElement res;
            // A timeout sets no code here because bTimeOutErr is false, and only a successful
            // response marks the list entry as cancelled.
            if (!SendRequest(CANCEL, sKey, new XElement("MessageBody", new XElement("PrescriptionId", sShohouID)), true, out res, false))
            {
                return false;
            }
            SetShohouStatus(sShohouID, STATUS_CANCEL);
            return true;
        }

        /// <summary>
        /// 処方箋取消の取消(応答を待つ。呼出元は結果を見ないため、エラー時はここでエラーコードを設定)
        /// </summary>
        public bool CreateSakujoUndoRequest(string sShohouID, string sKey)
        {
            XElement res;
            // On timeout, TIME_OUT is set inside SendRequest and then CANCEL_UNDO_ERR is set here
            // with any response detail.
            if (!SendRequest(CANCEL_UNDO, sKey, new XElement("MessageBody", new XElement("PrescriptionId", sShohouID)), true, out res))
            {
                ErrCode.SetErr(ErrCode.CANCEL_UNDO_ERR, ResultMessage(res));
                return false;
            }
            SetShohouStatus(sShohouID, STATUS_REGIST);
            return true;
        }

        /// <summary>
        /// 処方箋変更の取消(変更で発行された処方箋IDを取り消し、変更元の処方箋IDを戻す)
        /// </summary>
        public bool CreateHenkouUndoRequest(string sNewID, string sOldID, string sKey)
        {
            XElement res;
            XElement body = new XElement("MessageBody",
                new XElement("PrescriptionId", sNewID),
                new XElement("OriginalPrescriptionId", sOldID));
            // Both list entries change only after success: the ID issued by the change becomes
            // cancelled, and the original ID becomes registered again.
            if (!SendRequest(CHANGE_UNDO, sKey, body, true, out res, false))
            {
                return false;
            }
            SetShohouStatus(sNewID, STATUS_CANCEL);
            SetShohouStatus(sOldID, STATUS_REGIST);
            return true;
        }

        /// <summary>
        /// 処方箋控え取得：応答のPDFをHikaePDFDirに保存(控えは応答にあるため、bWatchによらず応答を待つ)。
        /// AutoPrint時はPrinterへ印刷、bView時はPDFを表示。処方箋一覧の該当データは控受済にする
        /// </summary>
        public bool CreateHikaeRequest(string sShohouID, string sKey, bool bWatch, bool bView)
        {
            // Checked before sending, so no request is made when the PDF would have nowhere to go.
            if (StrUty.IsEmpty(sd.appSettings.HikaePDFDir))
            {
                ErrorLog.Write("[処方箋控え取得]：控えPDFの保存フォルダが設定されていません", null, false);
                return false;
            }
            XElement res;
            if (!SendRequest(HIKAE, sKey, new XElement("MessageBody", new XElement("PrescriptionId", sShohouID)), true, out res, false))
            {
                return false;
            }
            // Text that decodes to zero bytes is rejected below, and text that is not valid base64
            // makes FromBase64String throw out of this method.
            byte[] pdf = Convert.FromBase64String(StrUty.GetValue(res.Element("PrescriptionPdf")));
            if (pdf.Length == 0)
            {
                ErrorLog.Write("[処方箋控え取得]：応答に控えPDFがありません[" + sShohouID + "]", null, false);
                return false;
            }
            Directory.CreateDirectory(sd.appSettings.HikaePDFDir);
            // The file is named after the prescription ID, so a later copy of the same ID
            // overwrites the earlier one.
            string sPDF = Path.Combine(sd.appSettings.HikaePDFDir, sShohouID + ".pdf");
            File.WriteAllBytes(sPDF, pdf);
            TraceLog.Write("処方箋控えPDF保存[" + sPDF + "]");

            // The list entry is flagged before printing or viewing, so the flag is set whether or
            // not those steps succeed.
            ShohouResult sr = Program.SyoTable.GetDataFromPrescript(sShohouID);
            if (sr != null)
            {
                sr.HikaeFlg = true;
            }
            if (sd.appSettings.AutoPrint)
            {
                try
                {
                    // 関連付けられたアプリケーションで指定プリンタへ印刷
                    System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(sPDF);
                    // Uses the shell printto verb with the quoted printer name, which depends on
                    // the PDF's associated application supporting that verb; a failure sets
                    // PRINT_ERR but the method still returns true.
                    psi.Verb = "printto";
                    psi.Arguments = "\"" + sd.appSettings.Printer + "\"";
                    psi.UseShellExecute = true;
                    psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    System.Diagnostics.Process.Start(psi);
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("[処方箋控え印刷]：印刷エラー[" + sPDF + "]", ex, false);
                    ErrCode.SetErr(ErrCode.PRINT_ERR, ex);
                }
            }
            if (bView)
            {
                try
                {
                    // Opens the PDF with its associated application, and a failure is only logged,
                    // without an error code.
                    System.Diagnostics.Process.Start(sPDF);
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("[処方箋控え表示]：PDFを開けません[" + sPDF + "]", ex, false);
                }
            }
            return true;
        }

        /// <summary>
        /// 処方箋登録・変更の応答ファイル(EPSsiPIR01res_／EPSsiPIR03res_)を登録結果に変換
        /// </summary>
        public ShohouResult ReadResultFile(string sFileName)
        {
            // Serves both register and change responses, and the file name decides which status a
            // successful one gets.
            XElement res = ReadResponse(sFileName);
            ShohouResult sr = new ShohouResult();
            sr.PtID = StrUty.GetValue(res.Element("PatientId"));
            sr.Name = StrUty.GetValue(res.Element("Name"));
            sr.PrescriptionId = StrUty.GetValue(res.Element("PrescriptionId"));
            sr.AccessCode = StrUty.GetValue(res.Element("AccessCode"));
            DateTime dt;
            string sTime = res.Attribute("ProcessExecutionTime").Value;
            // A 14-digit yyyyMMddHHmmss value is shown as yyyy/MM/dd HH:mm with the seconds
            // dropped, and any other value goes through StrUty.GetDateValue.
            sr.ShohouDate = DateTime.TryParseExact(sTime, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dt) ? dt.ToString("yyyy/MM/dd HH:mm") : StrUty.GetDateValue(sTime);
            if (!IsResultOK(res))
            {
                sr.ResultStatus = STATUS_ERROR;
            }
            else
            {
                // GetFileName strips the folder so that StartsWith tests the name itself; a name
                // starting with EPSsiPIR03 means changed, and anything else means registered.
                sr.ResultStatus = Path.GetFileName(sFileName).StartsWith(CHANGE) ? STATUS_CHANGE : STATUS_REGIST;
            }
            return sr;
        }

        /// <summary>処方箋一覧(Program.SyoTable)の該当データの登録結果を更新</summary>
        private static void SetShohouStatus(string sShohouID, string sStatus)
        {
            // An ID that is not in the list is ignored, so the update has no effect for it.
            ShohouResult sr = Program.SyoTable.GetDataFromPrescript(sShohouID);
            if (sr != null)
            {
                sr.ResultStatus = sStatus;
            }
        }

        /// <summary>応答の処理結果コード・メッセージ(エラーメッセージ用、応答なしは"")</summary>
        private static string ResultMessage(XElement res)
        {
            if (res == null)
            {
                return "";
            }
            return StrUty.GetValue(res.Element("ProcessingResultCode")) + " " + StrUty.GetValue(res.Element("ProcessingResultMessage"));
        }
        #endregion

        #region 調剤結果・処方箋ID検索・薬歴・健診・同意
        // 処理結果コード：該当データなし・閲覧同意なし(薬剤情報・特定健診情報PDF)
        private const string RES_NOTHING = "OQSW0001";
        /// <summary>
        /// SavePDF maps only these two result codes to specific errors, and any other failure code
        /// leaves ErrCode as SendRequest left it.
        /// </summary>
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
            // A prescription ID takes priority: when one is given, the From and To dates are not
            // sent.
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
            // ResBody is replaced even on failure, so after a timeout it is null and after a bad
            // status it holds the failed body.
            ResBody = res;

            // The path is rebuilt from the sReqID that SendRequest has just set, and existence is
            // checked again because FileUty.Move has already run on the file.
            string sResPath = Path.Combine(sd.appSettings.ResDir, CHOZAI + "res_" + sReqID + ".xml");
            if (bRtn && bDecode && File.Exists(sResPath))
            {
                //調剤情報を復号して書き直す
                Encoding enc = StrUty.GetEnc(sd.appSettings.SJIS);
                XDocument doc = XDocument.Load(sResPath);
                // The base64 text of each DispensingInformation element is replaced by its decoded
                // text, and the file is rewritten in the configured encoding.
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
            // As with the dispensing request, ResBody keeps the response body whatever the
            // outcome.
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
            // The range runs from today minus Month months through today; for example, Month 3
            // starts the day three months back, and iType and sKbn are sent as given.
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
            // Sends no date range, only the card fields and the classification.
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
            // The file is saved as DOUI + "_" + s.Name + ".xml", and the same name overwrites the
            // earlier file.
            string sFile = Path.Combine(sd.appSettings.YakurekiPDFDir, DOUI + "_" + s.Name + ".xml");
            Encoding enc = StrUty.GetEnc(sd.appSettings.SJIS);
            using (XmlTextWriter wr = new XmlTextWriter(sFile, enc))
            {
                // The response body is wrapped back in an XmlMsg root, without the original
                // header.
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
                // On timeout res is null and the code is empty, so neither PDF-specific error is
                // set and the TIME_OUT from SendRequest remains.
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
            // The file name is kind + "_" + s.Name + ".pdf", and PdfData's base64 is decoded and
            // written as is.
            File.WriteAllBytes(sFile, Convert.FromBase64String(StrUty.GetValue(res.Element("PdfData"))));
            TraceLog.Write("PDF保存[" + sFile + "]");
            return sFile;
        }
        #endregion

        #region 署名付き登録・変更・認証
        /// <summary>
        /// 処方箋登録(署名あり)
        /// </summary>
        /// <param name="xs">署名モジュール(nullなら Program.xs を使う)</param>
        /// <param name="sPin">PIN(空ならキャッシュ、なければ入力)</param>
        /// <param name="bSign">PINを使う署名モジュール</param>
        /// <returns>終了コード(正常時0、エラー時はErrCodeの最初のエラー)</returns>
        public int CreateShomeiRequest(ChofukuCheck cfc, string sMes, XmlSign xs, string sKey, string sPin, bool bWatch, bool bSign)
        {
            string sPreID = "";
            // sPin is a by-value parameter passed on by ref, so a PIN that is cached or typed
            // inside does not reach this method's caller.
            return SendShomeiRequest(REGIST, cfc, "", sMes, xs, sKey, ref sPin, bWatch, bSign, ref sPreID);
        }

        /// <summary>
        /// 処方箋変更(署名あり)
        /// </summary>
        public int CreateHenkouShomeiRequest(ChofukuCheck cfc, string sShohouID, string sMes, XmlSign xs, string sKey, string sPin, bool bWatch, bool bSign)
        {
            string sPreID = "";
            return SendShomeiRequest(CHANGE, cfc, sShohouID, sMes, xs, sKey, ref sPin, bWatch, bSign, ref sPreID);
        }

        /// <summary>
        /// 複数処方登録(署名あり)：PINは Program.workPIN(2枚目も同じPINを使う)。取消に処方箋IDが要るため、常に応答を待つ
        /// </summary>
        public int CreateShomeiMultiRequest(ChofukuCheck cfc, string sMes, ref string sPreID, string sKey, bool bWatch, bool bSign)
        {
            // SendShomeiMultiRequest always waits for the response, whatever bWatch holds.
            return SendShomeiMultiRequest(REGIST, cfc, "", sMes, ref sPreID, sKey, bSign);
        }

        /// <summary>
        /// 複数処方変更(署名あり)
        /// </summary>
        public int CreateHenkouShomeiMultiRequest(ChofukuCheck cfc, string sShohouID, string sMes, ref string sPreID, string sKey, bool bWatch, bool bSign)
        {
            return SendShomeiMultiRequest(CHANGE, cfc, sShohouID, sMes, ref sPreID, sKey, bSign);
        }

        /// <summary>複数処方の署名付き登録・変更(入力したPINを2枚目に渡す)</summary>
        private int SendShomeiMultiRequest(string sKind, ChofukuCheck cfc, string sShohouID, string sMes, ref string sPreID, string sKey, bool bSign)
        {
            // Starts from Program.workPIN, and an empty value leads SignShohou to the cache and
            // then to the PIN dialog.
            string sPin = Program.workPIN;
            int iRtn = SendShomeiRequest(sKind, cfc, sShohouID, sMes, null, sKey, ref sPin, true, bSign, ref sPreID);
            // PINキャッシュを使わない設定では SetPinCache が消すため、2枚目用に戻す
            if (iRtn == ErrCode.NO_ERR && !sd.appSettings.ChkPIN)
            {
                // Runs only on success with ChkPIN off, and puts the PIN actually used, cached or
                // typed, back into Program.workPIN for the next prescription.
                Program.workPIN = sPin;
            }
            return iRtn;
        }

        /// <summary>
        /// 署名付き登録・変更：処方箋CSVを署名付きXMLにして、署名なしと同じ要求で送る
        /// </summary>
        private int SendShomeiRequest(string sKind, ChofukuCheck cfc, string sShohouID, string sMes, XmlSign xs, string sKey, ref string sPin, bool bWait, bool bSign, ref string sPreID)
        {
            // A module index of zero or less means none is chosen, so the request is refused
            // before anything is signed.
            int iModule = sd.appSettings.ShomeiAppliIndex2;
            if (iModule <= 0)
            {
                ErrorLog.Write("[処方登録(署名あり)]：使用する署名モジュールが選択されていません", null, false);
                return ErrCode.SetErr(ErrCode.SIGN_NOT_SELECT);
            }
            // ウィンドウで署名する間は署名モジュールを保持する(設定画面のOKで破棄される)
            if (xs == null)
            {
                // Program.xs is reused while it is initialised and is rebuilt only when absent or
                // failed; a failed one is set back to null so that the next call tries again.
                if (Program.xs == null || !Program.xs.bInit)
                {
                    Program.xs = new XmlSign(iModule, sd.appSettings.ShomeiID);
                }
                xs = Program.xs;
                if (!xs.bInit)
                {
                    Program.xs = null;
                    return ErrCode.SetErr(ErrCode.ADD_SIGN_ERR, "署名モジュールの初期化に失敗しました");
                }
            }

            // Null means SignShohou has already set an error, and Program.exeRtn is returned as
            // the result.
            string sPayload = SignShohou(cfc, xs, iModule, ref sPin, bSign);
            if (sPayload == null)
            {
                return Program.exeRtn;
            }
            if (!SendShohouRequest(sKind, cfc, sShohouID, sMes, sKey, bWait, ref sPreID, sPayload))
            {
                // SendShohouRequest has already set an error with detail, and the same kind of
                // code is set again here and returned.
                return ErrCode.SetErr(sKind == CHANGE ? ErrCode.CHANGE_ERR : ErrCode.ADD_SYOHOU_ERR);
            }
            return ErrCode.NO_ERR;
        }

        /// <summary>外部署名ツールで署名する署名モジュール</summary>
        private static bool IsToolModule(int iModule)
        {
            // These module indices, 5, 6, 8, 11 and the RemoteComp value shown, use the
            // CreateSignXml overload that takes an executable and signer settings instead of a
            // PIN.
            return iModule == 5 || iModule == 6 || iModule == (int)RemoteComp.MD_SOLUTION || iModule == 8 || iModule == 11;
        }

        /// <summary>
        /// 処方箋CSVを選択された署名モジュールで署名付きXMLにする
        /// </summary>
        /// <returns>署名付きXMLのBase64(エラー時はnull、ErrCodeを設定済み)</returns>
        private string SignShohou(ChofukuCheck cfc, XmlSign xs, int iModule, ref string sPin, bool bSign)
        {
            // A GUID base name in the temp folder keeps concurrent signings apart, and the three
            // files are deleted in finally however the method exits.
            string sBase = Path.Combine(Path.GetTempPath(), "shomei_" + Guid.NewGuid().ToString("N"));
            string sCSVFile = sBase + ".csv";
            string sXMLFile = sBase + ".xml";
            string sSignFile = sBase + "_sign.xml";
            // PINは外部署名ツール以外のPINを使うモジュールのみ(外部署名ツールはツールが入力を受ける)
            bool bPin = bSign && !IsToolModule(iModule);
            try
            {
                // CheckPinCache runs even when a PIN was supplied, but its value fills sPin only
                // if sPin is still empty; the dialog comes last.
                if (bPin)
                {
                    // キャッシュの確認はカードの証明書を記録するため、PIN指定時も先におこなう
                    string sCache = xs.CheckPinCache(sd.appSettings.ChkPIN, sd.appSettings.PinCash);
                    if (StrUty.IsEmpty(sPin))
                    {
                        sPin = sCache;
                    }
                    if (StrUty.IsEmpty(sPin))
                    {
                        using (frmPin f = new frmPin())
                        {
                            // Cancelling and an empty entry both count as cancellation and stop
                            // signing with INPUT_PIN_CANCEL.
                            if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK || StrUty.IsEmpty(f.Pin))
                            {
                                ErrorLog.Write("[処方登録(署名あり)]：PIN入力がキャンセルされました", null, false);
                                ErrCode.SetErr(ErrCode.INPUT_PIN_CANCEL);
                                return null;
                            }
                            sPin = f.Pin;
                        }
                    }
                }

                // Written as UTF-8 without a byte-order mark, so the converter's input starts
                // directly with the first record.
                File.WriteAllText(sCSVFile, cfc.CSV, new UTF8Encoding(false));
                // Any non-zero return from CSVtoXML counts as a failure.
                if (xs.CSVtoXML(sCSVFile, sXMLFile) != 0)
                {
                    ErrCode.SetErr(ErrCode.CSVTOXML_ERR);
                    return null;
                }

                int iRtn = IsToolModule(iModule)
                    ? xs.CreateSignXml(sd.appSettings.MelsignExe, sXMLFile, sSignFile, sd.appSettings.ShomeiID, sd.appSettings.ShomeiName)
                    : xs.CreateSignXml(sXMLFile, sSignFile, sPin ?? "");
                if (iRtn != 0)
                {
                    // 誤ったPINをキャッシュに残さない
                    if (bPin)
                    {
                        xs.SetPinCache(sd.appSettings.ChkPIN, "");
                    }
                    // The detail records the module index and the return code; for example, module
                    // 2 returning -1 gives module [2] result [-1].
                    ErrCode.SetErr(ErrCode.ADD_SIGN_ERR, "署名モジュール[" + iModule + "] 結果[" + iRtn + "]");
                    return null;
                }
                // 署名検証は検証できるモジュール(HPKIカード・MS)のみ
                if (sd.appSettings.ChkKensho && (iModule == (int)SignComp.HPKI || iModule == (int)SignComp.MS))
                {
                    // Verification runs only when ChkKensho is set and the module is SignComp.HPKI
                    // or SignComp.MS, and a non-zero result rejects the signed file.
                    if (xs.VerifySignXml(sSignFile) != 0)
                    {
                        ErrCode.SetErr(ErrCode.VERIFY_SIGN_ERR);
                        return null;
                    }
                }
                if (bPin)
                {
                    // The PIN is cached only after signing and any verification have succeeded.
                    xs.SetPinCache(sd.appSettings.ChkPIN, sPin);
                }
                TraceLog.Write("署名付きXML作成[" + iModule + "]");
                // The signed file's raw bytes are base64-encoded and become
                // PrescriptionInformation in the request.
                return Convert.ToBase64String(File.ReadAllBytes(sSignFile));
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方登録(署名あり)]：署名エラー", ex, false);
                ErrCode.SetErr(ErrCode.ADD_SIGN_ERR, ex);
                return null;
            }
            finally
            {
                foreach (string sFile in new string[] { sCSVFile, sXMLFile, sSignFile })
                {
                    if (File.Exists(sFile))
                    {
                        File.Delete(sFile);
                    }
                }
            }
        }

        /// <summary>
        /// リモート署名の認証トークン取得(署名モジュール種別・署名者ID・署名者名)
        /// </summary>
        public bool LoginNinsyo(int iType, string sID, string sName)
        {
            // A fresh XmlSign is created and disposed for each login, separate from Program.xs.
            using (XmlSign xs = new XmlSign())
            {
                return xs.LoginNinsyo(iType, sID, sName);
            }
        }
        #endregion

        #region 顔認証資格確認結果・ORCA処方
        /// <summary>
        /// 顔認証資格確認結果(XML)を資格情報に変換(ORCA連携時は患者番号を検索、設定により薬剤情報PDFを取得)
        /// </summary>
        public Shikaku ReadFaceFile(string sFileName)
        {
            Shikaku sk = null;
            try
            {
                System.Xml.Linq.XElement xBody;
                using (TempFile tf = new TempFile(sFileName))
                {
                    // Only MessageBody is kept, and TempFile is disposed as soon as the document
                    // is loaded.
                    xBody = System.Xml.Linq.XDocument.Load(tf.path).Root.Element("MessageBody");
                }
                // 処理結果(1:正常)と資格情報の確認
                System.Xml.Linq.XElement xRes = xBody.Element("ResultList")?.Element("ResultOfQualificationConfirmation");
                // Rejected unless the status is "1" and the result element exists, and a missing
                // ResultList also gives null through the ?. chain.
                if (StrUty.GetValue(xBody.Element("ProcessingResultStatus")) != RESULT_OK || xRes == null)
                {
                    ErrorLog.Write("顔認証資格確認結果に資格情報がありません[" + System.IO.Path.GetFileName(sFileName) + "]", null, false);
                    return null;
                }

                //基本・保険
                sk = new Shikaku();
                sk.Yuukou = StrUty.GetYuukou(StrUty.GetValue(xBody.Element("QualificationValidity")));
                sk.Name = StrUty.GetValue(xRes.Element("Name"));
                sk.NameKana = StrUty.GetValue(xRes.Element("NameKana"));
                sk.Birth = StrUty.GetValue(xRes.Element("Birthdate"));
                sk.Sex = StrUty.GetValue(xRes.Element("Sex1"));
                sk.Kbn = StrUty.GetValue(xRes.Element("InsuredCardClassification"));
                sk.H_bango = StrUty.GetValue(xRes.Element("InsurerNumber"));
                sk.InsurerName = StrUty.GetValue(xRes.Element("InsurerName"));
                sk.Kigo = StrUty.GetValue(xRes.Element("InsuredCardSymbol"));
                sk.Bango = StrUty.GetValue(xRes.Element("InsuredIdentificationNumber"));
                sk.EdaBan = StrUty.GetValue(xRes.Element("InsuredBranchNumber"));
                sk.HonKzkKbn = StrUty.GetValue(xRes.Element("PersonalFamilyClassification"));
                sk.StartDate = StrUty.GetValue(xRes.Element("InsuredCardValidDate"));
                sk.EndDate = StrUty.GetValue(xRes.Element("InsuredCardExpirationDate"));
                //限度額適用認定証
                sk.Gendo = StrUty.GetLimit(xRes.Element("LimitApplicationCertificateRelatedInfo")).Trim();
                //公費
                foreach (System.Xml.Linq.XElement xKouhi in xRes.Descendants("PublicExpenseResult"))
                {
                    // One Kouhi is added for each PublicExpenseResult anywhere under the result
                    // element, and StrUty.GetKouhi derives its name from the class code.
                    Kouhi k = new Kouhi();
                    k.Class = StrUty.GetValue(xKouhi.Element("PublicExpenseClassification"));
                    k.Name = StrUty.GetKouhi(k.Class);
                    k.FutanNo = StrUty.GetValue(xKouhi.Element("ProviderNumber"));
                    k.JyukyushaNo = StrUty.GetValue(xKouhi.Element("RecipientNumber"));
                    k.StartDate = StrUty.GetValue(xKouhi.Element("CertificateValidStartDate"));
                    k.EndDate = StrUty.GetValue(xKouhi.Element("CertificateValidEndDate"));
                    sk.KouhiList.Add(k);
                }
                //電子処方箋(1:電子 2:紙)、同意
                sk.DensiShohou = StrUty.GetValue(xRes.Element("PrescriptionIssueSelect")) == "1";
                sk.YakujoDoui = StrUty.GetBool(xRes.Element("PharmacistsInfoConsFlg"));
                sk.KensinDoui = StrUty.GetBool(xRes.Element("SpecificHealthCheckupsInfoConsFlg"));
            }
            catch (Exception ex)
            {
                // Any read or parse error returns here, so the lookup and PDF steps below run only
                // with sk filled.
                ErrorLog.Write("顔認証資格確認結果の読込に失敗しました", ex, false);
                return null;
            }

            //ORCA患者番号(生年月日・性別・保険証で検索、1件に決まる時のみ)
            if (sd.appSettings.UseORCA)
            {
                using (ORCAConnect oc = new ORCAConnect())
                {
                    // PtID is set only for exactly one match, and zero or several matches leave it
                    // unchanged.
                    List<Shikaku> list = oc.GetPatient(sk.Birth, sk.Sex, sk.H_bango, sk.Kigo, sk.Bango, sk.EdaBan);
                    if (list.Count == 1)
                    {
                        sk.PtID = list[0].PtID;
                    }
                }
            }

            //薬剤情報PDF取得(同意有りの時)
            if (sd.appSettings.ChkYakureki && sk.YakujoDoui)
            {
                try
                {
                    // Passes PdfTarget output, view type 1, key FACE and an empty classification;
                    // a failure is only logged and does not change the returned qualification.
                    string sPdf = CreateYakurekiRequest(PdfTarget(sk), 1, "FACE", "");
                    TraceLog.Write("薬剤情報PDF取得[" + sPdf + "]");
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("薬剤情報PDFの取得に失敗しました", ex, false);
                }
            }
            return sk;
        }

        /// <summary>
        /// PDF要求の被保険者(保険証の記号・番号等のみ、氏名欄には識別用の日時を入れる：コマンドの照会と同じ)
        /// </summary>
        public static Shikaku PdfTarget(Shikaku sk)
        {
            // Copies only the four card fields and puts the current time in Name, so SavePDF names
            // the file, for example, OQSsiPDF01_ followed by 14 time digits.
            Shikaku s = new Shikaku();
            s.H_bango = sk.H_bango;
            s.Kigo = sk.Kigo;
            s.Bango = sk.Bango;
            s.EdaBan = sk.EdaBan;
            s.Name = DateTime.Now.ToString("yyyyMMddHHmmss");
            return s;
        }

        /// <summary>
        /// ORCAの処方箋API結果(XML、Csv_DataにBase64の処方箋CSV)から重複チェックデータを作成
        /// </summary>
        public ChofukuCheck ExtractShohouCSVData(string sFileName)
        {
            ChofukuCheck cfc = null;
            try
            {
                // A missing file sets CSVFILE_NOT_FOUND and returns null without a log line.
                if (!System.IO.File.Exists(sFileName))
                {
                    ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND);
                    return null;
                }
                System.Xml.Linq.XDocument xDoc;
                using (TempFile tf = new TempFile(sFileName))
                {
                    xDoc = System.Xml.Linq.XDocument.Load(tf.path);
                }
                // 処理結果(Api_Result 0以外はエラー)
                string sApi = StrUty.GetValue(xDoc.Descendants("Api_Result"));
                string sData = StrUty.GetValue(xDoc.Descendants("Csv_Data"));
                // Api_Result passes only when it is all zeros, because Trim('0') then leaves
                // nothing; for example, "0000" passes and "0010" fails, and even a passing result
                // needs a non-empty Csv_Data.
                if (sApi.Trim('0') != "" || sData == "")
                {
                    string sMes = "ORCA:" + sApi + " " + StrUty.GetValue(xDoc.Descendants("Api_Result_Message"));
                    ErrorLog.Write("[ORCA処方データ読込]：処方データがありません[" + sFileName + "] " + sMes, null, false);
                    ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR, sMes);
                    return null;
                }
                // UTF-8で読めなければShift_JIS
                byte[] bytes = Convert.FromBase64String(sData);
                string sCSV;
                try
                {
                    // The strict decoder throws on invalid bytes, which sends the data to
                    // Shift_JIS, and a leading BOM character is trimmed from the UTF-8 text.
                    sCSV = new System.Text.UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
                }
                catch (System.Text.DecoderFallbackException)
                {
                    sCSV = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(bytes);
                }
                // A parse failure returns null with SYOHOUCSV_ERR already set by ParseShohouCSV.
                cfc = ParseShohouCSV(sCSV);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ORCA処方データの読込に失敗しました", ex, false);
                ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR, ex);
                // Any exception, such as invalid base64 or XML, is logged and gives null with
                // SYOHOUCSV_ERR.
                cfc = null;
            }
            return cfc;
        }
        #endregion
    }
}
