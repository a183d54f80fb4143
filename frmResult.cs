/*
 * Shows one prescription registration result held in the public field sr, which the caller sets
 * before the form loads. Load copies its fields into the value labels, and SetHikae enables the
 * copy button only when a prescription ID exists. The button sends a copy request through
 * OnShikaku, then reapplies SetHikae so the caption follows sr.HikaeFlg afterwards. The layout is
 * a two-column table of heading and value labels, each styled by SetLabel.
 */
namespace Prescription
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 処方箋登録結果画面
    /// </summary>
    public partial class frmResult : Form
    {
        /// <summary>
        /// Read by Load, SetHikae and btHikae_Click; if it is still null at Load, the values stay
        /// blank and SetHikae never runs, so the button keeps its designer state, enabled with
        /// caption 控え取得.
        /// </summary>
        public ShohouResult sr;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbPtID;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label lbDate;
        private System.Windows.Forms.Label lbPresID;
        private System.Windows.Forms.Label lbAccess;
        private System.Windows.Forms.Label txPtID;
        private System.Windows.Forms.Label txName;
        private System.Windows.Forms.Label txStatus;
        private System.Windows.Forms.Label txDate;
        private System.Windows.Forms.Label txPresID;
        private System.Windows.Forms.Label txAccess;
        private System.Windows.Forms.Button btHikae;
        private System.Windows.Forms.Button btClose;

        public frmResult()
        {
            InitializeComponent();
        }

        //======================================================================
        //　コントロール：　表示制御
        //======================================================================
        private void frmResult_Load(object sender, EventArgs e)
        {
            if (sr == null)
            {
                return;
            }
            txPtID.Text = sr.PtID;
            txName.Text = sr.Name;
            txStatus.Text = sr.ResultStatus;
            txDate.Text = sr.ShohouDate;
            txPresID.Text = sr.PrescriptionId;
            txAccess.Text = sr.AccessCode;
            SetHikae();
        }

        /// <summary>控え取得ボタン(処方箋IDが無い結果では押せない、取得済みは再取得)</summary>
        private void SetHikae()
        {
            // An empty or missing prescription ID leaves nothing to request a copy for, so the
            // button is disabled.
            btHikae.Enabled = StrUty.NotEmpty(sr.PrescriptionId);
            btHikae.Text = sr.HikaeFlg ? "控え再取得" : "控え取得";
        }

        //======================================================================
        //　コントロール：　ボタンクリック
        //======================================================================
        /// <summary>
        /// 処方箋控え取得
        /// </summary>
        private void btHikae_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The using block disposes the OnShikaku instance even when the request throws.
                using (OnShikaku os = new OnShikaku())
                {
                    // 取得できれば一覧の該当データ(sr)が控受済になる
                    if (!os.CreateHikaeRequest(sr.PrescriptionId, "CSTR", true, true))
                    {
                        RevMsgBox.Show("処方箋控えの取得に失敗しました", "処方箋控え", 9.0f, "btOK", MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged; unlike a false return, no message box is shown.
                ErrorLog.Write("[処方箋控え取得]：エラー", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Runs after the finally whether the request succeeded, returned false or threw, so
            // the button is always rederived from the current sr; this handler itself never sets
            // HikaeFlg.
            SetHikae();
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows フォーム デザイナーで生成されたコード
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lbPtID = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbDate = new System.Windows.Forms.Label();
            this.lbPresID = new System.Windows.Forms.Label();
            this.lbAccess = new System.Windows.Forms.Label();
            this.txPtID = new System.Windows.Forms.Label();
            this.txName = new System.Windows.Forms.Label();
            this.txStatus = new System.Windows.Forms.Label();
            this.txDate = new System.Windows.Forms.Label();
            this.txPresID = new System.Windows.Forms.Label();
            this.txAccess = new System.Windows.Forms.Label();
            this.btHikae = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lbPtID, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txPtID, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbStatus, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txStatus, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbDate, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txDate, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lbPresID, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txPresID, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lbAccess, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.txAccess, 1, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            for (int i = 0; i < 6; i++)
            {
                this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            }
            this.tableLayoutPanel1.Size = new System.Drawing.Size(456, 211);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // 見出し
            // 
            SetLabel(this.lbPtID, "lbPtID", "患者番号", true);
            SetLabel(this.lbName, "lbName", "患者名", true);
            SetLabel(this.lbStatus, "lbStatus", "登録結果", true);
            SetLabel(this.lbDate, "lbDate", "登録日時", true);
            SetLabel(this.lbPresID, "lbPresID", "処方箋ID", true);
            SetLabel(this.lbAccess, "lbAccess", "引換番号", true);
            // 
            // 値
            // 
            SetLabel(this.txPtID, "txPtID", "", false);
            SetLabel(this.txName, "txName", "", false);
            SetLabel(this.txStatus, "txStatus", "", false);
            SetLabel(this.txDate, "txDate", "", false);
            SetLabel(this.txPresID, "txPresID", "", false);
            SetLabel(this.txAccess, "txAccess", "", false);
            this.txAccess.Font = new System.Drawing.Font("Meiryo UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            // 
            // btHikae
            // 
            this.btHikae.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btHikae.Location = new System.Drawing.Point(232, 236);
            this.btHikae.Name = "btHikae";
            this.btHikae.Size = new System.Drawing.Size(120, 36);
            this.btHikae.TabIndex = 1;
            this.btHikae.Text = "控え取得";
            this.btHikae.UseVisualStyleBackColor = true;
            this.btHikae.Click += new System.EventHandler(this.btHikae_Click);
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(358, 236);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(110, 36);
            this.btClose.TabIndex = 2;
            this.btClose.Text = "閉じる";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // frmResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(480, 284);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btHikae);
            this.Controls.Add(this.btClose);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmResult";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "処方箋登録結果";
            this.Load += new System.EventHandler(this.frmResult_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>表の見出し・値のラベル</summary>
        private static void SetLabel(Label lb, string sName, string sText, bool bHead)
        {
            // Fill docking makes each label cover its whole table cell, so a heading's back colour
            // fills the cell; headings sit in the fixed 120 px column and values take the rest.
            lb.Dock = System.Windows.Forms.DockStyle.Fill;
            lb.Name = sName;
            lb.Text = sText;
            lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lb.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            // Value labels keep the default back colour, which sets them apart from the AliceBlue
            // headings.
            if (bHead)
            {
                lb.BackColor = System.Drawing.Color.AliceBlue;
            }
        }
        #endregion
    }
}
