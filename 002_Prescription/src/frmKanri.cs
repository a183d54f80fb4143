namespace Prescription
{
    using System;
    using System.Windows.Forms;

    public partial class frmKanri : Form
    {

        public frmKanri()
        {
            throw new NotImplementedException("issue 4");
        }
    }
}
