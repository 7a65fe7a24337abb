/*
 * Saves one node's initial checklist from the in-memory global state into the
 * LISTACONTROLLOINIZIALE table, using an OLE DB connection the caller supplies. An existing record
 * is replaced by deleting its row and inserting it again under the same ID_LISTA, and both steps
 * share one transaction. A new record takes its ID from GetMaxID and is inserted with no
 * transaction. All row data is read from
 * RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg and spliced into a
 * single INSERT as literals. Text fields first pass through SqlText, which doubles apostrophes.
 * Any exception is shown in a message box and reported as false.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace FireGeniusPro
{
	internal partial class Database
	{
		/// <summary>
		/// Returns true once the statements have run and, on the update path, been committed; it
		/// returns false after any exception. ID_LISTA == -1 means a new record, and any other
		/// value names the row to overwrite. The connection must already be open, because
		/// BeginTransaction and ExecuteNonQuery both need it. ID_CLUSTER and ID_NODO are used
		/// directly as array indices, so an out-of-range value throws inside the try and ends as
		/// false. RamGlobale is only read here, even though it is passed by ref.
		/// </summary>
		public static bool SaveLISTACONTROLLOINIZIALE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LISTA, System.Data.OleDb.OleDbConnection miaConn)
		{
			
			// Stays null on the new-record path. The commit and the rollback below both test for
			// null, so that path's single insert runs in auto-commit.
			System.Data.OleDb.OleDbTransaction miaTrans = null;
			try {
				string sql = "";
				// Holds the ID_LISTA value the inserted row will carry: the caller's ID on update,
				// or GetMaxID's result on insert.
				int ID_U = 0;

				// The delete filters on all four key columns, so only this one checklist row for
				// the current solution, cluster and node goes. For example, solution 3, cluster 0,
				// node 2 and list 5 give "DELETE * FROM LISTACONTROLLOINIZIALE  WHERE
				// ID_SOLUZIONE=3 AND ID_CLUSTER=0 AND ID_NODO=2 AND ID_LISTA=5".
				if (ID_LISTA != -1) {
					// cancello i dati della riga da aggiornare.
					sql = "";
					sql = sql + "DELETE * FROM LISTACONTROLLOINIZIALE ";
					sql = sql + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
					sql = sql + " AND ID_CLUSTER=" + ID_CLUSTER;
					sql = sql + " AND ID_NODO=" + ID_NODO;
					sql = sql + " AND ID_LISTA=" + ID_LISTA;
					
					// The transaction starts only on the update path, just before the delete. From
					// then on, every command on this connection must be given miaTrans, which is
					// why the insert command below receives it too. OLE DB refuses to run a
					// command on a connection with a pending local transaction unless that command
					// carries the transaction.
					miaTrans = miaConn.BeginTransaction();
					System.Data.OleDb.OleDbCommand miaCommand = new System.Data.OleDb.OleDbCommand(sql, miaConn, miaTrans);
					// The delete and the later insert run as two separate commands in one
					// transaction. If the insert throws, the transaction is rolled back, the old
					// row is kept and the method returns false.
					miaCommand.ExecuteNonQuery();
					
					// Reusing the caller's ID puts the rewritten row back under the same key, so
					// code that looks the record up by ID_LISTA still finds it.
					ID_U = ID_LISTA;
				} else {
					//MAX.ID
					ID_U = GetMaxID(miaConn, "[LISTACONTROLLOINIZIALE]", "ID_LISTA", ID_CLUSTER, ID_NODO, RamGlobale.Soluzione.ID_SOLUZIONE);
				}

				// A row is written only when presente is 1. Otherwise nothing is inserted. On the
				// update path the delete is still committed, leaving no row for that key. On the
				// new-record path the database is left untouched, and the ID from GetMaxID goes
				// unused.
				if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.presente == 1) {
					sql = "";
					// The column list and the values appended below match by position only. Every
					// value must stay in the same order as these columns, including the numbered
					// groups with gaps: A3NOTEAZIONI skips 6–8 and 14, and A4NOTEAZIONI skips 5
					// and 6. Adding or removing a field means editing both lists at the same
					// place.
					sql += "" + "INSERT INTO [LISTACONTROLLOINIZIALE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LISTA], [PRESENTE]," + "[DATADA],[DATAA],[TIPOVERIFICA],[PAGINAA2],[PAGINAA3],[PAGINAA4],[ALLEGATI]";
					sql += "" + ",[COMMREG],[COMMINDIRIZZO],[COMMUBICAZIONE],[COLLETTIVA ],[INDIRIZZATA],[ASD],[ESTINZIONE],[CIVILE],[INDUSTRIALE],[RISCHIO],[DOC1],[DOC2],[DOC3],[DOC4]";
					sql += "" + ",[DOC5],[DOC6],[NOMEDOC1],[NOMEDOC2],[NOMEDOC3]";
					sql += "" + ",[NOMEDOC4],[NOMEDOC5],[NOMEDOC6],[DIFFORMITA ],[SOLUZIONEDIFF],[INFOCOMM],[NOTE1],[GRUPPOVERIFICANOME1],[GRUPPOVERIFICANOME2],[GRUPPOVERIFICANOME3],[GRUPPOVERIFICANOME4],[GRUPPOVERIFICAFUNZ1],[GRUPPOVERIFICAFUNZ2],[GRUPPOVERIFICAFUNZ3]";
					sql += "" + ",[GRUPPOVERIFICAFUNZ4],[DATAINTERVENTO],[A2CHECK1],[A2CHECK2],[A2CHECK3],[A2CHECK4],[A2CHECK5],[A2CHECK6],[A2CHECK7],[A2CHECK8],[A2CHECK9],[A2CHECK10 ],[A2CHECK11 ],[A2CHECK12 ],[A2CHECK13 ],[A2CHECK14 ]";
					sql += "" + ",[A2CHECK15 ],[A2CHECK16 ],[A2CHECK17 ],[A2CHECK18 ],[A2NOTEAZIONI1],[A2NOTEAZIONI2],[A2NOTEAZIONI3],[A2NOTEAZIONI4],[A2NOTEAZIONI5],[A2NOTEAZIONI6],[A2NOTEAZIONI7],[A2NOTEAZIONI8],[A2NOTEAZIONI9],[A2NOTEAZIONI10],[A2NOTEAZIONI11]";
					sql += "" + ",[A2NOTEAZIONI12],[A2NOTEAZIONI13],[A2NOTEAZIONI14],[A2NOTEAZIONI15],[A2NOTEAZIONI16],[A2NOTEAZIONI17],[A2NOTEAZIONI18],[A2NOTE],[A3CHECK1],[A3CHECK2],[A3CHECK3],[A3CHECK4],[A3CHECK5],[A3CHECK6]";
					sql += "" + ",[A3CHECK7],[A3CHECK8],[A3CHECK9],[A3CHECK10],[A3CHECK11],[A3CHECK12],[A3CHECK13],[A3CHECK14],[A3CHECK15],[A3CHECK16],[A3CHECK17],[A3NOTEAZIONI1],[A3NOTEAZIONI2],[A3NOTEAZIONI3],[A3NOTEAZIONI4]";
					sql += "" + ",[A3NOTEAZIONI5],[A3NOTEAZIONI9],[A3NOTEAZIONI10],[A3NOTEAZIONI11],[A3NOTEAZIONI12],[A3NOTEAZIONI13],[A3NOTEAZIONI15],[A3NOTEAZIONI16],[A3NOTEAZIONI17],[A3NOTE],[A4CHECK1],[A4CHECK2]";
					sql += "" + ",[A4CHECK3],[A4CHECK4],[A4CHECK5],[A4CHECK6],[A4CHECK7],[A4CHECK8],[A4CHECK9],[A4CHECK10],[A4CHECK11],[A4CHECK12],[A4CHECK13],[A4CHECK14],[A4CHECK15],[A4NOTEAZIONI1],[A4NOTEAZIONI2]";
					sql += "" + ",[A4NOTEAZIONI3],[A4NOTEAZIONI4],[A4NOTEAZIONI7],[A4NOTEAZIONI8],[A4NOTEAZIONI9],[A4NOTEAZIONI10],[A4NOTEAZIONI11],[A4NOTEAZIONI12],[A4NOTE],[A4ASDTIME]) values (";
					// The key columns and PRESENTE come first, as bare numbers. From here on,
					// non-text fields are appended in their default string form with no quotes.
					// Text fields are wrapped in single quotes after going through SqlText.
					sql += "" + RamGlobale.Soluzione.ID_SOLUZIONE + "," + "";
					sql += "" + ID_CLUSTER + "," + "";
					sql += "" + ID_NODO + "," + "";
					sql += "" + ID_U + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.presente + "," + "";
					// These seven values fill DATADA through ALLEGATI in order. Each literal is
					// whatever string concatenation produces for the field, so its text form must
					// be something the SQL parser accepts for that column.
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.DataDa + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.DataA + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.TipoVerifica + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.PaginaA2 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.PaginaA3 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.PaginaA4 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Allegati + "," + "";
					// CommRag lands in COMMREG because of its position, not its name. The same
					// holds for every value in this list.
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.CommRag) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.CommIndirizzo) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.CommUbicazione) + "'," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Collettiva + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Indirizzata + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Asd + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Estinzione + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Civile + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Industriale + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Rischio + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc1 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc2 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc3 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc4 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc5 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.doc6 + "," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc2) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc3) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc4) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc5) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Nomedoc6) + "'," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Difformita + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.SoluzioneDiff + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.InfoComm + "," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.Note1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome2) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome3) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaNome4) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz2) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz3) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.GruppoVerificaFunz4) + "'," + "";
					// DataIntervento goes in unquoted between the last GRUPPOVERIFICAFUNZ text and
					// the first A2 check, matching DATAINTERVENTO in the column list.
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.DataIntervento + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check1 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check2 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check3 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check4 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check5 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check6 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check7 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check8 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check9 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check10 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check11 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check12 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check13 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check14 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check15 + "," + "";
					// This closes the 18 A2 check values. Next come 18 quoted A2NoteAzioni texts
					// and then A2Note.
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check16 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check17 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Check18 + ",";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni2) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni3) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni4) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni5) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni6) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni7) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni8) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni9) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni10) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni11) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni12) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni13) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni14) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni15) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni16) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni17) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2NoteAzioni18) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A2Note) + "'," + "";
					// The A3 block holds 17 checks, against 18 in the A2 block. Its count must
					// match A3CHECK1–A3CHECK17 above.
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check1 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check2 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check3 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check4 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check5 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check6 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check7 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check8 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check9 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check10 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check11 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check12 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check13 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check14 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check15 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check16 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Check17 + ",";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni2) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni3) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni4) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni5) + "',";
					// A3NoteAzioni9 comes straight after A3NoteAzioni5, mirroring the column list,
					// which has no A3NOTEAZIONI6–8.
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni9) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni10) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni11) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni12) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni13) + "'," + "";
					// A3NoteAzioni15 follows 13 because the column list also has no
					// A3NOTEAZIONI14.
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni15) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni16) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3NoteAzioni17) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A3Note) + "'," + "";
					// The A4 block holds 15 checks, matching A4CHECK1–A4CHECK15.
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check1 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check2 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check3 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check4 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check5 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check6 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check7 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check8 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check9 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check10 + "," + "";
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check11 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check12 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check13 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check14 + "," + "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Check15 + ",";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni1) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni2) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni3) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni4) + "',";
					// A4NoteAzioni7 follows 4, matching the column list, which has no
					// A4NOTEAZIONI5 or 6.
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni7) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni8) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni9) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni10) + "',";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni11) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4NoteAzioni12) + "'," + "";
					sql += "" + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4Note) + "'," + "";
					// A4AsdTime is the last value, so it has no trailing comma, and the closing
					// parenthesis is appended next.
					sql += "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ListaControlloInizialePrg.A4AsdTime;
					sql += ")";
					
					// On the new-record path miaTrans is null, so the command runs on the
					// connection without a transaction. On the update path it joins the
					// transaction opened before the delete.
					System.Data.OleDb.OleDbCommand miaCommand = new System.Data.OleDb.OleDbCommand(sql, miaConn, miaTrans);
					miaCommand.ExecuteNonQuery();
				}
				
				// The delete and insert become permanent only here. On the new-record path there
				// is nothing to commit, because the insert is already saved.
				if (miaTrans != null) miaTrans.Commit();
				return true;

			} catch (Exception Err) {
				// Rollback has its own try so that an exception thrown by it is discarded. The
				// message box and the false return still happen, and the delete is undone whenever
				// the rollback itself succeeds.
				if (miaTrans != null) { try { miaTrans.Rollback(); } catch (Exception) { } }
				// Only the exception message is shown. The call blocks until the user closes the
				// box, and only then does the method return false.
				MessageBox.Show(Err.Message);
				return false;
			}
		}

		/// <summary>
		/// Turns any field value into text that can sit between single quotes in the concatenated
		/// SQL. It is used for every quoted value in the INSERT.
		/// </summary>
		private static string SqlText(object value)
		{
			// Convert.ToString(object) returns an empty string for null, so a null field becomes
			// '' in the statement. Each apostrophe is doubled: l'area becomes l''area, which the
			// SQL parser reads back as l'area inside the surrounding quotes.
			return Convert.ToString(value).Replace("'", "''");
		}
	}
}
