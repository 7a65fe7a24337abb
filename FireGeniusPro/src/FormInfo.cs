using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Read-only information on a sounder file system, opened from FormArchivio's info icon,
    /// which fills txtModels and txtDescrption before ShowDialog.
    /// </summary>
    public partial class FormInfo : Form
    {
        private globaldatatype _DatiGlobali;

        public FormInfo(globaldatatype DatiGlobali)
        {
            InitializeComponent();

            _DatiGlobali = DatiGlobali;
            btnOk.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 117, true);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
