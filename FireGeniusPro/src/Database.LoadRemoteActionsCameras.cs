/*
 * Copies per-node configuration rows from an OLE DB database into the caller's in-memory tree
 * RamGlobale, one table per method: dialer actions, dialer phone numbers, snapshot entries, ONVIF
 * cameras and LAN actions. Every method follows the same path: build a SELECT filtered by
 * solution, cluster and node (plus the dialer or LAN id where the query uses one), fill a DataSet
 * through the caller's connection, then walk the rows and write each converted column into the
 * array slot named by the row's own ID column. The cluster and node ids are also used as indexes
 * into LanCluster and Nodo, so they must already be valid positions there. Any exception, from the
 * query or from a conversion, is shown in a message box and becomes a false return, leaving rows
 * already copied in place.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Loads the action rows of one dialer into Dialer.Action of the given node. Returns true
        /// when the query and every row conversion succeed, including when no row matches; on any
        /// exception it returns false after the message box, and slots written before the failing
        /// row keep their new values while later ones keep their old ones.
        /// </summary>
        public static bool LoadREMOTECALLACTION(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_DIALER, OleDbConnection miaConn)
        {
            OleDbCommand objCommand;
            OleDbDataAdapter objDataAdapter;

            // A fresh DataSet per call, so Tables[0] below is always the table this query filled;
            // Fill creates that table even when no row matches, so the Rows.Count check does not
            // fail on an empty result.
            DataSet LocalDataset = new DataSet();

            try
            {
                String Query = "";
                
                int id; 
                    // The integer ids are concatenated into the text, so the filter reads as plain
                    // numbers, e.g. ID_SOLUZIONE=1 AND ID_CLUSTER=0 AND ID_NODO=2 AND ID_DIALER=0.
                    Query = "SELECT * FROM REMOTECALLACTION  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_DIALER=" + ID_DIALER;
                    objCommand = new OleDbCommand(Query, miaConn);
                    objDataAdapter = new OleDbDataAdapter(objCommand);
                    // Fill opens the connection if it is closed and closes it again afterwards,
                    // and leaves an already open connection open, so miaConn stays in the caller's
                    // hands either way.
                    objDataAdapter.Fill(LocalDataset);

                    if (LocalDataset.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in LocalDataset.Tables[0].Rows)
                        {
                            // The row's key picks the slot, not its position in the result: a row
                            // with ID_REMOTECALLACTION 5 overwrites Action[5] whatever order rows
                            // come back in, and slots without a row keep their earlier contents. A
                            // key outside the array bounds throws and ends the load with false.
                            id = Convert.ToInt32(row["ID_REMOTECALLACTION"]);//ID
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].MaskNumeri = Convert.ToUInt32(row["MASKNUMERI"]);
                            // Convert.ToUInt16 throws OverflowException outside 0..65535 (a
                            // FROMZONE of 70000 fails the whole call), the Convert.ToByte calls do
                            // the same outside 0..255, and a database NULL (DBNull) throws
                            // InvalidCastException.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.FromZone = Convert.ToUInt16(row["FROMZONE"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.ToZone = Convert.ToUInt16(row["TOZONE"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.FromEvent = Convert.ToByte(row["FROMEVENT"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.ToEvent = Convert.ToByte(row["TOEVENT"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.FromPoint = Convert.ToByte(row["FROMPOINT"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.ToPoint = Convert.ToByte(row["TOPOINT"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.Block = Convert.ToByte(row["BLOCK"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.Cluster = Convert.ToByte(row["CLUSTER"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.Panel = Convert.ToByte(row["PANEL"]);
                            // The field is passed by ref, so ScriviStringa writes straight into
                            // this action's CodiceEvento inside the tree rather than into a copy;
                            // 4 and 0 are passed through as given.
                            ScriviStringa(row["CODICEEVENTO"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.CodiceEvento, 4, 0);
                            // The four voice-message columns map in order to MessaggiVocali
                            // indexes 0 to 3.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].MessaggiVocali[0] = Convert.ToByte(row["MESSAGGIVOCALI1"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].MessaggiVocali[1] = Convert.ToByte(row["MESSAGGIVOCALI2"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].MessaggiVocali[2] = Convert.ToByte(row["MESSAGGIVOCALI3"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].MessaggiVocali[3] = Convert.ToByte(row["MESSAGGIVOCALI4"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].IdxSms = Convert.ToByte(row["IDXSMS"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Action[id].BodyAction.Flags = Convert.ToByte(row["FLAGS"]);
                    }
                }
                // Neither the command nor the adapter is disposed here; clearing the locals only
                // drops the references before returning.
                objCommand = null;
                objDataAdapter = null;
                objCommand = null;
                LocalDataset = null;
                return true;
            }
            catch (Exception err)
            {
                // The error reaches the user only through a modal dialog, so this must run where
                // UI may be shown; the caller learns of the failure only from the false return.
                MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Same load pattern as LoadREMOTECALLACTION, for the phone-number entries of one dialer,
        /// keyed by ID_REMOTENUMTEL into Dialer.NumTel.
        /// </summary>
        public static bool LoadREMOTENUMTEL(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_DIALER, OleDbConnection miaConn)
        {
            OleDbCommand objCommand;
            OleDbDataAdapter objDataAdapter;

            DataSet LocalDataset = new DataSet();

            try
            {
                String Query = "";
                
                int id; 
                    Query = "SELECT * FROM REMOTENUMTEL WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_DIALER=" + ID_DIALER;
                    objCommand = new OleDbCommand(Query, miaConn);
                    objDataAdapter = new OleDbDataAdapter(objCommand);
                    objDataAdapter.Fill(LocalDataset);

                    if (LocalDataset.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in LocalDataset.Tables[0].Rows)
                        {
                            id = Convert.ToInt32(row["ID_REMOTENUMTEL"]);//ID
                            // Convert.ToString turns a NULL LABEL into an empty string instead of
                            // throwing, unlike the byte columns below.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[id].Label = Convert.ToString(row["LABEL"]);
                            // Number and customer code are written by ref into their fields
                            // through ScriviStringa, with 20 and 6 passed alongside, whereas Label
                            // is assigned as a plain string.
                            ScriviStringa(row["NUMERO"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[id].Numero, 20, 0);
                            ScriviStringa(row["CODICECLIENTE"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[id].CodCliente, 6, 0);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[id].Tipo = Convert.ToByte(row["TIPO"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[id].ActionOnRecognized = Convert.ToByte(row["ACTIONRECOGNIZED"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.NumTel[id].Opzioni = Convert.ToByte(row["OPZIONI"]);

                    }
                }
                objCommand = null;
                objDataAdapter = null;
                objCommand = null;
                LocalDataset = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Loads the snapshot entries of the node into SnapshotInfo; the filter has no dialer or
        /// LAN term, so every snapshot row of that solution, cluster and node is loaded.
        /// </summary>
        public static bool LoadSNAPSHOTINFO(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LAN, OleDbConnection miaConn)
        {
            OleDbCommand objCommand;
            OleDbDataAdapter objDataAdapter;

            DataSet LocalDataset = new DataSet();

            try
            {
                String Query = "";
               
                int id; 
                    Query = "SELECT * FROM SNAPSHOTINFO  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    objCommand = new OleDbCommand(Query, miaConn);
                    objDataAdapter = new OleDbDataAdapter(objCommand);
                    objDataAdapter.Fill(LocalDataset);

                    if (LocalDataset.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in LocalDataset.Tables[0].Rows)
                        {
                            // As in the other loaders, ID_SNAPSHOTINFO selects the slot, so it
                            // must be a valid index into SnapshotInfo.
                            id = Convert.ToInt32(row["ID_SNAPSHOTINFO"]);//ID
                            // IP is read as a 32-bit unsigned number and Port as 16-bit, so these
                            // columns must hold numbers in those ranges; a text value such as a
                            // dotted address fails conversion with FormatException and the call
                            // returns false.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].IP = Convert.ToUInt32(row["IP"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Port = Convert.ToUInt16(row["PORT"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Zone = Convert.ToUInt16(row["ZONE"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Point = Convert.ToByte(row["POINT"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Block = Convert.ToByte(row["BLOCK"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Cluster = Convert.ToByte(row["CLUSTER"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Panel = Convert.ToByte(row["PANEL"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Camera = Convert.ToByte(row["CAMERA"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].SnapshotInfo[id].Preset = Convert.ToByte(row["PRESET"]);
                    
                    }
                }

                objCommand = null;
                objDataAdapter = null;
                objCommand = null;
                LocalDataset = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Loads the ONVIF camera list of the node. Unlike the other loaders it replaces the target
        /// array instead of filling slots of an existing one.
        /// </summary>
        public static bool LoadTELECAMEREONVIF(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LAN, OleDbConnection miaConn)
        {
            OleDbCommand objCommand;
            OleDbDataAdapter objDataAdapter;

            DataSet LocalDataset = new DataSet();

            try
            {
                String Query = "";

                int id; 
                    Query = "SELECT * FROM TELECAMEREONVIF  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    objCommand = new OleDbCommand(Query, miaConn);
                    objDataAdapter = new OleDbDataAdapter(objCommand);
                    objDataAdapter.Fill(LocalDataset);

                    // With no rows the previous TelecamereOnvif array is left untouched, so
                    // cameras from an earlier load remain; only a non-empty result replaces it.
                    if (LocalDataset.Tables[0].Rows.Count > 0)
                    {
                        // The new array has exactly one element per row, so the ID_TELECAMEREONVIF
                        // values must run 0..count-1: with three rows, ids 0, 1 and 2 fill it,
                        // while an id of 3 throws IndexOutOfRangeException and the call returns
                        // false with the array partly filled.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif = new t_telecamere_onvif[LocalDataset.Tables[0].Rows.Count];
                        foreach (DataRow row in LocalDataset.Tables[0].Rows)

                        {


                            id = Convert.ToInt32(row["ID_TELECAMEREONVIF"]);//ID
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].descrizione = Convert.ToString(row["DESCRIZIONE"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].freq = Convert.ToInt32(row["FREQ"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].pre = Convert.ToInt32(row["PRE"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].post = Convert.ToInt32(row["POST"]);
                            // Here the address is kept as text and the port as Int32, unlike the
                            // numeric IP and 16-bit Port of SnapshotInfo.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].ip = Convert.ToString(row["IP"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].porta= Convert.ToInt32(row["PORTA"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].username= Convert.ToString(row["USERNAME"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].password= Convert.ToString(row["PASSWORD"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].profile_token= Convert.ToString(row["PROFILE_TOKEN"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].profile_name= Convert.ToString(row["PROFILE_NAME"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].snapshot_uri= Convert.ToString(row["SNAPSHOT_URI"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].stream_uri = Convert.ToString(row["STREAM_URI"]);
                            // Convert.ToBoolean accepts a boolean column or a number (0 is false,
                            // anything else true); a NULL throws and ends the load.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].isSSL = Convert.ToBoolean(row["ISSSL"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].ptz = Convert.ToString(row["PTZ"]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].sProfiliLetti = Convert.ToString(row["SPROFILILETTI"]);
                           if(row["LISTAPRESET"] != null)
                           {
                               // The stored preset list is one '@'-separated string: "A@B@C"
                               // becomes three elements, and a NULL or empty column becomes a
                               // one-element array holding an empty string, because
                               // Convert.ToString yields "" for DBNull.
                               RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].ListaPreset = Convert.ToString(row["LISTAPRESET"]).Split('@');
                           }
                            // Tipo is written last, so a failure in any earlier column of this row
                            // leaves the new element's Tipo at its default.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].TelecamereOnvif[id].Tipo =Convert.ToByte(row["TIPO"]);


                        }
                    }
  

                objCommand = null;
                objDataAdapter = null;
                objCommand = null;
                LocalDataset = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Loads the LAN action rows of one LAN of the node into Lan.LanActionPrg, keyed by
        /// ID_REMOTELANACTION; the body fields are filled the same way as the dialer actions, plus
        /// camera, attachment and body-index bytes.
        /// </summary>
        public static bool LoadREMOTELANACTION(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LAN, OleDbConnection miaConn)
        {
            OleDbCommand objCommand;
            OleDbDataAdapter objDataAdapter;

            DataSet LocalDataset = new DataSet();

            try
            {
                String Query = "";
                int id;
                // This query filters on ID_LAN as well, so only rows of the requested LAN are
                // read; rows of other LANs of the same node leave LanActionPrg untouched.
                Query = "SELECT * FROM REMOTELANACTION  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LAN=" + ID_LAN;
                objCommand = new OleDbCommand(Query, miaConn);
                objDataAdapter = new OleDbDataAdapter(objCommand);
                objDataAdapter.Fill(LocalDataset);

                if (LocalDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in LocalDataset.Tables[0].Rows)
                    {
                        id = Convert.ToInt32(row["ID_REMOTELANACTION"]);//ID
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].MaskIP = Convert.ToUInt32(row["MASKIP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.FromZone = Convert.ToUInt16(row["FROMZONE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.ToZone = Convert.ToUInt16(row["TOZONE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.FromEvent = Convert.ToByte(row["FROMEVENT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.ToEvent = Convert.ToByte(row["TOEVENT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.FromPoint = Convert.ToByte(row["FROMPOINT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.ToPoint = Convert.ToByte(row["TOPOINT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.Block = Convert.ToByte(row["BLOCK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.Cluster = Convert.ToByte(row["CLUSTER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.Panel = Convert.ToByte(row["PANEL"]);
                        // As with the dialer actions, CodiceEvento is written in place through
                        // ref, with 4 and 0 passed as given.
                        ScriviStringa(row["CODICEEVENTO"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.CodiceEvento, 4, 0);
                        // Camera and its two presets go into the nested Camera member of the
                        // action; each column must fit in a byte or the load stops with false.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].Camera.camera = Convert.ToByte(row["CAMERA"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].Camera.preset1 = Convert.ToByte(row["PRESET1"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].Camera.preset2 = Convert.ToByte(row["PRESET2"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].Attach = Convert.ToByte(row["ATTACH"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyIdx = Convert.ToByte(row["BODYIDX"]);
						// Flags is set after every other column, so if an earlier conversion of
						// this row fails, the slot keeps its old Flags value next to the fields
						// already overwritten.
						RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanActionPrg[id].BodyAction.Flags = Convert.ToByte(row["FLAGS"]);
					}
                }
                objCommand = null;
                objDataAdapter = null;
                objCommand = null;
                LocalDataset = null;
                return true;
            }
            catch (Exception err)
            {
                // Same reporting as the other loaders: one dialog with the exception text, then
                // false, with no retry and no rollback of rows already copied.
                MessageBox.Show(err.Message);
                return false;
            }
        }
    }
}
