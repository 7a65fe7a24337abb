/*
 * Reads a stored fire-panel configuration from an Access database through OleDb and copies it into
 * the in-memory RamGlobale structure, with one loader per table, each addressed by solution,
 * cluster and node. Each loader builds a SELECT by concatenating the integer keys into the WHERE
 * clause, fills a DataSet, and writes each row's columns into the structure passed by ref, so the
 * caller's copy is changed in place. Where a row carries its own index column (ID_REPEATER,
 * ID_ACTION, ID_ZONA, ID_GRUPPO and others), that value picks the array slot it lands in; the
 * panel loaders instead write one fixed slot, so the last matching row wins. Each loader returns
 * true on success, and on any exception it shows the message in a MessageBox and returns false,
 * keeping whatever fields were already written. Compatta and CompactAccessDB shrink the database
 * file by compacting it through the Jet engine into a temporary copy that then overwrites the
 * original.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

namespace FireGeniusPro {
	partial class Database
	{
        /// <summary>
        /// Loads the PANELPRG row for one node into that node's own Panel record and marks the node
        /// present or absent. IndexRepeater only filters the query here; the values go to
        /// Nodo[ID_NODO], not to a Repeater slot, which is what separates it from
        /// LoadPanelPrgRepeater. The connection comes from the caller and is neither opened nor
        /// closed by this method.
        /// </summary>
        public static bool LoadPanelPrg(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            OleDbCommand miocommand;
		    OleDbDataAdapter miodataadapter;
            DataSet miodataset= new DataSet();
			try
			{
				string sql = "";
				// The keys are ints, so each is appended as its decimal text: solution 1, cluster
				// 0, node 3, repeater 0 gives "... WHERE ID_SOLUZIONE=1 AND ID_CLUSTER=0 AND
				// ID_NODO=3 AND ID_REPEATER=0".
				sql = sql  + "SELECT * FROM PANELPRG " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + 
					" AND ID_REPEATER=" + IndexRepeater ;
				// crea un command
				miocommand = new OleDbCommand(sql,miaConn);
				// crea un OleDbDataAdapter
				miodataadapter = new OleDbDataAdapter(miocommand);
				// riempe il dataset con il datatable restituito nel comando
				miodataadapter.Fill(miodataset);

                // A query that matches nothing goes to the else branch, which marks the node
                // absent and leaves every Panel field with the value it already held.
                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    // The node is marked present before any column is converted, so if a later
                    // conversion throws, the node stays present with only part of its fields
                    // filled and the method returns false.
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IsPresente = true;
                    // All rows write the same slot, so when more than one row matches, the values
                    // of the last row in DataSet order are the ones kept.
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        // Convert.ToString turns a null column into an empty string, but the
                        // numeric conversions below throw on DBNull, so every column read without
                        // a DBNull check must hold a value or the whole load fails.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Label = Convert.ToString(rigaCorrente["LABEL"]);
                        // Byte fields accept only 0 to 255; a stored 300 raises an
                        // OverflowException, which ends in the catch below.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Info.Cabinet = Convert.ToByte(rigaCorrente["CABINET"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Info.Slot = Convert.ToByte(rigaCorrente["SLOT"]);
                        // UInt16 fields accept 0 to 65535; a negative stored value throws the same
                        // way.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.ClearSilenceTime = Convert.ToUInt16(rigaCorrente["CLEARSILENCETIME"]);
                        // The whole gas flag byte and each single gas flag are read from their own
                        // columns; none of them is derived from another here.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.Byte = Convert.ToByte(rigaCorrente["GASFLAGBYTE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.MuteGasAlarm = Convert.ToByte(rigaCorrente["MUTEGASALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.MuteGasPrealarm = Convert.ToByte(rigaCorrente["MUTEGASPREALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.MuteGasAlert = Convert.ToByte(rigaCorrente["MUTEGASALERT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.PopGasAlarm = Convert.ToByte(rigaCorrente["POPGASALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.PopGasPrelarm = Convert.ToByte(rigaCorrente["POPGASPRELALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.GasFlag.PopGasAlert = Convert.ToByte(rigaCorrente["POPGASALERT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.AfterExtinguishLockTime = Convert.ToByte(rigaCorrente["AFTEREXTIGUISHLOCKTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.EvacuateMode.Mode = Convert.ToByte(rigaCorrente["MODE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.EvacuateMode.InputGroups = Convert.ToByte(rigaCorrente["INPUTGROUPS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.RepeaterAddress = Convert.ToUInt16(rigaCorrente["REPEATERADDRESS"]);


                        // Eleven priorities are read from columns ACTIVEEVT1 to ACTIVEEVT11:
                        // indice 0 reads ACTIVEEVT1 and indice 10 reads ACTIVEEVT11, so
                        // ActiveEvtPriority must hold at least 11 entries.
                        for (int indice = 0; indice < 11; indice++ )
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.ActiveEvtPriority[indice] = Convert.ToByte(rigaCorrente["ACTIVEEVT" + Convert.ToString(indice + 1)]);
                        }

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.DimLCDOnMainFault = Convert.ToByte(rigaCorrente["DIMLCDONMAINFAULT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.TwoAlarmSkipPrealarm = Convert.ToByte(rigaCorrente["TWOALARMSKIPPREALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.BackupPanel = Convert.ToByte(rigaCorrente["BACKUPPANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.IsPanel = Convert.ToByte(rigaCorrente["ISPANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.LockSilence = Convert.ToByte(rigaCorrente["LOCKSILENCE"]);

                        // FaultDataPrg belongs to the node itself rather than to Panel and is read
                        // as a 32-bit value; the repeater loader does not read this column.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FaultDataPrg = Convert.ToUInt32(rigaCorrente["FAULTDATAPRG"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.BuzzerMute = Convert.ToByte(rigaCorrente["BUZZERMUTE"]);
                        // MODBUSTCPDISABLED is the only optional column in this row: when it is
                        // null the flag keeps its earlier value instead of being reset to zero.
                        // DBNull.Value is a single shared instance, so the reference comparison
                        // detects null correctly.
                        if (!(rigaCorrente["MODBUSTCPDISABLED"] == System.DBNull.Value))
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Panel.Flag.ModBusTcpDisabled = Convert.ToByte(rigaCorrente["MODBUSTCPDISABLED"]);
                        }

                    }
                }
                else
                {
                    RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].IsPresente  =false  ;
                }
				miocommand = null;
				miodataadapter = null;
				miocommand = null;
				miodataset=null ;
				return (true);
			}
			catch (Exception Errore)
			{
				// Any failure, whether from the query, a missing column, a null in a required
				// column, an out-of-range number or an index beyond an array, is shown to the user
				// and reported as false.
				MessageBox.Show (Errore.Message);
				return (false);
			}
        }
        /// <summary>
        /// Same query and column mapping as LoadPanelPrg, but the values go into
        /// Repeater[IndexRepeater].Panel of the node, so IndexRepeater both filters the rows and
        /// picks the slot. It does not touch IsPresente or FaultDataPrg, and when no row matches it
        /// leaves the structure unchanged and still returns true.
        /// </summary>
        public static bool LoadPanelPrgRepeater(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                sql = sql + "SELECT * FROM PANELPRG " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO +
                    " AND ID_REPEATER=" + IndexRepeater;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);

                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        // IndexRepeater must be within the Repeater array; otherwise the
                        // IndexOutOfRangeException is caught below and false is returned.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Label = Convert.ToString(rigaCorrente["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Info.Cabinet = Convert.ToByte(rigaCorrente["CABINET"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Info.Slot = Convert.ToByte(rigaCorrente["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.ClearSilenceTime = Convert.ToUInt16(rigaCorrente["CLEARSILENCETIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.Byte = Convert.ToByte(rigaCorrente["GASFLAGBYTE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlarm = Convert.ToByte(rigaCorrente["MUTEGASALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.MuteGasPrealarm = Convert.ToByte(rigaCorrente["MUTEGASPREALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlert = Convert.ToByte(rigaCorrente["MUTEGASALERT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlarm = Convert.ToByte(rigaCorrente["POPGASALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.PopGasPrelarm= Convert.ToByte(rigaCorrente["POPGASPRELALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlert = Convert.ToByte(rigaCorrente["POPGASALERT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.AfterExtinguishLockTime = Convert.ToByte(rigaCorrente["AFTEREXTIGUISHLOCKTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.EvacuateMode.Mode = Convert.ToByte(rigaCorrente["MODE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.EvacuateMode.InputGroups = Convert.ToByte(rigaCorrente["INPUTGROUPS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.RepeaterAddress = Convert.ToUInt16(rigaCorrente["REPEATERADDRESS"]);


                        // Same mapping as in the node loader: slot indice receives column
                        // ACTIVEEVT(indice+1), for 11 slots.
                        for (int indice = 0; indice < 11; indice++)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.ActiveEvtPriority[indice] = Convert.ToByte(rigaCorrente["ACTIVEEVT" + Convert.ToString(indice + 1)]);
                        }

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.DimLCDOnMainFault = Convert.ToByte(rigaCorrente["DIMLCDONMAINFAULT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.TwoAlarmSkipPrealarm = Convert.ToByte(rigaCorrente["TWOALARMSKIPPREALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.BackupPanel = Convert.ToByte(rigaCorrente["BACKUPPANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.IsPanel = Convert.ToByte(rigaCorrente["ISPANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.LockSilence = Convert.ToByte(rigaCorrente["LOCKSILENCE"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.BuzzerMute = Convert.ToByte(rigaCorrente["BUZZERMUTE"]);
                        // A null here leaves the repeater's ModBus flag as it was.
                        if (!(rigaCorrente["MODBUSTCPDISABLED"] == System.DBNull.Value))
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.Flag.ModBusTcpDisabled = Convert.ToByte(rigaCorrente["MODBUSTCPDISABLED"]);
                        }

                    }
                }
                else
                {
                    miocommand = null;
                }
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
        /// <summary>
        /// Reads every REPEATER row of the node without a repeater filter, and lets each row's
        /// ID_REPEATER choose the slot: a row with ID_REPEATER 2 sets Repeater[2].Label and
        /// Repeater[2].Flag.Enrolled. Slots with no row keep their previous values, and a
        /// duplicated ID leaves the last row's values.
        /// </summary>
        public static bool LoadRepeater(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                int Idx;
                sql = sql + "SELECT * FROM REPEATER " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);


                if (miodataset.Tables[0].Rows.Count > 0)
                {
                  foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        // The stored ID is used directly as a zero-based index with no offset; an
                        // ID past the end of Repeater throws, and rows handled before it stay
                        // written.
                        Idx = Convert.ToInt32(rigaCorrente["ID_REPEATER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[Idx].Label = Convert.ToString(rigaCorrente["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[Idx].Flag.Enrolled = Convert.ToByte(rigaCorrente["ENROLEED"]);
                    }
                }
                miocommand = null;
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
        /// <summary>
        /// Loads the actions of one node for one repeater index. IndexRepeater selects the
        /// ActionOfAction list and each row's ID_ACTION selects the entry inside it, so a row with
        /// ID_REPEATER 1 and ID_ACTION 5 fills ActionList.ActionOfAction[1].Action[5].
        /// </summary>
        public static bool LoadAction(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                int Idx;
                // The brackets make Jet treat the table name as an identifier rather than a
                // keyword; GROUP and PERIODICACTION are quoted the same way below.
                sql = sql + "SELECT * FROM [ACTION] WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + 
                    " AND ID_REPEATER=" + IndexRepeater;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);


                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        Idx = Convert.ToInt32(rigaCorrente["ID_ACTION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].Label = Convert.ToString(rigaCorrente["LABEL"]);
                        // How and What are single bytes and are copied as stored, with no check
                        // against a list of allowed codes.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].ActionElement.How = Convert.ToByte(rigaCorrente["HOW"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].ActionElement.What = Convert.ToByte(rigaCorrente["WHAT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].Cluster = Convert.ToByte(rigaCorrente["CLUSTER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].Panel = Convert.ToByte(rigaCorrente["PANEL"]);
                        // The target index is 16-bit while the block is 8-bit: IDX 300 fits, but
                        // BLOCK 300 throws an OverflowException.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].ActionElement.Where.Idx  = Convert.ToUInt16(rigaCorrente["IDX"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].ActionElement.Where.Block = Convert.ToByte(rigaCorrente["BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].ActionElement.For = Convert.ToUInt16(rigaCorrente["FOR"]);
                        // NextAction is copied as a plain number; nothing here checks that it
                        // names an action that was loaded.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].ActionList.ActionOfAction[IndexRepeater].Action[Idx].NextAction = Convert.ToUInt16(rigaCorrente["NEXTACTION"]);

                    }
                }
                miocommand = null;
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
        /// <summary>
        /// Loads all periodic actions of the node, with no repeater filter; each row's
        /// ID_PERIODICACTION is the slot in PeriodicAction, so a row with ID 3 fills
        /// PeriodicAction[3].
        /// </summary>
        public static bool LoadPeriodicAction(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                int Idx;
                sql = sql + "SELECT * FROM [PERIODICACTION] WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);


                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        Idx = Convert.ToInt32(rigaCorrente["ID_PERIODICACTION"]);
                        // Delay and Period are 16-bit, so each must lie between 0 and 65535 or the
                        // load stops with false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[Idx].Delay = Convert.ToUInt16(rigaCorrente["DELAY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[Idx].Period = Convert.ToUInt16(rigaCorrente["PERIOD"]);
                        // ActionIdx is stored as read and is not checked against the actions
                        // loaded by LoadAction.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[Idx].ActionIdx = Convert.ToUInt16(rigaCorrente["ACTIONIDX"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[Idx].Flag.Enabled = Convert.ToByte(rigaCorrente["ENABLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PeriodicAction[Idx].Flag.Now = Convert.ToByte(rigaCorrente["NOW"]);
                    }
                }
                miocommand = null;
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
        /// <summary>
        /// Loads the zones of the node; each row's ID_ZONA is the zero-based slot in Zone, and
        /// zones with no row keep their earlier values.
        /// </summary>
        public static bool LoadZone(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                int Idx;
                sql = sql + "SELECT * FROM ZONA " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);


                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        Idx = Convert.ToInt32(rigaCorrente["ID_ZONA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[Idx].Label = Convert.ToString(rigaCorrente["LABEL"]);
                        // Both times are 16-bit; a stored value outside 0 to 65535 ends the load
                        // with false, leaving earlier zones already filled.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[Idx].PreAlarmTime = Convert.ToUInt16(rigaCorrente["PREALARMTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[Idx].RecognizeTime = Convert.ToUInt16(rigaCorrente["RECOGNIZETIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[Idx].Flags.TwoPrealarmForceAlarm = Convert.ToByte(rigaCorrente["TWOPREALARMFORCEALARM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Zone[Idx].Flags.CorrelationTypeB = Convert.ToByte(rigaCorrente["CORRELATIONTYPEB"]);
                    }
                }
                miocommand = null;
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
        /// <summary>
        /// Loads the groups of the node; each row's ID_GRUPPO is the slot in Gruppi. GROUP is
        /// bracketed because it is an SQL keyword and would otherwise break the query.
        /// </summary>
        public static bool LoadGruppi(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                int Idx;
                sql = sql + "SELECT * FROM [GROUP] WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);


                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        Idx = Convert.ToInt32(rigaCorrente["ID_GRUPPO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Label = Convert.ToString(rigaCorrente["LABEL"]);
                        // Activation and deactivation times and the auto-alarm delay are each
                        // 16-bit, copied as stored.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].activation_time = Convert.ToUInt16(rigaCorrente["ACTIVATIONTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].deactivation_time = Convert.ToUInt16(rigaCorrente["DEACTIVATIONTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].AutoAlarmDelay = Convert.ToUInt16(rigaCorrente["AUTOALARMDELAY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.HornetGroup = Convert.ToByte(rigaCorrente["HORNETGROUP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.ClusterGroup = Convert.ToByte(rigaCorrente["CLUSTERGROUP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.enabled = Convert.ToByte(rigaCorrente["ENABLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.force_deactivation = Convert.ToByte(rigaCorrente["FORCE_DEACTIVATION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.LampFuncTest = Convert.ToByte(rigaCorrente["LAMPFUNCTEST"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.LampBattTest = Convert.ToByte(rigaCorrente["LAMPBATTTEST"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.LampRestMode = Convert.ToByte(rigaCorrente["LAMPRESTMODE"]);
                        // LAMPDIMMER, PROTECTED and DIMMING are optional: a null leaves the field
                        // unchanged, while every other group column must hold a value.
                        if (!(rigaCorrente["LAMPDIMMER"] == System.DBNull.Value))
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.LampDimmer = Convert.ToByte(rigaCorrente["LAMPDIMMER"]);
                        }
                        if (!(rigaCorrente["PROTECTED"] == System.DBNull.Value))
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Flags.Protected = Convert.ToByte(rigaCorrente["PROTECTED"]);
                        }
                        if (!(rigaCorrente["DIMMING"] == System.DBNull.Value))
                        {
                            // Dimming is stored on the group itself, not among its Flags.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Gruppi[Idx].Dimming = Convert.ToByte(rigaCorrente["DIMMING"]);
                        }
                    }
                }
                miocommand = null;
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
        /// <summary>
        /// Compacts the data database in place. It opens a connection to PathDataDB only to obtain
        /// its connection string, closes it, and passes that string with the same path to
        /// CompactAccessDB; when ApriChiudiConnessione returns false nothing is done.
        /// </summary>
        public static void Compatta()
        {
            OleDbConnection miaConn = new OleDbConnection();
            if (ApriChiudiConnessione(ref miaConn, "", "", AnchiseGeneral.PathDataDB(), true) == true)
			{
				string x = miaConn.ConnectionString;
				// The connection is closed before compacting because Jet's CompactDatabase needs
				// the source file not to be held open by this program.
				miaConn.Close();
                CompactAccessDB(x, AnchiseGeneral.PathDataDB());
            }
        }
        /// <summary>
        /// connectionString is the source of the compaction and mdwfilename is the file overwritten
        /// with the result, so both must refer to the same database. There is no return value; a
        /// failure is only shown in a MessageBox.
        /// </summary>
        public static void CompactAccessDB(string connectionString, string mdwfilename)
        {
            // Input:
            // 1. Connection String
            // 2. Access database filename
            // Compacts the loaded db into a temporary file and then
            // copies and replaces the the compacted file back.
            try
            {
                // Holds the two arguments of CompactDatabase, in the order the method expects:
                // source connection string first, destination second.
                object[] p;

			    // The Jet engine is reached through COM late binding by ProgID, so JRO must be
			    // registered on the machine. If it is not, GetTypeFromProgID returns null and the
			    // catch below shows the failure.
			    object objJRO = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
			    // The compacted copy is written to a file in the temporary folder. A copy left there
			    // by an earlier run is deleted first.
			    string tempfile = Path.Combine(Path.GetTempPath(), "tempdb.mdb");
			    // File.Delete does nothing when the file is missing, and CompactDatabase will not
			    // write over an existing destination, so this step lets a new run succeed.
			    File.Delete(tempfile);
			    // The destination is described by its own Jet 4.0 connection string, and Engine
			    // Type=5 selects the Jet 4 file format for the compacted copy.
			    p = new object[]{connectionString, @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + tempfile + ";Jet OLEDB:Engine Type=5"};
			    // The method is called by name at run time through reflection, because the JRO
			    // type is reached only through its COM ProgID.
			    objJRO.GetType().InvokeMember("CompactDatabase",BindingFlags.InvokeMethod ,null,objJRO,p);

                // The compacted copy overwrites the original file and is then deleted. If the
                // copy fails, the original file is left in place.
                File.Copy(tempfile, mdwfilename, true);
                File.Delete(tempfile);

                // Releases the COM object once compaction and copying have both finished; an
                // exception anywhere above jumps to the catch before this point.
                Marshal.ReleaseComObject(objJRO);
                objJRO = null;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        /// <summary>
        /// Loads one row (ID_ROW) of the node's group matrix. Each database row supplies one cell:
        /// ID_COLUMN picks the cell, and the value comes from the column whose name is VALUE
        /// followed by ID_COLUMN plus one.
        /// </summary>
        public static bool LoadGroupMatrix(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_ROW, OleDbConnection miaConn)
        {
            OleDbCommand miocommand;
            OleDbDataAdapter miodataadapter;
            DataSet miodataset = new DataSet();
            try
            {
                string sql = "";
                int Idx;
                sql = sql + "SELECT * FROM GROUPMATRIX " + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_ROW=" + ID_ROW;
                // crea un command
                miocommand = new OleDbCommand(sql, miaConn);
                // crea un OleDbDataAdapter
                miodataadapter = new OleDbDataAdapter(miocommand);
                // riempe il dataset con il datatable restituito nel comando
                miodataadapter.Fill(miodataset);


                if (miodataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rigaCorrente in miodataset.Tables[0].Rows)
                    {
                        Idx = Convert.ToInt32(rigaCorrente["ID_COLUMN"]);
                        // For example, ID_COLUMN 0 reads VALUE1 into Row[0] and ID_COLUMN 4 reads
                        // VALUE5 into Row[4]. A row whose matching VALUE column does not exist
                        // throws, and the method returns false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupMatrix[ID_ROW].Row[Idx] = Convert.ToByte(rigaCorrente["VALUE" + Convert.ToString(Idx + 1)]);
                    }
                }
                miocommand = null;
                miodataadapter = null;
                miocommand = null;
                miodataset = null;
                return (true);
            }
            catch (Exception Errore)
            {
                MessageBox.Show(Errore.Message);
                return (false);
            }
        }
	}
}
