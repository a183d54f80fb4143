/*
 * Wraps a single TextBox in a UserControl so the background can be transparent, and passes text,
 * mask character and focus through to that box.
 */
namespace Prescription
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// パスワード入力欄(背景色の透過ができるよう、テキストボックスをユーザーコントロールで包む)
    /// </summary>
    public class PassView : UserControl
    {
        private TextBox txPass = new TextBox();

        public PassView()
        {
            txPass.Dock = DockStyle.Fill;
            Controls.Add(txPass);
        }

        /// <summary>
        /// These attributes put the overridden Text back in the designer's property grid and its
        /// generated code.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return txPass.Text; }
            set { txPass.Text = value; }
        }

        public char PasswordChar
        {
            get { return txPass.PasswordChar; }
            set { txPass.PasswordChar = value; }
        }

        /// <summary>
        /// Focus given to the wrapper moves on to the inner TextBox, so typing goes straight into
        /// it.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            txPass.Focus();
        }
    }
}
