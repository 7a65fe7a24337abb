/*
 * Reads rows of the LISTACONTROLLOINIZIALE_B table over OleDb, always filtered by the solution id
 * held in RamGlobale.Soluzione plus a cluster and a node id. LoadLISTACONTROLLOINIZIALE_B also
 * filters by list id and copies each matching row into the in-memory record
 * RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg, turning numeric
 * columns into byte or uint. The other two methods write nothing to RamGlobale and hand back a
 * DataSet whose table is named "Tabella": one holds full rows for every list of the node, the
 * other only ID_LISTA, DATADA and DATAINTERVENTO. The caller supplies the connection;
 * DataAdapter.Fill opens a closed connection and closes it again afterwards. No method rethrows:
 * errors are shown in a message box, and each method signals failure in its own way (false, a
 * possibly empty DataSet, or null).
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Returns true once every matching row has been copied, including when no row matches, in
        /// which case the record is left untouched. Returns false after showing the message on any
        /// exception, such as a bad conversion, a failed query, or ID_CLUSTER or ID_NODO outside
        /// the LanCluster or Nodo ranges. Fields are assigned one at a time, so if a conversion
        /// throws partway through a row, the fields before it already hold that row's values and
        /// the rest keep their old ones.
        /// </summary>
        public static bool LoadLISTACONTROLLOINIZIALE_B(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LISTA, System.Data.OleDb.OleDbConnection miaConn)
        {

            System.Data.OleDb.OleDbCommand cmd2;
            System.Data.OleDb.OleDbDataAdapter adapter;
            DataSet ds = new DataSet();
            string strSQLQRY;


            bool ret = false;

            try
            {

                // The DataSet name and the table name given to Fill are both "Tabella"; the loop
                // below looks the table up by that name, so the two strings must stay in step.
                ds = new System.Data.DataSet("Tabella");

                strSQLQRY = "";
                // OleDb binds parameters by position, not by name, so the four ? markers are
                // filled in the order the AddWithValue calls run: solution, cluster, node, list.
                // Reordering either the markers or the calls swaps the filter values silently.
                strSQLQRY = strSQLQRY + "SELECT * " +
                          "FROM LISTACONTROLLOINIZIALE_B " +
                          " WHERE ID_SOLUZIONE=?" +
                          " AND ID_CLUSTER=?" +
                          " AND ID_NODO=?" +
                          " AND ID_LISTA=?";
                cmd2 = new System.Data.OleDb.OleDbCommand(strSQLQRY, miaConn);
                // The solution id comes from the global state rather than a parameter, so the same
                // cluster, node and list ids give different rows for different loaded solutions.
                cmd2.Parameters.AddWithValue("@ID_SOLUZIONE", RamGlobale.Soluzione.ID_SOLUZIONE);
                cmd2.Parameters.AddWithValue("@ID_CLUSTER", ID_CLUSTER);
                cmd2.Parameters.AddWithValue("@ID_NODO", ID_NODO);
                cmd2.Parameters.AddWithValue("@ID_LISTA", ID_LISTA);
                adapter = new System.Data.OleDb.OleDbDataAdapter(cmd2);
                System.Data.OleDb.OleDbCommandBuilder objCBuilder = new System.Data.OleDb.OleDbCommandBuilder(adapter);

                //Fill the dataset
                adapter.Fill(ds, "Tabella");
                int j = 0;
                // Every row writes to the same single record, which is not indexed by row or list.
                // If more than one row matched, the record would end up holding the last row in
                // the order the provider returned them.
                for (int i = 0; i < ds.Tables["Tabella"].Rows.Count; i++)
                {
                    // j gets the row's ID_LISTA, converted through its string form; a NULL here
                    // gives an empty string, and Convert.ToInt32 on an empty string throws, which
                    // ends the method with false.
                    j = Convert.ToInt32(ds.Tables["Tabella"].Rows[i]["ID_LISTA"].ToString());
                    // Numeric columns go through ToString and then Convert. A database NULL
                    // becomes an empty string and throws FormatException, and ToByte throws
                    // OverflowException above 255. For example PRESENTE = 1 gives "1" and then
                    // byte 1, while PRESENTE = 300 sends control to the catch.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.presente = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["PRESENTE"].ToString());
                    // DataDa and DataA are read as 32-bit unsigned, so a negative stored value
                    // throws OverflowException, and so does one above 4294967295.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.DataDa = Convert.ToUInt32(ds.Tables["Tabella"].Rows[i]["DATADA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.DataA = Convert.ToUInt32(ds.Tables["Tabella"].Rows[i]["DATAA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.TipoVerifica = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["TIPOVERIFICA"].ToString()); //TipoVerifica
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.PaginaA2 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["PAGINAA2"].ToString()); //PaginaA2
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.PaginaA3 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["PAGINAA3"].ToString()); //PaginaA3   
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.PaginaA4 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["PAGINAA4"].ToString()); //PaginaA4

                    // CommRag is read from the COMMREG column. Text columns use ToString alone, so
                    // a NULL becomes an empty string instead of an error.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.CommRag = ds.Tables["Tabella"].Rows[i]["COMMREG"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.CommIndirizzo = ds.Tables["Tabella"].Rows[i]["COMMINDIRIZZO"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.CommUbicazione = ds.Tables["Tabella"].Rows[i]["COMMUBICAZIONE"].ToString();
                    // Collettiva through Rischio follow the same byte rule as the flags above:
                    // NULL or a value outside 0 to 255 aborts the load.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Collettiva = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["COLLETTIVA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Indirizzata = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["INDIRIZZATA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Asd = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["ASD"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Estinzione = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["ESTINZIONE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Civile = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["CIVILE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Industriale = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["INDUSTRIALE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Rischio = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["RISCHIO"].ToString());

                    // DOC1 to DOC6 are byte columns, and their matching NOMEDOC1 to NOMEDOC6 text
                    // columns follow as strings.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc1 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DOC1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc2 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DOC2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc3 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DOC3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc4 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DOC4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc5 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DOC5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc6 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DOC6"].ToString());

                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc1 = ds.Tables["Tabella"].Rows[i]["NOMEDOC1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc2 = ds.Tables["Tabella"].Rows[i]["NOMEDOC2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc3 = ds.Tables["Tabella"].Rows[i]["NOMEDOC3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc4 = ds.Tables["Tabella"].Rows[i]["NOMEDOC4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc5 = ds.Tables["Tabella"].Rows[i]["NOMEDOC5"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc6 = ds.Tables["Tabella"].Rows[i]["NOMEDOC6"].ToString();
                    // Difformita, SoluzioneDiff and InfoComm are bytes, while Note1 and the eight
                    // GRUPPOVERIFICA name and function columns after them are plain strings.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Difformita = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["DIFFORMITA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.SoluzioneDiff = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["SOLUZIONEDIFF"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.InfoComm = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["INFOCOMM"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Note1 = ds.Tables["Tabella"].Rows[i]["NOTE1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome1 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome2 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome3 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome4 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz1 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz2 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz3 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz4 = ds.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ4"].ToString();
                    // DataIntervento uses the same unsigned 32-bit conversion as DataDa and DataA.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.DataIntervento = Convert.ToUInt32(ds.Tables["Tabella"].Rows[i]["DATAINTERVENTO"].ToString());
                    // A2CHECK1 to A2CHECK13 are all read as bytes, each failing the whole load on
                    // NULL or overflow.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check1 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check2 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check3 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check4 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check5 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check6 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK6"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check7 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK7"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check8 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK8"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check9 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK9"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check10 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK10"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check11 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK11"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check12 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK12"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check13 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A2CHECK13"].ToString());
                    // Only A2NOTEAZIONI 1 to 4, 9 and 11 to 13 are read here. The fields for the
                    // other numbers, if the record has them, keep whatever value they already
                    // held.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni1 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni2 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni3 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni4 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni9 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI9"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni11 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI11"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni12 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI12"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni13 = ds.Tables["Tabella"].Rows[i]["A2NOTEAZIONI13"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Note = ds.Tables["Tabella"].Rows[i]["A2NOTE"].ToString();

                    // A4CHECK1 to A4CHECK15 are read as bytes under the same conversion rules as
                    // the A2 checks.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check1 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check2 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check3 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check4 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check5 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check6 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK6"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check7 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK7"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check8 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK8"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check9 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK9"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check10 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK10"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check11 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK11"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check12 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK12"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check13 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK13"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check14 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK14"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check15 = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4CHECK15"].ToString());
                    // Only A4NOTEAZIONI 1 to 4 and 7 to 12 are read, so numbers 5 and 6 are not
                    // loaded by this method.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni1 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni2 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni3 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni4 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni7 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI7"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni8 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI8"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni9 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI9"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni10 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI10"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni11 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI11"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni12 = ds.Tables["Tabella"].Rows[i]["A4NOTEAZIONI12"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Note = ds.Tables["Tabella"].Rows[i]["A4NOTE"].ToString();
                    // A4AsdTime is a byte like the checks, so it is limited to 0 to 255.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4AsdTime = Convert.ToByte(ds.Tables["Tabella"].Rows[i]["A4ASDTIME"].ToString());
                }

                adapter = null;
                cmd2 = null;
                ds = null;
                // True means the query ran and every returned row converted. It does not mean a
                // row was found, so a caller that needs a record must check for that some other
                // way.
                return true;
            }
            catch (System.Exception ex) //se qualunque errore termina C
            {
                // The message box is modal and runs on the calling thread, so a failure blocks
                // until the user closes it. Callers only ever see false, never the exception.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns all columns for every list of the node, with no ID_LISTA filter, in a table
        /// named "Tabella", and writes nothing to RamGlobale. On error it shows the message and
        /// still returns the DataSet, which may be empty or partly filled. Callers therefore cannot
        /// tell a failure from a node with no lists by the return value.
        /// </summary>
        public static System.Data.DataSet LoadLISTACONTROLLOINIZIALE_B_DATASET(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,System.Data.OleDb.OleDbConnection miaConn)
        {

            System.Data.OleDb.OleDbCommand cmd2;
            System.Data.OleDb.OleDbDataAdapter adapter;
            DataSet ds = new DataSet();
            string strSQLQRY;


            bool ret = false;

            try
            {

                ds = new System.Data.DataSet("Tabella");

                strSQLQRY = "";
                // Three positional markers, bound in the order solution, cluster, node by the
                // calls below.
                strSQLQRY = strSQLQRY + "SELECT * " +
                          "FROM LISTACONTROLLOINIZIALE_B " +
                          " WHERE ID_SOLUZIONE=?" +
                          " AND ID_CLUSTER=?" +
                          " AND ID_NODO=?";
                cmd2 = new System.Data.OleDb.OleDbCommand(strSQLQRY, miaConn);
                cmd2.Parameters.AddWithValue("@ID_SOLUZIONE", RamGlobale.Soluzione.ID_SOLUZIONE);
                cmd2.Parameters.AddWithValue("@ID_CLUSTER", ID_CLUSTER);
                cmd2.Parameters.AddWithValue("@ID_NODO", ID_NODO);
                adapter = new System.Data.OleDb.OleDbDataAdapter(cmd2);
                System.Data.OleDb.OleDbCommandBuilder objCBuilder = new System.Data.OleDb.OleDbCommandBuilder(adapter);

                // Fill creates the "Tabella" table inside ds from the result. Callers read the
                // rows through ds.Tables["Tabella"].
                adapter.Fill(ds, "Tabella");                
                adapter = null;
                cmd2 = null;                
                return ds;
            }
            catch (System.Exception ex) //se qualunque errore termina C
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return ds;
            }
        }
        
        /// <summary>
        /// Returns one row per matching list with only ID_LISTA, DATADA and DATAINTERVENTO, in the
        /// table "Tabella", which is enough to show a list of a node's lists without loading every
        /// column. On error it returns null, unlike LoadLISTACONTROLLOINIZIALE_B_DATASET, so
        /// callers must check for null before reading Tables.
        /// </summary>
        public static System.Data.DataSet LoadLISTACONTROLLOINIZIALE_B_TESTATA(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {

            System.Data.OleDb.OleDbCommand cmd2;
            System.Data.OleDb.OleDbDataAdapter adapter;
            DataSet ds = new DataSet();
            string strSQLQRY;


            bool ret = false;

            try
            {

                ds = new System.Data.DataSet("Tabella");
                strSQLQRY = "";
                // Only these three columns are selected, so any code that reads this DataSet
                // expecting other columns will find them missing.
                strSQLQRY = strSQLQRY + "SELECT ID_LISTA, DATADA, DATAINTERVENTO " + 
                          " FROM LISTACONTROLLOINIZIALE_B " +
                          " WHERE ID_SOLUZIONE=?" +
                          " AND ID_CLUSTER=?" +
                          " AND ID_NODO=?";
                cmd2 = new System.Data.OleDb.OleDbCommand(strSQLQRY, miaConn);
                cmd2.Parameters.AddWithValue("@ID_SOLUZIONE", RamGlobale.Soluzione.ID_SOLUZIONE);
                cmd2.Parameters.AddWithValue("@ID_CLUSTER", ID_CLUSTER);
                cmd2.Parameters.AddWithValue("@ID_NODO", ID_NODO);
                adapter = new System.Data.OleDb.OleDbDataAdapter(cmd2);
                System.Data.OleDb.OleDbCommandBuilder objCBuilder = new System.Data.OleDb.OleDbCommandBuilder(adapter);

                adapter.Fill(ds, "Tabella");
                adapter = null;
                cmd2 = null;
                return ds;
            }
            catch (System.Exception ex) //se qualunque errore termina C
            {
                // Setting ds to null makes the error path return null instead of the empty DataSet
                // created above.
                ds = null;
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return ds;
            }
        }                


    }
}
