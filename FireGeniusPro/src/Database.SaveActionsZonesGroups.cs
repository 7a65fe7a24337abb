/*
 * Saves the configuration of one node, held in the in-memory global structure, into database
 * tables through an OleDb connection, and reads some of it back. Each Save method follows the same
 * steps for one solution, cluster and node: a SELECT checks for existing rows, a DELETE removes
 * them when any are found, and a fixed number of INSERTs then write one row per array slot. After
 * a successful call, that key therefore holds exactly that many rows. Labels are sent as a
 * positional parameter, while all other values are concatenated into the SQL text. The two Load
 * methods read rows for a key and copy them into the structure, and every method catches any
 * exception, shows its message in a message box and returns false.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {

        
        #region SAVE
        
        //Repeater
        public static bool SaveRepeater(ref Tag_RAM_Globale RamGlobale,int ID_CLUSTER,int ID_NODO, OleDbConnection miaConn)
        {
            // Rewrites the 15 repeater rows of one node, reading RamGlobale without changing it.
            // Fill can work on a closed connection, but the later ExecuteNonQuery calls need
            // miaConn to be open already. Example: with ID_SOLUZIONE 3, cluster 0 and node 2, any
            // rows for (3,0,2) are deleted and rows with ID_REPEATER 0 to 14 are inserted.
            OleDbCommand miaCmd;
            OleDbDataAdapter  dataA;
            DataSet  miaSet = new DataSet();
            string sql;
            bool DataExist = false;
            
            try
            {
                 //Verifico se i dati esistono 
                sql = "";
                // The key values are concatenated into the text; only the row count of this result
                // is used, to decide whether a DELETE is needed.
                sql = sql + "SELECT * FROM REPEATER  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);
                // Fill creates Tables[0] for this query even when no row matches, so the count
                // check also works on an empty result.
                if (miaSet.Tables[0].Rows.Count == 0)
                    DataExist = false;
                else DataExist = true;


                miaCmd = null; dataA = null;

                //Se esistono - cancello i valori per la soluzione, del cluster e del nodo
                if (DataExist) 
                {
                    sql = "";
                    // Deleting before inserting keeps one row per slot: without it, a second save
                    // would add another 15 rows beside the old ones. This method opens no
                    // transaction, so if a later insert throws, the rows deleted here stay deleted
                    // and only the inserts done before the failure remain.
                    sql = sql + "DELETE * FROM REPEATER  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }

               
                //Salvo i dati
                for (int i = 0; i < 15; i++)
                {
                    sql = "";
                    // The single "?" in the statement receives LABEL; OleDb binds parameters by
                    // position, not by the "@LABEL" name, so exactly one parameter must be added
                    // to each command.
                    sql = sql + "INSERT INTO [REPEATER] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [LABEL], [ENROLEED]) values (";
                    sql = sql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql = sql + ID_CLUSTER + ",";
                    sql = sql + ID_NODO + ",";
                    sql = sql + i + ",";
                    sql = sql + "?,";
                    // Slot 14 is the highest one written, so the Repeater array must hold at least
                    // 15 items, or the indexer throws and the catch returns false.
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[i].Flag.Enrolled + ")";
                    miaCmd = new OleDbCommand(sql, miaConn);
                    // Casting to object lets ?? replace a null label with an empty string, so
                    // LABEL receives an empty string rather than a null parameter value.
                    miaCmd.Parameters.AddWithValue("@LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[i].Label ?? string.Empty);
                    miaCmd.ExecuteNonQuery();
                }

                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                // Any failure, from the SELECT to the last insert, ends here; the caller only sees
                // false, and the exception text goes to the user in a message box.
                MessageBox.Show(e.Message);
                return false;
            }
        }

        //Azioni
        public static bool SaveAction(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            // Rewrites the 100 action rows of one repeater slot of a node. IndexRepeater both
            // selects ActionOfAction[IndexRepeater] and is stored as ID_REPEATER, so the actions
            // of the node's other repeater slots are left untouched.
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            string sql;
            bool DataExist = false;

            try
            {
                //Verifico se i dati esistono 
                sql = "";
                sql = sql + "SELECT * FROM [ACTION] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);
                if (miaSet.Tables[0].Rows.Count == 0)
                    DataExist = false;
                else DataExist = true;


                miaCmd = null; dataA = null;

                //Se esistono - cancello i valori per la soluzione, del cluster e del nodo
                if (DataExist)
                {
                    sql = "";
                    // The DELETE uses the same four-part key as the SELECT, so only the 100
                    // actions of this repeater slot are replaced.
                    sql = sql + "DELETE * FROM [ACTION] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }


                //Salvo i dati
                for (int i = 0; i < 100; i++)
                {
                    sql = "";
                    // FOR is an SQL keyword, so it must stay in brackets in the column list; the
                    // values appended below must match this list one for one, with the parameter
                    // in the LABEL position.
                    sql = sql + "INSERT INTO [ACTION] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [ID_ACTION], [LABEL], [HOW], [WHAT], [CLUSTER], [PANEL], [IDX], [BLOCK], [FOR], [NEXTACTION]) values (";
                    sql = sql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql = sql + ID_CLUSTER + ",";
                    sql = sql + ID_NODO + ",";
                    sql = sql + IndexRepeater + ",";
                    sql = sql + i + ",";
                    sql = sql + "?,";
                    // How, What, For and the two Where fields come from the nested ActionElement,
                    // while Cluster, Panel and NextAction are read from the action itself.
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].ActionElement.How + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].ActionElement.What + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].Cluster + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].Panel + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].ActionElement.Where.Idx + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].ActionElement.Where.Block + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].ActionElement.For + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].NextAction;
                    sql = sql + ")";
                    miaCmd = new OleDbCommand(sql, miaConn);
                    // Labels follow the same rule as for repeaters: a null becomes an empty
                    // string, bound to the single "?" placed after ID_ACTION.
                    miaCmd.Parameters.AddWithValue("@LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[i].Label ?? string.Empty);
                    miaCmd.ExecuteNonQuery();
                }

                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        //Periodicheo
        public static bool SavePeriodicAction(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            // Rewrites the 5 periodic action rows of one node. No column here is a label, so each
            // command has no parameters and every value is concatenated into the text.
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            string sql;
            bool DataExist = false;

            try
            {
                //Verifico se i dati esistono 
                sql = "";
                sql = sql + "SELECT * FROM [PERIODICACTION] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);
                if (miaSet.Tables[0].Rows.Count == 0)
                    DataExist = false;
                else DataExist = true;


                miaCmd = null; dataA = null;

                //Se esistono - cancello i valori per la soluzione, del cluster e del nodo
                if (DataExist)
                {
                    sql = "";
                    sql = sql + "DELETE * FROM [PERIODICACTION] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }

                // Example: for slot i = 2, the row gets ID_PERIODICACTION 2 together with Delay,
                // Period, ActionIdx and the Enabled and Now flags of PeriodicAction[2].
                for (int i = 0; i < 5; i++)
                {
                    sql = "";
                    sql = sql + "INSERT INTO [PERIODICACTION] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_PERIODICACTION], [DELAY], [PERIOD], [ACTIONIDX], [ENABLED], [NOW]) values (";
                    sql = sql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql = sql + ID_CLUSTER + ",";
                    sql = sql + ID_NODO + ",";
                    sql = sql + i + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[i].Delay + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[i].Period + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[i].ActionIdx + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[i].Flag.Enabled + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[i].Flag.Now;
                    sql = sql + ")";
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }
                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        
        //Daylistsaving
        public static bool SaveDaylightSavingItem(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            // Rewrites the 10 daylight saving rows of one node, storing DateTime and Offset for
            // each slot; LoadDAYLIGHTSAVING reads the same rows back into the same array.
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            string sql;
            bool DataExist = false;

            try
            {
                //Verifico se i dati esistono 
                sql = "";
                sql = sql + "SELECT * FROM [DAYLIGHTSAVING] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);
                if (miaSet.Tables[0].Rows.Count == 0)
                    DataExist = false;
                else DataExist = true;


                miaCmd = null; dataA = null;

                //Se esistono - cancello i valori per la soluzione, del cluster e del nodo
                if (DataExist)
                {
                    sql = "";
                    sql = sql + "DELETE * FROM [DAYLIGHTSAVING] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }


                // Slots 0 to 9 are written, and the loader uses ID_DAYLIGHT to put each row back
                // into the same slot.
                for (int i = 0; i < 10; i++)
                {
                    sql = "";
                    // The loader converts DATETIME with Convert.ToUInt32 and OFFSET with
                    // Convert.ToInt16, so stored values outside those ranges make the load fail.
                    sql = sql + "INSERT INTO [DAYLIGHTSAVING] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_DAYLIGHT], [DATETIME], [OFFSET]) values (";
                    sql = sql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql = sql + ID_CLUSTER + ",";
                    sql = sql + ID_NODO + ",";
                    sql = sql + i + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].DaylightSavingItem[i].DateTime + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].DaylightSavingItem[i].Offset;
                    sql = sql + ")";
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }

                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies stored daylight saving rows for the given solution, cluster and node into
        /// DaylightSavingItem. The solution id comes from the ID_SOLUZIONE argument, not from
        /// RamGlobale.Soluzione, so the caller chooses which solution to read. Slots without a row
        /// keep their previous values, and an empty result changes nothing and still returns true.
        /// </summary>
        public static bool LoadDAYLIGHTSAVING(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            int idx;

            try
            {
                //Getto i risultati
                string sql = "";
                sql = sql + "SELECT * FROM [DAYLIGHTSAVING] WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);

                //Se ci sono risultati per il soluzione, cluster e nodo
                if (miaSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in miaSet.Tables[0].Rows)
                    {
                        // ID_DAYLIGHT is used as the array index, so rows may arrive in any order.
                        // Example: a row with ID_DAYLIGHT 4, DATETIME 1000 and OFFSET -60 sets
                        // DaylightSavingItem[4] to 1000 and -60. An index outside the array
                        // throws, and the catch returns false.
                        idx = Convert.ToInt32(row["ID_DAYLIGHT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].DaylightSavingItem[idx].DateTime = Convert.ToUInt32(row["DATETIME"]);
                        // Convert.ToInt16 throws on a null column or on a value outside -32768 to
                        // 32767. The exception lands in the catch, and the rows before it stay
                        // copied into the structure.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].DaylightSavingItem[idx].Offset = Convert.ToInt16(row["OFFSET"]);
                    }//Fine ciclo foreach (DataRow row in miaSet.Tables[0].Rows)
                }//Fine Se ci sono risultati per il soluzione, cluster e nodo

                miaCmd = null; dataA = null;
                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        //Zone
        public static bool SaveZone(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            // Rewrites the 1000 zone rows of one node. A single command object is created once and
            // reused for every insert, with its text and parameter replaced on each pass.
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            string sql;
            bool DataExist = false;

            try
            {
                //Verifico se i dati esistono 
                sql = "";
                sql = sql + "SELECT * FROM ZONA  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);
                if (miaSet.Tables[0].Rows.Count == 0)
                    DataExist = false;
                else DataExist = true;


                miaCmd = null; dataA = null;

                //Se esistono - cancello i valori per la soluzione, del cluster e del nodo
                if (DataExist)
                {
                    sql = "";
                    sql = sql + "DELETE * FROM ZONA  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }

                //Creo il comando 
                miaCmd = new OleDbCommand();
                // The command is created here without text; CommandText is set on each loop pass
                // before it runs.
                miaCmd.Connection = miaConn;

                //Salvo i dati
                for (int i = 0; i < 1000; i++)
                {
                    sql = "";
                    sql = sql + "INSERT INTO [ZONA] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_ZONA], [LABEL], [PREALARMTIME], [RECOGNIZETIME], [TWOPREALARMFORCEALARM], [CORRELATIONTYPEB]) values (";
                    sql = sql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql = sql + ID_CLUSTER + ",";
                    sql = sql + ID_NODO + ",";
                    sql = sql + i + ",";
                    sql = sql + "?,";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[i].PreAlarmTime + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[i].RecognizeTime + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[i].Flags.TwoPrealarmForceAlarm + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[i].Flags.CorrelationTypeB + ")";
                    miaCmd.CommandText = sql;
                    // Clearing is required because the command is reused: without it, every pass
                    // would add one more LABEL parameter, so the second pass would carry two
                    // values for one "?".
                    miaCmd.Parameters.Clear();
                    miaCmd.Parameters.AddWithValue("@LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[i].Label ?? string.Empty);
                    miaCmd.ExecuteNonQuery();
                }

                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        //GRUPPI
        public static bool SaveGruppi(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            // Rewrites the 1000 group rows of one node with their times, auto alarm delay, dimming
            // and flag values, reusing one command the same way SaveZone does.
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            string sql;
            bool DataExist = false;

            try
            {
                //Verifico se i dati esistono 
                sql = "";
                // GROUP is an SQL keyword, so the table name is always written in brackets in
                // these statements.
                sql = sql + "SELECT * FROM [GROUP] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                dataA.Fill(miaSet);
                if (miaSet.Tables[0].Rows.Count == 0)
                    DataExist = false;
                else DataExist = true;


                miaCmd = null; dataA = null;

                //Se esistono - cancello i valori per la soluzione, del cluster e del nodo
                if (DataExist)
                {
                    sql = "";
                    sql = sql + "DELETE * FROM [GROUP] WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaCmd = new OleDbCommand(sql, miaConn);
                    miaCmd.ExecuteNonQuery();
                }
                //Creo il comando 
                miaCmd = new OleDbCommand();
                miaCmd.Connection = miaConn;

                //Salvo i dati
                for (int i = 0; i < 1000; i++)
                {
                    sql = "";
                    // The 18 columns here and the 18 values appended below must stay in the same
                    // order; LABEL is fifth and is the only parameter.
                    sql = sql + "INSERT INTO [GROUP] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_GRUPPO], [LABEL], [ACTIVATIONTIME], [DEACTIVATIONTIME], [AUTOALARMDELAY], [HORNETGROUP], [CLUSTERGROUP], [ENABLED], [FORCE_DEACTIVATION], [LAMPFUNCTEST], [LAMPBATTTEST], [LAMPRESTMODE], [LAMPDIMMER], [DIMMING], [PROTECTED]) values (";
                    sql = sql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql = sql + ID_CLUSTER + ",";
                    sql = sql + ID_NODO + ",";
                    sql = sql + i + ",";
                    sql = sql + "?,";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].activation_time + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].deactivation_time + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].AutoAlarmDelay + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.HornetGroup + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.ClusterGroup + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.enabled + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.force_deactivation + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.LampFuncTest + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.LampBattTest + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.LampRestMode + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.LampDimmer + ",";
                    // DIMMING comes from Gruppi[i].Dimming itself, not from Flags like the flag
                    // columns around it.
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Dimming + ",";
                    sql = sql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Flags.Protected + ")";
                    miaCmd.CommandText = sql;
                    // As in SaveZone, clearing keeps exactly one parameter on the reused command
                    // for its single "?".
                    miaCmd.Parameters.Clear();
                    miaCmd.Parameters.AddWithValue("@LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[i].Label ?? string.Empty);
                    miaCmd.ExecuteNonQuery();
                }

                miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        //LOGGER ELEMENT
        public static bool LoadLoggerElement(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            // Reads the logger rows stored for the current solution, cluster and node into
            // Logger.Elements, taking the solution id from RamGlobale.Soluzione. Nothing is
            // written to the database here.
            OleDbCommand miaCmd;
            OleDbDataAdapter dataA;
            DataSet miaSet = new DataSet();
            string sql;
            bool DataExist = false;
            int idx = 0;

            try
            {
                // The DataSet and the filled table are both named "Tabella", and the loop reads
                // the rows through that table name.
                miaSet = new DataSet("Tabella");

                //Verifico se i dati esistono 
                sql = "";
                sql = sql + "SELECT * FROM LOGGERELEMENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaCmd = new OleDbCommand(sql, miaConn);
                dataA = new OleDbDataAdapter(miaCmd);
                OleDbCommandBuilder miaOLEDBCmd = new OleDbCommandBuilder(dataA);
                dataA.Fill(miaSet, "Tabella");

                //Ciclo sui record
                //Se ci sono risultati per il soluzione, cluster e nodo
                for (int i = 0; i < miaSet.Tables["Tabella"].Rows.Count; i++)
                {
                    idx = Convert.ToInt32(miaSet.Tables["Tabella"].Rows[i]["ID_LOGGERELEMENT"].ToString());
                    // Each value is turned into a string and then parsed. A null column becomes an
                    // empty string, and Convert.ToByte("") throws a FormatException; a value such
                    // as 300 overflows a byte. Either error ends in the catch, with the earlier
                    // elements already filled.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].EventId = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["ID_EVENT"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Panel = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["PANEL"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Cluster = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["CLUSTER"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Point = Convert.ToUInt16(miaSet.Tables["Tabella"].Rows[i]["POINT"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Block = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["BLOCK"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Zone = Convert.ToUInt16(miaSet.Tables["Tabella"].Rows[i]["ZONA"].ToString());
                    // Label columns are taken as text; a null label becomes an empty string,
                    // because DBNull.ToString returns one.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PanelLabel = miaSet.Tables["Tabella"].Rows[i]["PANEL_LABEL"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].ZoneLabel = miaSet.Tables["Tabella"].Rows[i]["ZONE_LABEL"].ToString();
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PointLabel = miaSet.Tables["Tabella"].Rows[i]["POINT_LABEL"].ToString();
                    // TIMEDATE is parsed as an unsigned 32-bit value, so a negative stored number
                    // throws an OverflowException and ends the load with false.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].TimeDate = Convert.ToUInt32(miaSet.Tables["Tabella"].Rows[i]["TIMEDATE"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Restored = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["RESTORED"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Acked = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["ACKED"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Empty = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["EMPTY"].ToString());
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Sequence = Convert.ToByte(miaSet.Tables["Tabella"].Rows[i]["SEQUENCE"].ToString());
                }//Fine ciclo sui record


                dataA = null; miaCmd = null; miaSet = null;
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        #endregion SAVE
    }
}
