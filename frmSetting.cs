/*
 * Settings dialog that loads the stored application settings into its controls, lets the user edit
 * them across the tab pages, and writes them back only after validation passes. frmSetting_Load
 * runs ReadSetting while bInit is true. The CheckedChanged and SelectedIndexChanged handlers keep
 * dependent panels enabled or visible in step with their checkbox or combo, both during that load
 * and afterwards. On OK, InputCheck works through the tabs and stops at the first missing or
 * non-numeric entry, selecting its tab and focusing the box. Only after that does SaveSetting copy
 * every control back into sd.appSettings and call sd.Save. The folder and file pickers write the
 * chosen path straight into the matching text box, whose Tag names the item in dialog titles and
 * messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows.Forms;

namespace Prescription
{
    public partial class frmSetting : Form
    {
        /// <summary>
        /// 設定内容のカスタマイズクラスオブジェクト
        /// </summary>
        SetDoc sd = new SetDoc();
        /// <summary>
        /// True only while ReadSetting runs from frmSetting_Load, so handlers can tell values set
        /// in code from user clicks; chkKensho_CheckedChanged uses it to hold back its warning.
        /// </summary>
        private bool bInit;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public frmSetting()
        {
            // The designer leaves every dependent panel disabled, which matches an unchecked box,
            // so a stored false value needs no handler call to reach the right state.
            InitializeComponent();
        }
        /// <summary>
        /// ロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmSetting_Load(object sender, EventArgs e)
        {
            // bInit brackets ReadSetting so that handlers fired by the assignments inside it do
            // not show user-facing warnings.
            bInit = true;
            ReadSetting();
            bInit = false;
        }

        #region イベント処理

        /// <summary>
        /// OKボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btOK_Click(object sender, EventArgs e)
        {
            // InputCheck shows its own message and switches tab on failure, so a false result just
            // leaves the dialog open with nothing saved.
            if (InputCheck())
            {
                SaveSetting();
                // DialogResult is set before Close so the caller of ShowDialog receives OK.
                DialogResult = DialogResult.OK;
                // Program.xs is disposed when present and then cleared, after the settings are
                // saved.
                Program.xs?.Dispose();
                Program.xs = null;
                Close();
            }
        }
        /// <summary>
        /// Cancelボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // btCancel has DialogResult.Cancel in the designer, so the caller sees Cancel and
            // SaveSetting never runs on this path.
            Close();
        }
        /// <summary>
        /// 顔認証チェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkFace_CheckedChanged(object sender, EventArgs e)
        {
            // The face-recognition folder and the drug-history group follow the same box;
            // InputCheck likewise requires txFace and txYakurekiPDF only while it is checked.
            pnlFace.Enabled = chkFace.Checked;
            groupBox6.Enabled = chkFace.Checked;
        }
        /// <summary>
        /// 印刷チェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPrint_CheckedChanged(object sender, EventArgs e)
        {
            // pnlPrinter starts both disabled and hidden in the designer; only Enabled is toggled
            // here, Visible stays false.
            pnlPrinter.Enabled = chkPrint.Checked;
        }
        /// <summary>
        /// SSLチェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkSSL_CheckedChanged(object sender, EventArgs e)
        {
            // InputCheck requires the certificate file and passphrase only when both ORCA and SSL
            // are checked.
            pnlSSL.Enabled = chkSSL.Checked;
        }
        /// <summary>
        /// 監視間隔チェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkInterval_CheckedChanged(object sender, EventArgs e)
        {
            // The seconds field accepts 1 to 600, default 60, and is editable only when interval
            // monitoring is chosen.
            pnlInterval.Enabled = chkInterval.Checked;
        }
        /// <summary>
        /// バックアップチェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBackup_CheckedChanged(object sender, EventArgs e)
        {
            pnlBackup.Enabled = chkBackup.Checked;
            // pnlDelback sits inside pnlBackup; its own Enabled is set as well, so it matches the
            // checkbox whenever pnlBackup is re-enabled.
            pnlDelback.Enabled = chkBackup.Checked;
        }
        /// <summary>
        /// 署名用PIN一時保存チェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPIN_CheckedChanged(object sender, EventArgs e)
        {
            // The hold time accepts 1 to 24 hours, default 8.
            pnlValid.Enabled = chkPIN.Checked;
        }
        /// <summary>
        /// 処方箋CSVフォルダで参照ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCSV_Click(object sender, EventArgs e)
        {
            // Each browse button passes its own text box, and SelectFolder reads that box's Tag
            // for the dialog title and its text for the start folder.
            SelectFolder(txCSV);
        }
        /// <summary>
        /// 顔認証フォルダで参照ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btFace_Click(object sender, EventArgs e)
        {
            SelectFolder(txFace);
        }
        /// <summary>
        /// リクエストフォルダで参照ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btReq_Click(object sender, EventArgs e)
        {
            SelectFolder(txReq);
        }
        /// <summary>
        /// レスポンスフォルダで参照ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btRes_Click(object sender, EventArgs e)
        {
            SelectFolder(txRes);
        }
        /// <summary>
        /// サーバ証明書ファイル参照ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSSLFile_Click(object sender, EventArgs e)
        {
            // The filter pairs a display name with the patterns, so the dialog offers .p12 and
            // .pfx first and all files second.
            SelectFile(txPKCS12, "証明書ファイル(PKCS#12)|*.p12;*.pfx");
        }
        /// <summary>
        /// 薬歴PDF保管フォルダで参照ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btYakurekiPDF_Click(object sender, EventArgs e)
        {
            SelectFolder(txYakurekiPDF);
        }
        /// <summary>
        /// 処方箋PDFフォルダで参照ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btHikaePDF_Click(object sender, EventArgs e)
        {
            SelectFolder(txHikaePDF);
        }
        /// <summary>
        /// バックアップフォルダ参照ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btBackup_Click(object sender, EventArgs e)
        {
            SelectFolder(txBackup);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 印刷キュー名取得
        /// </summary>
        private void GetPrinterList()
        {
            // Clearing first makes a repeat call replace the list rather than append to it.
            cmbPrinter.Items.Clear();
            // A PrintServer built with no arguments is the local print server, and each of its
            // queues adds one FullName entry.
            PrintServer ps = new PrintServer();
            foreach (PrintQueue queue in ps.GetPrintQueues())
            {
                cmbPrinter.Items.Add(queue.FullName);
            }


        }
        /// <summary>
        /// 設定内容読込
        /// </summary>
        private void ReadSetting()
        {
            // Every control below is filled from sd.appSettings after sd.ReLoad; assigning Checked
            // fires the matching handler whenever the value changes, so dependent panels follow
            // the stored flags.
            sd.ReLoad();
            chkFace.Checked = sd.appSettings.UseFace;

            txCSV.Text = sd.appSettings.CSVDir;
            txFace.Text = sd.appSettings.FaceDir;
            txReq.Text = sd.appSettings.ReqDir;
            txRes.Text = sd.appSettings.ResDir;

            chkORCA.Checked = sd.appSettings.UseORCA;
            txServer.Text = sd.appSettings.Host;
            txPort.Text = sd.appSettings.Port;
            txUser.Text = sd.appSettings.User;
            txAPIkey.Text = sd.appSettings.Pass;

            chkSSL.Checked = sd.appSettings.UseSSL;
            txPKCS12.Text = sd.appSettings.SSLFile;
            txPassPhrase.Text = sd.appSettings.SSLPass;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum:
            // 5–600 here, numValid 1–24, numDelback 3–600, numInterval 1–600, numMonth 1–36.
            numTimeout.Value = sd.appSettings.TimeOutCount;
            txHospCode.Text = sd.appSettings.HospCode;
            chkDouitsu.Checked = sd.appSettings.ChkDouitsu;
            txYakurekiPDF.Text = sd.appSettings.YakurekiPDFDir;
            chkYakureki.Checked = sd.appSettings.ChkYakureki;
            chkHanyo.Checked = sd.appSettings.ChkHanyo;
            chkChofuku.Checked = sd.appSettings.ChkChofuku;
            chkTouroku.Checked = sd.appSettings.ChkTouroku;
            txHikaePDF.Text = sd.appSettings.HikaePDFDir;
            chkHikae.Checked = sd.appSettings.AutoHikae;
            chkPrint.Checked = sd.appSettings.AutoPrint;
            // Setting the index runs cmbShomeiModule_SelectedIndexChanged, which may disable and
            // uncheck chkKensho and chkPIN; their stored states are assigned afterwards, so that
            // unchecking does not overwrite them.
            cmbShomeiModule.SelectedIndex = sd.appSettings.ShomeiAppliIndex2;
            DicUty.InitComboShomeisha(sd.appSettings.ShomeiList, cmbShList, sd.appSettings.ShomeiID);
            chkKensho.Checked = sd.appSettings.ChkKensho;
            chkPIN.Checked = sd.appSettings.ChkPIN;
            numValid.Value = sd.appSettings.PinCash;
            // Ports are held as numbers and shown as text; SaveSetting parses them back.
            txAdapterPort.Text = sd.appSettings.AdapterPort.ToString();
            txServicePort.Text = sd.appSettings.ServicePort.ToString();
            chkBackup.Checked = sd.appSettings.ChkBackup;
            txBackup.Text = sd.appSettings.BackupDir;
            numDelback.Value = sd.appSettings.DelBackup;
            chkCreate.Checked = sd.appSettings.ChkCreate;
            chkInterval.Checked = sd.appSettings.ChkInterval;
            numInterval.Value = sd.appSettings.Interval;
            chkAutoStart.Checked = sd.appSettings.AutoStart;
            // Only rdEncode2 is assigned. When it ends up false, rdEncode1 keeps its designer
            // Checked state, because the two share panel2 and are mutually exclusive there.
            rdEncode2.Checked = sd.appSettings.SJIS;
            chkBalloon.Checked = sd.appSettings.ChkBalloon;
            chkMsgbox.Checked = sd.appSettings.ChkMsgbox;
            chkTrace.Checked = sd.appSettings.ChkTrace;
            txFileIdent.Text = sd.appSettings.FileIdent;
            numMonth.Value = sd.appSettings.Month;
            chkSaveCheck.Checked = sd.appSettings.SaveCheck;
            chkSaveShohou.Checked = sd.appSettings.SaveShohou;
            chkSaveShikaku.Checked = sd.appSettings.SaveShikaku;
            chkSaveChozai.Checked = sd.appSettings.SaveChozai;
            chkSayuu.Checked = sd.appSettings.ChkSayuu;
            chkAutoOpen.Checked = sd.appSettings.ChkAutoOpen;

        }
        /// <summary>
        /// 設定内容保存
        /// </summary>
        /// <returns></returns>
        private void SaveSetting()
        {
            // 署名モジュールが変更された場合はログアウトする
            if (sd.appSettings.UseTokenLogout
                && sd.appSettings.ShomeiAppliIndex2 != cmbShomeiModule.SelectedIndex)
            {
                // The stored index is compared before ShomeiAppliIndex2 is overwritten below, so
                // this must run first. Building an XmlSign for the stored ShomeiID and disposing
                // it at once is the whole action.
                using (XmlSign xs = new XmlSign(sd.appSettings.ShomeiID))
                {
                }
            }

            #region 設定値保存

            sd.appSettings.UseFace = chkFace.Checked;

            sd.appSettings.CSVDir = txCSV.Text;
            sd.appSettings.FaceDir = txFace.Text;
            sd.appSettings.ReqDir = txReq.Text;
            sd.appSettings.ResDir = txRes.Text;

            sd.appSettings.UseORCA = chkORCA.Checked;
            sd.appSettings.Host = txServer.Text;
            sd.appSettings.Port = txPort.Text;
            sd.appSettings.User = txUser.Text;
            sd.appSettings.Pass = txAPIkey.Text;

            sd.appSettings.UseSSL = chkSSL.Checked;
            sd.appSettings.SSLFile = txPKCS12.Text;
            sd.appSettings.SSLPass = txPassPhrase.Text;

            sd.appSettings.TimeOutCount = numTimeout.Value;
            sd.appSettings.HospCode = txHospCode.Text;
            sd.appSettings.ChkDouitsu = chkDouitsu.Checked;

            sd.appSettings.YakurekiPDFDir = txYakurekiPDF.Text;
            sd.appSettings.ChkYakureki = chkYakureki.Checked;

            sd.appSettings.ChkHanyo = chkHanyo.Checked;

            sd.appSettings.ChkChofuku = chkChofuku.Checked;
            sd.appSettings.ChkTouroku = chkTouroku.Checked;

            sd.appSettings.HikaePDFDir = txHikaePDF.Text;
            sd.appSettings.AutoHikae = chkHikae.Checked;
            sd.appSettings.AutoPrint = chkPrint.Checked;

            sd.appSettings.ChkKensho = chkKensho.Checked;
            sd.appSettings.ShomeiAppliIndex2 = cmbShomeiModule.SelectedIndex;
            sd.appSettings.ChkPIN = chkPIN.Checked;
            sd.appSettings.PinCash = numValid.Value;

            // With no signer items or no selection, both ID and name are cleared; otherwise the
            // selected Shomeisha supplies the ID through IDString() and the name through
            // ToString(), the text the combo shows.
            if (cmbShList.Items.Count > 0 && cmbShList.SelectedIndex >= 0)
            {
                sd.appSettings.ShomeiID = ((Shomeisha)cmbShList.SelectedItem).IDString();
                sd.appSettings.ShomeiName = ((Shomeisha)cmbShList.SelectedItem).ToString();
            }
            else
            {
                sd.appSettings.ShomeiID = "";
                sd.appSettings.ShomeiName = "";
            }

            // InputCheck checks the ports only while pnlIO is visible; text that is not a number
            // (left from a module whose panel is now hidden) keeps the saved port.
            if (int.TryParse(txAdapterPort.Text, out int iAdapterPort))
            {
                // A port is only replaced when the box parses as an int.
                sd.appSettings.AdapterPort = iAdapterPort;
            }
            if (int.TryParse(txServicePort.Text, out int iServicePort))
            {
                sd.appSettings.ServicePort = iServicePort;
            }

            sd.appSettings.ChkBackup = chkBackup.Checked;
            sd.appSettings.BackupDir = txBackup.Text;
            sd.appSettings.DelBackup = numDelback.Value;

            sd.appSettings.ChkCreate = chkCreate.Checked;
            sd.appSettings.ChkInterval = chkInterval.Checked;
            sd.appSettings.Interval = numInterval.Value;
            sd.appSettings.AutoStart = chkAutoStart.Checked;
            sd.appSettings.SJIS = rdEncode2.Checked;

            sd.appSettings.ChkBalloon = chkBalloon.Checked;
            sd.appSettings.ChkMsgbox = chkMsgbox.Checked;
            sd.appSettings.ChkTrace = chkTrace.Checked;

            sd.appSettings.FileIdent = txFileIdent.Text;
            sd.appSettings.Month = numMonth.Value;
            sd.appSettings.SaveCheck = chkSaveCheck.Checked;
            sd.appSettings.SaveShohou = chkSaveShohou.Checked;
            sd.appSettings.SaveShikaku = chkSaveShikaku.Checked;
            sd.appSettings.SaveChozai = chkSaveChozai.Checked;
            sd.appSettings.ChkSayuu = chkSayuu.Checked;
            sd.appSettings.ChkAutoOpen = chkAutoOpen.Checked;

            #endregion

            // sd.Save runs once, after every field above has been copied.
            sd.Save();

        }
        /// <summary>
        /// 入力内容チェック
        /// </summary>
        /// <returns></returns>
        private bool InputCheck()
        {
            // フォルダ設定タブのテキスト入力チェック
            if (!TextCheck(txCSV, 0)
                || !TextCheck(txFace, 0, chkFace.Checked)
                || !TextCheck(txReq, 0, true)
                || !TextCheck(txRes, 0, true))
            {
                // The || chain stops at the first failing box, so only one message appears and
                // focus lands there; txCSV, txReq and txRes are always required, txFace only with
                // face recognition on.
                return false;
            }
            // ORCA連携設定タブのテキスト入力チェック
            if (!TextCheck(txServer, 1, chkORCA.Checked)
                || !TextCheck(txPort, 1, chkORCA.Checked)
                || !TextCheck(txUser, 1, chkORCA.Checked)
                || !TextCheck(txAPIkey, 1, chkORCA.Checked))
            {
                // Server, port, user and API key become required together when ORCA is checked;
                // txAPIkey is a PassView, so the PassView overload of TextCheck handles it.
                return false;
            }
            if (!TextCheck(txPKCS12, 1, (chkORCA.Checked && chkSSL.Checked))
                || !TextCheck(txPassPhrase, 1, (chkORCA.Checked && chkSSL.Checked)))
            {
                return false;
            }
            // リクエスト関連設定
            if (!TextCheck(txHospCode, 2, true))
            {
                return false;
            }
            // txHikaePDF below has no flag, so it is always required.
            if (!TextCheck(txYakurekiPDF, 2, chkFace.Checked)) // 顔認証を使用する場合のみ入力必須
            {
                return false;
            }
            // レスポンス関連設定
            if (!TextCheck(txHikaePDF, 3))
            {
                return false;
            }

            // XML署名設定
            if (pnlShomei.Enabled)
            {
                // pnlShomei is enabled only for the module indices whose case sets it true. The
                // count is read from sd, which btShEdit_Click reloads after the list is edited.
                if (sd.appSettings.ShomeiList.Count == 0)
                {
                    MessageBox.Show("署名者IDを登録して下さい");
                    return false;
                }
            }
            // Ports are checked only while pnlIO is visible; an empty box gets TextCheck's "please
            // set" message before IntCheck can report it as non-numeric.
            if (!TextCheck(txAdapterPort, 4, pnlIO.Visible))
            {
                return false;
            }
            if (!IntCheck(txAdapterPort, 4, pnlIO.Visible))
            {
                return false;
            }
            if (!TextCheck(txServicePort, 4, pnlIO.Visible))
            {
                return false;
            }
            if (!IntCheck(txServicePort, 4, pnlIO.Visible))
            {
                return false;
            }
            // バックアップ
            if (!TextCheck(txBackup, 5, chkBackup.Checked))
            {
                return false;
            }
            // その他
            if (!chkCreate.Checked && !chkInterval.Checked)
            {
                tabControl1.SelectedIndex = 5;
                // At least one monitoring method, on file creation or at an interval, must be
                // chosen.
                RevMsgBox.Show("フォルダ監視方法を少なくとも１つは選択してください", "その他設定",
                                10, "btOK",
                                MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
            // テスト用
            if (StrUty.NotEmpty(txFileIdent.Text) && txFileIdent.Text.Length < 12)
            {
                // An empty identifier passes; a non-empty one must be at least 12 characters, and
                // MaxLength 20 caps it, so 11 characters fail and 12 to 20 pass.
                tabControl1.SelectedIndex = 6;
                RevMsgBox.Show("テスト用ファイル識別子は12桁～20桁で指定して下さい", "テスト用",
                                10, "btOK",
                                MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }
        /// <summary>
        /// TextBox入力チェック
        /// </summary>
        /// <param name="tx"></param>
        /// <param name="bFlg"></param>
        /// <returns></returns>
        private bool TextCheck(TextBox tx, int iTabIndex, bool bFlg = true)
        {
            // Trim makes whitespace-only text count as empty, and bFlg false skips the check,
            // which is how optional fields are expressed. Every box passed in has a Tag set in the
            // designer, which supplies the item name in the message.
            if (bFlg
                && string.IsNullOrEmpty(tx.Text.Trim()))
            {
                tabControl1.SelectedIndex = iTabIndex;
                // GetControl(iTabIndex) is the tab page at that position, so the message caption
                // is that tab's title.
                tx.Select();
                // GetControl(iTabIndex) is the tab page at that position, and its Text becomes the
                // message caption.
                RevMsgBox.Show(tx.Tag.ToString() + "を設定してください", tabControl1.GetControl(iTabIndex).Text,
                                10, "btOK",
                                MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }
        /// <summary>
        /// パスワードボックスのテキスト入力チェック
        /// </summary>
        /// <param name="pv"></param>
        /// <param name="iTabIndex"></param>
        /// <param name="bFlg"></param>
        /// <returns></returns>
        private bool TextCheck(PassView pv, int iTabIndex, bool bFlg = true)
        {
            // Same rule as the TextBox overload, for the PassView fields txAPIkey and
            // txPassPhrase.
            if (bFlg
                && string.IsNullOrEmpty(pv.Text.Trim()))
            {
                tabControl1.SelectedIndex = iTabIndex;
                pv.Select();
                RevMsgBox.Show(pv.Tag.ToString() + "を設定してください", tabControl1.GetControl(iTabIndex).Text,
                                10, "btOK",
                                MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 数値入力チェック
        /// </summary>
        /// <param name="tx"></param>
        /// <param name="bFlg"></param>
        /// <returns></returns>
        private bool IntCheck(TextBox tx, int iTabIndex, bool bFlg = true)
        {
            if (bFlg)
            {
                int iTmp;
                // Any text int.TryParse accepts passes after Trim, e.g. "8080" or " 443 "; "80a"
                // fails and selects the tab and box.
                if (!int.TryParse(tx.Text.Trim(), out iTmp))
                {
                    tabControl1.SelectedIndex = iTabIndex;
                    tx.Select();
                    RevMsgBox.Show(tx.Tag.ToString() + "は数値を入力してください", tabControl1.GetControl(iTabIndex).Text,
                                    10, "btOK",
                                    MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// フォルダ名取得処理
        /// </summary>
        /// <param name="tx"></param>
        private void SelectFolder(TextBox tx)
        {
            try
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.Description = tx.Tag.ToString() + "を選択";
                    try
                    {
                        // Directory.Exists returns false for empty or invalid text instead of
                        // throwing, so a blank box starts the browser at C:\.
                        if (Directory.Exists(tx.Text))
                        {
                            dlg.SelectedPath = tx.Text;
                        }
                        else
                        {
                            dlg.SelectedPath = @"C:\";
                        }
                    }
                    catch
                    {
                    }
                    dlg.ShowNewFolderButton = true;
                    // Cancel leaves the text box unchanged, and the outer catch swallows any
                    // exception from the dialog, which also leaves it unchanged.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        tx.Text = dlg.SelectedPath;
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// ファイル名取得処理
        /// </summary>
        /// <param name="tx"></param>
        private void SelectFile(TextBox tx, string sExt = "")
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = tx.Tag.ToString() + "を選択";
                    try
                    {
                        // If Path.GetDirectoryName throws on a malformed path, the inner catch
                        // leaves InitialDirectory unset and the dialog still opens.
                        if (Directory.Exists(Path.GetDirectoryName(tx.Text)))
                        {
                            dlg.InitialDirectory = Path.GetDirectoryName(tx.Text);
                        }
                        else
                        {
                            dlg.InitialDirectory = @"C:\";
                        }
                    }
                    catch
                    {
                    }
                    dlg.Filter = "全てのファイル|*.*";
                    if (!string.IsNullOrEmpty(sExt))
                    {
                        // With sExt given, the result has the form "name|*.p12;*.pfx|全てのファイル|*.*";
                        // without it, only all files is offered.
                        dlg.Filter = sExt + "|" + dlg.Filter;
                    }
                    // FilterIndex is 1-based, so the first filter, sExt when given, is
                    // preselected.
                    dlg.FilterIndex = 1;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        tx.Text = dlg.FileName;
                    }
                }
            }
            catch
            { }
        }
        #endregion
        /// <summary>
        /// ORCA連携状態切替
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkORCA_CheckedChanged(object sender, EventArgs e)
        {
            // panel1 holds every ORCA connection field, including pnlSSL, so unchecking disables
            // them all while chkSSL keeps its own state.
            panel1.Enabled = chkORCA.Checked;
        }
        /// <summary>
        /// 署名モジュールチェックIndex変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbShomeiModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each case decides whether chkKensho and chkPIN can be used, whether the signer list
            // in pnlShomei can be edited, and whether the port panel pnlIO is shown.
            switch (cmbShomeiModule.SelectedIndex)
            {
                case (int)SignComp.HPKI: //IOD H
                    chkKensho.Enabled = true;
                    chkPIN.Enabled = true;
                    pnlShomei.Enabled = false;
                    pnlIO.Visible = false;
                    break;
                case (int)RemoteComp.FP_MYSECURE2: //IOD R
                case (int)RemoteComp.FP_DESKTOP:
                case (int)RemoteComp.FP_MOBILE:
                case (int)RemoteComp.MD_MEDIS:
                    chkKensho.Enabled = false;
                    chkPIN.Enabled = false;
                    pnlShomei.Enabled = true;
                    pnlIO.Visible = true;
                    break;
                // Literal indices 5 to 8 are positions in the designer's item list, the four MDSOL
                // entries from local HPKI card through My Number card.
                case 5: //MDS H
                    chkKensho.Enabled = false;
                    chkPIN.Enabled = false;
                    pnlShomei.Enabled = false;
                    pnlIO.Visible = false;
                    break;
                case 6: //MDS M
                case 7: //MDS R
                case 8:
                    chkKensho.Enabled = false;
                    chkPIN.Enabled = false;
                    pnlShomei.Enabled = true;
                    pnlIO.Visible = false;
                    break;
                case (int)SignComp.MS: //MDI
                    chkKensho.Enabled = false;
                    chkPIN.Enabled = true;
                    pnlShomei.Enabled = false;
                    pnlIO.Visible = false;
                    break;
                // Any index no case matches, including -1 with no selection, disables every
                // optional control.
                default:
                    chkKensho.Enabled = false;
                    chkPIN.Enabled = false;
                    pnlShomei.Enabled = false;
                    pnlIO.Visible = false;
                    break;
            }
            // Disabled options are also unchecked, so a module change clears settings that module
            // cannot use before SaveSetting reads them.
            if (!chkKensho.Enabled)
            {
                chkKensho.Checked = false;
            }
            if (!chkPIN.Enabled)
            {
                chkPIN.Checked = false;
            }
        }
        /// <summary>
        /// 署名検証チェックした際の警告処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkKensho_CheckedChanged(object sender, EventArgs e)
        {
            // bInit holds back the warning while ReadSetting restores a stored checked state.
            if (!bInit)
            {
                if (chkKensho.Checked && cmbShomeiModule.SelectedIndex == (int)SignComp.MS)
                {
                    MessageBox.Show("署名モジュールの最新バージョンで動作未検証のため、\r\nバージョンに依ってはエラーが発生する可能性がございます");
                }
            }
        }
        /// <summary>
        /// 署名者IDリスト編集ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btShEdit_Click(object sender, EventArgs e)
        {
            // On OK, sd is reloaded and cmbShList rebuilt, so both the combo and InputCheck's
            // signer count see the edited list.
            using (frmShomeiID f = new frmShomeiID())
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    sd.ReLoad();
                    DicUty.InitComboShomeisha(sd.appSettings.ShomeiList, cmbShList, sd.appSettings.ShomeiID);
                }
            }
        }

        /// <summary>
        /// Opens frmToken modally; its result is ignored and nothing on this form changes.
        /// </summary>
        private void btShortCut_Click(object sender, EventArgs e)
        {
            using (frmToken f = new frmToken())
            {
                f.ShowDialog();
            }
        }
    }
}
