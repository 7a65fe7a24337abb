/*
 * Shows one Crystal Reports layout in a docked viewer, chosen by the public field tipo when the
 * form loads. Callers build the form with the shared globals, then set tipo, Titolo, dsMain and,
 * for tipo 14, par before showing it, because FrmStampe_Load reads them only once. The load
 * handler first builds a one-row header DataSet through CreaDataset and then RiempiDatasetlogo,
 * binds it to the report's first subreport, and binds a copy of dsMain's first table as the main
 * data. It then fills report parameters with the title and with strings looked up from
 * _DatiGlobali.StringheGlobali. An exception that escapes before the viewer is assigned is shown
 * in a message box, and the viewer stays empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace FireGeniusPro
    {
    public partial class FormStampe : Form
        {
        /// <summary>
        /// Source of the header row: RiempiDatasetlogo reads the File and Int1 to Int5 members of
        /// its Report_Int.
        /// </summary>
        public AnchiseGeneral.Tag_RAM_Globale _Ram_Globale;
        /// <summary>
        /// The constructor replaces this default instance with the caller's object; every
        /// CercaStringa call in the load handler reads its StringheGlobali.
        /// </summary>
        public globaldatatype _DatiGlobali = new globaldatatype();
        /// <summary>
        /// Must hold at least one table before the form loads for every tipo except -1. Only
        /// Tables[0] is read, and it is copied rather than bound directly.
        /// </summary>
        public DataSet dsMain = new DataSet();
        public string verFirm = "";
        /// <summary>
        /// Selects the report branch in FrmStampe_Load. The values handled are -1, 1 to 14 and 77;
        /// any other value loads no report file, yet the empty ReportDocument is still given to the
        /// viewer.
        /// </summary>
        public int tipo = 0;
        /// <summary>
        /// Sent as Par0 to the header subreport in every branch except -1.
        /// </summary>
        public string Titolo = "";
        /// <summary>
        /// Read only by tipo 14, where entry i becomes main-report parameter Par{i}. The list is
        /// padded in place, so the padding remains in the caller's list after loading.
        /// </summary>
        public List<string> par = new List<string>();

        /// <summary>
        /// Keeps references to the caller's globals. Nothing is read from them until the Load
        /// event, so the public fields can still be set after construction.
        /// </summary>
        public FormStampe(Tag_RAM_Globale Ram_Globale,globaldatatype DatiGlobali)
            {
            _Ram_Globale = Ram_Globale;
            _DatiGlobali = DatiGlobali;
            InitializeComponent();
            }//Close FrmStampe.

        /// <summary>
        /// Builds a ReportDocument for the current tipo and hands it to CRViewer. Most branches
        /// follow the same order: load the .rpt from the Rpt folder under the application base
        /// directory, bind the header DataSet to subreport 0, bind the copied main table, then set
        /// parameters by name.
        /// </summary>
        private void FrmStampe_Load(object sender, EventArgs e)
            {
            try
                {
                //---------------------- Stampa Rapporti
                CrystalDecisions.CrystalReports.Engine.ReportDocument mydoc = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            
                // DsX receives the copy of dsMain's first table that the report binds to.
                DataSet DsX = new DataSet();
                DataSet Ds = new DataSet();
                DataSet dsData = new DataSet();
            
                DataSet ds = new DataSet();
                // CreaDataset must run before RiempiDatasetlogo, which writes into ds.Tables[0].
                // If filling fails, the header table has no rows and loading continues.
                CreaDataset(ref ds, "Intestazione");
                RiempiDatasetlogo(ref ds);

                // Tipo -1 prints only the header layout. The header DataSet is its main source,
                // and no parameters are set.
                if (tipo == -1)
                    {
                    // BaseDirectory ends with a separator, so plain concatenation gives a valid
                    // path. A missing file makes Load throw, and the outer catch reports it.
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\RptIntestazione.rpt");
                    mydoc.SetDataSource((DataSet)ds);
                    }
                else if (tipo == 1)
                    {
                    //stampa anologica
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLamapde.rpt");
                    // Subreport 0 is treated as the header in every branch that has one, so its
                    // index must stay first in each report file.
                    mydoc.Subreports[0].SetDataSource(ds);
                    // DsX is created fresh on each load, so Clear removes nothing, and Tables[0]
                    // below is the copy added next.
                    DsX.Clear();
                    // Copy is required because dsMain.Tables[0] already belongs to dsMain, and
                    // adding it to a second DataSet throws ArgumentException. The copy also keeps
                    // the report's binding apart from dsMain's rows.
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    // The three-argument overload targets the named subreport. Par0 here is the
                    // header's parameter, not a main-report one.
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    // Par1 to Par7 receive texts fetched by index from StringheGlobali. Each
                    // report file declares its own parameters, so the index list differs per
                    // branch.
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 157, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 158, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 159, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 160, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 161, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 162, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 163, true));
                    }
                else if(tipo==2)
                    {
                    //stampa funzionamento
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLamapdeFunzionamento.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);
                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    // Same steps as tipo 1 with different indices. Here Par3 takes index 157,
                    // which tipo 1 sends as Par1.
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 143, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 146, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 157, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 147, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 148, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 149, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 151, true));
                    }
                else if(tipo==3)
                    {
                    //stampa autonomia
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLamapdeAutonomia.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);
                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    // Unlike tipos 1 and 2, this report also takes Par8, filled from index 145
                    // below.
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 144, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 146, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 157, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 147, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 148, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 149, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 151, true));
                    mydoc.SetParameterValue("Par8", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 145, true));
                    }
                else if (tipo == 4)
                    {
                    //stampa verifica generale
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLamapdeVerificaGen.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);
                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    // Tipos 4, 5 and 6 send the same indices in the same order and differ only in
                    // the report file loaded.
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 152, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 146, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 157, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 147, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 148, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 150, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 149, true));
                    mydoc.SetParameterValue("Par8", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 151, true));
                    }
                else if (tipo == 5)
                    {
                    //stampa manutenzione
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLamapdeManutenzione.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);
                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 152, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 146, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 157, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 147, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 148, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 150, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 149, true));
                    mydoc.SetParameterValue("Par8", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 151, true));
                    }
                else if (tipo == 6)
                    {
                    //stampa Revisione
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLamapdeRevisione.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);
                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 152, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 146, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 157, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 147, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 148, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 150, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 149, true));
                    mydoc.SetParameterValue("Par8", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 151, true));
                    }
                else if (tipo == 7)
                    {
                    //stampa lista dispositivi Anagrafica
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportListaDispositivi.rpt");
                    // From here, tipos 7, 77, 11, 12, 13 and 14 bind the main data before the
                    // subreport, inside a try of their own.
                    DsX.Clear();
                    //Tabella Principale
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    // An EngineException from binding is shown, and the branch then still binds
                    // the subreport and sets parameters instead of dropping to the outer catch.
                    try
                        {
                        mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                        }
                    catch (CrystalDecisions.CrystalReports.Engine.EngineException E)
                        {
                        MessageBox.Show(E.Message);
                        }

                    // The header subreport is bound after the main table in this branch; the data
                    // bound is the same as in the earlier branches.
                    mydoc.Subreports[0].SetDataSource(ds);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    // Parameters are looked up by name, so P_Loop, P_Address and the rest must
                    // match the names declared in the .rpt file.
                    mydoc.SetParameterValue("P_Loop", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 130, true));
                    mydoc.SetParameterValue("P_Address", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 129, true));
                    mydoc.SetParameterValue("P_Identificazione", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 132, true));
                    mydoc.SetParameterValue("P_Label", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 133, true));
                    mydoc.SetParameterValue("P_Tipo", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 137, true));
                    mydoc.SetParameterValue("P_Zona", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 134, true));
                    }
                else if (tipo == 77)
                    {
                    //stampa lista dispositivi Anagrafica
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportListaDispositiviDataServ.rpt");
                    DsX.Clear();
                    //Tabella Principale
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    try
                        {
                        mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                        }
                    catch (CrystalDecisions.CrystalReports.Engine.EngineException E)
                        {
                        MessageBox.Show(E.Message);
                        }

                    mydoc.Subreports[0].SetDataSource(ds);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    mydoc.SetParameterValue("P_Loop", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 130, true));
                    mydoc.SetParameterValue("P_Address", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 129, true));
                    mydoc.SetParameterValue("P_Identificazione", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 132, true));
                    mydoc.SetParameterValue("P_Label", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 133, true));
                    mydoc.SetParameterValue("P_Tipo", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 137, true));
                    mydoc.SetParameterValue("P_Zona", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 134, true));
                    mydoc.SetParameterValue("P_DataServ", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 142, true));
                    }

                else if (tipo == 8)
                    {
                    //stampa controllo iniziale
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLISTACONTROLLOINIZIALE.rpt");
                    // Tipos 8 and 10 pass only the title to the header; the main report gets its
                    // data but no parameters from here.
                    mydoc.Subreports[0].SetDataSource(ds);
                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    }
                else if (tipo == 9)
                    {
                    
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\RptWalkTest.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);

                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);

                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    // Par1 and Par2 both take index 129, so they receive the same text.
                    mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 129, true));
                    mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 129, true));
                    mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 131, true));
                    mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 132, true));
                    mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 133, true));
                    mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 134, true));
                    mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 135, true));
                    mydoc.SetParameterValue("Par8", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 136, true));
                    }
                else if (tipo == 10)
                    {
                    
                    mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportLISTACONTROLLOINIZIALE_B.rpt");
                    mydoc.Subreports[0].SetDataSource(ds);

                    DsX.Clear();
                    DsX.Tables.Add(dsMain.Tables[0].Copy());
                    mydoc.SetDataSource((DataTable)DsX.Tables[0]);

                    mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                    }
                    else if (tipo == 11)
                    {
                        // Same order as tipo 7. The parameter set adds P_Serialnumber and
                        // P_Cotaminazione and omits P_Identificazione.
                        mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportContaminazione.rpt");
                        DsX.Clear();
                        //Tabella Principale
                        DsX.Tables.Add(dsMain.Tables[0].Copy());

                        try
                        {
                            mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                        }
                        catch (CrystalDecisions.CrystalReports.Engine.EngineException E)
                        {
                            MessageBox.Show(E.Message);
                        }

                        mydoc.Subreports[0].SetDataSource(ds);

                        mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                        mydoc.SetParameterValue("P_Address", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 129, true));
                        mydoc.SetParameterValue("P_Loop", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 130, true));
                        mydoc.SetParameterValue("P_Serialnumber", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 132, true));
                        mydoc.SetParameterValue("P_Label", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 133, true));
                        mydoc.SetParameterValue("P_Tipo", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 137, true));
                        mydoc.SetParameterValue("P_Zona", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 134, true));
                        mydoc.SetParameterValue("P_Cotaminazione", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 154, true));
                    }
                    else if (tipo == 12)
                    {
                        // This branch fills Par1 to Par11 instead of named P_ parameters.
                        mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\RptLogger.rpt");
                        DsX.Clear();
                        //Tabella Principale
                        DsX.Tables.Add(dsMain.Tables[0].Copy());

                        try
                        {
                            mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                        }
                        catch (CrystalDecisions.CrystalReports.Engine.EngineException E)
                        {
                            MessageBox.Show(E.Message);
                        }

                        mydoc.Subreports[0].SetDataSource(ds);

                        mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                        // The first CercaStringa argument here is 210 instead of the 240 used
                        // elsewhere. The indices run from 100 to 110.
                        mydoc.SetParameterValue("Par1", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 100, true));
                        mydoc.SetParameterValue("Par2", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 101, true));
                        mydoc.SetParameterValue("Par3", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 102, true));
                        mydoc.SetParameterValue("Par4", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 103, true));
                        mydoc.SetParameterValue("Par5", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 104, true));
                        mydoc.SetParameterValue("Par6", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 105, true));
                        mydoc.SetParameterValue("Par7", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 106, true));
                        mydoc.SetParameterValue("Par8", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 107, true));
                        mydoc.SetParameterValue("Par9", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 108, true));
                        // Par10 takes index 110 and Par11 takes 109, so the last two slots are not
                        // in index order.
                        mydoc.SetParameterValue("Par10", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 110, true));
                        mydoc.SetParameterValue("Par11", StringheFunct.CercaStringa(210, this._DatiGlobali.StringheGlobali, 109, true));
                    }
                    else if (tipo == 13)
                    {
                        mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportDiagnosi.rpt");
                        DsX.Clear();
                        //Tabella Principale
                        DsX.Tables.Add(dsMain.Tables[0].Copy());

                        // The outer catch drops any exception other than EngineException thrown
                        // while binding, without a message, and the branch continues to the
                        // subreport.
                        try
                        {
                            try
                            {
                                mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                            }
                            catch (CrystalDecisions.CrystalReports.Engine.EngineException E)
                            {
                                MessageBox.Show(E.Message);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        mydoc.Subreports[0].SetDataSource(ds);

                        mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                        // Same P_ names as tipo 11 but with different indices, plus P_Allarme and
                        // P_Tensione.
                        mydoc.SetParameterValue("P_Address", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 101, true));
                        mydoc.SetParameterValue("P_Loop", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 102, true));
                        mydoc.SetParameterValue("P_Serialnumber", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 104, true));
                        mydoc.SetParameterValue("P_Label", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 105, true));
                        mydoc.SetParameterValue("P_Tipo", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 109, true));
                        mydoc.SetParameterValue("P_Zona", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 106, true));
                        mydoc.SetParameterValue("P_Cotaminazione", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 111, true));
                        mydoc.SetParameterValue("P_Allarme", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 110, true));
                        mydoc.SetParameterValue("P_Tensione", StringheFunct.CercaStringa(240, this._DatiGlobali.StringheGlobali, 112, true));
                    }
                    else if (tipo == 14)
                    {
                        // Parameters come from the caller's par list instead of string lookups.
                        mydoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"Rpt\ReportGruppiUscite.rpt");
                        DsX.Clear();
                        //Tabella Principale
                        DsX.Tables.Add(dsMain.Tables[0].Copy());

                        try
                        {
                            mydoc.SetDataSource((DataTable)DsX.Tables[0]);
                        }
                        catch (CrystalDecisions.CrystalReports.Engine.EngineException E)
                        {
                            MessageBox.Show(E.Message);
                        }

                        mydoc.Subreports[0].SetDataSource(ds);

                        mydoc.SetParameterValue("Par0", Titolo, mydoc.Subreports[0].Name);
                        // Pads par to 25 entries with "_vuoto" so that Par0 to Par24 all get a
                        // value. For example, a list of 3 entries gets 22 "_vuoto" strings
                        // appended, and the caller's list keeps them.
                        if (par.Count < 25)
                        {
                            for (int i = par.Count; i < 25; i++)
                            {
                                par.Add("_vuoto");
                            }
                        }
                        // x numbers entries by position: par[0] goes to Par0, par[1] to Par1, and
                        // so on. A list longer than 25 sends every entry, up to Par{Count-1}.
                        int x = 0;
                        foreach(string z in par)
                        {
                            // This two-argument call sets the main report's ParN. Par0 here is
                            // separate from the header subreport's Par0, which was set from Titolo
                            // just above.
                            mydoc.SetParameterValue("Par" + x,z);
                            ++x;
                        }
                    }

                // Reached only if nothing threw earlier in the try. An unmatched tipo also reaches
                // this line with no report loaded.
                CRViewer.ReportSource = mydoc;
                this.CRViewer.Refresh();
                }
                catch (Exception ex)
                {
                    // Reports failures such as a missing .rpt file or an empty dsMain. The form
                    // stays open, with an empty viewer when the failure came before the assignment
                    // above.
                    MessageBox.Show(ex.Message);
                }
            }
        
        /// <summary>
        /// Appends the single header row to ds.Tables[0]. The object array is positional, so it
        /// must stay in the column order set by CreaDataset: Img, then Stringa1 to Stringa5.
        /// Report_Int.File goes into the byte[] Img column, and Int1 to Int5 become strings.
        /// </summary>
        private void RiempiDatasetlogo(ref DataSet ds)
            {
           
            // Any failure is swallowed, including a ds with no tables or a value the Img column
            // cannot take. The ds is then left with no header row, and the caller is not told.
            try
                {
                System.Data.DataRowCollection dr = ds.Tables[0].Rows;
                dr.Add(new object[] { _Ram_Globale.Report_Int.File, _Ram_Globale.Report_Int.Int1.ToString(), _Ram_Globale.Report_Int.Int2.ToString(), _Ram_Globale.Report_Int.Int3.ToString(), _Ram_Globale.Report_Int.Int4.ToString(),_Ram_Globale.Report_Int.Int5.ToString()}); 
             return;
                }//try
            catch (Exception)
                {
                return;
                }//catch

            }//RiempiDatasetlogo

        /// <summary>
        /// Adds a named, empty table schema to ds. Only "Intestazione" is recognised; any other
        /// name leaves ds unchanged. Columns go to Tables[0], so ds must start with no tables, or
        /// they land on whatever table is first. A second call on the same ds throws
        /// DuplicateNameException from Tables.Add.
        /// </summary>
        public void CreaDataset(ref DataSet ds, string Tipo)
            {
            switch (Tipo)
                {
                case ("Intestazione"):

                    ds.Tables.Add("Intestazione");
                    ds.Tables[0].Columns.Add("Img", typeof(System.Byte[]));
                    // Columns added without a type default to string, which matches the ToString
                    // values RiempiDatasetlogo supplies.
                    ds.Tables[0].Columns.Add("Stringa1");
                    ds.Tables[0].Columns.Add("Stringa2");
                    ds.Tables[0].Columns.Add("Stringa3");         
                    ds.Tables[0].Columns.Add("Stringa4");
                    ds.Tables[0].Columns.Add("Stringa5");
                    break;

                }
            return;
            }//CreaDataset

        }//Class
    }//Namespace
