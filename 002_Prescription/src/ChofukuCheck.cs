namespace Prescription
{
    using System;

    /// <summary>
    /// 重複投薬チェック(処方内容とチェック結果)
    /// </summary>
    public class ChofukuCheck : IDisposable
    {
        public string HknNo { get; set; } = "";
        public string Kigo { get; set; } = "";
        public string Bango { get; set; } = "";
        public string Edaban { get; set; } = "";
        public string PtID { get; set; } = "";
        public string Name { get; set; } = "";
        public string Result { get; set; } = "";
        public string CheckDate { get; set; } = "";
        public string UUID { get; set; } = "";
        /// <summary>処方箋CSV</summary>
        public string CSV { get; set; } = "";

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
