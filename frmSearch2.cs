/*
 * Searches prescription IDs by insurer number, symbol, number, branch number and a prescription
 * date range. The constructor restores form size and list column widths from SetDoc settings, and
 * FormClosing writes them back. The date range defaults to the last Month months ending today. A
 * search validates both dates, clears the list, calls OnShikaku.CreateShohouIDRequest2 and adds
 * one row per Prescription element of the response body.
 */
namespace Prescription
{
    using System;
    using System.Windows.Forms;
    using System.Xml.Linq;

    /// <summary>
    /// 処方箋ID検索(被保険者証の記号・番号と期間で検索)
    /// </summary>
    public partial class frmSearch2 : Form
    {
        /// <summary>
        /// One settings instance, read in the constructor and written in FormClosing.
        /// </summary>
        SetDoc sd = new SetDoc();

        public frmSearch2()
        {
            InitializeComponent();
            this.Size = sd.appSettings.Sch2FrmSize;
            //リストビューカラム幅設定
            ColWidth.SetWidth(lstShohou, sd.appSettings.Sch2ListCol);
            // With Month set to 3, From becomes today minus three months and To today, both as
            // yyyyMMdd.
            this.txFrom.Text = DateTime.Today.AddMonths(-(int)sd.appSettings.Month).ToString("yyyyMMdd");
            this.txTo.Text = DateTime.Today.ToString("yyyyMMdd");
        }

        private void frmSearch2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are reloaded first, then only the size and column widths are changed before
            // Save.
            sd.ReLoad();
            // Only a normal-state size is kept, so a maximized or minimized size is never restored
            // as the window's normal size.
            if (this.WindowState == FormWindowState.Normal)
            {
                sd.appSettings.Sch2FrmSize = this.Size;
            }
            sd.appSettings.Sch2ListCol = ColWidth.GetWidth(lstShohou);
            sd.Save();
        }

