using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// One dialog, three uses chosen by Modo:
    /// 0 = serial port of the WELLAVEX2000 (written to LanCluster[0].CanaleNodo[1].IPAddress, the
    ///     field FormMain then copies into NumPorta); "Ricerca" scans every port through
    ///     FormMain.CheckWELLAVEX2000 with pbSeriali/lblSeriali as its progress;
    /// 1 = wait of tempoStab seconds while the panel settles after a wake-up;
    /// 2 = language file (Language\*.str) returned in FileLingua.
    /// </summary>
    public partial class FormSeriali : Form
    {
        private DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
        private FormMain _Main;
        private globaldatatype _DatiGlobali;

        public int Modo = 0;
        /// <summary>
        /// Seconds to wait in Modo 1, set by the caller before ShowDialog.
        /// </summary>
        public int tempoStab = 0;
        /// <summary>
        /// Starts as the current language, so a cancelled choice changes nothing.
        /// </summary>
        public string FileLingua = "";

        public FormSeriali(ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, int modo, FormMain Main)
        {
            InitializeComponent();

            _Ram_Globale = Ram_Globale;
            _Main = Main;
            _DatiGlobali = _Main._DatiGlobali;
            Modo = modo;
            FileLingua = _Main.FileLingua;

            btnOk.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 117, true);
            btnAnnulla.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 118, true);
        }

        /// <summary>
        /// The .str files of the Language folder beside the program (the folder CaricaFileLingua
        /// reads; the program's base directory, as for PathDataDB).
        /// </summary>
        public static string[] ElencoLingue()
        {
            string cartella = AppDomain.CurrentDomain.BaseDirectory + "\\Language";
            if (!Directory.Exists(cartella)) return new string[0];
            string[] files = Directory.GetFiles(cartella, "*.str");
            for (int i = 0; i < files.Length; i++)
                files[i] = Path.GetFileName(files[i]);
            Array.Sort(files);
            return files;
        }

        private void FormSeriali_Load(object sender, EventArgs e)
        {
            switch (Modo)
            {
                case 0:
                    this.Text = "Porte Seriali";
                    lblTitolo.Text = "Porta seriale WELLAVEX2000:";
                    cmbScelta.Items.AddRange(SerialPort.GetPortNames());
                    cmbScelta.Text = _Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress;
                    if (cmbScelta.SelectedIndex < 0 && cmbScelta.Items.Count > 0) cmbScelta.SelectedIndex = 0;
                    btnCerca.Visible = true;
                    break;
                case 1:
                    this.Text = "Attendere";
                    lblTitolo.Text = "Stabilizzazione della centrale in corso...";
                    cmbScelta.Visible = false;
                    btnOk.Visible = false;
                    btnAnnulla.Visible = false;
                    this.ControlBox = false;
                    pbSeriali.Maximum = Math.Max(tempoStab, 1);
                    pbSeriali.Value = 0;
                    lblSeriali.Text = tempoStab + " s";
                    timerAttesa.Start();
                    break;
                case 2:
                    this.Text = "Imposta Lingua";
                    lblTitolo.Text = "Lingua:";
                    cmbScelta.DropDownStyle = ComboBoxStyle.DropDownList;
                    cmbScelta.Items.AddRange(ElencoLingue());
                    cmbScelta.SelectedItem = FileLingua;
                    pbSeriali.Visible = false;
                    lblSeriali.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Modo 1: one step a second; the dialog closes by itself when the time is over.
        /// </summary>
        private void timerAttesa_Tick(object sender, EventArgs e)
        {
            tempoStab--;
            if (tempoStab <= 0)
            {
                timerAttesa.Stop();
                Close();
                return;
            }
            pbSeriali.Value = Math.Min(pbSeriali.Value + 1, pbSeriali.Maximum);
            lblSeriali.Text = tempoStab + " s";
        }

        /// <summary>
        /// Modo 0: scans every port; CheckWELLAVEX2000 leaves the port that answered in
        /// CanaleNodo[1].IPAddress, which is then selected.
        /// </summary>
        private void btnCerca_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            btnCerca.Enabled = false;
            pbSeriali.Value = 0;
            pbSeriali.Maximum = Math.Max(SerialPort.GetPortNames().Length, 1);
            _Ram_Globale.LanCluster[0].Nodo[1].Panel.Label = "";
            _Main.CheckWELLAVEX2000("", 1, ref pbSeriali, ref lblSeriali);
            if (_Ram_Globale.LanCluster[0].Nodo[1].Panel.Label.Contains("WELLAVEX2000"))
            {
                cmbScelta.Text = _Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress;
                lblSeriali.Text = "WELLAVEX2000: " + cmbScelta.Text;
            }
            btnCerca.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (Modo == 0)
                _Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress = cmbScelta.Text;
            else if (Modo == 2 && cmbScelta.SelectedItem != null)
                FileLingua = cmbScelta.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
