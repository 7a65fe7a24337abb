using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;
using NAudio.Wave;

namespace FireGeniusPro
{
    public partial class ucHush : System.Windows.Forms.UserControl
    {
        public globaldatatype _DatiGlobali = new globaldatatype();
        //*** info ETITX2
        public const byte HUSH_USER_FIRST_RESOURCE_ID = 190; // starting from resource number 190 for user sound

        //*** Variabili Globali
        #region Variabili Globali

        public FormMain _Main;

        public AnchiseGeneral.Tag_RAM_Globale _Ram_Globale;
        public int[] _A;

        // Dataset File system da ETITX2 per Hush
        public DataSet _ds;

        //*** file di HUSH
        public T_HushFileSystem ush;
        #endregion

        public ucHush()
        {
            InitializeComponent();
        }
        public ucHush(ref FormMain Main, ref AnchiseGeneral.Tag_RAM_Globale Ram_Globale, int[] A)
        {
            InitializeComponent();
            _Main = Main;
            _Ram_Globale = Ram_Globale;
            _A = A;
            // File system 1 is loaded here. CaricaFILE_SYSTEM_DB replaces it with the one for the
            // chosen F_ID.
            ush = new T_HushFileSystem(AnchiseGeneral.PathDataDB(), 1);
            InitForm();
            // _DatiGlobali must be taken from the main form before ImpostaLingua reads the string
            // table.
            _DatiGlobali = _Main._DatiGlobali;
            ImpostaLingua();
            if (ush._FS.Tables["LANGUAGE_HS"].Rows.Count > 0)
            {
                // Language 11 is the only language this screen uses. Every slot operation passes
                // 11 as lingua.
                I_Language Language1 = ush.Get_Language(11);
                txtCodiceLingua.Text = Language1.Language_Code;
            }
        }

        public void ImpostaLingua() // cambia lingua progetto in automatico
        {
            // Table 302 holds this screen's texts. Entries 101-103 are the button captions and
            // 104-110 are the seven message descriptions, in row order.
            lblCodiceLingua.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 100, true);

