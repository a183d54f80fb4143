/*
 * Holds one eligibility-check result for a patient: identity, insurance identifiers, coverage
 * period, public-expense entries in KouhiList, and consent flags.
 */
namespace Prescription
{
    using System.Collections.Generic;

    /// <summary>
    /// 資格確認結果(患者・保険・公費・同意情報)
    /// </summary>
    public class Shikaku
    {
        /// <summary>
        /// Strings start empty and the list starts empty, so when XmlSerializer reads a file
        /// lacking an element the property stays empty rather than null; the booleans default to
        /// false.
        /// </summary>
        public string PtID { get; set; } = "";
        public string Name { get; set; } = "";
        public string NameKana { get; set; } = "";
        public string Birth { get; set; } = "";
        public string Sex { get; set; } = "";
        public string Kbn { get; set; } = "";
        /// <summary>
        /// These four values together form the key that ShikakuTable.GetPtData matches on.
        /// </summary>
        public string H_bango { get; set; } = "";
        public string Kigo { get; set; } = "";
        public string Bango { get; set; } = "";
        public string EdaBan { get; set; } = "";
        public string InsurerName { get; set; } = "";
        public string StartDate { get; set; } = "";
        public string EndDate { get; set; } = "";
        public string HonKzkKbn { get; set; } = "";
        public List<Kouhi> KouhiList { get; set; } = new List<Kouhi>();
        public bool DensiShohou { get; set; }
        public bool YakujoDoui { get; set; }
        public bool KensinDoui { get; set; }
        /// <summary>資格有効性(StrUty.GetYuukouの文字)</summary>
        public string Yuukou { get; set; } = "";
        /// <summary>限度額適用認定証情報(StrUty.GetLimitの文字)</summary>
        public string Gendo { get; set; } = "";
    }

    /// <summary>
    /// 公費
    /// </summary>
    public class Kouhi
    {
        public string Class { get; set; } = "";
        public string Name { get; set; } = "";
        public string FutanNo { get; set; } = "";
        public string JyukyushaNo { get; set; } = "";
        public string StartDate { get; set; } = "";
        public string EndDate { get; set; } = "";
    }
}
