/*
 * Shows duplicate-medication check results as a split view: the prescribed drugs are on the left
 * and the inherited duplicate list is on the right. The constructor builds the left list and sizes
 * its columns from the saved widths of the matching duplicate-list columns. It then moves
 * lstChofuku out of the form and into the right panel. On Load the splitter is centred and the
 * left list is filled from cfc.DrugList with running numbers, or left empty when cfc is null.
 */
namespace Prescription
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 重複投薬チェック結果画面(処方薬品と重複薬品を左右に表示)
    /// frmCheckの重複薬品一覧を右に置き、左に処方薬品一覧を加える
    /// </summary>
    public partial class frmCheck2 : frmCheck
    {
        /// <summary>
        /// 処方薬品リストの各列に対応するChkListColの位置(No、薬品コード、数量、単位、薬品名)
        /// </summary>
        readonly int[] DRUG_COL = new int[] { 0, 3, 4, 5, 7 };

        private SplitContainer splitContainer1 = new SplitContainer();
        private ListView lstDrug = new ListView();

        /// <summary>
        /// 画面呼出時処理
        /// </summary>
        public frmCheck2()
        {
            this.Text = "重複投薬チェック結果(処方薬品・重複薬品)";
            this.Size = sd.appSettings.ChkFrmSize;

            lstDrug.Dock = DockStyle.Fill;
            lstDrug.FullRowSelect = true;
            lstDrug.GridLines = true;
            lstDrug.HideSelection = false;
            lstDrug.MultiSelect = false;
            lstDrug.View = View.Details;
            lstDrug.Columns.Add("No");
            lstDrug.Columns.Add("薬品コード");
            lstDrug.Columns.Add("数量", 100, HorizontalAlignment.Right);
            lstDrug.Columns.Add("単位");
            lstDrug.Columns.Add("薬品名");
            //リストビューカラム幅設定(処方薬品は重複薬品の同じ項目の幅)
            for (int i = 0; sd.appSettings.ChkListCol != null && i < DRUG_COL.Length && DRUG_COL[i] < sd.appSettings.ChkListCol.Length; i++)
            {
                // The loop stops at the first DRUG_COL entry past the saved array; for example,
                // with six saved widths, entry 7 stops it after four columns and 薬品名 keeps its
                // default width.
                lstDrug.Columns[i].Width = sd.appSettings.ChkListCol[DRUG_COL[i]];
            }

            //左：処方薬品、右：重複薬品
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Panel1.Controls.Add(new GroupBox() { Text = "処方薬品", Dock = DockStyle.Fill, Controls = { lstDrug } });
            // The same inherited ListView instance is moved rather than copied, so anything it
            // already shows goes with it into the right group box.
            this.Controls.Remove(lstChofuku);
            splitContainer1.Panel2.Controls.Add(new GroupBox() { Text = "重複薬品", Dock = DockStyle.Fill, Controls = { lstChofuku } });
            this.Controls.Add(splitContainer1);
            // Docked layout runs in reverse z-order, so bringing the fill-docked container to the
            // front lets any other docked controls keep their space instead of being covered.
            splitContainer1.BringToFront();

            // The splitter position is set on Load rather than here, so that Width reflects the
            // size assigned above.
            this.Load += new EventHandler(this.frmCheck2_Load);
        }

        private void frmCheck2_Load(object sender, EventArgs e)
        {
            try
            {
                //左右に分割
                splitContainer1.SplitterDistance = splitContainer1.Width / 2;
                if (cfc == null)
                {
                    return;
                }
                //処方薬品一覧
                int iNo = 1;
                foreach (ChofukuDrug drug in cfc.DrugList)
                {
                    // Rows are numbered from 1 in DrugList order; three drugs become rows 1, 2 and
                    // 3.
                    ListViewItem li = new ListViewItem(iNo.ToString());
                    li.SubItems.Add(drug.DrugCode);
                    li.SubItems.Add(drug.Amount);
                    li.SubItems.Add(drug.Unit);
                    li.SubItems.Add(drug.DrugName);
                    lstDrug.Items.Add(li);
                    iNo++;
                }
            }
            catch (Exception ex)
            {
                // Rows added before the failure stay in the list.
                ErrorLog.Write("重複チェック結果の表示に失敗しました", ex);
            }
        }
    }
}
