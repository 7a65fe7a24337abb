/*
 * Static data-access helpers in the partial Database class. They read application settings, a
 * solution's report header and the cluster and node configuration from an OLE DB database, either
 * into a Tag_RAM_Globale passed by ref or into raw DataSets. Each method builds a SQL string from
 * its integer keys, fills a DataSet through an OleDbDataAdapter and copies columns out with
 * Convert calls. The caller supplies the connection and controls its lifetime. Every method
 * catches any exception, shows its message in a MessageBox and signals failure by returning false
 * or null, so callers test the return value instead of catching. SaveReportInt is the only writer:
 * it replaces the REPORT_INT row that LoadReportInt reads back.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.OleDb;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Reads the LSTL column of the first ApplicationSetting row into ID. An empty table gives
        /// ID = -1 with a true result. Any failure gives -1 with false, including a null or
        /// non-numeric LSTL that Convert.ToInt32 rejects, so only the Boolean tells the two cases
        /// apart.
        /// </summary>
        public static Boolean LoadLSTL(ref int ID, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM [ApplicationSetting] ";
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                // Only row 0 is read; any further ApplicationSetting rows are ignored.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    ID = -1;
                }
                else
                {
                    // ToString turns a DBNull into an empty string, which Convert.ToInt32 cannot
                    // parse, so a null LSTL lands in the catch block.
                    ID = Convert.ToInt32(ds.Tables[0].Rows[0]["LSTL"].ToString());
                }
                // Clearing the locals only drops the references; the result is already stored in
                // ID.
                myCommand = null;
                myAdapter = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                ID = -1;
                return false;
            }
        }

        /// <summary>
        /// Follows the LoadLSTL pattern for the LINGUA column. The method returns an empty string
        /// both when there are no settings rows and when the read fails, and only the Boolean
        /// result distinguishes the two.
        /// </summary>
        public static Boolean LoadLanguage(ref string Lingua, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM [ApplicationSetting] ";
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                if (ds.Tables[0].Rows.Count == 0)
                {
                    Lingua = "";
                }
                else
                {
                    // ToString on a DBNull LINGUA also yields an empty string, the same value the
                    // empty-table branch sets.
                    Lingua = ds.Tables[0].Rows[0]["LINGUA"].ToString();
                }
                myCommand = null;
                myAdapter = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Lingua = "";
                return false;
            }
        }

        #region  *******************************************************  INTESTAZIONE SOLUZIONE

        /// <summary>
        /// Replaces the REPORT_INT header of one solution: rows with that ID_SOLUZIONE are deleted,
        /// then a single row is inserted from RamGlobale.Report_Int. ExecuteNonQuery needs miaConn
        /// to be open already, whereas Fill opens and closes a closed connection by itself. If the
        /// insert throws after the delete ran, the solution is left with no REPORT_INT row and
        /// false is returned.
        /// </summary>
        public static Boolean SaveReportInt(ref Tag_RAM_Globale RamGlobale, OleDbConnection miaConn, int ID_SOLUZIONE)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            String strSQL;
            Boolean esito = false;

            try
            {
                strSQL = "";
                strSQL += "SELECT * FROM REPORT_INT " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " ";
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                // esito only records whether a row already exists, which decides whether the
                // DELETE runs.
                if (ds.Tables[0].Rows.Count == 0) esito = false; else esito = true;
                myCommand = null;
                myAdapter = null;

                if (esito)
                {
                    //cancello dati
                    strSQL = "";
                    // Removing every matching row first means the INSERT below leaves exactly one
                    // row for the solution, even if several were present.
                    strSQL += "DELETE * FROM REPORT_INT " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " ";
                    myCommand = new OleDbCommand(strSQL, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                // A fresh command with no text yet: parameters are added while the SQL string is
                // assembled, and the text is assigned once it is complete.
                myCommand = new OleDbCommand();
                myCommand.Connection = miaConn;
                strSQL = "";
                strSQL += "INSERT INTO [REPORT_INT] " +
                    "([ID_SOLUZIONE], [RIGA1], [RIGA2], [RIGA3], [RIGA4], [RIGA5], [FILE]) " +
                    "values (";
                // ID_SOLUZIONE goes in as a literal number, so the first ? marker belongs to
                // RIGA1.
                strSQL += ID_SOLUZIONE + ",";

                // OLE DB binds ? markers by position, not by the @ names, so each AddWithValue
                // must stay in the same order as its ? in the text; swapping two would swap the
                // stored lines. Null header lines are stored as empty strings.
                strSQL += "?,";
                myCommand.Parameters.AddWithValue("@RIGA1", RamGlobale.Report_Int.Int1 ?? "");
                strSQL += "?,";
                myCommand.Parameters.AddWithValue("@RIGA2", RamGlobale.Report_Int.Int2 ?? "");
                strSQL += "?,";
                myCommand.Parameters.AddWithValue("@RIGA3", RamGlobale.Report_Int.Int3 ?? "");
                strSQL += "?,";
                myCommand.Parameters.AddWithValue("@RIGA4", RamGlobale.Report_Int.Int4 ?? "");
                strSQL += "?,";
                myCommand.Parameters.AddWithValue("@RIGA5", RamGlobale.Report_Int.Int5 ?? "");
                // The FILE bytes go into the SQL text as a hexadecimal literal, not as a
                // parameter, right after RIGA5's comma. For bytes {0x1A, 0x2B}, BitConverter gives
                // "1A-2B", Replace makes "1A2B" and the text gets 0x1A2B. A null or empty array is
                // stored as the single byte 0x00.
                if (RamGlobale.Report_Int.File != null)
                    if (RamGlobale.Report_Int.File.Length > 0)
                        strSQL += "0x" + BitConverter.ToString(RamGlobale.Report_Int.File).Replace("-", "");
                    else
                        strSQL += "0x00";
                else
                    strSQL += "0x00";

                // Closes the values list, giving seven values for the seven named columns.
                strSQL += ")";
                myCommand.CommandText = strSQL;

                myCommand.ExecuteNonQuery();

                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies the REPORT_INT row of a solution into RamGlobale.Report_Int. With no row,
        /// Report_Int is left untouched and true is still returned. With several rows, each pass
        /// overwrites the previous one, so the last row wins.
        /// </summary>
        public static Boolean LoadReportInt(ref Tag_RAM_Globale RamGlobale,
                int ID_SOLUZIONE, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM REPORT_INT " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A null FILE skips the assignment, so whatever Report_Int.File held
                        // before the call stays in place.
                        if (!Convert.IsDBNull(dr["FILE"]))
                            RamGlobale.Report_Int.File = (Byte[])dr["FILE"];

                        // Convert.ToString of a DBNull returns an empty string, so null lines come
                        // back as "" rather than null.
                        RamGlobale.Report_Int.Int1 = Convert.ToString(dr["RIGA1"]);
                        RamGlobale.Report_Int.Int2 = Convert.ToString(dr["RIGA2"]);
                        RamGlobale.Report_Int.Int3 = Convert.ToString(dr["RIGA3"]);
                        RamGlobale.Report_Int.Int4 = Convert.ToString(dr["RIGA4"]);
                        RamGlobale.Report_Int.Int5 = Convert.ToString(dr["RIGA5"]);
                    }
                }

                myCommand = null;
                myAdapter = null;
                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        #endregion

        #region  *******************************************************  CALCOLO CONSUMO

        /// <summary>
        /// Loads a project header into RamGlobale.Soluzione by matching the ID_PROGETTO column
        /// against the ID_SOLUZIONE argument, so the two act as one key. A missing project leaves
        /// Soluzione unchanged and still returns true. A null ID_PROGETTO or ID_TIPO makes
        /// Convert.ToInt32 throw, which is reported and returns false.
        /// </summary>
        public static Boolean LoadSoluzione(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM TBL_PROGETTI" + " WHERE ID_PROGETTO=" + ID_SOLUZIONE;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        RamGlobale.Soluzione.ID_SOLUZIONE = Convert.ToInt32(dr["ID_PROGETTO"]);
                        RamGlobale.Soluzione.ID_TIPO = Convert.ToInt32(dr["ID_TIPO"]);
                        RamGlobale.Soluzione.DESCRIZIONE = Convert.ToString(dr["LABEL_P"]);
                        RamGlobale.Soluzione.NUM_SOLUZIONE = Convert.ToString(dr["NUM_P"]);
                        RamGlobale.Soluzione.NOTE = Convert.ToString(dr["NOTE_P"]);
                    }
                }
                // Reached whether or not a row was found; true means only that no exception
                // occurred.
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        #endregion ***************************************************  CALCOLO CONSUMO



        #region *****************************************  DATASET  CREAZIONE

        /// <summary>
        /// Returns the CLUSTER rows of the whole solution in table 0 of a new DataSet, for callers
        /// that walk the rows themselves. On any error it shows the message and returns null, so
        /// callers must test for null before touching Tables[0].
        /// </summary>
        public static DataSet LoadClusterDS(int ID_SOLUZIONE, int ID_CLUSTER, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM CLUSTER " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                return ds;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the PANELPRG rows of one solution and cluster in table 0, or null after a
        /// reported failure.
        /// </summary>
        public static DataSet LoadPanelDS(int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM PANELPRG" +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + (ID_CLUSTER);
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                return ds;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the LOOPMODULE rows of one node, narrowed by solution, cluster and node, or null
        /// after a reported failure.
        /// </summary>
        public static DataSet LoadLoopModuleDS(int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM LOOPMODULE" +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                return ds;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the LOOP rows of one loop module, keyed by all four IDs, or null after a
        /// reported failure.
        /// </summary>
        public static DataSet LoadLoopDS(int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LOOPMODULE,
                OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM LOOP" +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO + " AND ID_LOOPMODULE=" + ID_LOOPMODULE;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                return ds;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the COMMONLINE rows for a loop and line type, or null after a reported failure.
        /// The ID_MODULE argument is compared with the column ID_MODULO.
        /// </summary>
        public static DataSet LoadCommonLineSDS(int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO,
            int ID_MODULE, int ID_LOOP, int TIPOCOMMONLINE, int ID_COMMONLINE, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM COMMONLINE" +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO + " AND ID_MODULO=" + ID_MODULE +
                    " AND ID_LOOP=" + ID_LOOP + " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                return ds;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        #endregion


        #region *****************************************  DATASET TO RAM

        /// <summary>
        /// Copies the CLUSTER row of one cluster into RamGlobale.LanCluster[ID_CLUSTER]. ID_CLUSTER
        /// is both the WHERE key and the array index, so it must lie within LanCluster's bounds;
        /// otherwise the IndexOutOfRangeException is caught and false returned. If no row is found,
        /// the slot is left unchanged.
        /// </summary>
        public static Boolean LoadCluster(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM CLUSTER " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Convert.ToBoolean accepts a Boolean or numeric value (nonzero is true)
                        // but throws on DBNull, which ends the load with false.
                        RamGlobale.LanCluster[ID_CLUSTER].IsPresente = Convert.ToBoolean(dr["IS_PRESENTE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Label = Convert.ToString(dr["LABEL"]);

                        RamGlobale.LanCluster[ID_CLUSTER].IsRepeater = Convert.ToBoolean(dr["ISREPEATER"]);

                    }
                }
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the network settings of node ID_NODO in cluster ID_CLUSTER from NETWORKPRG into
        /// LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO]; both IDs double as array indexes.
        /// </summary>
        public static Boolean LoadNetworkPrg(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM NETWORKPRG " +
                " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Netmask, gateway and IP are each held as a single Int32 value, not as
                        // dotted text.
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyNetMask = Convert.ToInt32(dr["MYNETMASK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyGateway = Convert.ToInt32(dr["MYGATEWAY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyIP = Convert.ToInt32(dr["MYIP"]);
                        // MYPORT must fit UInt16 (0 to 65535) and the byte fields 0 to 255. A
                        // larger stored value raises OverflowException, and the catch returns
                        // false after the earlier fields of that row have already been written.
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyPort = Convert.ToUInt16(dr["MYPORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].Stato = Convert.ToByte(dr["STATO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyCluster = Convert.ToByte(dr["MYCLUSTER"]);

                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].HornetGateway = Convert.ToByte(dr["HORNETGATEWAY"]);
                    }
                }
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the cluster programming table of one node. Each CLUSTERPRG row carries its own
        /// slot number in ID_CLUSTERPRG, which indexes ClusterPrg, so rows can arrive in any order
        /// and slots with no row keep their previous contents.
        /// </summary>
        public static Boolean LoadClusterPrg(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                int i;
                Int32 j;
                strSQL += "SELECT * FROM CLUSTERPRG " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // i comes from the data, not from a counter; a value outside ClusterPrg's
                        // bounds throws and aborts the rest of the load.
                        i = Convert.ToInt32(dr["ID_CLUSTERPRG"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].IP = Convert.ToInt32(dr["IP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].Label = Convert.ToString(dr["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].Port = Convert.ToUInt16(dr["PORT"]);
                        // PANELS holds five fixed-width groups of eight characters, one per Panels
                        // byte, with group j starting at offset j*8: j=0 reads characters 0-7 and
                        // j=4 reads 32-39. A PANELS value shorter than 40 characters makes
                        // Substring throw, and the method returns false. Each group is passed to
                        // DrasaliaFunction.ConvertAny2Any with 2 and 10, and the result must parse
                        // as a byte.
                        for (j = 0; j < 5; j++)
                            RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].Panels[j] =
                                Convert.ToByte(DrasaliaFunction.ConvertAny2Any(Convert.ToString(dr["PANELS"]).Substring(j * 8, 8), 2, 10));

                        // RepeaterOf takes its cluster and panel numbers from two separate
                        // columns; REPEATEROFPANEL goes into the field named Panels.
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].RepeaterOf.Cluster = Convert.ToByte(dr["REPEATEROFCLUSTER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].RepeaterOf.Panels = Convert.ToByte(dr["REPEATEROFPANEL"]);
                    }
                }

                myCommand = null;
                myAdapter = null;
                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the communication channel of node ID_NODO from CANALENODO into
        /// LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO]. This covers the TCP fields, the cluster and
        /// panel addresses and the local serial port settings.
        /// </summary>
        public static Boolean LoadCANALE(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            try
            {
                String strSQL = "";
                strSQL += "SELECT * FROM CANALENODO " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCommand = new OleDbCommand(strSQL, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(ds);
                // With no channel row, the else branch marks LanCluster[ID_CLUSTER].Nodo[ID_NODO]
                // as not present. That is a different array from CanaleNodo, and the channel entry
                // keeps its previous values.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Convertitore = Convert.ToBoolean(dr["CONVERTITORE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].IPAddress = Convert.ToString(dr["IPADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].LenFrame = Convert.ToInt32(dr["LENFRAME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Livello = Convert.ToInt16(dr["LIVELLO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].MaxTent = Convert.ToInt32(dr["MAXTENT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].PasswordTCP = Convert.ToString(dr["PASSWORDTCP"]);
                        // SECURESI must fit a byte (0 to 255), or Convert.ToByte throws and the
                        // load stops with false.
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SecureSI = Convert.ToByte(dr["SECURESI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].UserNameTCP = Convert.ToString(dr["USERNAMETCP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].TimeOut = Convert.ToInt32(dr["TIMEOUT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].TipoComm = Convert.ToInt32(dr["TIPOCOMM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Cluster = Convert.ToByte(dr["CLUSTER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Panel = Convert.ToByte(dr["PANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].FirmwareVer = Convert.ToString(dr["FIRMWAREVER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].allOrSignle = Convert.ToBoolean(dr["ALLORSINGLE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].hornetGateway = Convert.ToBoolean(dr["HORNETGATEWAY"]);

                        // SerialeLocale receives the serial parameters; BAUDRATE and DATABITS are
                        // read as plain integers.
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.BaudRate = Convert.ToInt32(dr["BAUDRATE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.DataBits = Convert.ToInt32(dr["DATABITS"]);
                        // HANDSHAKE, PARITY and STOPBIT are stored as text and parsed back into
                        // System.IO.Ports enums. Enum.Parse here is case-sensitive and accepts a
                        // member name, such as "Even" for Parity.Even, or a numeric string.
                        // Anything else throws ArgumentException and ends the load with false,
                        // including the empty string a null column gives.
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.HandShake = (System.IO.Ports.Handshake)Enum.Parse(typeof(System.IO.Ports.Handshake),
                                Convert.ToString(dr["HANDSHAKE"]));
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity),
                                Convert.ToString(dr["PARITY"]));
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.StopBit = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits),
                                Convert.ToString(dr["STOPBIT"]));
                        RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.NumPorta = Convert.ToString(dr["NUMPORTA"]);

                    }
                }
                else
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IsPresente = false;
                // Reached after either branch; true means only that no exception occurred, not
                // that a channel row was found.
                myCommand = null;
                myAdapter = null;
                myCommand = null;
                ds = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        #endregion
    }
}
