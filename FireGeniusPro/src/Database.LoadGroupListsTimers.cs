/*
 * Copies one node's stored configuration from OLE DB tables into the in-memory tree
 * RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO], with one static loader per table. Each loader
 * builds a SELECT filtered by solution, cluster and node (LoadMYGROUPLIST_ITEM and LoadCode add
 * one more key), fills a DataSet through the caller's connection, and copies each row's columns
 * into the slot named by an ID column of that row. Every loader returns true when the query
 * succeeds, even with no rows. On any exception it shows the message in a message box and returns
 * false, and values copied from earlier rows stay in place.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {
        // ------------------------------------------------
        //  GROUPMATRIX
        // ------------------------------------------------
        public static bool LoadGroupMatrix1(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_ROW, System.Data.OleDb.OleDbConnection miaConn)
        {
            // Reads every GROUPMATRIX record of the node and writes it into the node's GrupMatrix.
            // RamGlobale is taken by ref, so the caller's own variable is the one being filled.
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                // The filter uses only solution, cluster and node, so every stored matrix row of
                // the node is loaded in this one call. The integers are placed into the SQL text
                // in their decimal form.
                string query = ""; query = "SELECT * FROM GROUPMATRIX "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                // Fill opens a closed connection and closes it again afterwards, and leaves an
                // already open connection open, so callers may pass the connection in either
                // state.
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The target matrix row comes from each record's own ID_ROW column. It
                        // must be a valid index into GrupMatrix, or the resulting
                        // IndexOutOfRangeException ends the load in the catch block.
                        int ID_ROW2 = Convert.ToInt32(dr["ID_ROW"]);

                        // Column VALUEn fills Row[n-1]. For example, i = 0 reads VALUE1 into
                        // Row[0] and i = 239 reads VALUE240 into Row[239]. Each value must convert
                        // to a byte in 0–255, and a DBNull or larger value throws.
                        for (int i = 0; i < 240; i++)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupMatrix[ID_ROW2].Row[i] = Convert.ToByte(dr["VALUE" + Convert.ToString(i + 1)]);
                        }
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                // No matching records leaves GrupMatrix untouched and still reports success.
                return true;
            }
            catch (Exception ex)
            {
                // Rows copied before the failing one are not rolled back, so a false result can
                // leave the node partly loaded.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        // ------------------------------------------------
        //  GROUPLIST
        // ------------------------------------------------
        public static bool LoadGROUPLIST(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            // Fills the node's GrupList entries from GROUPLIST, one entry for each record. Each
            // entry's position comes from the record, not from the order of the rows.
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                string query = ""; query = "SELECT * FROM GROUPLIST "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // ID_GROUPLIST indexes GrupList directly. If two records share an ID, the
                        // later row overwrites the earlier one.
                        int ID_GROUPLIST = Convert.ToInt32(dr["ID_GROUPLIST"]);

                        // GROUPID and NEXTGROUP are converted to UInt16, so stored values must lie
                        // in 0–65535 and must not be DBNull, or the conversion throws and the
                        // method returns false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupList[ID_GROUPLIST].GroupId = Convert.ToUInt16(dr["GROUPID"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].GrupList[ID_GROUPLIST].NextGroup = Convert.ToUInt16(dr["NEXTGROUP"]);
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        // ------------------------------------------------
        //  MYGROUPLIST
        // ------------------------------------------------
        public static bool LoadMYGROUPLIST(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            // Sets only the GroupId of each MyGrupList entry of the node. The entries' GroupIN and
            // GroupOUT lists are filled separately by LoadMYGROUPLIST_ITEM.
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                string query = ""; query = "SELECT * FROM MYGROUPLIST "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int ID_MYGROUPLIST = Convert.ToInt32(dr["ID_MYGROUPLIST"]);

                        // The slot is chosen by the record's ID_MYGROUPLIST column. Entries with
                        // no matching record keep whatever GroupId they already had.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[ID_MYGROUPLIST].GroupId = Convert.ToUInt16(dr["GROUPID"]);
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        // ------------------------------------------------
        //  MYGROUPLIST_ITEM
        // ------------------------------------------------
        public static bool LoadMYGROUPLIST_ITEM(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_MYGROUPLIST, int TYPE, System.Data.OleDb.OleDbConnection miaConn)
        {
            // Appends the input and output items of one MyGrupList entry, read from
            // MYGROUPLIST_ITEM. Which list each record goes to depends on its TYPEIO column.
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                // Filtering also on ID_MYGROUPLIST limits the result to the items of the single
                // entry passed in.
                string query = ""; query = "SELECT * FROM MYGROUPLIST_ITEM "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_MYGROUPLIST=" + ID_MYGROUPLIST
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Because of the filter, this ID equals the ID_MYGROUPLIST argument for
                        // every returned row.
                        int ID_MYGROUPLIST2 = Convert.ToInt32(dr["ID_MYGROUPLIST"]);

                        // TYPEIO 1 adds the record to GroupIN and TYPEIO 0 adds it to GroupOUT.
                        // Any other value is read but added to neither list. TYPEIO is converted
                        // to a byte, so a value above 255 throws.
                        if (Convert.ToByte(dr["TYPEIO"]) == 1)
                        {
                            // A fresh object is built for each record, so no two list items share
                            // one instance.
                            DrasaliaGeneral.T_GroupList_IN GroupIN = new DrasaliaGeneral.T_GroupList_IN();

                            GroupIN.A_panel_IN = Convert.ToInt32(dr["PANEL"]);
                            GroupIN.A_tipo_IN = Convert.ToInt32(dr["TIPO"]);
                            GroupIN.Modulo_IN = Convert.ToInt32(dr["MODULO"]);
                            GroupIN.Loop_IN = Convert.ToInt32(dr["LOOP"]);
                            GroupIN.indice_IN = Convert.ToInt32(dr["INDICE"]);
                            GroupIN.protocollo_IN = Convert.ToInt32(dr["PROTOCOLLO"]);
                            GroupIN.commontype_IN = Convert.ToInt32(dr["COMMONTYPE"]);

                            // Add appends rather than replaces, so loading the same entry twice
                            // leaves each item in the list twice.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[ID_MYGROUPLIST2].GroupIN.Add(GroupIN);
                        }
                        else if (Convert.ToByte(dr["TYPEIO"]) == 0)
                        {
                            DrasaliaGeneral.T_GroupList_OUT GroupOUT = new DrasaliaGeneral.T_GroupList_OUT();

                            GroupOUT.A_panel_OUT = Convert.ToInt32(dr["PANEL"]);
                            GroupOUT.A_tipo_OUT = Convert.ToInt32(dr["TIPO"]);
                            GroupOUT.Modulo_OUT = Convert.ToInt32(dr["MODULO"]);
                            GroupOUT.Loop_OUT = Convert.ToInt32(dr["LOOP"]);
                            GroupOUT.indice_OUT = Convert.ToInt32(dr["INDICE"]);
                            GroupOUT.protocollo_OUT = Convert.ToInt32(dr["PROTOCOLLO"]);
                            GroupOUT.commontype_OUT = Convert.ToInt32(dr["COMMONTYPE"]);

                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[ID_MYGROUPLIST2].GroupOUT.Add(GroupOUT);

                        }
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the node's Timers from TIMER, indexing each slot by the record's ID_TIMER column.
        /// Every column except LABEL must be non-null and fit its target type.
        /// </summary>
        public static bool LoadTimer(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                string query = ""; query = "SELECT * FROM TIMER "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Timers[ID_TIMER] must exist. A record whose ID is outside the array
                        // throws, and the slots filled before it stay filled.
                        int ID_TIMER = Convert.ToInt32(dr["ID_TIMER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Label = Convert.ToString(dr["LABEL"]);
                        // Fascia1 and Fascia2 each store a start and stop hour and a start and
                        // stop minute as separate bytes, taken from
                        // ORASTART/ORASTOP/MINSTART/MINSTOP with the band's suffix 1 or 2.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia1.OraStart = Convert.ToByte(dr["ORASTART1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia1.OraStop = Convert.ToByte(dr["ORASTOP1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia1.MinStart = Convert.ToByte(dr["MINSTART1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia1.MinStop = Convert.ToByte(dr["MINSTOP1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia2.OraStart = Convert.ToByte(dr["ORASTART2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia2.OraStop = Convert.ToByte(dr["ORASTOP2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia2.MinStart = Convert.ToByte(dr["MINSTART2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Fascia2.MinStop = Convert.ToByte(dr["MINSTOP2"]);
                        // DAY, MONTH and YEAR are each converted to a byte. A stored YEAR
                        // therefore has to lie in 0–255 for the conversion to succeed.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Day = Convert.ToByte(dr["DAY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Month = Convert.ToByte(dr["MONTH"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].Year = Convert.ToByte(dr["YEAR"]);
                        // The DayOfWeek fields, together with FESTIVI, NOFESTIVO and ENABLED, each
                        // take one byte column from the record.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Domenica = Convert.ToByte(dr["DOMENICA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Lunedi = Convert.ToByte(dr["LUNEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Martedi = Convert.ToByte(dr["MARTEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Mercoledi = Convert.ToByte(dr["MERCOLEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Giovedi = Convert.ToByte(dr["GIOVEDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Venerdi = Convert.ToByte(dr["VENERDI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Sabato = Convert.ToByte(dr["SABATO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Festivi = Convert.ToByte(dr["FESTIVI"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.NoFestivo = Convert.ToByte(dr["NOFESTIVO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].DayOfWeek.Enabled = Convert.ToByte(dr["ENABLED"]);
                        // The start and stop action IDs are 16-bit, so these columns accept
                        // 0–65535.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].StartActionId = Convert.ToUInt16(dr["STARTACTIONID"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ID_TIMER].StopActionId = Convert.ToUInt16(dr["STOPACTIONID"]);

                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the node's Triggers from the TRIGGER table, one slot for each record, indexed by
        /// the record's ID_TRIGGER column.
        /// </summary>
        public static bool LoadTrigger(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                // The filter uses solution, cluster and node, the same scope as the other
                // single-key loaders in this class.
                string query = ""; query = "SELECT * FROM TRIGGER "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int ID_TRIGGER = Convert.ToInt32(dr["ID_TRIGGER"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Label = Convert.ToString(dr["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Event_start = Convert.ToByte(dr["EVENT_START"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Event_stop = Convert.ToByte(dr["EVENT_STOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Panel = Convert.ToByte(dr["PANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Cluster = Convert.ToByte(dr["CLUSTER"]);
                        // ZONA_START and ZONA_END are read as a 16-bit start/end pair, unlike the
                        // point range below, which uses bytes.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Zona.Start = Convert.ToUInt16(dr["ZONA_START"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Zona.End = Convert.ToUInt16(dr["ZONA_END"]);
                        // POINT_BLOCK, POINT_START and POINT_END are each converted to a byte, so
                        // they must lie in 0–255.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Punto.Block = Convert.ToByte(dr["POINT_BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Punto.Address.Start = Convert.ToByte(dr["POINT_START"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Punto.Address.End = Convert.ToByte(dr["POINT_END"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Uscita.block = Convert.ToByte(dr["OUT_BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Uscita.address = Convert.ToByte(dr["OUT_ADDRESS"]);
                        // MODE, ACTIVATIONEVT and SIGNAL fill the trigger's Option group, one byte
                        // each.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Option.Mode = Convert.ToByte(dr["MODE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Option.ActivationEvt = Convert.ToByte(dr["ACTIVATIONEVT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ID_TRIGGER].Option.Signal = Convert.ToByte(dr["SIGNAL"]);
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the node's Logger.Elements from LOGGERELEMENT, indexing each slot by the record's
        /// ID_LOGGERELEMENT column.
        /// </summary>
        public static bool LoadLoggerElements(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                string query = ""; query = "SELECT * FROM LOGGERELEMENT "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int ID_LOGGERELEMENT = Convert.ToInt32(dr["ID_LOGGERELEMENT"]);

                        // ID_EVENT fits in a byte, while POINT and ZONA below are read as UInt16.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].EventId = Convert.ToByte(dr["ID_EVENT"]); ;
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Panel = Convert.ToByte(dr["PANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Cluster = Convert.ToByte(dr["CLUSTER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Point = Convert.ToUInt16(dr["POINT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Block = Convert.ToByte(dr["BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Zone = Convert.ToUInt16(dr["ZONA"]);
                        // Convert.ToString turns a DBNull label into an empty string, so null
                        // labels load without error. The numeric columns throw on DBNull.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].PanelLabel = Convert.ToString(dr["PANEL_LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].ZoneLabel = Convert.ToString(dr["ZONE_LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].PointLabel = Convert.ToString(dr["POINT_LABEL"]);
                        // TIMEDATE is read as an unsigned 32-bit integer, so the stored value must
                        // be non-negative and at most 4294967295.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].TimeDate = Convert.ToUInt32(dr["TIMEDATE"]);
                        // RESTORED, ACKED, EMPTY and SEQUENCE fill the element's Control group,
                        // one byte each.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Control.Restored = Convert.ToByte(dr["RESTORED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Control.Acked = Convert.ToByte(dr["ACKED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Control.Empty = Convert.ToByte(dr["EMPTY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Logger.Elements[ID_LOGGERELEMENT].Control.Sequence = Convert.ToByte(dr["SEQUENCE"]);
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the code entries of one repeater of the node from CODE into
        /// CodiciList.CodeOfCode[IndexRepeater].Codici.
        /// </summary>
        public static bool LoadCode(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn, int IndexRepeater)
        {
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                // ID_REPEATER narrows the rows to the repeater whose index is also used below to
                // pick CodeOfCode.
                string query = ""; query = "SELECT * FROM CODE "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO
                                                + " AND ID_REPEATER=" + IndexRepeater;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int ID_CODE = Convert.ToInt32(dr["ID_CODE"]);

                        // The slot comes from the record's ID_CODE column. A repeated ID
                        // overwrites the earlier record's values.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CodiciList.CodeOfCode[IndexRepeater].Codici[ID_CODE].Label = Convert.ToString(dr["LABEL"]);

                        // Each of the first five characters of DIGIT is parsed on its own as a
                        // byte. For example, "30719" gives Digit = {3, 0, 7, 1, 9}. A string
                        // shorter than five characters, or a character that is not a number,
                        // throws and sends the method to the catch block.
                        for (int i = 0; i < 5; i++)
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CodiciList.CodeOfCode[IndexRepeater].Codici[ID_CODE].Digit[i] = Convert.ToByte(dr["DIGIT"].ToString().Substring(i,1));

                        // LEVEL is converted to a byte and stored after the digits of the same
                        // code.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CodiciList.CodeOfCode[IndexRepeater].Codici[ID_CODE].Level = Convert.ToByte(dr["LEVEL"]);
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the node's single Hornet structure from the HORNET table. The records carry no
        /// slot index.
        /// </summary>
        public static bool LoadHornet(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                string query = ""; query = "SELECT * FROM HORNET "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Every record writes the same fields, so when several records match, the
                    // values of the last row read remain.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The serial number comes from the column spelled SERILANUMBER and is read
                        // as UInt32. SLOT, POSITION and ENROLLED are bytes.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.SerialNumber = Convert.ToUInt32(dr["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.SLot = Convert.ToByte(dr["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.Position = Convert.ToByte(dr["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(dr["ENROLLED"]); ;
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.CanChannel = Convert.ToByte(dr["CANCHANNEL"]); ;
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BitRate = Convert.ToUInt32(dr["BITRATE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.Address = Convert.ToByte(dr["ADDRESS"]);

                        // PANELCONFIG is cut into six 8-character pieces at offsets 0, 8, 16, 24,
                        // 32 and 40; for example, i = 2 takes Substring(16, 8). The string must
                        // therefore hold at least 48 characters. Each piece goes through
                        // ConvertAny2Any with 2 and 10, and the result must convert to a byte in
                        // 0–255.
                        for (int i = 0; i < 6; i++)
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.PanelConfig[i] = Convert.ToByte(DrasaliaFunction.ConvertAny2Any(Convert.ToString(dr["PANELCONFIG"]).Substring(i * 8, 8), 2, 10));  
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the node's CanStatus from CANSTATUS. Like LoadHornet, it targets one structure
        /// rather than an indexed array.
        /// </summary>
        public static bool LoadCANSTATUS(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand comando;
            System.Data.OleDb.OleDbDataAdapter oledbAdapter;
            System.Data.DataSet ds = new DataSet();

            try
            {
                string query = ""; query = "SELECT * FROM CANSTATUS "
                                                + " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE
                                                + " AND ID_CLUSTER=" + ID_CLUSTER
                                                + " AND ID_NODO=" + ID_NODO;

                comando = new System.Data.OleDb.OleDbCommand(query, miaConn);
                oledbAdapter = new System.Data.OleDb.OleDbDataAdapter(comando);
                oledbAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // With no slot index in the records, each matching row overwrites the same
                    // fields, and the last row read wins.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The FLAGS column is stored into Flags.Changed.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Flags.Changed = Convert.ToByte(dr["FLAGS"]);
                        // DOUBLEADDRESS, INVALIDADDRESS, NOTCONFIGUREADDRESS and MISSINGMODULE
                        // each fill one ByBit field of MultiPacketCommand as a whole byte.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.DoubleAddress = Convert.ToByte(dr["DOUBLEADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.InvalidAddress = Convert.ToByte(dr["INVALIDADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.notConfiguredAddress = Convert.ToByte(dr["NOTCONFIGUREADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.MissingModule = Convert.ToByte(dr["MISSINGMODULE"]);
                    }
                }

                comando = null;
                oledbAdapter = null;
                comando = null;
                ds = null;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // As in the other loaders, the caller only receives false. The exception text is
                // shown to the user and is not passed back.
                return false;
            }
        }
    }
}
