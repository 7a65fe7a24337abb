/*
 * Reads, deletes and writes rows in the DEVICETEST, PSUMODULE, RELEMODULE, IO16MODULE and
 * THRESHOLD tables over a connection the caller supplies, building each SQL statement by joining
 * integer keys and values into text. Device-test rows form batches keyed by ID_SOLUZIONE,
 * ID_CLUSTER and ID_NODO plus a SAVEDATETIME seconds stamp and a TIPOTEST value:
 * LoadDevice_TEST_Testata lists the batches, LoadDevice_TEST and DeleteDevice_TEST act on one
 * batch, and SaveDEVICE_TEST writes a new batch. SaveDEVICE_TEST takes its values from a grid
 * DataSet and from the in-memory RamGlobale tree. The board and threshold savers replace a node's
 * rows by deleting the existing ones and inserting current values. Every method catches
 * exceptions, shows the message in a MessageBox and returns null or false instead of throwing.
 */
using System;
using System.Data.Sql;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
namespace FireGeniusPro
{
    partial class Database
    {
        //#################################################################################################################################################################################################
        //#################################################################################################################################################################################################
        public static DataSet LoadDevice_TEST_Testata(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_LOOPMODULE,
            int ID_LOOP,                    
            System.Data.OleDb.OleDbConnection miaConn)
        {
            // Lists the saved test batches of one node. It returns one row for each distinct
            // SAVEDATETIME and TIPOTEST pair, which a caller can pass back as Seconds and TIPOTEST
            // to LoadDevice_TEST or DeleteDevice_TEST.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();

            try
            {
                string sql = "";
                // The integer keys are placed directly into the text. For example, ID_SOLUZIONE=1,
                // ID_CLUSTER=0 and ID_NODO=2 give "... WHERE ID_SOLUZIONE=1 AND ID_CLUSTER=0 AND
                // ID_NODO=2" followed by the GROUP BY clause.
                sql = "SELECT SAVEDATETIME, TIPOTEST FROM DEVICETEST  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " ";
                // Grouping on exactly the two selected columns collapses all the device rows of
                // one save into a single header row. For example, 40 devices saved together under
                // one stamp and one test type come back as one row.
                sql = sql + " GROUP BY SAVEDATETIME, TIPOTEST";


                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                // Fill opens the connection itself if it is closed and returns it to its previous
                // state. The result lands in ds.Tables[0], and that table is empty when the node
                // has no saved tests.
                dataadapter.Fill(ds);                

                command = null;
                dataadapter = null;

                command = null;
                return ds;
            }
            catch (Exception errore)
            {
                // Any failure, such as a bad connection or an SQL error, is shown to the user, and
                // the caller gets null. Callers must therefore test for null before reading
                // Tables[0].
                MessageBox.Show(errore.Message);
                ds = null;
                return ds;
            }

        }



        //################################################################################################################################################################
        public static bool DeleteDevice_TEST(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_LOOPMODULE,
            int ID_LOOP,
            uint Seconds,
            int TIPOTEST,
            System.Data.OleDb.OleDbConnection miaConn)
        {
            // Removes every DEVICETEST row of one saved batch. The batch is matched on the node
            // keys plus the exact SAVEDATETIME and TIPOTEST pair. The method returns true even
            // when no row matched, because the affected-row count is not examined.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();


            try
            {
                string sql = "";
                // "DELETE * FROM" is the Access/Jet form of DELETE. Seconds must equal the stored
                // SAVEDATETIME exactly, so it should come from a row returned by
                // LoadDevice_TEST_Testata and not from a converted clock value.
                sql = "DELETE * FROM DEVICETEST  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND SAVEDATETIME=" + Seconds + " AND TIPOTEST=" + TIPOTEST;

                command = new OleDbCommand(sql, miaConn);
                // Unlike Fill, ExecuteNonQuery needs an already open connection. If the connection
                // is closed, it throws InvalidOperationException, which the catch below turns into
                // a message and a false result.
                command.ExecuteNonQuery();

                command = null;
                dataadapter = null;

                command = null;
                return true;
            }
            catch (Exception errore)
            {
                // The error is shown and false is returned, and the caller decides whether to
                // refresh its batch list.
                MessageBox.Show(errore.Message);
                return false;

            }

        }




