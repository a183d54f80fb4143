/*
 * Holds one prescription's duplicate-medication check: the insured-card and patient fields, the
 * raw prescription CSV, the drugs parsed from it, and the duplicates reported back with a result
 * text. OnShikaku fills these objects from a CSV or from a check response, and it matches each
 * response to its object through UUID.
 */
namespace Prescription
{
    using System;
    using System.Collections.Generic;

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
        /// <summary>
        /// ReadCheckResultFile sets this to one of three texts: error, duplicates found, or no
        /// duplicates.
        /// </summary>
        public string Result { get; set; } = "";
        public string CheckDate { get; set; } = "";
        /// <summary>
        /// Holds the request identifier that CreateCheckRequest stores, so that the response's
        /// identifier can be looked up later.
        /// </summary>
        public string UUID { get; set; } = "";
        /// <summary>処方箋CSV</summary>
        public string CSV { get; set; } = "";
        /// <summary>処方薬品</summary>
        public List<ChofukuDrug> DrugList { get; set; } = new List<ChofukuDrug>();
        /// <summary>重複している薬品(チェック結果)</summary>
        public List<ChofukuDrug> ChofukuList { get; set; } = new List<ChofukuDrug>();

        /// <summary>
        /// Only suppresses finalization, because the class owns no unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// 薬品(処方薬品、または重複チェックで見つかった他の処方の薬品)
    /// </summary>
    public class ChofukuDrug
    {
        public string DrugCode { get; set; } = "";
        public string DrugName { get; set; } = "";
        public string Amount { get; set; } = "";
        public string Unit { get; set; } = "";
        /// <summary>重複先の処方日</summary>
        public string ShohouDate { get; set; } = "";
        /// <summary>重複先の医療機関</summary>
        public string Kikan { get; set; } = "";
    }
}
