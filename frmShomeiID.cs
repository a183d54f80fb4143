/*
 * Copies the saved signer list from settings into a working list on load, lets the user add
 * entries and remove the selected one, and redraws the list view after each change. Settings are
 * written only when OK is pressed; Cancel closes without saving. Each list view row keeps its
 * Shomeisha in Tag, which is how removal finds the entry to drop.
 */
namespace Prescription
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 署名者IDリスト編集(設定の ShomeiList に追加・削除し、OKで保存する)
    /// </summary>
    public partial class frmShomeiID : Form
    {
        // 設定
        private SetDoc sd = new SetDoc();
        // 編集中の署名者リスト
        private List<Shomeisha> lstShomei = new List<Shomeisha>();

        public frmShomeiID()
        {
            InitializeComponent();
        }

        #region イベント処理

        /// <summary>
        /// 画面表示
        /// </summary>
        private void frmShomeiID_Load(object sender, EventArgs e)
        {
            try
            {
                // Settings may hold no list yet, in which case editing starts from an empty list.
                if (sd.appSettings.ShomeiList != null)
                {
                    lstShomei.AddRange(sd.appSettings.ShomeiList);
                }
                ShowList();
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[署名者IDリスト編集]：表示エラー", ex);
            }
        }

        /// <summary>
        /// 追加ボタンクリック処理
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            // Both fields are trimmed, so input of only spaces counts as empty and is rejected.
            string sID = txID.Text.Trim();
            string sName = txName.Text.Trim();

            if (StrUty.IsEmpty(sID) || StrUty.IsEmpty(sName))
            {
                MessageBox.Show("署名者IDと署名者名を入力して下さい");
                return;
            }
            // 同じIDは二重に登録しない
            if (DicUty.ListContainsKey(lstShomei, sID))
            {
                MessageBox.Show("既に登録されている署名者IDです");
                return;
            }

            DicUty.Add(lstShomei, sID, sName);
            ShowList();
            // Fields are cleared only after a successful add; on a rejected entry the typed text
            // stays for correction.
            txID.Text = "";
            txName.Text = "";
        }

        /// <summary>
        /// 削除ボタンクリック処理
        /// </summary>
        private void btDel_Click(object sender, EventArgs e)
        {
            if (lvShomei.SelectedItems.Count == 0)
            {
                return;
            }
            // MultiSelect is off, so at most one row is selected, and its Tag is the object
            // ShowList took from lstShomei.
            lstShomei.Remove((Shomeisha)lvShomei.SelectedItems[0].Tag);
            ShowList();
        }

        /// <summary>
        /// OKボタンクリック処理(署名者リストを保存)
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Settings are reloaded first, then only ShomeiList is replaced before saving.
                sd.ReLoad();
                // A copy is stored, so the settings object does not share the working list.
                sd.appSettings.ShomeiList = new List<Shomeisha>(lstShomei);
                sd.Save();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the dialog stays open without setting
                // DialogResult.
                ErrorLog.Write("[署名者IDリスト編集]：保存エラー", ex);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 一覧表示
        /// </summary>
        private void ShowList()
        {
            // The view is rebuilt in full from lstShomei, keeping rows and Tags in step with the
            // list.
            lvShomei.Items.Clear();
            foreach (Shomeisha s in lstShomei)
            {
                ListViewItem item = new ListViewItem(new string[] { s.IDString(), s.ToString() });
                item.Tag = s;
                lvShomei.Items.Add(item);
            }
        }

        #endregion

        #region デザイナ

        private ListView lvShomei;
        private ColumnHeader colID;
        private ColumnHeader colName;
        private Label lblID;
        private Label lblName;
        private TextBox txID;
        private TextBox txName;
        private Button btAdd;
        private Button btDel;
        private Button btOK;
        private Button btCancel;

        /// <summary>
        /// AcceptButton is Add, so Enter adds the typed entry rather than saving; Esc triggers
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvShomei = new ListView();
            this.colID = new ColumnHeader();
            this.colName = new ColumnHeader();
            this.lblID = new Label();
            this.lblName = new Label();
            this.txID = new TextBox();
            this.txName = new TextBox();
            this.btAdd = new Button();
            this.btDel = new Button();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            //
            // lvShomei
            //
            this.lvShomei.Columns.AddRange(new ColumnHeader[] { this.colID, this.colName });
            this.lvShomei.FullRowSelect = true;
            this.lvShomei.HideSelection = false;
            this.lvShomei.MultiSelect = false;
            this.lvShomei.View = View.Details;
            this.lvShomei.Location = new Point(12, 12);
            this.lvShomei.Size = new Size(400, 180);
            this.lvShomei.Name = "lvShomei";
            this.colID.Text = "署名者ID";
            this.colID.Width = 180;
            this.colName.Text = "署名者名";
            this.colName.Width = 200;
            //
            // lblID / txID
            //
            this.lblID.AutoSize = true;
            this.lblID.Location = new Point(12, 207);
            this.lblID.Text = "署名者ID";
            this.txID.Location = new Point(90, 204);
            this.txID.Size = new Size(180, 23);
            this.txID.Name = "txID";
            //
            // lblName / txName
            //
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 236);
            this.lblName.Text = "署名者名";
            this.txName.Location = new Point(90, 233);
            this.txName.Size = new Size(180, 23);
            this.txName.Name = "txName";
            //
            // btAdd / btDel
            //
            this.btAdd.Location = new Point(282, 203);
            this.btAdd.Size = new Size(62, 25);
            this.btAdd.Text = "追加";
            this.btAdd.Name = "btAdd";
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            this.btDel.Location = new Point(350, 203);
            this.btDel.Size = new Size(62, 25);
            this.btDel.Text = "削除";
            this.btDel.Name = "btDel";
            this.btDel.Click += new EventHandler(this.btDel_Click);
            //
            // btOK / btCancel
            //
            this.btOK.Location = new Point(256, 272);
            this.btOK.Size = new Size(75, 27);
            this.btOK.Text = "OK";
            this.btOK.Name = "btOK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(337, 272);
            this.btCancel.Size = new Size(75, 27);
            this.btCancel.Text = "キャンセル";
            this.btCancel.Name = "btCancel";
            //
            // frmShomeiID
            //
            this.AcceptButton = this.btAdd;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(424, 311);
            this.Controls.AddRange(new Control[] { this.lvShomei, this.lblID, this.txID, this.lblName, this.txName, this.btAdd, this.btDel, this.btOK, this.btCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmShomeiID";
            this.Text = "署名者IDリスト編集";
            this.Load += new EventHandler(this.frmShomeiID_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
