using System;
using System.Drawing;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Editor dell'intestazione delle stampe: logo e cinque righe. Il chiamante (tsStampa_Click)
    /// riempie i campi, mostra la form e ne rilegge i valori; il salvataggio lo fa lui con
    /// Database.SaveReportInt.
    /// </summary>
    public partial class FormIntReport : Form
    {
        public FormIntReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carica da file l'immagine del logo.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Immagini|*.bmp;*.jpg;*.jpeg;*.gif;*.png|*.*|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
                pictureBox2.Image = Image.FromFile(ofd.FileName);
        }
    }
}
