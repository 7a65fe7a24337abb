/*
 * Writes per-node data from the in-memory RamGlobale.LanCluster[cluster].Nodo[node] structure into
 * an OLE DB database, with every row keyed by solution id, cluster and node. Each save method
 * replaces data rather than appending to it: it deletes the node's existing rows, then inserts
 * fresh ones built from memory, so running a save twice leaves one copy. The checklist save binds
 * its text values as positional parameters through a helper. That helper appends to a shared list
 * in the same order as the placeholders in the SQL. When an existing list id is given, the
 * checklist delete and insert run in one transaction. The group saves write rows either through a
 * DataSet and command builder or with one INSERT per row. Each method returns true on success; on
 * any exception it shows the message in a message box and returns false.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

using System.Data;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Adds the value to the caller's parameter list and returns a "?" placeholder to splice
        /// into the SQL text. OLE DB binds "?" markers by position, so the order of calls must
        /// match the order of the placeholders in the statement. A null value becomes an empty
        /// string and any other value is stored as its ToString() text, so every parameter added
        /// this way is a string.
        /// </summary>
        private static string AggiungiParametroTesto(List<object> parametri, object valore)
        {
            parametri.Add(valore == null ? "" : valore.ToString());
            return "?";
        }

        /// <summary>
        /// Writes the node's ListaControlloInizialeBPrg record as one row of
        /// LISTACONTROLLOINIZIALE_B. With an existing ID_LISTA it deletes that row and reinserts
        /// under the same id inside a transaction. With -1 it takes an id from GetMaxID and inserts
        /// without a transaction.
        /// </summary>
        public static Boolean SaveLISTACONTROLLOINIZIALE_B(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LISTA, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            String SQLString;
            bool trovato = false;
            // Stays null when no delete runs, which is why the commit and rollback below check for
            // null first.
            OleDbTransaction transazione = null;
            try
            {
                SQLString = "";
                int ListaDaAggiornare = 0;
                // -1 selects the path for a list that has no stored id yet.
                if (ID_LISTA != -1)
                {
                    // Only the row for this one list id is removed, so other lists of the same
                    // solution, cluster and node are kept. "DELETE * FROM" is the Access/Jet form
                    // of DELETE.
                    SQLString = "" + "DELETE * FROM LISTACONTROLLOINIZIALE_B " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO +
                              " AND ID_LISTA=" + ID_LISTA;
                    // The transaction is opened only when there is a row to delete. OleDbCommand
                    // requires any command on a connection with a pending local transaction to
                    // carry that transaction, which is why the insert below is also given
                    // transazione.
                    transazione = miaConn.BeginTransaction();
                    myCommand = new OleDbCommand(SQLString, miaConn, transazione);
                    myCommand.ExecuteNonQuery();
                    ListaDaAggiornare = ID_LISTA;
                }
                else
                {
                    // The new row's list id is taken from GetMaxID, queried on the ID_LISTA column
                    // of this table for the same solution, cluster and node.
                    ListaDaAggiornare = GetMaxID(miaConn, "[LISTACONTROLLOINIZIALE_B]", "ID_LISTA", ID_CLUSTER, ID_NODO, RamGlobale.Soluzione.ID_SOLUZIONE);
                }

                // Only a record with presente equal to 1 is inserted. On the existing-id path with
                // presente not 1, the row has already been deleted and nothing replaces it, so the
                // commit removes that list from the database.
                if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.presente == 1)
                {
                    // Receives the text values in the order their placeholders are appended below;
                    // it must stay in step with the SQL text.
                    List<object> parametri = new List<object>();
                    SQLString = "";
                    // The column list and the value list built below must line up one to one, so
                    // adding or moving a column means changing both in the same position.
                    SQLString += "INSERT INTO [LISTACONTROLLOINIZIALE_B] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LISTA], [PRESENTE],[DATADA],[DATAA],[TIPOVERIFICA],[PAGINAA2],[PAGINAA3],[PAGINAA4]";
                    SQLString += ",[COMMREG],[COMMINDIRIZZO],[COMMUBICAZIONE],[COLLETTIVA ],[INDIRIZZATA],[ASD],[ESTINZIONE],[CIVILE],[INDUSTRIALE],[RISCHIO],[DOC1],[DOC2],[DOC3],[DOC4],[DOC5],[DOC6],[NOMEDOC1],[NOMEDOC2],[NOMEDOC3]";
                    SQLString += ",[NOMEDOC4],[NOMEDOC5],[NOMEDOC6],[DIFFORMITA ],[SOLUZIONEDIFF],[INFOCOMM],[NOTE1],[GRUPPOVERIFICANOME1],[GRUPPOVERIFICANOME2],[GRUPPOVERIFICANOME3],[GRUPPOVERIFICANOME4],[GRUPPOVERIFICAFUNZ1],[GRUPPOVERIFICAFUNZ2],[GRUPPOVERIFICAFUNZ3]";
                    SQLString += ",[GRUPPOVERIFICAFUNZ4],[DATAINTERVENTO],[A2CHECK1],[A2CHECK2],[A2CHECK3],[A2CHECK4],[A2CHECK5],[A2CHECK6],[A2CHECK7],[A2CHECK8],[A2CHECK9],[A2CHECK10],[A2CHECK11],[A2CHECK12],[A2CHECK13]";
                    SQLString += ",[A2NOTEAZIONI1],[A2NOTEAZIONI2],[A2NOTEAZIONI3],[A2NOTEAZIONI4],[A2NOTEAZIONI9],[A2NOTEAZIONI11]";
                    SQLString += ",[A2NOTEAZIONI12],[A2NOTEAZIONI13],[A2NOTE]";
                    SQLString += ",[A4CHECK1],[A4CHECK2]";
                    SQLString += ",[A4CHECK3],[A4CHECK4],[A4CHECK5],[A4CHECK6],[A4CHECK7],[A4CHECK8],[A4CHECK9],[A4CHECK10],[A4CHECK11],[A4CHECK12],[A4CHECK13],[A4CHECK14],[A4CHECK15],[A4NOTEAZIONI1],[A4NOTEAZIONI2]";
                    SQLString += ",[A4NOTEAZIONI3],[A4NOTEAZIONI4],[A4NOTEAZIONI7],[A4NOTEAZIONI8],[A4NOTEAZIONI9],[A4NOTEAZIONI10],[A4NOTEAZIONI11],[A4NOTEAZIONI12],[A4NOTE],[A4ASDTIME]) values (";
                    // Non-text fields are concatenated straight into the SQL as their string form,
                    // while text fields go through the helper. For example, with solution 5,
                    // cluster 0, node 2, list 7 and presente 1, the text so far reads "values
                    // (5,0,2,7,1,".
                    SQLString += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    SQLString += ID_CLUSTER + ",";
                    SQLString += ID_NODO + ",";
                    // This is ID_LISTA on both paths: the caller's id when a row was deleted, or
                    // the GetMaxID result for a new list.
                    SQLString += ListaDaAggiornare + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.presente + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.DataDa + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.DataA + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.TipoVerifica + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.PaginaA2 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.PaginaA3 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.PaginaA4 + ",";
                    // First text placeholder, bound to the COMMREG column. Every later
                    // AggiungiParametroTesto call adds the next positional parameter.
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.CommRag) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.CommIndirizzo) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.CommUbicazione) + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Collettiva + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Indirizzata + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Asd + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Estinzione + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Civile + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Industriale + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Rischio + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc1 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc2 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc3 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc4 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc5 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.doc6 + ",";
                    // The six document names are text and are bound as parameters, while the doc1
                    // to doc6 values just above them are concatenated.
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc1) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc2) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc3) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc4) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc5) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Nomedoc6) + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Difformita + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.SoluzioneDiff + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.InfoComm + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.Note1) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome1) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome2) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome3) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaNome4) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz1) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz2) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz3) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.GruppoVerificaFunz4) + ",";
                    // DataIntervento is concatenated like the other non-text fields rather than
                    // bound.
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.DataIntervento + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check1 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check2 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check3 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check4 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check5 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check6 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check7 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check8 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check9 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check10 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check11 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check12 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Check13 + ",";
                    // The A2 note fields skip some numbers (5 to 8 and 10). They must match the
                    // A2NOTEAZIONI columns named in the column list exactly.
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni1) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni2) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni3) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni4) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni9) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni11) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni12) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2NoteAzioni13) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A2Note) + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check1 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check2 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check3 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check4 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check5 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check6 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check7 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check8 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check9 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check10 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check11 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check12 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check13 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check14 + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Check15 + ",";
                    // The A4 note fields likewise skip 5 and 6, matching the A4NOTEAZIONI columns
                    // listed above.
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni1) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni2) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni3) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni4) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni7) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni8) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni9) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni10) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni11) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4NoteAzioni12) + ",";
                    SQLString += AggiungiParametroTesto(parametri, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4Note) + ",";
                    // This is the last value, so it has no trailing comma before the closing
                    // parenthesis.
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialeBPrg.A4AsdTime;
                    SQLString += ")";
                    // On the new-list path transazione is null, so the insert then runs on its own
                    // outside any transaction.
                    myCommand = new OleDbCommand(SQLString, miaConn, transazione);
                    // Parameters are added in list order. The "?" name carries no meaning, because
                    // OLE DB matches parameters by position.
                    foreach (object valore in parametri)
                        myCommand.Parameters.AddWithValue("?", valore);
                    // If this insert throws after the delete has run, the transaction is rolled
                    // back and the old row is kept.
                    myCommand.ExecuteNonQuery();
                }

                myCommand = null;

                myDataSet = null;
                // Only the existing-id path has a transaction to commit. On the new-list path the
                // insert has already taken effect.
                if (transazione != null) transazione.Commit();
                return true;
            }
            catch (Exception mErrore)
            {
                // The rollback is in its own try so that a failure while rolling back cannot
                // replace the original error, which is shown next.
                if (transazione != null) { try { transazione.Rollback(); } catch (Exception) { } }
                MessageBox.Show(mErrore.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the node's GROUPMATRIX rows with 240 rows built from GrupMatrix. Each row holds
        /// 240 values in columns VALUE1 to VALUE240. The delete and the adapter update run as
        /// separate statements with no transaction.
        /// </summary>
        public static Boolean SaveGroupMatrix(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            String SQLString;
            bool trovato = false;
            try
            {


                // The DataSet and the table inside it are both named "Tabella", and Fill and
                // Update refer to the table by that name.
                myDataSet = new DataSet("Tabella");
                // Removes every matrix row for this solution, cluster and node before the full set
                // is written again.
                SQLString = "DELETE * FROM GROUPMATRIX " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(SQLString, miaConn);
                myCommand.ExecuteNonQuery();

                // After the delete this SELECT returns no rows. Fill still loads the table's
                // columns, so NewRow has every VALUE column. The command builder also derives the
                // INSERT used by Update from this SELECT.
                SQLString = "" + "SELECT * FROM GROUPMATRIX " +
                             " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                             " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                myCommand = new OleDbCommand(SQLString, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);
                OleDbCommandBuilder myCommandBuilder = new OleDbCommandBuilder(myDataAdapter);
                myDataAdapter.Fill(myDataSet, "Tabella");

                // The loop index is written to both ID_ROW and ID_COLUMN, so row 7 is stored with
                // ID_ROW 7 and ID_COLUMN 7.
                for (int myRow = 0; myRow < 240; myRow++)
                {
                    DataRow miadataRow;
                    miadataRow = myDataSet.Tables["Tabella"].NewRow();
                    miadataRow["ID_SOLUZIONE"] = RamGlobale.Soluzione.ID_SOLUZIONE;
                    miadataRow["ID_CLUSTER"] = ID_CLUSTER;
                    miadataRow["ID_NODO"] = ID_NODO;
                    miadataRow["ID_ROW"] = myRow;
                    miadataRow["ID_COLUMN"] = myRow;
                    for (int myCol = 0; myCol < 240; myCol++)
                    {
                        // Column names are 1-based while Row is 0-based: myCol 0 writes Row[0]
                        // into VALUE1, and myCol 239 writes Row[239] into VALUE240.
                        miadataRow["VALUE" + (myCol + 1).ToString()] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupMatrix[myRow].Row[myCol];
                    }

                    // Rows added this way are in the Added state, so Update sends one INSERT for
                    // each of them.
                    myDataSet.Tables["Tabella"].Rows.Add(miadataRow);
                }

                // A fresh adapter and builder are made over the same SELECT command. Update
                // generates its INSERT from that command.
                myDataAdapter = new OleDbDataAdapter(myCommand);
                myCommandBuilder = new OleDbCommandBuilder(myDataAdapter);

                // Sends all 240 new rows to the database in one Update call.
                myDataAdapter.Update(myDataSet, "Tabella");
                myDataAdapter = null;
                myCommand = null;

                myDataSet = null;
                return true;
            }
            catch (Exception mErrore)
            {
                MessageBox.Show(mErrore.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the node's GROUPLIST rows with 1000 rows taken from GrupList, using one INSERT
        /// per row. The row index becomes ID_GROUPLIST. The delete runs only if the preceding
        /// SELECT found at least one row.
        /// </summary>
        public static Boolean SaveGruppiList(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            String SQLString;
            bool trovato = false;
            try
            {
                SQLString = "" + "SELECT * FROM GROUPLIST " +
                             " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                             " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(SQLString, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);

                // Fill with no table name creates Tables[0]. Its row count only decides whether
                // the delete below is needed.
                myDataAdapter.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;

                myCommand = null;
                myDataAdapter = null;

                if (trovato)
                {
                    // Deletes every GROUPLIST row for this solution, cluster and node, not just
                    // the first 1000 ids.
                    SQLString = "" +
                        "DELETE * FROM GROUPLIST " +
                                 " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                 " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    myCommand = new OleDbCommand(SQLString, miaConn);
                    myCommand.ExecuteNonQuery();
                }
                // Entries 0 to 999 are all written whatever they contain, so GrupList must hold at
                // least 1000 entries or indexing throws and the catch returns false.
                for (int myRow = 0; myRow < 1000; myRow++)
                {
                    SQLString = "";
                    SQLString += "INSERT INTO [GROUPLIST] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_GROUPLIST], [GROUPID], [NEXTGROUP]) values (";
                    SQLString += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    SQLString += ID_CLUSTER + ",";
                    SQLString += ID_NODO + ",";
                    SQLString += myRow + ",";
                    // For example, row 3 with GroupId 12 and NextGroup 4, for solution 5, cluster
                    // 0 and node 2, produces "values (5,0,2,3,12,4)".
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupList[myRow].GroupId + ",";
                    SQLString += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupList[myRow].NextGroup;
                    SQLString += ")";
                    // Each row is inserted by its own command on the connection, with no
                    // transaction around the loop.
                    myCommand = new OleDbCommand(SQLString, miaConn);
                    myCommand.ExecuteNonQuery();
                }
                

                myCommand = null;

                myDataSet = null;
                return true;
            }
            catch (Exception mErrore)
            {
                MessageBox.Show(mErrore.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the node's MYGROUPLIST rows with 1000 rows in which both ID_MYGROUPLIST and
        /// GROUPID equal the index. After each row it calls SalvaMYGROUPLIST_ITEM for that entry's
        /// non-empty GroupIN and GroupOUT lists.
        /// </summary>
        public static Boolean SaveMYGROUPLIST(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            String SQLString;
            bool trovato = false;
            try
            {
                SQLString = "" + "SELECT * FROM MYGROUPLIST " +
                             " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                             " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(SQLString, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);

                // Only the row count of Tables[0] is used, to decide whether the delete below has
                // anything to remove.
                myDataAdapter.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;

                myCommand = null;
                myDataAdapter = null;

                if (trovato)
                {
                    // This delete touches only MYGROUPLIST. What happens to rows written by
                    // SalvaMYGROUPLIST_ITEM is decided inside that method.
                    SQLString = "" +
                        "DELETE * FROM MYGROUPLIST " +
                                 " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                 " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    myCommand = new OleDbCommand(SQLString, miaConn);
                    myCommand.ExecuteNonQuery();
                }
                for (int myRow = 0; myRow < 1000; myRow++)
                {
                    SQLString = "";
                    SQLString += "INSERT INTO [MYGROUPLIST] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_MYGROUPLIST], [GROUPID]) values (";
                    SQLString += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    SQLString += ID_CLUSTER + ",";
                    SQLString += ID_NODO + ",";
                    SQLString += myRow + ",";
                    // GROUPID is filled with the loop index itself, not with a value read from
                    // MyGrupList.
                    SQLString += myRow;
                    SQLString += ")";
                    myCommand = new OleDbCommand(SQLString, miaConn);
                    myCommand.ExecuteNonQuery();

                    // Runs after the parent row's insert, so the MYGROUPLIST row exists before its
                    // items are saved. GroupIN is saved with 1 as the fourth argument and GroupOUT
                    // with 0. An empty list skips the call entirely.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[myRow].GroupIN.Count > 0)
                        SalvaMYGROUPLIST_ITEM(ref RamGlobale, ID_CLUSTER, ID_NODO, 1, myRow, miaConn);

                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[myRow].GroupOUT.Count > 0)
                        SalvaMYGROUPLIST_ITEM(ref RamGlobale, ID_CLUSTER, ID_NODO, 0, myRow, miaConn);
                }


                myCommand = null;

                myDataSet = null;
                return true;
            }
            catch (Exception mErrore)
            {
                // Any exception, including one raised inside SalvaMYGROUPLIST_ITEM, ends the loop
                // here. Rows inserted before it stay in the table.
                MessageBox.Show(mErrore.Message);
                return false;
            }
        }

    }
}
