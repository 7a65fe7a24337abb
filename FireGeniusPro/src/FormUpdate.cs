using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// WELLAVEX2000 firmware update (Impostazioni > Aggiorna WELLAVEX2000). The chosen image is
    /// written to the interface flash over the chosen serial port by VADBackgroundWorker (write
    /// enable, bulk erase, 256-byte pages). FormMain reboots the interface when this closes, so
    /// the new image starts.
    /// </summary>
    public partial class FormUpdate : Form
    {
        private SerialPort mSerialPort = new SerialPort();
        private VADBackgroundWorker mVadTask;

        public FormUpdate()
        {
            InitializeComponent();
        }

        private void FormUpdate_Load(object sender, EventArgs e)
        {
            cmbPorte.Items.AddRange(SerialPort.GetPortNames());
            if (cmbPorte.Items.Count > 0) cmbPorte.SelectedIndex = 0;
        }

        private void btnSfoglia_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Firmware (*.bin)|*.bin|Tutti i file (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtFile.Text = openFileDialog1.FileName;
        }

        private void btnAggiorna_Click(object sender, EventArgs e)
        {
            if (!File.Exists(txtFile.Text) || cmbPorte.Text == "")
            {
                MessageBox.Show("Selezionare la porta e il file del firmware", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // Same line settings as the flash upload of SounderSequenceManager. The timeout
                // ends the transfer with an error when the interface does not answer.
                mSerialPort.PortName = cmbPorte.Text;
                mSerialPort.BaudRate = 115200;
                mSerialPort.Parity = Parity.None;
                mSerialPort.StopBits = StopBits.One;
                mSerialPort.DataBits = 8;
                mSerialPort.ReadTimeout = 5000;
                mSerialPort.Open();
            }
            catch (Exception)
            {
                MessageBox.Show("Errore della COM", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            btnAggiorna.Enabled = false;
            btnSfoglia.Enabled = false;
            btnChiudi.Enabled = false;
            tsMessaggio.Text = "";

            // The worker sends whole 256-byte pages and moves the bar by 256 each: the length is
            // rounded up to whole pages, so the last page stays within the bar's maximum.
            mVadTask = new VADBackgroundWorker(tsPB, mSerialPort, txtFile.Text, ((int)new FileInfo(txtFile.Text).Length + 255) / 256 * 256);
            mVadTask.ProgressChanged += new ProgressChangedEventHandler(mVadTask_ProgressChanged);
            mVadTask.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mVadTask_RunWorkerCompleted);
            mVadTask.StartTransfer();
        }

        private void mVadTask_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            StatusProgressData data = e.UserState as StatusProgressData;
            tsMessaggio.Text = data.Message;
        }

        private void mVadTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            mSerialPort.Close();
            if (!e.Cancelled && e.Error == null && e.Result != null)
                tsMessaggio.Text = ((StatusProgressData)e.Result).Message;
            btnAggiorna.Enabled = true;
            btnSfoglia.Enabled = true;
            btnChiudi.Enabled = true;
        }

        private void btnChiudi_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The window stays open while the flash is being written.
        /// </summary>
        private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mVadTask != null && mVadTask.IsBusy)
                e.Cancel = true;
        }
    }
}