        //################################################################################################################################################################
        //################################################################################################################################################################        
        public static DataSet LoadDevice_TEST(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_LOOPMODULE,
            int ID_LOOP,
            uint Seconds,
            int TIPOTEST,
            System.Data.OleDb.OleDbConnection miaConn)
        {
            // Returns every column of every device row in one batch, matched by the node keys, the
            // SAVEDATETIME stamp and TIPOTEST. The rows are in ds.Tables[0], and the method
            // returns null on error.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();

            try
            {
                string sql = "";
                // The same key set as DeleteDevice_TEST is used here, so loading a batch and
                // deleting it address exactly the same rows.
                sql = "SELECT * FROM DEVICETEST  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND SAVEDATETIME=" + Seconds + " AND TIPOTEST=" + TIPOTEST;

                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                dataadapter.Fill(ds);


                command = null;
                dataadapter = null;

                command = null;
                return ds;
            }
            catch (Exception errore)
            {
                // On failure the message is shown and null is returned to the caller.
                MessageBox.Show(errore.Message);
                ds = null;
                return null;

            }

        }

        //################################################################################################################################################################
        public static bool SaveDEVICE_TEST(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_LOOPMODULE,
            int ID_LOOP,
            System.Data.OleDb.OleDbConnection miaConn,
            DataSet ds,
            int tipotest)
        {
            // Writes one DEVICETEST row for each row of ds.Tables[0]. Each grid row must hold the
            // columns Address, NModule, NLoop, ContaAllarmi, Contaminazione, Tipo, Diagnosi,
            // Sorveglianza, Anomalie, Azioni, DataNext, RepairPart and DataNow. Lamp data is taken
            // from RamGlobale, indexed by ID_CLUSTER, ID_NODO, ID_LOOPMODULE, ID_LOOP and the
            // device address. ID_SOLUZIONE comes from RamGlobale.Soluzione and is not a parameter.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds2 = new DataSet();
            string sql;
            bool exists = false;
            try
            {
                sql = "";                

                // Reads the rows already stored for this solution, cluster, node, loop module and
                // loop into ds2, and the row count sets exists. The insert loop below runs
                // whatever that count is, so each call adds a batch and replaces none.
                sql = "SELECT * FROM DEVICETEST  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LOOPMODULE=" + ID_LOOPMODULE + " AND ID_LOOP=" + ID_LOOP;

                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                dataadapter.Fill(ds2);
                if (ds2.Tables[0].Rows.Count == 0)
                    exists = false;
                else
                    exists = true;
                command = null;
                dataadapter = null;

                // One command object is reused for all rows. Only its text and parameters change
                // on each pass of the loop.
                command = new OleDbCommand();
                command.Connection = miaConn;
                // The stamp is computed once, before the loop, so every row of this save shares
                // the same SAVEDATETIME and later groups into a single batch. Computing it inside
                // the loop could split one save across two stamps if the clock passed a second
                // boundary. The same first argument, 1, is used for every DateTimeToSeconds call
                // in this method, so the stored stamps are comparable.
                uint Seconds =  DrasaliaFunction.DateTimeToSeconds(1, DateTime.Now);
                //************************************
                //INSERT
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Address is parsed through its string form into a byte. A non-numeric value
                    // throws FormatException, and a value above 255 throws OverflowException.
                    // Either one aborts the remaining rows, and the rows already inserted stay in
                    // the table. The same address serves as ID_DEVICE and as the index into Lamp.
                    byte indirizzo = System.Convert.ToByte(ds.Tables[0].Rows[i]["Address"].ToString());
                    sql = "";
                    // Clearing is required because the command is reused. Without it, each pass
                    // would add ten more parameters, and OleDb would bind the "?" marks to the
                    // first row's values.
                    command.Parameters.Clear();
                    sql += "INSERT INTO [DEVICETEST] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_DEVICE], [ID_LOOPMODULE], [ID_LOOP], [SAVEDATETIME], [TIPOTEST], [DEPLOYDATETIME], [AUTONOMYDATETIME], [FUNCTIONALDATETIME], [TESTDATETIME],  [STATUS], [AUTONOMY], [FUTURE], [CONTAALLARMI], [CONTAMINAZIONE], [TIPO], [MODODIAGNOSI], [SORVEGLIANZA], [ANOMALIE], [AZIONI], [NEXTDATETIME], [REPAIRPART], [NOWDATETIME]) values (";
                    sql += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sql += ID_CLUSTER + ",";
                    sql += ID_NODO + ",";                    
                    sql += indirizzo + ",";                    

                    // OleDb binds "?" markers by position and ignores the names passed to
                    // AddWithValue. Each AddWithValue must therefore stay directly after its "?"
                    // and in column order. The ID_LOOPMODULE and ID_LOOP columns take the grid's
                    // NModule and NLoop text, not the method's ID_LOOPMODULE and ID_LOOP
                    // arguments.
                    sql += "?,";
                    command.Parameters.AddWithValue("@NModule", ds.Tables[0].Rows[i]["NModule"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@NLoop", ds.Tables[0].Rows[i]["NLoop"].ToString());
                    sql += Seconds + ",";
                    sql += tipotest + ",";

                    // The deploy, autonomy and functional dates, and below them Status, Autonomy
                    // and Future, come from the DeviceInfoBackup lamp entry for this address, not
                    // from the grid. RamGlobale must be filled for this cluster, node, module and
                    // loop before saving, and an index out of range is caught as an error.
                    sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].DeviceInfoBackup[ID_LOOP].Lamp[indirizzo].DeployDateTime + ",";
                    sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].DeviceInfoBackup[ID_LOOP].Lamp[indirizzo].AutonomyDateTime + ",";
                    sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].DeviceInfoBackup[ID_LOOP].Lamp[indirizzo].FunctionalDateTime + ",";
                    // TESTDATETIME comes from the grid's DataNow text, parsed with the current
                    // culture and converted to seconds. A DBNull cell turns into an empty string,
                    // and Convert.ToDateTime rejects that with FormatException.
                    sql += DrasaliaFunction.DateTimeToSeconds(1, System.Convert.ToDateTime(ds.Tables[0].Rows[i]["DataNow"].ToString())) + ",";

                    sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].DeviceInfoBackup[ID_LOOP].Lamp[indirizzo].Status + ",";
                    sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].DeviceInfoBackup[ID_LOOP].Lamp[indirizzo].Autonomy + ",";
                    sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].DeviceInfoBackup[ID_LOOP].Lamp[indirizzo].Future + ",";

                    // Seven text parameters follow, in the order CONTAALLARMI to AZIONI, which
                    // matches the column list. Parameters avoid quoting problems in these
                    // free-text grid cells.
                    sql += "?,";
                    command.Parameters.AddWithValue("@ContaAllarmi", ds.Tables[0].Rows[i]["ContaAllarmi"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@Contaminazione", ds.Tables[0].Rows[i]["Contaminazione"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@Tipo", ds.Tables[0].Rows[i]["Tipo"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@Diagnosi", ds.Tables[0].Rows[i]["Diagnosi"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@Sorveglianza", ds.Tables[0].Rows[i]["Sorveglianza"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@Anomalie", ds.Tables[0].Rows[i]["Anomalie"].ToString());
                    sql += "?,";
                    command.Parameters.AddWithValue("@Azioni", ds.Tables[0].Rows[i]["Azioni"].ToString());
                    // NEXTDATETIME is converted from DataNext in the same way as TESTDATETIME, so
                    // an empty or unparseable next date aborts the save at this row.
                    sql += DrasaliaFunction.DateTimeToSeconds(1, System.Convert.ToDateTime(ds.Tables[0].Rows[i]["DataNext"].ToString())) + ",";
                    sql += "?,";
                    command.Parameters.AddWithValue("@RepairPart", ds.Tables[0].Rows[i]["RepairPart"].ToString());
                    // NOWDATETIME repeats the DataNow conversion, so TESTDATETIME and NOWDATETIME
                    // hold the same seconds value for each row. This is the last of the 25 values,
                    // so no comma follows it.
                    sql += DrasaliaFunction.DateTimeToSeconds(1, System.Convert.ToDateTime(ds.Tables[0].Rows[i]["DataNow"].ToString()));                   
                    sql += ")";

                    command.CommandText = sql;
                    // Each row is executed on its own and no transaction is used. If the third of
                    // five rows fails, the first two stay stored under the new stamp and the
                    // method returns false.
                    command.ExecuteNonQuery();
                }

                command = null;
                ds2 = null;

                return true;
            }
            catch (Exception errore)
            {
                // The message is shown and false is returned. Any partial batch remains in the
                // table and can be removed with DeleteDevice_TEST using its stamp.
                MessageBox.Show(errore.Message);
                return false;

            }

        }


        //################################################################################################################################################################
        public static bool SavePSUMODULE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,            
            int ID_CLUSTER,
            int ID_NODO,            
            System.Data.OleDb.OleDbConnection miaConn)                  
        {
            // Replaces a node's PSUMODULE rows with its currently enrolled power-supply boards
            // from RamGlobale. The existing rows are deleted, and then one row is inserted for
            // each enrolled board. If no board is enrolled, the node ends up with no rows. The
            // delete and the inserts are separate commands, so a failure after the delete leaves
            // the node partly saved.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();
            string sql;
            bool exists = false;
            try
            {
                sql = "";
                
                // This count query only decides whether the DELETE below is issued. A delete that
                // matched nothing would leave the table unchanged anyway.
                sql = "SELECT * FROM PSUMODULE  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                dataadapter.Fill(ds);
                if (ds.Tables[0].Rows.Count == 0)
                    exists = false;
                else
                    exists = true;
                command = null;
                dataadapter = null;

                // The delete uses the same three keys as the SELECT, so it removes exactly the
                // rows that were counted.
                if (exists)
                {
                    sql = "";                    
                    sql = "DELETE * FROM PSUMODULE  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;

                    command = new OleDbCommand(sql, miaConn);
                    command.ExecuteNonQuery();
                }

                // Four PSU entries are scanned, so the PSUModule array must have at least four
                // elements.
                for (int i = 0; i < 4; i++)
                {
                    // Only boards whose Enrolled flag is exactly 1 get a row. For example, with
                    // slots 0 and 2 enrolled, the rows get ID_PSUMODULE 0 and 2, leaving gaps,
                    // because the stored id is the array index i.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        sql = "";
                        // There are 18 columns. Pattern[0] through Pattern[3] fill NACPATTERN1 to
                        // NACPATTERN4 and LENGTH1 to LENGTH4, so the column suffix is the index
                        // plus one. MAINSFAULTDELAY exists only for this board type.
                        sql += "INSERT INTO [PSUMODULE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_PSUMODULE], [SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [CANCHANNEL], [NACPATTERN1], [LENGTH1], [NACPATTERN2], [LENGTH2], [NACPATTERN3], [LENGTH3], [NACPATTERN4], [LENGTH4], [MAINSFAULTDELAY]) values (";

                        sql += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        sql += ID_CLUSTER + ",";
                        sql += ID_NODO + ",";
                        sql += i + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].BoardCfg.SerialNumber + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].BoardCfg.SLot + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].BoardCfg.Position + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].CanChannel + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[0].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[0].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[1].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[1].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[2].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[2].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[3].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].Pattern[3].Length + ",";
                        // The closing parenthesis ends the value list right after MAINSFAULTDELAY.
                        // The value count must stay at 18 to match the column list.
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[i].MainsFaultDelay + ")";             
                        
                        // Each board is inserted with its own command on the same connection,
                        // which must already be open for ExecuteNonQuery.
                        command = new OleDbCommand(sql, miaConn);
                        command.ExecuteNonQuery();
                    }
                }

                command = null;
                ds = null;
                return true;
            }
            catch (Exception errore)
            {
                // On failure the message is shown and false is returned. Rows deleted before the
                // failure are not restored.
                MessageBox.Show(errore.Message);
                return false;
                
            }
        }


        //################################################################################################################################################################
        public static bool SaveRELEMODULE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
            int ID_CLUSTER,
            int ID_NODO,
            System.Data.OleDb.OleDbConnection miaConn)
        {
            // Replaces a node's RELEMODULE rows with its enrolled relay boards, using the same
            // delete-then-insert sequence as SavePSUMODULE. The rows carry no mains-fault delay.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();
            string sql;
            bool exists = false;
            try
            {
                sql = "";

                sql = "SELECT * FROM RELEMODULE  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                dataadapter.Fill(ds);
                if (ds.Tables[0].Rows.Count == 0)
                    exists = false;
                else
                    exists = true;
                command = null;
                dataadapter = null;

                // Existing relay rows for the node are removed only when the count query found
                // any.
                if (exists)
                {
                    sql = "";
                    sql = "DELETE * FROM RELEMODULE  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;

                    command = new OleDbCommand(sql, miaConn);
                    command.ExecuteNonQuery();
                }

                // Sixteen relay entries are scanned, so RelayModule must have at least 16
                // elements. The index i becomes ID_RELEMODULE.
                for (int i = 0; i < 16; i++)
                {
                    // Only entries with Enrolled equal to 1 are written, so unenrolled slots leave
                    // no row.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        sql = "";
                        // There are 17 columns, the PSU layout without MAINSFAULTDELAY, and the
                        // four patterns again map to the suffixes 1 to 4.
                        sql += "INSERT INTO [RELEMODULE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_RELEMODULE], [SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [CANCHANNEL], [NACPATTERN1], [LENGTH1], [NACPATTERN2], [LENGTH2], [NACPATTERN3], [LENGTH3], [NACPATTERN4], [LENGTH4]) values (";

                        sql += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        sql += ID_CLUSTER + ",";
                        sql += ID_NODO + ",";
                        sql += i + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].BoardCfg.SerialNumber + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].BoardCfg.SLot + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].BoardCfg.Position + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].CanChannel + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[0].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[0].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[1].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[1].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[2].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[2].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[3].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[i].Pattern[3].Length + ")";                                         

                        command = new OleDbCommand(sql, miaConn);
                        command.ExecuteNonQuery();
                    }
                }

                command = null;
                ds = null;
                return true;
            }
            catch (Exception errore)
            {
                // The message is shown and false is returned. Rows deleted before the failure are
                // not restored.
                MessageBox.Show(errore.Message);
                return false;

            }
        }



        //################################################################################################################################################################
        public static bool Save16IOMODULE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
            int ID_CLUSTER,
            int ID_NODO,
            System.Data.OleDb.OleDbConnection miaConn)
        {
            // Replaces a node's IO16MODULE rows with its enrolled 16-channel I/O boards. The
            // sequence and column layout are the same as SaveRELEMODULE, but only four entries are
            // scanned.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();
            string sql;
            bool exists = false;
            try
            {
                sql = "";
                
                sql = "SELECT * FROM IO16MODULE  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                dataadapter.Fill(ds);
                if (ds.Tables[0].Rows.Count == 0)
                    exists = false;
                else
                    exists = true;
                command = null;
                dataadapter = null;

                // The delete runs only when the count query found existing rows for this node.
                if (exists)
                {
                    sql = "";
                    sql = "DELETE * FROM IO16MODULE  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;

                    command = new OleDbCommand(sql, miaConn);
                    command.ExecuteNonQuery();
                }

                // Four IOModule16 entries are scanned, and i is stored as ID_IO16MODULE.
                for (int i = 0; i < 4; i++)
                {
                    // Boards not flagged Enrolled == 1 are skipped, so the table lists only
                    // enrolled I/O boards.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        sql = "";
                        sql += "INSERT INTO [IO16MODULE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_IO16MODULE], [SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [CANCHANNEL], [NACPATTERN1], [LENGTH1], [NACPATTERN2], [LENGTH2], [NACPATTERN3], [LENGTH3], [NACPATTERN4], [LENGTH4]) values (";

                        sql += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        sql += ID_CLUSTER + ",";
                        sql += ID_NODO + ",";
                        sql += i + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].BoardCfg.SerialNumber + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].BoardCfg.SLot + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].BoardCfg.Position + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].CanChannel + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[0].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[0].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[1].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[1].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[2].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[2].Length + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[3].NacPattern + ",";
                        sql += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[i].Pattern[3].Length + ")";                           

                        command = new OleDbCommand(sql, miaConn);
                        command.ExecuteNonQuery();
                    }
                }

                command = null;
                ds = null;
                return true;
            }
            catch (Exception errore)
            {
                // The message is shown and false is returned, and the node may be left with fewer
                // rows than before.
                MessageBox.Show(errore.Message);
                return false;

            }
        }
     

        //#################################################################################################################################################################################################
        //#################################################################################################################################################################################################

        public static bool SaveTHRESHOLD( ref UInt16[] thr, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO,int ID_MODULE, int TIPOCOMMONLINE, int ID_THRESHOLD, System.Data.OleDb.OleDbConnection miaConn)
        {
            // Stores the five threshold values thr[0] through thr[4] as one THRESHOLD row. The row
            // is identified by the solution, cluster, node, module, TIPOCOMMONLINE and
            // ID_THRESHOLD. Any earlier row with the same six keys is deleted first, so each key
            // set holds at most the row written last.
            OleDbCommand command;
            OleDbDataAdapter dataadapter;
            DataSet ds = new DataSet();
            string sql;
            bool exists = false;
            try
            {
                sql = "";

                // All six keys must match, so thresholds for another module, line type or
                // threshold id on the same node are left untouched.
                sql = "SELECT * FROM THRESHOLD  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                    " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO +
                    " AND ID_MODULE=" + ID_MODULE +
                    " AND ID_THRESHOLD=" + ID_THRESHOLD +
                    " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;

                command = new OleDbCommand(sql, miaConn);
                dataadapter = new OleDbDataAdapter(command);
                dataadapter.Fill(ds);
                if (ds.Tables[0].Rows.Count == 0)
                    exists = false;
                else
                    exists = true;
                command = null;
                dataadapter = null;

                // The delete runs before the insert. If the insert then fails, for example because
                // thr has fewer than five elements, the old row is already gone and the method
                // returns false.
                if (exists)
                {
                    sql = "";
                    sql = "DELETE * FROM THRESHOLD  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO +
                        " AND ID_MODULE=" + ID_MODULE +
                        " AND ID_THRESHOLD=" + ID_THRESHOLD +
                        " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;


                    command = new OleDbCommand(sql, miaConn);
                    command.ExecuteNonQuery();
                }

                sql = "";
                sql += "INSERT INTO [THRESHOLD] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_MODULE],  [TIPOCOMMONLINE], [ID_THRESHOLD], [THRESHOLD1], [THRESHOLD2], [THRESHOLD3], [THRESHOLD4], [THRESHOLD5]) values (";

                // The key values come first, in the order of the column list: ID_SOLUZIONE,
                // ID_CLUSTER, ID_NODO, ID_MODULE, TIPOCOMMONLINE, ID_THRESHOLD.
                sql += ID_SOLUZIONE + ",";
                sql += ID_CLUSTER + ",";
                sql += ID_NODO + ",";
                sql += ID_MODULE + ",";
                sql += TIPOCOMMONLINE + ",";
                sql += ID_THRESHOLD + ",";
                // Each UInt16 is written as plain decimal text from 0 to 65535. For example, thr =
                // {100, 200, 300, 400, 500} appends "100,200,300,400,500)" to the statement.
                sql += thr[0] + ",";
                sql += thr[1] + ",";
                sql += thr[2] + ",";
                sql += thr[3] + ",";
                sql += thr[4] + ")";

                command = new OleDbCommand(sql, miaConn);
                // A single insert with no transaction; it needs the connection to be open.
                command.ExecuteNonQuery();






                command = null;
                ds = null;
                return true;
            }
            catch (Exception errore)
            {
                // The message is shown and false is returned to the caller.
                MessageBox.Show(errore.Message);
                return false;

            }
        }



    }


}
