/*
 * Copies one node's configuration from the in-memory RAM image into four OleDb tables: CAN-status
 * modules, holidays, loop-module boards and the loops of one board. Each method follows the same
 * replace pattern. It selects the node's existing rows, deletes them if any were found, and then
 * inserts one fresh row per array slot, building each INSERT by concatenating the field values in
 * column order. Every method uses the caller's open connection and returns true on success. On any
 * exception it shows the message in a MessageBox and returns false.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;


namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Rewrites the MODULES rows for one solution, cluster and node from
        /// RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules. The connection must
        /// already be open, because every command here runs directly on miaConn. A failure partway
        /// through leaves in place whatever was already deleted or inserted, since nothing here
        /// rolls the earlier statements back.
        /// </summary>
        public static bool SaveMODULES(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCmdX;
            OleDbDataAdapter myDaX;
            DataSet myDS = new DataSet();
            String strQueryX;
            Boolean EsisteX = false;
            Int32 i;

            try
            {

                // The three key filters are joined as plain numbers, so the same WHERE clause is
                // rebuilt below for the DELETE and must stay identical to this one.
                strQueryX = "";
                strQueryX += "SELECT * FROM MODULES ";
                strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                strQueryX += " AND ID_NODO=" + ID_NODO;
                myCmdX = new OleDbCommand(strQueryX, miaConn);
                myDaX = new OleDbDataAdapter(myCmdX);
                myDaX.Fill(myDS);
                // Only the row count of the filled table is used. Zero rows means there is nothing
                // to remove, and the DELETE step is skipped.
                if (myDS.Tables[0].Rows.Count == 0)
                    EsisteX = false;
                else
                    EsisteX = true;
                myCmdX = null;
                myDaX = null;

                // All old rows for this solution, cluster and node are removed before inserting,
                // so the table holds exactly the slots written by the loop below rather than a mix
                // of old and new rows.
                if (EsisteX == true)
                {
                    strQueryX = "";
                    strQueryX += "DELETE * FROM MODULES ";
                    strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                    strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                    strQueryX += " AND ID_NODO=" + ID_NODO;
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    myCmdX.ExecuteNonQuery();
                }

                // Writes 39 rows, slots 0 through 38, so Modules must have at least 39 entries. An
                // index past its end throws after the earlier slots have already been inserted,
                // and the exception lands in the catch.
                for (i = 0; i <= 38; i++)
                {
                    strQueryX = "";
                    strQueryX += "INSERT INTO [MODULES] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_MODULES], " +
                                     "[ID_CANSTATUS], [SERILANUMBER], [ADDRESS], [POSITION], [CABINET], [TIPO], " +
                                     "[PRESENCE], [IGNORE], [CHANNEL], [TIMEOUT]) " +
                                  "values (";
                    strQueryX += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    strQueryX += ID_CLUSTER + ",";
                    strQueryX += ID_NODO + ",";
                    strQueryX += i + ",";
                    // The fourth value is the slot index i, stored as ID_MODULES. This fifth value
                    // fills the ID_CANSTATUS column with ID_NODO again, keeping the 14 listed
                    // columns and 14 appended values aligned one for one.
                    strQueryX += ID_NODO + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].SerialNumber + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].Address + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].Position + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].Cabinet + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].Tipo + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].ModuleFlag.Presence + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].ModuleFlag.Ignore + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].ModuleFlag.Channel + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[i].Timeout;
                    strQueryX += ")";
                    // A new command is created for every row, and each INSERT is executed
                    // immediately, one statement per slot.
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    myCmdX.ExecuteNonQuery();
                }

                // The return value is the only success signal. Callers learn nothing about how
                // many rows were written.
                myCmdX = null;
                myDS = null;

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, whether in the SELECT, the DELETE, an INSERT or an array index, is
                // shown to the user as its message text. The method then reports false instead of
                // rethrowing.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Rewrites the FESTIVE rows for one solution, cluster and node from the node's Festivita
        /// array. It uses the same select, delete and insert sequence as SaveMODULES, but the label
        /// is passed as a command parameter instead of being concatenated.
        /// </summary>
        public static bool SaveFestive(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCmdX;
            OleDbDataAdapter myDaX;
            DataSet myDS = new DataSet();
            String strQueryX;
            Boolean EsisteX = false;
            Int32 i;

            try
            {

                // The same solution, cluster and node filter is used for the SELECT here and for
                // the DELETE that follows.
                strQueryX = "";
                strQueryX += "SELECT * FROM FESTIVE ";
                strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                strQueryX += " AND ID_NODO=" + ID_NODO;
                myCmdX = new OleDbCommand(strQueryX, miaConn);
                myDaX = new OleDbDataAdapter(myCmdX);
                myDaX.Fill(myDS);
                if (myDS.Tables[0].Rows.Count == 0)
                    EsisteX = false;
                else
                    EsisteX = true;
                myCmdX = null;
                myDaX = null;

                // The DELETE runs only when the SELECT returned at least one row. Once it has run,
                // the loop can insert every slot without meeting rows left from an earlier save.
                if (EsisteX == true)
                {
                    strQueryX = "";
                    strQueryX += "DELETE * FROM FESTIVE ";
                    strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                    strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                    strQueryX += " AND ID_NODO=" + ID_NODO;
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    myCmdX.ExecuteNonQuery();
                }

                // Writes 15 holiday rows, slots 0 through 14. Each slot becomes one row whose
                // ID_FESTIVE is i.
                for (i = 0; i <= 14; i++)
                {
                    strQueryX = "";
                    strQueryX += "INSERT INTO [FESTIVE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_FESTIVE], " +
                                     "[LABEL], [DAY], [MOUNTH], [YEAR], [DOMENICA], [LUNEDI], [MARTEDI], " +
                                     "[MERCOLEDI], [GIOVEDI], [VENERDI], [SABATO], [ENDURANCE]) " +
                                  "values (";
                    // With ID_SOLUZIONE 3, cluster 1 and node 2, slot 0 starts the value list as
                    // "values (3,1,2,0,?," followed by the day, month, year, the seven weekday
                    // flags and the endurance. That gives 16 values for the 16 listed columns.
                    strQueryX += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    strQueryX += ID_CLUSTER + ",";
                    strQueryX += ID_NODO + ",";
                    strQueryX += i + ",";
                    // The question mark is the OleDb positional placeholder for LABEL. It is the
                    // only placeholder in the statement, so it binds to the single parameter added
                    // below.
                    strQueryX += "?,";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].Day + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].Month + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].Year + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Domenica + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Lunedi + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Martedi + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Mercoledi + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Giovedi + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Venerdi + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].DayOfWeek.Sabato + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].Endurance;
                    strQueryX = strQueryX + ")";
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    // OleDb binds parameters by position, not by name, so "@LABEL" is only a
                    // label. Prefixing an empty string turns a null Label into an empty string and
                    // any other value into its string form.
                    myCmdX.Parameters.AddWithValue("@LABEL", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[i].Label);
                    myCmdX.ExecuteNonQuery();
                }

                myCmdX = null;
                myDS = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Rewrites the LOOPMODULE rows for one solution, cluster and node from the node's
        /// LoopModulePrg array. Only boards marked as enrolled get a row.
        /// </summary>
        public static bool SaveLOOPMODULE(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCmdX;
            OleDbDataAdapter myDaX;
            DataSet myDS = new DataSet();
            String strQueryX;
            Boolean EsisteX = false;
            Int32 i;

            try
            {

                // Builds the lookup of existing LOOPMODULE rows, filtered only by solution,
                // cluster and node, so it covers every board slot of the node.
                strQueryX = "";
                strQueryX += "SELECT * FROM LOOPMODULE ";
                strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                strQueryX += " AND ID_NODO=" + ID_NODO;
                myCmdX = new OleDbCommand(strQueryX, miaConn);
                myDaX = new OleDbDataAdapter(myCmdX);
                myDaX.Fill(myDS);
                if (myDS.Tables[0].Rows.Count == 0)
                    EsisteX = false;
                else
                    EsisteX = true;
                myCmdX = null;
                myDaX = null;

                // Because the delete covers every board of the node, a board that was enrolled in
                // an earlier save and is no longer enrolled ends up with no row at all.
                if (EsisteX == true)
                {
                    strQueryX = "";
                    strQueryX += "DELETE * FROM LOOPMODULE ";
                    strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                    strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                    strQueryX += " AND ID_NODO=" + ID_NODO;
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    myCmdX.ExecuteNonQuery();
                }

                // Scans 8 board slots, 0 through 7, so LoopModulePrg needs at least 8 entries.
                for (i = 0; i <= 7; i++)
                {
                    // Only the value 1 counts as enrolled. Any other value skips the slot, so the
                    // ID_LOOPMODULE values written can have gaps. For example, if only slots 0 and
                    // 3 are enrolled, rows with ID_LOOPMODULE 0 and 3 are written.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        strQueryX = "";
                        strQueryX += "INSERT INTO [LOOPMODULE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LOOPMODULE], " +
                                     "[SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [CANCHANNEL]) " +
                                  "values (";
                        // There are 9 values for the 9 listed columns. The ENROLLED column always
                        // receives the same flag just tested, so every stored row carries 1.
                        strQueryX += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        strQueryX += ID_CLUSTER + ",";
                        strQueryX += ID_NODO + ",";
                        strQueryX += i + ",";
                        strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[i].BoardCfg.SerialNumber + ",";
                        strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[i].BoardCfg.SLot + ",";
                        strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[i].BoardCfg.Position + ",";
                        strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[i].CanChannel;
                        strQueryX += ")";
                        myCmdX = new OleDbCommand(strQueryX, miaConn);
                        myCmdX.ExecuteNonQuery();
                    }
                }

                myCmdX = null;
                myDS = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Rewrites the LOOP rows of a single board, ID_LOOPMODULE, on one node from that board's
        /// LoopPrg array. Unlike the other methods, the key includes the board index, so rows for
        /// other boards of the same node are left untouched.
        /// </summary>
        public static bool SaveLOOP(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LOOPMODULE, OleDbConnection miaConn)
        {
            OleDbCommand myCmdX;
            OleDbDataAdapter myDaX;
            DataSet myDS = new DataSet();
            String strQueryX;
            Boolean EsisteX = false;
            Int32 i;

            try
            {

                // ID_LOOPMODULE is added to the filter here and in the DELETE, which limits the
                // replacement to this one board.
                strQueryX = "";
                strQueryX += "SELECT * FROM LOOP ";
                strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                strQueryX += " AND ID_NODO=" + ID_NODO;
                strQueryX += " AND ID_LOOPMODULE=" + ID_LOOPMODULE;
                myCmdX = new OleDbCommand(strQueryX, miaConn);
                myDaX = new OleDbDataAdapter(myCmdX);
                myDaX.Fill(myDS);
                if (myDS.Tables[0].Rows.Count == 0)
                    EsisteX = false;
                else
                    EsisteX = true;
                myCmdX = null;
                myDaX = null;

                // Removes the board's old loop rows only when the SELECT found some, so the
                // inserts below cannot sit beside rows from an earlier save.
                if (EsisteX == true)
                {
                    strQueryX = "";
                    strQueryX += "DELETE * FROM LOOP ";
                    strQueryX += " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
                    strQueryX += " AND ID_CLUSTER=" + ID_CLUSTER;
                    strQueryX += " AND ID_NODO=" + ID_NODO;
                    strQueryX += " AND ID_LOOPMODULE=" + ID_LOOPMODULE;
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    myCmdX.ExecuteNonQuery();
                }

                // Each board has two loops, indices 0 and 1, stored as ID_LOOP. LoopPrg must have
                // at least 2 entries.
                for (i = 0; i <= 1; i++)
                {
                    strQueryX = "";
                    strQueryX += "INSERT INTO [LOOP] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LOOP], [ID_LOOPMODULE], [LABEL], " +
                                    "[TYPE], [MAXNUMLEDON], [MAXNUMREMOTEON],  [EVALDIRTY], [SKIPNOTENROLLED], " +
                                    "[DOPPIODRIVING], [RECHECKLOOP], [WIRES], [ENROLLED], [INIM_TH1], [INIM_TH0], " +
                                    "[INIM_TL1], [INIM_TL0], [INIM_THI], [INIM_TD],  [INIM_TP], [INIM_TA], " +
                                    "[INIM_TR], [INIM_VP], [INIM_VHIGHQUIET], [INIM_VHIGHALARMA], [INIM_VLOW], " +
                                    "[ARGUS_TH1], [ARGUS_TH0], [ARGUS_TL1], [ARGUS_TL0], [ARGUS_THI], [ARGUS_TD], " +
                                    "[ARGUS_TM], [ARGUS_TS], [ARGUS_TRES], [ARGUS_TRESH], [ARGUS_VP], " +
                                    "[ARGUS_VHIGHQUIET], [ARGUS_VHIGHALARMA], [ARGUS_VLOW], [APOLLO_TI], [APOLLO_TP],  " +
                                    "[APOLLO_TN], [APOLLO_T1], [APOLLO_T0], [APOLLO_TW], [APOLLO_TR], [APOLLO_TEX], " +
                                    "[APOLLO_VP], [APOLLO_V2P], [APOLLO_VHIGH], [APOLLO_VLOW]) " +
                                  "values (";

                    // The 54 listed columns are matched by 54 values: five keys, the label
                    // placeholder, three loop settings, six flags, then 13 Inim, 14 Argus and 12
                    // Apollo values. Adding or moving a column means changing both lists at the
                    // same position.
                    strQueryX += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    strQueryX += ID_CLUSTER + ",";
                    strQueryX += ID_NODO + ",";
                    strQueryX += i + ",";
                    strQueryX += ID_LOOPMODULE + ",";
                    // The question mark is the single positional placeholder for LABEL, filled by
                    // the parameter added after the command is created.
                    strQueryX += "?,";
                    // Type, the LED and remote limits, and the loop flags follow in the same order
                    // as TYPE through ENROLLED in the column list.
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].Type + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].MaxNumLedOn + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].MaxNumRemoteOn + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].LoopFlags.EvalDirty + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].LoopFlags.SkipNotEnrolled + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].LoopFlags.DoppioDriving + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].LoopFlags.ReCheckLoop + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].LoopFlags.Wires + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].LoopFlags.Enrolled + ",";
                    // All three physical parameter groups are written on every row, whatever the
                    // loop's Type. The Inim block runs from TH1 to VLow and maps to the INIM_
                    // columns, with VHighAlarm going to INIM_VHIGHALARMA.
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TH1 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TH0 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TL1 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TL0 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.THI + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TD + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TP + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TA + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.TR + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.Vp + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.VHighQuiet + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.VHighAlarm + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].InimPhy.VLow + ",";
                    // The Argus block has one more value than Inim, because it has TM, TS, TRES
                    // and TRESH where Inim has TP, TA and TR. It maps to the ARGUS_ columns in the
                    // same order.
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TH1 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TH0 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TL1 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TL0 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.THI + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TD + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TM + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TS + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TRES + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.TRESH + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.Vp + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.VHighQuiet + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.VHighAlarm + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ArgusPhy.VLow + ",";
                    // The Apollo block ends the list, and its last value, VLow, is followed only
                    // by the closing parenthesis, which is why it has no trailing comma.
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.TI + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.TP + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.TN + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.T1 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.T0 + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.TW + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.TR + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.TEX + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.Vp + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.V2p + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.VHigh + ",";
                    strQueryX += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].ApolloPhy.VLow;
                    strQueryX += ")";
                    myCmdX = new OleDbCommand(strQueryX, miaConn);
                    // As in SaveFestive, the empty-string prefix turns a null Label into an empty
                    // string. The parameter's name is ignored by OleDb, which binds it to the one
                    // placeholder by position.
                    myCmdX.Parameters.AddWithValue("@LABEL", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[i].Label);
                    myCmdX.ExecuteNonQuery();
                }

                myCmdX = null;
                myDS = null;

                return true;
            }
            catch (Exception ex)
            {
                // A failure on the second loop leaves the first loop's row inserted and the
                // board's earlier rows already deleted. The method then reports false.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
