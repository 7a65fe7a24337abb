/*
 * Shows a chooser dialog that lists database records in a grid and hands the chosen row's id back
 * through _ID. The constructor waits for the form's Load event to fill the grid, using
 * riemiArchivioMetodo for TYPE 1 and riemiArchivioMetodo_HUSH for any other value. Each fill
 * method builds an in-memory DataTable of string columns and copies rows into it from an OleDb
 * query. It then binds the table to dgArchivio and sets column widths, headers and visibility by
 * column index. Ok copies cell 1 of the first selected row into _ID and hides the form, while
 * Annulla only hides it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FireGeniusPro
{
    public partial class FormArchivio : Form
    {
        public FormMain _main;
        /// <summary>
        /// Set only by btnOk_Click. It starts at -1 and keeps its last value when Annulla is
        /// pressed or no row is selected.
        /// </summary>
        public int _ID = -1;
        public bool Onload = true;
        public int _oldRow = -1;
        /// <summary>
        /// The constructor replaces this with the main form's instance, so every string lookup
        /// below uses the main form's string table.
        /// </summary>
        public globaldatatype _DatiGlobali = new globaldatatype();
        /// <summary>
        ///  Costruttore o metodo  FormArchivio.
        /// </summary>
        /// <param name="main">Parametro main inviato.</param>
        /// <param name="TYPE">Parametro TYPE inviato.</param>
        public FormArchivio(FormMain main,int TYPE)
        {
            InitializeComponent();
            _main = main;
            _DatiGlobali = _main._DatiGlobali;
            // TYPE 1 builds the full grid with models, description and info icon. Any other value
            // uses the HUSH layout, which only loads rows when TYPE is 2.
            // Filled once the form loads: the grid's columns are bound, and kept, only from then.
            Load += (s, e) =>
            {
                if (TYPE == 1)
                    riemiArchivioMetodo(ref dgArchivio, TYPE);
                else
                    riemiArchivioMetodo_HUSH(ref dgArchivio, TYPE);
            };

            // Captions are looked up at construction, before Load, so the buttons get their text
            // even if the grid fill later fails.
            btnOk.Text  = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 117, true);
            btnAnnulla.Text  = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 118, true);
        }


        /// <summary>
        ///  i riempi archivio metodo
        /// </summary>
        /// <param name="dg">Parametro dg inviato.</param>
        /// <param name="TYPE">Parametro TYPE inviato.</param>
        public void riemiArchivioMetodo(ref DataGridView dg,int TYPE)
        {
            // The empty catch swallows any exception raised during the fill, including one from a
            // failed or skipped query. The grid keeps whatever binding and formatting were reached
            // before the throw.
            try
            {

                // DataSet
                DataSet ds = new DataSet();
                ds.Tables.Add();
                DataColumn ColidProg;
                DataColumn ColidFs;
                DataColumn ColFsCode;
                DataColumn ColVersione;
                DataColumn ColModels;
                DataColumn ColDescription;
                ColidProg = new DataColumn("ID_PROGETTO", System.Type.GetType("System.String"));
                ColidFs = new DataColumn("FILESYSTEM_Id", System.Type.GetType("System.String"));
                ColFsCode = new DataColumn("FS_CODE", System.Type.GetType("System.String"));
                ColVersione = new DataColumn("VERSIONE", System.Type.GetType("System.String"));

                // Image 5 of imgSmall is converted to bytes once, and the same array object goes
                // into the Img cell of every row.
                System.Drawing.ImageConverter imgConIcon = new System.Drawing.ImageConverter();
                byte[] b1 = new byte[1];
                b1 = (byte[])imgConIcon.ConvertTo(imgSmall.Images[5], typeof(byte[]));

                ds.Tables[0].Columns.Add(ColidProg);
                ds.Tables[0].Columns.Add(ColidFs);
                ds.Tables[0].Columns.Add(ColFsCode);
                ds.Tables[0].Columns.Add(ColVersione);
                // Only TYPE 1 adds these three columns, for seven in all, which matches the seven
                // values added per row below.
                if (TYPE == 1)
                {
                    ColModels = new DataColumn("MODELS", System.Type.GetType("System.String"));
                    ColDescription = new DataColumn("DESCRIPTION", System.Type.GetType("System.String"));

                    ds.Tables[0].Columns.Add(ColModels);
                    ds.Tables[0].Columns.Add(ColDescription);
                    DataColumn ColImg = new DataColumn("Img", System.Type.GetType("System.Byte[]"));
                    ds.Tables[0].Columns.Add(ColImg);
                }


                DataSet objDataTableOut = new DataSet();
                System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
                // If the connection doesn't open, or TYPE is neither 1 nor 2, objDataTableOut
                // stays a DataSet with no tables. Tables[0] in the loop below then throws, and the
                // catch ends the fill with the grid unbound.
                Boolean opnDbFirst = Database.ApriChiudiConnessione(ref objConn, "", "", DrasaliaGeneral.PathDataDB(), true);
                if (opnDbFirst)
                {
                    //costruzione tabella inviare
                    if (TYPE == 1)
                        objDataTableOut = Database.LoadSIRENA_FS(0, "FILESYSTEM", objConn, -1);
                    else
                        if (TYPE == 2)
                        objDataTableOut = Database.LoadSIRENA_FS_HUSH(0, "FILESYSTEM_HS", objConn, 1, 1);
                }
                // The connection is closed whether or not the query ran, because the result rows
                // are already held in objDataTableOut.
                objConn.Close();


                if (TYPE == 1)
                {
                    for (int i = 0; i < objDataTableOut.Tables[0].Rows.Count; i++)
                    {

                        Object[] param = new Object[7];
                        param[0] = objDataTableOut.Tables[0].Rows[i][0].ToString();
                        param[1] = objDataTableOut.Tables[0].Rows[i][1].ToString();
                        if (TYPE == 1)
                            param[2] = objDataTableOut.Tables[0].Rows[i][2].ToString() + " " + StringheFunct.CercaStringa(301, _DatiGlobali.StringheGlobali, 100 +i , true);
                        else
                            param[2] = objDataTableOut.Tables[0].Rows[i][2].ToString();

                        // Source columns 3 and 4 are joined into one version string: "2" and "5"
                        // become "2.5".
                        param[3] = objDataTableOut.Tables[0].Rows[i][3].ToString() + "." + objDataTableOut.Tables[0].Rows[i][4].ToString();
                        param[4] = objDataTableOut.Tables[0].Rows[i][5].ToString();

                        param[5] = objDataTableOut.Tables[0].Rows[i][6].ToString();
                        param[6] = b1;
                        ds.Tables[0].Rows.Add(param);
                    }
                }
                else
                {
                    // Reached only when this method is called with a TYPE other than 1. The three
                    // values fill the first three columns, and Rows.Add leaves VERSIONE null.
                    for (int i = 0; i < objDataTableOut.Tables[0].Rows.Count; i++)
                    {

                        Object[] param = new Object[3];
                        param[0] = objDataTableOut.Tables[0].Rows[i][0].ToString();
                        param[1] = objDataTableOut.Tables[0].Rows[i][1].ToString();
                        param[2] = objDataTableOut.Tables[0].Rows[i][2].ToString();
                        ds.Tables[0].Rows.Add(param); 
                    }
                }

                // Binding auto-generates grid columns in the table's column order. Every
                // index-based setting below depends on the order in which the columns were added
                // above.
                dg.DataSource = ds.Tables[0];
                // Mono's grid makes no column for the icon's byte[] field: the info column is added.
                if (TYPE == 1 && !dg.Columns.Contains("Img"))
                    dg.Columns.Add(new DataGridViewImageColumn { Name = "Img", DataPropertyName = "Img" });

                // dimensioni Colonne fiksse
                dg.Columns[0].Width = 80;
                dg.Columns[1].Width = 100;
                dg.Columns[2].Width = 300;
                // read only
                dg.Columns[0].ReadOnly = true;
                dg.Columns[1].ReadOnly = true;
                dg.Columns[0].DefaultCellStyle.BackColor = Color.LightSteelBlue;
                dg.Columns[2].ReadOnly = true;
                dg.Columns[2].DefaultCellStyle.BackColor = Color.LightSteelBlue;


                dg.AllowUserToDeleteRows = false;
                dg.AllowUserToResizeRows = false;
                dg.Columns[2].HeaderText = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 105 , true);
                if (TYPE == 1)
                {
                   dg.Columns[3].HeaderText = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 137, true);
                   // MODELS and DESCRIPTION are hidden but keep their values, which the
                   // double-click handler reads from cells 4 and 5.
                   dg.Columns[4].Visible = false;
                   dg.Columns[5].Visible = false;
                   // Column 6 is the Img column, narrowed to fit the icon and given no header
                   // text.
                   dg.Columns[6].HeaderText = "";
                   dg.Columns[6].Width = 20;
                }
                    
                // sort modes Colonne
                dg.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                dg.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dg.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Column 0 (ID_PROGETTO) is hidden only for TYPE 1. Column 1 (FILESYSTEM_Id) is
                // hidden in every layout, yet it is the cell btnOk_Click reads as the chosen id.
                if (TYPE == 1)
                    dg.Columns[0].Visible = false;
                dg.Columns[1].Visible = false;

                dg.RowsDefaultCellStyle.SelectionBackColor = Color.DodgerBlue;
                dg.RowsDefaultCellStyle.SelectionForeColor = Color.White;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the grid for the layout used when TYPE isn't 1, with three string columns. Rows
        /// are loaded only for TYPE 2. Any other value leaves objDataTableOut with no tables, so
        /// the catch ends the fill and the grid is left empty.
        /// </summary>
        public void riemiArchivioMetodo_HUSH(ref DataGridView dg, int TYPE)
        {
            try
            {

                // DataSet
                DataSet ds = new DataSet();
                ds.Tables.Add();
                DataColumn ColidProg;
                DataColumn ColidFs;
                DataColumn ColFsCode;
                ColidProg = new DataColumn("ID_PROGETTO", System.Type.GetType("System.String"));
                ColidFs = new DataColumn("FILESYSTEM_Id", System.Type.GetType("System.String"));
                ColFsCode = new DataColumn("FS_CODE", System.Type.GetType("System.String"));
                ds.Tables[0].Columns.Add(ColidProg);
                ds.Tables[0].Columns.Add(ColidFs);
                ds.Tables[0].Columns.Add(ColFsCode);

                DataSet objDataTableOut = new DataSet();
                System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
                Boolean opnDbFirst = Database.ApriChiudiConnessione(ref objConn, "", "", DrasaliaGeneral.PathDataDB(), true);
                if (opnDbFirst)
                {
                    //costruzione tabella inviare
                    if (TYPE == 1)
                        objDataTableOut = Database.LoadSIRENA_FS(0, "FILESYSTEM", objConn, -1);
                    else
                        if (TYPE == 2)
                        objDataTableOut = Database.LoadSIRENA_FS_HUSH(0, "FILESYSTEM_HS", objConn, 1, 1);
                }
                objConn.Close();

                for (int i = 0; i < objDataTableOut.Tables[0].Rows.Count; i++)
                {
                    Object[] param = new Object[3];

                    // The first two source columns are swapped here. Grid column 0 shows source
                    // column 1, while the hidden column 1 receives source column 0, which
                    // btnOk_Click returns as _ID.
                    param[0] = objDataTableOut.Tables[0].Rows[i][1].ToString();
                    param[1] = objDataTableOut.Tables[0].Rows[i][0].ToString();
                    param[2] = objDataTableOut.Tables[0].Rows[i][2].ToString();
                    ds.Tables[0].Rows.Add(param);
                }

                dg.DataSource = ds.Tables[0];

                // dimensioni Colonne fiksse
                dg.Columns[0].Width = 80;
                dg.Columns[1].Width = 100;
                dg.Columns[2].Width = 300;
                // read only
                dg.Columns[0].ReadOnly = true;
                dg.Columns[1].ReadOnly = true;
                dg.Columns[0].DefaultCellStyle.BackColor = Color.LightSteelBlue;
                dg.Columns[2].ReadOnly = true;
                dg.Columns[2].DefaultCellStyle.BackColor = Color.LightSteelBlue;


                dg.AllowUserToDeleteRows = false;
                dg.AllowUserToResizeRows = false;
                // Headers reuse the string entries of the TYPE 1 layout's FS_CODE and VERSIONE
                // columns, but place them on columns 0 and 2.
                dg.Columns[0].HeaderText = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 105, true);
                dg.Columns[2].HeaderText = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 137, true);

                // sort modes Colonne
                dg.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                dg.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dg.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

                dg.Columns[1].Visible = false;

                dg.RowsDefaultCellStyle.SelectionBackColor = Color.DodgerBlue;
                dg.RowsDefaultCellStyle.SelectionForeColor = Color.White;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///  btns ok click
        /// </summary>
        /// <param name="sender">Parametro sender inviato.</param>
        /// <param name="e">Parametro e inviato.</param>
        private void btnOk_Click(object sender, EventArgs e)
        {

            // Only the first selected row is used; the designer sets FullRowSelect, so a selection
            // covers whole rows. Convert.ToInt32 parses the cell's string, so "42" gives 42. With
            // nothing selected the loop body never runs and _ID keeps its previous value.
            foreach (DataGridViewRow r in dgArchivio.SelectedRows)
            {
                _ID = Convert.ToInt32(r.Cells[1].Value);
                break;
            }
            // The form is hidden rather than disposed, so the instance and its _ID can still be
            // read after the dialog returns. The designer also gives this button DialogResult.OK.
            this.Hide();
        }

        /// <summary>
        ///  btnAnnulla click
        /// </summary>
        /// <param name="sender">Parametro sender inviato.</param>
        /// <param name="e">Parametro e inviato.</param>
        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            // Leaves _ID untouched. The designer gives this button DialogResult.Cancel, which the
            // caller sees as the dialog result.
            this.Hide();
        }

        private void dgArchivio_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)(sender);
            // Column 6 is the Img column, which exists only in the TYPE 1 layout. Cells 4 and 5
            // are the hidden MODELS and DESCRIPTION columns. Wired to the cell's double click
            // (Mono raises no content double click; a header's row index is -1).
            if (e.ColumnIndex == 6 && e.RowIndex >= 0)
            {
                FormInfo frmInfo = new FormInfo(_DatiGlobali);
                frmInfo.txtModels.Text = dgv.Rows[e.RowIndex].Cells[4].Value.ToString();
                // The text is split on ';' and piece 0 is skipped. "x;a;b" puts "a" and "b" on
                // separate lines, while a description with no ';' adds nothing.
                string[] dd = dgv.Rows[e.RowIndex].Cells[5].Value.ToString().Split(';');
                for (int i = 1; i < dd.Length; i++)
                    frmInfo.txtDescrption.Text += dd[i] + Environment.NewLine;

                // The info form is shown modally, so the archive grid is blocked until it closes.
                frmInfo.ShowDialog();
            }
        }
    }
}
