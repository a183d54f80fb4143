namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmSearch2 : Form
    {

        public frmSearch2()
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
