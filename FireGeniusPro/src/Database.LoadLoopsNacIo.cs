/*
 * Copies stored fire-panel configuration from an OLE DB database into the caller's in-memory tree,
 * RamGlobale, which is indexed cluster, node, module, loop and device. Each of the four static
 * methods builds a SELECT that filters on the IDs it receives and fills a DataSet from the
 * caller's open connection. It then writes every row into the array slot named by that row's own
 * ID column. LoadNacModule and Load16IOModule also call the line and threshold loaders once per
 * channel, for each module row. Any exception is shown in a message box and turns into a false
 * return; rows written before the failure stay in the tree.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Loads every device of one loop. Only the fields assigned below are overwritten, so any
        /// other device fields and devices with no row keep their previous values. RamGlobale is
        /// passed by ref, so the writes land in the caller's variable. An empty result writes
        /// nothing and still returns true. The cluster, node, loop-module and loop slots must
        /// already exist. A missing slot or an out-of-range index throws, and the catch turns that
        /// into false.
        /// </summary>
        public static bool  LoadDevice( ref  Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LOOPMODULE, int ID_LOOP, OleDbConnection miaConn)
        {
            OleDbCommand sqlcomm;
            OleDbDataAdapter OleDbA;

            DataSet datasetDevice = new DataSet();


            try
            {
                // The IDs are ints, so the concatenated text can only contain digits and an
                // optional minus sign. ID_SOLUZIONE only filters the query and is never used as an
                // index into RamGlobale.
                string selectSql = "";
                int IDX_DEVICE;

                // Because the query uses SELECT *, column names that are SQL keywords, such as
                // GROUP, never appear in the SQL text. They are only used as DataRow keys below.
                selectSql = selectSql + "SELECT * FROM DEVICE " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE.ToString() +
                    " AND ID_CLUSTER=" + ID_CLUSTER.ToString()+
                    " AND ID_NODO=" + ID_NODO.ToString() +
                    " AND ID_LOOPMODULE=" + ID_LOOPMODULE.ToString() +
                    " AND ID_LOOP=" + ID_LOOP.ToString();
            
                sqlcomm = new OleDbCommand(selectSql, miaConn);
                OleDbA = new OleDbDataAdapter(sqlcomm);
                // Fill puts the result in Tables[0]. Indexing that table below is valid even when
                // no row matches, because the table is still created.
                OleDbA.Fill(datasetDevice);
               
                if (datasetDevice.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drTabella in datasetDevice.Tables[0].Rows)
                    {
                        // The row's own ID_DEVICE is used directly as the array index, so a stored
                        // ID of 5 writes Device[5]. An ID outside the Device array's bounds throws
                        // IndexOutOfRangeException, which ends the whole load with false.
                        IDX_DEVICE =  Convert.ToInt32(drTabella["ID_DEVICE"]);
                        // Each column name read below must exist in the result set exactly as
                        // written. An unknown name makes the DataRow indexer throw
                        // ArgumentException. A DBNull value makes these Convert calls throw
                        // InvalidCastException.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].SerialNumber = Convert.ToUInt32(drTabella["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Father = Convert.ToByte(drTabella["FATHER"]);

                        // Two sensitivity sets are stored per device. Columns without a suffix go
                        // into MainSensitivity, and the columns ending in 2 go into
                        // SecondSensitivity.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].MainSensitivity.MainSensitivityByBit.SmokeSensitivity = Convert.ToByte(drTabella["SMOKESENSITIVITY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].MainSensitivity.MainSensitivityByBit.HeatSensitivity = Convert.ToByte(drTabella["HEATSENSITIVITY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].MainSensitivity.MainSensitivityByBit.Mode = Convert.ToByte(drTabella["MODE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].SecondSensitivity.SecondSensitivityByBit.SmokeSensitivity = Convert.ToByte(drTabella["SMOKESENSITIVITY2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].SecondSensitivity.SecondSensitivityByBit.HeatSensitivity = Convert.ToByte(drTabella["HEATSENSITIVITY2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].SecondSensitivity.SecondSensitivityByBit.Mode = Convert.ToByte(drTabella["MODE2"]);

                        // Convert.ToByte throws OverflowException for values outside 0 to 255. A
                        // value of 300 in TIMERIDX or GROUP would therefore abort the load.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].TimerIdx = Convert.ToByte(drTabella["TIMERIDX"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Group = Convert.ToByte(drTabella["GROUP"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.FollowGuarded = Convert.ToByte(drTabella["FOLLOWGUARDED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.FollowTimer = Convert.ToByte(drTabella["FOLLOWTIMER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.RepeatitionOutput = Convert.ToByte(drTabella["REPEATITIONOUTPUT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.NoIncRemoteNum = Convert.ToByte(drTabella["NOINCREMOTENUM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.LedAutoDrived = Convert.ToByte(drTabella["LEDAUTODRIVED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.RemoteBlink = Convert.ToByte(drTabella["REMOTEBLINCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Options.LedBlink = Convert.ToByte(drTabella["LEDBLINCK"]);
                        
                        // Convert.ToBoolean maps any nonzero number to true and zero to false.
                        // Text must read True or False, or it throws FormatException.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Disegnato = Convert.ToBoolean(drTabella["DISEGNATO"]);
                        // X and Y are stored as bytes, so positions must lie in 0 to 255.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].X = Convert.ToByte(drTabella["X"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[IDX_DEVICE].Y = Convert.ToByte(drTabella["Y"]);
                    }
                }
              
                // These assignments only drop the local references. The return value does not
                // depend on them.
                sqlcomm = null;
                OleDbA = null;
                sqlcomm = null;
                datasetDevice = null;

                return true;

            }
            catch (Exception Errori)
            {

                // The error is reported to the user here, so callers only see the false result,
                // not the exception.
                MessageBox.Show(Errori.Message);

                return false;

            }

        }

        /// <summary>
        /// Loads the settings of every loop on one loop module into LoopPrg, with the slot chosen
        /// by each row's ID_LOOP. All three physical-parameter groups, the fields ending in Phy,
        /// are filled for every loop whatever its Type. The error and empty-result rules are the
        /// same as in LoadDevice. Device rows for a loop are read separately, by LoadDevice.
        /// </summary>
        public static bool LoadLoop(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO,  int ID_LOOPMODULE,  OleDbConnection miaConn)
        {
            OleDbCommand sqlcomm;
            OleDbDataAdapter OleDbA;

            DataSet datasetLoop = new DataSet();


            try
            {
                string selectSql = "";
                int IDX_LOOP;

                // The filter stops at ID_LOOPMODULE, so all loops of that module come back in one
                // result set.
                selectSql = selectSql + "SELECT * FROM LOOP " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE.ToString() +
                    " AND ID_CLUSTER=" + ID_CLUSTER.ToString() +
                    " AND ID_NODO=" + ID_NODO.ToString() +
                    " AND ID_LOOPMODULE=" + ID_LOOPMODULE.ToString();
                    

                sqlcomm = new OleDbCommand(selectSql, miaConn);
                OleDbA = new OleDbDataAdapter(sqlcomm);
                OleDbA.Fill(datasetLoop);

                if (datasetLoop.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drTabella in datasetLoop.Tables[0].Rows)
                    {

                        // ID_LOOP selects the LoopPrg slot directly. A row with ID_LOOP 2 writes
                        // LoopPrg[2], and an out-of-range value throws into the catch.
                        IDX_LOOP = Convert.ToInt32(drTabella["ID_LOOP"]);
                        // Convert.ToString turns a DBNull label into an empty string instead of
                        // throwing, unlike the numeric conversions that follow.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].Label = Convert.ToString(drTabella["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].Type = Convert.ToByte(drTabella["TYPE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].MaxNumLedOn = Convert.ToByte(drTabella["MAXNUMLEDON"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].MaxNumRemoteOn = Convert.ToByte(drTabella["MAXNUMREMOTEON"]);

                        // Each of these flag columns is converted to a byte, so a stored value
                        // must fit in 0 to 255.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].LoopFlags.EvalDirty = Convert.ToByte(drTabella["EVALDIRTY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].LoopFlags.SkipNotEnrolled = Convert.ToByte(drTabella["SKIPNOTENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].LoopFlags.DoppioDriving = Convert.ToByte(drTabella["DOPPIODRIVING"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].LoopFlags.ReCheckLoop = Convert.ToByte(drTabella["RECHECKLOOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].LoopFlags.Wires = Convert.ToByte(drTabella["WIRES"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].LoopFlags.Enrolled = Convert.ToByte(drTabella["ENROLLED"]);

                        // Timing values in this group are read as UInt16 (0 to 65535). Negative or
                        // larger numbers throw OverflowException.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TH1 = Convert.ToUInt16(drTabella["INIM_TH1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TH0 = Convert.ToUInt16(drTabella["INIM_TH0"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TL1 = Convert.ToUInt16(drTabella["INIM_TL1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TL0 = Convert.ToUInt16(drTabella["INIM_TL0"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.THI = Convert.ToUInt16(drTabella["INIM_THI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TD = Convert.ToUInt16(drTabella["INIM_TD"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TP = Convert.ToUInt16(drTabella["INIM_TP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TA = Convert.ToUInt16(drTabella["INIM_TA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.TR = Convert.ToUInt16(drTabella["INIM_TR"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.Vp = Convert.ToUInt16(drTabella["INIM_VP"]);
                        // Vp is read as UInt16, but the other voltage fields are bytes, so they
                        // are limited to 0 to 255. The Phy group that follows uses the same
                        // pattern.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.VHighQuiet = Convert.ToByte(drTabella["INIM_VHIGHQUIET"]);
                        // The member is VHighAlarm, but the column read is INIM_VHIGHALARMA. The
                        // same mapping is used for the ARGUS_ columns below.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.VHighAlarm = Convert.ToByte(drTabella["INIM_VHIGHALARMA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].InimPhy.VLow = Convert.ToByte(drTabella["INIM_VLOW"]);

                        // The second Phy group uses columns with an ARGUS_ prefix. Compared with
                        // the first group, it replaces TP, TA and TR with TM, TS, TRES and TRESH.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TH1 = Convert.ToUInt16(drTabella["ARGUS_TH1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TH0 = Convert.ToUInt16(drTabella["ARGUS_TH0"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TL1 = Convert.ToUInt16(drTabella["ARGUS_TL1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TL0 = Convert.ToUInt16(drTabella["ARGUS_TL0"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.THI = Convert.ToUInt16(drTabella["ARGUS_THI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TD = Convert.ToUInt16(drTabella["ARGUS_TD"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TM = Convert.ToUInt16(drTabella["ARGUS_TM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TS = Convert.ToUInt16(drTabella["ARGUS_TS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TRES = Convert.ToUInt16(drTabella["ARGUS_TRES"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.TRESH = Convert.ToUInt16(drTabella["ARGUS_TRESH"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.Vp = Convert.ToUInt16(drTabella["ARGUS_VP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.VHighQuiet = Convert.ToByte(drTabella["ARGUS_VHIGHQUIET"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.VHighAlarm = Convert.ToByte(drTabella["ARGUS_VHIGHALARMA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ArgusPhy.VLow = Convert.ToByte(drTabella["ARGUS_VLOW"]);

                        // The third Phy group has its own timing set and two UInt16 voltage
                        // fields, Vp and V2p. VHigh and VLow are read as bytes.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.TI = Convert.ToUInt16(drTabella["APOLLO_TI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.TP = Convert.ToUInt16(drTabella["APOLLO_TP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.TN = Convert.ToUInt16(drTabella["APOLLO_TN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.T1 = Convert.ToUInt16(drTabella["APOLLO_T1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.T0 = Convert.ToUInt16(drTabella["APOLLO_T0"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.TW = Convert.ToUInt16(drTabella["APOLLO_TW"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.TR = Convert.ToUInt16(drTabella["APOLLO_TR"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.TEX = Convert.ToUInt16(drTabella["APOLLO_TEX"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.Vp = Convert.ToUInt16(drTabella["APOLLO_VP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.V2p = Convert.ToUInt16(drTabella["APOLLO_V2P"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.VHigh = Convert.ToByte(drTabella["APOLLO_VHIGH"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[IDX_LOOP].ApolloPhy.VLow = Convert.ToByte(drTabella["APOLLO_VLOW"]);
                    }
                }

                sqlcomm = null;
                OleDbA = null;
                sqlcomm = null;
                datasetLoop = null;

                return true;

            }
            catch (Exception Errori)
            {

                MessageBox.Show(Errori.Message);

                return false;

            }

            

        }

        /// <summary>
        /// Loads every NAC module of one node. For each module row it fills the board
        /// configuration, then four channels. Each channel gets its common-line settings, its
        /// threshold settings and one of the four patterns from the row. The common-line and
        /// threshold loaders run inside this method's try block, once per module row, so the number
        /// of queries grows with the number of modules.
        /// </summary>
        public static bool LoadNacModule(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand sqlcomm;
            OleDbDataAdapter OleDbA;

            DataSet datasetNacModule = new DataSet();

            try
            {
                string selectSql = "";
                int IDX_NACMODULE;

                selectSql = selectSql + "SELECT * FROM NACMODULE " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE.ToString() +
                    " AND ID_CLUSTER=" + ID_CLUSTER.ToString() +
                    " AND ID_NODO=" + ID_NODO.ToString();


                sqlcomm = new OleDbCommand(selectSql, miaConn);
                OleDbA = new OleDbDataAdapter(sqlcomm);
                OleDbA.Fill(datasetNacModule);

                if (datasetNacModule.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drTabella in datasetNacModule.Tables[0].Rows)
                    {
                        // ID_NACMODULE indexes NacsModule directly, so the NacsModule array must
                        // be large enough for every stored ID.
                        IDX_NACMODULE = Convert.ToInt32(drTabella["ID_NACMODULE"]);
                        // The board identity, slot, position and enrolled flag go into BoardCfg,
                        // while CanChannel is stored on the module itself.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].BoardCfg.SerialNumber =Convert.ToUInt32(drTabella["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].BoardCfg.SLot = Convert.ToByte(drTabella["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].BoardCfg.Position = Convert.ToByte(drTabella["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(drTabella["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].CanChannel = Convert.ToByte(drTabella["CANCHANNEL"]);
                        // A fresh four-element array is created for each module row.
                        // LoadCommonLineS can therefore fill it by ref without touching another
                        // module's settings before they are copied in below.
                        T_CommonLinePrg[] TmpLinePrg = new T_CommonLinePrg[4];

                        int i = 0;

                        // This single call returns the lines for all four channels at once. This
                        // loader passes the literal arguments 0, 2 and 0. Whatever the call
                        // returns is not read here, so a failure inside it is only reported
                        // through its own handling.
                        LoadCommonLineS(ref TmpLinePrg, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDX_NACMODULE, 0, 2, 0, miaConn);
                        // The loop count of 4 matches both the temporary line array and the four
                        // NACPATTERN and LENGTH column pairs. NacPrg and Pattern must have at
                        // least four elements.
                        for (i = 0; i < 4; i++)
                        {
                            // This copies each channel's line settings from the temporary array
                            // into the module's NacPrg entry.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].NacPrg[i].CommonLinePrg = TmpLinePrg[i];
                            // Thresholds are loaded one channel at a time, with the channel index
                            // i and the literal 2 passed on, and written straight into the
                            // channel's Threshold by ref. The return value is not used.
                            LoadTHRESHOLD(ref  RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].NacPrg[i].Threshold, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDX_NACMODULE, i, 2, miaConn);
                            // Column names are built from i + 1, so i = 0 reads NACPATTERN1 and
                            // LENGTH1, and i = 3 reads NACPATTERN4 and LENGTH4. A result set
                            // without any of these eight columns throws ArgumentException.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].Pattern[i].NacPattern = Convert.ToUInt16(drTabella["NACPATTERN" + Convert.ToString(i + 1)]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[IDX_NACMODULE].Pattern[i].Length = Convert.ToByte(drTabella["LENGTH" + Convert.ToString(i + 1)]);
                        }
                    }
                }

                sqlcomm = null;
                OleDbA = null;
                sqlcomm = null;
                datasetNacModule = null;

                return true;

            }
            catch (Exception Errori)
            {

                MessageBox.Show(Errori.Message);

                return false;

            }


        }


        /// <summary>
        /// Loads every 16-line I/O module of one node. The board fields and CanChannel are filled
        /// the same way as in LoadNacModule. Unlike the NAC loader, each of the sixteen lines is
        /// loaded by a separate LoadCommonLine call, written straight into LinePrg by ref. The
        /// module also reads four pattern and length pairs from its own row.
        /// </summary>
        public static bool Load16IOModule(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand sqlcomm;
            OleDbDataAdapter OleDbA;

            DataSet dataset16IOModule = new DataSet();

            try
            {
                string selectSql = "";
                int IDX_16IOMODULE;

                selectSql = selectSql + "SELECT * FROM IO16MODULE " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE.ToString() +
                    " AND ID_CLUSTER=" + ID_CLUSTER.ToString() +
                    " AND ID_NODO=" + ID_NODO.ToString();

                sqlcomm = new OleDbCommand(selectSql, miaConn);
                OleDbA = new OleDbDataAdapter(sqlcomm);
                OleDbA.Fill(dataset16IOModule);

                if (dataset16IOModule.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drTabella in dataset16IOModule.Tables[0].Rows)
                    {
                        // ID_IO16MODULE indexes IOModule16 directly, so out-of-range IDs end the
                        // load with false.
                        IDX_16IOMODULE = Convert.ToInt32(drTabella["ID_IO16MODULE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].BoardCfg.SerialNumber = Convert.ToUInt32(drTabella["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].BoardCfg.SLot = Convert.ToByte(drTabella["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].BoardCfg.Position = Convert.ToByte(drTabella["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].BoardCfg.BoardCfg_Flags.Enrolled  = Convert.ToByte(drTabella["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].CanChannel = Convert.ToByte(drTabella["CANCHANNEL"]);

                        int i = 0;
                        // This issues one LoadCommonLine call per line, sixteen per module row.
                        // The literals 0 and 4 passed here differ from the NAC loader's values,
                        // and the line index i selects which stored line is read. The return
                        // values are not used.
                        for (i = 0; i < 16; i++)
                        {
                            LoadCommonLine(ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].LinePrg[i], ID_SOLUZIONE, ID_CLUSTER, ID_NODO, IDX_16IOMODULE, 0, 4, i, miaConn);
                        }

                        // Only four pattern slots are read even though the module has sixteen
                        // lines. The column names follow the same i + 1 numbering as in
                        // LoadNacModule, from NACPATTERN1/LENGTH1 to NACPATTERN4/LENGTH4.
                        for (i = 0; i < 4; i++)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].Pattern[i].NacPattern = Convert.ToUInt16(drTabella["NACPATTERN" + Convert.ToString(i + 1)]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IOModule16[IDX_16IOMODULE].Pattern[i].Length = Convert.ToByte(drTabella["LENGTH" + Convert.ToString(i + 1)]);
                        }
                    }
                }

                sqlcomm = null;
                OleDbA = null;
                sqlcomm = null;
                dataset16IOModule = null;

                return true;

            }
            catch (Exception Errori)
            {

                // Any exception from this method's own code, or one that escapes the line loader,
                // is reported here. The method then returns false, and modules already written
                // stay loaded.
                MessageBox.Show(Errori.Message);

                return false;

            }


        }

    }
}
