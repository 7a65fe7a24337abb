using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using SounderSequenceManager;
using System.Windows.Forms.Integration;
using System.IO.Ports;

namespace FireGeniusPro
{
    public class ucSirene : UserControl
    {
        #region CostruttoreClasse

        public ucSirene(ref FormMain Main, ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, Int32[] A)
        {
            InitializeComponent();

            //********************
            // COSTRUTTORE CLASSE
            //********************
            _Main = Main;                       // Indirizzamento al main form
            _Ram_Globale = Ram_Globale;         // Struttura globale
            _A = A;                             // Identificativo dispositivo sulla struttura
        }

        #endregion

        #region VariabiliUC

        public FormMain _Main;                      // Riferimento al Main
        public DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;      // Database ram
        public int[] _A;                            // Identificativo del dispositivo master
        public System.Data.DataSet _ds;             // Dataset treeview

        #endregion

        #region Variabili  WELLAVEX2000BackGroundWorker

        // ***********************************
        // RITORNO VALORI DELLA CLASSE ASINCRONA
        // ***********************************
        public Int32 DataSent = 0;
        public Int32 finish = 0;

        #endregion

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The handle is destroyed when the panel closes or is re-parented, so the form
            // contents are copied back to the structure before base teardown.
            FormToStruct();
            base.OnHandleDestroyed(e);
        }

        public void FormToStruct()
        {
        }

        //---------------------------
        private void ucSirene_Load(object sender, EventArgs e)
        {
            // The WPF editor is created on Load, not in the constructor; until Load has run,
            // elementHost1.Child is null and the casts in the other methods fail.
            UserControl1 MyUserControl1 = new UserControl1();
            elementHost1.Child = MyUserControl1;
        }

        public void NewFileSystem(System.Data.DataSet fs_db)
        {
            UserControl1 _MyUserControl1 = (UserControl1)elementHost1.Child;
            // The data set is kept in _ds and also loaded into the editor; zones are configured
            // before the root is selected.
            _ds = fs_db;
            _MyUserControl1.loadFileSystemDB(fs_db);
            _MyUserControl1.ConfigureFileSystemZones();
            _MyUserControl1.selectRoot();
        }

        public void SalvaDaset(ref DataSet fs_db)
        {
            UserControl1 _MyUserControl1 = (UserControl1)elementHost1.Child;
            // This replaces the caller's reference with the editor's data set rather than copying
            // rows into the existing set.
            fs_db = _MyUserControl1.DataSetGet();
        }

        public bool SriviSirena()
        {
            bool retSriviSiren = false;

            try
            {
                UserControl1 MyUserControl1 = (UserControl1)elementHost1.Child;

                String WellavexCommand = "";
                UInt32 WellavexLength = 0;
                // The value used as the host address for ScriviWellavex is the same field that becomes
                // the serial port name below, so this field must hold a COM port name such as
                // "COM3" for both calls.
                MyUserControl1.ScriviWellavex(_Ram_Globale.LanCluster[_A[0]].CanaleNodo[_Ram_Globale.LanCluster[_A[0]].indexCanaleNodo].IPAddress, ref  WellavexCommand, ref WellavexLength);

                SerialPort port = new SerialPort();

                // PortName comes from the currently selected channel of the cluster indexed by
                // _A[0]; indexCanaleNodo must be a valid index into CanaleNodo or this throws
                // before the port is opened.
                port.PortName = _Ram_Globale.LanCluster[_A[0]].CanaleNodo[_Ram_Globale.LanCluster[_A[0]].indexCanaleNodo].IPAddress;

                port.Parity = Parity.None;
                port.StopBits = StopBits.One;
                port.DataBits = 8;
                // Line settings are 115200 baud, 8 data bits, no parity, one stop bit; the sounder
                // side must use the same framing.
                port.BaudRate = 115200;
                port.ReadTimeout = 500;

                try
                {
                    port.Open();
                }
                catch (Exception exSeriale)
                {
                    System.Windows.Forms.MessageBox.Show(StringheFunct.CercaStringa(124, _Main._DatiGlobali.StringheGlobali, 126, true));
                    return false;
                }

                // The transfer runs on a background worker that reports progress on the main
                // form's tsPB progress bar, so this method returns before the transfer is
                // complete.
                WELLAVEX2000BackgroundWorker myWELLAVEX = new WELLAVEX2000BackgroundWorker(port, WellavexCommand, _Main.tsPB);
                myWELLAVEX.StartTransfer(0, WellavexLength);
            }
            catch (Exception exWELLAVEX)
            {
                System.Windows.Forms.MessageBox.Show("Errore! " + exWELLAVEX.Message);
            }

            // retSriviSiren is never set to true, so callers always receive false whether the
            // transfer started or not.
            return retSriviSiren;
        }

        public void LeggiSirena()
        {
            UserControl1 _MyUserControl1 = (UserControl1)elementHost1.Child;

            // **************
            // Composizione comando trasferimento Wellavex per UC SIREN MANAGER
            string WellavexCommand = "";
            UInt32 WellavexLength = 0;
            _MyUserControl1.ScriviWellavex(_Ram_Globale.LanCluster[_A[0]].CanaleNodo[_Ram_Globale.LanCluster[_A[0]].indexCanaleNodo].IPAddress, ref WellavexCommand, ref WellavexLength);

            // ******************
            // Creazione e apertura seriale
            SerialPort port = new SerialPort();

            port.PortName = _Ram_Globale.LanCluster[_A[0]].CanaleNodo[_Ram_Globale.LanCluster[_A[0]].indexCanaleNodo].IPAddress;

            port.Parity = Parity.None;
            port.StopBits = StopBits.One;
            port.DataBits = 8;
            port.BaudRate = 115200;
            port.ReadTimeout = 500;

            try
            {
                // If opening fails the message is shown and the method returns without
                // starting the transfer.
                port.Open();
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show(StringheFunct.CercaStringa(124, _Main._DatiGlobali.StringheGlobali, 126, true));
                return;
            }

            // ********************************************
            // Trasferimento Wellavex
            ManageSiren myWELLAVEX = new ManageSiren(ref _Main);
            myWELLAVEX.myPort = port;
            // DataSent and finish are only reset to 0 here: the asynchronous transfer reports its
            // progress on tsPB and its outcome on tsInfo1 (and in its own DataRead and Finish).
            myWELLAVEX.WELLAVEX2000Worker(WellavexCommand, ref DataSent, ref finish, 0);
            myWELLAVEX.StartTransfer(ref _Main.tsPB, ref _Main.tsInfo1);
        }

        //---------------------------

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Oggetto di progettazione necessario.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(947, 553);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // ucSirene
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.elementHost1);
            this.Name = "ucSirene";
            this.Size = new System.Drawing.Size(947, 553);
            this.Load += new System.EventHandler(this.ucSirene_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Integration.ElementHost elementHost1;


        #endregion
        //---------------------------------
    }
}
