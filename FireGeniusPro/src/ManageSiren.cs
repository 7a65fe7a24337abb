using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Lettura sirena (ucSirene.LeggiSirena, tasto "leggi sirena"): legge dal dispositivo, sulla
    /// seriale myPort, il blocco flash indicato (0 = file system sirene) pagina per pagina (256
    /// byte, READ DATA del WELLAVEX2000BackgroundWorker, ripetuto finché il dispositivo è occupato)
    /// e lo confronta con l'immagine del file system costruita da UserControl1.ScriviWellavex.
    /// L'avanzamento va su tsPB, l'esito su tsInfo1; alla fine la seriale viene chiusa e tsPB
    /// nascosto, che restituisce la toolbar al main (FormMain.tsPB_VisibleChanged).
    /// </summary>
    public class ManageSiren
    {
        public FormMain _Main;
        public SerialPort myPort;

        // 8 MiB per blocco, come il worker di scrittura
        public const int BLOCK_SIZE = 8388608;

        protected BackgroundWorker mWorker;
        protected string mFileName;
        protected int mBlock;
        protected ToolStripProgressBar mBar;
        protected ToolStripLabel mInfo;

        public int DataRead = 0;        // byte letti e uguali all'immagine
        public int Finish = 0;          // 0 in corso, 1 blocco uguale all'immagine, -1 errore
        public string Message = "";

        public ManageSiren(ref FormMain Main)
        {
            _Main = Main;
        }

        public void WELLAVEX2000Worker(string fileName, ref int DataSent, ref int finish, int block)
        {
            // The counters of the caller are reset here; the worker keeps its own (DataRead,
            // Finish), a ref argument cannot be kept by an asynchronous task.
            DataSent = 0;
            finish = 0;
            mFileName = fileName;
            mBlock = block;

            mWorker = new BackgroundWorker();
            mWorker.WorkerReportsProgress = true;
            mWorker.DoWork += new DoWorkEventHandler(LeggiSirena_DoWork);
            mWorker.ProgressChanged += new ProgressChangedEventHandler(LeggiSirena_ProgressChanged);
            mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LeggiSirena_RunWorkerCompleted);
        }

        public void StartTransfer(ref ToolStripProgressBar tsPB, ref ToolStripLabel tsInfo1)
        {
            mBar = tsPB;
            mInfo = tsInfo1;
            mBar.Minimum = 0;
            mBar.Maximum = BLOCK_SIZE;
            mBar.Value = 0;
            mBar.Visible = true;
            mWorker.RunWorkerAsync();
        }

        private void LeggiSirena_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] image = new byte[256];
            byte[] page = new byte[400];
            int address = mBlock * BLOCK_SIZE;
            FileStream source = null;
            try
            {
                source = File.OpenRead(mFileName);
                for (int done = 0; done < BLOCK_SIZE; done += 256)
                {
                    source.Read(image, 0, 256);
                    int ret;
                    // 0 = device busy: ask again
                    while ((ret = WELLAVEX2000BackgroundWorker.Read_Data(page, 256, address + done, myPort)) == 0) { }
                    if (ret == -1)
                        throw new Exception("Error Serial port!");
                    for (int i = 0; i < 256; i++)
                    {
                        if (page[i] != image[i])
                            throw new Exception("Data error! 0x" + (address + done + i).ToString("X6"));
                    }
                    DataRead = done + 256;
                    mWorker.ReportProgress(0);
                }
                Message = "Reading completed!";
                Finish = 1;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                Finish = -1;
            }
            finally
            {
                if (source != null) source.Close();
                if (myPort != null && myPort.IsOpen) myPort.Close();
            }
        }

        private void LeggiSirena_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            mBar.Value = DataRead;
        }

        private void LeggiSirena_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            mBar.Value = 0;
            mBar.Visible = false;
            mInfo.Text = Message;
            mInfo.Visible = true;
        }
    }
}
