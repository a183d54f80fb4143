/*
 * Copies column widths between a ListView and an int array in both directions.
 */
namespace Prescription
{
    using System.Windows.Forms;

    public delegate void FileDelegate(string sFilePath);

    /// <summary>
    /// リストビューの列幅の設定・取得
    /// </summary>
    public static class ColWidth
    {
        public static void SetWidth(ListView lv, int[] widths)
        {
            // Stops at whichever runs out first, the array or the columns, and a null array
            // changes nothing; for example, three widths on five columns set only the first three.
            for (int i = 0; widths != null && i < widths.Length && i < lv.Columns.Count; i++)
            {
                lv.Columns[i].Width = widths[i];
            }
        }

        public static int[] GetWidth(ListView lv)
        {
            int[] widths = new int[lv.Columns.Count];
            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = lv.Columns[i].Width;
            }
            return widths;
        }
    }
}
