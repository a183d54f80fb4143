namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmToken : Form
    {

        public frmToken()
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
