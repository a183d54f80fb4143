/*
 * Shows one duplicate-medication check result: header fields in read-only boxes and a list of the
 * drugs reported as duplicates. The caller assigns cfc before showing the form, and Load fills the
 * controls from it. Column widths come from the settings when the form is built. The window size
 * and column widths are written back when it closes.
 */
namespace Prescription
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 重複投薬チェック結果画面
    /// </summary>
    public partial class frmCheck : Form
    {
        public ChofukuCheck cfc;
        /// <summary>
        /// Settings are read once at construction, so by closing time this copy may be older than
        /// the file.
        /// </summary>
        protected SetDoc sd = new SetDoc();

        /// <summary>
        /// 画面呼出時処理(サイズは呼出側で設定)
        /// </summary>
        public frmCheck()
        {
            InitializeComponent();
            //リストビューカラム幅設定
            ColWidth.SetWidth(lstChofuku, sd.appSettings.ChkListCol);
        }

        private void frmCheck_Load(object sender, EventArgs e)
        {
            try
            {
                // With no result assigned, the form opens with empty fields and an empty list.
                if (cfc == null)
                {
                    return;
                }
                txPtID.Text = cfc.PtID;
                txName.Text = cfc.Name;
                txResult.Text = cfc.Result;
                txCheckDate.Text = cfc.CheckDate;
                txHknNo.Text = cfc.HknNo;
                txKigo.Text = cfc.Kigo;
                txBango.Text = cfc.Bango;
                txEdaban.Text = cfc.Edaban;
                //重複薬品一覧
                int iNo = 1;
                foreach (ChofukuDrug drug in cfc.ChofukuList)
                {
                    ListViewItem li = new ListViewItem(iNo.ToString());
                    li.SubItems.Add(drug.ShohouDate);
                    li.SubItems.Add(drug.Kikan);
                    li.SubItems.Add(drug.DrugCode);
                    li.SubItems.Add(drug.Amount);
                    li.SubItems.Add(drug.Unit);
                    //今回の処方に同じ薬品コードがあれば○
                    li.SubItems.Add(cfc.DrugList.Exists(d => d.DrugCode == drug.DrugCode) ? "○" : "");
                    li.SubItems.Add(drug.DrugName);
                    lstChofuku.Items.Add(li);
                    iNo++;
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling is logged and the form still opens, possibly with a
                // partial list.
                ErrorLog.Write("重複チェック結果の表示に失敗しました", ex);
            }
        }

        private void frmCheck_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //他画面の保存内容を残すため再読込してから、この画面のサイズ・カラム幅のみ保存
                sd.ReLoad();
                // Size is stored only in the normal state, so a maximized or minimized size never
                // replaces the saved one.
                if (this.WindowState == FormWindowState.Normal)
                {
                    sd.appSettings.ChkFrmSize = this.Size;
                }
                sd.appSettings.ChkListCol = ColWidth.GetWidth(lstChofuku);
                sd.Save();
            }
            catch (Exception ex)
            {
                ErrorLog.Write("画面設定の保存に失敗しました", ex);
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows フォーム デザイナーで生成されたコード

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Docked controls added later dock first, so the top and bottom
        /// panels take their edges and the list, added first with Fill, gets the remaining space.
        /// btClose is also the CancelButton, so Escape closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.txPtID = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txResult = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txCheckDate = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txHknNo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txKigo = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txBango = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txEdaban = new System.Windows.Forms.TextBox();
            this.lstChofuku = new System.Windows.Forms.ListView();
            this.colNo = new System.Windows.Forms.ColumnHeader();
            this.colShohouDate = new System.Windows.Forms.ColumnHeader();
            this.colKikan = new System.Windows.Forms.ColumnHeader();
            this.colDrugCode = new System.Windows.Forms.ColumnHeader();
            this.colAmount = new System.Windows.Forms.ColumnHeader();
            this.colUnit = new System.Windows.Forms.ColumnHeader();
            this.colKonkai = new System.Windows.Forms.ColumnHeader();
            this.colDrugName = new System.Windows.Forms.ColumnHeader();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btClose = new System.Windows.Forms.Button();
            this.pnlTop.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.label1);
            this.pnlTop.Controls.Add(this.txPtID);
            this.pnlTop.Controls.Add(this.label2);
            this.pnlTop.Controls.Add(this.txName);
            this.pnlTop.Controls.Add(this.label3);
            this.pnlTop.Controls.Add(this.txResult);
            this.pnlTop.Controls.Add(this.label4);
            this.pnlTop.Controls.Add(this.txCheckDate);
            this.pnlTop.Controls.Add(this.label5);
            this.pnlTop.Controls.Add(this.txHknNo);
            this.pnlTop.Controls.Add(this.label6);
            this.pnlTop.Controls.Add(this.txKigo);
            this.pnlTop.Controls.Add(this.label7);
            this.pnlTop.Controls.Add(this.txBango);
            this.pnlTop.Controls.Add(this.label8);
            this.pnlTop.Controls.Add(this.txEdaban);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1008, 76);
            this.pnlTop.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "患者番号";
            // 
            // txPtID
            // 
            this.txPtID.Location = new System.Drawing.Point(96, 12);
            this.txPtID.Name = "txPtID";
            this.txPtID.ReadOnly = true;
            this.txPtID.Size = new System.Drawing.Size(120, 24);
            this.txPtID.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(236, 15);
            this.label2.Name = "label2";
            this.label2.Text = "氏名";
            // 
            // txName
            // 
            this.txName.Location = new System.Drawing.Point(300, 12);
            this.txName.Name = "txName";
            this.txName.ReadOnly = true;
            this.txName.Size = new System.Drawing.Size(200, 24);
            this.txName.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(520, 15);
            this.label3.Name = "label3";
            this.label3.Text = "結果";
            // 
            // txResult
            // 
            this.txResult.Location = new System.Drawing.Point(568, 12);
            this.txResult.Name = "txResult";
            this.txResult.ReadOnly = true;
            this.txResult.Size = new System.Drawing.Size(100, 24);
            this.txResult.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(688, 15);
            this.label4.Name = "label4";
            this.label4.Text = "チェック日時";
            // 
            // txCheckDate
            // 
            this.txCheckDate.Location = new System.Drawing.Point(780, 12);
            this.txCheckDate.Name = "txCheckDate";
            this.txCheckDate.ReadOnly = true;
            this.txCheckDate.Size = new System.Drawing.Size(160, 24);
            this.txCheckDate.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 45);
            this.label5.Name = "label5";
            this.label5.Text = "保険者番号";
            // 
            // txHknNo
            // 
            this.txHknNo.Location = new System.Drawing.Point(96, 42);
            this.txHknNo.Name = "txHknNo";
            this.txHknNo.ReadOnly = true;
            this.txHknNo.Size = new System.Drawing.Size(120, 24);
            this.txHknNo.TabIndex = 5;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(236, 45);
            this.label6.Name = "label6";
            this.label6.Text = "記号";
            // 
            // txKigo
            // 
            this.txKigo.Location = new System.Drawing.Point(300, 42);
            this.txKigo.Name = "txKigo";
            this.txKigo.ReadOnly = true;
            this.txKigo.Size = new System.Drawing.Size(200, 24);
            this.txKigo.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(520, 45);
            this.label7.Name = "label7";
            this.label7.Text = "番号";
            // 
            // txBango
            // 
            this.txBango.Location = new System.Drawing.Point(568, 42);
            this.txBango.Name = "txBango";
            this.txBango.ReadOnly = true;
            this.txBango.Size = new System.Drawing.Size(100, 24);
            this.txBango.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(688, 45);
            this.label8.Name = "label8";
            this.label8.Text = "枝番";
            // 
            // txEdaban
            // 
            this.txEdaban.Location = new System.Drawing.Point(780, 42);
            this.txEdaban.Name = "txEdaban";
            this.txEdaban.ReadOnly = true;
            this.txEdaban.Size = new System.Drawing.Size(60, 24);
            this.txEdaban.TabIndex = 8;
            // 
            // lstChofuku
            // 
            this.lstChofuku.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNo,
            this.colShohouDate,
            this.colKikan,
            this.colDrugCode,
            this.colAmount,
            this.colUnit,
            this.colKonkai,
            this.colDrugName});
            this.lstChofuku.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstChofuku.FullRowSelect = true;
            this.lstChofuku.GridLines = true;
            this.lstChofuku.HideSelection = false;
            this.lstChofuku.MultiSelect = false;
            this.lstChofuku.Name = "lstChofuku";
            this.lstChofuku.TabIndex = 9;
            this.lstChofuku.UseCompatibleStateImageBehavior = false;
            this.lstChofuku.View = System.Windows.Forms.View.Details;
            // 
            // colNo
            // 
            this.colNo.Text = "No";
            // 
            // colShohouDate
            // 
            this.colShohouDate.Text = "処方日";
            // 
            // colKikan
            // 
            this.colKikan.Text = "医療機関";
            // 
            // colDrugCode
            // 
            this.colDrugCode.Text = "薬品コード";
            // 
            // colAmount
            // 
            this.colAmount.Text = "数量";
            this.colAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colUnit
            // 
            this.colUnit.Text = "単位";
            // 
            // colKonkai
            // 
            this.colKonkai.Text = "今回処方";
            this.colKonkai.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colDrugName
            // 
            this.colDrugName.Text = "薬品名";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btClose);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1008, 48);
            this.pnlBottom.TabIndex = 0;
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.Location = new System.Drawing.Point(884, 8);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(112, 32);
            this.btClose.TabIndex = 0;
            this.btClose.Text = "閉じる";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // frmCheck
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(1008, 481);
            this.Controls.Add(this.lstChofuku);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MinimizeBox = false;
            this.Name = "frmCheck";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "重複投薬チェック結果";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCheck_FormClosing);
            this.Load += new System.EventHandler(this.frmCheck_Load);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txPtID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txResult;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txCheckDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txHknNo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txKigo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txBango;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txEdaban;
        /// <summary>
        /// Declared protected, unlike the other controls, so derived forms can reach the list.
        /// </summary>
        protected System.Windows.Forms.ListView lstChofuku;
        private System.Windows.Forms.ColumnHeader colNo;
        private System.Windows.Forms.ColumnHeader colShohouDate;
        private System.Windows.Forms.ColumnHeader colKikan;
        private System.Windows.Forms.ColumnHeader colDrugCode;
        private System.Windows.Forms.ColumnHeader colAmount;
        private System.Windows.Forms.ColumnHeader colUnit;
        private System.Windows.Forms.ColumnHeader colKonkai;
        private System.Windows.Forms.ColumnHeader colDrugName;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btClose;
    }
}
