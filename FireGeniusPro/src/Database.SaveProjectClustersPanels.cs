/*
 * Writes parts of the in-memory solution held in RamGlobale into database tables through an OleDb
 * connection that the caller supplies and keeps open. Each method follows the same three steps: it
 * selects rows matching its key columns, deletes them if any exist, and then inserts fresh rows
 * built from RamGlobale, so saving again replaces rows rather than adding to them. SalvaProgetto
 * is the only method here that assigns into RamGlobale, replacing an ID_SOLUZIONE of -1 with a new
 * key. Every other method uses ID_SOLUZIONE as part of its key, so SalvaProgetto should run first
 * for a new solution, or their rows are keyed on -1. Any exception is shown in a message box and
 * turned into a false result, while true means every statement ran.
 */
namespace FireGeniusPro
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Windows.Forms;

    internal partial class Database
    {
        /// <summary>
        /// Saves the solution header as one TBL_PROGETTI row keyed by ID_PROGETTO, taking the key
        /// from RamGlobale.Soluzione.ID_SOLUZIONE. Because RamGlobale is passed by ref, a new key
        /// assigned here is seen by the caller and by the cluster and panel saves that follow.
        /// </summary>
        public static bool SalvaProgetto(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, OleDbConnection miaConn)
        {
            try
            {
                bool flag;
                string cmdText = "";
                // While ID_SOLUZIONE is still -1, this looks for a row whose ID_PROGETTO is -1.
                string str2 = cmdText + "SELECT * FROM TBL_PROGETTI" + " WHERE ID_PROGETTO=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                OleDbCommand selectCommand = new OleDbCommand(str2, miaConn);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                // Only the row count matters: flag records whether a row with this key exists.
                // Fill puts the single result set of the query in Tables[0].
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                selectCommand = null;
                adapter = null;
                // The old row is removed instead of updated, so the insert below writes every
                // column the same way whether or not the project was saved before.
                if (flag == true)
                {
                    str2 = "";
                    str2 = str2 + "DELETE * FROM TBL_PROGETTI" + " WHERE ID_PROGETTO=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                    selectCommand = new OleDbCommand(str2, miaConn);
                    selectCommand.ExecuteNonQuery();
                }
                // -1 marks a solution that has no key yet. The key is taken from GetMaxID on the
                // ID_PROGETTO column of TBL_PROGETTI before the insert uses it.
                if (RamGlobale.Soluzione.ID_SOLUZIONE == -1)
                {
                    RamGlobale.Soluzione.ID_SOLUZIONE = GetMaxID(miaConn, "TBL_PROGETTI", "ID_PROGETTO");
                    // A result of 1 is moved up to 2, so 1 is never stored as a new key. For
                    // example, ID -1 with GetMaxID returning 1 becomes 2, while a result of 7 is
                    // kept as 7.
                    if (RamGlobale.Soluzione.ID_SOLUZIONE == 1)
                    {
                        RamGlobale.Soluzione.ID_SOLUZIONE = 2;
                    }
                }
                str2 = "";
                // The two numeric keys are written straight into the SQL text, and the three text
                // columns use positional ? markers.
                str2 = str2 + "INSERT INTO TBL_PROGETTI ([ID_PROGETTO], [ID_TIPO], [LABEL_P], [NUM_P], [NOTE_P]) values (";
                str2 = str2 + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                str2 = str2 + RamGlobale.Soluzione.ID_TIPO + ",";
                str2 = str2 + "?,";
                str2 = str2 + "?,";
                str2 = str2 + "?)";
                selectCommand = new OleDbCommand(str2, miaConn);
                // OleDb binds ? markers by position, not by the names given here, so these three
                // AddWithValue calls must stay in the same order as LABEL_P, NUM_P and NOTE_P in
                // the column list. The ?? "" binds an empty string when Convert.ToString yields
                // null.
                selectCommand.Parameters.AddWithValue("@LABEL_P", Convert.ToString(RamGlobale.Soluzione.DESCRIZIONE) ?? "");
                selectCommand.Parameters.AddWithValue("@NUM_P", Convert.ToString(RamGlobale.Soluzione.NUM_SOLUZIONE) ?? "");
                selectCommand.Parameters.AddWithValue("@NOTE_P", Convert.ToString(RamGlobale.Soluzione.NOTE) ?? "");
                // true is returned only after the insert has run without an exception.
                selectCommand.ExecuteNonQuery();
                selectCommand = null;
                dataSet = null;
                return true;
            }
            catch (Exception exception)
            {
                // Any failure in the select, delete or insert is reported only as the exception
                // message and a false result. The caller decides what to do next.
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves one CLUSTER row for LanCluster[ID_CLUSTER], keyed by the pair ID_SOLUZIONE and
        /// ID_CLUSTER, and leaves exactly one row for that pair when it succeeds.
        /// </summary>
        public static bool SalvaCluster(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, OleDbConnection miaConn)
        {
            try
            {
                bool flag;
                string cmdText = "";
                string str2 = cmdText + "SELECT * FROM CLUSTER" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER;
                OleDbCommand selectCommand = new OleDbCommand(str2, miaConn);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                selectCommand = null;
                adapter = null;
                if (flag == true)
                {
                    str2 = "";
                    // Both key columns must match, so rows of other clusters in the same solution
                    // are kept.
                    str2 = str2 + "DELETE * FROM CLUSTER" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER;
                    selectCommand = new OleDbCommand(str2, miaConn);
                    selectCommand.ExecuteNonQuery();
                }
                str2 = "";
                str2 = str2 + "INSERT INTO [CLUSTER] ([ID_SOLUZIONE], [ID_CLUSTER], [IS_PRESENTE], [LABEL], [ISREPEATER]) values (";
                str2 = str2 + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                str2 = str2 + ID_CLUSTER + ",";
                // ID_CLUSTER doubles as the index into LanCluster. Convert.ToByte turns IsPresente
                // and IsRepeater into numeric literals for the SQL text (a bool gives 1 or 0), and
                // only LABEL goes through a parameter.
                str2 = str2 + Convert.ToByte(RamGlobale.LanCluster[ID_CLUSTER].IsPresente) + ",";
                str2 = str2 + "?,";
                str2 = str2 + Convert.ToByte(RamGlobale.LanCluster[ID_CLUSTER].IsRepeater) + ")";
                selectCommand = new OleDbCommand(str2, miaConn);
                // This single parameter fills the one ? marker, which is the LABEL column.
                selectCommand.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Label) ?? "");
                selectCommand.ExecuteNonQuery();
                selectCommand = null;
                dataSet = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves the cluster programming of one node: it removes every CLUSTERPRG row for the
        /// solution, cluster and node, then inserts 20 rows for ClusterPrg indexes 0 to 19 of
        /// LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].
        /// </summary>
        public static bool SaveClusterPrg(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            try
            {
                bool flag;
                string cmdText = "";
                string str2 = cmdText + "SELECT * FROM CLUSTERPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                OleDbCommand selectCommand = new OleDbCommand(str2, miaConn);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                selectCommand = null;
                adapter = null;
                // The key used here leaves out ID_CLUSTERPRG, so this single delete clears all 20
                // rows written by the previous save.
                if (flag == true)
                {
                    str2 = "";
                    str2 = str2 + "DELETE * FROM CLUSTERPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    selectCommand = new OleDbCommand(str2, miaConn);
                    selectCommand.ExecuteNonQuery();
                }
                // Exactly 20 entries are written, with the loop index stored as ID_CLUSTERPRG, so
                // ClusterPrg must have at least 20 elements.
                for (int i = 0; i < 20; i++)
                {
                    str2 = "";
                    str2 = str2 + "INSERT INTO [CLUSTERPRG] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_NETWORKPRG], [ID_CLUSTERPRG], [LABEL], [IP], [PORT], [PANELS], [REPEATEROFCLUSTER], [REPEATEROFPANEL]) values (";
                    str2 = str2 + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    str2 = str2 + ID_CLUSTER + ",";
                    // ID_NODO fills both ID_NODO and ID_NETWORKPRG. This is the same value that
                    // SaveNetworkPrg stores in ID_NETWORKPRG for this node.
                    str2 = str2 + ID_NODO + ",";
                    str2 = str2 + ID_NODO + ",";
                    str2 = str2 + i + ",";
                    str2 = str2 + "?,";
                    // IP and Port are appended without quotes, so they go into the SQL text as
                    // bare values.
                    str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].IP + ",";
                    str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].Port + ",";
                    // The PANELS column is one quoted text value built from the five Panels
                    // entries. Each entry is converted by ConvertAny2Any with arguments 10 and 2
                    // and then left-padded with '0' to eight characters.
                    str2 = str2 + "'";
                    for (int j = 0; j < 5; j++)
                    {
                        string panelBits = "";
                        panelBits = DrasaliaFunction.ConvertAny2Any(Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].Panels[j]), 10, 2);
                        // Padding only lengthens a string. A result of "101" becomes "00000101",
                        // while a result already eight or more characters long is used as it is,
                        // so the whole value is 40 characters only when every part fits in eight.
                        if (panelBits.Length < 8)
                        {
                            for (int k = panelBits.Length; k < 8; k++)
                            {
                                panelBits = "0" + panelBits;
                            }
                        }
                        str2 = str2 + panelBits;
                    }
                    // The leading quote closes the PANELS text. RepeaterOf.Cluster and
                    // RepeaterOf.Panels then fill REPEATEROFCLUSTER and REPEATEROFPANEL as bare
                    // values.
                    str2 = str2 + "'," + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].RepeaterOf.Cluster + ",";
                    str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].RepeaterOf.Panels + ")";
                    selectCommand = new OleDbCommand(str2, miaConn);
                    // Each row gets a fresh command with its own parameter, bound to the single ?
                    // that holds LABEL.
                    selectCommand.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].ClusterPrg[i].Label) ?? "");
                    selectCommand.ExecuteNonQuery();
                }
                selectCommand = null;
                dataSet = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves the network settings of one node as a single NETWORKPRG row keyed by solution,
        /// cluster and node, reading them from LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].
        /// </summary>
        public static bool SaveNetworkPrg(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            try
            {
                bool flag;
                string cmdText = "";
                string str2 = cmdText + "SELECT * FROM NETWORKPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                OleDbCommand selectCommand = new OleDbCommand(str2, miaConn);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                selectCommand = null;
                adapter = null;
                if (flag == true)
                {
                    str2 = "";
                    str2 = str2 + "DELETE * FROM NETWORKPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    selectCommand = new OleDbCommand(str2, miaConn);
                    selectCommand.ExecuteNonQuery();
                }
                str2 = "";
                // Unlike the other inserts, this one has no parameters. Every value is appended to
                // the SQL text as it converts to a string, in the order of the column list.
                str2 = str2 + "INSERT INTO [NETWORKPRG] ([ID_SOLUZIONE], [ID_NETWORKPRG], [ID_CLUSTER], [ID_NODO], [MYNETMASK], [MYGATEWAY], [MYIP], [MYPORT], [MYCLUSTER], [HORNETGATEWAY], [STATO]) values (";
                str2 = str2 + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                // The node index is written twice, as ID_NETWORKPRG and as ID_NODO. Here
                // ID_NETWORKPRG comes before ID_CLUSTER, so the value order differs from the
                // CLUSTERPRG insert.
                str2 = str2 + ID_NODO + ",";
                str2 = str2 + ID_CLUSTER + ",";
                str2 = str2 + ID_NODO + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyNetMask + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyGateway + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyIP + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyPort + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].MyCluster + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].HornetGateway + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].NetworkPrg[ID_NODO].Stato + ")";
                selectCommand = new OleDbCommand(str2, miaConn);
                selectCommand.ExecuteNonQuery();
                selectCommand = null;
                dataSet = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves the panel programming of node ID_NODO as one PANELPRG row keyed by solution,
        /// cluster, node and ID_REPEATER. The settings always come from Nodo[ID_NODO].Panel, and
        /// IndexRepeater only becomes the ID_REPEATER value. SavePANELPRGRepeater writes to the
        /// same table and key columns, so the two replace each other's row when given the same
        /// IndexRepeater.
        /// </summary>
        public static bool SavePANELPRG(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            try
            {
                bool flag;
                string cmdText = "";
                // ID_REPEATER is part of the key, so each IndexRepeater value has its own row, and
                // saving one leaves the others in place.
                string str2 = cmdText + "SELECT * FROM PANELPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                OleDbCommand selectCommand = new OleDbCommand(str2, miaConn);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                selectCommand = null;
                adapter = null;
                if (flag == true)
                {
                    str2 = "";
                    str2 = str2 + "DELETE * FROM PANELPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    selectCommand = new OleDbCommand(str2, miaConn);
                    selectCommand.ExecuteNonQuery();
                }
                // The column list has 39 names, and the values below are appended in the same
                // order. Any column added or moved must be matched at the same position in the
                // value sequence.
                str2 = "INSERT INTO [PANELPRG] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [LABEL], [CUSTUMERCODE], [CABINET], [SLOT], [CLEARSILENCETIME], [GASFLAGBYTE], ";
                str2 = str2 + "[MUTEGASALARM], [MUTEGASPREALARM], [MUTEGASALERT], [POPGASALARM], [POPGASPRELALARM], [POPGASALERT], [AFTEREXTIGUISHLOCKTIME], [MODE], [INPUTGROUPS], [REPEATERADDRESS], ";
                str2 = str2 + "[ACTIVEEVT1], [ACTIVEEVT2], [ACTIVEEVT3], [ACTIVEEVT4], [ACTIVEEVT5], [ACTIVEEVT6], [ACTIVEEVT7], [ACTIVEEVT8], [ACTIVEEVT9], [ACTIVEEVT10], [ACTIVEEVT11], [DIMLCDONMAINFAULT], [TWOALARMSKIPPREALARM], [BACKUPPANEL], [ISPANEL], [LOCKSILENCE], [FAULTDATAPRG], [BUZZERMUTE], [MODBUSTCPDISABLED]) values (" + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                str2 = str2 + ID_CLUSTER + ",";
                str2 = str2 + ID_NODO + ",";
                str2 = str2 + IndexRepeater + ",";
                str2 = str2 + "?,";
                // CUSTUMERCODE is always the text '0', and LABEL is the only value bound through a
                // parameter.
                str2 = str2 + "'0',";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Info.Cabinet + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Info.Slot + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.ClearSilenceTime + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.Byte + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.MuteGasAlarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.MuteGasPrealarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.MuteGasAlert + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.PopGasAlarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.PopGasPrelarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.PopGasAlert + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.AfterExtinguishLockTime + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.EvacuateMode.Mode + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.EvacuateMode.InputGroups + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.RepeaterAddress;
                // 0x0B is 11, so ActiveEvtPriority[0] to [10] fill ACTIVEEVT1 to ACTIVEEVT11. Each
                // is preceded by a comma because REPEATERADDRESS above was appended without a
                // trailing one.
                for (int i = 0; i < 0x0B; i++)
                {
                    str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.ActiveEvtPriority[i];
                }
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.DimLCDOnMainFault;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.TwoAlarmSkipPrealarm;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.BackupPanel;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.IsPanel;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.LockSilence;
                // FAULTDATAPRG is read from the node rather than from its Panel. It sits between
                // LOCKSILENCE and BUZZERMUTE to match its place in the column list.
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FaultDataPrg;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.BuzzerMute;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.ModBusTcpDisabled + ")";
                selectCommand = new OleDbCommand(str2, miaConn);
                // The label binds to the fifth value, the only ? in the statement.
                selectCommand.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Label) ?? "");
                selectCommand.ExecuteNonQuery();
                selectCommand = null;
                dataSet = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the same select, delete and insert on PANELPRG as SavePANELPRG, but takes the
        /// settings from Nodo[ID_NODO].Repeater[IndexRepeater].Panel. Here IndexRepeater both keys
        /// the row and picks the repeater.
        /// </summary>
        public static bool SavePANELPRGRepeater(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            try
            {
                bool flag;
                string cmdText = "";
                string str2 = cmdText + "SELECT * FROM PANELPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                OleDbCommand selectCommand = new OleDbCommand(str2, miaConn);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                selectCommand = null;
                adapter = null;
                if (flag == true)
                {
                    str2 = "";
                    str2 = str2 + "DELETE * FROM PANELPRG" + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    selectCommand = new OleDbCommand(str2, miaConn);
                    selectCommand.ExecuteNonQuery();
                }
                str2 = "INSERT INTO [PANELPRG] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [LABEL], [CUSTUMERCODE], [CABINET], [SLOT], [CLEARSILENCETIME], [GASFLAGBYTE], ";
                str2 = str2 + "[MUTEGASALARM], [MUTEGASPREALARM], [MUTEGASALERT], [POPGASALARM], [POPGASPRELALARM], [POPGASALERT], [AFTEREXTIGUISHLOCKTIME], [MODE], [INPUTGROUPS], [REPEATERADDRESS], ";
                // This list has 38 columns because it omits FAULTDATAPRG. The values below
                // therefore go from LockSilence straight to BuzzerMute.
                str2 = str2 + "[ACTIVEEVT1], [ACTIVEEVT2], [ACTIVEEVT3], [ACTIVEEVT4], [ACTIVEEVT5], [ACTIVEEVT6], [ACTIVEEVT7], [ACTIVEEVT8], [ACTIVEEVT9], [ACTIVEEVT10], [ACTIVEEVT11], [DIMLCDONMAINFAULT], [TWOALARMSKIPPREALARM], [BACKUPPANEL], [ISPANEL], [LOCKSILENCE], [BUZZERMUTE], [MODBUSTCPDISABLED]) values (" + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                str2 = str2 + ID_CLUSTER + ",";
                str2 = str2 + ID_NODO + ",";
                str2 = str2 + IndexRepeater + ",";
                str2 = str2 + "?,";
                str2 = str2 + "'0',";
                // IndexRepeater must be a valid index into the node's Repeater array. Otherwise
                // building the statement throws and the method returns false.
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Info.Cabinet + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Info.Slot + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.ClearSilenceTime + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.Byte + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.MuteGasPrealarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlert + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.PopGasPrelarm + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlert + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.AfterExtinguishLockTime + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.EvacuateMode.Mode + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.EvacuateMode.InputGroups + ",";
                str2 = str2 + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.RepeaterAddress;
                // As in SavePANELPRG, 11 priorities fill ACTIVEEVT1 to ACTIVEEVT11, each with a
                // leading comma.
                for (int i = 0; i < 0x0B; i++)
                {
                    str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.ActiveEvtPriority[i];
                }
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.DimLCDOnMainFault;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.TwoAlarmSkipPrealarm;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.BackupPanel;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.IsPanel;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.LockSilence;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.BuzzerMute;
                str2 = str2 + "," + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.ModBusTcpDisabled + ")";
                selectCommand = new OleDbCommand(str2, miaConn);
                selectCommand.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Label) ?? "");
                selectCommand.ExecuteNonQuery();
                selectCommand = null;
                dataSet = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }
    }
}
