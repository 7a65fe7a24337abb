/*
 * Loads stored configuration rows into the in-memory structure RamGlobale. Each public method
 * selects the rows of one table that match a solution, cluster, node and LAN or extinguish-module
 * key, then copies each column into the matching field under
 * RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO]. The LAN and address-book loaders fill the
 * node's Lan member. The four extinguish loaders fill Extinguish[ID_EXTINGUISHMODULE], split
 * between its PanelModule and ModuleOnly parts. Every method builds the query text, fills a
 * DataSet through an OleDbDataAdapter on the caller's connection and walks the rows, returning
 * true on success or showing the exception message and returning false. No method reads what
 * another writes, but every indexed container they target must already exist in RamGlobale.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Copies the LAN row for the given key into Nodo[ID_NODO].Lan. ID_LAN only filters the
        /// query and never picks a target slot, so if several rows matched, each would overwrite
        /// the same fields and the last row read would win. RamGlobale is taken by ref, so the
        /// writes reach the caller's variable even when Tag_RAM_Globale is a value type.
        /// </summary>
        public static bool LoadLAN(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LAN, System.Data.OleDb.OleDbConnection miaConn)
        {

            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            // Fill adds a result table even when no row matches, so Tables[0] exists below for an
            // empty result as well.
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;

                //pool della lan
                strToExecute = "SELECT * FROM LAN " +
                    " " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LAN=" + ID_LAN + "";
                // Each call builds its own command and adapter on the caller's connection, and the
                // WHERE clause keys on all four IDs.
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                // Fill opens miaConn if it is closed and closes it again afterward. An already
                // open connection is left open, so the caller keeps ownership of it.
                myAccessDataAdapter.Fill(ds);


                // With no matching row, nothing in RamGlobale changes and the method still returns
                // true, so a true result does not mean data was found.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {

                        indiceric = Convert.ToInt32(FIRIGHT["ID_LAN"]);
                        // Each Convert call throws InvalidCastException on DBNull, or
                        // OverflowException when the value does not fit the target type. The catch
                        // then returns false, but fields already assigned from this row stay
                        // changed. Example: SERILANUMBER 12345 with SLOT 300 sets SerialNumber to
                        // 12345, then ToByte(300) throws, so Position and every later field keep
                        // their old values.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.SerialNumber = Convert.ToUInt32(FIRIGHT["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.SLot = Convert.ToByte(FIRIGHT["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.Position = Convert.ToByte(FIRIGHT["POSITION"]);                   
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(FIRIGHT["ENROLLED"]);
                        // The four addresses are read as whole UInt32 column values, not parsed
                        // from dotted text. A negative stored number makes Convert.ToUInt32 throw
                        // OverflowException.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.ip = Convert.ToUInt32(FIRIGHT["IP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.subnet_mask = Convert.ToUInt32(FIRIGHT["SUBNETMASK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.gateway = Convert.ToUInt32(FIRIGHT["GATEWAY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.dns = Convert.ToUInt32(FIRIGHT["DNS"]);
                        // Ports must fit 0 to 65535. A stored 70000 would overflow and abort the
                        // whole load with false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.com_port = Convert.ToUInt16(FIRIGHT["COMPORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.web_port = Convert.ToUInt16(FIRIGHT["WEBPORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.ssl_port = Convert.ToUInt16(FIRIGHT["SSLPORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.Regulator = Convert.ToByte(FIRIGHT["REGULATOR"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.Flags = Convert.ToByte(FIRIGHT["FLAGS"]);
                        // The column suffix is one more than the array index, so MAC1 goes to
                        // MAC[0] and MAC5 goes to MAC[4].
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[0] = Convert.ToByte(FIRIGHT["MAC1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[1] = Convert.ToByte(FIRIGHT["MAC2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[2] = Convert.ToByte(FIRIGHT["MAC3"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[3] = Convert.ToByte(FIRIGHT["MAC4"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[4] = Convert.ToByte(FIRIGHT["MAC5"]);
                        // ScriviStringa receives the column text, a ref to the destination field
                        // and a length argument, 50 here. ToString on a DBNull column yields an
                        // empty string, so a null text column does not throw at this step.
                        ScriviStringa(FIRIGHT["USERWEB"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.auth.user, 50);
                        ScriviStringa(FIRIGHT["PASSWEB"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.auth.pass, 50);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.smtp_port = Convert.ToUInt16(FIRIGHT["SMTPORT"]);
                        ScriviStringa(FIRIGHT["SMTP"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.smtp, 100);
                        ScriviStringa(FIRIGHT["USERSMTP"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.user, 100);
                        ScriviStringa(FIRIGHT["PASSSMTP"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.pass, 50);
                        ScriviStringa(FIRIGHT["SENDER"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.sender, 100);
                        ScriviStringa(FIRIGHT["SUBJECT"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.subject, 50);
                        // This is an unboxing cast, not a Convert call. It succeeds only if the
                        // column's stored type is exactly the enum's underlying type; DBNull or
                        // any other numeric type throws InvalidCastException. The same holds for
                        // AUTHMODE and PROTODNS below.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.ssl = (AnchiseGeneral.T_SSL_Mode)FIRIGHT["SSLMODE"];
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.auth = (AnchiseGeneral.T_AutenticationMode)FIRIGHT["AUTHMODE"];
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.refresh = Convert.ToUInt16(FIRIGHT["REFRESHDNS"]);
                        ScriviStringa(FIRIGHT["DOMINIODNS"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.domain, 100);
                        ScriviStringa(FIRIGHT["USERDNS"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.user, 50);
                        ScriviStringa(FIRIGHT["PASSDNS"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.pass, 50);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.proto = (AnchiseGeneral.ddns_proto_t)FIRIGHT["PROTODNS"];
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ntp.refresh = Convert.ToUInt32(FIRIGHT["REFRESHNTP"]);
                        ScriviStringa(FIRIGHT["SERVERNTP"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ntp.server, 100);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.SIAFlag.SIAFlags = Convert.ToByte(FIRIGHT["SIAFLAGS"]);
                        ScriviStringa(FIRIGHT["TIMEZONE"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.TimeZone, 100);
                        // Convert.ToString returns an empty string for DBNull. These text fields
                        // are assigned directly rather than through ScriviStringa, so no length
                        // argument applies to them.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.MyAddress = Convert.ToString(FIRIGHT["MYADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.PagerAddress = Convert.ToString(FIRIGHT["PAGEADDRESS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Port = Convert.ToByte(FIRIGHT["PORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.BitRate = Convert.ToByte(FIRIGHT["BITRATE"]);
                        // Each flag is read as a full byte rather than a single bit, so any stored
                        // value from 0 to 255 is accepted as is.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.IsMaster = Convert.ToByte(FIRIGHT["ISMASTER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.TBD = Convert.ToByte(FIRIGHT["TBD"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.DataBit = Convert.ToByte(FIRIGHT["DATABIT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.Stop = Convert.ToByte(FIRIGHT["STOP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.HandShake = Convert.ToByte(FIRIGHT["HANDSHAKE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.Parity = Convert.ToByte(FIRIGHT["PARITY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Option.AppendZoneLabel = Convert.ToByte(FIRIGHT["APPENDZONELABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Option.AppendPanelLabel = Convert.ToByte(FIRIGHT["APPENDPANELLABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Future = Convert.ToUInt16(FIRIGHT["FUTURE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Option.DiscardEventLabel = Convert.ToByte(FIRIGHT["DISCARDEVENTLABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.device_name = Convert.ToString(FIRIGHT["DEVICENAME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.device_id = Convert.ToInt32(FIRIGHT["DEVICEID"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EndMsgGroups = Convert.ToUInt16(FIRIGHT["ENDMSGGROUPS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.bacnet_pass= Convert.ToString(FIRIGHT["BACNETPASS"]);
                        // The remote evacuation IP is read as a UInt32, like LanConfig.ip, the
                        // port as a UInt16, and the type and zone number as bytes.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.IP= Convert.ToUInt32(FIRIGHT["REMOTEEVAC_IP"]);
                         RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.Port= Convert.ToUInt16(FIRIGHT["REMOTEEVAC_PORT"]);
                          RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.Type= Convert.ToByte(FIRIGHT["REMOTEEVAC_TYPE"]);
                           RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.ZoneNumber= Convert.ToByte(FIRIGHT["REMOTEEVAC_ZONENUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.Dummy = Convert.ToUInt16(FIRIGHT["DUMMY"]);
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                // Reaching this point means every matching row was copied without an exception.
                return true;
            }
            catch (Exception EX)
            {
                // Every failure ends here: the query, a missing column (the row indexer throws
                // ArgumentException), an index out of range or a conversion. The user sees only
                // the exception message, and the caller must check the false result.
                MessageBox.Show(EX.Message);
                return false;
            }

        }


        /// <summary>
        /// Fills Lan.AddressBook.Recipient, using each row's ID_ADDRESSBOOK as the array index, so
        /// stored IDs must lie within the array's bounds. Example: a row with ID_ADDRESSBOOK 3
        /// writes Recipient[3]. Two rows with the same ID write the same slot, with the later one
        /// winning, and slots with no row keep whatever they held.
        /// </summary>
        public static bool LoadADDRESSBOOK(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LAN, System.Data.OleDb.OleDbConnection miaConn)
        {

            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;

                //pool della lan
                strToExecute = "SELECT * FROM ADDRESSBOOK WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LAN=" + ID_LAN + "";
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                myAccessDataAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {
                        // The ID is read before any field is written. An out-of-range value makes
                        // the indexing on the next line throw IndexOutOfRangeException before that
                        // recipient changes at all.
                        indiceric = Convert.ToInt32(FIRIGHT["ID_ADDRESSBOOK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].Label = Convert.ToString(FIRIGHT["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].Tipo = Convert.ToByte(FIRIGHT["TIPO"]);
                        // Address, CodCliente and Key pass lengths 100, 6 and 32 to ScriviStringa,
                        // while Label is assigned directly from Convert.ToString.
                        ScriviStringa(FIRIGHT["ADDRESS"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].Address, 100);
                        ScriviStringa(FIRIGHT["CODICECLIENTE"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].CodCliente, 6);
                        // Port must fit 0 to 65535 and Encryption 0 to 255; larger stored values
                        // overflow and end the load.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].Port = Convert.ToUInt16(FIRIGHT["PORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].Encryption = Convert.ToByte(FIRIGHT["ENCRYPTION"]);
                        ScriviStringa(FIRIGHT["KEY"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.AddressBook.Recipient[indiceric].Key,32);                       
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                return true;
            }
            catch (Exception EX)
            {
                // Recipients copied before the failing row stay in RamGlobale even though false is
                // returned.
                MessageBox.Show(EX.Message);
                return false;
            }
        }


        /// <summary>
        /// Fills PanelModule.ZoneToExt of the extinguish module ID_EXTINGUISHMODULE. That parameter
        /// and each row's ID_ZONETOEXT are both used directly as array indexes. Example:
        /// ID_EXTINGUISHMODULE 1 and a row with ID_ZONETOEXT 4, NUMBER 2 and ZONA 17 set
        /// Extinguish[1].PanelModule.ZoneToExt[4] to Number 2 and Zona 17.
        /// </summary>
        public static bool LoadZONETOEXT(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_EXTINGUISHMODULE, System.Data.OleDb.OleDbConnection miaConn)
        {

            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;         

                // ID_EXTINGUISHMODULE both filters the rows here and, below, selects which
                // Extinguish slot is written.
                strToExecute = "SELECT * FROM ZONETOEXT " +
                    " " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE + "";
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                myAccessDataAdapter.Fill(ds);


                // An empty result leaves this module's ZoneToExt untouched and still returns true.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {
                        indiceric = Convert.ToInt32(FIRIGHT["ID_ZONETOEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.ZoneToExt[indiceric].Number = Convert.ToByte(FIRIGHT["NUMBER"]);
                        // Zona is a UInt16 (0 to 65535) while Number is a byte (0 to 255). A
                        // larger stored value overflows and ends the load with false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.ZoneToExt[indiceric].Zona = Convert.ToUInt16(FIRIGHT["ZONA"]);
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                return true;
            }
            catch (Exception EX)
            {
                // Entries written before the failing row remain in ZoneToExt.
                MessageBox.Show(EX.Message);
                return false;
            }

        }

        /// <summary>
        /// Follows the same pattern as LoadZONETOEXT, but targets PanelModule.PointToExt, indexed
        /// by ID_POINTTOEXT. Block, Point and Function are each read as a byte, so every stored
        /// value must be 0 to 255.
        /// </summary>
        public static bool LoadPOINTTOEXT(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_EXTINGUISHMODULE, System.Data.OleDb.OleDbConnection miaConn)
        {

            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;

                strToExecute = "SELECT * FROM POINTTOEXT " +
                    " " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE + "";
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                myAccessDataAdapter.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {
                        // The row's own ID picks the entry, so rows may arrive in any order. A
                        // duplicate ID overwrites the same entry.
                        indiceric = Convert.ToInt32(FIRIGHT["ID_POINTTOEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.PointToExt[indiceric].Block = Convert.ToByte(FIRIGHT["BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.PointToExt[indiceric].Point = Convert.ToByte(FIRIGHT["POINT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.PointToExt[indiceric].Function = Convert.ToByte(FIRIGHT["FUNCTION"]);
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                return true;
            }
            catch (Exception EX)
            {
                MessageBox.Show(EX.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes into ModuleOnly rather than PanelModule. Each row sets
        /// PointToZoneExt[ID_POINTTOZONEEXT] to a byte Block and Point plus a UInt16 Zona.
        /// </summary>
        public static bool LoadPOINTTOZONEEXT(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_EXTINGUISHMODULE, System.Data.OleDb.OleDbConnection miaConn)
        {
            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;

                strToExecute = "SELECT * FROM POINTTOZONEEXT " +
                    " " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE + "";
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                myAccessDataAdapter.Fill(ds);


                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {
                        // An ID beyond the PointToZoneExt bounds throws IndexOutOfRangeException
                        // on the next line, which the catch turns into false.
                        indiceric = Convert.ToInt32(FIRIGHT["ID_POINTTOZONEEXT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PointToZoneExt[indiceric].Block = Convert.ToByte(FIRIGHT["BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PointToZoneExt[indiceric].Point = Convert.ToByte(FIRIGHT["POINT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PointToZoneExt[indiceric].Zona = Convert.ToUInt16(FIRIGHT["ZONA"]);
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                return true;
            }
            catch (Exception EX)
            {
                // As in the other loaders, entries filled before an exception are kept in
                // RamGlobale.
                MessageBox.Show(EX.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills ModuleOnly.PrgExtIn[ID_EXTIN] with three UInt16 values, OPEN, SHORT and ALARM,
        /// stored directly on the entry.
        /// </summary>
        public static bool LoadEXTIN(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_EXTINGUISHMODULE, System.Data.OleDb.OleDbConnection miaConn)
        {
            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;

                strToExecute = "SELECT * FROM EXTIN " +
                    " " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE + "";
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                myAccessDataAdapter.Fill(ds);


                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {
                        // ID_EXTIN indexes PrgExtIn directly. With IDs 0, 1 and 2 stored, entries
                        // 0 to 2 are filled and any higher entries keep their old values.
                        indiceric = Convert.ToInt32(FIRIGHT["ID_EXTIN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtIn[indiceric].Open = Convert.ToUInt16(FIRIGHT["OPEN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtIn[indiceric].Short = Convert.ToUInt16(FIRIGHT["SHORT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtIn[indiceric].Alarm = Convert.ToUInt16(FIRIGHT["ALARM"]);
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                return true;
            }
            catch (Exception EX)
            {
                MessageBox.Show(EX.Message);
                return false;
            }
        }


        /// <summary>
        /// Fills ModuleOnly.PrgExtOut[ID_EXTOUT]. Unlike PrgExtIn, OPEN and SHORT go into a nested
        /// Threshold member here, even though both tables use the same column names.
        /// </summary>
        public static bool LoadEXTOUT(ref AnchiseGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_EXTINGUISHMODULE, System.Data.OleDb.OleDbConnection miaConn)
        {
            OleDbCommand myAccessCommand;
            OleDbDataAdapter myAccessDataAdapter;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                string strToExecute = "";
                int indiceric;

                strToExecute = "SELECT * FROM EXTOUT " +
                    " " +
                    " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE + "";
                myAccessCommand = new OleDbCommand(strToExecute, miaConn);
                myAccessDataAdapter = new OleDbDataAdapter(myAccessCommand);
                myAccessDataAdapter.Fill(ds);


                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow FIRIGHT in ds.Tables[0].Rows)
                    {
                        // The same indexing rule applies: the stored ID must lie within
                        // PrgExtOut's bounds, and a duplicate ID overwrites the earlier row's
                        // values.
                        indiceric = Convert.ToInt32(FIRIGHT["ID_EXTOUT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[indiceric].Threshold.Open = Convert.ToUInt16(FIRIGHT["OPEN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[indiceric].Threshold.Short = Convert.ToUInt16(FIRIGHT["SHORT"]);
                        // Delay and Endurance are UInt16 values, so each must lie between 0 and
                        // 65535.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[indiceric].Delay = Convert.ToUInt16(FIRIGHT["DELAY"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[indiceric].Endurance = Convert.ToUInt16(FIRIGHT["ENDURANCE"]);
                        // INVERTED and NOSUPERVISION are read as whole bytes into Parameters, so
                        // any stored value from 0 to 255 is accepted.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[indiceric].Parameters.Inverted = Convert.ToByte(FIRIGHT["INVERTED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[indiceric].Parameters.NoSupervision = Convert.ToByte(FIRIGHT["NOSUPERVISION"]);
                    }
                }

                myAccessCommand = null;
                myAccessDataAdapter = null;
                myAccessCommand = null;
                ds = null;
                return true;
            }
            catch (Exception EX)
            {
                // Outputs copied before the failing row remain in PrgExtOut, and the caller sees
                // only false.
                MessageBox.Show(EX.Message);
                return false;
            }
        }

    }
}
