namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmResult : Form
    {
        public ShohouResult sr;
        public frmResult()
        {
            throw new NotImplementedException("issue 4");
        }
    }
}
