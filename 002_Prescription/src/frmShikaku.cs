namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmShikaku : Form
    {
        public Shikaku sk;
        public frmShikaku()
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
