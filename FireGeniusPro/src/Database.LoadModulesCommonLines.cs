/*
 * Reads a node's configuration rows from the OLE DB tables MODULES, FESTIVE, LOOPMODULE, THRESHOLD
 * and COMMONLINE into the RamGlobale structure or into records passed by the caller. Each loader
 * builds a SELECT filtered by solution, cluster and node, plus module, loop or line keys where
 * given. It fills a DataSet through miaConn and copies each row's columns field by field; most
 * loaders use an ID column of the row as the array index. LoadLoopModule drives a nested path: for
 * each loop module row it calls LoadLoop, then for each of two loops it calls LoadDevice and
 * LoadCommonLineS, moving the devices' CommonLinePrg entries through a temporary array. Each
 * method catches its own errors, shows them in a message box and returns false, and whatever it
 * copied before the error stays in place.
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
        /// Fills CanStatus.Modules of node ID_NODO in cluster ID_CLUSTER from the MODULES rows of
        /// the given solution. ID_CLUSTER and ID_NODO serve both as query filters and as indexes
        /// into LanCluster and Nodo, so they must be valid array positions as well as database
        /// keys. It returns true when no rows match, and in that case nothing is changed.
        /// </summary>
        public static bool LoadModules(
            ref Tag_RAM_Globale RamGlobale,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            OleDbConnection miaConn)
        {
            OleDbCommand selectCommand;
            OleDbDataAdapter dataAdapter;
            DataSet set = new DataSet();
            try
            {
                string selectCommandText = "";
                int positionzero;
                // The keys are written into the SQL text as decimal numbers: with ID_SOLUZIONE 3,
                // ID_CLUSTER 0 and ID_NODO 2 the filter reads WHERE ID_SOLUZIONE=3 AND
                // ID_CLUSTER=0 AND ID_NODO=2.
                selectCommandText = selectCommandText + "SELECT * FROM MODULES " + " WHERE ID_SOLUZIONE=" + System.Convert.ToString(ID_SOLUZIONE) + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;;
                selectCommand = new OleDbCommand(selectCommandText, miaConn);
                dataAdapter = new OleDbDataAdapter(selectCommand);
                // Fill puts the result in Tables[0]. It opens miaConn if the connection is closed
                // and closes it again afterwards; an open connection is left open, so the caller
                // decides the connection's lifetime.
                dataAdapter.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        // ID_MODULES is the slot in Modules, not a row counter. A row with
                        // ID_MODULES 5 overwrites only Modules[5], and slots without a row keep
                        // their earlier values. An ID outside the array throws; the catch turns
                        // that into a message and false, and the rows stored before it stay
                        // stored.
                        positionzero = System.Convert.ToInt32(row["ID_MODULES"]);
                        // Convert.ToUInt32 and Convert.ToByte throw on DBNull or on values that do
                        // not fit, so an ADDRESS of 300 overflows a byte. Any such failure stops
                        // the remaining rows from loading.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].SerialNumber = System.Convert.ToUInt32(row["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].Address = System.Convert.ToByte(row["ADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].Position = System.Convert.ToByte(row["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].Cabinet = System.Convert.ToByte(row["CABINET"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].Tipo = System.Convert.ToByte(row["TIPO"]);
                        // Presence, Ignore and Channel sit in the nested ModuleFlag member, and
                        // each is stored as a whole byte from its own column.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].ModuleFlag.Presence = System.Convert.ToByte(row["PRESENCE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].ModuleFlag.Ignore = System.Convert.ToByte(row["IGNORE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].ModuleFlag.Channel = System.Convert.ToByte(row["CHANNEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Modules[positionzero].Timeout = System.Convert.ToByte(row["TIMEOUT"]);
                    }
                }
                selectCommand = null;
                dataAdapter = null;
                selectCommand = null;
                set = null;
                return true;
            }
            catch (Exception exception)
            {
                // Errors are shown to the user here instead of being thrown, so callers only see
                // false.
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the node's Festivita entries from FESTIVE rows, using ID_FESTIVE as the index in
        /// the same way LoadModules uses ID_MODULES.
        /// </summary>
        public static bool LoadFestive(
            ref Tag_RAM_Globale RamGlobale,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            OleDbConnection miaConn)
        {
            OleDbCommand selectCommand;
            OleDbDataAdapter dataAdapter;
            DataSet set = new DataSet();
            try
            {
                string selectCommandText = "";
                int positionzero;
                selectCommandText = selectCommandText + "SELECT * FROM FESTIVE " + " WHERE ID_SOLUZIONE=" + System.Convert.ToString(ID_SOLUZIONE) + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;;
                selectCommand = new OleDbCommand(selectCommandText, miaConn);
                dataAdapter = new OleDbDataAdapter(selectCommand);
                dataAdapter.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        positionzero = System.Convert.ToInt32(row["ID_FESTIVE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].Label = System.Convert.ToString(row["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].Day = System.Convert.ToByte(row["DAY"]);
                        // The month is read from the column spelt MOUNTH. YEAR is stored in a
                        // byte, so only values 0 to 255 load: 24 converts, while a value such as
                        // 1000 throws OverflowException and ends the load.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].Month = System.Convert.ToByte(row["MOUNTH"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].Year = System.Convert.ToByte(row["YEAR"]);
                        // Each weekday flag from DOMENICA to SABATO is copied into DayOfWeek as
                        // its own byte. Nothing here compares these flags with Day, Month or Year.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Domenica = System.Convert.ToByte(row["DOMENICA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Lunedi = System.Convert.ToByte(row["LUNEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Martedi = System.Convert.ToByte(row["MARTEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Mercoledi = System.Convert.ToByte(row["MERCOLEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Giovedi = System.Convert.ToByte(row["GIOVEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Venerdi = System.Convert.ToByte(row["VENERDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].DayOfWeek.Sabato = System.Convert.ToByte(row["SABATO"]);
                        // Endurance is also byte-sized here, so values above 255 end the load
                        // through the catch.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Festivita[positionzero].Endurance = System.Convert.ToByte(row["ENDURANCE"]);
                    }
                }
                selectCommand = null;
                dataAdapter = null;
                selectCommand = null;
                set = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the LOOPMODULE rows of a node and, for each module row, pulls in that module's
        /// loop, device and common-line data. One call therefore populates the LoopModulePrg
        /// subtree for every module found.
        /// </summary>
        public static bool LoadLoopModule(
            ref Tag_RAM_Globale RamGlobale,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            OleDbConnection miaConn)
        {
            OleDbCommand selectCommand;
            OleDbDataAdapter dataAdapter;
            DataSet set = new DataSet();
            try
            {
                string selectCommandText = "";
                int positionzero;
                int loopzero;
                T_CommonLinePrg[] TempArray;
                int linepositionzero;
                selectCommandText = selectCommandText + "SELECT * FROM LOOPMODULE " + " WHERE ID_SOLUZIONE=" + System.Convert.ToString(ID_SOLUZIONE) + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;;
                selectCommand = new OleDbCommand(selectCommandText, miaConn);
                dataAdapter = new OleDbDataAdapter(selectCommand);
                dataAdapter.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        // ID_LOOPMODULE indexes LoopModulePrg directly. It is also passed on as
                        // the module key to LoadLoop, LoadDevice and LoadCommonLineS, so it must
                        // be both a valid index and the ID used in the child tables.
                        positionzero = System.Convert.ToInt32(row["ID_LOOPMODULE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].BoardCfg.SerialNumber = System.Convert.ToUInt32(row["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].BoardCfg.SLot = System.Convert.ToByte(row["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].BoardCfg.Position = System.Convert.ToByte(row["POSITION"]);
                        // Enrolled sits in BoardCfg_Flags, one level below the other board fields.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].BoardCfg.BoardCfg_Flags.Enrolled = System.Convert.ToByte(row["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].CanChannel = System.Convert.ToByte(row["CANCHANNEL"]);
                        // LoadLoop runs once per module, right after BoardCfg and CanChannel are
                        // stored. Its result is not checked, so a false result does not stop the
                        // device and common-line loads that follow.
                        LoadLoop(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, positionzero, miaConn);
                        // Each module loads exactly two loops, indexes 0 and 1, and each loop gets
                        // its own devices and common lines.
                        for (loopzero = 0; loopzero < 2; loopzero++)
                        {
                            LoadDevice(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, positionzero, loopzero, miaConn);
                            // A new array of 241 entries is made for each loop, matching the 241
                            // devices copied below. LoadCommonLineS indexes it by ID_COMMONLINE,
                            // so only IDs 0 to 240 fit; an ID of 241 would throw inside
                            // LoadCommonLineS.
                            TempArray = new T_CommonLinePrg[241];
                            for (linepositionzero = 0; linepositionzero < 241; linepositionzero++)
                            {
                                // The entries are gathered after LoadDevice has run, so the
                                // temporary array starts from the device entries as they stand at
                                // that point. Lines with no COMMONLINE row keep those values
                                // through the write-back.
                                TempArray[linepositionzero] = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].LoopPrg[loopzero].Device[linepositionzero].CommonLinePrg;
                            }
                            // TIPOCOMMONLINE is fixed at 1. The loop index goes in as ID_LOOP and
                            // the module index as ID_MODULE, which the query compares with column
                            // ID_MODULO. The result is not checked: LoadCommonLineS shows its own
                            // message and returns false, and this method goes on to the next loop.
                            LoadCommonLineS(ref TempArray, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, positionzero, loopzero, 1, 0, miaConn);
                            for (linepositionzero = 0; linepositionzero < 241; linepositionzero++)
                            {
                                // Writing each entry back is what puts the loaded common lines
                                // onto the devices, because LoadCommonLineS changes only
                                // TempArray.
                                RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[positionzero].LoopPrg[loopzero].Device[linepositionzero].CommonLinePrg = TempArray[linepositionzero];
                            }
                        }
                    }
                }
                selectCommand = null;
                dataAdapter = null;
                selectCommand = null;
                set = null;
                return true;
            }
            catch (Exception exception)
            {
                // Only errors raised in this method's own code reach this catch.
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the caller's thr array from the THRESHOLD row that matches solution, cluster,
        /// node, module, threshold ID and common-line type. The length of the array decides how
        /// many columns are read, so the caller must size thr before the call.
        /// </summary>
        public static bool LoadTHRESHOLD(
            ref ushort[] thr,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_MODULE,
            int ID_THRESHOLD,
            int TIPOCOMMONLINE,
            OleDbConnection miaConn)
        {
            OleDbCommand selectCommand;
            OleDbDataAdapter dataAdapter;
            DataSet set = new DataSet();
            try
            {
                string selectCommandText = "";
                int nn;
                selectCommandText = selectCommandText + "SELECT * FROM THRESHOLD " + " WHERE ID_SOLUZIONE=" + System.Convert.ToString(ID_SOLUZIONE) + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_MODULE=" + ID_MODULE + " AND ID_THRESHOLD=" + ID_THRESHOLD + " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;;
                selectCommand = new OleDbCommand(selectCommandText, miaConn);
                dataAdapter = new OleDbDataAdapter(selectCommand);
                dataAdapter.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    // When several rows match, each one overwrites thr and the last one wins. When
                    // no row matches, thr is left as passed in and the method returns true.
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        // Column names are built as THRESHOLD followed by nn+1: for a 3-element
                        // thr, the values come from THRESHOLD1, THRESHOLD2 and THRESHOLD3 into
                        // thr[0] to thr[2]. A length greater than the table's column count makes
                        // row[...] throw, which ends in the message box and false.
                        for (nn = 0; nn < thr.Length; nn++)
                        {
                            thr[nn] = System.Convert.ToUInt16(row["THRESHOLD" + System.Convert.ToString(nn + 1)]);
                        }
                    }
                }
                selectCommand = null;
                dataAdapter = null;
                selectCommand = null;
                set = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads a single common line, chosen by every key including ID_COMMONLINE, into cmline.
        /// Unlike LoadCommonLineS, it reads INPUTGROUPS, OUTPUTGROUPS and ONACTIONID into
        /// InputGroups, OutputGroup and OnActionID as 16-bit values.
        /// </summary>
        public static bool LoadCommonLine(
            ref T_CommonLinePrg cmline,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_MODULE,
            int ID_LOOP,
            int TIPOCOMMONLINE,
            int ID_COMMONLINE,
            OleDbConnection miaConn)
        {
            OleDbCommand selectCommand;
            OleDbDataAdapter dataAdapter;
            DataSet set = new DataSet();
            try
            {
                string selectCommandText = "";
                // The module key is compared with column ID_MODULO, while the THRESHOLD query uses
                // ID_MODULE.
                selectCommandText = selectCommandText + "SELECT * FROM COMMONLINE " + " WHERE ID_SOLUZIONE=" + System.Convert.ToString(ID_SOLUZIONE) + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_MODULO=" + ID_MODULE + " AND ID_LOOP=" + ID_LOOP + " AND ID_COMMONLINE=" + ID_COMMONLINE + " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;;
                selectCommand = new OleDbCommand(selectCommandText, miaConn);
                dataAdapter = new OleDbDataAdapter(selectCommand);
                dataAdapter.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    // If several rows match, the later rows overwrite the earlier ones and the
                    // last row's values remain in cmline.
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        cmline.Label = System.Convert.ToString(row["LABEL"]);
                        cmline.Type = System.Convert.ToByte(row["TYPE"]);
                        cmline.Zona = System.Convert.ToUInt16(row["ZONA"]);
                        cmline.Mode = System.Convert.ToByte(row["MODE"]);
                        cmline.InputGroups = System.Convert.ToUInt16(row["INPUTGROUPS"]);
                        cmline.OutputGroup = System.Convert.ToUInt16(row["OUTPUTGROUPS"]);
                        cmline.OnActionID = System.Convert.ToUInt16(row["ONACTIONID"]);
                        cmline.OffActionID = System.Convert.ToUInt16(row["OFFACTIONID"]);
                        // The four output signals are stored one byte each under
                        // Output.OutputSignals.ByBit, each from its own column.
                        cmline.Output.OutputSignals.ByBit.SigForStdby = System.Convert.ToByte(row["SIGFORSTDBY"]);
                        cmline.Output.OutputSignals.ByBit.SigForEW = System.Convert.ToByte(row["SIGFOREW"]);
                        cmline.Output.OutputSignals.ByBit.SigForPreal = System.Convert.ToByte(row["SIGFORPREAL"]);
                        cmline.Output.OutputSignals.ByBit.SigForAll = System.Convert.ToByte(row["SIGFORALL"]);
                        cmline.OutputType = System.Convert.ToByte(row["OUTPUTTYPE"]);
                        cmline.Flags.PreactiveMode = System.Convert.ToByte(row["PREACTIVEMODE"]);
                        cmline.Flags.OutDisableMode = System.Convert.ToByte(row["OUTDISABLEMODE"]);
                        cmline.Flags.Enrolled = System.Convert.ToByte(row["ENROLLED"]);
                        cmline.Flags.Unlatching = System.Convert.ToByte(row["UNLATCHING"]);
                        cmline.Flags.EvaluateAlert = System.Convert.ToByte(row["EVALUATEALERT"]);
                        cmline.Flags.UndisabledByZone = System.Convert.ToByte(row["UNDISABLEDBYZONE"]);
                        cmline.Flags.MoreInfo = System.Convert.ToByte(row["MOREINFO"]);
                        cmline.Flags.Tacitabile = System.Convert.ToByte(row["TACITABILE"]);
                        cmline.Flags.LogOutActivation = System.Convert.ToByte(row["LOGOUTACTIVATION"]);
                        cmline.Flags.IsMultiModule = System.Convert.ToByte(row["ISMULTIMODULE"]);
                        // The columns are spelt POSTRESETFILTERD and FILTERD in the query, so
                        // renaming them means changing the table as well.
                        cmline.Flags.PostResetFiltered = System.Convert.ToByte(row["POSTRESETFILTERD"]);
                        cmline.Flags.Filtered = System.Convert.ToByte(row["FILTERD"]);
                        cmline.Flags.UseVerify = System.Convert.ToByte(row["USEVERIFY"]);
                        cmline.Flags.NoSupervision = System.Convert.ToByte(row["NOSUPERVISION"]);
                        cmline.Flags.OutIgnoreReset = System.Convert.ToByte(row["OUTIGNORERESET"]);
                        cmline.Flags.Inverted = System.Convert.ToByte(row["INVERTED"]);
                        cmline.Flags.OutNoSupervision = System.Convert.ToByte(row["OUTNOSUPERVISION"]);
                        cmline.EWSensitivity = System.Convert.ToByte(row["EWSENSITIVITY"]);
                        cmline.EW2Sensitivity = System.Convert.ToByte(row["EW2SENSITIVITY"]);
                        cmline.Endurance = System.Convert.ToUInt16(row["ENDURANCE"]);
                        cmline.Delay = System.Convert.ToUInt16(row["DELAY"]);
                        cmline.FilterTime = System.Convert.ToByte(row["FILTERTIME"]);
                        cmline.Verification_OFF_Time = System.Convert.ToByte(row["VERIFICATIONOFFTIME"]);
                        // From here on the columns may hold NULL, and a NULL leaves the matching
                        // field of cmline as it was before the call. Every column above this point
                        // must be non-NULL, because Convert throws on DBNull.
                        if (row["VERIFICATIONCHECKTIME"] != System.DBNull.Value)
                        {
                            cmline.Verification_Check_time = System.Convert.ToUInt16(row["VERIFICATIONCHECKTIME"]);
                        }
                        if (row["OUTPUTLATCHED"] != System.DBNull.Value)
                        {
                            cmline.Flags.OutputLatched = System.Convert.ToByte(row["OUTPUTLATCHED"]);
                        }
                        if (row["LOWVOLUME"] != System.DBNull.Value)
                        {
                            cmline.Flags.LowVolume = System.Convert.ToByte(row["LOWVOLUME"]);
                        }
                        if (row["LOWLIGHT"] != System.DBNull.Value)
                        {
                            cmline.Flags.LowLight = System.Convert.ToByte(row["LOWLIGHT"]);
                        }
                        if (row["INDICATEDSILENCED"] != System.DBNull.Value)
                        {
                            // The column INDICATEDSILENCED feeds the field IndicateSilenced.
                            cmline.Flags.IndicateSilenced = System.Convert.ToByte(row["INDICATEDSILENCED"]);
                        }
                        if (row["NOTSYNCHRONIZED"] != System.DBNull.Value)
                        {
                            cmline.Flags.NotSynchronized = System.Convert.ToByte(row["NOTSYNCHRONIZED"]);
                        }
                    }
                }
                selectCommand = null;
                dataAdapter = null;
                selectCommand = null;
                set = null;
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads all common lines of one module loop and type into cmline, placing each row at the
        /// index given by its ID_COMMONLINE. The query filters only on solution, cluster, node,
        /// module, loop and type, so the line index comes from each row.
        /// </summary>
        public static bool LoadCommonLineS(
            ref T_CommonLinePrg[] cmline,
            int ID_SOLUZIONE,
            int ID_CLUSTER,
            int ID_NODO,
            int ID_MODULE,
            int ID_LOOP,
            int TIPOCOMMONLINE,
            int ID_COMMONLINE,
            OleDbConnection miaConn)
        {
            OleDbCommand selectCommand;
            OleDbDataAdapter dataAdapter;
            DataSet set = new DataSet();
            try
            {
                string selectCommandText = "";
                int positionzero;
                selectCommandText = selectCommandText + "SELECT * FROM COMMONLINE " + " WHERE ID_SOLUZIONE=" + System.Convert.ToString(ID_SOLUZIONE) + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_MODULO=" + ID_MODULE + " AND ID_LOOP=" + ID_LOOP + " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;;
                selectCommand = new OleDbCommand(selectCommandText, miaConn);
                dataAdapter = new OleDbDataAdapter(selectCommand);
                dataAdapter.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        // positionzero must be a valid index of cmline. With the 241-entry array
                        // from LoadLoopModule, IDs 0 to 240 load; a larger ID throws and ends the
                        // load, and the rows already placed are kept.
                        positionzero = System.Convert.ToInt32(row["ID_COMMONLINE"]);
                        cmline[positionzero].Label = System.Convert.ToString(row["LABEL"]);
                        cmline[positionzero].Type = System.Convert.ToByte(row["TYPE"]);
                        cmline[positionzero].Zona = System.Convert.ToUInt16(row["ZONA"]);
                        cmline[positionzero].Mode = System.Convert.ToByte(row["MODE"]);
                        // In this method the INPUTGROUPS, OUTPUTGROUPS and ONACTIONID columns go
                        // into OPERATING_MODE, DETECTING_MODE and IsConventional as bytes. A
                        // failure in these three lines, such as an INPUTGROUPS of 300 overflowing
                        // a byte, is swallowed. The fields after the failing line keep their old
                        // values, and the row continues with OffActionID instead of ending the
                        // whole load.
                        try
                        {
                            cmline[positionzero].OPERATING_MODE = System.Convert.ToByte(row["INPUTGROUPS"]);
                            cmline[positionzero].DETECTING_MODE = System.Convert.ToByte(row["OUTPUTGROUPS"]);
                            cmline[positionzero].IsConventional = System.Convert.ToByte(row["ONACTIONID"]);
                        }
                        catch (Exception)
                        {
                        }
                        cmline[positionzero].OffActionID = System.Convert.ToUInt16(row["OFFACTIONID"]);
                        cmline[positionzero].Output.OutputSignals.ByBit.SigForStdby = System.Convert.ToByte(row["SIGFORSTDBY"]);
                        cmline[positionzero].Output.OutputSignals.ByBit.SigForEW = System.Convert.ToByte(row["SIGFOREW"]);
                        cmline[positionzero].Output.OutputSignals.ByBit.SigForPreal = System.Convert.ToByte(row["SIGFORPREAL"]);
                        cmline[positionzero].Output.OutputSignals.ByBit.SigForAll = System.Convert.ToByte(row["SIGFORALL"]);
                        cmline[positionzero].OutputType = System.Convert.ToByte(row["OUTPUTTYPE"]);
                        cmline[positionzero].Flags.PreactiveMode = System.Convert.ToByte(row["PREACTIVEMODE"]);
                        cmline[positionzero].Flags.OutDisableMode = System.Convert.ToByte(row["OUTDISABLEMODE"]);
                        cmline[positionzero].Flags.Enrolled = System.Convert.ToByte(row["ENROLLED"]);
                        cmline[positionzero].Flags.Unlatching = System.Convert.ToByte(row["UNLATCHING"]);
                        cmline[positionzero].Flags.EvaluateAlert = System.Convert.ToByte(row["EVALUATEALERT"]);
                        cmline[positionzero].Flags.UndisabledByZone = System.Convert.ToByte(row["UNDISABLEDBYZONE"]);
                        cmline[positionzero].Flags.MoreInfo = System.Convert.ToByte(row["MOREINFO"]);
                        cmline[positionzero].Flags.Tacitabile = System.Convert.ToByte(row["TACITABILE"]);
                        cmline[positionzero].Flags.LogOutActivation = System.Convert.ToByte(row["LOGOUTACTIVATION"]);
                        cmline[positionzero].Flags.IsMultiModule = System.Convert.ToByte(row["ISMULTIMODULE"]);
                        cmline[positionzero].Flags.PostResetFiltered = System.Convert.ToByte(row["POSTRESETFILTERD"]);
                        cmline[positionzero].Flags.Filtered = System.Convert.ToByte(row["FILTERD"]);
                        cmline[positionzero].Flags.UseVerify = System.Convert.ToByte(row["USEVERIFY"]);
                        cmline[positionzero].Flags.NoSupervision = System.Convert.ToByte(row["NOSUPERVISION"]);
                        cmline[positionzero].Flags.OutIgnoreReset = System.Convert.ToByte(row["OUTIGNORERESET"]);
                        cmline[positionzero].Flags.Inverted = System.Convert.ToByte(row["INVERTED"]);
                        cmline[positionzero].Flags.OutNoSupervision = System.Convert.ToByte(row["OUTNOSUPERVISION"]);
                        cmline[positionzero].EWSensitivity = System.Convert.ToByte(row["EWSENSITIVITY"]);
                        cmline[positionzero].EW2Sensitivity = System.Convert.ToByte(row["EW2SENSITIVITY"]);
                        cmline[positionzero].Endurance = System.Convert.ToUInt16(row["ENDURANCE"]);
                        cmline[positionzero].Delay = System.Convert.ToUInt16(row["DELAY"]);
                        cmline[positionzero].FilterTime = System.Convert.ToByte(row["FILTERTIME"]);
                        cmline[positionzero].Verification_OFF_Time = System.Convert.ToByte(row["VERIFICATIONOFFTIME"]);
                        // These nullable columns follow the same rule as in LoadCommonLine: a NULL
                        // leaves the field of the entry unchanged.
                        if (row["VERIFICATIONCHECKTIME"] != System.DBNull.Value)
                        {
                            cmline[positionzero].Verification_Check_time = System.Convert.ToUInt16(row["VERIFICATIONCHECKTIME"]);
                        }
                        if (row["OUTPUTLATCHED"] != System.DBNull.Value)
                        {
                            cmline[positionzero].Flags.OutputLatched = System.Convert.ToByte(row["OUTPUTLATCHED"]);
                        }
                        if (row["LOWVOLUME"] != System.DBNull.Value)
                        {
                            cmline[positionzero].Flags.LowVolume = System.Convert.ToByte(row["LOWVOLUME"]);
                        }
                        if (row["LOWLIGHT"] != System.DBNull.Value)
                        {
                            cmline[positionzero].Flags.LowLight = System.Convert.ToByte(row["LOWLIGHT"]);
                        }
                        if (row["INDICATEDSILENCED"] != System.DBNull.Value)
                        {
                            cmline[positionzero].Flags.IndicateSilenced = System.Convert.ToByte(row["INDICATEDSILENCED"]);
                        }
                        if (row["NOTSYNCHRONIZED"] != System.DBNull.Value)
                        {
                            cmline[positionzero].Flags.NotSynchronized = System.Convert.ToByte(row["NOTSYNCHRONIZED"]);
                        }
                    }
                }
                selectCommand = null;
                dataAdapter = null;
                selectCommand = null;
                set = null;
                return true;
            }
            catch (Exception exception)
            {
                // Rows placed before the error stay in cmline, so after a false result the caller
                // sees a partly loaded array.
                MessageBox.Show(exception.Message);
                return false;
            }
        }
    }
}
