/*
 * Saves the dialer, SMS command, remote call, snapshot and camera settings of one node from
 * RamGlobale into database tables through the caller's open OleDbConnection. Each method runs the
 * same three steps on its own table: a SELECT on ID_SOLUZIONE, ID_CLUSTER and ID_NODO to see
 * whether the node already has rows, a DELETE of those rows when it does, and then a fixed count
 * of INSERTs indexed by i. Numeric values are joined straight into the SQL text, while text values
 * are bound as positional "?" parameters in the order their placeholders appear. Any exception is
 * shown in a MessageBox and turned into a false return, so callers only learn success or failure.
 * No step is wrapped in a transaction here, so a failure partway through keeps the delete and
 * whatever inserts already ran.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace FireGeniusPro
{
    partial class Database
    {

       /// <summary>
       /// Replaces the node's DIALERVOICEMSG rows with exactly 100 rows, ID_MSG 0 to 99, one per
       /// Message_Head and Message_Body entry. Both arrays must hold at least 100 elements, and
       /// ID_CLUSTER and ID_NODO must be valid indexes into LanCluster and Nodo. Those indexes are
       /// first used inside the insert loop, so a bad index throws only after the old rows are
       /// already deleted. Returns true only after all 100 inserts succeed.
       /// </summary>
       public static bool SaveDialerVoiceMsg(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,OleDbConnection miaConn)
        {
           OleDbCommand mioComando;
           OleDbDataAdapter mioAdattatore;
           DataSet myDataSet = new DataSet();
           string Query;
           bool trovato = false;

            try
            {
                Query = "";
                // The three keys are joined into the WHERE clause as their ToString text, so
                // ID_SOLUZIONE must print as a plain number for the query to parse.
                Query = Query + "SELECT * FROM DIALERVOICEMSG  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                              + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO ;
                mioComando = new OleDbCommand(Query, miaConn);
                mioAdattatore = new OleDbDataAdapter(mioComando);
                // Fill puts the result in Tables[0]. The loaded rows are used only as an existence
                // flag, never read.
                mioAdattatore.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;
                mioComando = null;
                mioAdattatore = null;


                // The DELETE runs only when the SELECT found rows. Either way the table then has
                // no rows for this node, so the loop below cannot create duplicate ID_MSG values.
                if (trovato)
                {
                    Query = "";
                    Query = Query + "DELETE * FROM DIALERVOICEMSG  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                                  + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO ;
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                // One command object serves all 100 inserts. Only its CommandText and parameters
                // change on each pass.
                mioComando = new OleDbCommand();
                mioComando.Connection = miaConn;

                for (int i = 0; i < 100; i++)
                {
                    Query = "";
                    // The table name is written inside square brackets, and so is each column name
                    // in the list.
                    Query = Query + "INSERT INTO [" + "DIALERVOICEMSG" + "]" + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_MSG], [LABEL], [ADDR_INIZIO], [ADDR_FINE], [CODIFICA], [MSG]) values (";
                    Query = Query + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    Query = Query + ID_CLUSTER + ",";
                    Query = Query + ID_NODO + ",";
                    Query = Query + i + ",";
                    // LABEL is the only text column here, so it is the single "?" placeholder. The
                    // numeric columns and MSG are literal text in the SQL.
                    Query = Query + "?" + ",";
                    // addr_inizio, addr_fine and codifica go into the SQL as their ToString text,
                    // without quotes.
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[i].addr_inizio + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[i].addr_fine + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[i].codifica + ",";
                    // Builds the MSG value as a hex literal. For example, body {0x1A, 0x2B} gives
                    // "1A-2B" from BitConverter.ToString, then "1A2B" after the dashes are
                    // removed, and the SQL gets 0x1A2B. A null or zero-length body writes 0x00
                    // instead.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[i].body != null)
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[i].body.Length > 0)
                            Query = Query + "0x" + BitConverter.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[i].body).Replace("-", "");
                        else
                            Query = Query + "0x00";
                    else Query = Query + "0x00";
                    Query = Query + ")";
                    mioComando.CommandText = Query;
                    // The parameter list is cleared because the command is reused. Without this,
                    // each pass would add one more parameter, and the values would no longer line
                    // up with the single placeholder.
                    mioComando.Parameters.Clear();
                    // OleDb binds parameters by position, so the name "?" is never matched against
                    // the placeholder. Prefixing "" turns a null Label into an empty string
                    // instead of a missing value.
                    mioComando.Parameters.AddWithValue("?", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[i].Label);
                    mioComando.ExecuteNonQuery();
                }

                mioComando = null;
                myDataSet = null;

                return true;
            }
            catch (Exception e)
            {
                // The exception text is shown to the user and swallowed. Any rows inserted before
                // the failure remain in the table.
                MessageBox.Show(e.Message);
                return false;
            }
        }

       /// <summary>
       /// Replaces the node's CMDSMS rows with 10 rows, ID_CMDSMS 0 to 9, taken from
       /// Dialer.SmsCmdx. The array must hold at least 10 elements. The same select, delete and
       /// insert steps apply as in SaveDialerVoiceMsg.
       /// </summary>
       public static bool SaveCMDSMS(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
           OleDbCommand mioComando;
           OleDbDataAdapter mioAdattatore;
           DataSet myDataSet = new DataSet();
           string Query;
           bool trovato = false;

            try
            {
                Query = "";
                Query = Query + "SELECT * FROM CMDSMS  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                              + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                mioComando = new OleDbCommand(Query, miaConn);
                mioAdattatore = new OleDbDataAdapter(mioComando);
                mioAdattatore.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;
                mioComando = null;
                mioAdattatore = null;

                // As in the other save methods, the old rows are removed before inserting, so an
                // earlier save of this node is fully overwritten, not merged.
                if (trovato)
                {
                    Query = "";
                    Query = Query + "DELETE * FROM CMDSMS  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                                  + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                // A new command is created on every pass, so no parameter list carries over
                // between rows.
                for (int i = 0; i < 10; i++)
                {
                    Query = "";
                    Query = Query + "INSERT INTO [" + "CMDSMS" + "]" + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_CMDSMS], [ID_DIALER], [TEXT], [ACTION]) values (";
                    Query = Query + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    Query = Query + ID_CLUSTER + ",";
                    Query = Query + ID_NODO + ",";
                    Query = Query + i + ",";
                    // ID_DIALER gets the same ID_NODO value as the ID_NODO column.
                    Query = Query + ID_NODO + ",";
                    string sTmp="";
                    // LeggiStringa fills sTmp by reference from SmsCmdx[i].Text, with arguments 0
                    // and 20. sTmp is reset to "" on each pass, so no text from the previous row
                    // can leak into this one.
                    LeggiStringa(ref sTmp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.SmsCmdx[i].Text, 0, 20);
                    Query = Query + "?" + ",";
                    // Action is the last value, so no comma follows it before the closing
                    // parenthesis.
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.SmsCmdx[i].Action;
                    Query = Query + ")";
                    mioComando = new OleDbCommand(Query, miaConn);
                    // sTmp is the only parameter and matches the single "?" used for TEXT.
                    mioComando.Parameters.AddWithValue("?", "" + sTmp);
                    mioComando.ExecuteNonQuery();
                }


                mioComando = null;
                myDataSet = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

       /// <summary>
       /// Replaces the node's REMOTECALLACTION rows with 100 rows, ID_REMOTECALLACTION 0 to 99,
       /// from Dialer.Action. Each row writes 22 columns. Only CODICEEVENTO is text bound as a
       /// parameter. The rest, including the 4 MessaggiVocali entries, are joined into the SQL as
       /// numbers.
       /// </summary>
       public static bool SaveREMOTECALLACTION(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
           OleDbCommand mioComando;
           OleDbDataAdapter mioAdattatore;
           DataSet myDataSet = new DataSet();
           string Query;
           bool trovato = false;

            try
            {
                Query = "";
                Query = Query + "SELECT * FROM REMOTECALLACTION  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                              + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                mioComando = new OleDbCommand(Query, miaConn);
                mioAdattatore = new OleDbDataAdapter(mioComando);
                mioAdattatore.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;
                mioComando = null;
                mioAdattatore = null;

                // The old rows for this node are deleted before the 100 new ones are inserted, so
                // the row count afterwards is exactly 100 on success.
                if (trovato)
                {
                    Query = "";
                    Query = Query + "DELETE * FROM REMOTECALLACTION  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                                  + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                for (int i = 0; i < 100; i++)
                {
                    // parametri collects the text values in the same order as their "?"
                    // placeholders. The loop at 215 depends on that order because OleDb binds by
                    // position. Here the list holds one value.
                    ArrayList parametri = new ArrayList();
                    Query = "";
                    Query = Query + "INSERT INTO [" + "REMOTECALLACTION" + "]" + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REMOTECALLACTION], [ID_DIALER], [MASKNUMERI], [FROMZONE], [TOZONE], [FROMEVENT], [TOEVENT], [FROMPOINT], [TOPOINT], [BLOCK], [CLUSTER], [PANEL], [CODICEEVENTO], [MESSAGGIVOCALI1], [MESSAGGIVOCALI2], [MESSAGGIVOCALI3], [MESSAGGIVOCALI4], [IDXSMS], [FLAGS]) values (";
                    Query = Query + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    Query = Query + ID_CLUSTER + ",";
                    Query = Query + ID_NODO + ",";
                    Query = Query + i + ",";
                    // ID_DIALER repeats ID_NODO, as in SaveCMDSMS.
                    Query = Query + ID_NODO + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].MaskNumeri + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.FromZone + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.ToZone + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.FromEvent + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.ToEvent + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.FromPoint + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.ToPoint + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.Block + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.Cluster + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.Panel + ",";
                    string sTmp = "";
                    // LeggiStringa fills sTmp from BodyAction.CodiceEvento, with arguments 0 and
                    // 4.
                    LeggiStringa(ref sTmp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.CodiceEvento, 0, 4);
                    Query = Query + "?" + ",";
                    parametri.Add("" + sTmp);
                    // Resetting sTmp here has no effect on the row, because its value was already
                    // copied into parametri.
                    sTmp = "";
                    // Indexes 0 to 3 are read directly, so each MessaggiVocali array must have at
                    // least 4 elements, or an exception ends the save.
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].MessaggiVocali[0] + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].MessaggiVocali[1] + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].MessaggiVocali[2] + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].MessaggiVocali[3] + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].IdxSms + ",";
                    // Flags comes from BodyAction, while MaskNumeri, MessaggiVocali and IdxSms
                    // come from the Action entry itself.
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[i].BodyAction.Flags;
                    Query = Query + ")";
                    mioComando = new OleDbCommand(Query, miaConn);
                    // Parameters are added in list order, which lines up each value with its "?"
                    // placeholder from left to right.
                    foreach (object parametro in parametri) mioComando.Parameters.AddWithValue("?", parametro);
                    mioComando.ExecuteNonQuery();
                }

                mioComando = null;
                myDataSet = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

       /// <summary>
       /// Replaces the node's REMOTENUMTEL rows with 15 rows, ID_REMOTENUMTEL 0 to 14, from
       /// Dialer.NumTel. LABEL, NUMERO and CODICECLIENTE are text parameters, and TIPO,
       /// ACTIONRECOGNIZED and OPZIONI are numeric literals.
       /// </summary>
       public static bool SaveREMOTENUMTEL(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
           OleDbCommand mioComando;
           OleDbDataAdapter mioAdattatore;
           DataSet myDataSet = new DataSet();
           string Query;
           bool trovato = false;

            try
            {
                Query = "";
                Query = Query + "SELECT * FROM REMOTENUMTEL  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                              + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                mioComando = new OleDbCommand(Query, miaConn);
                mioAdattatore = new OleDbDataAdapter(mioComando);
                mioAdattatore.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;
                mioComando = null;
                mioAdattatore = null;

                if (trovato)
                {
                    Query = "";
                    Query = Query + "DELETE * FROM REMOTENUMTEL  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                                  + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                for (int i = 0; i < 15; i++)
                {
                    // Three values go into parametri in placeholder order: Label, then Numero,
                    // then CodCliente. Swapping two Add calls would store each value in the
                    // other's column without any error.
                    ArrayList parametri = new ArrayList();
                    Query = "";
                    Query = Query + "INSERT INTO [" + "REMOTENUMTEL" + "]" + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REMOTENUMTEL], [ID_DIALER], [LABEL], [NUMERO], [CODICECLIENTE], [TIPO], [ACTIONRECOGNIZED], [OPZIONI]) values (";
                    Query = Query + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    Query = Query + ID_CLUSTER + ",";
                    Query = Query + ID_NODO + ",";
                    Query = Query + i + ",";
                    Query = Query + ID_NODO + ",";
                    Query = Query + "?" + ",";
                    // "" + Label stores an empty string when Label is null.
                    parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[i].Label);
                    string sTmp = "";
                    // Numero is read through LeggiStringa with arguments 0 and 20.
                    LeggiStringa(ref sTmp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[i].Numero, 0, 20);
                    Query = Query + "?" + ",";
                    parametri.Add("" + sTmp);
                    // sTmp is cleared before the second LeggiStringa call, so the CodCliente value
                    // starts from an empty string.
                    sTmp = "";
                    // CodCliente is read through LeggiStringa with arguments 0 and 6.
                    LeggiStringa(ref sTmp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[i].CodCliente, 0, 6);
                    Query = Query + "?" + ",";
                    parametri.Add("" + sTmp);
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[i].Tipo + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[i].ActionOnRecognized + ",";
                    // Opzioni closes the value list, so it has no trailing comma.
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[i].Opzioni;
                    Query = Query + ")";
                    mioComando = new OleDbCommand(Query, miaConn);
                    foreach (object parametro in parametri) mioComando.Parameters.AddWithValue("?", parametro);
                    mioComando.ExecuteNonQuery();
                }


                mioComando = null;
                myDataSet = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

       /// <summary>
       /// Replaces the node's SNAPSHOTINFO rows with 1000 rows, ID_SNAPSHOTINFO 0 to 999, from
       /// Nodo.SnapshotInfo. SnapshotInfo must hold at least 1000 entries. This method binds no
       /// parameters: every value, IP included, enters the SQL as its ToString text without quotes.
       /// </summary>
       public static bool SaveSNAPSHOTINFO(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
           OleDbCommand mioComando;
           OleDbDataAdapter mioAdattatore;
           DataSet myDataSet = new DataSet();
           string Query;
           bool trovato = false;

            try
            {
                Query = "";
                Query = Query + "SELECT * FROM SNAPSHOTINFO  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                              + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                mioComando = new OleDbCommand(Query, miaConn);
                mioAdattatore = new OleDbDataAdapter(mioComando);
                mioAdattatore.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;
                mioComando = null;
                mioAdattatore = null;

                // Rows are deleted only when the SELECT found any. A first save of the node skips
                // straight to the inserts.
                if (trovato)
                {
                    Query = "";
                    Query = Query + "DELETE * FROM SNAPSHOTINFO  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                                  + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                // This runs 1000 separate ExecuteNonQuery calls, each with its own command object,
                // so this save takes the most round trips in this set of methods.
                for (int i = 0; i < 1000; i++)
                {
                    Query = "";
                    Query = Query + "INSERT INTO [" + "SNAPSHOTINFO" + "]" + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_SNAPSHOTINFO], [IP], [PORT], [ZONE], [POINT], [BLOCK], [CLUSTER], [PANEL], [CAMERA], [PRESET]) values (";
                    Query = Query + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    Query = Query + ID_CLUSTER + ",";
                    Query = Query + ID_NODO + ",";
                    Query = Query + i + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].IP + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Port + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Zone + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Point + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Block + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Cluster + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Panel + ",";
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Camera + ",";
                    // Preset is the last column and takes no trailing comma.
                    Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[i].Preset;
                    Query = Query + ")";
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                mioComando = null;
                myDataSet = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

       /// <summary>
       /// Replaces the node's TELECAMEREONVIF rows with one row per TelecamereOnvif element, capped
       /// at 200. Text fields are bound as parameters, and freq, pre, post, porta, isSSL and Tipo
       /// are literals. When TelecamereOnvif is null, the node's old rows are still deleted and
       /// nothing is inserted, and the method returns true.
       /// </summary>
       public static bool SaveTELECAMEREONVIF(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
           OleDbCommand mioComando;
           OleDbDataAdapter mioAdattatore;
           DataSet myDataSet = new DataSet();
           string Query;
           bool trovato = false;

            try
            {
                Query = "";
                Query = Query + "SELECT * FROM TELECAMEREONVIF  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                              + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                mioComando = new OleDbCommand(Query, miaConn);
                mioAdattatore = new OleDbDataAdapter(mioComando);
                mioAdattatore.Fill(myDataSet);
                if (myDataSet.Tables[0].Rows.Count == 0) trovato = false;
                else trovato = true;
                mioComando = null;
                mioAdattatore = null;

                // The delete runs before the null check below, so a node with no camera array ends
                // up with an empty table, not with stale rows.
                if (trovato)
                {
                    Query = "";
                    Query = Query + "DELETE * FROM TELECAMEREONVIF  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE
                                  + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    mioComando = new OleDbCommand(Query, miaConn);
                    mioComando.ExecuteNonQuery();
                }


                if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif != null)
                {
                    // The fixed loop bound and the length test together limit the row count. For
                    // example, a 3-element array writes rows 0 to 2, and a 250-element array
                    // writes only rows 0 to 199.
                    for (int i = 0; i < 200; i++)
                    {
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif.Length > i)
                        {
                            // Eleven text values are added in placeholder order. Inserting a
                            // column in the middle means adding its "?" and its Add call at the
                            // same position.
                            ArrayList parametri = new ArrayList();
                            Query = "";
                            Query = Query + "INSERT INTO [" + "TELECAMEREONVIF" + "]" + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_TELECAMEREONVIF], [DESCRIZIONE], [FREQ], [PRE], [POST], [IP], [PORTA], [USERNAME], [PASSWORD], [PROFILE_TOKEN], [PROFILE_NAME], [SNAPSHOT_URI], [STREAM_URI], [ISSSL], [PTZ], [SPROFILILETTI], [LISTAPRESET], [TIPO]) values (";
                            Query = Query + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                            Query = Query + ID_CLUSTER + ",";
                            Query = Query + ID_NODO + ",";
                            Query = Query + i + ",";
                            // descrizione goes first among the parameters, ahead of the numeric
                            // freq, pre and post.
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].descrizione);
                            Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].freq + ",";
                            Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].pre + ",";
                            Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].post + ",";
                            Query = Query + "?" + ",";
                            // ip is bound as text here, unlike the IP column of SNAPSHOTINFO,
                            // which is written as a literal.
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].ip);
                            Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].porta + ",";
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].username);
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].password);
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].profile_token);
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].profile_name);
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].snapshot_uri);
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].stream_uri);
                            // isSSL goes through Convert.ToByte so it reaches the SQL as a number.
                            // A value that Convert.ToByte cannot convert throws, and the catch
                            // ends the save.
                            Query = Query + Convert.ToByte(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].isSSL) + ",";
                            Query = Query + "?" + ",";
                            // ptz and sProfiliLetti are stored through their ToString text, via
                            // the "" + prefix.
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].ptz);
                            Query = Query + "?" + ",";
                            parametri.Add("" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].sProfiliLetti);
                            string sTmp = "";
                            // Builds the preset list by adding '@' after every element, the last
                            // one included. For example, {"A", "B"} gives "A@B@", an empty array
                            // gives "", and a null ListaPreset also gives "".
                            if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].ListaPreset != null)
                            {
                                for (int j = 0; j < RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].ListaPreset.Length; j++) 
                                    sTmp = sTmp + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].ListaPreset[j] + '@';
                            }
                            Query = Query + "?" + ",";
                            parametri.Add("" + sTmp);
                            // Tipo closes the value list as a numeric literal.
                            Query = Query + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[i].Tipo;
                            Query = Query + ")";
                            mioComando = new OleDbCommand(Query, miaConn);
                            // The eleven parameters are bound in list order against the eleven "?"
                            // placeholders, starting from descrizione.
                            foreach (object parametro in parametri) mioComando.Parameters.AddWithValue("?", parametro);
                            mioComando.ExecuteNonQuery();
                        }
                    }
                }

                mioComando = null;
                myDataSet = null;

                return true;
            }
            catch (Exception e)
            {
                // As in the other methods, rows inserted before the exception stay in the table.
                // The caller sees only false.
                MessageBox.Show(e.Message);
                return false;
            }
        }
    }
}