            for (int m = 0; m < 7; m++)
            {
                // The search includes child controls because the buttons live inside
                // tableLayoutPanel1. Indexing [0] throws if a control named for any m from 0 to 6
                // is missing.
                Button btn = (Button)this.Controls.Find("btnCarica" + m, true)[0];
                btn.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 101, true);
                btn = (Button)this.Controls.Find("btnTest" + m, true)[0];
                btn.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 102, true);
                btn = (Button)this.Controls.Find("btnDelete" + m, true)[0];
                btn.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 103, true);
            }
            lblDesc0.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 104, true);
            lblDesc1.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 105, true);
            lblDesc2.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 106, true);
            lblDesc3.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 107, true);
            lblDesc4.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 108, true);
            lblDesc5.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 109, true);
            lblDesc6.Text = StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 110, true);

        }
        public void InitForm()
        {
            txtCodiceLingua.Text = "";          //*** Lingua Progetto
            Image blank = null;
            for (int i = 0; i < 7; i++)
            {
                // inizializzo le icone in posizione -1 (file non caricato)
                PictureBox pcb = (PictureBox)this.Controls.Find("pcbStato" + i, true)[0];            //*** commuta immagine colonna stato
                pcb.Image = blank;

                // imposto i bottoni test non abilitati
                Button btn = (Button)this.Controls.Find("btnTest" + i, true)[0];
                btn.Enabled = false;
            }

        }
        public void InitRow(int i)
        {
            Image play = null;
            play = imageList1.Images[0];

            PictureBox pcb = (PictureBox)this.Controls.Find("pcbStato" + i, true)[0];            //*** commuta immagine colonna stato
            pcb.Image = play;
            Button btn = (Button)this.Controls.Find("btnTest" + i, true)[0];
            btn.Enabled = true;

        }
        public void CaricaFILE_SYSTEM_DB(int F_ID)
        {
            // Every row is reset first, so rows missing from the newly loaded file system stay
            // blank and cannot be tested.
            InitForm();
            // This replaces the file system in memory. Edits not saved through SalvaProgetto are
            // dropped.
            ush = new T_HushFileSystem(AnchiseGeneral.PathDataDB(), F_ID);
            //*** Controlla se in RESOURCE_HS ci sono risorse audio di tipo USER [190-196].
            if (ush._FS.Tables["RESOURCE_HS"].Rows.Count > 0)
            {
                // The upper bound is inclusive: 190 + 6 = 196. Only rows with a non-zero TYPE get
                // their row marked as loaded.
                DataRow[] UserAudioResources = ush._FS.Tables["RESOURCE_HS"].Select("ID_RESOURCE>=" + HUSH_USER_FIRST_RESOURCE_ID + " AND ID_RESOURCE<=" + (HUSH_USER_FIRST_RESOURCE_ID + 6));
                foreach (DataRow UserAudioResourceRow in UserAudioResources)
                {
                    if (UserAudioResourceRow["TYPE"] != null)
                    {
                        UInt32 UserAudioResourceRowTypeData = Convert.ToUInt32(UserAudioResourceRow["TYPE"]);
                        if (UserAudioResourceRowTypeData != 0)
                        {
                            // Row index is ID_RESOURCE minus 190. For example, resource 193 maps
                            // to row 3 (pcbStato3 and btnTest3).
                            InitRow((Convert.ToInt32(UserAudioResourceRow["ID_RESOURCE"]) - 190));
                        }
                    }
                }
            }

            //*** Carica Lingua Progetto
            if (ush._FS.Tables["LANGUAGE_HS"].Rows.Count > 0)
            {
                I_Language Language1 = ush.Get_Language(11);
                txtCodiceLingua.Text = Language1.Language_Code;
            }
        }

        private void btnCarica1_Click(object sender, EventArgs e)
        {
            if (CalcolaSpace())
            {
                //*** Apro il percorso per salvare i dati sul database
                Button btn = (Button)sender;
                // Each button's Tag holds its slot index "0" to "6" as text. The same index
                // selects the matching btnTest, pcbStato and resource 190 + index.
                if (this.caricaFile(Convert.ToByte(btn.Tag.ToString())))
                {
                    AggiornaImg(Convert.ToByte(btn.Tag.ToString()), true);
                    Button btn1 = (Button)this.Controls.Find("btnTest" + btn.Tag.ToString(), true)[0];
                    // The test button is enabled only after a successful load.
                    btn1.Enabled = true;
                }
            }

        }
        public bool CalcolaSpace()
        {
            bool ret = true;
            //*** Calcolo la lunghezza di tutti i file 
            long Tlenght = 0;
            for (int i = 0; i < 7; i++)
            {
                // Slot i is stored as file 190 + i. A null result means the slot is empty and adds
                // nothing to the total.
                byte[] file1 = ush.Get_File(Convert.ToByte(190 + i));
                if (file1 != null) Tlenght += file1.Length;
            }
            //*** ETI/XE100
            //*** carico nel codice i byte disponibili
            if (Tlenght > 2228224)
            {
                MessageBox.Show(StringheFunct.CercaStringa(302, _DatiGlobali.StringheGlobali, 111, true), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ret = false;
            }
            return ret;
        }

        public void SalvaProgetto(int ID_SOLUZIONE, System.Data.OleDb.OleDbConnection miaConn)
        {

            // The language entry is marked active and given the typed code before the file system
            // is written, so both are saved.
            I_Language Language_Entry = ush.Get_Language(11);
            Language_Entry.Language_Active = 1;
            Language_Entry.Language_Code = this.txtCodiceLingua.Text;

            ush.Save_Filesystem(ID_SOLUZIONE, miaConn);
        }
        public bool caricaFile(byte ID)
        {
            bool ret = false;
            //*** Apro il percorso per salvare i dati sul database
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Wave files (*.wave;*.wav)|*.wav;*.wav";
            dialog.ShowDialog();
            // If the dialog is cancelled, FileName is empty and the method returns false without
            // touching the slot.
            if (dialog.FileName != "")
            {
                dialog.DefaultExt = "wav";
                dialog.Filter = "WAVE files (*.wav)|*.wav";

                //*** l'utente decide quale file audio associare al messaggio audio da caricare
                try
                {

                    
                    //*** Carico i dati audio del file
                    WaveFile Dati_Audio = new WaveFile(dialog.FileName, 22050);
                    byte[] dataSamples = Dati_Audio.AudioSamples;
                    if (dataSamples != null)
                    {
                        byte[] oldFile = ush.Get_File(Convert.ToByte(190 + ID));
                        ush.Update_File(Convert.ToByte(190 + ID), dataSamples);
                        if (!CalcolaSpace())
                        {
                            ush.Update_File(Convert.ToByte(190 + ID), oldFile);
                            return false;
                        }
                        //*** cancello gli slot pregressi
                        this.EliminaSlot(ID, 11);

                        //*** Inizializzo la RESOURCE binaria agli nuovi dati audio caricati
                        I_Resource Resource_Entry = ush.Get_Resource(Convert.ToByte(190 + ID));
                        // The resource entry for 190 + ID is marked as audio and labelled with its
                        // number, for example "USR_192" for ID 2.
                        Resource_Entry.Resource_Type = T_HushFileSystem.T_Resource_Types.Audio;
                        Resource_Entry.Label = "USR_" + Convert.ToString(190 + ID);
                        ret = true;

                        // This builds the playback sequence for each slot. Messages 1-3 play once
                        // and then stop. Message 4 plays three times with a silence between each
                        // play and then stops. Messages 0, 5 and 6 end on a silence with no Stop
                        // slot.
                        switch (ID)
                        {
                            case 0:
                            case 5:
                            case 6:
                                //*** !!! NOTA BENE!!! 
                                //*** Non è necessario il Loop per la riproduzione del messaggio di allarme incendio o allarme sismico/anomalia incendio
                                //*** perchè la ripetizione è in funzione del segnale di input attivo (Allarme Incendio e Allarme Sismico/Anomalia Incendio), 
                                //*** questo vuol dire che se si attiva un segnale di input mentre è in corso la riproduzione del messaggio audio, il sistema continua 
                                //*** a riprodurre il messaggio fino al termine del primo messaggio in esecuzione e continua a riprodurre il messaggio audio associato al nuovo 
                                //*** segnale di input ancora attivo, una volta disattivato il segnale di input, 
                                //*** il sistema finisce la riproduzione del messaggio in esecuzione e smette di riprodurre il secondo messaggio audio.
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Audio, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Silence, 11);
                                break;
                            case 1:
                            case 2:
                            case 3:
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Audio, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Stop, 11);
                                break;
                            case 4:
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Audio, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Silence, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Audio, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Silence, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Audio, 11);
                                inserisciSlot(ID, T_HushFileSystem.T_Slot_Types.Stop, 11);
                                break;
                        }

                    }

                }
                catch
                {
                    // Any failure while reading the file or writing the slots ends up here. The
                    // earlier slots for this ID are deleted only after the audio data has been read.
                    MessageBox.Show("Errore durante l'apertura del file!");
                    return false;
                }

            }
            return ret;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            this.playWave(Convert.ToByte(btn.Tag.ToString()));
        }
        public void playWave(byte ID)
        {
            byte[] SAMPLE_DATA_MESSAGGIO = ush.Get_File(Convert.ToByte(190 + ID));
            // Empty slots are ignored, so nothing is played.
            if (SAMPLE_DATA_MESSAGGIO == null) return;

            WaveOut outputDevice = new WaveOut();

            // Samples are played back as raw 22050 Hz, 8-bit mono. This must match the 22050 rate
            // used by WaveFile in caricaFile, or the preview plays at the wrong speed or pitch.
            IWaveProvider provider = new RawSourceWaveStream(new MemoryStream(SAMPLE_DATA_MESSAGGIO), new WaveFormat(22050, 8, 1));
            outputDevice.Init(provider);
            outputDevice.Play();

        }
        public void AggiornaImg(byte ID, bool stato)
        {

            Image play = null;
            // Passing false clears the image, so the row shows as having no file.
            if (stato) play = imageList1.Images[0];
            PictureBox pcb = (PictureBox)this.Controls.Find("pcbStato" + ID, true)[0];            //*** commuta immagine colonna stato
            pcb.Image = play;
        }

        public void EliminaSlot(byte ID, byte lingua)
        {
            int nSlot = 0;

            switch (ID)
            {
                case 0:
                case 5:
                case 6:
                    // resource 0,5,6
                    nSlot = 2;
                    break;
                case 1:
                case 2:
                case 3:
                    // resource 1,2,3
                    nSlot = 2;
                    break;
                case 4:
                    // resource 4
                    nSlot = 6;
                    break;
            }
            // The slot count must equal the length of the sequence caricaFile builds for the same
            // ID: 2 for IDs 0-3, 5 and 6, and 6 for ID 4. Any IDs outside 0-6 delete nothing.
            for (int j = 0; j < nSlot; j++) ush.Delete_Slot(ID, lingua, j);

        }
        public void EliminaFile(byte ID)
        {
            //*** cancello gli slot pregressi
            this.EliminaSlot(ID, 11);
            //*** cancello i dati audio dal file system
            ush.Update_File(Convert.ToByte(190 + ID), null);
            //** cambio immagine
            this.AggiornaImg(ID, false);
        }

        private void btnDelete0_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            this.EliminaFile(Convert.ToByte(btn.Tag.ToString()));

            Button btn1 = (Button)this.Controls.Find("btnTest" + btn.Tag.ToString(), true)[0];
            // The test button is disabled together with the image, so an empty slot cannot be
            // previewed.
            btn1.Enabled = false;

        }

        public void inserisciSlot(byte ID, T_HushFileSystem.T_Slot_Types stype, byte lingua)
        {

            uint dati = 0;
            int Silence_LengthMs = 0;
            byte nRis = 0;

            // Each new slot goes at index Segnali.Count, so it is appended after the existing
            // ones. The order of the inserisciSlot calls is therefore the playback order.
            List<I_Slot> Segnali = ush.Get_Sequence_Slots(ID, lingua);

            if (stype == T_HushFileSystem.T_Slot_Types.Audio)
            {
                //*** inserito slot Audio per messaggio 
                dati = 0x1;

            }
            else if (stype == T_HushFileSystem.T_Slot_Types.Silence)
            {
                //*** inserito slot Silenzio per messaggio 
                dati = 0x14;
            }
            else if (stype == T_HushFileSystem.T_Slot_Types.Stop)
            {
                //*** inserito slot STOP
                dati = 0x00;

            }

            // setto il numero relativo della risorsa audio
            nRis = Convert.ToByte(190 + ID);

            //*** Aggiungo alla sequenza un nuovo slot
            I_Slot Segnale = ush.Insert_Sequence_Slot(ID, lingua, Segnali.Count, stype, nRis, dati);

        }

        public void ScriviHush()
        {
            string errore;
            SerialPort ETIPort;
            Exception EccezioneSeriale;
            try
            {
                errore = "";
                //*** verifico se posso aprire la seriale
                ETIPort = new SerialPort();
                // The serial port name is read from the IPAddress field of the node's current
                // channel.
                ETIPort.PortName = _Ram_Globale.LanCluster[_A[0]].CanaleNodo[_Ram_Globale.LanCluster[_A[0]].indexCanaleNodo].IPAddress;
                ETIPort.Parity = Parity.None;
                ETIPort.StopBits = StopBits.One;
                ETIPort.DataBits = 8;
                ETIPort.BaudRate = 115200;
                // Reads that time out after 500 ms throw TimeoutException.
                ETIPort.ReadTimeout = 500;
                try
                {
                    // open the serial communication
                    ETIPort.Open();
                }
                catch (Exception e)
                {
                    EccezioneSeriale = e;
                    MessageBox.Show(StringheFunct.CercaStringa(124, _Main._DatiGlobali.StringheGlobali, 126, true));
                    // If the port cannot be opened, an error is shown and nothing is sent.
                    return;
                }
                //*** commando per inizializzare la trasmissione
                string ETI_File = "";
                uint ETI_FileSize = 0;

                //*** invio la lingua come attiva
                I_Language Language1 = ush.Get_Language(11);
                // These values are set before Create_Binary_FileSystem, so the binary image sent
                // to the device contains the current language code.
                Language1.Language_Active = 1;
                Language1.Language_Code = this.txtCodiceLingua.Text;

                ush.Create_Binary_FileSystem(ref ETI_File, ref ETI_FileSize);

                WELLAVEX2000BackgroundWorker worker = new WELLAVEX2000BackgroundWorker(ETIPort, ETI_File, _Main.tsPB);
                // The transfer is handed to the worker along with the size reported by
                // Create_Binary_FileSystem. This method returns without waiting for it to finish.
                worker.StartTransfer(1, ETI_FileSize);

            }
            catch (Exception e)
            {
                EccezioneSeriale = e;
                // Any other failure while preparing the transfer is reported using the exception's
                // message.
                MessageBox.Show("Errore! " + EccezioneSeriale.Message);
            }
            return;
        }
    }
}
