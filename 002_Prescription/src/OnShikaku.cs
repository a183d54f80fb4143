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
        public Shikaku ReadFaceFile(string sFileName) { throw new NotImplementedException("issue 7"); }
        public ChofukuCheck ExtractShohouCSVData(string sFileName) { throw new NotImplementedException("issue 7"); }
        #endregion
    }
}
