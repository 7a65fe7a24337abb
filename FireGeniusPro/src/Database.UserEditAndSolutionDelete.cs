/*
 * Writes to the program's Access databases through OleDb. One pair of methods changes or removes a
 * single USERS row, matched on both username and numeric id. Another pair erases everything stored
 * under one ID_SOLUZIONE across a long list of tables. The user methods and EliminaProgrammazione
 * open their own connection through ApriChiudiConnessione and run their statements only when it
 * returns true, while EliminaSOLUZIONE works on a connection its caller has already opened and
 * leaves closing to that caller. Failures come back as false, and only the solution delete also
 * shows the exception message to the user.
 */
using FireGeniusPro;
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {
        
        /// <summary>
        /// Sets the password and level of the user identified by both username and iduser in the
        /// database at DrasaliaGeneral.PathData(). Returns false if the connection cannot be opened
        /// or if any step throws, and the exception itself is discarded.
        /// </summary>
        public static bool UpdateUtente(string username,string pwd,string LVL,int iduser)
        {
            // The connection is handed to ApriChiudiConnessione by ref, and the UPDATE below runs
            // only when that call returns true.
            OleDbConnection conn = new OleDbConnection();
            OleDbCommand Command;
            DataSet ds = new DataSet();
            string sql;
            bool ret;

            try
            {

                // ret doubles as the return value: on the update path it is true, so the method
                // returns true after ExecuteNonQuery even when no row matched both username and
                // iduser, because the affected-row count is never read.
                ret = ApriChiudiConnessione(ref conn, "", "", DrasaliaGeneral.PathData(), true);
                if (ret)
                {
                    sql = "";
                    sql = "";
                    // OleDb binds ? placeholders by position, not by the names passed to
                    // AddWithValue, so the three parameters below must stay in the order PWD,
                    // LVLUSER, USERNAME to line up with the SQL text. iduser is an int and is
                    // appended as text, so for iduser 7 the statement ends WHERE USERNAME=? AND
                    // IDUSER=7.
                    sql += "UPDATE [USERS] SET PWD=?, LVLUSER=?";
                    sql += " WHERE USERNAME=? AND IDUSER=" + iduser;
                    Command = new OleDbCommand(sql, conn);
                    // A null argument is replaced by an empty string, so every placeholder gets a
                    // value. A null pwd or LVL therefore writes an empty value into that column
                    // rather than leaving the stored one unchanged.
                    Command.Parameters.AddWithValue("@PWD", (object)pwd ?? "");
                    Command.Parameters.AddWithValue("@LVLUSER", (object)LVL ?? "");
                    Command.Parameters.AddWithValue("@USERNAME", (object)username ?? "");
                    Command.ExecuteNonQuery();
                    Command = null;
                    ds = null;
                    // Closed here once the statement has run; the command and dataset references
                    // are simply dropped.
                    conn.Close();
                    conn = null;
                    return ret;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Covers both a failed open and a failing UPDATE, such as a missing table or
                // column. Unlike EliminaSOLUZIONE, nothing is shown to the user, so the caller
                // sees only false.
                return false;
            }
        }      

        /// <summary>
        /// Deletes the USERS row whose USERNAME equals username and whose IDUSER equals iduser,
        /// using its own connection to DrasaliaGeneral.PathData(). Both values must match, so a
        /// correct id paired with a different username deletes nothing, yet the method still
        /// returns true because the affected-row count is ignored. It returns false when the
        /// connection does not open or any step throws, and the exception is dropped without a
        /// message.
        /// </summary>
        public static bool EliminaUtente(string username, int iduser)
        {
            OleDbConnection conn = new OleDbConnection();
            OleDbCommand Command;
            DataSet ds = new DataSet();
            string sql;
            bool ret;

            try
            {

                ret = ApriChiudiConnessione(ref conn, "", "", DrasaliaGeneral.PathData(), true);
                if (ret)
                {
                    sql = "";
                    sql = "";
                    sql = sql + "DELETE FROM [USERS] ";
                    // Only the username goes through a ? parameter; iduser is concatenated, so for
                    // iduser 12 the text becomes DELETE FROM [USERS]  WHERE USERNAME=? AND
                    // IDUSER=12, where the doubled space is harmless.
                    sql += " WHERE USERNAME=? AND IDUSER=" + iduser;
                    Command = new OleDbCommand(sql, conn);
                    // With a single placeholder the name @USERNAME is only a label. A null
                    // username binds as an empty string, so it matches only a row whose USERNAME
                    // is empty.
                    Command.Parameters.AddWithValue("@USERNAME", (object)username ?? "");
                    Command.ExecuteNonQuery();
                    Command = null;
                    ds = null;
                    conn.Close();
                    conn = null;
                    return ret;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }      

        /// <summary>
        /// Erases every row tagged with ID_SOLUZIONE from a fixed list of tables, including the
        /// SOLUZIONI row itself, on the open connection miaConn that the caller supplies and later
        /// closes. Each DELETE is a separate statement and this method opens no transaction. If one
        /// statement throws, the tables already processed stay emptied for that id and later ones
        /// are left untouched. The exception message is then shown in a MessageBox and false is
        /// returned.
        /// </summary>
        public static bool EliminaSOLUZIONE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, OleDbConnection miaConn)
        {
            OleDbCommand Command;

            string sql;
            // Starts false so that only a run that reaches the end of the try block reports
            // success.
            bool ret = false;

            try
            {
                sql = "";
                // DELETE * FROM is the Access/Jet form of DELETE. ID_SOLUZIONE is an int appended
                // as text, so for 3 the statement reads DELETE * FROM [DIALERSMS] WHERE
                // [ID_SOLUZIONE]=3, and the trailing empty string adds nothing. A table with no
                // matching rows is not an error, so the sequence carries on to the next table.
                sql += "DELETE * FROM [DIALERSMS] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                // Command is reassigned for each statement, and all of them run on the same
                // miaConn. That connection must already be open, otherwise the first
                // ExecuteNonQuery throws and the catch returns false before any row is touched.
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();
                
                sql = "";
                sql += "DELETE * FROM [DIALERVOICEMSG] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [MODBUSADD] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();
                
                sql = "";
                sql += "DELETE * FROM [WALKTEST] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();
                
                sql = "";
                sql += "DELETE * FROM [EVACZONE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [BACNET] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [DAYLIGHTSAVING] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [DEVICETEST] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [FIRMAROM] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [PRINTERFILTERACCEPTEVENT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [TELECAMEREONVIF] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [SNAPSHOTINFO] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [MAPROW] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [IMGPANEL] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [ADDRESSBOOK] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [LAN] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [REMOTELANACTION] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [ACTION] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [PERIODICACTION] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CANALENODO] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CANSTATUS] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CLUSTER] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CLUSTERPRG] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CMDSMS] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CODE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [COMMONLINE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CUSTOMBITMAP] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CUSTOMBUTTON] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [CUSTOMLABEL] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [DEVICE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [DIALER] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [EQUATION] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [EQUATIONITEM] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [EXTIN] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [EXTINGUISHMODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [EXTOUT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [FESTIVE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [FILTERACCEPTEVENT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                // Table names are bracketed throughout. In Jet SQL the brackets are required for
                // reserved words such as GROUP, and without them this statement would fail and
                // stop the sequence at this table.
                sql += "DELETE * FROM [GROUP] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [GROUPLIST] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [GROUPMATRIX] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [HORNET] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [IO16MODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [LED] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [LEDMODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [LOGGERELEMENT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [LOOP] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [LOOPMODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [MODULES] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [MYGROUPLIST] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [MYGROUPLIST_ITEM] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [NACMODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [THRESHOLD] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [NETWORKPRG] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [PANELPRG] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [POINTTOEXT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [POINTTOZONEEXT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [PSUMODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [RELEMODULE] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [REMOTECALLACTION] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [REMOTENUMTEL] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [REPEATER] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                // The parent SOLUZIONI row is removed here, before TIMER, TRIGGER, ZONA and
                // ZONETOEXT. A failure in any of those four leaves their rows in place for an id
                // whose SOLUZIONI row is already gone.
                sql += "DELETE * FROM [SOLUZIONI] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [TIMER] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [TRIGGER] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [ZONA] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                sql = "";
                sql += "DELETE * FROM [ZONETOEXT] WHERE [ID_SOLUZIONE]=" + ID_SOLUZIONE + "";
                Command = new OleDbCommand(sql, miaConn);
                Command.ExecuteNonQuery();

                // Reached only when every DELETE above ran without throwing. The number of rows
                // each one removed is not checked, so an id with no data at all also yields true.
                ret = true;


            }
            catch (Exception ex)
            {
                // The message box is shown from inside this data method. Callers such as
                // EliminaProgrammazione therefore see the failure on screen while they get back
                // only false, or use nothing at all.
                MessageBox.Show(ex.Message);
                ret = false;
            }

            return ret;

        }

        /// <summary>
        /// Opens the database at DrasaliaGeneral.PathDataDB(), which is a different path call from
        /// the one the user methods use, then clears the configuration. If the connection does not
        /// open, nothing happens and nothing is reported.
        /// </summary>
        public static void EliminaProgrammazione(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE)
        {
            // An unopened connection that ApriChiudiConnessione sets up by ref; EliminaSOLUZIONE
            // expects it to be open by the time it receives it.
            OleDbConnection miaConn = new OleDbConnection();

            if (ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true))
            {
                // The bool from EliminaSOLUZIONE is discarded, so a failure is visible only
                // through the message box that method shows itself. Because it catches its own
                // exceptions, control returns here after a failed delete too, and the connection
                // is still closed below.
                EliminaSOLUZIONE(ref RamGlobale, ID_SOLUZIONE, miaConn);
                
                miaConn.Close();
            }


        }

        /// <summary>
        /// Builds Jet 4.0 connection strings and file paths for DB.mdb as the source and test1.mdb
        /// as the target, both in the DrasaliaGeneral.PathData() folder.
        /// </summary>
        public static void CompactAndRestore()
        {
            string FilePathName;
            string sSourceConnectionString;
            string sTargetConnectionString;
            string pathdb,pathdb1;

            // Both file names are joined to this folder with a literal backslash. A folder F gives
            // F\DB.mdb and F\test1.mdb, while a folder value that already ends in a backslash
            // yields a doubled one.
            FilePathName = DrasaliaGeneral.PathData();

            // The Jet 4.0 OLE DB provider opens .mdb files. The two strings are identical except
            // for the file name after Data Source.
            sSourceConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FilePathName + "\\DB.mdb" + ";Jet OLEDB:Database";
            sTargetConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FilePathName + "\\test1.mdb" + ";Jet OLEDB:Database";

            // The same two file locations as bare paths, matching the Data Source values in the
            // connection strings above.
            pathdb = FilePathName + "\\DB.mdb";
            pathdb1 = FilePathName + "\\test1.mdb";

        }

       
    }
}
