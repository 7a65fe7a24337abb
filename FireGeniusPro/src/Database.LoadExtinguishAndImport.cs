/*
 * Loads the saved programming of one solution from an OLE DB database into the in-memory
 * RamGlobale structure. ImportProgrammazione opens the database, rebuilds RamGlobale, picks the
 * solution from the SOLUZIONI table, and walks 20 clusters by 48 nodes. For every node that ends
 * up flagged present, it calls one loader per table and advances a progress bar kept in a static
 * field. LoadEXTINGUISHMODULE is one of those per-node loaders and chains five more loaders for
 * each module row it finds. LoadSIAIPCODE and LoadTimesZones fill flat lookup arrays from whole
 * tables in row order. The three loaders here share one pattern: build a query, fill a DataSet,
 * copy columns with Convert, and on any exception show a message box and return false.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;


namespace FireGeniusPro
{
    partial class Database
    {

        /// <summary>
        /// Copies every EXTINGUISHMODULE row of one solution, cluster and node into that node's
        /// Extinguish array, using the row's ID_EXTINGUISHMODULE as the array index, so stored IDs
        /// must lie within the array's bounds. Returns true when the query and every copy succeed,
        /// including when no row matches. Any exception returns false after a message box: a
        /// missing column, a null numeric field, a value too large for its target type or an
        /// out-of-range ID. Rows copied before the failure stay in place.
        /// </summary>
        public static Boolean LoadEXTINGUISHMODULE(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, Int32 ID_SOLUZIONE, Int32 ID_CLUSTER, Int32 ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaAdapt;
            DataSet miaDataset = new DataSet();

            try
            {
                String sStringSQL = "";
                // The three IDs are Int32 values appended as text, e.g. solution 7, cluster 0,
                // node 3 gives WHERE ID_SOLUZIONE=7 AND ID_CLUSTER=0 AND ID_NODO=3.
                sStringSQL = sStringSQL + "SELECT * FROM EXTINGUISHMODULE " +
                            " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                miaComm = new OleDbCommand(sStringSQL, miaConn);
                miaAdapt = new OleDbDataAdapter(miaComm);
                // Fill puts the result into a new table at index 0, which is why Tables[0] is read
                // below; it opens and closes the connection itself only if it was closed, so an
                // already open miaConn stays open.
                miaAdapt.Fill(miaDataset);

                if (miaDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow miaRiga in miaDataset.Tables[0].Rows)
                    {
                        // The module's own ID picks the slot, so rows are placed by ID and not by
                        // their order; two rows with the same ID would write the same slot, the
                        // later one winning.
                        int IDIMPIANTO = Convert.ToInt32(miaRiga["ID_EXTINGUISHMODULE"]);
                        // Each field goes through the Convert call matching its target type, so
                        // SLOT, POSITION and ENROLLED must fit a Byte: a stored 300 in SLOT throws
                        // OverflowException and the load ends with false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].BoardCfg.SerialNumber = Convert.ToUInt32(miaRiga["SERIALNUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].BoardCfg.SLot = Convert.ToByte(miaRiga["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].BoardCfg.Position = Convert.ToByte(miaRiga["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(miaRiga["ENROLLED"]);
                        // Convert.ToString turns a null LABEL into an empty string instead of
                        // throwing, unlike the numeric conversions around it.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].Label = Convert.ToString(miaRiga["LABEL"]);

                        // The seven group fields are read as UInt16 (0 to 65535), while the
                        // matching level fields below are read as Byte (0 to 255).
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByExt = Convert.ToUInt16(miaRiga["GROUPBYEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByPreExt = Convert.ToUInt16(miaRiga["GROUPPREEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByAutoExt = Convert.ToUInt16(miaRiga["GROUPAUTOEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByManualExt = Convert.ToUInt16(miaRiga["GROUPMANUALEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByManualStop = Convert.ToUInt16(miaRiga["GROUPMANUALSTOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByExternalStop = Convert.ToUInt16(miaRiga["GROUPEXTERNALSTOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupByFault = Convert.ToUInt16(miaRiga["GROUPBYFAULT"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByExt = Convert.ToByte(miaRiga["LEVELBYEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByPreExt = Convert.ToByte(miaRiga["LEVELBYPREEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByAutoExt = Convert.ToByte(miaRiga["LEVELBYAUTOEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByManualExt = Convert.ToByte(miaRiga["LEVELBYMANUALEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByManualStop = Convert.ToByte(miaRiga["LEVELBYMANUALSTOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByExternalStop = Convert.ToByte(miaRiga["LEVELBYEXTERNALSTOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.LevelByFault = Convert.ToByte(miaRiga["LEVELBYFAULT"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.GroupToExt = Convert.ToUInt16(miaRiga["GROUPTOEXT"]);

                        // Field and column names don't always pair one to one: ActionOnAutoExt
                        // comes from ACTIONAUTOEXT, as GroupByPreExt came from GROUPPREEXT above,
                        // so check the actual column name when adding or renaming one.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.ActionOnExt = Convert.ToUInt16(miaRiga["ACTIONONEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.ActionOnPreExt = Convert.ToUInt16(miaRiga["ACTIONONPREEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.ActionOnAutoExt = Convert.ToUInt16(miaRiga["ACTIONAUTOEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].PanelOnly.ActionOnManualExt = Convert.ToUInt16(miaRiga["ACTIONONMANUALEXT"]);
                       
                       
                        // The five dependent tables for this module are loaded while miaRiga is
                        // still the current row, each keyed by the same solution, cluster and node
                        // plus the module ID; their return values aren't read here.
                        LoadZONETOEXT(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDIMPIANTO, miaConn);
                        LoadPOINTTOEXT(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDIMPIANTO, miaConn);
                        LoadEXTOUT(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDIMPIANTO, miaConn);
                        LoadEXTIN(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDIMPIANTO, miaConn);
                        LoadPOINTTOZONEEXT(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDIMPIANTO, miaConn);

                        // The five timing fields are copied as stored UInt16 numbers; this code
                        // applies no unit or range check.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.AutoPreExtinguishTime = Convert.ToUInt16(miaRiga["AUTOPREEXTINGUISHTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.ManualPreExtinguishTime = Convert.ToUInt16(miaRiga["MANUALPREEXTINGUISHTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.ValveTime = Convert.ToUInt16(miaRiga["VALVETIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.AfterExtWaitTime = Convert.ToUInt16(miaRiga["AFTEREXTWAITTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.AfterCheckWaitTime = Convert.ToUInt16(miaRiga["AFTERCHECKWAITTIME"]);

                        // The three option flags are copied as Byte values, with no check that
                        // they are 0 or 1.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.Flag.PressostateAsFlowswitch = Convert.ToByte(miaRiga["PRESSOSTATEASFLOWSWITCH"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.Flag.UseConfirm = Convert.ToByte(miaRiga["USECONFIRM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.Flag.LocalStopMode = Convert.ToByte(miaRiga["LOCALSTOPMODE"]);
                        // Four output patterns come from numbered columns: slot i takes
                        // NACPATTERN(i+1) and LENGTH(i+1), so OutPattern[0] reads NACPATTERN1 and
                        // LENGTH1 and OutPattern[3] reads NACPATTERN4 and LENGTH4. All eight
                        // columns must exist, or the row indexer throws and the load returns
                        // false.
                        for (int i = 0; i < 4; i++)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.OutPattern[i].NacPattern = Convert.ToUInt16(miaRiga["NACPATTERN" + Convert.ToString(i + 1)]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[IDIMPIANTO].ModuleOnly.OutPattern[i].Length = Convert.ToByte(miaRiga["LENGTH" + Convert.ToString(i + 1)]);
                        }
                    }
                }
                miaComm = null;
                miaAdapt = null;
                miaComm = null;
                miaDataset = null;
                // miaConn is left as it was; in ImportProgrammazione the same connection serves
                // every loader and is closed once at the end.
                return true;
            }
            catch (Exception Errore)
            {
                // The error is shown in a modal box and not rethrown, so a caller learns of it
                // only through the false result.
                MessageBox.Show(Errore.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills SIAIP from PROTOCOLLO_SIAIP in IDRIGA order, one element per row starting at index
        /// 0, taking CODICE, DESCRIZIONE1 and INFO1. The query has no filter, so every row is read
        /// whatever solution is being loaded. The array must already hold at least as many elements
        /// as the table has rows. With 120 rows and 100 elements, rows 0 to 99 are copied, the next
        /// one throws, and false is returned after the message box. Elements past the row count
        /// keep what they held.
        /// </summary>
        public static Boolean LoadSIAIPCODE(ref DrasaliaGeneral.T_SIAIP_CODE[] SIAIP, Int32 ID_SOLUZIONE, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaAdapt;
            DataSet miaDataset = new DataSet();

            try
            {
                String sStringSQL = "";
                sStringSQL = sStringSQL + "SELECT * FROM PROTOCOLLO_SIAIP " +
                            " ORDER BY IDRIGA";

                miaComm = new OleDbCommand(sStringSQL, miaConn);
                miaAdapt = new OleDbDataAdapter(miaComm);
                miaAdapt.Fill(miaDataset);
                // i counts copied rows and is the write position, so array order follows IDRIGA
                // order and not the IDRIGA values themselves: IDRIGA 5, 9, 12 land in elements 0,
                // 1, 2.
                int i = 0;
                if (miaDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow miaRiga in miaDataset.Tables[0].Rows)
                    {
                        SIAIP[i].CODE = Convert.ToString(miaRiga["CODICE"]);
                        SIAIP[i].LABEL = Convert.ToString(miaRiga["DESCRIZIONE1"]);
                        SIAIP[i].INFO = Convert.ToString(miaRiga["INFO1"]);
                        i++;
                    }
                }
                miaComm = null;
                miaAdapt = null;
                miaComm = null;
                miaDataset = null;
                return true;
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills TimesZones from the whole TIMES_ZONES table, sorted by ID_TIMES_ZONES, writing
        /// from element 0 upward. The stored ID is copied into each element but is not used as the
        /// index, so IDs 1, 2, 5 end up in elements 0, 1, 2. The array must be at least as long as
        /// the table. An extra row or a null ID throws, and false is returned with earlier rows
        /// already written.
        /// </summary>
        public static Boolean LoadTimesZones(ref DrasaliaGeneral.T_TIMES_ZONES[] TimesZones, Int32 ID_SOLUZIONE, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaAdapt;
            DataSet miaDataset = new DataSet();

            try
            {
                String sStringSQL = "";
                sStringSQL = sStringSQL + "SELECT * FROM TIMES_ZONES " +
                            " ORDER BY ID_TIMES_ZONES";

                miaComm = new OleDbCommand(sStringSQL, miaConn);
                miaAdapt = new OleDbDataAdapter(miaComm);
                miaAdapt.Fill(miaDataset);
                int i = 0;
                if (miaDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow miaRiga in miaDataset.Tables[0].Rows)
                    {
                        TimesZones[i].ID_TIMES_ZONES = Convert.ToInt32(miaRiga["ID_TIMES_ZONES"]);
                        TimesZones[i].LOCATION = Convert.ToString(miaRiga["LOCATION"]);
                        TimesZones[i].TZ_STRING = Convert.ToString(miaRiga["TZ_STRING"]);
                        i++;
                    }
                }
                miaComm = null;
                miaAdapt = null;
                miaComm = null;
                miaDataset = null;
                return true;
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces RamGlobale with a fresh structure and reloads a whole solution from the
        /// database at PathDataDB, node by node, advancing the given progress bar. Loader results
        /// aren't checked: the shown loaders report a failure in a message box and the import
        /// simply continues. Exceptions from the unguarded steps here propagate to the caller.
        /// </summary>
        public static void ImportProgrammazione(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, Int32 ID_SOLUZIONE, ref ProgressBar _pb, ref Label _lblRW, globaldatatype DatiGlobali, String PathDataDB)
        {
            OleDbConnection miaConn = new OleDbConnection();
            // Empty strings go in the first two arguments, then the path and true; only when this
            // returns true does anything else happen, otherwise RamGlobale and the static fields
            // are left untouched and no error is raised here.
            if (ApriChiudiConnessione(ref miaConn, "", "", PathDataDB, true) == true)
            {

                // UpdateDatabase runs on this connection before anything is read, so its effects
                // are in place for every loader below.
                UpdateDatabase("1.03", miaConn);

                // The bar, label and global data are kept in static fields instead of being passed
                // to each loader; the bar is advanced through pb in this method, and the fields
                // stay set after the import ends.
                pb = _pb;
                lblRW = _lblRW;
                _DatiGlobali = DatiGlobali;


                // Two steps for each of the 960 node slots, 38 more for a present node.
                pb.Maximum = 20 * 48 * 40;
                // The current user is saved before RamGlobale is rebuilt and put back right after;
                // it must be back before the node loop, because each present node copies Pin_Panel
                // from it.
                DrasaliaGeneral.T_User CurrentUser;
                CurrentUser = RamGlobale.CurrentUser;
                // A new Tag_RAM_Globale built from DatiGlobali replaces the caller's structure
                // through the ref parameter, so nothing of the previous RamGlobale carries over
                // except the restored user.
                RamGlobale = new DrasaliaGeneral.Tag_RAM_Globale(DatiGlobali);
                RamGlobale.CurrentUser = CurrentUser;
                LoadReportInt(ref RamGlobale, 1, miaConn);
                // The ID_SOLUZIONE argument is overwritten here: the solution loaded is one less
                // than what GetMaxID returns for ID_SOLUZIONE in SOLUZIONI (a return of 8 loads
                // solution 7), and that value keys every loader below.
                ID_SOLUZIONE = GetMaxID(miaConn, "SOLUZIONI", "ID_SOLUZIONE") - 1;
                LoadSoluzione(ref RamGlobale, ID_SOLUZIONE, miaConn);

                // All clusters 0 to 19 and nodes 0 to 47 are walked, 960 slots, whether or not the
                // database holds data for them; LoadCluster runs once per cluster before its
                // nodes.
                for (int ID_CLUSTER = 0; ID_CLUSTER < 20; ID_CLUSTER++)
                {

                    LoadCluster(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, miaConn);

                    for (int ID_NODO = 0; ID_NODO < 48; ID_NODO++)
                    {
                        // Every slot gets a new panel object with a 5-byte CustomerCodes and an
                        // 11-byte ActiveEvtPriority array before LoadPanelPrg runs, so absent
                        // nodes also end up with panel arrays of those sizes.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel = new DrasaliaGeneral.T_PanelPrg();
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.CustomerCodes = new byte[5];
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.ActiveEvtPriority = new byte[11];


                        AssegnaLabel(0, 18);
                        LoadPanelPrg(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                        // The bar reaches its Maximum of 38400 only if all 960 slots are present;
                        // with 10 present nodes it stops at 960 × 2 + 10 × 38 = 2300. Adding
                        // another step needs Maximum raised too, since setting Value above Maximum
                        // throws ArgumentOutOfRangeException.
                        pb.Value += 1;
                        LoadCANALE(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                        pb.Value += 1;


                        // Presence is tested only after LoadPanelPrg and LoadCANALE have run; a
                        // node that isn't present keeps just its panel object and what those two
                        // loaders wrote, and gets none of the loaders below.
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IsPresente)
                        {
                            // The node is initialised from DatiGlobali before any of its other
                            // tables are loaded, so the loaders below write into an initialised
                            // node.
                            DrasaliaGeneral.inizailizzaNodoForDB(ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO], DatiGlobali);
                            // Pin_Panel comes from the user restored above, not from the database.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Pin_Panel = RamGlobale.CurrentUser.Pin_Panel;
                            AssegnaLabel(0, 50);
                            LoadNetworkPrg(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            LoadMODBUSADD(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);

                            pb.Value += 1;
                            LoadClusterPrg(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            // LoadRepeater must run before the repeater loop further down, which
                            // reads each repeater's Enrolled flag to decide what to load.
                            LoadRepeater(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 47);
                            // The final 0 here, and in the other loaders taking one, contrasts
                            // with the repeater loop below, which calls the same loaders again
                            // with 1 to 14 in that position.
                            LoadAction(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                            pb.Value += 1;
                            AssegnaLabel(0, 53);
                            LoadZone(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);

                            pb.Value += 1;
                            AssegnaLabel(0, 40);
                            LoadGruppi(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 44);
                            LoadGroupMatrix1(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, 0, miaConn);
                            AssegnaLabel(0, 41);
                            LoadGROUPLIST(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadMYGROUPLIST(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            // One call per list item index, 0 to 999, 1000 calls per present node
                            // on the same connection; none of them moves the progress bar.
                            for (int i = 0; i < 1000; i++)
                                LoadMYGROUPLIST_ITEM(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, i, 0, miaConn);
                            AssegnaLabel(0, 25);
                            LoadTimer(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 45);
                            LoadPeriodicAction(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 48);
                            LoadTrigger(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadLoggerElements(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 46);
                            LoadCode(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                            pb.Value += 1;
                            AssegnaLabel(0, 28);
                            LoadHornet(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 20);
                            LoadCANSTATUS(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadModules(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 23);
                            LoadFestive(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 19);
                            LoadLoopModule(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 21);
                            LoadNacModule(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 35);
                            Load16IOModule(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 34);
                            LoadPsuModule(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 24);
                            LoadReleModule(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 36);
                            LoadCustomButton(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                            pb.Value += 1;
                            AssegnaLabel(0, 37);
                            LoadCustomBitmap(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                            pb.Value += 1;
                            AssegnaLabel(0, 38);
                            LoadCustomLabel(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);

                            pb.Value += 1;
                            AssegnaLabel(0, 51);
                            LoadIMGPANEL(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                            pb.Value += 1;
                            LoadFIRMAROM(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, 0);
                            pb.Value += 1;
                            AssegnaLabel(0, 52);
                            LoadMAPROW(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;

                            // Only repeater slots 1 to 14 are checked. A repeater gets its loaders
                            // run only when IsBitSet finds bit 0 of its Enrolled value set, as
                            // loaded by LoadRepeater. It then gets the same set of loaders the
                            // panel used, with index i, plus 32 filter slots and
                            // LoadPanelPrgRepeater. This loop adds no progress steps.
                            for (int i = 1; i < 15; i++)
                            {
                                if (DrasaliaFunction.IsBitSet((RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[i].Flag.Enrolled), 0))
                                {
                                    LoadCustomButton(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                    LoadCustomBitmap(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                    LoadCustomLabel(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                    LoadIMGPANEL(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                    LoadAction(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                    LoadCode(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                    LoadFIRMAROM(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);

                                    // Repeater filters take 32 slots each, against the panel's 125
                                    // below, with the repeater index passed last.
                                    for (int Filter = 0; Filter < 32; Filter++)
                                        LoadFilterAcceptEventRepeater(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, Filter, miaConn, i);

                                    LoadPanelPrgRepeater(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn, i);
                                }
                            }
                            AssegnaLabel(0, 43);
                            // The panel's own filters, one mask slot (0 to 124) per call, after the repeater loop.
                            for (int i = 0; i < 125; i++)
                            {
                                LoadFilterAcceptEvent(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, i, miaConn);
                            }
                            AssegnaLabel(0, 31);
                            // LoadLEDMODULE runs once and is the only step in this block that
                            // moves the progress bar.
                            LoadLEDMODULE(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            // Seven entries, 0 to 6, are each loaded and then given 32 printer
                            // filter slots, with the entry index passed last to both loaders.
                            for (int i = 0; i < 7; i++)
                            {
                                LoadLED(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, i, miaConn);
                                for (int Filter = 0; Filter < 32; Filter++)
                                    LoadPRINTERFilterAcceptEvent(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, Filter, miaConn, i);
                            }

                            AssegnaLabel(0, 42);
                            LoadEquation(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 30);
                            LoadDialer(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadDialerSms(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadDialerVoiceMsg(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 49);
                            // The node ID fills two argument positions here, as it does for
                            // LoadLAN, LoadTELECAMEREONVIF, LoadADDRESSBOOK and LoadSNAPSHOTINFO.
                            LoadREMOTELANACTION(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadLAN(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_NODO, miaConn);
                            // LoadLAN, LoadBACNET and LoadEVACZONE share the single step that
                            // follows, so progress steps count groups of loaders, not single
                            // calls.
                            LoadBACNET(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            LoadEVACZONE(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadTELECAMEREONVIF(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_NODO, miaConn);
                            pb.Value += 1;
                            LoadADDRESSBOOK(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 32);
                            // The Boolean result is not read; on failure the message box is shown
                            // and the import moves on to the snapshot data.
                            LoadEXTINGUISHMODULE(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, miaConn);
                            pb.Value += 1;
                            AssegnaLabel(0, 52);
                            LoadSNAPSHOTINFO(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_NODO, miaConn);
                            pb.Value += 1;

                        }
                    }
                }
                // The connection opened at the start is closed once, after all 960 slots, since
                // every loader above shares it; GC.Collect then forces a full garbage collection.
                miaConn.Close();
                GC.Collect();
            }
        }
    }
}
