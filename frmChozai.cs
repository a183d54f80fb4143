/*
 * Fetches dispensing results for a prescription-date range and lists one row per DispensingResult
 * element of the response. The constructor restores the saved window size and column widths and
 * defaults the range to the last month. On closing, it writes the size and widths back. The get
 * button clears the list and issues one range request. When SaveChozai is set, it then sends a
 * second per-ID request for each result that has a dispensing type.
 */
namespace Prescription
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    /// <summary>
    /// 調剤結果リスト取得
    /// </summary>
    public partial class frmChozai : Form
    {
        SetDoc sd = new SetDoc();

        public frmChozai()
        {
            InitializeComponent();
            this.Size = sd.appSettings.CziFrmSize;
            //リストビューカラム幅設定
            ColWidth.SetWidth(lstChozai, sd.appSettings.CziListCol);
            // Opening the form defaults the range to one month before today through today.
            this.dtFrom.Value = DateTime.Today.AddMonths(-1);
            this.dtTo.Value = DateTime.Today;
        }

        private void frmChozai_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are reloaded before writing, so only this form's size and column widths
            // replace what is stored.
            sd.ReLoad();
            // The size is stored only in the normal window state, so a maximised or minimised size
            // is never saved.
            if (this.WindowState == FormWindowState.Normal)
            {
                sd.appSettings.CziFrmSize = this.Size;
            }
            sd.appSettings.CziListCol = ColWidth.GetWidth(lstChozai);
            sd.Save();
        }

        /// <summary>
        /// 調剤結果取得ボタン
        /// </summary>
        private void btGet_Click(object sender, EventArgs e)
        {
            // The list is cleared before the request, so a failed fetch leaves it empty rather
            // than showing stale rows.
            this.lstChozai.Items.Clear();
            this.Cursor = Cursors.WaitCursor;
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    // Both dates are sent as eight-digit year-month-day strings; a false return
                    // shows a message and skips the list entirely.
                    if (!o.CreateChozaiRequest(dtFrom.Value.ToString("yyyyMMdd"), "", dtTo.Value.ToString("yyyyMMdd"), "", false, false))
                    {
                        RevMsgBox.Show("調剤結果の取得でエラーが発生しました", this.Text);
                        return;
                    }
                    // An empty response yields an empty list with no message.
                    List<XElement> list = o.ResBody.Descendants("DispensingResult").ToList();
                    foreach (XElement r in list)
                    {
                        ListViewItem li = new ListViewItem(StrUty.GetDateValue(r.Element("PrescriptionDate")));
                        li.SubItems.Add(StrUty.GetValue(r.Element("PrescriptionId")));
                        li.SubItems.Add(StrUty.GetValue(r.Element("Name")));
                        li.SubItems.Add(StrUty.GetDateValue(r.Element("DispensingDate")));
                        string sType = StrUty.GetValue(r.Element("DispensingResultType"));
                        // A result with no DispensingResultType is shown as 未調剤; any other value
                        // is converted through GetChozaiShubetsu.
                        li.SubItems.Add(StrUty.NotEmpty(sType) ? StrUty.GetChozaiShubetsu(sType) : "未調剤");
                        li.SubItems.Add(StrUty.GetDentatsu(StrUty.GetValue(r.Element("ConveyedMatter"))));
                        li.SubItems.Add(StrUty.GetValue(r.Element("PharmacyName")));
                        this.lstChozai.Items.Add(li);
                    }
                    //調剤結果も取得
                    if (sd.appSettings.SaveChozai)
                    {
                        // Only rows that have a dispensing type get a follow-up request by
                        // PrescriptionId; these return values are not checked and nothing further
                        // is shown.
                        foreach (XElement r in list.Where(x => StrUty.NotEmpty(StrUty.GetValue(x.Element("DispensingResultType")))))
                        {
                            o.CreateChozaiRequest("", StrUty.GetValue(r.Element("PrescriptionId")), "", "", true, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so rows added before the failure remain visible
                // without a message.
                ErrorLog.Write("[調剤結果リスト取得]：エラー", ex);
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
        private DateTimePicker dtFrom;
        private DateTimePicker dtTo;
        private Button btGet;
        private Button btClose;
        private ListView lstChozai;
        private ColumnHeader cz_date;
        private ColumnHeader cz_id;
        private ColumnHeader cz_name;
        private ColumnHeader cz_czdate;
        private ColumnHeader cz_type;
        private ColumnHeader cz_dentatsu;
        private ColumnHeader cz_pharmacy;

        protected override void Dispose(bool disposing)
        {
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
            this.dtFrom = new DateTimePicker();
            this.dtTo = new DateTimePicker();
            this.btGet = new Button();
            this.btClose = new Button();
            this.lstChozai = new ListView();
            this.cz_date = new ColumnHeader();
            this.cz_id = new ColumnHeader();
            this.cz_name = new ColumnHeader();
            this.cz_czdate = new ColumnHeader();
            this.cz_type = new ColumnHeader();
            this.cz_dentatsu = new ColumnHeader();
            this.cz_pharmacy = new ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.dtFrom);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.dtTo);
            this.panel1.Controls.Add(this.btGet);
            this.panel1.Controls.Add(this.btClose);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(704, 48);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Text = "処方日";
            //
            // dtFrom
            //
            this.dtFrom.Format = DateTimePickerFormat.Short;
            this.dtFrom.Location = new System.Drawing.Point(70, 12);
            this.dtFrom.Name = "dtFrom";
            this.dtFrom.Size = new System.Drawing.Size(120, 24);
            this.dtFrom.TabIndex = 0;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(198, 16);
            this.label2.Name = "label2";
            this.label2.Text = "～";
            //
            // dtTo
            //
            this.dtTo.Format = DateTimePickerFormat.Short;
            this.dtTo.Location = new System.Drawing.Point(224, 12);
            this.dtTo.Name = "dtTo";
            this.dtTo.Size = new System.Drawing.Size(120, 24);
            this.dtTo.TabIndex = 1;
            //
            // btGet
            //
            this.btGet.Location = new System.Drawing.Point(360, 8);
            this.btGet.Name = "btGet";
            this.btGet.Size = new System.Drawing.Size(130, 32);
            this.btGet.TabIndex = 2;
            this.btGet.Text = "調剤結果取得";
            this.btGet.UseVisualStyleBackColor = true;
            this.btGet.Click += new EventHandler(this.btGet_Click);
            //
            // btClose
            //
            this.btClose.Location = new System.Drawing.Point(500, 8);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(90, 32);
            this.btClose.TabIndex = 3;
            this.btClose.Text = "閉じる";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            //
            // lstChozai
            //
            this.lstChozai.Columns.AddRange(new ColumnHeader[] {
            this.cz_date,
            this.cz_id,
            this.cz_name,
            this.cz_czdate,
            this.cz_type,
            this.cz_dentatsu,
            this.cz_pharmacy});
            this.lstChozai.Dock = DockStyle.Fill;
            this.lstChozai.FullRowSelect = true;
            this.lstChozai.GridLines = true;
            this.lstChozai.HideSelection = false;
            this.lstChozai.MultiSelect = false;
            this.lstChozai.Name = "lstChozai";
            this.lstChozai.TabIndex = 4;
            this.lstChozai.UseCompatibleStateImageBehavior = false;
            this.lstChozai.View = View.Details;
            this.cz_date.Text = "処方日";
            this.cz_id.Text = "処方箋ID";
            this.cz_name.Text = "患者氏名";
            this.cz_czdate.Text = "調剤日";
            this.cz_type.Text = "調剤結果";
            this.cz_dentatsu.Text = "伝達事項";
            this.cz_pharmacy.Text = "薬局名";
            //
            // frmChozai
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 441);
            this.Controls.Add(this.lstChozai);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F);
            this.MinimizeBox = false;
            this.Name = "frmChozai";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "調剤結果リスト取得";
            this.FormClosing += new FormClosingEventHandler(this.frmChozai_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
