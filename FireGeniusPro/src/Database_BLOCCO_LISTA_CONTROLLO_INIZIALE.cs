/*
 * Loads one stored check-list record from the LISTACONTROLLOINIZIALE table into the in-memory
 * structure held by the caller's Tag_RAM_Globale. The single method builds a parameterised OleDb
 * query keyed by the current solution id plus the cluster, node and list ids. It fills a DataSet
 * through an OleDbDataAdapter, then copies the named columns of each returned row into
 * LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg. Flag and check columns become
 * bytes, three columns become unsigned integers and the rest become strings. The caller supplies
 * and owns the connection, and must have RamGlobale.Soluzione.ID_SOLUZIONE set beforehand because
 * it is part of the filter. Any failure is shown in a message box and turned into a false return
 * instead of an exception.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Returns true when the query and every conversion succeed, including when no row matches,
        /// and returns false after showing the exception text. ID_CLUSTER and ID_NODO act both as
        /// SQL filter values and as indexes into LanCluster and Nodo, so they must be valid for
        /// both. An out-of-range index throws and ends in the same false path. ID_LISTA only
        /// filters the query and does not pick a slot in memory, so every list loaded for a node
        /// lands in the same ListaControlloInizialePrg.
        /// </summary>
        public static bool LoadLISTACONTROLLOINIZIALE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LISTA, System.Data.OleDb.OleDbConnection miaConn)
        {

            System.Data.OleDb.OleDbCommand myComm;
            System.Data.OleDb.OleDbDataAdapter myAdapter;

            DataSet myDataSet = new DataSet();

            string szSQL;

            bool funzStatoRitornoLOAD = false;

            // The try covers everything from building the command to the last field copy, so no
            // exception from this method reaches the caller; every failure becomes a false result.
            try
            {
                // The table name Tabella given here is used again by Fill and by every row lookup
                // below. A change to this string must be made in all of those places, or the
                // lookups fail at run time and end in the catch block.
                myDataSet = new DataSet("Tabella");

                szSQL = "";

                // OleDb binds the ? placeholders strictly by position, so the four values added
                // below must follow the same order: ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_LISTA.
                // SELECT * returns every column and the loop ignores any it does not name. A
                // column that the loop names but the table lacks raises an ArgumentException at
                // that lookup, which leads to a false return.
                szSQL = szSQL + "SELECT * FROM LISTACONTROLLOINIZIALE " +
                " WHERE " +
                " ID_SOLUZIONE=? " +
                " AND ID_CLUSTER=? " +
                " AND ID_NODO=? " +
                " AND ID_LISTA=?";

                // The command is tied to the caller's connection but does not open it; opening and
                // closing are handled by the adapter's Fill call below.
                myComm = new OleDbCommand(szSQL, miaConn);
                // The names passed to AddWithValue are only labels, because OleDb matches
                // parameters by position. AddWithValue infers each OleDb type from the .NET value,
                // so the solution id is sent with the type of the Soluzione field and the three
                // int arguments are sent as integers.
                myComm.Parameters.AddWithValue("@ID_SOLUZIONE", RamGlobale.Soluzione.ID_SOLUZIONE);
                myComm.Parameters.AddWithValue("@ID_CLUSTER", ID_CLUSTER);
                myComm.Parameters.AddWithValue("@ID_NODO", ID_NODO);
                myComm.Parameters.AddWithValue("@ID_LISTA", ID_LISTA);

                myAdapter = new OleDbDataAdapter(myComm);

                OleDbCommandBuilder builder = new OleDbCommandBuilder(myAdapter);


                // Fill opens the connection if it is closed and closes it again afterwards; it
                // leaves an already open connection open. The caller may therefore pass miaConn in
                // either state. A null or unusable connection throws here and ends in the catch
                // block. When no row matches, the table is created with zero rows and the loop
                // below does nothing.
                myAdapter.Fill(myDataSet, "Tabella");

                int count = 0;

                // Every row writes to the same ListaControlloInizialePrg of the chosen node, so
                // with several matching rows each one overwrites the previous one. With two rows,
                // the values left in memory are those of the second row returned. Nothing is
                // cleared before the copy, so a field that is not assigned in this loop keeps its
                // previous content.
                for (int i = 0; i < myDataSet.Tables["Tabella"].Rows.Count; i++)
                {
                    count = Convert.ToInt32(myDataSet.Tables["Tabella"].Rows[i]["ID_LISTA"].ToString());

                    // Flag and numeric columns go through ToString and then Convert.ToByte. A NULL
                    // column comes back as DBNull, whose ToString is the empty string, and
                    // Convert.ToByte of an empty string throws FormatException. A stored 256 or -1
                    // throws OverflowException, while a stored 1 becomes byte 1. On either
                    // exception the fields already assigned in this row stay changed, so the
                    // structure can be partly updated when false is returned.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.presente = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["PRESENTE"].ToString());
                    // DATADA and DATAA, and later DATAINTERVENTO, are parsed with Convert.ToUInt32
                    // from their text form. A negative value such as -1 throws OverflowException,
                    // and a NULL, which arrives as an empty string, throws FormatException; both
                    // end in the catch block.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.DataDa = Convert.ToUInt32(myDataSet.Tables["Tabella"].Rows[i]["DATADA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.DataA = Convert.ToUInt32(myDataSet.Tables["Tabella"].Rows[i]["DATAA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.TipoVerifica = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["TIPOVERIFICA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.PaginaA2 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["PAGINAA2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.PaginaA3 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["PAGINAA3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.PaginaA4 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["PAGINAA4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Allegati = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["ALLEGATI"].ToString());
                    // Text columns are copied with ToString alone, so a NULL arrives as an empty
                    // string rather than null and never throws. The value stored in CommRag is
                    // read from the column named COMMREG.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.CommRag = myDataSet.Tables["Tabella"].Rows[i]["COMMREG"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.CommIndirizzo = myDataSet.Tables["Tabella"].Rows[i]["COMMINDIRIZZO"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.CommUbicazione = myDataSet.Tables["Tabella"].Rows[i]["COMMUBICAZIONE"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Collettiva = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["COLLETTIVA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Indirizzata = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["INDIRIZZATA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Asd = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["ASD"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Estinzione = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["ESTINZIONE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Civile = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["CIVILE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Industriale = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["INDUSTRIALE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Rischio = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["RISCHIO"].ToString());
                    // The six DOCn bytes, numbered 1 to 6, are followed by six NOMEDOCn strings
                    // with the same numbers, read in the same order.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc1 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DOC1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc2 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DOC2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc3 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DOC3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc4 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DOC4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc5 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DOC5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc6 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DOC6"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc1 = myDataSet.Tables["Tabella"].Rows[i]["NOMEDOC1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc2 = myDataSet.Tables["Tabella"].Rows[i]["NOMEDOC2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc3 = myDataSet.Tables["Tabella"].Rows[i]["NOMEDOC3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc4 = myDataSet.Tables["Tabella"].Rows[i]["NOMEDOC4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc5 = myDataSet.Tables["Tabella"].Rows[i]["NOMEDOC5"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc6 = myDataSet.Tables["Tabella"].Rows[i]["NOMEDOC6"].ToString();
                    // DIFFORMITA, SOLUZIONEDIFF and INFOCOMM follow the byte rule above: empty or
                    // out-of-range text stops the copy at that column.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Difformita = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["DIFFORMITA"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.SoluzioneDiff = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["SOLUZIONEDIFF"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.InfoComm = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["INFOCOMM"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Note1 = myDataSet.Tables["Tabella"].Rows[i]["NOTE1"].ToString();
                    // The four GRUPPOVERIFICANOMEn columns and the four GRUPPOVERIFICAFUNZn
                    // columns, each numbered 1 to 4, are copied as text, so NULL entries become
                    // empty strings.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome1 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome2 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome3 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome4 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICANOME4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz1 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz2 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz3 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz4 = myDataSet.Tables["Tabella"].Rows[i]["GRUPPOVERIFICAFUNZ4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.DataIntervento = Convert.ToUInt32(myDataSet.Tables["Tabella"].Rows[i]["DATAINTERVENTO"].ToString());
                    // The A2 block reads check bytes 1 to 18, then note strings 1 to 18, then the
                    // single A2NOTE text, so each check read here has a note with the same number.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check1 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check2 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check3 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check4 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check5 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check6 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK6"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check7 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK7"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check8 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK8"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check9 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK9"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check10 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK10"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check11 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK11"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check12 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK12"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check13 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK13"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check14 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK14"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check15 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK15"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check16 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK16"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check17 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK17"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check18 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A2CHECK18"].ToString());
                    // The A2NOTEAZIONIn strings run from 1 to 18, matching the check numbers read
                    // just above, and do not throw on NULL.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni1 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni2 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni3 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni4 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni5 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI5"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni6 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI6"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni7 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI7"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni8 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI8"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni9 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI9"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni10 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI10"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni11 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI11"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni12 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI12"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni13 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI13"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni14 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI14"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni15 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI15"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni16 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI16"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni17 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI17"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni18 = myDataSet.Tables["Tabella"].Rows[i]["A2NOTEAZIONI18"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Note = myDataSet.Tables["Tabella"].Rows[i]["A2NOTE"].ToString();
                    // The A3 block reads check bytes 1 to 17. It reads only note numbers 1 to 5, 9
                    // to 13 and 15 to 17, then A3NOTE. Anything in ListaControlloInizialePrg that
                    // this block does not assign keeps its earlier value.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check1 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check2 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check3 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check4 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check5 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check6 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK6"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check7 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK7"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check8 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK8"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check9 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK9"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check10 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK10"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check11 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK11"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check12 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK12"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check13 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK13"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check14 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK14"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check15 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK15"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check16 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK16"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check17 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A3CHECK17"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni1 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni2 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni3 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni4 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni5 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI5"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni9 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI9"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni10 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI10"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni11 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI11"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni12 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI12"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni13 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI13"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni15 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI15"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni16 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI16"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni17 = myDataSet.Tables["Tabella"].Rows[i]["A3NOTEAZIONI17"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Note = myDataSet.Tables["Tabella"].Rows[i]["A3NOTE"].ToString();
                    // The A4 block reads check bytes 1 to 15, notes 1 to 4 and 7 to 12, then
                    // A4NOTE, and ends with the A4ASDTIME byte.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check1 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK1"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check2 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK2"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check3 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK3"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check4 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK4"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check5 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK5"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check6 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK6"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check7 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK7"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check8 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK8"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check9 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK9"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check10 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK10"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check11 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK11"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check12 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK12"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check13 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK13"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check14 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK14"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check15 = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4CHECK15"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni1 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI1"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni2 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI2"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni3 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI3"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni4 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI4"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni7 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI7"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni8 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI8"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni9 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI9"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni10 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI10"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni11 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI11"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni12 = myDataSet.Tables["Tabella"].Rows[i]["A4NOTEAZIONI12"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Note = myDataSet.Tables["Tabella"].Rows[i]["A4NOTE"].ToString();
                    // A4ASDTIME is the last column read for each row. Like the other byte columns,
                    // it must hold text for a whole number from 0 to 255, or the row copy stops
                    // here with fields 1 through the previous one already set.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4AsdTime = Convert.ToByte(myDataSet.Tables["Tabella"].Rows[i]["A4ASDTIME"].ToString());
                }

                // These assignments only drop the local references to the adapter, command and
                // data set. The connection belongs to the caller and is neither closed nor
                // disposed here. Fill has already put the connection back in the open or closed
                // state it was in before.
                myAdapter = null;
                myComm = null;
                myDataSet = null;

                // True is returned whether zero, one or several rows were found. It signals only
                // that no exception occurred, so a caller cannot tell from the result alone
                // whether a record existed.
                return true;

            }
            catch (Exception errore)
            {
                // Any exception from the query, a missing column, a conversion or an index ends
                // here. Its message is shown in a modal message box, which blocks the calling
                // thread until the user closes it.
                System.Windows.Forms.MessageBox.Show(errore.Message.ToString());
                // False is returned after the message box closes. Fields assigned before the
                // failure are not rolled back, so callers that need a consistent structure must
                // reload or reset it themselves.
                return false;
            }
        }


    }
}
