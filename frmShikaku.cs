/*
 * Shows a qualification check result, the public field sk set by the caller, as item and value
 * rows, and enables the drug-information and health-check PDF buttons according to the two
 * consents. When the UseORCA setting is on, an ORCA panel appears: search runs up to three ORCA
 * queries in a fixed order, selecting a row fetches that patient and writes its patient number
 * into sk.PtID, and registration creates a new ORCA patient from sk and the chosen insurance type,
 * then reruns the search. Both PDF buttons share GetPDF, which requests through OnShikaku and
 * opens the returned file. Each handler logs exceptions with ErrorLog.Write rather than letting
 * them escape.
 */
namespace Prescription
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// 資格確認結果の詳細(ORCA連携時は患者検索・患者登録)
    /// </summary>
    public partial class frmShikaku : Form
    {
        /// <summary>
        /// Read by every handler; lstORCA_SelectedIndexChanged overwrites its PtID with the adopted
        /// ORCA number.
        /// </summary>
        public Shikaku sk;
        SetDoc sd = new SetDoc();
        // 薬剤情報・健診PDF要求のオーダーID
        const string PDF_KEY = "FACE";

        public frmShikaku()
        {
            InitializeComponent();
        }

        #region 表示
        /// <summary>
        /// 画面表示時：資格情報を一覧表示、ORCA連携時は保険種別を取得
        /// </summary>
        private void frmShikaku_Load(object sender, EventArgs e)
        {
            try
            {
                // An exception here, including a null sk, stops the remaining rows and skips the
                // button and ORCA settings below, leaving those controls in their designer state.
                AddInfo("氏名", sk.Name);
                AddInfo("カナ氏名", sk.NameKana);
                AddInfo("生年月日", StrUty.GetWareki(sk.Birth) + " (" + StrUty.GetDateValue(sk.Birth) + ")");
                AddInfo("性別", StrUty.GetSex(sk.Sex));
                AddInfo("資格有効性", sk.Yuukou);
                AddInfo("保険者番号", sk.H_bango);
                AddInfo("保険者名", sk.InsurerName);
                AddInfo("記号・番号・枝番", sk.Kigo + "・" + sk.Bango + "・" + sk.EdaBan);
                AddInfo("本人・家族", StrUty.GetHonKzk(sk.HonKzkKbn));
                AddInfo("有効期間", StrUty.GetDateValue(sk.StartDate) + "～" + StrUty.GetDateValue(sk.EndDate));
                AddInfo("限度額適用認定証", sk.Gendo);
                // One row per public expense entry; an empty list adds none.
                foreach (Kouhi k in sk.KouhiList)
                {
                    AddInfo("公費", k.Class + " " + k.Name + "  負担者:" + k.FutanNo + "  受給者:" + k.JyukyushaNo + "  " + StrUty.GetDateValue(k.StartDate) + "～" + StrUty.GetDateValue(k.EndDate));
                }
                AddInfo("処方箋", sk.DensiShohou ? "電子" : "紙");
                AddInfo("薬剤情報同意", sk.YakujoDoui ? "有" : "無");
                AddInfo("特定健診情報同意", sk.KensinDoui ? "有" : "無");
                //同意がある場合のみPDF取得可
                btYakureki.Enabled = sk.YakujoDoui;
                btKensin.Enabled = sk.KensinDoui;

                //ORCA連携
                grpORCA.Visible = sd.appSettings.UseORCA;
                if (sd.appSettings.UseORCA)
                {
                    txPtID.Text = sk.PtID;
                    List<string> hokenList = new List<string>();
                    List<string> kouhiList = new List<string>();
                    using (ORCAConnect oc = new ORCAConnect())
                    {
                        // Only hokenList feeds the combo box below.
                        oc.GetHokenSyubetsu(ref hokenList, ref kouhiList);
                    }
                    cmbHoken.Items.AddRange(hokenList.ToArray());
                    // With no insurance types the combo stays empty, and its Text is then an empty
                    // string, which btRegist_Click would split into an empty Kbn.
                    if (cmbHoken.Items.Count > 0) cmbHoken.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("資格確認結果の表示に失敗しました", ex, false);
            }
        }

        private void AddInfo(string sItem, string sValue)
        {
            ListViewItem li = new ListViewItem(sItem);
            li.SubItems.Add(sValue);
            lstInfo.Items.Add(li);
        }
        #endregion

        #region ORCA
        /// <summary>
        /// ORCA患者検索(保険証 ⇒ 氏名・生年月日・性別 ⇒ 生年月日・性別の順)
        /// </summary>
        private void btSearch_Click(object sender, EventArgs e)
        {
            try
            {
                lstORCA.Items.Clear();
                lbORCA.Text = "";
                // Converted once for the second and third queries; the card query passes the
                // unconverted sk.Birth.
                string sBirth = StrUty.GetSeireki(sk.Birth, "yyyy-MM-dd");
                string sHow = "保険証";
                List<Shikaku> list;
                using (ORCAConnect oc = new ORCAConnect())
                {
                    // The insurance card query runs first; the name query runs only if it finds
                    // nobody.
                    list = oc.GetPatient(sk.Birth, sk.Sex, sk.H_bango, sk.Kigo, sk.Bango, sk.EdaBan);
                    if (list.Count == 0)
                    {
                        sHow = "氏名・生年月日・性別";
                        list = oc.GetPatient(sk.Name, sBirth, sk.Sex);
                    }
                    // 保険証・氏名で見つからない時のみ新規登録可
                    btRegist.Enabled = (list.Count == 0);
                    // 生年月日が日付でない時は性別だけの検索になるため行わない
                    if (list.Count == 0 && StrUty.IsDate(sk.Birth))
                    {
                        sHow = "生年月日・性別";
                        list = oc.GetPatient(sBirth, sk.Sex);
                    }
                }
                foreach (Shikaku s in list)
                {
                    ListViewItem li = new ListViewItem(s.PtID);
                    li.SubItems.Add(s.Name);
                    li.SubItems.Add(s.NameKana);
                    li.SubItems.Add(StrUty.GetDateValue(s.Birth));
                    li.SubItems.Add(StrUty.GetSex(s.Sex));
                    li.SubItems.Add(s.H_bango);
                    lstORCA.Items.Add(li);
                }
                if (list.Count == 0)
                {
                    lbMsg.Text = "ORCAに該当する患者が見つかりませんでした";
                }
                else
                {
                    lbMsg.Text = sHow + "で" + list.Count + "件見つかりました";
                    // 生年月日・性別だけで見つかった患者は別人のことがあるため自動選択しない
                    if (list.Count == 1 && !btRegist.Enabled) lstORCA.Items[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ORCA患者検索に失敗しました", ex, false);
            }
        }

        /// <summary>
        /// 選択した患者のORCA情報を取得し、患者番号として採用
        /// </summary>
        private void lstORCA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection becomes empty, for example when a new search
            // clears the list, and that case is ignored.
            if (lstORCA.SelectedItems.Count == 0) return;
            try
            {
                Shikaku so = new Shikaku();
                using (ORCAConnect oc = new ORCAConnect())
                {
                    // The first column of the row holds the ORCA patient number, used as the
                    // lookup key.
                    oc.GetORCAData(lstORCA.SelectedItems[0].Text, ref so);
                }
                // A lookup that yields no patient number leaves sk, txPtID and lbORCA as they
                // were.
                if (StrUty.NotEmpty(so.PtID))
                {
                    sk.PtID = so.PtID;
                    txPtID.Text = so.PtID;
                    lbORCA.Text = so.Name + "  保険:" + so.InsurerName + " " + so.H_bango + " " + so.Kigo + "・" + so.Bango
                        + "  " + StrUty.GetDateValue(so.StartDate) + "～" + StrUty.GetDateValue(so.EndDate);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ORCA患者情報の取得に失敗しました", ex, false);
            }
        }

        /// <summary>
        /// 表示中の資格情報(保険・公費)で ORCA に患者を新規登録
        /// </summary>
        private void btRegist_Click(object sender, EventArgs e)
        {
            try
            {
                // 保険種別は「区分 名称」
                string[] asHoken = cmbHoken.Text.Split(new char[] { ' ' }, 2);
                Shikaku s = new Shikaku();
                s.PtID = "*";       // 自動採番
                s.Name = sk.Name;
                s.NameKana = sk.NameKana;
                // Converted to yyyy-MM-dd in the same way as the search queries.
                s.Birth = StrUty.GetSeireki(sk.Birth, "yyyy-MM-dd");
                s.Sex = sk.Sex;
                s.Kbn = asHoken[0];
                s.InsurerName = asHoken.Length > 1 ? asHoken[1] : "";
                s.H_bango = sk.H_bango;
                s.Kigo = sk.Kigo;
                s.Bango = sk.Bango;
                s.EdaBan = sk.EdaBan;
                s.HonKzkKbn = sk.HonKzkKbn;
                s.KouhiList = sk.KouhiList;
                string sRet;
                using (ORCAConnect oc = new ORCAConnect())
                {
                    sRet = oc.SetPatient("01", s);
                }
                // On success the search is rerun so the new patient is listed and selectable; that
                // rerun also disables registration if the patient is found, and its message is
                // overwritten, so the success prefix is added afterwards.
                if (sRet == "OK")
                {
                    btSearch_Click(sender, e);
                    lbMsg.Text = "ORCAに登録しました　" + lbMsg.Text;
                }
                else
                {
                    // Any other reply is shown as error text, with CRLF turned into spaces to fit
                    // the single-line label; an empty reply shows a generic failure message.
                    lbMsg.Text = StrUty.NotEmpty(sRet) ? sRet.Replace("\r\n", " ") : "登録に失敗しました";
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ORCA患者登録に失敗しました", ex, false);
            }
        }
        #endregion

        #region PDF
        private void btYakureki_Click(object sender, EventArgs e)
        {
            GetPDF(true);
        }

        private void btKensin_Click(object sender, EventArgs e)
        {
            GetPDF(false);
        }

        /// <summary>
        /// 薬剤情報・特定健診PDFを取得して表示(氏名欄は識別用の日時、コマンドの照会と同じ)
        /// </summary>
        private void GetPDF(bool bYakureki)
        {
            // The failure message is preset and replaced only when a file comes back and exists,
            // so an empty result, a missing file or an exception all leave it.
            lbMsg.Text = "PDFを取得できませんでした";
            try
            {
                using (OnShikaku os = new OnShikaku())
                {
                    // The request is built from PdfTarget's result rather than sk itself.
                    Shikaku s = OnShikaku.PdfTarget(sk);
                    string sFile = bYakureki ? os.CreateYakurekiRequest(s, 1, PDF_KEY, "") : os.CreateKensinRequest(s, PDF_KEY, "");
                    if (StrUty.NotEmpty(sFile) && File.Exists(sFile))
                    {
                        lbMsg.Text = sFile;
                        // Starting a file path opens it in the application associated with its
                        // extension.
                        System.Diagnostics.Process.Start(sFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("PDFの取得に失敗しました", ex, false);
            }
        }
        #endregion

        private void btClose_Click(object sender, EventArgs e)
        {
            // No DialogResult is set here, so a modal caller receives Cancel.
            this.Close();
        }

        #region Windows フォーム デザイナーで生成されたコード
        private System.Windows.Forms.ListView lstInfo;
        private System.Windows.Forms.ColumnHeader colItem;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.GroupBox grpORCA;
        private System.Windows.Forms.Label lbPtID;
        private System.Windows.Forms.TextBox txPtID;
        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.ListView lstORCA;
        private System.Windows.Forms.ColumnHeader or_ptid;
        private System.Windows.Forms.ColumnHeader or_name;
        private System.Windows.Forms.ColumnHeader or_kana;
        private System.Windows.Forms.ColumnHeader or_birth;
        private System.Windows.Forms.ColumnHeader or_sex;
        private System.Windows.Forms.ColumnHeader or_hbango;
        private System.Windows.Forms.Label lbORCA;
        private System.Windows.Forms.Label lbHoken;
        private System.Windows.Forms.ComboBox cmbHoken;
        private System.Windows.Forms.Button btRegist;
        private System.Windows.Forms.Button btYakureki;
        private System.Windows.Forms.Button btKensin;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Label lbMsg;

        private void InitializeComponent()
        {
            this.lstInfo = new System.Windows.Forms.ListView();
            this.colItem = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.grpORCA = new System.Windows.Forms.GroupBox();
            this.lbPtID = new System.Windows.Forms.Label();
            this.txPtID = new System.Windows.Forms.TextBox();
            this.btSearch = new System.Windows.Forms.Button();
            this.lstORCA = new System.Windows.Forms.ListView();
            this.or_ptid = new System.Windows.Forms.ColumnHeader();
            this.or_name = new System.Windows.Forms.ColumnHeader();
            this.or_kana = new System.Windows.Forms.ColumnHeader();
            this.or_birth = new System.Windows.Forms.ColumnHeader();
            this.or_sex = new System.Windows.Forms.ColumnHeader();
            this.or_hbango = new System.Windows.Forms.ColumnHeader();
            this.lbORCA = new System.Windows.Forms.Label();
            this.lbHoken = new System.Windows.Forms.Label();
            this.cmbHoken = new System.Windows.Forms.ComboBox();
            this.btRegist = new System.Windows.Forms.Button();
            this.btYakureki = new System.Windows.Forms.Button();
            this.btKensin = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.lbMsg = new System.Windows.Forms.Label();
            this.grpORCA.SuspendLayout();
            this.SuspendLayout();
            //
            // lstInfo
            //
            this.lstInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colItem, this.colValue });
            this.lstInfo.FullRowSelect = true;
            this.lstInfo.GridLines = true;
            this.lstInfo.HideSelection = false;
            this.lstInfo.Location = new System.Drawing.Point(12, 12);
            this.lstInfo.Name = "lstInfo";
            this.lstInfo.Size = new System.Drawing.Size(696, 300);
            this.lstInfo.View = System.Windows.Forms.View.Details;
            this.colItem.Text = "項目";
            this.colItem.Width = 140;
            this.colValue.Text = "内容";
            this.colValue.Width = 530;
            //
            // grpORCA
            //
            this.grpORCA.Controls.Add(this.lbPtID);
            this.grpORCA.Controls.Add(this.txPtID);
            this.grpORCA.Controls.Add(this.btSearch);
            this.grpORCA.Controls.Add(this.lstORCA);
            this.grpORCA.Controls.Add(this.lbORCA);
            this.grpORCA.Controls.Add(this.lbHoken);
            this.grpORCA.Controls.Add(this.cmbHoken);
            this.grpORCA.Controls.Add(this.btRegist);
            this.grpORCA.Location = new System.Drawing.Point(12, 320);
            this.grpORCA.Name = "grpORCA";
            this.grpORCA.Size = new System.Drawing.Size(696, 240);
            this.grpORCA.Text = "ORCA連携";
            //
            // lbPtID
            //
            this.lbPtID.Location = new System.Drawing.Point(10, 24);
            this.lbPtID.Name = "lbPtID";
            this.lbPtID.Size = new System.Drawing.Size(70, 20);
            this.lbPtID.Text = "患者番号";
            this.lbPtID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txPtID
            //
            this.txPtID.Location = new System.Drawing.Point(84, 22);
            this.txPtID.Name = "txPtID";
            this.txPtID.ReadOnly = true;
            this.txPtID.Size = new System.Drawing.Size(120, 22);
            //
            // btSearch
            //
            this.btSearch.Location = new System.Drawing.Point(216, 20);
            this.btSearch.Name = "btSearch";
            this.btSearch.Size = new System.Drawing.Size(90, 26);
            this.btSearch.Text = "検 索";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            //
            // lstORCA
            //
            this.lstORCA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.or_ptid, this.or_name, this.or_kana, this.or_birth, this.or_sex, this.or_hbango });
            this.lstORCA.FullRowSelect = true;
            this.lstORCA.GridLines = true;
            this.lstORCA.HideSelection = false;
            this.lstORCA.Location = new System.Drawing.Point(10, 52);
            this.lstORCA.MultiSelect = false;
            this.lstORCA.Name = "lstORCA";
            this.lstORCA.Size = new System.Drawing.Size(676, 110);
            this.lstORCA.View = System.Windows.Forms.View.Details;
            this.lstORCA.SelectedIndexChanged += new System.EventHandler(this.lstORCA_SelectedIndexChanged);
            this.or_ptid.Text = "患者番号";
            this.or_ptid.Width = 80;
            this.or_name.Text = "氏名";
            this.or_name.Width = 130;
            this.or_kana.Text = "カナ氏名";
            this.or_kana.Width = 150;
            this.or_birth.Text = "生年月日";
            this.or_birth.Width = 100;
            this.or_sex.Text = "性別";
            this.or_sex.Width = 50;
            this.or_hbango.Text = "保険者番号";
            this.or_hbango.Width = 120;
            //
            // lbORCA
            //
            this.lbORCA.Location = new System.Drawing.Point(10, 168);
            this.lbORCA.Name = "lbORCA";
            this.lbORCA.Size = new System.Drawing.Size(676, 22);
            this.lbORCA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lbHoken
            //
            this.lbHoken.Location = new System.Drawing.Point(10, 202);
            this.lbHoken.Name = "lbHoken";
            this.lbHoken.Size = new System.Drawing.Size(70, 20);
            this.lbHoken.Text = "保険種別";
            this.lbHoken.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // cmbHoken
            //
            this.cmbHoken.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHoken.Location = new System.Drawing.Point(84, 200);
            this.cmbHoken.Name = "cmbHoken";
            this.cmbHoken.Size = new System.Drawing.Size(200, 22);
            //
            // btRegist
            //
            this.btRegist.Enabled = false;
            this.btRegist.Location = new System.Drawing.Point(296, 198);
            this.btRegist.Name = "btRegist";
            this.btRegist.Size = new System.Drawing.Size(110, 26);
            this.btRegist.Text = "登 録";
            this.btRegist.UseVisualStyleBackColor = true;
            this.btRegist.Click += new System.EventHandler(this.btRegist_Click);
            //
            // btYakureki
            //
            this.btYakureki.Location = new System.Drawing.Point(12, 572);
            this.btYakureki.Name = "btYakureki";
            this.btYakureki.Size = new System.Drawing.Size(130, 30);
            this.btYakureki.Text = "薬剤情報PDF";
            this.btYakureki.UseVisualStyleBackColor = true;
            this.btYakureki.Click += new System.EventHandler(this.btYakureki_Click);
            //
            // btKensin
            //
            this.btKensin.Location = new System.Drawing.Point(150, 572);
            this.btKensin.Name = "btKensin";
            this.btKensin.Size = new System.Drawing.Size(130, 30);
            this.btKensin.Text = "健診情報PDF";
            this.btKensin.UseVisualStyleBackColor = true;
            this.btKensin.Click += new System.EventHandler(this.btKensin_Click);
            //
            // btClose
            //
            this.btClose.Location = new System.Drawing.Point(598, 572);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(110, 30);
            this.btClose.Text = "閉じる";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            //
            // lbMsg
            //
            this.lbMsg.Location = new System.Drawing.Point(12, 610);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(696, 22);
            this.lbMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // frmShikaku
            //
            this.ClientSize = new System.Drawing.Size(720, 640);
            this.Controls.Add(this.lstInfo);
            this.Controls.Add(this.grpORCA);
            this.Controls.Add(this.btYakureki);
            this.Controls.Add(this.btKensin);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.lbMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShikaku";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "資格確認結果";
            this.Load += new System.EventHandler(this.frmShikaku_Load);
            this.grpORCA.ResumeLayout(false);
            this.grpORCA.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
