/*
 * Runs frmMain and frmSetting in-process: the main form watches the CSV and response folders while
 * the test pumps the message loop and polls the error state and a form timer. The settings form is
 * driven through its controls and checked by reloading the saved settings.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>メイン画面のフォルダ監視と設定画面</summary>
    public class WindowTests
    {
        /// <summary>連携開始：読めない処方箋CSVは消さずに残し、登録結果はChkTourokuの設定で自動表示する</summary>
        [Fact]
        public void WatchKeepsUnreadCsvAndOpensRegistrationResult()
        {
            string sWork = Helpers.Work("watch");
            foreach (string d in new[] { "csv", "res" }) Directory.CreateDirectory(Path.Combine(sWork, d));
            Helpers.NewSetting(s => { s.CSVDir = Path.Combine(sWork, "csv"); s.ResDir = Path.Combine(sWork, "res"); s.ReqDir = sWork; s.AutoStart = true; s.ChkChofuku = false; });
            Program.SyoTable.Clear();
            ErrCode.Init();
            string sOpened = null;
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
            using (frmMain f = new frmMain())
            {
                // 自動表示された登録結果(モーダル)を閉じる
                t.Tick += (o, e) =>
                {
                    frmResult r = Application.OpenForms.OfType<frmResult>().FirstOrDefault();
                    if (r != null) { sOpened = r.sr.PrescriptionId; r.Close(); }
                };
                t.Start();

                // 書込み途中(患者・薬品のレコードがまだない)のCSV
                string sCsv = Path.Combine(sWork, "csv", "rx.csv");
                // Only the first three lines are written, leaving a CSV that cannot be read as a
                // prescription.
                File.WriteAllLines(sCsv, File.ReadAllLines(Helpers.Data("a.csv")).Take(3));
                // Waits up to 50 rounds of 100 ms, pumping messages with DoEvents so watcher and
                // timer work can run, and stops early once an error is set.
                for (int i = 0; i < 50 && ErrCode.IsNoErr(); i++) { Application.DoEvents(); Thread.Sleep(100); }
                Assert.Equal(ErrCode.SYOHOUCSV_ERR, Program.exeRtn);
                Assert.True(File.Exists(sCsv));

                File.WriteAllText(Path.Combine(sWork, "res", "EPSsiPIR01res_W1.xml"), "<XmlMsg><MessageHeader><ProcessExecutionTime>20261213091530</ProcessExecutionTime><ArbitraryFileIdentifier>W1</ArbitraryFileIdentifier></MessageHeader>"
                    + "<MessageBody><ProcessingResultStatus>1</ProcessingResultStatus><PrescriptionId>11112222333344445555</PrescriptionId><PatientId>P001</PatientId><Name>処方　花子</Name></MessageBody></XmlMsg>");
                for (int i = 0; i < 50 && sOpened == null; i++) { Application.DoEvents(); Thread.Sleep(100); }
                Assert.Equal("11112222333344445555", sOpened);
                // Watching is stopped before the form is disposed; the shared table and error
                // state are reset afterwards.
                f.EndWatcher();
            }
            Program.SyoTable.Clear();
            ErrCode.Init();
        }

        /// <summary>設定画面：SSLの参照ボタンが枠内に見え、ポート欄を隠すモジュールに戻せば数字でないポートは保存しない</summary>
        [Fact]
        public void SettingShowsSslBrowseAndSavesWithHiddenPortText()
        {
            string sWork = Helpers.Work("setting");
            Helpers.NewSetting(s => { s.CSVDir = sWork; s.ReqDir = sWork; s.ResDir = sWork; s.HospCode = "1312345678"; s.HikaePDFDir = sWork; s.ShomeiAppliIndex2 = (int)SignComp.HPKI; });
            using (frmSetting f = new frmSetting())
            {
                f.Show();
                Control Find(string s) => f.Controls.Find(s, true)[0];
                // Bounds is relative to the button's parent and is tested against a rectangle of
                // the panel's size at the origin.
                Assert.True(new Rectangle(Point.Empty, Find("pnlSSL").Size).Contains(Find("btSSLFile").Bounds));

                ComboBox cmb = (ComboBox)Find("cmbShomeiModule");
                // The combo box index is set straight from the module enum; with the remote module
                // selected the port text can be set.
                cmb.SelectedIndex = (int)RemoteComp.FP_MYSECURE2;
                Find("txAdapterPort").Text = "abc";
                cmb.SelectedIndex = (int)SignComp.HPKI;
                ((Button)Find("btOK")).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
            SetDoc sd = new SetDoc();
            // The non-numeric port was discarded, so the saved port keeps its value of 3000.
            Assert.Equal(3000, sd.appSettings.AdapterPort);
            Assert.Equal((int)SignComp.HPKI, sd.appSettings.ShomeiAppliIndex2);
        }
    }
}
