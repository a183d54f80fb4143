/*
 * Modal PIN prompt whose masked entry is read through Pin after closing; OK and Cancel set the
 * DialogResult, and Enter and Esc trigger them through AcceptButton and CancelButton.
 */
namespace Prescription
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 署名時のPIN入力(キャンセル時は DialogResult.Cancel)
    /// </summary>
    public partial class frmPin : Form
    {
        public frmPin()
        {
            InitializeComponent();
        }

        /// <summary>入力されたPIN</summary>
        public string Pin { get { return txPin.Text; } }

        #region デザイナ

        private Label lblPin;
        private TextBox txPin;
        private Button btOK;
        private Button btCancel;

        private void InitializeComponent()
        {
            this.lblPin = new Label();
            this.txPin = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            //
            // lblPin / txPin
            //
            this.lblPin.AutoSize = true;
            this.lblPin.Location = new Point(12, 15);
            this.lblPin.Text = "HPKIカードのPINを入力して下さい";
            this.txPin.Location = new Point(12, 38);
            this.txPin.Size = new Size(230, 23);
            this.txPin.PasswordChar = '*';
            this.txPin.Name = "txPin";
            //
            // btOK / btCancel
            //
            this.btOK.DialogResult = DialogResult.OK;
            this.btOK.Location = new Point(86, 74);
            this.btOK.Size = new Size(75, 27);
            this.btOK.Text = "OK";
            this.btOK.Name = "btOK";
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(167, 74);
            this.btCancel.Size = new Size(75, 27);
            this.btCancel.Text = "キャンセル";
            this.btCancel.Name = "btCancel";
            //
            // frmPin
            //
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(254, 113);
            this.Controls.AddRange(new Control[] { this.lblPin, this.txPin, this.btOK, this.btCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Name = "frmPin";
            this.Text = "PIN入力";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