        /// <summary>
        /// 検索ボタン
        /// </summary>
        private void btSearch_Click(object sender, EventArgs e)
        {
            // /searchと同じく、要求前に期間の日付を確認する
            if (!StrUty.IsDate(txFrom.Text))
            {
                RevMsgBox.Show("処方箋ID検索処理が実行されましたが、日付範囲開始日が不正です", this.Text);
                txFrom.Focus();
                return;
            }
            if (!StrUty.IsDate(txTo.Text))
            {
                RevMsgBox.Show("処方箋ID検索処理が実行されましたが、日付範囲終了日が不正です", this.Text);
                txTo.Focus();
                return;
            }
            // The list is cleared only after both dates pass, so an invalid date leaves the
            // earlier results on screen.
            this.lstShohou.Items.Clear();
            this.Cursor = Cursors.WaitCursor;
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    // The four card fields are trimmed, while the dates go through as typed; the
                    // last argument is an empty string.
                    if (!o.CreateShohouIDRequest2(txHBango.Text.Trim(), txKigo.Text.Trim(), txBango.Text.Trim(), txEda.Text.Trim(), txFrom.Text, txTo.Text, ""))
                    {
                        RevMsgBox.Show("処方箋ID検索処理でエラーが発生しました", this.Text);
                        // Returning inside try still runs the finally, so the cursor is restored.
                        return;
                    }
                    // Descendants matches Prescription elements at any depth; no match leaves the
                    // list empty without a message.
                    foreach (XElement p in o.ResBody.Descendants("Prescription"))
                    {
                        ListViewItem li = new ListViewItem(StrUty.GetValue(p.Element("PrescriptionId")));
                        li.SubItems.Add(StrUty.GetValue(p.Element("MedicalInstitutionName")));
                        li.SubItems.Add(StrUty.GetDateValue(p.Element("PrescriptionDate")));
                        li.SubItems.Add(StrUty.GetValue(p.Element("PrescriptionStatus")));
                        this.lstShohou.Items.Add(li);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged, and rows added before it stay in the list.
                ErrorLog.Write("[処方箋ID検索]：エラー", ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows フォーム デザイナーで生成されたコード
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox txHBango;
        private TextBox txKigo;
        private TextBox txBango;
        private TextBox txEda;
        private TextBox txFrom;
        private TextBox txTo;
        private Button btSearch;
        private Button btClose;
        private ListView lstShohou;
        private ColumnHeader sh_id;
        private ColumnHeader sh_hosp;
        private ColumnHeader sh_date;
        private ColumnHeader sh_status;

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.txHBango = new TextBox();
            this.txKigo = new TextBox();
            this.txBango = new TextBox();
            this.txEda = new TextBox();
            this.txFrom = new TextBox();
            this.txTo = new TextBox();
            this.btSearch = new Button();
            this.btClose = new Button();
            this.lstShohou = new ListView();
            this.sh_id = new ColumnHeader();
            this.sh_hosp = new ColumnHeader();
            this.sh_date = new ColumnHeader();
            this.sh_status = new ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txHBango);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txKigo);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txBango);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.txEda);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.txFrom);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.txTo);
            this.panel1.Controls.Add(this.btSearch);
            this.panel1.Controls.Add(this.btClose);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(664, 84);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "保険者番号";
            //
            // txHBango
            //
            this.txHBango.Location = new System.Drawing.Point(90, 12);
            this.txHBango.MaxLength = 8;
            this.txHBango.Name = "txHBango";
            this.txHBango.Size = new System.Drawing.Size(90, 24);
            this.txHBango.TabIndex = 0;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(190, 15);
            this.label2.Name = "label2";
            this.label2.Text = "記号";
            //
            // txKigo
            //
            this.txKigo.Location = new System.Drawing.Point(228, 12);
            this.txKigo.Name = "txKigo";
            this.txKigo.Size = new System.Drawing.Size(100, 24);
            this.txKigo.TabIndex = 1;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(338, 15);
            this.label3.Name = "label3";
            this.label3.Text = "番号";
            //
            // txBango
            //
            this.txBango.Location = new System.Drawing.Point(376, 12);
            this.txBango.Name = "txBango";
            this.txBango.Size = new System.Drawing.Size(100, 24);
            this.txBango.TabIndex = 2;
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(486, 15);
            this.label4.Name = "label4";
            this.label4.Text = "枝番";
            //
            // txEda
            //
            this.txEda.Location = new System.Drawing.Point(524, 12);
            this.txEda.MaxLength = 2;
            this.txEda.Name = "txEda";
            this.txEda.Size = new System.Drawing.Size(40, 24);
            this.txEda.TabIndex = 3;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 51);
            this.label5.Name = "label5";
            this.label5.Text = "処方日";
            //
            // txFrom
            //
            this.txFrom.Location = new System.Drawing.Point(90, 48);
            this.txFrom.MaxLength = 10;
            this.txFrom.Name = "txFrom";
            this.txFrom.Size = new System.Drawing.Size(90, 24);
            this.txFrom.TabIndex = 4;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(190, 51);
            this.label6.Name = "label6";
            this.label6.Text = "～";
            //
            // txTo
            //
            this.txTo.Location = new System.Drawing.Point(228, 48);
            this.txTo.MaxLength = 10;
            this.txTo.Name = "txTo";
            this.txTo.Size = new System.Drawing.Size(90, 24);
            this.txTo.TabIndex = 5;
            //
            // btSearch
            //
            this.btSearch.Location = new System.Drawing.Point(376, 44);
            this.btSearch.Name = "btSearch";
            this.btSearch.Size = new System.Drawing.Size(100, 32);
            this.btSearch.TabIndex = 6;
            this.btSearch.Text = "検索";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new EventHandler(this.btSearch_Click);
            //
            // btClose
            //
            this.btClose.Location = new System.Drawing.Point(486, 44);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(90, 32);
            this.btClose.TabIndex = 7;
            this.btClose.Text = "閉じる";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            //
            // lstShohou
            //
            this.lstShohou.Columns.AddRange(new ColumnHeader[] {
            this.sh_id,
            this.sh_hosp,
            this.sh_date,
            this.sh_status});
            this.lstShohou.Dock = DockStyle.Fill;
            this.lstShohou.FullRowSelect = true;
            this.lstShohou.GridLines = true;
            this.lstShohou.HideSelection = false;
            this.lstShohou.MultiSelect = false;
            this.lstShohou.Name = "lstShohou";
            this.lstShohou.TabIndex = 8;
            this.lstShohou.UseCompatibleStateImageBehavior = false;
            this.lstShohou.View = View.Details;
            this.sh_id.Text = "処方箋ID";
            this.sh_hosp.Text = "医療機関名";
            this.sh_date.Text = "処方日";
            this.sh_status.Text = "状態";
            //
            // frmSearch2
            //
            this.AcceptButton = this.btSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 461);
            this.Controls.Add(this.lstShohou);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F);
            this.MinimizeBox = false;
            this.Name = "frmSearch2";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "処方箋ID検索";
            this.FormClosing += new FormClosingEventHandler(this.frmSearch2_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
