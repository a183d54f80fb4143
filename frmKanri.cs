/*
 * Manages issued prescriptions: it lists each entry of Program.SyoTable.ShohouList that has a
 * prescription ID, newest first. For the selected row it can request the copy (控え), a cancellation
 * or the undo of a cancellation. All three buttons go through Execute, which reads the selected
 * ID, sends the request, reports a false result and then redraws the list. RedrawList keeps the
 * selection across redraws by prescription ID. Column widths are restored on opening; on closing,
 * the size and widths are written back.
 */
namespace Prescription
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 発行済み処方箋ID管理画面(控え取得・取消・取消の取消)
    /// </summary>
    public partial class frmKanri : Form
    {
        SetDoc sd = new SetDoc();

        private System.Windows.Forms.ListView lstKanri;
        private System.Windows.Forms.ColumnHeader kn_ptid;
        private System.Windows.Forms.ColumnHeader kn_presid;
        private System.Windows.Forms.ColumnHeader kn_name;
        private System.Windows.Forms.ColumnHeader kn_date;
        private System.Windows.Forms.ColumnHeader kn_result;
        private System.Windows.Forms.ColumnHeader kn_hikae;
        private System.Windows.Forms.Button btHikae;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btUndo;
        private System.Windows.Forms.Button btClose;

        public frmKanri()
        {
            InitializeComponent();
            //リストビューカラム幅設定
            ColWidth.SetWidth(lstKanri, sd.appSettings.KnrListCol);
            // The list is filled once at construction; afterwards it is refreshed only by Execute.
            RedrawList();
        }

        //======================================================================
        //　コントロール：　表示制御
        //======================================================================
        private void frmKanri_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 他の画面で保存された設定を残すため読み直してから、この画面のサイズと列幅だけを書き戻す
            sd.ReLoad();
            // Only the normal-state size is saved, so a maximised size does not overwrite the
            // stored one.
            if (this.WindowState == FormWindowState.Normal)
            {
                sd.appSettings.KnrFrmSize = this.Size;
            }
            sd.appSettings.KnrListCol = ColWidth.GetWidth(lstKanri);
            sd.Save();
        }

        /// <summary>
        /// 発行済み処方箋(処方箋IDのある登録結果) リスト再描画
        /// </summary>
        private void RedrawList()
        {
            // The selected ID is read before Clear, because clearing drops the selection that
            // SelectedID relies on.
            string sSel = SelectedID();
            this.lstKanri.Items.Clear();
            foreach (ShohouResult sr in Program.SyoTable.ShohouList)
            {
                // Registrations without a prescription ID are not shown, so no row ever has an
                // empty ID.
                if (StrUty.IsEmpty(sr.PrescriptionId))
                {
                    continue;
                }
                ListViewItem li = new ListViewItem();
                li.Text = sr.PtID;
                li.SubItems.Add(sr.PrescriptionId);
                li.SubItems.Add(sr.Name);
                li.SubItems.Add(sr.ShohouDate);
                li.SubItems.Add(sr.ResultStatus);
                li.SubItems.Add(sr.HikaeFlg ? "●" : "");
                // 新しいものを先頭に表示
                this.lstKanri.Items.Insert(0, li);
                // Because empty IDs are skipped, an empty sSel (nothing selected) never matches,
                // and at most the one row with the remembered ID is reselected.
                li.Selected = (sr.PrescriptionId == sSel);
            }
        }

        /// <summary>選択行の処方箋ID(未選択は"")</summary>
        private string SelectedID()
        {
            if (this.lstKanri.SelectedItems.Count > 0)
            {
                // Sub-item 1 is the prescription ID column, since the item's own text holds the
                // patient number.
                return this.lstKanri.SelectedItems[0].SubItems[1].Text;
            }
            return "";
        }

        //======================================================================
        //　コントロール：　ボタンクリック
        //======================================================================
        /// <summary>
        /// 処方箋控え取得
        /// </summary>
        private void btHikae_Click(object sender, EventArgs e)
        {
            // The copy request needs no confirmation; when nothing is selected, Execute shows the
            // selection prompt.
            Execute("処方箋控えの取得", (os, sID) => os.CreateHikaeRequest(sID, "CSTR", true, true));
        }

        /// <summary>
        /// 処方箋取消
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Cancelling asks first, with いいえ as the default button, and proceeds only when the
            // first choice (はい) returns 1; with no selection it does nothing.
            if (StrUty.NotEmpty(SelectedID()) && RevMsgBox.Show("処方箋ID[" + SelectedID() + "]を取消しますか？", "処方箋取消", 10.0f, "はい|いいえ", MessageBoxIcon.None, MessageBoxDefaultButton.Button2) == 1)
            {
                Execute("処方箋の取消", (os, sID) => os.CreateSakujoRequest(sID, "CSTR"));
            }
        }

        /// <summary>
        /// 処方箋取消の取消
        /// </summary>
        private void btUndo_Click(object sender, EventArgs e)
        {
            // Undoing a cancellation uses the same guard as cancelling: it needs a selected ID and
            // a はい answer.
            if (StrUty.NotEmpty(SelectedID()) && RevMsgBox.Show("処方箋ID[" + SelectedID() + "]の取消を取消しますか？", "取消の取消", 10.0f, "はい|いいえ", MessageBoxIcon.None, MessageBoxDefaultButton.Button2) == 1)
            {
                Execute("処方箋取消の取消", (os, sID) => os.CreateSakujoUndoRequest(sID, "CSTR"));
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 選択行の処方箋IDで要求し(応答を待つ)、失敗時はメッセージ表示、リストを再描画
        /// </summary>
        private void Execute(string sTitle, Func<OnShikaku, string, bool> req)
        {
            // The ID is read here rather than passed in, so all three buttons share the same
            // empty-selection check.
            string sID = SelectedID();
            if (StrUty.IsEmpty(sID))
            {
                RevMsgBox.Show("処方箋を選択して下さい", sTitle, 9.0f, "btOK", MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                using (OnShikaku os = new OnShikaku())
                {
                    // A false return shows a warning, while an exception is only logged and shows
                    // no message.
                    if (!req(os, sID))
                    {
                        RevMsgBox.Show(sTitle + "に失敗しました", sTitle, 9.0f, "btOK", MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[" + sTitle + "]：エラー", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // The list is redrawn after every attempt, whether it succeeded, failed or threw, so
            // status changes appear; it is not redrawn when nothing was selected.
            RedrawList();
        }

        #region Windows フォーム デザイナーで生成されたコード
        private void InitializeComponent()
        {
            this.lstKanri = new System.Windows.Forms.ListView();
            this.kn_ptid = new System.Windows.Forms.ColumnHeader();
            this.kn_presid = new System.Windows.Forms.ColumnHeader();
            this.kn_name = new System.Windows.Forms.ColumnHeader();
            this.kn_date = new System.Windows.Forms.ColumnHeader();
            this.kn_result = new System.Windows.Forms.ColumnHeader();
            this.kn_hikae = new System.Windows.Forms.ColumnHeader();
            this.btHikae = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btUndo = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstKanri
            // 
            this.lstKanri.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstKanri.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.kn_ptid,
            this.kn_presid,
            this.kn_name,
            this.kn_date,
            this.kn_result,
            this.kn_hikae});
            this.lstKanri.FullRowSelect = true;
            this.lstKanri.GridLines = true;
            this.lstKanri.HideSelection = false;
            this.lstKanri.Location = new System.Drawing.Point(12, 12);
            this.lstKanri.MultiSelect = false;
            this.lstKanri.Name = "lstKanri";
            this.lstKanri.Size = new System.Drawing.Size(700, 290);
            this.lstKanri.TabIndex = 0;
            this.lstKanri.UseCompatibleStateImageBehavior = false;
            this.lstKanri.View = System.Windows.Forms.View.Details;
            // 
            // kn_ptid
            // 
            this.kn_ptid.Text = "患者番号";
            this.kn_ptid.Width = 100;
            // 
            // kn_presid
            // 
            this.kn_presid.Text = "処方箋ID";
            this.kn_presid.Width = 160;
            // 
            // kn_name
            // 
            this.kn_name.Text = "患者名";
            this.kn_name.Width = 120;
            // 
            // kn_date
            // 
            this.kn_date.Text = "登録日時";
            this.kn_date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.kn_date.Width = 120;
            // 
            // kn_result
            // 
            this.kn_result.Text = "状態";
            this.kn_result.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.kn_result.Width = 80;
            // 
            // kn_hikae
            // 
            this.kn_hikae.Text = "控受済";
            this.kn_hikae.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.kn_hikae.Width = 80;
            // 
            // btHikae
            // 
            this.btHikae.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btHikae.Location = new System.Drawing.Point(12, 312);
            this.btHikae.Name = "btHikae";
            this.btHikae.Size = new System.Drawing.Size(120, 36);
            this.btHikae.TabIndex = 1;
            this.btHikae.Text = "控え取得";
            this.btHikae.UseVisualStyleBackColor = true;
            this.btHikae.Click += new System.EventHandler(this.btHikae_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btCancel.Location = new System.Drawing.Point(138, 312);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(120, 36);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "処方箋取消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btUndo
            // 
            this.btUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btUndo.Location = new System.Drawing.Point(264, 312);
            this.btUndo.Name = "btUndo";
            this.btUndo.Size = new System.Drawing.Size(120, 36);
            this.btUndo.TabIndex = 3;
            this.btUndo.Text = "取消の取消";
            this.btUndo.UseVisualStyleBackColor = true;
            this.btUndo.Click += new System.EventHandler(this.btUndo_Click);
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(602, 312);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(110, 36);
            this.btClose.TabIndex = 4;
            this.btClose.Text = "閉じる";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // frmKanri
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(724, 360);
            this.Controls.Add(this.lstKanri);
            this.Controls.Add(this.btHikae);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btUndo);
            this.Controls.Add(this.btClose);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(560, 240);
            this.Name = "frmKanri";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "発行済み処方箋ID管理";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmKanri_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
