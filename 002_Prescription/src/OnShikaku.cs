namespace Prescription
{
    using System;
    using 電子処方箋環境チェック;

    /// <summary>
    /// オンライン資格確認端末のファイル連携(要求ファイルをReqDirへ作成し、応答ファイルをResDirから読む)
    /// </summary>
    class OnShikaku : IDisposable
    {
        private SetDoc sd = new SetDoc();

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #region 重複投薬チェック (issue 3)
        public ChofukuCheck GetShohouCSVData(string sCSVFile) { throw new NotImplementedException("issue 3"); }
        public bool CreatePreCheckRequest(ChofukuCheck cfc, string sKey) { throw new NotImplementedException("issue 3"); }
        public bool CreateCheckRequest(ChofukuCheck cfc, string sKey, bool bJiin, bool bDoui) { throw new NotImplementedException("issue 3"); }
        public ChofukuCheck ReadCheckResultFile(string sFileName) { throw new NotImplementedException("issue 3"); }
        public bool CreateCommCheck(string sKey) { throw new NotImplementedException("issue 3"); }
        /// <summary>処方箋CSVの内容(文字列)を重複チェックデータに変換</summary>
        private ChofukuCheck ParseShohouCSV(string sCSV) { throw new NotImplementedException("issue 3"); }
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
        public bool CreateChozaiRequest(string sFrom, string sShohouID, string sTo, string sKey, bool bDecode, bool bRefill) { throw new NotImplementedException("issue 5"); }
        public bool CreateShohouIDRequest2(string sHBango, string sKigo, string sBango, string sEda, string sFrom, string sTo, string sKey) { throw new NotImplementedException("issue 5"); }
        public string CreateYakurekiRequest(Shikaku s, int iType, string sKey, string sKbn) { throw new NotImplementedException("issue 5"); }
        public string CreateKensinRequest(Shikaku s, string sKey, string sKbn) { throw new NotImplementedException("issue 5"); }
        public string CreateDouiRequest(Shikaku s, string sKey) { throw new NotImplementedException("issue 5"); }
        #endregion

        #region 署名付き登録・変更・認証 (issue 6)
        public int CreateShomeiRequest(ChofukuCheck cfc, string sMes, XmlSign xs, string sKey, string sPin, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public int CreateHenkouShomeiRequest(ChofukuCheck cfc, string sShohouID, string sMes, XmlSign xs, string sKey, string sPin, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public int CreateShomeiMultiRequest(ChofukuCheck cfc, string sMes, ref string sPreID, string sKey, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public int CreateHenkouShomeiMultiRequest(ChofukuCheck cfc, string sShohouID, string sMes, ref string sPreID, string sKey, bool bWatch, bool bSign) { throw new NotImplementedException("issue 6"); }
        public bool LoginNinsyo(int iType, string sID, string sName) { throw new NotImplementedException("issue 6"); }
        #endregion

        #region 顔認証資格確認結果・ORCA処方 (issue 7)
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
                    xBody = System.Xml.Linq.XDocument.Load(tf.path).Root.Element("MessageBody");
                }
                // 処理結果(1:正常)と資格情報の確認
                System.Xml.Linq.XElement xRes = xBody.Element("ResultList")?.Element("ResultOfQualificationConfirmation");
                if (StrUty.GetValue(xBody.Element("ProcessingResultStatus")) != "1" || xRes == null)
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
                ErrorLog.Write("顔認証資格確認結果の読込に失敗しました", ex, false);
                return null;
            }

            //ORCA患者番号(生年月日・性別・保険証で検索、1件に決まる時のみ)
            if (sd.appSettings.UseORCA)
            {
                using (ORCAConnect oc = new ORCAConnect())
                {
                    System.Collections.Generic.List<Shikaku> list = oc.GetPatient(sk.Birth, sk.Sex, sk.H_bango, sk.Kigo, sk.Bango, sk.EdaBan);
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
                    // 氏名欄には識別用の日時を入れる(コマンドの薬歴照会と同じ)
                    Shikaku s = new Shikaku();
                    s.H_bango = sk.H_bango;
                    s.Kigo = sk.Kigo;
                    s.Bango = sk.Bango;
                    s.EdaBan = sk.EdaBan;
                    s.Name = DateTime.Now.ToString("yyyyMMddHHmmss");
                    string sPdf = CreateYakurekiRequest(s, 1, "FACE", "");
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
        /// ORCAの処方箋API結果(XML、Csv_DataにBase64の処方箋CSV)から重複チェックデータを作成
        /// </summary>
        public ChofukuCheck ExtractShohouCSVData(string sFileName)
        {
            ChofukuCheck cfc = null;
            try
            {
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
                if (sApi.Trim('0') != "" || sData == "")
                {
                    ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR, "ORCA:" + sApi + " " + StrUty.GetValue(xDoc.Descendants("Api_Result_Message")));
                    return null;
                }
                // UTF-8で読めなければShift_JIS
                byte[] bytes = Convert.FromBase64String(sData);
                string sCSV;
                try
                {
                    sCSV = new System.Text.UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
                }
                catch (System.Text.DecoderFallbackException)
                {
                    sCSV = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(bytes);
                }
                cfc = ParseShohouCSV(sCSV);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ORCA処方データの読込に失敗しました", ex, false);
                ErrCode.SetErr(ErrCode.SYOHOUCSV_ERR, ex);
                cfc = null;
            }
            return cfc;
        }
        #endregion
    }
}
