/*
 * Dialog for saving, importing or opening a project record (TipoAzione 0, 1 or 2), working on the
 * shared Tag_RAM_Globale passed in by the caller. On load, save mode fills the text boxes from
 * Soluzione and hides the project grid, while open mode fills the grid from
 * Database.CaricaProgetti for ID_TIPO_progetto. The OK handler then writes the form back into
 * Soluzione and saves it, or copies the selected grid row into Soluzione and reloads data through
 * FormMain or Database. Results reach the caller through the shared Ram_Globale object and the
 * public ds field.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;


namespace FireGeniusPro
{
    public partial class FormProgetto : Form
    {
        public FormMain _Main;
        public Tag_RAM_Globale _Ram_Globale;
        /// <summary>
        /// Starts as an empty instance; the constructor replaces it with the one held by _Main, so
        /// lookups use the main form's strings.
        /// </summary>
        public globaldatatype _DatiGlobali = new globaldatatype();
        /// <summary>
        /// Index path into the device tree: _A[0] cluster, _A[1] node, _A[3] loop module, _A[4]
        /// loop; this class never reads _A[2].
        /// </summary>
        public int[] _A;

        /// <summary>
        /// Project type that picks the save and load branches (1, 2 and 3 are handled). It stays -1
        /// unless the caller sets it before the form loads, or save mode takes it from an existing
        /// Soluzione.
        /// </summary>
        public int ID_TIPO_progetto = -1;
        public int TipoAzione = 0;                  //0 Registra, 1 Importa, 2 Apri
        /// <summary>
        /// Set by FormMain.createFileSystemDB on import, or on open of type 2, so the caller can
        /// read it after the dialog closes.
        /// </summary>
        public DataSet ds;
        public FormProgetto(ref FormMain Main, ref Tag_RAM_Globale Ram_Globale, int[] A, int _TipoAzione)
        {
            _Main = Main;
            _DatiGlobali = _Main._DatiGlobali;
            _Ram_Globale = Ram_Globale;
            TipoAzione = _TipoAzione;
            _A = A;
            InitializeComponent();           

            // Runs after InitializeComponent because it overwrites the designer texts of controls
            // that must already exist.
            ImpostaLingua();    
        }
        
        //lingua
        private void ImpostaLingua()
        {
            // Each caption is looked up in _DatiGlobali.StringheGlobali by its pair of numbers;
            // lblDesc, lblNum and lblNote use the same keys as the grid headers in impostaGRiglia.
            btnAnnulla.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 100, true);
            btnOk.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 101, true);
            btnElimina.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 102, true);

            lblNum.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 103, true);
            lblDesc.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 104, true);
            lblNote.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 106, true);

            btnExport.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 138, true);
        }

        private void FormProgetto_Load(object sender, EventArgs e)
        {
            if (TipoAzione == 0) //salva
            {
                if (_Ram_Globale.Soluzione.ID_SOLUZIONE == -1) //nuovo progetto
                {
                    pnlProgetti.Visible = false;

                    //prendo il numero progressivo
                    OleDbConnection miaConn = new OleDbConnection();
                    // The connection is passed by ref to be opened; Close is called afterwards
                    // even when opening failed.
                    if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true) == true)
                    {
                        // Formats the value returned by GetMaxID to at least three digits, e.g. 7
                        // becomes "007" and 1234 stays "1234".
                        txtNum.Text = Database.GetMaxID(miaConn, "TBL_PROGETTI", "ID_PROGETTO").ToString("000");

                    }
                    miaConn.Close();

                    txtDesc.Text = _Ram_Globale.Soluzione.DESCRIZIONE;
                    txtNote.Text = _Ram_Globale.Soluzione.NOTE;
                }
                else
                {
                    // An existing solution keeps its stored number and type, so a later OK saves
                    // it under the same ID_TIPO.
                    pnlProgetti.Visible = false;

                    txtDesc.Text = _Ram_Globale.Soluzione.DESCRIZIONE;
                    txtNum .Text = _Ram_Globale.Soluzione.NUM_SOLUZIONE;
                    txtNote.Text = _Ram_Globale.Soluzione.NOTE;

                    ID_TIPO_progetto = _Ram_Globale.Soluzione.ID_TIPO;
                }
            }
            else if (TipoAzione == 2)  //apri
            {
                btnElimina.Visible = true;
                // Reads ID_TIPO_progetto as set by the caller, since the open branch never assigns
                // it itself.
                if (ID_TIPO_progetto == 1)
                    btnExport.Visible = true;

                OleDbConnection miaConn = new OleDbConnection();
                if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true) == true)
                {
                    DataSet myDataSet = Database.CaricaProgetti(miaConn, ID_TIPO_progetto);
                    if (myDataSet != null)
                    {
                        dgProgetti.DataSource = myDataSet.Tables[0];
                        impostaGRiglia(ref dgProgetti);
                    }
                }
                miaConn.Close();
 
            }

        }

        /// <summary>
        /// Assumes the table from CaricaProgetti has at least five columns; btnOk_Click reads cell
        /// 0 as the id and cell 1 as the type, hence both are hidden.
        /// </summary>
        private void impostaGRiglia(ref DataGridView dg)
        {
            dg.Columns[0].Visible = false;
            dg.Columns[1].Visible = false;
            dg.Columns[2].HeaderText = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 104, true);
            dg.Columns[3].HeaderText = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 103, true);
            dg.Columns[4].HeaderText = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 106, true);

            dg.Columns[4].Width = 300;
            dg.Columns[2].Width = 150;
            dg.Columns[3].Width = 70;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (TipoAzione == 0) //salva
            {
                // Copies the text boxes into Soluzione first, so SalvaProgetto writes the edited
                // values.
                FormToStruct();
                OleDbConnection miaConn = new OleDbConnection();
                bool Ris = false;
                if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true) == true)
                {
                    //Salvo Progetto
                    Ris = Database.SalvaProgetto(ref _Ram_Globale, miaConn);

                    if (ID_TIPO_progetto == 2) //sirena
                    {
                        SalvaProgettoSirena(miaConn);
                    }
                    else if (ID_TIPO_progetto == 1) //rivelatore
                    {
                        // Saves the devices of the loop picked by _A, then collects the common
                        // lines of enrolled devices only.
                        Database.SaveDEVICE(ref _Ram_Globale, 0, _A[1], _A[3], _A[4], miaConn);

                        T_CommonLinePrg[] CommonLine = new T_CommonLinePrg[241];
                        // Covers device slots 0 to 240; slots whose bit 4 of Flags.Enrolled is
                        // clear stay at their default value in CommonLine.
                        for (int i = 0; i < 241; i++)
                        {
                            // Se il device è enrolled
                            if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled, 4) == true)  
                            {
                                //Estraggo le common line
                                CommonLine[i] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg;                            
                            }
                        }
                        Database.SaveCOMMONLINES(CommonLine, _Ram_Globale.Soluzione.ID_SOLUZIONE, 0, _A[1], _A[3], _A[4], 1, 0, miaConn);
                    }
                    else if (ID_TIPO_progetto == 3) //retefonica
                    {
                        SalvaProgettoHush(_Ram_Globale.Soluzione.ID_SOLUZIONE, miaConn);
                    }                
                    miaConn.Close();
                }


                // Shown after the save attempt, whatever Ris holds and also when the connection
                // did not open.
                MessageBox.Show(StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 105, true));
            }

            if (TipoAzione == 1) //importa
            {
                int id = -1;
                // Takes only the first entry of SelectedRows; with no selection id stays -1 and
                // nothing is imported.
                foreach (DataGridViewRow row in dgProgetti.SelectedRows)
                {
                    id = Convert.ToInt32(row.Cells[0].Value.ToString());
                    break;
                }

                if (id > 0)
                {
                    ds= _Main.createFileSystemDB(id, 0);
                }                
            }

            if (TipoAzione == 2) //apri
            {
                int id = -1;
                foreach (DataGridViewRow row in dgProgetti.SelectedRows)
                {
                    id = Convert.ToInt32(row.Cells[0].Value.ToString());

                    // Writes the selected row into Soluzione before loading, so the reload
                    // branches below and the caller see the chosen solution.
                    _Ram_Globale.Soluzione.ID_SOLUZIONE = id;
                    _Ram_Globale.Soluzione.DESCRIZIONE = row.Cells[2].Value.ToString();
                    _Ram_Globale.Soluzione.NUM_SOLUZIONE = row.Cells[3].Value.ToString();
                    _Ram_Globale.Soluzione.NOTE = row.Cells[4].Value.ToString();
                    _Ram_Globale.Soluzione.ID_TIPO = Convert.ToInt32(row.Cells[1].Value.ToString());

                    break;
                }

                if (id > 0)
                {
                    // The branch follows ID_TIPO_progetto, not the type just read from the row
                    // into Soluzione.ID_TIPO.
                    if (ID_TIPO_progetto == 2)
                    {
                        ds = _Main.createFileSystemDB(id, 0);                   
                    }
                    else if (ID_TIPO_progetto == 3)
                    {
                        _Main.createFileSystemDB_HUSH(id, 0);                   
                    }
                    else if (ID_TIPO_progetto == 1)
                    {

                        OleDbConnection miaConn = new OleDbConnection();
                        bool Ris = false;
                        if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true) == true)
                        {
                            Database.LoadDevice(ref _Ram_Globale, id, _A[0], _A[1], _A[3], _A[4], miaConn);

                            // LoadCommonLineS takes the array by ref, so the current common lines
                            // are copied out, loaded into, and copied back in the loop below to
                            // reach the device entries.
                            T_CommonLinePrg[] CommonLine = new T_CommonLinePrg[241];
                            for (int i = 0; i < 241; i++)
                            {
                                CommonLine[i] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg;

                            }

                            Database.LoadCommonLineS(ref CommonLine, id, _A[0], _A[1], _A[3], _A[4], 1, 0, miaConn);

                            for (int i = 0; i < 241; i++)
                            {
                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg = CommonLine[i];
                            }                        
                        }
                    }
                }

            }

              
            // Runs after every mode, including when no row was selected or the connection failed.
            this.Close();       
        }

        private void SalvaProgettoSirena(OleDbConnection miaConn)
        {
            // Takes the first control in pnlMain whose name equals pnlMain.Tag and casts it, so
            // the main panel must currently host a ucSirene under that name.
            ucSirene myUc = (ucSirene)_Main.pnlMain.Controls.Find(_Main.pnlMain.Tag.ToString(), true)[0];
            DataSet ds = new DataSet();
            myUc.SalvaDaset(ref ds);
            int ID_SOLUZIONE = _Ram_Globale.Soluzione.ID_SOLUZIONE;
            int idSirena = _Ram_Globale.Soluzione.FILESYSTEM_Id;

            // The whole dataset filled by the control is saved first, then its FILE, FILESYSTEM,
            // SEQUENCE_SLOT and TONE_SLOT tables one by one, all under the same solution id and
            // FILESYSTEM_Id.
            Database.SaveFILEBIN(ID_SOLUZIONE, miaConn, ds, idSirena);

            // SIRENA
            //SIRENA - FILE
            Database.SaveSIRENA_FS(ID_SOLUZIONE, "FILE", miaConn, ds.Tables["FILE"], idSirena);

            //SIRENA - FILESYSTEM
            Database.SaveSIRENA_FS(ID_SOLUZIONE, "FILESYSTEM", miaConn, ds.Tables["FILESYSTEM"], idSirena);

            //SIRENA - SEQUENCE_SLOT
            Database.SaveSIRENA_FS(ID_SOLUZIONE, "SEQUENCE_SLOT", miaConn, ds.Tables["SEQUENCE_SLOT"], idSirena);

            //SIRENA - TONE_SLOT
            Database.SaveSIRENA_FS(ID_SOLUZIONE, "TONE_SLOT", miaConn, ds.Tables["TONE_SLOT"], idSirena);            
        }

        private void SalvaProgettoHush(int ID_SOLUZIONE, OleDbConnection miaConn)
        {
            // Same lookup as in SalvaProgettoSirena, but the found ucHush saves itself through the
            // given connection.
            ucHush myUc = (ucHush)_Main.pnlMain.Controls.Find(_Main.pnlMain.Tag.ToString(), true)[0];
            myUc.SalvaProgetto(ID_SOLUZIONE, miaConn);
        }

        /// <summary>
        /// Moves the editable fields and ID_TIPO_progetto into the shared Soluzione; ID_SOLUZIONE
        /// is left as is.
        /// </summary>
        private void FormToStruct()
        {
            _Ram_Globale.Soluzione.DESCRIZIONE = txtDesc.Text;
            _Ram_Globale.Soluzione.NUM_SOLUZIONE = txtNum.Text;
            _Ram_Globale.Soluzione.NOTE = txtNote.Text;
            _Ram_Globale.Soluzione.ID_TIPO = ID_TIPO_progetto;
        }


        private void btnAnnulla_Click(object sender, EventArgs e)
        {
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Acts only in open mode, on the first selected row; with no selection nothing happens.
        /// </summary>
        private void btnElimina_Click(object sender, EventArgs e)
        {
            if (TipoAzione == 2) //apri
            {
                int id = -1;
                foreach (DataGridViewRow row in dgProgetti.SelectedRows)
                {
                    id = Convert.ToInt32(row.Cells[0].Value.ToString());
                    break;
                }

                if (id > 0)
                {
                    OleDbConnection miaConn = new OleDbConnection();
                    bool Ris = false;
                    if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true) == true)
                    {
                        // Removes the project and then its file-system data, before the grid is
                        // reloaded with the same project type so the deleted row disappears.
                        Ris = Database.ElminaProgetto(id, miaConn);


                        Database.EliminaFileSystemProgetto(id, miaConn);
                    
                
                        DataSet myDataSet = Database.CaricaProgetti(miaConn, ID_TIPO_progetto);
                        if (myDataSet != null)
                        {
                            dgProgetti.DataSource = myDataSet.Tables[0];
                        }

                        miaConn.Close();
                    }

                    // Shown whenever a row was selected, also if the connection did not open.
                    MessageBox.Show(StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 107, true));
                }                
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {

            // Prendo il file selezionato
            int id = -1;
            foreach (DataGridViewRow row in dgProgetti.SelectedRows)
            {
                id = Convert.ToInt32(row.Cells[0].Value.ToString());        
                break;
            }

            // id stays -1 only when no row is selected.
            if (id == -1)
            {
                MessageBox.Show("_Select any solution to export!");
            }
            else
            {                
                // Prendo il file su cui effetuare l'export
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Export Files (*.loop)|*.loop";               // Filtra per Export Files
                // The dialog result is not checked; an empty FileName, as after cancelling, ends
                // the export.
                saveFileDialog1.ShowDialog();

                // Se non selezionato il file esco
                if (saveFileDialog1.FileName != "")
                {
                    // Disabilito il form principale
                    this.Enabled = false;

                    // Eseguo l'export
                    AccessUtility myAcc = new AccessUtility();

                    // Elimino il file se già esiste
                    if (System.IO.File.Exists(saveFileDialog1.FileName)) System.IO.File.Delete(saveFileDialog1.FileName);

                    // Eseguo l'export
                    myAcc.Export(DrasaliaGeneral.PathDataDB(), saveFileDialog1.FileName, id);

                    // Compatta DB Esportato
                    myAcc.Compact(saveFileDialog1.FileName);

                    // Riabilito il form
                    this.Enabled = true;

                }
            }
        }
    }
}
