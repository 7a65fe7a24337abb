/*
 * Copies parts of one node's in-memory state (equations, equation items, logger events, LED
 * modules) from RamGlobale into database tables, and saves, lists, loads and deletes walk-test
 * snapshots taken from the node's logger. Every row is keyed by solution, cluster and node, and
 * each save first removes that key's old rows so the table mirrors memory. Some saves build INSERT
 * text one row at a time with positional parameters for labels. Others fill a DataSet from a
 * SELECT, add rows and let a command builder write them back. None of these methods opens or
 * closes miaConn, and ExecuteNonQuery needs it open, so callers must hand it in already open. Each
 * method catches any exception, shows its message in a MessageBox and returns false or null
 * instead of throwing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Replaces all EQUATION rows of the node with its 64 in-memory equations, numbered 0 to
        /// 63. It returns true once every insert has run. Because no transaction wraps the steps, a
        /// failure partway leaves the delete and any earlier inserts in place. For example, if the
        /// cluster or node index is out of range, the SELECT and DELETE still run, then the first
        /// array access in the loop throws and the method returns false with the node's equations
        /// gone.
        /// </summary>
        public static bool SaveEQUATION(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();
            String ssql;
            Boolean Exist = false;
            try
            {
                ssql = "";
                // The key values are plain integers concatenated into the text; only the label
                // strings below travel as parameters.
                ssql = ssql + "SELECT * FROM EQUATION " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                sqlquery = new OleDbCommand(ssql, miaConn);
                da = new OleDbDataAdapter(sqlquery);
                da.Fill(myDs);
                // Fill creates Tables[0] even when the query matches nothing, so reading its row
                // count is safe on an empty result.
                if (myDs.Tables[0].Rows.Count == 0) Exist = false; else Exist = true;
                sqlquery = null;
                da = null;

                // The DELETE runs only when the SELECT found rows; either way the table holds no
                // rows for this key before the inserts.
                if (Exist == true)
                {
                    ssql = "";
                    ssql = ssql + "DELETE * FROM EQUATION " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    sqlquery.ExecuteNonQuery();
                }

                // The loop writes every one of the 64 slots whether or not it is in use, so
                // ID_EQUATION always runs 0 to 63 and matches the in-memory array index.
                for (int i = 0; i < 64; i++)
                {
                    ssql = "";
                    ssql = ssql + "INSERT INTO [EQUATION] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_EQUATION], [LABEL], [INPUTGROUPS], [ONACTIONID], [OFFACTIONID], [VALIDATIONTIME], [SUSTAINTIME], [STATUSGROUP]) values (";
                    ssql = ssql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    ssql = ssql + ID_CLUSTER + ",";
                    ssql = ssql + ID_NODO + ",";
                    ssql = ssql + i + ",";
                    // OleDb binds "?" markers by position and ignores the parameter name, so the
                    // single AddWithValue below must stay the only parameter and match this spot.
                    ssql = ssql + "?,";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].InputGroups + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].OnActionId + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].OffActionId + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].ValidationTime + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].SustainTime + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].StatusToGroup;
                    ssql = ssql + ")";
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    // A null label becomes an empty string, so the column never receives a missing
                    // parameter value.
                    sqlquery.Parameters.AddWithValue("@LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[i].Label ?? "");
                    sqlquery.ExecuteNonQuery();

                }

                sqlquery = null;
                myDs = null;
                
                // Reaching this line means all 64 inserts succeeded.
                return true;

            }
            catch (Exception ex)
            {
                // Errors are reported to the user here and turned into a false result; callers see
                // no exception.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Replaces the 100 EQUATIONITEM rows of one equation with its in-memory items, numbered 0
        /// to 99. It deletes first, then runs a SELECT on the now empty key only to get the table's
        /// columns. It adds one DataRow per item, and the adapter's Update inserts them.
        /// </summary>
        public static bool SaveEQUATIONITEM(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_EQUATION, OleDbConnection miaConn)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter oledbda;
            DataSet myDs = new DataSet();
            String ssql;
            Boolean Exist = false;
            try
            {
                myDs = new DataSet("Tabella");
                ssql = "";
                // This DELETE is unconditional, unlike the check-then-delete in SaveEQUATION;
                // deleting zero rows is not an error.
                ssql = ssql + "DELETE * FROM EQUATIONITEM " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EQUATION=" + ID_EQUATION;
                sqlquery = new OleDbCommand(ssql, miaConn);
                sqlquery.ExecuteNonQuery();

                

                    ssql = "";
                    // After the DELETE this SELECT returns no rows; it is needed so Fill builds a
                    // "Tabella" table whose columns match EQUATIONITEM, which NewRow relies on.
                    ssql = ssql + "SELECT * FROM EQUATIONITEM " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EQUATION=" + ID_EQUATION;
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    
                    oledbda = new OleDbDataAdapter(sqlquery);
                    OleDbCommandBuilder cb = new OleDbCommandBuilder(oledbda);

                    // Fill adds "Tabella" to myDs with the table's columns and, here, zero rows.
                    oledbda.Fill(myDs, "Tabella");

                    // Every item slot 0 to 99 is written, so ID_EQUATIONITEM equals the in-memory
                    // index.
                    for (int i = 0; i < 100; i++)
                    {
                        DataRow row;
                        row = myDs.Tables["Tabella"].NewRow();
                        row["ID_SOLUZIONE"] = RamGlobale.Soluzione.ID_SOLUZIONE;
                        row["ID_CLUSTER"] = ID_CLUSTER;
                        row["ID_NODO"] = ID_NODO;
                        // The column values are set by name, so their order does not matter,
                        // unlike the positional "?" markers in the SQL-text saves.
                        row["ID_EQUATIONITEM"] = i;
                        row["ID_EQUATION"] = ID_EQUATION;
                        row["ITYPE"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[ID_EQUATION].EquationItem[i].itype;
                        row["IVALUE"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[ID_EQUATION].EquationItem[i].ivalue;
                        myDs.Tables["Tabella"].Rows.Add(row);

                        
                    }

                    // Update runs on a fresh adapter over the same SELECT command; the command
                    // builder attached to it generates the INSERT used for rows added to the
                    // table.
                    oledbda = new OleDbDataAdapter(sqlquery);
                    cb = new OleDbCommandBuilder(oledbda);
                    // Every added row is in Added state, so Update issues one INSERT per row, 100
                    // in all.
                    oledbda.Update(myDs, "Tabella");

                

                sqlquery = null;
                myDs = null;
                
                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Replaces the node's LOGGERELEMENT rows with the in-use logger slots, using one INSERT
        /// statement per slot. The logger holds 20000 slots and only those whose EventId is not 255
        /// are written. As with SaveEQUATION, no transaction wraps the delete and inserts.
        /// </summary>
        public static bool SaveLOGGERELEMENT(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();
            String ssql;
            Boolean Exist = false;
            try
            {
                ssql = "";
                ssql = ssql + "SELECT * FROM LOGGERELEMENT " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                sqlquery = new OleDbCommand(ssql, miaConn);
                da = new OleDbDataAdapter(sqlquery);
                da.Fill(myDs);
                if (myDs.Tables[0].Rows.Count == 0) Exist = false; else Exist = true;
                sqlquery = null;
                da = null;

                if (Exist == true)
                {
                    ssql = "";
                    ssql = ssql + "DELETE * FROM LOGGERELEMENT " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    sqlquery.ExecuteNonQuery();
                }

                // The bound 20000 is the number of slots read from Logger.Elements; a shorter
                // array would throw and end the save with false.
                for (int i = 0; i < 20000; i++)
                {
                    // Slots with EventId 255 are skipped entirely and produce no row.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].EventId != 255)
                    {
                        ssql = "";
                        ssql = ssql + "INSERT INTO [LOGGERELEMENT] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LOGGERELEMENT], [ID_EVENT], [PANEL], [CLUSTER], [POINT], [BLOCK], [ZONA], [PANEL_LABEL], [ZONE_LABEL], [POINT_LABEL], [TIMEDATE], [RESTORED], [ACKED], [EMPTY], [SEQUENCE]) values (";
                        ssql = ssql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        ssql = ssql + ID_CLUSTER + ",";
                        ssql = ssql + ID_NODO + ",";
                        // ID_LOGGERELEMENT is the slot index, so skipped slots leave gaps. For
                        // example, if slots 0 and 2 are in use and slot 1 has EventId 255, the
                        // rows get IDs 0 and 2.
                        ssql = ssql + i + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].EventId + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Panel + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Cluster + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Point + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Block + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Zone + ",";
                        // These three markers are bound by position to the three AddWithValue
                        // calls below, in the order panel, zone, point; that order must match the
                        // column list.
                        ssql = ssql + "?,";
                        ssql = ssql + "?,";
                        ssql = ssql + "?,";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].TimeDate + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Restored + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Acked + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Empty + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Sequence;
                        ssql = ssql + ")";
                        sqlquery = new OleDbCommand(ssql, miaConn);
                        // Null labels are replaced with empty strings before binding.
                        sqlquery.Parameters.AddWithValue("@PANEL_LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PanelLabel ?? "");
                        sqlquery.Parameters.AddWithValue("@ZONE_LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].ZoneLabel ?? "");
                        sqlquery.Parameters.AddWithValue("@POINT_LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PointLabel ?? "");
                        sqlquery.ExecuteNonQuery();

                    }
                }

                sqlquery = null;
                myDs = null;
                
                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Writes the same logger rows as SaveLOGGERELEMENT, with the same 255 skip and slot-index
        /// IDs, but through a DataSet and adapter Update. It deletes the key's rows first, reads
        /// the empty result to get the columns, adds one DataRow per in-use slot, then has Update
        /// insert them. The labels are assigned to the row as they are, with no empty-string
        /// replacement.
        /// </summary>
        public static bool SaveLoggerElement(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter oledbda;
            DataSet myDs = new DataSet();
            String ssql;
            Boolean Exist = false;

            try
            {
                myDs = new DataSet("Tabella");
                ssql = "";
                // The DELETE runs unconditionally; deleting zero rows is fine.
                ssql = ssql + "DELETE * FROM LOGGERELEMENT " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                sqlquery = new OleDbCommand(ssql, miaConn);
                sqlquery.ExecuteNonQuery();
                
                    ssql = "";
                    ssql = ssql + "SELECT * FROM LOGGERELEMENT " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO ;
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    
                    oledbda = new OleDbDataAdapter(sqlquery);
                    OleDbCommandBuilder cb = new OleDbCommandBuilder(oledbda);

                    // The SELECT matches nothing after the DELETE; Fill is there to give "Tabella"
                    // its LOGGERELEMENT columns.
                    oledbda.Fill(myDs, "Tabella");

                                        
                    // Only rows for in-use slots are added, so the number of INSERTs Update issues
                    // equals the number of slots whose EventId is not 255.
                    for (int i = 0; i < 20000; i++)
                    {
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].EventId != 255)
                        {

                            DataRow row;
                            row = myDs.Tables["Tabella"].NewRow();
                            row["ID_SOLUZIONE"] = RamGlobale.Soluzione.ID_SOLUZIONE;
                            row["ID_CLUSTER"] = ID_CLUSTER;
                            row["ID_NODO"] = ID_NODO;
                            // The slot index becomes the key, keeping the same gaps as the
                            // SQL-text version.
                            row["ID_LOGGERELEMENT"] = i;
                            row["ID_EVENT"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].EventId;
                            row["PANEL"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Panel;
                            row["CLUSTER"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Cluster;
                            row["POINT"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Point;
                            row["BLOCK"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Block;
                            row["ZONA"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Zone;
                            row["PANEL_LABEL"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PanelLabel;
                            row["ZONE_LABEL"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].ZoneLabel;
                            row["POINT_LABEL"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PointLabel;
                            row["TIMEDATE"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].TimeDate;
                            row["RESTORED"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Restored;
                            row["ACKED"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Acked;
                            row["EMPTY"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Empty;
                            row["SEQUENCE"] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Sequence;

                            myDs.Tables["Tabella"].Rows.Add(row);
                        }

                    }

                    oledbda = new OleDbDataAdapter(sqlquery);
                    cb = new OleDbCommandBuilder(oledbda);
                    // Update sends one INSERT per added row, using the command generated by the
                    // builder created on this adapter.
                    oledbda.Update(myDs, "Tabella");

                oledbda = null;
                sqlquery = null;
                myDs = null;
               

                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Lists the saved walk-test snapshots of one node, one row per distinct (ID_WALKTEST,
        /// DATASAVE, LABEL) combination. On any error it shows the message and returns null, so
        /// callers must check for null before reading Tables[0].
        /// </summary>
        public static DataSet LoadWalk_TEST_Testata(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LOOPMODULE, int ID_LOOP, OleDbConnection miaConn)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();

            try
            {

                String SSql = "";
                // The filter uses the ID_SOLUZIONE argument passed in, not
                // RamGlobale.Soluzione.ID_SOLUZIONE as the save methods do.
                SSql = SSql + "SELECT DISTINCT [ID_WALKTEST],[DATASAVE], [LABEL] FROM WALKTEST " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " " ;
                
                // Grouping on the same three columns collapses each snapshot's many event rows
                // into a single header row.
                SSql=SSql+ " GROUP BY [ID_WALKTEST], [DATASAVE], [LABEL]";

                sqlquery = new OleDbCommand(SSql, miaConn);
                da = new OleDbDataAdapter(sqlquery);
                da.Fill(myDs);

                sqlquery = null;
                da = null;
                sqlquery = null;

                return myDs;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                myDs = null;
                return myDs;
            }
        }

        /// <summary>
        /// Saves logger slots DAevento up to but not including Aevento as one walk-test snapshot.
        /// All its rows share one ID_WALKTEST from GetMaxID, plus the DATASAVE and LABEL given.
        /// Unlike the logger saves, it does not skip slots with EventId 255 and does not delete
        /// anything first. If DAevento is not below Aevento, no rows are written and it still
        /// returns true.
        /// </summary>
        public static bool SaveWALKTEST(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, uint DAevento, uint Aevento, string Label, uint DataSave)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();
            String ssql;
            try
            {

                int newWalkTestId;
                // GetMaxID is called once, before the loop, so every row of this snapshot carries
                // the same ID_WALKTEST.
                newWalkTestId = Database.GetMaxID(miaConn, "[WALKTEST]", "ID_WALKTEST", ID_CLUSTER, ID_NODO, RamGlobale.Soluzione.ID_SOLUZIONE);
                // The range is half-open. For example, DAevento 10 and Aevento 13 write slots 10,
                // 11 and 12 as three rows.
                for (uint i = DAevento; i < Aevento; i++)
                {
                    ssql = "";
                    ssql = ssql + "INSERT INTO [WALKTEST] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_WALKTEST], [ID_EVENT], [PANEL], [CLUSTER], [POINT], [BLOCK], [ZONA], [PANEL_LABEL], [ZONE_LABEL], [POINT_LABEL], [TIMEDATE], [RESTORED], [ACKED], [EMPTY], [SEQUENCE], [DATASAVE], [LABEL]) values (";
                    ssql = ssql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    ssql = ssql + ID_CLUSTER + ",";
                    ssql = ssql + ID_NODO + ",";
                    // newWalkTestId is used exactly as GetMaxID returns it. Any increment to make it a new
                    // key has to happen inside GetMaxID.
                    ssql = ssql + newWalkTestId + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].EventId + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Panel + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Cluster + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Point + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Block + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Zone + ",";
                    ssql = ssql + "?,";
                    ssql = ssql + "?,";
                    ssql = ssql + "?,";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].TimeDate + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Restored + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Acked + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Empty + ",";
                    ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].Control.Sequence + ",";
                    ssql = ssql + DataSave + ",";
                    // This fourth marker is LABEL, the last column; it binds to the fourth
                    // AddWithValue below, after the three logger labels.
                    ssql = ssql + "?" ;

                    ssql = ssql + ")";
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    sqlquery.Parameters.AddWithValue("@PANEL_LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PanelLabel ?? "");
                    sqlquery.Parameters.AddWithValue("@ZONE_LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].ZoneLabel ?? "");
                    sqlquery.Parameters.AddWithValue("@POINT_LABEL", (object)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[i].PointLabel ?? "");
                    // The snapshot label is the same for every row, and a null label is stored as
                    // an empty string.
                    sqlquery.Parameters.AddWithValue("@LABEL", (object)Label ?? "");
                    sqlquery.ExecuteNonQuery();

                }

                sqlquery = null;
                myDs = null;

                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Deletes one walk-test snapshot, matched by its ID_WALKTEST and DATASAVE within the node.
        /// It returns true even when no row matched, since ExecuteNonQuery's affected-row count is
        /// not checked.
        /// </summary>
        public static bool DeleteWALKTEST(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int WALKTEST, uint DataSave)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();
            String ssql;
            try
            {
                ssql = "";
                // Both ID_WALKTEST and DATASAVE must match, so only rows of the snapshot with that
                // pair are removed.
                ssql = ssql + "DELETE * FROM WALKTEST " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_WALKTEST=" + WALKTEST + " AND DATASAVE=" + DataSave;
                sqlquery = new OleDbCommand(ssql, miaConn);
                sqlquery.ExecuteNonQuery();



                sqlquery = null;
                myDs = null;

                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Returns all rows of one walk-test snapshot, filtered by solution, cluster, node,
        /// ID_WALKTEST and DataSave. The Label argument takes no part in the filter. On success the
        /// DataSet holds one table, possibly empty. On error it shows the message and returns null.
        /// </summary>
        public static DataSet LoadWALKTEST(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, uint ID_WALKTEST, String Label, UInt32 DataSave)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();
            String ssql;
            Boolean Exist = false;
            try
            {
                ssql = "";
                ssql = ssql + "SELECT * FROM WALKTEST " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_WALKTEST=" + ID_WALKTEST + " AND DATASAVE=" + DataSave;
                sqlquery = new OleDbCommand(ssql, miaConn);
                da = new OleDbDataAdapter(sqlquery);
                da.Fill(myDs);
                if (myDs.Tables[0].Rows.Count == 0) Exist = false; else Exist = true;
                sqlquery = null;
                da = null;
                return myDs;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                myDs = null;
                sqlquery = null;
                da = null;
                // myDs was set to null just above, so the caller receives null as the failure
                // signal.
                return myDs;
            }

        }

        /// <summary>
        /// Replaces the node's LEDMODULE rows with one row per enrolled LED module among slots 0 to
        /// 6. It checks for old rows and deletes them, then inserts the enrolled ones with the slot
        /// index as ID_LEDMODULE. As elsewhere, no transaction wraps the delete and inserts.
        /// </summary>
        public static bool SaveLEDMODULE(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand sqlquery;
            OleDbDataAdapter da;
            DataSet myDs = new DataSet();
            String ssql;
            Boolean Exist = false;
            try
            {
                ssql = "";
                ssql = ssql + "SELECT * FROM LEDMODULE " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                sqlquery = new OleDbCommand(ssql, miaConn);
                da = new OleDbDataAdapter(sqlquery);
                da.Fill(myDs);
                if (myDs.Tables[0].Rows.Count == 0) Exist = false; else Exist = true;
                sqlquery = null;
                da = null;

                if (Exist == true)
                {
                    ssql = "";
                    ssql = ssql + "DELETE * FROM LEDMODULE " + " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    sqlquery = new OleDbCommand(ssql, miaConn);
                    sqlquery.ExecuteNonQuery();
                }
                // Seven slots are scanned, indices 0 to 6.
                for (int i = 0; i < 7; i++)
                {
                    // Only modules whose Enrolled flag equals 1 are stored; any other value leaves
                    // no row for that slot.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        ssql = "";
                        ssql = ssql + "INSERT INTO [LEDMODULE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LEDMODULE], [SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [CANCHANNEL], [HASPRINTER]) values (";
                        ssql = ssql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        ssql = ssql + ID_CLUSTER + ",";
                        ssql = ssql + ID_NODO + ",";
                        // The slot index is the key, so slots that are not enrolled leave gaps;
                        // for example, enrolled slots 0 and 3 are stored as IDs 0 and 3.
                        ssql = ssql + i + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].BoardCfg.SerialNumber + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].BoardCfg.SLot + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].BoardCfg.Position + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].CanChannel + ",";
                        ssql = ssql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[i].HasPrinter;
                        ssql = ssql + ")";
                        sqlquery = new OleDbCommand(ssql, miaConn);
                        sqlquery.ExecuteNonQuery();
                    }
                }

                sqlquery = null;
                myDs = null;

                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }
    }
}
