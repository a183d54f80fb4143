namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmChozai : Form
    {

        public frmChozai()
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
