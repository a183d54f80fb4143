/*
 * Reads settings once when the form is built. On load it shows the signing module type, fills the
 * signer combo from ShomeiList with the saved ShomeiID passed along, and sets the target folder to
 * the desktop, or the user profile when no desktop path is returned. Create checks the selection
 * and folder, then CreateShortcut writes a launcher that reruns this executable with /token
 * arguments: a .desktop entry run through mono on Unix, otherwise a .bat file. Nothing is written
 * back to settings.
 */
namespace Prescription
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// リモート署名認証用ショートカット作成
    /// (選んだ署名者で、このプログラムの /token 署名モジュール種別 署名者ID 署名者名 を実行するショートカットを作る)
    /// </summary>
    public partial class frmToken : Form
    {
        // 設定
        private SetDoc sd = new SetDoc();

        public frmToken()
        {
            InitializeComponent();
        }

        #region イベント処理

        /// <summary>
        /// 画面表示
        /// </summary>
        private void frmToken_Load(object sender, EventArgs e)
        {
            try
            {
                // The module type is shown as its number; the same value is passed to
                // CreateShortcut.
                lblModule.Text = "署名モジュール：" + sd.appSettings.ShomeiAppliIndex2.ToString();
                DicUty.InitComboShomeisha(sd.appSettings.ShomeiList, cmbShList, sd.appSettings.ShomeiID);
                string sDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                // GetFolderPath returns an empty string when the folder cannot be found, hence the
                // fallback.
                txDir.Text = StrUty.IsEmpty(sDir) ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) : sDir;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[ショートカット作成]：表示エラー", ex);
            }
        }

        /// <summary>
        /// 参照ボタンクリック処理
        /// </summary>
        private void btRef_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog f = new FolderBrowserDialog())
            {
                // The browser opens at the folder currently in the text box.
                f.SelectedPath = txDir.Text;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    txDir.Text = f.SelectedPath;
                }
            }
        }

        /// <summary>
        /// 作成ボタンクリック処理
        /// </summary>
        private void btCreate_Click(object sender, EventArgs e)
        {
            if (cmbShList.SelectedItem == null)
            {
                MessageBox.Show("署名者を選択して下さい");
                return;
            }
            // Directory.Exists is also false for empty or malformed text, so those cases get this
            // message too.
            if (!Directory.Exists(txDir.Text))
            {
                MessageBox.Show("作成先フォルダが見つかりません");
                return;
            }

            try
            {
                // SelectedItem is cast to Shomeisha, which relies on the combo holding Shomeisha
                // objects.
                string sFile = CreateShortcut(txDir.Text, sd.appSettings.ShomeiAppliIndex2, (Shomeisha)cmbShList.SelectedItem);
                MessageBox.Show("ショートカットを作成しました\r\n" + sFile);
            }
            catch (Exception ex)
            {
                // I/O or permission errors are logged and reported, and the form stays open for
                // another try.
                ErrorLog.Write("[ショートカット作成]：作成エラー", ex);
                MessageBox.Show("ショートカットの作成に失敗しました");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 認証トークン取得のショートカットを作成(Windows はバッチファイル、それ以外はデスクトップエントリ)
        /// </summary>
        /// <param name="sDir">作成先フォルダ</param>
        /// <param name="iType">署名モジュール種別</param>
        /// <param name="s">署名者</param>
        /// <returns>作成したファイル</returns>
        public static string CreateShortcut(string sDir, int iType, Shomeisha s)
        {
            string sExe = Application.ExecutablePath;
            // For type 2, ID "X01" and name "N" the arguments are: /token 2 "X01" "N".
            string sArgs = string.Format("/token {0} \"{1}\" \"{2}\"", iType, s.IDString(), s.ToString());
            // The file name comes from the signer name, so a signer with the same name overwrites
            // an existing file, since WriteAllText replaces it.
            string sTitle = "リモート署名認証_" + s.ToString();
            string sFile;

            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                sFile = Path.Combine(sDir, sTitle + ".desktop");
                StringBuilder sb = new StringBuilder();
                sb.Append("[Desktop Entry]\n");
                sb.Append("Type=Application\n");
                sb.Append("Name=" + sTitle + "\n");
                // The executable is started through mono, with Path setting the working folder to
                // the executable's folder.
                sb.Append("Exec=mono \"" + sExe + "\" " + sArgs + "\n");
                sb.Append("Path=" + Path.GetDirectoryName(sExe) + "\n");
                sb.Append("Terminal=false\n");
                // UTF8Encoding(false) writes no byte order mark ahead of "[Desktop Entry]".
                File.WriteAllText(sFile, sb.ToString(), new UTF8Encoding(false));
            }
            else
            {
                sFile = Path.Combine(sDir, sTitle + ".bat");
                // The empty "" is the window title for start, so the quoted executable path is not
                // taken as the title; Encoding.Default writes in the system ANSI code page rather
                // than UTF-8.
                File.WriteAllText(sFile, "@echo off\r\nstart \"\" \"" + sExe + "\" " + sArgs + "\r\n", Encoding.Default);
            }

            return sFile;
        }

        #endregion

        #region デザイナ

        private Label lblModule;
        private Label lblShomei;
        private ComboBox cmbShList;
        private Label lblDir;
        private TextBox txDir;
        private Button btRef;
        private Button btCreate;
        private Button btClose;

        /// <summary>
        /// There is no AcceptButton, so Enter does not create a file; Esc closes through btClose.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblModule = new Label();
            this.lblShomei = new Label();
            this.cmbShList = new ComboBox();
            this.lblDir = new Label();
            this.txDir = new TextBox();
            this.btRef = new Button();
            this.btCreate = new Button();
            this.btClose = new Button();
            this.SuspendLayout();
            //
            // lblModule
            //
            this.lblModule.AutoSize = true;
            this.lblModule.Location = new Point(12, 14);
            this.lblModule.Name = "lblModule";
            //
            // lblShomei / cmbShList
            //
            this.lblShomei.AutoSize = true;
            this.lblShomei.Location = new Point(12, 45);
            this.lblShomei.Text = "署名者";
            this.cmbShList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbShList.Location = new Point(90, 42);
            this.cmbShList.Size = new Size(250, 23);
            this.cmbShList.Name = "cmbShList";
            //
            // lblDir / txDir / btRef
            //
            this.lblDir.AutoSize = true;
            this.lblDir.Location = new Point(12, 77);
            this.lblDir.Text = "作成先";
            this.txDir.Location = new Point(90, 74);
            this.txDir.Size = new Size(250, 23);
            this.txDir.Name = "txDir";
            this.btRef.Location = new Point(346, 73);
            this.btRef.Size = new Size(50, 25);
            this.btRef.Text = "参照";
            this.btRef.Name = "btRef";
            this.btRef.Click += new EventHandler(this.btRef_Click);
            //
            // btCreate / btClose
            //
            this.btCreate.Location = new Point(240, 112);
            this.btCreate.Size = new Size(75, 27);
            this.btCreate.Text = "作成";
            this.btCreate.Name = "btCreate";
            this.btCreate.Click += new EventHandler(this.btCreate_Click);
            this.btClose.DialogResult = DialogResult.Cancel;
            this.btClose.Location = new Point(321, 112);
            this.btClose.Size = new Size(75, 27);
            this.btClose.Text = "閉じる";
            this.btClose.Name = "btClose";
            //
            // frmToken
            //
            this.CancelButton = this.btClose;
            this.ClientSize = new Size(408, 151);
            this.Controls.AddRange(new Control[] { this.lblModule, this.lblShomei, this.cmbShList, this.lblDir, this.txDir, this.btRef, this.btCreate, this.btClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmToken";
            this.Text = "リモート署名認証用ショートカット作成";
            this.Load += new EventHandler(this.frmToken_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
