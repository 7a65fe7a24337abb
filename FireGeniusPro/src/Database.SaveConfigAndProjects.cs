/*
 * Saves the whole in-memory programming of clusters and nodes to the project database one table at
 * a time while advancing a progress bar. Also provides helpers that store and reload binary files
 * and file-system tables, list projects by type, and delete projects. Every helper builds its SQL
 * text from its arguments and runs it on the connection the caller passes. SaveProgrammazione
 * instead opens its own connection through ApriChiudiConnessione and closes it at the end. Saves
 * replace data: existing rows matching the key are deleted first, then the new rows are inserted.
 * Helper failures are shown in a MessageBox and returned as false or null instead of thrown.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;

namespace FireGeniusPro
{
    // Classe adibita alla gestione dei dati da database
    partial class Database
    {
        #region METODI

        /// <summary>
        /// Walks all 20 clusters and 48 node slots of RamGlobale and calls one save routine per
        /// table for every present node, passing cluster index i and node index l so each routine
        /// picks its own slice of the structure. The call order is fixed: project first, then each
        /// cluster, then that cluster's nodes. Inside a node, module header tables are saved before
        /// the per-board detail loops that depend on their enrolled flags.
        /// </summary>
        public static void SaveProgrammazione(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, ref ProgressBar _pb, ref Label _lblRW, globaldatatype DatiGlobali)
        {
            // If ApriChiudiConnessione reports failure, the whole body is skipped. Nothing is
            // saved, the progress bar is left untouched and no message is shown here.
            OleDbConnection miaConn = new OleDbConnection();
            //-- Apro la connessione

            if (ApriChiudiConnessione(ref miaConn, "", "", AnchiseGeneral.PathDataDB(), true))
            {
                // The bar, the label and the global data are stored in shared static members of
                // the class. They stay set after this call returns.
                pb = _pb;
                lblRW = _lblRW;
                _DatiGlobali = DatiGlobali;

                // Counts present nodes first so the progress bar can be sized before any row is
                // written.
                int nodiPresenti = 0;
                for (int c = 0; c < 20; c++)
                    for (int n = 0; n < 48; n++)
                        if (RamGlobale.LanCluster[c].Nodo[n].IsPresente)
                            nodiPresenti++;
                // Each present node advances the bar exactly 47 times, so the sum never passes
                // Maximum, which a ProgressBar rejects with an exception. For example, with
                // Minimum 0 and 30 nodes present, Maximum becomes 1410. With 3 nodes it stays at
                // 940, and the bar stops at 141.
                pb.Maximum = Math.Max(940, pb.Minimum + nodiPresenti * 47);
                pb.Value = pb.Minimum;
                // The project row is written once, before any cluster or node data.
                SalvaProgetto(ref RamGlobale, miaConn);
                
                // clusters
                for (int i = 0; i < 20; i++)
                {
                    // Runs for every cluster index, including clusters that have no present node.
                    SalvaCluster(ref RamGlobale, i, miaConn);
                    // nodi
                    for (int l = 0; l < 48; l++)
                    {
                        // Absent node slots are skipped entirely, so they add nothing to the bar
                        // or the database.
                        if (RamGlobale.LanCluster[i].Nodo[l].IsPresente)
                        {
                            // TABELLE SALVATAGGIO
                            SaveCANALENODO(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 50);
                            SaveNetworkPrg(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveDaylightSavingItem(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveClusterPrg(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 18);
                            SavePANELPRG(ref RamGlobale, i, l, miaConn, 0);
                            SaveMODBUSADD(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveRepeater(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 47);
                            SaveAction(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1; AssegnaLabel(1, 53);
                            SaveZone(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 56);
                            SaveLoggerElement(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 40);
                            SaveGruppi(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveGroupMatrix(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 44);
                            SaveGruppiList(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 41);
                            SaveMYGROUPLIST(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 25);
                            SaveTimer(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 45);
                            SavePeriodicAction(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 48);
                            SaveTrigger(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 46);
                            SaveCode(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1; AssegnaLabel(1, 28);
                            SaveHORNET(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 20);
                            SaveCANSTATUS(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveMODULES(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 23);
                            SaveFestive(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 19);
                            SaveLOOPMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;

                            // salvo le common line per il loop
                            int a = 0;
                            // Eight loop-module slots per node. Only boards whose enrolled flag
                            // equals exactly 1 get their loop and device rows written.
                            for (; a < 8; a++)  // loop corrente
                            {
                                if (RamGlobale.LanCluster[i].Nodo[l].LoopModulePrg[a].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                                {
                                    // SaveLOOP is called once per enrolled board. The device and
                                    // common-line saves below then run for each of the board's two
                                    // loops, and z is passed as the loop index.
                                    SaveLOOP(ref RamGlobale, i, l, a, miaConn);
                                    int z = 0;
                                    for (; z < 2; z++)  // loop corrente
                                    {
                                        // salvo le common line per il loop
                                        SaveDEVICE(ref RamGlobale, i, l, a, z, miaConn);
                                        // A fresh 241-entry array is built for each loop, so
                                        // entries left unset never carry data over from a previous
                                        // loop or board.
                                        AnchiseGeneral.T_CommonLinePrg[] obj = new AnchiseGeneral.T_CommonLinePrg[241];

                                        for (int u = 0; u < 241; u++)
                                        {
                                            // Only devices with bit 4 of their common-line
                                            // enrolled flags set are copied. Every other index
                                            // keeps the array's default value, so SaveCOMMONLINES
                                            // still receives all 241 positions.
                                            if (AnchiseFunction.IsBitSet(RamGlobale.LanCluster[i].Nodo[l].LoopModulePrg[a].LoopPrg[z].Device[u].CommonLinePrg.Flags.Enrolled, 4))
                                            {
                                                obj[u] = RamGlobale.LanCluster[i].Nodo[l].LoopModulePrg[a].LoopPrg[z].Device[u].CommonLinePrg;
                                            }
                                        }
                                        // The seventh argument differs per module kind across this
                                        // method: 1 here for loop devices, 2 for NAC, 3 for relay,
                                        // 5 for PSU and 4 for 16-line I/O boards. The solution ID
                                        // ties these rows to the project.
                                        SaveCOMMONLINES(obj, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, z, 1, 0, miaConn); // aggiunto il loop
                                    }
                                }
                            }
                            //===========

                            AssegnaLabel(1, 21);
                            SaveNACMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            // salvo le common line per il nac
                            a = 0;
                            // Sixteen NAC board slots. Only boards flagged enrolled with value 1
                            // are saved.
                            for (; a < 16; a++)
                            {
                                if (RamGlobale.LanCluster[i].Nodo[l].NacsModule[a].BoardCfg.BoardCfg_Flags.Enrolled == 1)  // alla prima posizione x board è memorizzato
                                {
                                    AnchiseGeneral.T_CommonLinePrg[] obj = new AnchiseGeneral.T_CommonLinePrg[4];

                                    for (int u = 0; u < 4; u++)
                                    {
                                        // Each of the four NAC lines contributes its common line
                                        // to the array and saves its threshold at once. The
                                        // threshold save uses the same board and line indices and
                                        // the constant 2.
                                        obj[u] = RamGlobale.LanCluster[i].Nodo[l].NacsModule[a].NacPrg[u].CommonLinePrg;
                                        // salvo le 4 soglie corrispondenti a ogni nac
                                        SaveTHRESHOLD(ref RamGlobale.LanCluster[i].Nodo[l].NacsModule[a].NacPrg[u].Threshold, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, u, 2, miaConn);
                                    }
                                    // Boards of this kind have no loop, so 0 is passed where loop
                                    // devices pass z.
                                    SaveCOMMONLINES(obj, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, 0, 2, 0, miaConn);
                                }
                            }
                            //============================
                            AssegnaLabel(1, 24);
                            SaveRELEMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            // salvo le common line per le reles
                            a = 0;
                            for (; a < 16; a++)
                            {
                                // Relay boards copy their four RelePrg entries directly. No
                                // thresholds are saved for relays.
                                if (RamGlobale.LanCluster[i].Nodo[l].RelayModule[a].BoardCfg.BoardCfg_Flags.Enrolled == 1)  // alla prima posizione x board è memorizzato
                                {
                                    AnchiseGeneral.T_CommonLinePrg[] obj = new AnchiseGeneral.T_CommonLinePrg[4];

                                    for (int u = 0; u < 4; u++)
                                        obj[u] = RamGlobale.LanCluster[i].Nodo[l].RelayModule[a].RelePrg[u];

                                    SaveCOMMONLINES(obj, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, 0, 3, 0, miaConn);
                                }
                            }
                            //============================
                            AssegnaLabel(1, 34);
                            SavePSUMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            // salvo le common line per le psu
                            a = 0;
                            // Four PSU board slots, each saved with kind constant 5 for both
                            // thresholds and common lines.
                            for (; a < 4; a++)
                            {
                                if (RamGlobale.LanCluster[i].Nodo[l].PSUModule[a].BoardCfg.BoardCfg_Flags.Enrolled == 1)  // alla prima posizione x board è memorizzato
                                {
                                    AnchiseGeneral.T_CommonLinePrg[] obj = new AnchiseGeneral.T_CommonLinePrg[4];

                                    // Only three lines per PSU are read. The fourth array entry
                                    // keeps its default value when the array is passed on.
                                    for (int u = 0; u < 3; u++)
                                    {
                                        obj[u] = RamGlobale.LanCluster[i].Nodo[l].PSUModule[a].NacPrg[u].CommonLinePrg;
                                        SaveTHRESHOLD(ref RamGlobale.LanCluster[i].Nodo[l].PSUModule[a].NacPrg[u].Threshold, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, u, 5, miaConn);
                                    }
                                    SaveCOMMONLINES(obj, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, 0, 5, 0, miaConn);
                                }
                            }
                            //============================
                            AssegnaLabel(1, 35);
                            Save16IOMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            //
                            a = 0;
                            // Four 16-line I/O board slots. All 16 LinePrg entries of an enrolled
                            // board are copied and saved with kind constant 4.
                            for (; a < 4; a++)
                            {
                                if (RamGlobale.LanCluster[i].Nodo[l].IOModule16[a].BoardCfg.BoardCfg_Flags.Enrolled == 1)  // alla prima posizione x board è memorizzato
                                {
                                    AnchiseGeneral.T_CommonLinePrg[] obj = new AnchiseGeneral.T_CommonLinePrg[16];

                                    for (int u = 0; u < 16; u++)
                                        obj[u] = RamGlobale.LanCluster[i].Nodo[l].IOModule16[a].LinePrg[u];

                                    SaveCOMMONLINES(obj, RamGlobale.Soluzione.ID_SOLUZIONE, i, l, a, 0, 4, 0, miaConn);
                                }
                            }
                            // interfaccia grafica
                            AssegnaLabel(1, 36);
                            // The trailing 0 selects the node's own repeater index. Indices 1 to
                            // 14 are handled by the repeater loop further down with the same
                            // routines.
                            SaveCUSTOMBUTTON(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1; AssegnaLabel(1, 37);
                            SaveCUSTOMBITMAP(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1; AssegnaLabel(1, 38);
                            SaveCUSTOMLABEL(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1; AssegnaLabel(1, 51);
                            SaveIMGPANEL(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1; AssegnaLabel(1, 52);
                            SaveMAPROW(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveFIRMAROM(ref RamGlobale, i, l, miaConn, 0);
                            pb.Value += 1;
                            //
                            // repeater altri ( da 1 a 14 )
                            //
                            int t = 1;
                            // Repeaters 1 to 14 are saved only when bit 0 of their enrolled flag
                            // is set. These calls do not advance the progress bar, so the per-node
                            // count of 47 does not depend on how many repeaters exist.
                            for (; t < 15; t++)
                            {
                                if (AnchiseFunction.IsBitSet(RamGlobale.LanCluster[i].Nodo[l].Repeater[t].Flag.Enrolled, 0))
                                {
                                    SaveCUSTOMBUTTON(ref RamGlobale, i, l, miaConn, t);
                                    SaveCUSTOMBITMAP(ref RamGlobale, i, l, miaConn, t);
                                    SaveCUSTOMLABEL(ref RamGlobale, i, l, miaConn, t);
                                    SaveIMGPANEL(ref RamGlobale, i, l, miaConn, t);

                                    SaveAction(ref RamGlobale, i, l, miaConn, t);
                                    SaveCode(ref RamGlobale, i, l, miaConn, t);
                                    SaveFIRMAROM(ref RamGlobale, i, l, miaConn, t);

                                    // These two routines are called only for repeaters 1 to 14.
                                    // The node itself uses the non-repeater filter and panel saves
                                    // elsewhere in this method.
                                    SaveFILTERACCEPTEVENTRepeater(ref RamGlobale, i, l, miaConn, t);
                                    SavePANELPRGRepeater(ref RamGlobale, i, l, miaConn, t);
                                }
                            }
                            //
                            AssegnaLabel(1, 42);
                            // The equation headers are saved once per node. The items of each of
                            // the 64 equations follow only when their first item passes the check
                            // below.
                            SaveEQUATION(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            int o = 0;
                            for (; o < 64; o++)
                            {
                                // Both conditions must hold. An equation whose first item has
                                // itype 255 or ivalue 65535 gets no item rows.
                                if (RamGlobale.LanCluster[i].Nodo[l].Equation[o].EquationItem[0].itype != 255 && RamGlobale.LanCluster[i].Nodo[l].Equation[o].EquationItem[0].ivalue != 65535)
                                {
                                    SaveEQUATIONITEM(ref RamGlobale, i, l, o, miaConn);
                                }
                            }
                            //fine equazioni
                            AssegnaLabel(1, 31);
                            SaveLEDMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            o = 0;
                            for (; o < 7; o++)
                            {
                                // Seven LED-module slots. Each enrolled board also saves its
                                // serial printer event filter, keyed by board index o.
                                if (RamGlobale.LanCluster[i].Nodo[l].LedModule[o].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                                {
                                    SaveLED(ref RamGlobale, i, l, o, miaConn);
                                    // filtro sulla stampante seriale
                                    SavePRINTERFILTERACCEPTEVENT(ref RamGlobale, i, l, miaConn, o);
                                }
                            }
                            // filtro di eventi su periferiche più nodo.
                            SaveFILTERACCEPTEVENT(ref RamGlobale, i, l, miaConn);
                            // The dialer, SMS, voice-message and remote-call saves each advance
                            // the bar once, keeping the total at 47 per node.
                            pb.Value += 1; AssegnaLabel(1, 30);
                            SaveDIALER(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveDialerSms(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveDialerVoiceMsg(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveCMDSMS(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 49);
                            SaveREMOTECALLACTION(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveREMOTENUMTEL(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 49);

                            SaveTELECAMEREONVIF(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            // SaveLAN and SaveBACNET share the single increment after
                            // SaveEVACZONE. Adding an increment here would require raising the 47
                            // used to size the bar.
                            SaveLAN(ref RamGlobale, i, l, miaConn);
                            SaveBACNET(ref RamGlobale, i, l, miaConn);
                            SaveEVACZONE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveREMOTELANACTION(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;
                            SaveADDRESSBOOK(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1; AssegnaLabel(1, 32);
                            SaveEXTINGUISHMODULE(ref RamGlobale, i, l, miaConn);
                            pb.Value += 1;

                            o = 0;
                            // Twenty-four extinguishing-board slots. For each enrolled board, the
                            // zone, point and point-to-zone links and the inputs and outputs are
                            // saved in that order.
                            for (; o < 24; o++)
                            {

                                if (RamGlobale.LanCluster[i].Nodo[l].Extinguish[o].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                                {
                                    SaveZONETOEXT(ref RamGlobale, i, l, o, miaConn);
                                    SavePOINTTOEXT(ref RamGlobale, i, l, o, miaConn);
                                    SavePOINTTOZONEEXT(ref RamGlobale, i, l, o, miaConn);
                                    SaveEXTIN(ref RamGlobale, i, l, o, miaConn);
                                    SaveEXTOUT(ref RamGlobale, i, l, o, miaConn);
                                }
                            }

                            // TABELLE FILESYSTEM

                            AssegnaLabel(1 , 52);
                            // The snapshot information is the node's last table and makes the 47th
                            // bar increment.
                            SaveSNAPSHOTINFO(ref RamGlobale, i , l , miaConn);
                            pb.Value += 1;
                        }
                    }
                }

                // The connection is closed only on the path where it was opened.
                miaConn.Close();
                GC.Collect();
            }
        } // salvoprogeamzione

        /// <summary>
        /// Reads the stored blob for one project, file ID and file-system ID into fileBin. It
        /// returns true whenever the query runs, even if no row matches. In that case fileBin keeps
        /// whatever the caller passed in.
        /// </summary>
        public static bool LoadFILEBIN(int ID_PROGETTO, int ID, OleDbConnection miaConn, ref byte[] fileBin, int FILESYSTEM_Id)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                query = "";
                // All three keys are numbers concatenated into the SQL text, so the filter matches
                // exactly one (project, file, file system) combination.
                query = "SELECT * FROM TBL_FILEBIN  WHERE ID_PROGETTO=" + ID_PROGETTO + " AND  ID=" + ID + " AND  [FILESYSTEM_Id]=" + FILESYSTEM_Id;

                myCommand = new OleDbCommand(query, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);

                if (myDataSet.Tables[0].Rows.Count == 0)
                    ret = false;
                else
                {
                    // A DBNull column leaves fileBin unchanged instead of assigning null.
                    if (!Convert.IsDBNull(myDataSet.Tables[0].Rows[0]["FILEBIN"]))
                        fileBin = (byte[])myDataSet.Tables[0].Rows[0]["FILEBIN"];

                    // SaveFILEBIN writes a single 0x00 byte for a null or empty array. This check
                    // turns any one-byte blob back into null. For example, saving null stores
                    // 0x00, and loading it yields null.
                    if (fileBin.Length == 1)
                        fileBin = null;
                    
                }

                myCommand = null;
                myDataAdapter = null;

                myCommand = null;
                myDataSet = null;
                return true;

            }
            catch (Exception ex)
            {
                // Any database or conversion error is shown to the user, and false is returned
                // instead of throwing.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Replaces the blob for one project, file ID and file-system ID. Any matching row is
        /// deleted, then a single new row is inserted, so the key never ends up with two rows.
        /// </summary>
        public static bool SaveFILEBIN(int ID_PROGETTO, int ID, OleDbConnection miaConn, byte [] fileBin , int FILESYSTEM_Id)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                query = "";
                query = "SELECT * FROM TBL_FILEBIN  WHERE ID_PROGETTO=" + ID_PROGETTO + " AND  ID=" + ID + " AND  [FILESYSTEM_Id]=" + FILESYSTEM_Id;

                myCommand = new OleDbCommand(query, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);
                
                // The row count only decides whether the DELETE is needed. The INSERT below runs
                // in both cases.
                if (myDataSet.Tables[0].Rows.Count == 0)
                    ret = false;
                else
                    ret = true;
                
                myCommand = null;
                myDataAdapter = null;

                if (ret == true)
                {
                     query = "";
                     // Deletes every row with this key, not just the first one found.
                     query = "DELETE * FROM TBL_FILEBIN  WHERE ID_PROGETTO=" + ID_PROGETTO + " AND  ID=" + ID +  " AND  [FILESYSTEM_Id]=" + FILESYSTEM_Id; 
                    
                     myCommand = new OleDbCommand(query, miaConn);
                     myCommand.ExecuteNonQuery();
                }

                //

                myCommand = new OleDbCommand();
                myCommand.Connection = miaConn;

                query = "";

                // The blob is written as an inline hexadecimal literal instead of a command
                // parameter, so the SQL text grows by two characters per byte.
                query += "INSERT INTO [TBL_FILEBIN] ([ID_PROGETTO], [ID], [FILEBIN],[FILESYSTEM_Id]) values (";

                query += ID_PROGETTO + ",";
                query += ID + ",";

                // BitConverter gives dash-separated pairs, and removing the dashes makes a
                // continuous literal. For example, bytes 0A FF become "0A-FF" and then 0x0AFF. A
                // null or empty array becomes 0x00.
                if (fileBin != null)
                {
                    if (fileBin.Length > 0)
                    {
                        query += "0x" + BitConverter.ToString(fileBin).Replace("-", "");
                    }
                    else
                        query += "0x00";
                }
                else
                    query += "0x00";

                // The file-system ID goes last, matching the column order named in the INSERT.
                query += "," + FILESYSTEM_Id;

                query += ")";

                myCommand.CommandText = query;
                myCommand.ExecuteNonQuery();

                myCommand = null;
                myDataSet = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Replaces every FILE_BIN row of one project and file system with the rows of the FILE_BIN
        /// table in ds. This overload uses the FILE_BIN table and its FILE_ID and FS_ID columns,
        /// not TBL_FILEBIN.
        /// </summary>
        public static bool SaveFILEBIN(int ID_PROGETTO, OleDbConnection miaConn, DataSet ds , int FILESYSTEM_Id)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                query = "";
                // The existing rows are checked by project and file system only, so the DELETE
                // below clears all files of that file system at once.
                query = "SELECT * FROM FILE_BIN  WHERE ID_PROGETTO=" + ID_PROGETTO  + " AND  [FS_ID]=" + FILESYSTEM_Id;

                myCommand = new OleDbCommand(query, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);

                if (myDataSet.Tables[0].Rows.Count == 0)
                    ret = false;
                else
                    ret = true;

                myCommand = null;
                myDataAdapter = null;

                if (ret == true)
                {
                    query = "";
                    query = "DELETE * FROM FILE_BIN  WHERE ID_PROGETTO=" + ID_PROGETTO + " AND  [FS_ID]=" + FILESYSTEM_Id;

                    myCommand = new OleDbCommand(query, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                //

                myCommand = new OleDbCommand();
                myCommand.Connection = miaConn;

                // ds must contain a table named FILE_BIN, and each of its rows needs FILE_ID and
                // FILE_BIN columns. Each row becomes one INSERT on the same command object.
                for (int i=0; i< ds.Tables["FILE_BIN"].Rows.Count; i++ )
                {

                    query = "";
                    query += "INSERT INTO [FILE_BIN] ([ID_PROGETTO], [FILE_ID], [FILE_BIN],[FS_ID]) values (";

                    query += ID_PROGETTO + ",";
                    // FILE_ID is concatenated through its string form, so it must be a value that
                    // reads as a valid SQL literal.
                    query += ds.Tables["FILE_BIN"].Rows[i]["FILE_ID"] + ",";

                    // A DBNull cell is not a null reference and passes this test. The as cast
                    // below then yields null, and the row is written as 0x00.
                    if (ds.Tables["FILE_BIN"].Rows[i]["FILE_BIN"] != null)
                    {
                        byte[] fileBin;

                        // Any non-byte-array value also becomes null through the as cast and is
                        // stored as 0x00.
                        fileBin = ds.Tables["FILE_BIN"].Rows[i]["FILE_BIN"] as byte[];

                        if (fileBin != null && fileBin.Length > 0)
                        {
                            query += "0x" + BitConverter.ToString(fileBin).Replace("-", "");
                        }
                        else
                            query += "0x00";
                    }
                    else
                        query += "0x00";

                    // The FS_ID written comes from the argument, not from ds, so every inserted
                    // row belongs to FILESYSTEM_Id.
                    query += "," + FILESYSTEM_Id;

                    query += ")";

                    myCommand.CommandText = query;
                    myCommand.ExecuteNonQuery();
                }

                myCommand = null;
                myDataSet = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Copies the rows of dt into table Tabella for one project and file system. It deletes the
        /// old rows first, then inserts new ones through a DataAdapter and an OleDbCommandBuilder,
        /// so the table's schema decides the column types.
        /// </summary>
        public static bool SaveSIRENA_FS(int ID_PROGETTO, string Tabella, OleDbConnection miaConn, DataTable dt, int FILESYSTEM_Id)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                // The delete runs only for positive project IDs. With 0 or a negative ID, existing
                // rows stay and new ones are added beside them.
                if (ID_PROGETTO > 0)
                {
                    // prima svuoto prima di inserire
                    query = "";
                    query = "DELETE * FROM " + Tabella + " WHERE ID_PROGETTO=" + ID_PROGETTO+ " AND  [FS_ID]=" + FILESYSTEM_Id; ;
                    myCommand = new OleDbCommand(query, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                myCommand = new OleDbCommand();
                myCommand.Connection = miaConn;

                query = "";
                // After the delete, this SELECT normally returns no rows. It serves to load
                // Tabella's schema and gives the command builder the statement it derives the
                // INSERT from.
                query = "SELECT * FROM " + Tabella + " WHERE ID_PROGETTO=" + ID_PROGETTO+ " AND  [FS_ID]=" + FILESYSTEM_Id;
                myCommand = new OleDbCommand(query, miaConn);

                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);
                // The second Fill creates a DataTable named after Tabella, which NewRow and Update
                // below use. The first Fill stores the same rows under the adapter's default table
                // name.
                myDataAdapter.Fill(myDataSet, Tabella);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    try
                    {
                        DataRow row;
                        row = myDataSet.Tables[Tabella].NewRow();
                        row["ID_PROGETTO"] = ID_PROGETTO;

                        // Values are copied by position starting at column 1, so column 0 of each
                        // source row is skipped. dt must list its columns in the same order as
                        // Tabella.
                        for (int x = 1; x < dt.Rows[i].ItemArray.Length; x++)
                        {
                            // A value that does not fit its target column is dropped, and the
                            // remaining columns are still copied.
                            try
                            {
                                row[x] = dt.Rows[i][x];
                            }
                            catch (System.Exception ex)
                            {
                                // alcune tabelle sono cresciute di campo, ma sono ID , il database è uguale a prima
                            }
                        }

                        // FS_ID is set after the copy loop, so a value copied from dt into that
                        // column is overwritten by the argument.
                        row["FS_ID"] = FILESYSTEM_Id;

                        myDataSet.Tables[Tabella].Rows.Add(row);

                    }
                    catch (System.Exception ex)
                    {
                        // A row that cannot be built or added is skipped silently, and the next
                        // source row is processed.
                        ;
                    }
                }

                myDataAdapter = new OleDbDataAdapter(myCommand);
                OleDbCommandBuilder builder = new OleDbCommandBuilder(myDataAdapter);
                // Update sends only rows in the Added state, so rows loaded by the SELECT are left
                // unchanged. Each new row becomes one INSERT generated by the builder.
                myDataAdapter.Update(myDataSet, Tabella);

                myCommand = null;
                myDataAdapter = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the rows of Tabella whose ID_FS equals the ID passed as ID_PROGETTO. It returns
        /// true without doing anything when the ID is 0 or negative.
        /// </summary>
        public static bool EliminaHUSH_FS(int ID_PROGETTO, string Tabella, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {

                if (ID_PROGETTO > 0)
                {
                    // prima svuoto prima di inserire
                    query = "";
                    // The filter column here is ID_FS, unlike EliminaSIRENA_FS, which filters on
                    // ID_PROGETTO.
                    query = "DELETE * FROM " + Tabella + " WHERE ID_FS=" + ID_PROGETTO;
                    myCommand = new OleDbCommand(query, miaConn);
                    myCommand.ExecuteNonQuery();
                }


                myCommand = null;
                myDataAdapter = null;
                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes all rows of Tabella for one project across every file system, since no FS_ID
        /// filter is applied. A non-positive ID deletes nothing and still returns true.
        /// </summary>
        public static bool EliminaSIRENA_FS(int ID_PROGETTO, string Tabella, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                 if (ID_PROGETTO > 0)
                {
                    // prima svuoto prima di inserire
                    query = "";
                    query = "DELETE * FROM " + Tabella + " WHERE ID_PROGETTO=" + ID_PROGETTO;
                    myCommand = new OleDbCommand(query, miaConn);
                    myCommand.ExecuteNonQuery();
                }


                myCommand = null;
                myDataAdapter = null;
                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Deletes the project's sounder and voice-unit (HUSH) file-system rows, table by table:
        /// deleting a project (FormProgetto) and exporting one (AccessUtility) both do this.
        /// </summary>
        public static void EliminaFileSystemProgetto(int id, OleDbConnection miaConn)
        {
            //SIRENA
            Database.EliminaSIRENA_FS(id, "FILESYSTEM", miaConn);
            // Return values are ignored, so a failure on one table shows its message and the
            // following tables are still processed.
            Database.EliminaSIRENA_FS(id, "FILE", miaConn);
            Database.EliminaSIRENA_FS(id, "FILE_BIN", miaConn);
            Database.EliminaSIRENA_FS(id, "SEQUENCE_SLOT", miaConn);
            Database.EliminaSIRENA_FS(id, "TONE_SLOT", miaConn);

            //HUSH
            Database.EliminaHUSH_FS(id, "FILE_HS", miaConn);
            // These tables are cleared by their ID_FS column through EliminaHUSH_FS, with the
            // project ID as the value.
            Database.EliminaHUSH_FS(id, "FILESYSTEM_HS", miaConn);
            Database.EliminaHUSH_FS(id, "LANGUAGE_HS", miaConn);
            Database.EliminaHUSH_FS(id, "RESOURCE_HS", miaConn);
            Database.EliminaHUSH_FS(id, "SEQ_SLOT_HS", miaConn);
            Database.EliminaHUSH_FS(id, "SEQUENCE_HS", miaConn);
        }

        /// <summary>
        /// Loads the rows of Tabella for one project into a new DataSet. It returns null after
        /// showing the error if the query fails.
        /// </summary>
        public static DataSet LoadSIRENA_FS(int ID_PROGETTO, string Tabella, OleDbConnection miaConn, int FILESYSTEM_Id)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();

            try
            {
                string query;
                query = "";
                query = "SELECT * FROM " + Tabella + " WHERE ID_PROGETTO=" + ID_PROGETTO;

                // A negative FILESYSTEM_Id drops the FS_ID filter, so rows from every file system
                // of the project are returned.
                if (FILESYSTEM_Id >= 0)
                    query += " AND  [FS_ID]=" + FILESYSTEM_Id;

                myCommand = new OleDbCommand(query, miaConn);

                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);

                myCommand = null;
                myDataAdapter = null;

                myCommand = null;
                return myDataSet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }


        /// <summary>
        /// Loads the rows of Tabella whose ID_FS equals FILESYSTEM_Id. The query is built only from
        /// Tabella and FILESYSTEM_Id, so ID_PROGETTO and TYPE do not change the result.
        /// </summary>
        public static DataSet LoadSIRENA_FS_HUSH(int ID_PROGETTO, string Tabella, OleDbConnection miaConn, int FILESYSTEM_Id, int TYPE)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();

            try
            {
                string query;
                query = "";
                query = "SELECT * FROM " + Tabella + " WHERE [ID_FS]=" + FILESYSTEM_Id;

                myCommand = new OleDbCommand(query, miaConn);

                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);

                myCommand = null;
                myDataAdapter = null;

                myCommand = null;
                return myDataSet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }


        #endregion // FINE METODI

        /// <summary>
        /// Returns all project rows of the given type in a DataSet, or null after showing the
        /// error. An unknown type gives an empty table, not null.
        /// </summary>
        public static DataSet CaricaProgetti(OleDbConnection miaConn, int ID_TIPO_progetto)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                query = "";
                query += "SELECT * FROM TBL_PROGETTI WHERE ID_TIPO=" + ID_TIPO_progetto;

                myCommand = new OleDbCommand(query, miaConn);
                myDataAdapter = new OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(myDataSet);
                myCommand = null;
                myDataAdapter = null;

                return myDataSet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Deletes the project row, then its COMMONLINE and DEVICE rows. Each DELETE runs on its
        /// own, so if a later one fails, the earlier deletions remain and false is returned.
        /// </summary>
        public static bool ElminaProgetto(int ID_PROGETTO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            DataSet myDataSet = new DataSet();
            string query;
            bool ret = false;

            try
            {
                query = "";
                query = "DELETE * FROM TBL_PROGETTI  WHERE ID_PROGETTO=" + ID_PROGETTO;

                myCommand = new OleDbCommand(query, miaConn);
                myCommand.ExecuteNonQuery();

                //

                query = "";
                // Common lines are keyed by ID_SOLUZIONE. The project ID is used here because
                // SaveProgrammazione writes them with the solution ID.
                query = "DELETE * FROM COMMONLINE  WHERE ID_SOLUZIONE=" + ID_PROGETTO;

                myCommand = new OleDbCommand(query, miaConn);
                myCommand.ExecuteNonQuery();
                //

                query = "";
                // Device rows use the same ID_SOLUZIONE key as the common lines. Other per-node
                // tables are not cleared by this method.
                query = "DELETE * FROM DEVICE  WHERE ID_SOLUZIONE=" + ID_PROGETTO;

                myCommand = new OleDbCommand(query, miaConn);
                myCommand.ExecuteNonQuery();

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
