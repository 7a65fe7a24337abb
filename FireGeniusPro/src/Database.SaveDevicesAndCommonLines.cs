/*
 * Writes parts of the in-memory panel configuration into the DEVICE, COMMONLINE and NACMODULE
 * tables through a caller-supplied OleDbConnection. The configuration comes from Tag_RAM_Globale
 * or from T_CommonLinePrg values. Every method follows the same replace pattern: a SELECT over the
 * key columns that define its scope, a DELETE of that scope if rows came back, then INSERTs built
 * from the in-memory data. The batch methods insert one row per entry that passes an enrollment
 * test, while the single-row method inserts unconditionally. SQL text is built by concatenating
 * values, and only the common-line label is passed as a parameter. Any exception is shown in a
 * message box and turned into a false return, and each statement runs on its own with no
 * transaction opened here.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace FireGeniusPro
{
    partial class Database
    {
         /// <summary>
         /// Replaces all DEVICE rows of one loop, identified by solution, cluster, node, loop
         /// module and loop, with rows built from that loop's device array in RamGlobale.
         /// RamGlobale is only read here. The connection must already be open, because commands run
         /// on it directly. An index outside the LanCluster, Nodo, LoopModulePrg, LoopPrg or Device
         /// arrays throws inside the try, so the caller gets false, possibly after the DELETE has
         /// already removed the loop's rows.
         /// </summary>
         public static bool SaveDEVICE(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LOOPMODULE, int ID_LOOP, OleDbConnection miaConn)
        {
            OleDbCommand Comando;
            OleDbDataAdapter oleda;
            // Receives the SELECT result; only its row count is used, to decide whether the DELETE
            // must run.
            DataSet miods = new DataSet();
            string lmsql;
            bool ElementoEsiste;

            try
            {
                lmsql = "";
                // The WHERE clause covers the whole loop, not one device, so the later DELETE
                // clears every device row of the loop, including devices that are no longer
                // enrolled in memory.
                lmsql = lmsql + "SELECT * FROM DEVICE " +
                 " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                 " AND ID_CLUSTER=" + ID_CLUSTER +
                 " AND ID_NODO=" + ID_NODO +
                 " AND ID_LOOPMODULE=" + ID_LOOPMODULE +
                 " AND ID_LOOP=" + ID_LOOP;

                Comando = new OleDbCommand(lmsql, miaConn);
                oleda = new OleDbDataAdapter(Comando);

                // Fill puts the result in the first table of the DataSet; zero rows means nothing
                // is stored for this loop yet and the DELETE is skipped.
                oleda.Fill(miods);
                if (miods.Tables[0].Rows.Count == 0)
                    ElementoEsiste = false;
                else
                    ElementoEsiste = true;
                Comando = null;
                oleda = null;

                if (ElementoEsiste)
                {
                    lmsql = "";
                    // Uses exactly the same key columns as the SELECT, so the rows removed are the
                    // rows that were counted.
                    lmsql = lmsql + "DELETE * FROM DEVICE " +
          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
          " AND ID_CLUSTER=" + ID_CLUSTER +
          " AND ID_NODO=" + ID_NODO +
          " AND ID_LOOPMODULE=" + ID_LOOPMODULE +
          " AND ID_LOOP=" + ID_LOOP;
                    Comando = new OleDbCommand(lmsql, miaConn);
                    Comando.ExecuteNonQuery();
                }

                int numdevice;

                // A single command object is reused for every INSERT; only CommandText changes per
                // device, and no parameters are ever added to it.
                Comando = new OleDbCommand();
                Comando.Connection = miaConn;

                // Scans device slots 0 through 240, 241 in all. The slot index is stored as
                // ID_DEVICE, so database IDs equal array positions and skipped slots leave gaps:
                // with slots 0 and 5 enrolled, rows get ID_DEVICE 0 and 5.
                for (numdevice = 0; numdevice < 241; numdevice++)
                {
                    // A device is written only when DrasaliaFunction.IsBitSet returns true for its
                    // CommonLinePrg.Flags.Enrolled value with argument 4; every other slot is
                    // skipped and, after the DELETE, has no row.
                    if (DrasaliaFunction.IsBitSet(
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].CommonLinePrg.Flags.Enrolled,
                        4))
                    {
                        lmsql = "";
                        // The column list and the value list below pair purely by position, 26
                        // entries each, so a field added or moved must change both lists at the
                        // same place.
                        lmsql = lmsql + "INSERT INTO [DEVICE]";
                        lmsql = lmsql + " ([ID_SOLUZIONE],";
                        lmsql = lmsql + " [ID_CLUSTER],";
                        lmsql = lmsql + " [ID_NODO],";
                        lmsql = lmsql + " [ID_DEVICE],";
                        lmsql = lmsql + " [ID_LOOPMODULE],";
                        lmsql = lmsql + " [ID_LOOP],";
                        lmsql = lmsql + " [SERILANUMBER],";
                        lmsql = lmsql + " [FATHER],";
                        lmsql = lmsql + " [SMOKESENSITIVITY],";
                        lmsql = lmsql + " [HEATSENSITIVITY],";
                        lmsql = lmsql + " [MODE],";
                        lmsql = lmsql + " [SMOKESENSITIVITY2], ";
                        lmsql = lmsql + " [HEATSENSITIVITY2],";
                        lmsql = lmsql + " [MODE2],";
                        lmsql = lmsql + " [TIMERIDX],";
                        // GROUP is an SQL keyword and only works as a column name inside the
                        // brackets.
                        lmsql = lmsql + " [GROUP],";
                        lmsql = lmsql + " [FOLLOWGUARDED],";
                        lmsql = lmsql + " [FOLLOWTIMER],";
                        lmsql = lmsql + " [REPEATITIONOUTPUT],";
                        lmsql = lmsql + " [NOINCREMOTENUM],";
                        lmsql = lmsql + " [LEDAUTODRIVED],";
                        lmsql = lmsql + " [REMOTEBLINCK],";
                        lmsql = lmsql + " [LEDBLINCK],";
                        lmsql = lmsql + " [DISEGNATO],";
                        lmsql = lmsql + " [X],";
                        lmsql = lmsql + " [Y])";
                        lmsql = lmsql + " values (";
                        // Values are appended in their default string form without quotes, so each
                        // must render as a bare SQL literal. The key values come first, in the
                        // order of the key columns above, with numdevice in the ID_DEVICE
                        // position.
                        lmsql = lmsql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        lmsql = lmsql + ID_CLUSTER + ",";
                        lmsql = lmsql + ID_NODO + ",";
                        lmsql = lmsql + numdevice + ",";
                        lmsql = lmsql + ID_LOOPMODULE + ",";
                        lmsql = lmsql + ID_LOOP + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].SerialNumber + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Father + ",";
                        // The main and second sensitivity groups each supply smoke, heat and mode
                        // from their ByBit views, filling the three plain columns and then the
                        // three ending in 2.
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].MainSensitivity.MainSensitivityByBit.SmokeSensitivity + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].MainSensitivity.MainSensitivityByBit.HeatSensitivity + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].MainSensitivity.MainSensitivityByBit.Mode + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].SecondSensitivity.SecondSensitivityByBit.SmokeSensitivity + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].SecondSensitivity.SecondSensitivityByBit.HeatSensitivity + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].SecondSensitivity.SecondSensitivityByBit.Mode + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].TimerIdx + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Group + ",";
                        // The seven Options values fill FOLLOWGUARDED through LEDBLINCK in the
                        // same order as the column list.
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.FollowGuarded + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.FollowTimer + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.RepeatitionOutput + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.NoIncRemoteNum + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.LedAutoDrived + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.RemoteBlink + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Options.LedBlink + ",";
                        // Disegnato goes through Convert.ToInt32 so that the DISEGNATO column
                        // receives a number rather than the default text form of the value.
                        lmsql = lmsql + Convert.ToInt32(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Disegnato) + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].X + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LoopModulePrg[ID_LOOPMODULE].LoopPrg[ID_LOOP].Device[numdevice].Y + ")";

                        // Each INSERT runs at once; an exception on one device ends the loop, and
                        // the devices inserted before it stay in the table.
                        Comando.CommandText = lmsql;
                        Comando.ExecuteNonQuery();
                    }
                }
                Comando = null;
                miods = null;

                // True means the SELECT, the optional DELETE and the INSERT for every enrolled
                // slot all ran without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is reported to the user here and not rethrown, so callers learn of
                // a failure only through the false return.
                MessageBox.Show(ex.Message);

                return false;
            }

        }

        /// <summary>
        /// Replaces all COMMONLINE rows of one TIPOCOMMONLINE for a given solution, cluster, node,
        /// module and loop with one row per enrolled element of cmlineS. Unlike SaveDEVICE, it
        /// takes the solution ID directly and the data as an array. The incoming ID_COMMONLINE
        /// value is never read; it is reset and used as a local counter. A null cmlineS throws at
        /// the foreach, after the DELETE, and the method returns false.
        /// </summary>
        public static bool SaveCOMMONLINES(DrasaliaGeneral.T_CommonLinePrg[] cmlineS, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_MODULO, 
            int ID_LOOP, int TIPOCOMMONLINE, int ID_COMMONLINE, OleDbConnection miaConn)
        {
            OleDbCommand Comando;
            OleDbDataAdapter oleda;
            DataSet miods = new DataSet();
            string lmsql;
            bool ElementoEsiste;

            try
            {
                lmsql = "";
                // The scope includes TIPOCOMMONLINE but not ID_COMMONLINE, so all common lines of
                // that type under the loop are counted and later deleted together.
                lmsql = lmsql + "SELECT * FROM [COMMONLINE]" +
                 " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                 " AND ID_CLUSTER=" + ID_CLUSTER +
                 " AND ID_NODO=" + ID_NODO +
                 " AND ID_MODULO=" + ID_MODULO +
                 " AND ID_LOOP=" + ID_LOOP +
                 " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;

                Comando = new OleDbCommand(lmsql, miaConn);
                oleda = new OleDbDataAdapter(Comando);

                oleda.Fill(miods);
                if (miods.Tables[0].Rows.Count == 0)
                    ElementoEsiste = false;
                else
                    ElementoEsiste = true;
                Comando = null;
                oleda = null;

                if (ElementoEsiste)
                {
                    lmsql = "";
                    lmsql = lmsql + "DELETE * FROM [COMMONLINE]" +
                 " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                 " AND ID_CLUSTER=" + ID_CLUSTER +
                 " AND ID_NODO=" + ID_NODO +
                 " AND ID_MODULO=" + ID_MODULO +
                 " AND ID_LOOP=" + ID_LOOP +
                 " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE;

                    Comando = new OleDbCommand(lmsql, miaConn);
                    Comando.ExecuteNonQuery();
                }
                // Restarts numbering at zero; together with the increment at the end of each
                // iteration, ID_COMMONLINE always equals the current element's array index.
                ID_COMMONLINE = 0;

                // One command is shared by all INSERTs, which is why its parameter collection has
                // to be cleared for each element.
                Comando = new OleDbCommand();
                Comando.Connection = miaConn;

                foreach (DrasaliaGeneral.T_CommonLinePrg cmline in cmlineS)
                {
                    // Uses the same enrollment test as SaveDEVICE: IsBitSet on Flags.Enrolled with
                    // argument 4; elements that fail it get no row.
                    if (
                        DrasaliaFunction.IsBitSet(
                        cmline.Flags.Enrolled,
                        4))

                    {
                        lmsql = "";
                        // The 49 columns here pair by position with the 49 values appended below,
                        // so both lists must change together and keep the same order.
                        lmsql = lmsql + "INSERT INTO [COMMONLINE]";
                        lmsql = lmsql + " ([ID_SOLUZIONE],";
                        lmsql = lmsql + " [ID_CLUSTER],";
                        lmsql = lmsql + " [ID_NODO],";
                        lmsql = lmsql + " [ID_COMMONLINE],";
                        lmsql = lmsql + " [ID_MODULO],";
                        lmsql = lmsql + " [ID_LOOP],";
                        lmsql = lmsql + " [TIPOCOMMONLINE],";
                        lmsql = lmsql + " [LABEL],";
                        lmsql = lmsql + " [TYPE],";
                        lmsql = lmsql + " [ZONA],";
                        lmsql = lmsql + " [MODE],";
                        lmsql = lmsql + " [INPUTGROUPS],";
                        lmsql = lmsql + " [OUTPUTGROUPS],";
                        lmsql = lmsql + " [ONACTIONID],";
                        lmsql = lmsql + " [OFFACTIONID],";
                        lmsql = lmsql + " [SIGFORSTDBY],";
                        lmsql = lmsql + " [SIGFOREW],";
                        lmsql = lmsql + " [SIGFORPREAL],";
                        lmsql = lmsql + " [SIGFORALL],";
                        lmsql = lmsql + " [OUTPUTTYPE],";
                        lmsql = lmsql + " [PREACTIVEMODE],";
                        lmsql = lmsql + " [OUTDISABLEMODE],";
                        lmsql = lmsql + " [ENROLLED],";
                        lmsql = lmsql + " [UNLATCHING],";
                        lmsql = lmsql + " [EVALUATEALERT],";
                        lmsql = lmsql + " [UNDISABLEDBYZONE],";
                        lmsql = lmsql + " [MOREINFO],";
                        lmsql = lmsql + " [TACITABILE],";
                        lmsql = lmsql + " [LOGOUTACTIVATION], ";
                        lmsql = lmsql + " [ISMULTIMODULE],";
                        lmsql = lmsql + " [POSTRESETFILTERD],";
                        lmsql = lmsql + " [FILTERD],";
                        lmsql = lmsql + " [USEVERIFY],";
                        lmsql = lmsql + " [NOSUPERVISION],";
                        lmsql = lmsql + " [OUTIGNORERESET],";
                        lmsql = lmsql + " [INVERTED],";
                        lmsql = lmsql + " [OUTNOSUPERVISION],";

                        lmsql = lmsql + " [EWSENSITIVITY],";
                        lmsql = lmsql + " [EW2SENSITIVITY],";
                        lmsql = lmsql + " [ENDURANCE],";
                        lmsql = lmsql + " [DELAY],";
                        lmsql = lmsql + " [FILTERTIME],";
                        lmsql = lmsql + " [VERIFICATIONOFFTIME],";
                        lmsql = lmsql + " [VERIFICATIONCHECKTIME],";

                        lmsql = lmsql + " [OUTPUTLATCHED],";
                        lmsql = lmsql + " [LOWVOLUME],";
                        lmsql = lmsql + " [LOWLIGHT],";
                        lmsql = lmsql + " [INDICATEDSILENCED],";
                        lmsql = lmsql + " [NOTSYNCHRONIZED]";

                        lmsql = lmsql + " )";

                        lmsql = lmsql + " values (";

                        // The key values come from the method arguments, with the running counter
                        // placed in the ID_COMMONLINE position.
                        lmsql = lmsql + ID_SOLUZIONE + ",";
                        lmsql = lmsql + ID_CLUSTER + ",";
                        lmsql = lmsql + ID_NODO + ",";
                        lmsql = lmsql + ID_COMMONLINE + ",";
                        lmsql = lmsql + ID_MODULO + ",";
                        lmsql = lmsql + ID_LOOP + ",";
                        lmsql = lmsql + TIPOCOMMONLINE + ",";
                        // The ? is a positional OleDb placeholder bound to the single parameter
                        // added before execution, so the label text is never spliced into the SQL
                        // and needs no quoting.
                        lmsql = lmsql + "?,";
                        lmsql = lmsql + cmline.Type + ",";
                        lmsql = lmsql + cmline.Zona + ",";
                        lmsql = lmsql + cmline.Mode + ",";
                        lmsql = lmsql + cmline.OPERATING_MODE + ",";
                        lmsql = lmsql + cmline.DETECTING_MODE+ ",";
                        lmsql = lmsql + cmline.IsConventional+ ",";

                        lmsql = lmsql + cmline.OffActionID + ",";
                        lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForStdby + ",";
                        lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForEW + ",";
                        lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForPreal + ",";
                        lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForAll + ",";
                        lmsql = lmsql + cmline.OutputType + ",";
                        lmsql = lmsql + cmline.Flags.PreactiveMode + ",";
                        lmsql = lmsql + cmline.Flags.OutDisableMode + ",";
                        lmsql = lmsql + cmline.Flags.Enrolled + ",";
                        lmsql = lmsql + cmline.Flags.Unlatching + ",";
                        lmsql = lmsql + cmline.Flags.EvaluateAlert + ",";
                        lmsql = lmsql + cmline.Flags.UndisabledByZone + ",";
                        lmsql = lmsql + cmline.Flags.MoreInfo + ",";
                        lmsql = lmsql + cmline.Flags.Tacitabile + ",";
                        lmsql = lmsql + cmline.Flags.LogOutActivation + ",";
                        lmsql = lmsql + cmline.Flags.IsMultiModule + ",";
                        lmsql = lmsql + cmline.Flags.PostResetFiltered + ",";
                        lmsql = lmsql + cmline.Flags.Filtered + ",";
                        lmsql = lmsql + cmline.Flags.UseVerify + ",";
                        lmsql = lmsql + cmline.Flags.NoSupervision + ",";
                        lmsql = lmsql + cmline.Flags.OutIgnoreReset + ",";
                        lmsql = lmsql + cmline.Flags.Inverted + ",";
                        lmsql = lmsql + cmline.Flags.OutNoSupervision + ",";

                        // The timing and sensitivity values follow the flags in the order
                        // EWSENSITIVITY through VERIFICATIONCHECKTIME.
                        lmsql = lmsql + cmline.EWSensitivity + ",";
                        lmsql = lmsql + cmline.EW2Sensitivity + ",";
                        lmsql = lmsql + cmline.Endurance + ",";
                        lmsql = lmsql + cmline.Delay + ",";
                        lmsql = lmsql + cmline.FilterTime + ",";
                        lmsql = lmsql + cmline.Verification_OFF_Time + ",";
                        lmsql = lmsql + cmline.Verification_Check_time + ",";

                        // These five Flags values fill OUTPUTLATCHED through NOTSYNCHRONIZED, the
                        // columns that SaveCOMMONLINE_OLD does not write.
                        lmsql = lmsql + cmline.Flags.OutputLatched + ",";
                        lmsql = lmsql + cmline.Flags.LowVolume + ",";
                        lmsql = lmsql + cmline.Flags.LowLight + ",";
                        lmsql = lmsql + cmline.Flags.IndicateSilenced + ",";
                        lmsql = lmsql + cmline.Flags.NotSynchronized + ")";

                        // The shared command gets the new statement text for this element.
                        Comando.CommandText = lmsql;
                        // Removes the parameter added for the previous element; otherwise the
                        // collection would gain one entry per inserted row while the text still
                        // holds a single placeholder.
                        Comando.Parameters.Clear();
                        // OleDb binds parameters by position, so the name @LABEL is not matched
                        // against the SQL; the ?? puts an empty string in place of a null result,
                        // so the parameter never carries null.
                        Comando.Parameters.AddWithValue("@LABEL", Convert.ToString(cmline.Label) ?? "");
                        Comando.ExecuteNonQuery();
                    }
                    // Runs for every element, enrolled or not, so skipped elements leave gaps:
                    // with elements 0 and 2 enrolled, the rows get ID_COMMONLINE 0 and 2.
                    ID_COMMONLINE++;
                }
                Comando = null;
                miods = null;

                return true;
            }
            catch (Exception ex)
            {
                // Same reporting as SaveDEVICE; rows inserted in earlier iterations, and the
                // DELETE, are not undone.
                MessageBox.Show(ex.Message);

                return false;
            }

        }

        /// <summary>
        /// Replaces the one COMMONLINE row whose full key, including ID_COMMONLINE, matches the
        /// arguments. The row is inserted whether or not the line is enrolled. The column list
        /// stops at VERIFICATIONCHECKTIME, so the five trailing flag columns written by
        /// SaveCOMMONLINES get no value from this statement. cmline is only read.
        /// </summary>
        public static bool SaveCOMMONLINE_OLD(ref DrasaliaGeneral.T_CommonLinePrg cmline,
            int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_MODULO, int ID_LOOP, int TIPOCOMMONLINE, int ID_COMMONLINE, OleDbConnection miaConn)
        {
            OleDbCommand Comando;
            OleDbDataAdapter oleda;
            DataSet miods = new DataSet();
            string lmsql;
            bool ElementoEsiste;

            try
            {
                lmsql = "";
                // Adding ID_COMMONLINE narrows the scope to a single row, so other common lines of
                // the same type and loop are left untouched.
                lmsql = lmsql + "SELECT * FROM [COMMONLINE]" +
                 " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                 " AND ID_CLUSTER=" + ID_CLUSTER +
                 " AND ID_NODO=" + ID_NODO +
                 " AND ID_MODULO=" + ID_MODULO +
                 " AND ID_LOOP=" + ID_LOOP +
                 " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE +
                 " AND ID_COMMONLINE=" + ID_COMMONLINE;

                Comando = new OleDbCommand(lmsql, miaConn);
                oleda = new OleDbDataAdapter(Comando);

                oleda.Fill(miods);
                if (miods.Tables[0].Rows.Count == 0)
                    ElementoEsiste = false;
                else
                    ElementoEsiste = true;
                Comando = null;
                oleda = null;

                if (ElementoEsiste)
                {
                    lmsql = "";
                    lmsql = lmsql + "DELETE * FROM [COMMONLINE]" +
                 " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                 " AND ID_CLUSTER=" + ID_CLUSTER +
                 " AND ID_NODO=" + ID_NODO +
                 " AND ID_MODULO=" + ID_MODULO +
                 " AND ID_LOOP=" + ID_LOOP +
                 " AND TIPOCOMMONLINE=" + TIPOCOMMONLINE +
                 " AND ID_COMMONLINE=" + ID_COMMONLINE;

                    Comando = new OleDbCommand(lmsql, miaConn);
                    Comando.ExecuteNonQuery();
                }

                // Runs after the optional DELETE in every case: an existing row with this key is
                // replaced, and a missing one is added.
                lmsql = "";
                // The 44 columns pair by position with the 44 values below.
                lmsql = lmsql + "INSERT INTO [COMMONLINE]";
                lmsql = lmsql + " ([ID_SOLUZIONE],";
                lmsql = lmsql + " [ID_CLUSTER],";
                lmsql = lmsql + " [ID_NODO],";
                lmsql = lmsql + " [ID_COMMONLINE],";
                lmsql = lmsql + " [ID_MODULO],";
                lmsql = lmsql + " [ID_LOOP],";
                lmsql = lmsql + " [TIPOCOMMONLINE],";
                lmsql = lmsql + " [LABEL],";
                lmsql = lmsql + " [TYPE],";
                lmsql = lmsql + " [ZONA],";
                lmsql = lmsql + " [MODE],";
                lmsql = lmsql + " [INPUTGROUPS],";
                lmsql = lmsql + " [OUTPUTGROUPS],";
                lmsql = lmsql + " [ONACTIONID],";
                lmsql = lmsql + " [OFFACTIONID],";
                lmsql = lmsql + " [SIGFORSTDBY],";
                lmsql = lmsql + " [SIGFOREW],";
                lmsql = lmsql + " [SIGFORPREAL],";
                lmsql = lmsql + " [SIGFORALL],";
                lmsql = lmsql + " [OUTPUTTYPE],";
                lmsql = lmsql + " [PREACTIVEMODE],";
                lmsql = lmsql + " [OUTDISABLEMODE],";
                lmsql = lmsql + " [ENROLLED],";
                lmsql = lmsql + " [UNLATCHING],";
                lmsql = lmsql + " [EVALUATEALERT],";
                lmsql = lmsql + " [UNDISABLEDBYZONE],";
                lmsql = lmsql + " [MOREINFO],";
                lmsql = lmsql + " [TACITABILE],";
                lmsql = lmsql + " [LOGOUTACTIVATION], ";
                lmsql = lmsql + " [ISMULTIMODULE],";
                lmsql = lmsql + " [POSTRESETFILTERD],";
                lmsql = lmsql + " [FILTERD],";
                lmsql = lmsql + " [USEVERIFY],";
                lmsql = lmsql + " [NOSUPERVISION],";
                lmsql = lmsql + " [OUTIGNORERESET],";
                lmsql = lmsql + " [INVERTED],";
                lmsql = lmsql + " [OUTNOSUPERVISION],";

                lmsql = lmsql + " [EWSENSITIVITY],";
                lmsql = lmsql + " [EW2SENSITIVITY],";
                lmsql = lmsql + " [ENDURANCE],";
                lmsql = lmsql + " [DELAY],";
                lmsql = lmsql + " [FILTERTIME],";
                lmsql = lmsql + " [VERIFICATIONOFFTIME],";
                lmsql = lmsql + " [VERIFICATIONCHECKTIME] )";

                lmsql = lmsql + " values (";
                lmsql = lmsql + ID_SOLUZIONE + ",";
                lmsql = lmsql + ID_CLUSTER + ",";
                lmsql = lmsql + ID_NODO + ",";
                lmsql = lmsql + ID_COMMONLINE + ",";
                lmsql = lmsql + ID_MODULO + ",";
                lmsql = lmsql + ID_LOOP + ",";
                lmsql = lmsql + TIPOCOMMONLINE + ",";
                lmsql = lmsql + "?,";
                lmsql = lmsql + cmline.Type + ",";
                lmsql = lmsql + cmline.Zona + ",";
                lmsql = lmsql + cmline.Mode + ",";
                lmsql = lmsql + cmline.InputGroups + ",";
                lmsql = lmsql + cmline.OutputGroup + ",";
                lmsql = lmsql + cmline.OnActionID + ",";
                lmsql = lmsql + cmline.OffActionID + ",";
                lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForStdby + ",";
                lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForEW + ",";
                lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForPreal + ",";
                lmsql = lmsql + cmline.Output.OutputSignals.ByBit.SigForAll + ",";
                lmsql = lmsql + cmline.OutputType + ",";
                lmsql = lmsql + cmline.Flags.PreactiveMode + ",";
                lmsql = lmsql + cmline.Flags.OutDisableMode + ",";
                lmsql = lmsql + cmline.Flags.Enrolled + ",";
                lmsql = lmsql + cmline.Flags.Unlatching + ",";
                lmsql = lmsql + cmline.Flags.EvaluateAlert + ",";
                lmsql = lmsql + cmline.Flags.UndisabledByZone + ",";
                lmsql = lmsql + cmline.Flags.MoreInfo + ",";
                lmsql = lmsql + cmline.Flags.Tacitabile + ",";
                lmsql = lmsql + cmline.Flags.LogOutActivation + ",";
                lmsql = lmsql + cmline.Flags.IsMultiModule + ",";
                lmsql = lmsql + cmline.Flags.PostResetFiltered + ",";
                lmsql = lmsql + cmline.Flags.Filtered + ",";
                lmsql = lmsql + cmline.Flags.UseVerify + ",";
                lmsql = lmsql + cmline.Flags.NoSupervision + ",";
                lmsql = lmsql + cmline.Flags.OutIgnoreReset + ",";
                lmsql = lmsql + cmline.Flags.Inverted + ",";
                lmsql = lmsql + cmline.Flags.OutNoSupervision + ",";

                lmsql = lmsql + cmline.EWSensitivity + ",";
                lmsql = lmsql + cmline.EW2Sensitivity + ",";
                lmsql = lmsql + cmline.Endurance + ",";
                lmsql = lmsql + cmline.Delay + ",";
                lmsql = lmsql + cmline.FilterTime + ",";
                lmsql = lmsql + cmline.Verification_OFF_Time + ",";
                lmsql = lmsql + cmline.Verification_Check_time + ")";

                // A fresh command is created for the single INSERT, so its parameter collection
                // starts empty and needs no Clear before the label is added.
                Comando = new OleDbCommand(lmsql, miaConn);
                // Binds to the one ? in the value list by position, with the same null-to-empty
                // rule as in SaveCOMMONLINES.
                Comando.Parameters.AddWithValue("@LABEL", Convert.ToString(cmline.Label) ?? "");
                Comando.ExecuteNonQuery();

                Comando = null;
                miods = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                return false;
            }

        }

        /// <summary>
        /// Replaces all NACMODULE rows of one node with rows for the node's enrolled NAC modules
        /// from RamGlobale. The scope is solution, cluster and node, so every module row of the
        /// node is cleared before the enrolled ones are rewritten. RamGlobale is only read here.
        /// </summary>
        public static bool SaveNACMODULE(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand Comando;
            OleDbDataAdapter oleda;
            DataSet miods = new DataSet();
            string lmsql;
            bool ElementoEsiste;

            try
            {
                lmsql = "";
                lmsql = lmsql + "SELECT * FROM NACMODULE " +
                 " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                 " AND ID_CLUSTER=" + ID_CLUSTER +
                 " AND ID_NODO=" + ID_NODO;


                Comando = new OleDbCommand(lmsql, miaConn);
                oleda = new OleDbDataAdapter(Comando);

                oleda.Fill(miods);
                if (miods.Tables[0].Rows.Count == 0)
                    ElementoEsiste = false;
                else
                    ElementoEsiste = true;
                Comando = null;
                oleda = null;

                if (ElementoEsiste)
                {
                    lmsql = "";
                    lmsql = lmsql + "DELETE * FROM NACMODULE " +
          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
          " AND ID_CLUSTER=" + ID_CLUSTER +
          " AND ID_NODO=" + ID_NODO ;

                    Comando = new OleDbCommand(lmsql, miaConn);
                    Comando.ExecuteNonQuery();
                }

                int numnac;
                // Scans slots 0 to 15; numnac is stored as ID_NACMODULE, keeping database IDs
                // equal to slot positions, with gaps for slots that are skipped.
                for (numnac = 0; numnac < 16; numnac++)
                {
                    // Unlike the device and common-line methods, enrollment here is a plain
                    // equality test: only a BoardCfg_Flags.Enrolled value of exactly 1 produces a
                    // row, and that value is also written to ENROLLED.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        lmsql = "";
                        // The 17 columns pair by position with the 17 values below.
                        lmsql = lmsql + "INSERT INTO [NACMODULE]";
                        lmsql = lmsql + " ([ID_SOLUZIONE],";
                        lmsql = lmsql + " [ID_CLUSTER],";
                        lmsql = lmsql + " [ID_NODO],";
                        lmsql = lmsql + " [ID_NACMODULE],";
                        lmsql = lmsql + " [SERILANUMBER],";
                        lmsql = lmsql + " [SLOT],";
                        lmsql = lmsql + " [POSITION],";
                        lmsql = lmsql + " [ENROLLED],";
                        lmsql = lmsql + " [CANCHANNEL],";

                        lmsql = lmsql + " [NACPATTERN1],";
                        lmsql = lmsql + " [LENGTH1],";
                        lmsql = lmsql + " [NACPATTERN2], ";
                        lmsql = lmsql + " [LENGTH2],";
                        lmsql = lmsql + " [NACPATTERN3],";
                        lmsql = lmsql + " [LENGTH3],";
                        lmsql = lmsql + " [NACPATTERN4],";
                        lmsql = lmsql + " [LENGTH4])";

                        lmsql = lmsql + " values (";
                        lmsql = lmsql + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        lmsql = lmsql + ID_CLUSTER + ",";
                        lmsql = lmsql + ID_NODO + ",";
                        lmsql = lmsql + numnac + ",";
                        // Board serial number, slot and position come from BoardCfg, while
                        // CanChannel is read from the module itself.
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].BoardCfg.SerialNumber + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].BoardCfg.SLot + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].BoardCfg.Position + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].CanChannel + ",";
                        
                        // The four Pattern entries are written in index order 0 to 3 as NacPattern
                        // and Length pairs, landing in NACPATTERN1 and LENGTH1 through NACPATTERN4
                        // and LENGTH4; a Pattern array shorter than four throws and ends the save
                        // with false.
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[0].NacPattern + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[0].Length + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[1].NacPattern + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[1].Length + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[2].NacPattern + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[2].Length + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[3].NacPattern + ",";
                        lmsql = lmsql + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].NacsModule[numnac].Pattern[3].Length + ")";

                        // Each INSERT gets its own command object here, while SaveDEVICE reuses
                        // one; with no parameters involved, both ways run the same statement.
                        Comando = new OleDbCommand(lmsql, miaConn);
                        Comando.ExecuteNonQuery();
                    }
                }
                Comando = null;
                miods = null;

                return true;
            }
            catch (Exception ex)
            {
                // After a failure, the node's NACMODULE rows are left as the statements run so far
                // made them, possibly deleted with only some modules reinserted.
                MessageBox.Show(ex.Message);

                return false;
            }

        }

    }

}
