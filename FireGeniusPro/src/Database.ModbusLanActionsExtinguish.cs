/*
 * Copies one panel node's configuration between the in-memory RamGlobale structure and database
 * tables, keyed by solution, cluster and node ids. Each Save method follows the same sequence:
 * select the rows for that key, delete them if any exist, then insert fresh rows built from
 * RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO]. A save therefore replaces the node's stored
 * rows rather than adding to them. LoadBACNET goes the other way, reading BACNET rows and
 * appending them to the node's four BACnet lists. Every method shows any exception in a message
 * box and returns false, otherwise true; the Save methods call ExecuteNonQuery, so the caller must
 * pass an open connection, and nothing here closes it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace FireGeniusPro
{
    partial class Database
    {
        //################################ RS485 and MODBUS ##############################
        public static bool SaveMODBUSADD(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            string sqlQuery;

            bool rowsExist = false;

            try 
            {
                //Controllo esistenza
                sqlQuery = "";
                // Only the row count of this query is used, to decide whether the delete below
                // runs. The solution id is read from RamGlobale.Soluzione rather than passed in,
                // so the rows written belong to RamGlobale.Soluzione.ID_SOLUZIONE.
                sqlQuery += "SELECT * FROM MODBUSADD " +
                    " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                    " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO;


                myCommand = new OleDbCommand(sqlQuery, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand); ;
                myAdapter.Fill(ds);

                // rowsExist is true as soon as one or more rows match the three keys.
                if (ds.Tables[0].Rows.Count == 0) rowsExist = false;
                else rowsExist = true;

                myCommand = null;
                myAdapter = null;

                if (rowsExist)
                {
                    sqlQuery = "";
                    // DELETE * FROM is the Access/Jet form of delete. It removes every row for
                    // this solution, cluster and node, so the single row inserted below becomes
                    // the only one for the key.
                    sqlQuery += "DELETE * FROM MODBUSADD " +
                        " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;


                    myCommand = new OleDbCommand(sqlQuery, miaConn);
                    myCommand.ExecuteNonQuery();

                }

                sqlQuery = "";
                sqlQuery += "INSERT INTO [MODBUSADD] " +
                "([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO]";
                // Runs i = 1 to 48, naming columns ADD1 to ADD48 after the three key columns.
                for (int i = 1; i < 49; i++)
                {
                    sqlQuery += ",[ADD" + i.ToString() + "]";
                }
                sqlQuery += ") values (";
                sqlQuery += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                sqlQuery += ID_CLUSTER + ",";
                sqlQuery += ID_NODO;
                // Values come from BmsPrg[0] to BmsPrg[47], so ADD1 holds BmsPrg[0] and ADD48
                // holds BmsPrg[47]. Both loops must keep the same count of 48, or the column list
                // and the value list stop matching. BmsPrg needs at least 48 elements; a shorter
                // array throws here, after the delete has already run.
                for (int i = 0; i < 48; i++)
                {
                    sqlQuery += "," + (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].BmsPrg[i]);
                }
                sqlQuery += ")";

                myCommand = new OleDbCommand(sqlQuery, miaConn);
                myCommand.ExecuteNonQuery();


                myCommand = null;
                ds = null;

                return true;
            }

            catch (Exception ex)
            {
                // No transaction wraps the steps, so a failure leaves in place whatever earlier
                // statements did, for example an executed delete with no insert.
                MessageBox.Show(ex.Message);
                return false;
            }

        }
        //################################ BACNET BACKUP AND RESTORE ##############################
        public static bool LoadBACNET(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            string sqlQuery;

            try
            {
                //Controllo esistenza
                sqlQuery = "";
                // Filters on the ID_SOLUZIONE parameter, unlike the Save methods, which read the
                // solution id from RamGlobale.Soluzione.
                sqlQuery += "SELECT * FROM BACNET " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                    " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO;


                myCommand = new OleDbCommand(sqlQuery, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand); ;
                myAdapter.Fill(ds);

                // With no matching rows nothing is added and the method still returns true.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        //Tipo 1=LSP  2=LSZ  3=BO  4=BI
                        int Type_BACNET = Convert.ToInt32(dr["TIPO_BACNET"]);
                        // TIPO_BACNET picks the target list: 1 goes to Bacnet_lsp, 2 to
                        // Bacnet_lsz, 3 to Bacnet_bo and 4 to Bacnet_bi. Any other value skips the
                        // row without notice. A DBNull TIPO_BACNET makes Convert.ToInt32 throw,
                        // which ends the whole load with false.
                        if (Type_BACNET == 1)
                        {
                            AnchiseGeneral.T_Bacnet_lsp bacnet_lsp_new = new AnchiseGeneral.T_Bacnet_lsp();
                            // Convert.ToUInt16 and Convert.ToByte throw OverflowException for
                            // values out of range, such as a COUNTER of 300. That ends the load
                            // with false, and entries already appended from earlier rows stay in
                            // the lists. Convert.ToString turns a DBNull LABEL into an empty
                            // string.
                            bacnet_lsp_new.index = Convert.ToUInt16(dr["INDEX"]);
                            bacnet_lsp_new.Counter = Convert.ToByte(dr["COUNTER"]);
                            bacnet_lsp_new.Type = Convert.ToByte(dr["TYPE"]);
                            bacnet_lsp_new.Panel = Convert.ToByte(dr["PANEL"]);
                            bacnet_lsp_new.Label = Convert.ToString(dr["LABEL"]);
                            // Entries are appended and the lists are never cleared here, so
                            // existing entries are kept and a second load for the same node adds
                            // the same rows again.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_lsp.Add(bacnet_lsp_new);
                        }
                        else if (Type_BACNET == 2)
                        {
                            AnchiseGeneral.T_Bacnet_lsz bacnet_lsz_new = new AnchiseGeneral.T_Bacnet_lsz();
                            bacnet_lsz_new.index = Convert.ToUInt16(dr["INDEX"]);
                            // LSZ rows read ZONA and have no COUNTER or TYPE, unlike the other
                            // three kinds.
                            bacnet_lsz_new.Zona = Convert.ToUInt16(dr["ZONA"]);
                            bacnet_lsz_new.Panel = Convert.ToByte(dr["PANEL"]);
                            bacnet_lsz_new.Label = Convert.ToString(dr["LABEL"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_lsz.Add(bacnet_lsz_new);
                        }
                        else if (Type_BACNET == 3)
                        {
                            // BO and BI entries take the same five columns as LSP: INDEX, COUNTER,
                            // TYPE, PANEL and LABEL.
                            AnchiseGeneral.T_Bacnet_bo bacnet_bo_new = new AnchiseGeneral.T_Bacnet_bo();
                            bacnet_bo_new.index = Convert.ToUInt16(dr["INDEX"]);
                            bacnet_bo_new.Counter = Convert.ToByte(dr["COUNTER"]);
                            bacnet_bo_new.Type = Convert.ToByte(dr["TYPE"]);
                            bacnet_bo_new.Panel = Convert.ToByte(dr["PANEL"]);
                            bacnet_bo_new.Label = Convert.ToString(dr["LABEL"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_bo.Add(bacnet_bo_new);
                        }
                        else if (Type_BACNET == 4)
                        {
                            AnchiseGeneral.T_Bacnet_bi bacnet_bi_new = new AnchiseGeneral.T_Bacnet_bi();
                            bacnet_bi_new.index = Convert.ToUInt16(dr["INDEX"]);
                            bacnet_bi_new.Counter = Convert.ToByte(dr["COUNTER"]);
                            bacnet_bi_new.Type = Convert.ToByte(dr["TYPE"]);
                            bacnet_bi_new.Panel = Convert.ToByte(dr["PANEL"]);
                            bacnet_bi_new.Label = Convert.ToString(dr["LABEL"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_bi.Add(bacnet_bi_new);
                        }
                    }
                }

                myAdapter = null;
                myCommand = null;
                ds = null;

                return true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }


        //################################ SAVE REMOTE LAN ACTION ##############################
        public static bool SaveREMOTELANACTION(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            string sqlQuery;

            bool rowsExist = false;

            try
            {
                //Controllo esistenza
                sqlQuery = "";
                // Same existence check as in SaveMODBUSADD, this time against REMOTELANACTION.
                sqlQuery += "SELECT * FROM REMOTELANACTION " +
                    " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                    " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO;


                myCommand = new OleDbCommand(sqlQuery, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand); ;
                myAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count == 0) rowsExist = false;
                else rowsExist = true;

                myCommand = null;
                myAdapter = null;

                if (rowsExist)
                {
                    sqlQuery = "";
                    // Clears every LAN action row for the node, so the 100 inserts below become
                    // the node's complete set.
                    sqlQuery += "DELETE * FROM REMOTELANACTION " +
                        " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;


                    myCommand = new OleDbCommand(sqlQuery, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                // The loop count of 100 must match the length of LanActionPrg, which is indexed by i.
                for (int i = 0; i < 100; i++)
                {
                    // Each iteration builds and runs its own INSERT, so every save writes 100
                    // rows, whether or not an entry holds data. ID_REMOTELANACTION receives i,
                    // from 0 to 99.
                    sqlQuery = "";
                    sqlQuery += "INSERT INTO [REMOTELANACTION] " +
                        "([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REMOTELANACTION], [ID_LAN], [MASKIP], [FROMZONE], [TOZONE], [FROMEVENT], [TOEVENT], [FROMPOINT], [TOPOINT], [BLOCK], [CLUSTER], [PANEL], [CODICEEVENTO], [CAMERA], [PRESET1], [PRESET2], [ATTACH], [BODYIDX], [FLAGS]) values (";
                    sqlQuery += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlQuery += ID_CLUSTER + ",";
                    sqlQuery += ID_NODO + ",";
                    sqlQuery += i + ",";
                    // The ID_LAN column receives ID_NODO, the same value as the ID_NODO column.
                    sqlQuery += ID_NODO + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].MaskIP + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.FromZone + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.ToZone + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.FromEvent + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.ToEvent + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.FromPoint + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.ToPoint + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.Block + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.Cluster + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.Panel + ",";
                    string DummyString = "";
                    // LeggiStringa fills DummyString through its ref parameter from CodiceEvento,
                    // called with 0 and 4. The text enters the command as a parameter value, not
                    // as part of the SQL text.
                    LeggiStringa(ref DummyString, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.CodiceEvento, 0, 4);
                    // This ? is the statement's only placeholder, so it binds to the single
                    // parameter added after the command is built.
                    sqlQuery += "?,";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].Camera.camera + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].Camera.preset1 + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].Camera.preset2 + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].Attach + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyIdx + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[i].BodyAction.Flags;

                    sqlQuery += ")";

                    myCommand = new OleDbCommand(sqlQuery, miaConn);
                    // OLE DB binds parameters by position, not by name, so @CODICEEVENTO is only a
                    // label. A null DummyString is stored as an empty string.
                    myCommand.Parameters.AddWithValue("@CODICEEVENTO", DummyString ?? "");

                    myCommand.ExecuteNonQuery();

                }



                myCommand = null;
                ds = null;

                return true;
            }

            catch (Exception ex)
            {
                // As in the other Save methods, rows inserted before a failing iteration stay in
                // the table, and the earlier delete is not undone.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        public static bool SaveADDRESSBOOK(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            string sqlQuery;

            bool rowsExist = false;

            try
            {
                //Controllo esistenza
                sqlQuery = "";
                sqlQuery += "SELECT * FROM ADDRESSBOOK " +
                    " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                    " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO;


                myCommand = new OleDbCommand(sqlQuery, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand); ;
                myAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count == 0) rowsExist = false;
                else rowsExist = true;

                myCommand = null;
                myAdapter = null;

                if (rowsExist)
                {
                    sqlQuery = "";
                    // Clears the node's address book rows before the 32 inserts below.
                    sqlQuery += "DELETE * FROM ADDRESSBOOK " +
                        " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;


                    myCommand = new OleDbCommand(sqlQuery, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                // All 32 recipients are written, with ID_ADDRESSBOOK from 0 to 31, including
                // entries that hold no data.
                for (int i = 0; i < 32; i++)
                {
                    // Collects the text values in the order their ? placeholders appear: LABEL,
                    // ADDRESS, CODICECLIENTE, KEY. Because OLE DB binds by position, a new
                    // placeholder needs its value added at the matching place in this list.
                    List<object> parameters = new List<object>();
                    sqlQuery = "";
                    sqlQuery += "INSERT INTO [ADDRESSBOOK] " +
                        "([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_ADDRESSBOOK], [ID_LAN], [LABEL], [TIPO], [ADDRESS], [CODICECLIENTE], [PORT], [ENCRYPTION], [KEY]) values (";
                    sqlQuery += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlQuery += ID_CLUSTER + ",";
                    sqlQuery += ID_NODO + ",";
                    sqlQuery += i + ",";
                    // As in SaveREMOTELANACTION, ID_LAN receives the node id.
                    sqlQuery += ID_NODO + ",";
                    sqlQuery += "?,";
                    // A null Label is stored as an empty string.
                    parameters.Add(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].Label ?? "");
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].Tipo + ",";
                    string DummyString = "";
                    // Address is read with LeggiStringa called with 0 and 100; CodCliente below
                    // uses 0 and 6, and Key uses 0 and 32.
                    LeggiStringa(ref DummyString, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].Address, 0, 100);
                    sqlQuery += "?,";
                    parameters.Add(DummyString ?? "");
                    // DummyString is set back to empty before each LeggiStringa call, so every
                    // call starts from the same empty value.
                    DummyString = "";
                    LeggiStringa(ref DummyString, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].CodCliente, 0, 6);
                    sqlQuery += "?,";
                    parameters.Add(DummyString ?? "");
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].Port + ",";
                    sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].Encryption + ",";
                    DummyString = "";
                    LeggiStringa(ref DummyString, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[i].Key, 0, 32);
                    sqlQuery += "?";
                    parameters.Add(DummyString ?? "");


                    sqlQuery += ")";

                    myCommand = new OleDbCommand(sqlQuery, miaConn);
                    for (int p = 0; p < parameters.Count; p++)
                    {
                        // The names @p0 to @p3 are only labels; the list index decides which ?
                        // each value fills. For example, parameters[1] fills the ADDRESS
                        // placeholder and parameters[3] fills KEY.
                        myCommand.Parameters.AddWithValue("@p" + p, parameters[p]);
                    }

                    myCommand.ExecuteNonQuery();

                }



                myCommand = null;
                ds = null;

                return true;
            }

            catch (Exception ex)
            {
                // Reports the error and returns false; address book rows deleted or inserted
                // before the failure are not restored.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        public static bool SaveEXTINGUISHMODULE(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;
            DataSet ds = new DataSet();
            string sqlQuery;

            bool rowsExist = false;

            try
            {
                //Controllo esistenza
                sqlQuery = "";
                sqlQuery += "SELECT * FROM EXTINGUISHMODULE " +
                    " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                    " AND ID_CLUSTER=" + ID_CLUSTER +
                    " AND ID_NODO=" + ID_NODO;


                myCommand = new OleDbCommand(sqlQuery, miaConn);
                myAdapter = new OleDbDataAdapter(myCommand); ;
                myAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count == 0) rowsExist = false;
                else rowsExist = true;

                myCommand = null;
                myAdapter = null;

                if (rowsExist)
                {
                    sqlQuery = "";
                    // Removes every module row for the node first, so a module that is no longer
                    // enrolled drops out of the table after the save.
                    sqlQuery += "DELETE * FROM EXTINGUISHMODULE " +
                        " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                        " AND ID_CLUSTER=" + ID_CLUSTER +
                        " AND ID_NODO=" + ID_NODO;


                    myCommand = new OleDbCommand(sqlQuery, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                // Walks all 24 extinguishing module slots of the node.
                for (int i = 0; i < 24; i++)
                {
                    // Only slots with Enrolled equal to 1 get a row, and ID_EXTINGUISHMODULE keeps
                    // the slot index i. For example, if only slots 0 and 5 are enrolled, the table
                    // gets two rows with ids 0 and 5, and no rows for the other slots.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                    {
                        sqlQuery = "";
                        sqlQuery += "INSERT INTO [EXTINGUISHMODULE] " +
                            "([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_EXTINGUISHMODULE], [SERIALNUMBER], [SLOT], [POSITION], [ENROLLED], [LABEL], [GROUPBYEXT], [GROUPPREEXT], [GROUPAUTOEXT], [GROUPMANUALEXT], [GROUPMANUALSTOP], [GROUPEXTERNALSTOP], [GROUPBYFAULT], [GROUPTOEXT], [ACTIONONEXT], [ACTIONONPREEXT], [ACTIONAUTOEXT], [ACTIONONMANUALEXT], [AUTOPREEXTINGUISHTIME], [MANUALPREEXTINGUISHTIME], [VALVETIME], [AFTEREXTWAITTIME], [AFTERCHECKWAITTIME], [PRESSOSTATEASFLOWSWITCH], [USECONFIRM], [LOCALSTOPMODE], [NACPATTERN1], [LENGTH1], [NACPATTERN2], [LENGTH2], [NACPATTERN3], [LENGTH3], [NACPATTERN4], [LENGTH4], [LEVELBYEXT], [LEVELBYPREEXT], [LEVELBYAUTOEXT], [LEVELBYMANUALEXT], [LEVELBYMANUALSTOP], [LEVELBYEXTERNALSTOP], [LEVELBYFAULT]) values (";
                        sqlQuery += RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        sqlQuery += ID_CLUSTER + ",";
                        sqlQuery += ID_NODO + ",";
                        sqlQuery += i + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].BoardCfg.SerialNumber + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].BoardCfg.SLot + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].BoardCfg.Position + ",";
                        // Always 1 for rows written here, because of the check above.
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled + ",";
                        // Placeholder for LABEL, bound after the command is created.
                        sqlQuery += "?,";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByPreExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByAutoExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByManualExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByManualStop + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByExternalStop + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupByFault + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.GroupToExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.ActionOnExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.ActionOnPreExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.ActionOnAutoExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.ActionOnManualExt + ",";
                        // The value list must follow the column list exactly: the ModuleOnly
                        // timers come after the ActionOn columns, matching AUTOPREEXTINGUISHTIME
                        // to AFTERCHECKWAITTIME.
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.AutoPreExtinguishTime + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.ManualPreExtinguishTime + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.ValveTime + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.AfterExtWaitTime + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.AfterCheckWaitTime + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.Flag.PressostateAsFlowswitch + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.Flag.UseConfirm + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.Flag.LocalStopMode + ",";
                        // OutPattern[0] to OutPattern[3] map to NACPATTERN1/LENGTH1 through
                        // NACPATTERN4/LENGTH4, so OutPattern needs at least four elements.
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[0].NacPattern + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[0].Length + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[1].NacPattern + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[1].Length + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[2].NacPattern + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[2].Length + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[3].NacPattern + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].ModuleOnly.OutPattern[3].Length + ",";
                        // The LevelBy values come last, matching the last seven columns,
                        // LEVELBYEXT to LEVELBYFAULT, in the column list.
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByPreExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByAutoExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByManualExt + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByManualStop + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByExternalStop + ",";
                        sqlQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].PanelOnly.LevelByFault + ")";

                        myCommand = new OleDbCommand(sqlQuery, miaConn);
                        // This LABEL value is the only parameter, so it binds to the single ? by
                        // position. A null Label is stored as an empty string.
                        myCommand.Parameters.AddWithValue("@LABEL", RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[i].Label ?? "");

                        myCommand.ExecuteNonQuery();
                    }

                }



                myCommand = null;
                ds = null;

                return true;
            }

            catch (Exception ex)
            {
                // Reports the error and returns false; module rows already deleted or inserted
                // before the failure stay as they are.
                MessageBox.Show(ex.Message);
                return false;
            }

        }
    }
}
