namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmShomeiID : Form
    {

        public frmShomeiID()
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
