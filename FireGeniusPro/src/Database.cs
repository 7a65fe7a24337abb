/*
 * Static helpers for a Jet database reached through OLE DB. They open and close the connection,
 * compute the next free ID as MAX+1, read and write the single ApplicationSetting row with IDAS=1,
 * and extend the schema step by step. UpdateDatabase reads the stored version through
 * DatabaseVersion and then runs every upgrade step from that version onward, writing each new
 * version number after its step. Schema steps run ALTER TABLE or CREATE TABLE statements one at a
 * time; any exception is swallowed and shows only as a false return. Statements run through
 * ExecuteNonQuery need a connection that is already open, which ApriChiudiConnessione provides
 * when c_d is true.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using SounderSequenceManager;

/// <summary>
/// Questo è il namespace che gestisce gli accessi al database.
/// </summary>
namespace FireGeniusPro
{
    /// <summary>
    /// Questa è la classe di accesso al database.
    /// </summary>
    partial class Database
    {
        /// <summary>
        /// Static UI handles shared by every caller. lblRW must be assigned before AssegnaLabel
        /// runs, because that method writes to it directly.
        /// </summary>
        public static ProgressBar pb;
        public static Label lblRW;

        /// <summary>
        /// Questo subroutine tratta la Label del RW.
        /// </summary>
        /// <param name="Rw"></param>
        public static void AssegnaLabel(int Rw, int indice)
        {
            // Any exception is swallowed, including the one thrown when lblRW was never assigned,
            // so the label simply stays unchanged.
            try
            {
                // The text is a prefix chosen by Rw, a space, and then the entry at 100 + indice.
                // For example, Rw=1 and indice=3 reads entries 154 and 103. Any Rw other than 0 or
                // 1 leaves the old text in place, but the label is still made visible.
                if (Rw == 0)
                {
                    lblRW.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 155, true);
                    lblRW.Text += " ";
                    lblRW.Text += StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 100 + indice, true);
                }
                else if (Rw == 1)
                {
                    lblRW.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 154, true);
                    lblRW.Text += " ";
                    lblRW.Text += StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 100 + indice, true);
                }
                lblRW.Visible = true;
                // Refresh forces an immediate repaint, so the new text appears even while the
                // calling thread stays busy with database work.
                lblRW.Refresh();
            }
            catch (Exception ex)
            {
                /* Do nothing */
            }
        }

        /// <summary>
        /// Questa funzione trova il massimo ID inserito di una tabella di EVAC+.
        /// </summary>
        /// <param name="cn">la connessione.</param>
        /// <param name="Tabella">La tabella.</param>
        /// <param name="NomeCampo">Il campo da ricercare.</param>
        /// <returns>Il massimo ID intero valore piu' 1.</returns>
        public static int GetMaxFILESYSTEM_Id(OleDbConnection cn, string Tabella, string NomeCampo)
        {
            // Returns the largest value of NomeCampo among rows with ID_PROGETTO=0, plus one. For
            // example, if the largest value is 7, the result is 8.
            OleDbCommand cmd;
            OleDbDataAdapter da;
            DataSet ds = new DataSet();
            string strSQL = "";

            try
            {
                // strSQL is empty at this point, so the += adds only the query text. The table
                // name is wrapped in brackets so that names with spaces or reserved words still
                // parse.
                strSQL = "";
                strSQL += strSQL + " SELECT max(" + NomeCampo + ") AS MAXID FROM [" + Tabella + "] WHERE ID_PROGETTO=0";
                cmd = new OleDbCommand(strSQL, cn);
                da = new OleDbDataAdapter(cmd);
                // Fill opens and closes the connection itself when it is closed, so this method
                // also works on a connection that is not open.
                da.Fill(ds);
                cmd = null;
                da = null;

                // A MAX query returns one row even when no rows match, so this branch is not the
                // empty case. Then MAXID is DBNull, Convert.ToInt32 throws on it, and the catch
                // below returns 1.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return 1;
                }
                else
                {
                    return Convert.ToInt32(Convert.ToInt32(ds.Tables[0].Rows[0]["MAXID"]) + 1);
                }
            }
            catch (Exception ex)
            {
                // Every failure yields 1: a bad table or field name, a closed or invalid
                // connection, a null MAXID, or a value outside the int range.
                return 1;
            }
        }
        /// <summary>
        /// Questa funzione trova il massimo ID inserito di una tabella di EVAC+.
        /// </summary>
        /// <param name="cn">la connessione.</param>
        /// <param name="Tabella">La tabella.</param>
        /// <param name="NomeCampo">Il campo da ricercare.</param>
        /// <returns>Il massimo ID intero valore piu' 1.</returns>
        public static int GetMaxID(OleDbConnection cn, string Tabella, string NomeCampo)
        {
            // Same MAX+1 lookup as GetMaxFILESYSTEM_Id, but over the whole table with no filter
            // and no brackets around the table name. For example, IDs 1, 2 and 5 give 6, and an
            // empty table gives 1 through the catch.
            OleDbCommand cmd;
            OleDbDataAdapter da;
            DataSet ds = new DataSet();
            string strSQL = "";

            try
            {
                strSQL = "";
                // Tabella and NomeCampo are placed straight into the SQL text, so they must be
                // valid Jet identifiers as given.
                strSQL += strSQL + " SELECT max(" + NomeCampo + ") AS MAXID FROM " + Tabella;
                cmd = new OleDbCommand(strSQL, cn);
                da = new OleDbDataAdapter(cmd);
                da.Fill(ds);
                cmd = null;
                da = null;

                // An empty table still yields one row with a DBNull MAXID. Convert.ToInt32 then
                // throws, which lands in the catch and returns 1.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return 1;
                }
                else
                {
                    return Convert.ToInt32(Convert.ToInt32(ds.Tables[0].Rows[0]["MAXID"]) + 1);
                }
            }
            catch (Exception ex)
            {
                return 1;
            }
        }


        /// <summary>
        /// MAX+1 scoped to one solution, cluster and node, so numbering restarts at 1 for each
        /// combination. For example, with values 1 and 2 under ID_SOLUZIONE=3, ID_CLUSTER=0,
        /// ID_NODO=1 it returns 3, and a combination with no rows returns 1.
        /// </summary>
        public static int GetMaxID(OleDbConnection cn, string Tabella, string NomeCampo, int ID_CLUSTER, int ID_NODO, int ID_SOLUZIONE)
        {
            OleDbCommand cmd;
            OleDbDataAdapter da;
            DataSet ds = new DataSet();
            string strSQL = "";

            try
            {
                strSQL = "";
                // The three integer IDs are turned into text and joined into the WHERE clause, so
                // the filter checks for exact equality on each of the three columns.
                strSQL += strSQL + " SELECT max(" + NomeCampo + ") AS MAXID FROM " + Tabella + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                cmd = new OleDbCommand(strSQL, cn);
                da = new OleDbDataAdapter(cmd);
                da.Fill(ds);
                cmd = null;
                da = null;

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return 1;
                }
                else
                {
                    return Convert.ToInt32(Convert.ToInt32(ds.Tables[0].Rows[0]["MAXID"]) + 1);
                }
            }
            catch (Exception ex)
            {
                // As in the other overloads, a DBNull maximum or any query error gives 1.
                return 1;
            }
        }

        // Apre e chiude la connessione, parametro c_d false chiude
        /// <summary>
        /// Questa funzione apre e chiude il database.
        /// </summary>
        /// <param name="miaConn">L'oggetto connessione.</param>
        /// <param name="userId">non utilizzato.</param>
        /// <param name="pwd">non utilizzato.</param>
        /// <param name="DataName">il nome del database.</param>
        /// <param name="c_d">true apre; false chiude.</param>
        public static bool ApriChiudiConnessione(ref OleDbConnection miaConn, string userId, string pwd, string DataName, bool c_d)
        {
            // The connection string is set only while the connection is closed, since an open
            // connection rejects it. The caller's connection object is reused rather than
            // replaced, even though it is passed by ref.
            if (miaConn.State == ConnectionState.Closed)
                miaConn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataName;

            // userId and pwd never reach the connection string, so a database that needs a
            // password cannot be opened this way.
            if (c_d)
            {
                try
                {
                    // Open throws if the connection is already open. That error is shown in a
                    // message box like any other and the method returns false.
                    miaConn.Open();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
                return true;
            }
            else
            {
                // Close on an already closed connection does nothing, so closing always reports
                // true.
                miaConn.Close();
                return true;
            }
        }

        /// <summary>
        /// Metodo di classe. Effettua una query al database in myConn
        /// per ottenere la versione del Database
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        private static string DatabaseVersion(OleDbConnection myConn)
        {
            // Returns the VersioneDB text from the ApplicationSetting row with IDAS=1. It returns
            // "0" when the row is missing or the query fails; Rows[0] throws on an empty table and
            // the catch sets "0".
            DataSet ds = new DataSet();
            OleDbDataAdapter dataAdapter = null;
            string retVal = "0";

            try
            {
                dataAdapter = new OleDbDataAdapter("SELECT * FROM ApplicationSetting WHERE IDAS=1", myConn);
                dataAdapter.Fill(ds, "ApplicationSetting");

                DataRow dr = ds.Tables["ApplicationSetting"].Rows[0];

                // Memorizzo il valore di versione del DB
                retVal = dr["VersioneDB"].ToString();
            }
            catch (Exception ex)
            {
                retVal = "0";
            }
            finally
            {
                dataAdapter.Dispose();
            }

            return retVal;

        }

        /// <summary>
        /// Metodo di classe. Effettua una query al database in myConn
        /// per memorizzare il valore val nel campo SField1
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        public static bool AggiornaApplicationSetting(OleDbConnection myConn, string val)
        {
            // Stores val in SField1 of the IDAS=1 row and returns true when the command runs
            // without an exception. If no such row exists, zero rows change and the method still
            // returns true.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                cmd = new OleDbCommand("UPDATE ApplicationSetting SET SField1 = ? WHERE IDAS=1", myConn);
                // OLE DB binds parameters by position at the ? marker, so the name given here does
                // not matter. A null val is stored as an empty string, not as NULL.
                cmd.Parameters.AddWithValue("@SField1", val ?? "");
                cmd.ExecuteNonQuery();
                cmd = null;

                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }


        /// <summary>
        /// Metodo di classe. Effettua una query al database in myConn
        /// per ottenere il valore del campo SField1
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        public static string ApplicationSetting(OleDbConnection myConn)
        {
            // Reads SField1 from the IDAS=1 row. "00" is returned when the field is null, the row
            // is missing or the query fails, so callers cannot tell those cases from a stored
            // "00".
            DataSet ds = new DataSet();
            OleDbDataAdapter dataAdapter = null;
            string retVal = "00";

            try
            {
                dataAdapter = new OleDbDataAdapter("SELECT * FROM ApplicationSetting WHERE IDAS=1", myConn);
                dataAdapter.Fill(ds, "ApplicationSetting");

                DataRow dr = ds.Tables["ApplicationSetting"].Rows[0];

                // Memorizzo il valore del campo SField1
                if (dr["SField1"] != DBNull.Value) retVal = dr["SField1"].ToString();
            }
            catch (Exception ex)
            {
                retVal = "00";
            }
            finally
            {
                dataAdapter.Dispose();
            }

            return retVal;

        }

        /// <summary>
        /// Metodo di agg. di classe. effettua una query al database in myConn
        /// per memorizzare la versione speicificata in sCurrVer
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        /// <param name="sCurrVer">Verrsione corrente del DB</param>
        private static bool Aggiorna_Versione_DB(OleDbConnection myConn, string sCurrVer)
        {
            // Writes sCurrVer into VersioneDB of the IDAS=1 row. Like AggiornaApplicationSetting,
            // a null value is stored as an empty string and a missing row still returns true.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                cmd = new OleDbCommand("UPDATE ApplicationSetting SET VersioneDB = ? WHERE IDAS=1", myConn);
                cmd.Parameters.AddWithValue("@VersioneDB", sCurrVer ?? "");
                cmd.ExecuteNonQuery();
                cmd = null;

                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Metodo di agg. di classe. aggiunge alla tabella LAN
        /// i campi di configurazione ESPA444
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        public static bool Aggiungi_ESPA444(OleDbConnection myConn)
        {
            // Adds the configuration columns to LAN. Each ALTER is followed by an UPDATE that sets
            // the new column to '0' or 0 on all existing rows, because a new column starts as null
            // in rows already present.
            OleDbCommand cmd = null;
            bool bRet = false;
            
            // The statements are not in a transaction. If one throws, for example because a column
            // already exists on a second run, the earlier columns stay added, the rest are skipped
            // and false is returned.
            try
            {
                cmd = new OleDbCommand("ALTER TABLE LAN ADD MYADDRESS STRING", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET MYADDRESS = '0'", myConn);
                cmd.ExecuteNonQuery();


                cmd = new OleDbCommand("ALTER TABLE LAN ADD PAGEADDRESS STRING", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET PAGEADDRESS = '0'", myConn);
                cmd.ExecuteNonQuery();

                // BYTE columns in Jet hold whole numbers from 0 to 255, so values written later
                // into these fields must fit that range.
                cmd = new OleDbCommand("ALTER TABLE LAN ADD PORT BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET PORT = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD BITRATE BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET BITRATE = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD ISMASTER BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET ISMASTER = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD TBD BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET TBD = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD DATABIT BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET DATABIT = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD STOP BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET STOP = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD HANDSHAKE BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET HANDSHAKE = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD PARITY BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET PARITY = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD APPENDZONELABEL BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET APPENDZONELABEL = 0", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD APPENDPANELLABEL BYTE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("UPDATE LAN SET APPENDPANELLABEL = 0", myConn);
                cmd.ExecuteNonQuery();
                cmd = null;

                bRet = true;
            }
            catch
            {
                /* Do nothing */
            }

            return bRet;
        }

        /// <summary>
        /// Metodo di agg. di classe. aggiunge alla tabella LAN
        /// i campi BACNETPASS e REMOTEEVAC
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        public static bool Aggiungi_BACNETPASS(OleDbConnection myConn)
        {
            // Adds BACNETPASS and four REMOTEEVAC_* columns to LAN without filling them, so
            // existing rows keep null in all five. The first statement that fails, such as adding
            // a column that already exists, stops the rest and the method returns false.
            OleDbCommand cmd = null;
            bool bRet = false;
            
            try
            {
                cmd = new OleDbCommand("ALTER TABLE LAN ADD BACNETPASS STRING", myConn);
                cmd.ExecuteNonQuery();


                // The same four REMOTEEVAC_* columns are also added by Aggiungi_REMOTEEVAC.
                // Whichever of the two methods runs second throws at its first REMOTEEVAC_IP
                // ALTER.
                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_IP DOUBLE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_PORT LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_TYPE LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_ZONENUMBER LONG", myConn);
                cmd.ExecuteNonQuery();
               
                cmd = null;

                bRet = true;
            }
            catch
            {
                /* Do nothing */
            }

            return bRet;
        }

        /// <summary>
        /// Metodo di agg. di classe. aggiunge alle tabelle LAN ed EVACZONE
        /// i campi REMOTEEVAC
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        public static bool Aggiungi_REMOTEEVAC(OleDbConnection myConn)
        {
            // Adds DUMMY to LAN, SILENCEBLE and BYBYTE to EVACZONE, then the four REMOTEEVAC_*
            // columns to LAN, in that order and without filling values.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {

                cmd = new OleDbCommand("ALTER TABLE LAN ADD DUMMY LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE EVACZONE ADD SILENCEBLE LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE EVACZONE ADD BYBYTE LONG", myConn);
                cmd.ExecuteNonQuery();

                // If Aggiungi_BACNETPASS already ran, this statement throws. At that point DUMMY,
                // SILENCEBLE and BYBYTE are already added, the last three ALTERs are skipped, and
                // false is returned.
                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_IP DOUBLE", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_PORT LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_TYPE LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("ALTER TABLE LAN ADD REMOTEEVAC_ZONENUMBER LONG", myConn);
                cmd.ExecuteNonQuery();

                cmd = null;

                bRet = true;
            }
            catch
            {
                /* Do nothing */
            }

            return bRet;
        }

        /// <summary>
        /// Metodo di agg. di classe. crea la tabella MODBUSADD
        /// </summary>
        /// <param name="myConn">Oggetto connessione</param>
        private static bool CreateTable_MODBUSADD(OleDbConnection myConn)
        {
            // Creates MODBUSADD keyed by solution, cluster and node, with 48 BYTE columns ADD1 to
            // ADD48. It returns false if the table already exists or creation fails.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                // The statement is built from several pieces, so each piece must keep its comma
                // and spacing for the final column list to parse as one CREATE TABLE.
                str1 = "CREATE TABLE MODBUSADD (ID_SOLUZIONE Long, ID_CLUSTER Long,  ID_NODO Long, ";
                str1 = str1 + " ADD1 BYTE, ADD2 BYTE, ADD3 BYTE, ADD4 BYTE, ADD5 BYTE, ADD6 BYTE, ADD7 BYTE,";
                str1 = str1 + " ADD8 BYTE, ADD9 BYTE, ADD10 BYTE, ADD11 BYTE, ADD12 BYTE, ADD13 BYTE, ADD14 BYTE, ADD15 BYTE, ADD16 BYTE,";
                str1 = str1 + " ADD17 BYTE, ADD18 BYTE, ADD19 BYTE, ADD20 BYTE, ADD21 BYTE, ADD22 BYTE, ADD23 BYTE, ADD24 BYTE, ADD25 BYTE, ADD26 BYTE,";
                str1 = str1 + " ADD27 BYTE,ADD28 BYTE,ADD29 BYTE,ADD30 BYTE,ADD31 BYTE,ADD32 BYTE,ADD33 BYTE,ADD34 BYTE,ADD35 BYTE,ADD36 BYTE,ADD37 BYTE,ADD38 BYTE,";
                str1 = str1 + "ADD39 BYTE,ADD40 BYTE,ADD41 BYTE,ADD42 BYTE,ADD43 BYTE,ADD44 BYTE,ADD45 BYTE,ADD46 BYTE,ADD47 BYTE,ADD48 BYTE)";
                
                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }

        /// <summary>
        /// Metodo di agg. di classe. aggiunge alla tabella FILESYSTEM
        /// i campi MODELS e DESCRIPTION e ne scrive i valori
        /// </summary>
        /// <param name="_miaConn">Oggetto connessione</param>
        public static bool UpdateFILESYSTEM(OleDbConnection _miaConn)
        {
            // Adds the MODELS and DESCRIPTION columns to FILESYSTEM and writes their text for the
            // rows with FS_ID 0, 1 and 2.
            OleDbConnection miaConn = _miaConn;

            try
            {
                OleDbCommand cmd;

                string str = "";
                str = "";
                // One ALTER adds both columns. MEMO is used because the description texts are far
                // longer than the 255-character limit of a Jet TEXT column. If either column
                // already exists, the ALTER throws and none of the UPDATEs run.
                str = str + "ALTER TABLE [FILESYSTEM] ADD [MODELS] MEMO, [DESCRIPTION] MEMO";
                cmd = new OleDbCommand(str, miaConn);
                cmd.ExecuteNonQuery();
                cmd = null;

                str = "";
                // DESCRIPTION is a list of entries separated by semicolons, each made of a number
                // followed by a comma and a label. The literals contain no single quotes, which
                // would end the SQL string early.
                str = str + "UPDATE [FILESYSTEM] SET [MODELS]='ES1030, ES1050, ESB1030, ESB1050, ES2030, ES2050, IS1030, IS1050, ISB1030, ISB1050, IS2030, IS2050', ";
                str = str + " [DESCRIPTION]='0, SILENCE ;1, IS08201 2800Hz ;2, ISO8201 1000Hz ;3, 1KHz/800Hz 2Hz ;4, NEN 2575:2000 ;5, SIN 1000Hz  ;6, SIN 2800Hz ;7, Fast Whoop      ;8, 1KHz ON/OFF 1s ;9, 800Hz 0.2/1s ;10, 800-1KHz    1Hz ;11, AFNOR NF S32001 ;12, AS1670 ALERT ;13, AS1670 EVAC.    ;14, DIN 33 404 ;17, PRE IT ;18, ALM IT ;19, PRE EN ;20, ALM EN ;21, PRE FR ;22, ALM FR ;23, PRE SP ;24, ALM SP ;25, PRE PT ;26, ALM PT ;27, PRE GR ;28, ALM GR ;29, PRE AR ;30, ALM AR ;31, PRE NL ;32, ALM NL ;37, PRE IT S1000 ;38, ALM IT S1000 ;39, PRE EN S1000 ;40, ALM EN S1000 ;41, PRE FR S1000 ;42, ALM FR S1000 ;43, PRE SP S1000 ;44, ALM SP S1000 ;45, PRE PT S1000 ;46, ALM PT S1000 ;47, PRE GR S1000 ;48, ALM GR S1000 ;49, PRE AR S1000 ;50, ALM AR S1000 ;51, PRE NL S1000 ;52, ALM NL S1000 ;58, PRE IT S2000 ;59, ALM IT S2000 ;60, PRE EN S2000 ;61, ALM EN S2000 ;62, PRE FR S2000 ;63, ALM FR S2000 ;64, PRE SP S2000 ;65, ALM SP S2000 ;66, PRE PT S2000 ;67, ALM PT S2000 ;68, PRE GR S2000 ;69, ALM GR S2000 ;70, PRE AR S2000 ;71, ALM AR S2000 ;72, PRE NL S2000 ;73, ALM NL S2000 ;79, PRE IE ;80, ALM IE ;81, PRE IEFS ;82, ALM IEFS ;83, PRE IEFSP ;84, ALM IEFSP ;85, PRE EF ;86, ALM EF ;87, PRE EFSP ;88, ALM EFSP ;89, PRE SP ;90, ALM SP ;91, PRE EG ;92, ALM EG ;93, PRE EFG ;94, ALM EFG ;95, PRE EFSPG ;96, ALM EFSPG ;97, PRE EA ;98, ALM EA ;99, PRE EFA ;100, ALM EFA ;101, PRE FA ;102, ALM FA ;103, PRE EFN ;104, ALM EFN' where FS_ID=0";
                cmd = new OleDbCommand(str, miaConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                // scrivo la stringa

                str = "";
                // The row with FS_ID=1 gets a different model list and only the first part of the
                // description list.
                str = str + "UPDATE [FILESYSTEM] SET [MODELS]='ES1010, ES1020, ESB1010, ESB1020, ES2010, ES2020, IS1010, IS1020, ISB1010, ISB1020, IS2010, IS2020', ";
                str = str + " [DESCRIPTION]='0, SILENCE ;1, IS08201 2800Hz ;2, ISO8201 1000Hz ;3, 1KHz/800Hz 2Hz ;4, NEN 2575:2000 ;5, SIN 1000Hz  ;6, SIN 2800Hz ;7, Fast Whoop      ;8, 1KHz ON/OFF 1s ;9, 800Hz 0.2/1s ;10, 800-1KHz    1Hz ;11, AFNOR NF S32001 ;12, AS1670 ALERT ;13, AS1670 EVAC.    ;14, DIN 33 404' where FS_ID=1";
                cmd = new OleDbCommand(str, miaConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                cmd = null;
                // scrivo la stringa

                str = "";
                str = str + "UPDATE [FILESYSTEM] SET [MODELS]='ES1030, ES1050, ESB1030, ESB1050, ES2030, ES2050, IS1030, IS1050, ISB1030, ISB1050, IS2030, IS2050', ";
                // The \t sequences in this C# literal store real tab characters in the field.
                // UPDATEs that match no FS_ID row change nothing and raise no error.
                str = str + " [DESCRIPTION]='0, SILENCE ;1, IS08201 2800Hz ;2, ISO8201 1000Hz ;3, 1KHz/800Hz 2Hz ;4, NEN 2575:2000 ;5, SIN 1000Hz  ;6, SIN 2800Hz ;7, Fast Whoop      ;8, 1KHz ON/OFF 1s ;9, 800Hz 0.2/1s ;10, 800-1KHz    1Hz ;11, AFNOR NF S32001 ;12, AS1670 ALERT ;13, AS1670 EVAC.    ;14, DIN 33 404 ;17, PRE IT, PreAlarm Italian\t ;18, ALM IT, Alarm Italian\t ;19, PRE EN, PreAlarm English\t ;20, ALM EN, Alarm English\t ;21, PRE FR, PreAlarm French\t ;22, ALM FR, Alarm French\t ;23, PRE SP, PreAlarm Spanish\t ;24, ALM SP, Alarm Spanish\t ;25, PRE PT, PreAlarm Portuguese\t ;26, ALM PT, Alarm Portuguese\t ;27, PRE GR, PreAlarm Greek\t ;28, ALM GR, Alarm Greek\t ;29, PRE AR, PreAlarm Arabian\t ;30, ALM AR, Alarm Arabian\t ;31, PRE NL, PreAlarm Dutch\t ;32, ALM NL, Alarm Dutch\t ;33, PRE NW, PreAlarm Norwegian\t ;34, ALM NW, Alarm Norwegian\t ;37, PRE IT S1000, PreAlarm Italian EN54-3 S1000 ;38, ALM IT S1000, Alarm Italian\tEN54-3 S1000 ;39, PRE EN S1000, PreAlarm English EN54-3 S1000 ;40, ALM EN S1000, Alarm English\tEN54-3 S1000 ;41, PRE FR S1000, PreAlarm French EN54-3 S1000 ;42, ALM FR S1000, Alarm French EN54-3 S1000 ;43, PRE SP S1000, PreAlarm Spanish EN54-3 S1000 ;44, ALM SP S1000, Alarm Spanish EN54-3 S1000 ;45, PRE PT S1000, PreAlarm Portuguese EN54-3 S1000 ;46, ALM PT S1000, Alarm Portuguese EN54-3 S1000 ;47, PRE GR S1000, PreAlarm Greek EN54-3 S1000 ;48, ALM GR S1000, Alarm Greek EN54-3 S1000 ;49, PRE AR S1000, PreAlarm Arabic EN54-3 S1000 ;50, ALM AR S1000, Alarm Arabic EN54-3 S1000 ;51, PRE NL S1000, PreAlarm Dutch EN54-3 S1000 ;52, ALM NL S1000, Alarm Dutch EN54-3 S1000 ;58, PRE IT S2000, PreAlarm Italian EN54-3 S2000 ;59, ALM IT S2000, Alarm Italian EN54-3 S2000 ;60, PRE EN S2000, PreAlarm English EN54-3 S2000 ;61, ALM EN S2000, Alarm English EN54-3 S2000 ;62, PRE FR S2000, PreAlarm French EN54-3 S2000 ;63, ALM FR S2000, Alarm French EN54-3 S2000 ;64, PRE SP S2000, PreAlarm Spanish EN54-3 S2000 ;65, ALM SP S2000, Alarm Spanish EN54-3 S2000 ;66, PRE PT S2000, PreAlarm Portuguese EN54-3 S2000 ;67, ALM PT S2000, Alarm Portuguese EN54-3 S2000 ;68, PRE GR S2000, PreAlarm Greek EN54-3 S2000 ;69, ALM GR S2000, Alarm Greek EN54-3 S2000 ;70, PRE AR S2000, PreAlarm Arabic EN54-3 S2000 ;71, ALM AR S2000, Alarm Arabic EN54-3 S2000 ;72, PRE NL S2000, PreAlarm Dutch EN54-3 S2000 ;73, ALM NL S2000, Alarm Dutch EN54-3 S2000 ;79, PRE IE, PreAlarm Italian/English ;80, ALM IE, Alarm Italian/English ;81, PRE IEFS, PreAlarm Italian/English/French/Spanish ;82, ALM IEFS, Alarm Italian/English/French/Spanish ;83, PRE IEFSP, PreAlarm Italian/English/French/Spanish/Portuguese ;84, ALM IEFSP, Alarm Italian/English/French/Spanish/Portuguese ;85, PRE EF, PreAlarm English/French ;86, ALM EF, Alarm English/French ;87, PRE EFSP, PreAlarm English/French/Spanish/Portuguese ;88, ALM EFSP, Alarm English/French/Spanish/Portuguese ;89, PRE SP, PreAlarm Spanish/Portuguese ;90, ALM SP, Alarm Spanish/Portuguese ;91, PRE EG, PreAlarm English/Greek ;92, ALM EG, Alarm English/Greek ;93, PRE EFG, PreAlarm English/French/Greek ;94, ALM EFG, Alarm English/French/Greek ;95, PRE EFSPG, PreAlarm English/French/Spanish/Portuguese/Greek ;96, ALM EFSPG, Alarm English/French/Spanish/Portuguese/Greek ;97, PRE EA, PreAlarm English/Arabian  ;98, ALM EA, Alarm English/Arabian  ;99, PRE EFA, PreAlarm English/French/Arabian  ;100, ALM EFA, Alarm English/French/Arabian  ;101, PRE FA, PreAlarm French/Arabian  ;102, ALM FA, Alarm French/Arabian  ;103, PRE EFN, PreAlarm English/French/Dutch  ;104, ALM EFN, Alarm English/French/Dutch  ;105, PRE NW EN, PreAlarm Norwegian/English ;106, ALM NW EN, Alarm Norwegian/English ;107, RESTORE NW EN, Restore Norwegian/English' where FS_ID=2";
                cmd = new OleDbCommand(str, miaConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                // scrivo la stringa
             
                return true;
            }
            catch
            {
                // A failure in any statement returns false. Statements that already ran keep their
                // effect.
                return false;
            }
        }

        /// <summary>
        /// Metodo di classe, richiama il metodo specifico per l'aggiornamento
        /// del database corrente
        /// </summary>
        /// <param name="miaConn"></param>
        public static void UpdateDatabase(string currentver, OleDbConnection miaConn)
        {
            // Upgrades the schema from the stored version by running every later step in order.
            // The exact string comparison with currentver only decides whether to start; the
            // target is fixed by the switch, not by currentver.
            string dbVer = "0";                    // Stringa contenente la corrente versione del DB

            // richiede al db la versione attuale
            dbVer = DatabaseVersion(miaConn);


            // Data la versione di database esistente si richiama il metodo per l'adeguamento
            if (dbVer != currentver)
            {
                // Each case runs the remaining steps in sequence. For example, a stored "1.01"
                // runs the 1.01-to-1.02 step, stores "1.02", runs UpdateFILESYSTEM, runs the
                // 1.02-to-1.03 step, and stores "1.03".
                switch (dbVer)
                {
                    case "1.00":
                        AggiornaDa1_00_A_1_01(miaConn);
                        // The boolean results are ignored, so the new version is written even if
                        // the step before it failed. A later start then treats that step as done.
                        Aggiorna_Versione_DB(miaConn, "1.01");

                        AggiornaDa1_01_A_1_02(miaConn);
                        Aggiorna_Versione_DB(miaConn, "1.02");

                        // UpdateFILESYSTEM writes no version of its own. It belongs to the
                        // 1.02-to-1.03 path and runs before that step.
                        UpdateFILESYSTEM(miaConn);

                        AggiornaDa1_02_A_1_03(miaConn);
                        Aggiorna_Versione_DB(miaConn, "1.03");
                        break;

                    case "1.01":
                        AggiornaDa1_01_A_1_02(miaConn);
                        Aggiorna_Versione_DB(miaConn, "1.02");

                        UpdateFILESYSTEM(miaConn);

                        AggiornaDa1_02_A_1_03(miaConn);
                        Aggiorna_Versione_DB(miaConn, "1.03");
                        break;

                    case "1.02":
                        UpdateFILESYSTEM(miaConn);

                        AggiornaDa1_02_A_1_03(miaConn);
                        Aggiorna_Versione_DB(miaConn, "1.03");
                        break;

                    // "1.03", "1.04" and any value not listed, including "0" from a failed read,
                    // fall through without changes.
                    case "1.03":
                        break;

                    case "1.04":
                        break;
                }
            }
        }

        /// <summary>
        /// crea la tabella FILE_HS
        /// </summary>
        /// <param name="myConn"></param>
        private static bool CreateTable_FILE_HS(OleDbConnection myConn)
        {
            // Creates FILE_HS, whose RAW_DATA column is an OLE object field that holds binary data
            // next to its ID_FS and ID_RESOURCE keys. It returns false if the table exists or
            // creation fails.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                str1 = "CREATE TABLE FILE_HS (ID_FS Long, ID_RESOURCE Long, RAW_DATA OLEOBJECT)";

                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }

        /// <summary>
        /// crea la tabella FILESYSTEM_HS
        /// </summary>
        /// <param name="myConn"></param>
        private static bool CreateTable_FILESYSTEM_HS(OleDbConnection myConn)
        {
            // Creates FILESYSTEM_HS with a LABEL of up to 255 characters and an ID_LANGSET key. It
            // returns false if the table already exists.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                str1 = "CREATE TABLE FILESYSTEM_HS (ID_FS Long, LABEL VARCHAR(255), ID_LANGSET Long)";

                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }

        /// <summary>
        /// crea la tabella RESOURCE_HS
        /// </summary>
        /// <param name="myConn"></param>
        private static bool CreateTable_RESOURCE_HS(OleDbConnection myConn)
        {
            // Creates RESOURCE_HS, keyed by ID_FS and ID_RESOURCE, with TYPE, LABEL and
            // DESCRIPTION columns. Text longer than 255 characters does not fit LABEL or
            // DESCRIPTION.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                str1 = "CREATE TABLE RESOURCE_HS (ID_FS Long,  ID_RESOURCE Long, TYPE Long, LABEL VARCHAR(255), DESCRIPTION VARCHAR(255))";

                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }

        /// <summary>
        /// crea la tabella SEQ_SLOT_HS
        /// </summary>
        /// <param name="myConn"></param>
        private static bool CreateTable_SEQ_SLOT_HS(OleDbConnection myConn)
        {
            // Creates SEQ_SLOT_HS, which holds one row per slot with ID_FS, ID_LANG, PATTERN and
            // SLOT_INDEX columns, plus the resource, type and counter for that slot. It returns
            // false on any failure.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                str1 = "CREATE TABLE SEQ_SLOT_HS (ID_FS Long,  ID_LANG Long, PATTERN Long, SLOT_INDEX Long, ID_RESOURCE Long, TYPE Long, SLOT_COUNTER Long)";

                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }

        /// <summary>
        /// crea la tabella SEQUENCE_HS
        /// </summary>
        /// <param name="myConn"></param>
        private static bool CreateTable_SEQUENCE_HS(OleDbConnection myConn)
        {
            // Creates SEQUENCE_HS, which holds a label per ID_FS, ID_LANG and PATTERN combination.
            // Errors, including an existing table, give false.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                str1 = "CREATE TABLE SEQUENCE_HS (ID_FS Long, ID_LANG Long, PATTERN Long, LABEL VARCHAR(255))";

                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }

        /// <summary>
        /// crea la tabella LANGUAGE_HS
        /// </summary>
        /// <param name="myConn"></param>
        private static bool CreateTable_LANGUAGE_HS(OleDbConnection myConn)
        {
            // Creates LANGUAGE_HS with a language CODE text and an ACTIVE column stored as Long,
            // per ID_FS and ID_LANG. An existing table makes CREATE TABLE throw, and the method
            // returns false.
            OleDbCommand cmd = null;
            bool bRet = false;

            try
            {
                string str1 = "";

                str1 = "CREATE TABLE LANGUAGE_HS (ID_FS Long, ID_LANG Long, CODE VARCHAR(255), ACTIVE Long)";

                cmd = new OleDbCommand(str1, myConn);
                cmd.ExecuteNonQuery();
                cmd = null;
                bRet = true;
            }
            catch (Exception ex)
            {
            }

            return bRet;
        }
    }
}
