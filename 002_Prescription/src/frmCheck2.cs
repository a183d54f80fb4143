namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmCheck2 : Form
    {
        public ChofukuCheck cfc;
        public frmCheck2()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
