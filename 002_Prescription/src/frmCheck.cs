namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmCheck : Form
    {
        public ChofukuCheck cfc;
        public frmCheck()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
