/*
 * Records one prescription registration outcome for a patient; ShohouTable saves a list of these
 * and finds an entry by comparing PrescriptionId.
 */
namespace Prescription
{
    /// <summary>
    /// 処方箋登録結果
    /// </summary>
    public class ShohouResult
    {
        public string PtID { get; set; } = "";
        public string Name { get; set; } = "";
        public string ResultStatus { get; set; } = "";
        public string ShohouDate { get; set; } = "";
        public bool HikaeFlg { get; set; }
        public string PrescriptionId { get; set; } = "";
        public string AccessCode { get; set; } = "";
    }
}
