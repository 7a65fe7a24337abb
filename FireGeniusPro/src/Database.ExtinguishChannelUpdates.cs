/*
 * Copies extinguishing-module mapping tables and per-node channel settings from the in-memory
 * RamGlobale tree into an OleDb database, and applies small settings and schema changes to it.
 * Each Save method works the same way: it selects rows matching the solution, cluster, node and
 * (where present) module key, deletes them if any exist, then inserts one row per slot of a
 * fixed-size array. That slot index becomes the row id. The caller supplies the connection and it
 * must already be open, because ExecuteNonQuery does not open it. The Save methods show the
 * exception text and return false; the Update methods return false without a message.
 */
using System;
using System.Data.OleDb;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Rewrites the ZONETOEXT rows for one extinguishing module from PanelModule.ZoneToExt.
        /// Returns true only after the existence check, the optional delete and all 10 inserts have
        /// run. Each statement runs on its own, so an exception after the delete leaves the old
        /// rows removed and only the inserts that already ran in place. RamGlobale is passed by ref
        /// but only read.
        /// </summary>
        public static bool SaveZONETOEXT(
        ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
        int ID_CLUSTER,
        int ID_NODO,
        int ID_EXTINGUISHMODULE,
        OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            System.Data.DataSet Esiste = new System.Data.DataSet();
            string sqlComm = "";

            Int32 I;
            bool Found = false;

            // Any exception from query building, array indexing or execution ends up in the catch
            // below, so the method never throws to its caller.
            try
            {
                sqlComm = "";
                // The nested parentheses only group string concatenation. With solution 5, cluster
                // 1, node 2 and module 0 this gives "SELECT * FROM ZONETOEXT  WHERE ID_SOLUZIONE=5
                // AND ID_CLUSTER=1 AND ID_NODO=2 AND ID_EXTINGUISHMODULE=0". The double space is
                // harmless.
                sqlComm = sqlComm + "SELECT * FROM ZONETOEXT"
                + "  WHERE"
                + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                + (" AND ID_CLUSTER=" + ID_CLUSTER
                + "" + (" AND ID_NODO=" + ID_NODO
                + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                + "")));



                myCommand = new OleDbCommand(sqlComm, miaConn);
                myDataAdapter = new
                OleDbDataAdapter(myCommand);
                // Fill runs the SELECT into the DataSet as its first table, so Tables[0] below
                // exists even when no rows match.
                myDataAdapter.Fill(Esiste);
                // The selected rows are only counted; their contents are never read. An empty
                // result skips the delete.
                if (Esiste.Tables[0].Rows.Count == 0)
                { Found = false; }
                else
                { Found = true; };
                // Setting these to null only drops the references; the command and adapter are not
                // disposed here.
                myCommand = null;
                myDataAdapter = null;

                // The delete uses the same four-part key as the SELECT, so it removes exactly the
                // rows that were just counted.
                if (Found)
                {
                    sqlComm = "";
                    // "DELETE * FROM" is accepted by Access/Jet SQL, where the asterisk is
                    // ignored.
                    sqlComm = sqlComm + "DELETE * FROM ZONETOEXT"
                    + "  WHERE"
                    + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                    + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO
                    + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                    + "")));


                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                // Writes slots 0 through 9. ZoneToExt must hold at least 10 entries; a shorter
                // array raises an index exception on the first missing slot, after the old rows
                // are already gone.
                for (I = 0; I < 10; I++)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "INSERT INTO [ZONETOEXT]"
                        + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_ZONETOEXT], [ID_EXTINGUISHMODULE], [ZONA], [NUMBER])" +
                        " values (";
                    sqlComm = sqlComm + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlComm = sqlComm + ID_CLUSTER + ",";
                    sqlComm = sqlComm + ID_NODO + ",";
                    // The loop counter is stored as ID_ZONETOEXT, so the rows are numbered 0 to 9
                    // in array order.
                    sqlComm = sqlComm + I + ",";
                    sqlComm = sqlComm + ID_EXTINGUISHMODULE + ",";
                    // Zona and Number are added to the SQL text through their default string
                    // conversion, without quotes, so they are written as bare literals.
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.ZoneToExt[I].Zona + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.ZoneToExt[I].Number;
                    sqlComm = sqlComm + ")";

                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                myCommand = null;
                Esiste = null;
                return true;
            }
            catch (Exception Errore)
            {
                // The error is shown to the user here and the caller only sees false, so callers
                // cannot tell which statement failed.
                System.Windows.Forms.MessageBox.Show(Errore.Message);
                return false;
            }

        }


        /// <summary>
        /// Same replace cycle as SaveZONETOEXT, applied to POINTTOEXT with 20 rows taken from
        /// PanelModule.PointToExt. A failure during the inserts leaves the delete already done.
        /// </summary>
        public static bool SavePOINTTOEXT(
        ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
        int ID_CLUSTER,
        int ID_NODO,
        int ID_EXTINGUISHMODULE,
        OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            System.Data.DataSet Esiste = new System.Data.DataSet();
            string sqlComm = "";

            Int32 I;
            bool Found = false;

            try
            {
                sqlComm = "";
                sqlComm = sqlComm + "SELECT * FROM POINTTOEXT"
                + "  WHERE"
                + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                + (" AND ID_CLUSTER=" + ID_CLUSTER
                + "" + (" AND ID_NODO=" + ID_NODO
                + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                + "")));



                myCommand = new OleDbCommand(sqlComm, miaConn);
                myDataAdapter = new
                OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(Esiste);
                if (Esiste.Tables[0].Rows.Count == 0)
                { Found = false; }
                else
                { Found = true; };
                myCommand = null;
                myDataAdapter = null;

                if (Found)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "DELETE * FROM POINTTOEXT"
                    + "  WHERE"
                    + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                    + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO
                    + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                    + "")));


                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                // Slots 0 to 19 become ID_POINTTOEXT 0 to 19. PointToExt must hold at least 20
                // entries.
                for (I = 0; I < 20; I++)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "INSERT INTO [POINTTOEXT]"
                        + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_POINTTOEXT], [ID_EXTINGUISHMODULE], [BLOCK], [POINT], [FUNCTION])" +
                        " values (";
                    sqlComm = sqlComm + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlComm = sqlComm + ID_CLUSTER + ",";
                    sqlComm = sqlComm + ID_NODO + ",";
                    sqlComm = sqlComm + I + ",";
                    sqlComm = sqlComm + ID_EXTINGUISHMODULE + ",";
                    // Block, Point and Function are added as unquoted text in the column order
                    // listed in the INSERT header.
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.PointToExt[I].Block + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.PointToExt[I].Point + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].PanelModule.PointToExt[I].Function;
                    sqlComm = sqlComm + ")";

                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                myCommand = null;
                Esiste = null;
                return true;
            }
            catch (Exception Errore)
            {
                System.Windows.Forms.MessageBox.Show(Errore.Message);
                return false;
            }

        }


        /// <summary>
        /// Same replace cycle, for POINTTOZONEEXT. Unlike the two methods above, it reads
        /// ModuleOnly.PointToZoneExt rather than PanelModule.
        /// </summary>
        public static bool SavePOINTTOZONEEXT(
        ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
        int ID_CLUSTER,
        int ID_NODO,
        int ID_EXTINGUISHMODULE,
        OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            System.Data.DataSet Esiste = new System.Data.DataSet();
            string sqlComm = "";

            Int32 I;
            bool Found = false;

            try
            {
                sqlComm = "";
                sqlComm = sqlComm + "SELECT * FROM POINTTOZONEEXT"
                + "  WHERE"
                + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                + (" AND ID_CLUSTER=" + ID_CLUSTER
                + "" + (" AND ID_NODO=" + ID_NODO
                + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                + "")));



                myCommand = new OleDbCommand(sqlComm, miaConn);
                myDataAdapter = new
                OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(Esiste);
                if (Esiste.Tables[0].Rows.Count == 0)
                { Found = false; }
                else
                { Found = true; };
                myCommand = null;
                myDataAdapter = null;

                if (Found)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "DELETE * FROM POINTTOZONEEXT"
                    + "  WHERE"
                    + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                    + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO
                    + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                    + "")));


                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                // Writes 200 rows, one INSERT per slot, each run as a separate command.
                // PointToZoneExt must hold at least 200 entries.
                for (I = 0; I < 200; I++)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "INSERT INTO [POINTTOZONEEXT]"
                        + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_POINTTOZONEEXT], [ID_EXTINGUISHMODULE], [BLOCK], [POINT], [ZONA])" +
                        " values (";
                    sqlComm = sqlComm + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlComm = sqlComm + ID_CLUSTER + ",";
                    sqlComm = sqlComm + ID_NODO + ",";
                    sqlComm = sqlComm + I + ",";
                    sqlComm = sqlComm + ID_EXTINGUISHMODULE + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PointToZoneExt[I].Block + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PointToZoneExt[I].Point + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PointToZoneExt[I].Zona;
                    sqlComm = sqlComm + ")";

                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                myCommand = null;
                Esiste = null;
                return true;
            }
            catch (Exception Errore)
            {
                System.Windows.Forms.MessageBox.Show(Errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Same replace cycle for EXTIN, writing 3 rows from ModuleOnly.PrgExtIn.
        /// </summary>
        public static bool SaveEXTIN(
        ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
        int ID_CLUSTER,
        int ID_NODO,
        int ID_EXTINGUISHMODULE,
        OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            System.Data.DataSet Esiste = new System.Data.DataSet();
            string sqlComm = "";

            Int32 I;
            bool Found = false;

            try
            {
                sqlComm = "";
                sqlComm = sqlComm + "SELECT * FROM EXTIN"
                + "  WHERE"
                + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                + (" AND ID_CLUSTER=" + ID_CLUSTER
                + "" + (" AND ID_NODO=" + ID_NODO
                + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                + "")));



                myCommand = new OleDbCommand(sqlComm, miaConn);
                myDataAdapter = new
                OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(Esiste);
                if (Esiste.Tables[0].Rows.Count == 0)
                { Found = false; }
                else
                { Found = true; };
                myCommand = null;
                myDataAdapter = null;

                if (Found)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "DELETE * FROM EXTIN"
                    + "  WHERE"
                    + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                    + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO
                    + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                    + "")));


                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                // Slots 0 to 2 become ID_EXTIN 0 to 2. PrgExtIn must hold at least 3 entries.
                for (I = 0; I < 3; I++)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "INSERT INTO [EXTIN]"
                        + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_EXTIN], [ID_EXTINGUISHMODULE], [OPEN], [ALARM], [SHORT])" +
                        " values (";
                    sqlComm = sqlComm + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlComm = sqlComm + ID_CLUSTER + ",";
                    sqlComm = sqlComm + ID_NODO + ",";
                    sqlComm = sqlComm + I + ",";
                    sqlComm = sqlComm + ID_EXTINGUISHMODULE + ",";
                    // Open, Alarm and Short are written unquoted into the OPEN, ALARM and SHORT
                    // columns, matching the header order.
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtIn[I].Open + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtIn[I].Alarm + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtIn[I].Short;
                    sqlComm = sqlComm + ")";

                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                myCommand = null;
                Esiste = null;
                return true;
            }
            catch (Exception Errore)
            {
                System.Windows.Forms.MessageBox.Show(Errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Same replace cycle for EXTOUT, writing 4 rows from ModuleOnly.PrgExtOut. The values come
        /// from nested members: Threshold, Delay, Endurance and Parameters.
        /// </summary>
        public static bool SaveEXTOUT(
        ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
        int ID_CLUSTER,
        int ID_NODO,
        int ID_EXTINGUISHMODULE,
        OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            System.Data.DataSet Esiste = new System.Data.DataSet();
            string sqlComm = "";

            Int32 I;
            bool Found = false;

            try
            {
                sqlComm = "";
                sqlComm = sqlComm + "SELECT * FROM EXTOUT"
                + "  WHERE"
                + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                + (" AND ID_CLUSTER=" + ID_CLUSTER
                + "" + (" AND ID_NODO=" + ID_NODO
                + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                + "")));



                myCommand = new OleDbCommand(sqlComm, miaConn);
                myDataAdapter = new
                OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(Esiste);
                if (Esiste.Tables[0].Rows.Count == 0)
                { Found = false; }
                else
                { Found = true; };
                myCommand = null;
                myDataAdapter = null;

                if (Found)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "DELETE * FROM EXTOUT"
                    + "  WHERE"
                    + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                    + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO
                    + "" + (" AND ID_EXTINGUISHMODULE=" + ID_EXTINGUISHMODULE
                    + "")));


                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();
                }

                // Slots 0 to 3 become ID_EXTOUT 0 to 3. PrgExtOut must hold at least 4 entries.
                for (I = 0; I < 4; I++)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "INSERT INTO [EXTOUT]"
                        + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_EXTOUT], [ID_EXTINGUISHMODULE], [OPEN], [SHORT], [DELAY], [ENDURANCE], [NOSUPERVISION], [INVERTED])" +
                        " values (";
                    sqlComm = sqlComm + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlComm = sqlComm + ID_CLUSTER + ",";
                    sqlComm = sqlComm + ID_NODO + ",";
                    sqlComm = sqlComm + I + ",";
                    sqlComm = sqlComm + ID_EXTINGUISHMODULE + ",";
                    // OPEN and SHORT come from the Threshold sub-member, while DELAY and ENDURANCE
                    // sit directly on the PrgExtOut entry.
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[I].Threshold.Open + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[I].Threshold.Short + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[I].Delay + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[I].Endurance + ",";
                    // NOSUPERVISION and INVERTED come from Parameters and are the last two values;
                    // their order must match the last two header columns.
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[I].Parameters.NoSupervision + ",";
                    sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Extinguish[ID_EXTINGUISHMODULE].ModuleOnly.PrgExtOut[I].Parameters.Inverted;
                    sqlComm = sqlComm + ")";

                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();

                }
                myCommand = null;
                Esiste = null;
                return true;
            }
            catch (Exception Errore)
            {
                System.Windows.Forms.MessageBox.Show(Errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Replaces the single CANALENODO row of one node with the settings in
        /// LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO]. The key has no module part, so at most one
        /// insert runs per call. Five text-like fields are bound as OleDb parameters; everything
        /// else is added to the SQL text.
        /// </summary>
        public static bool SaveCANALENODO(
        ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale,
        int ID_CLUSTER,
        int ID_NODO,
        OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myDataAdapter;
            System.Data.DataSet Esiste = new System.Data.DataSet();
            string sqlComm = "";

            bool Found = false;

            try
            {
                sqlComm = "";
                // Three-part key: with solution 5, cluster 1 and node 2 the filter reads
                // "ID_SOLUZIONE=5 AND ID_CLUSTER=1 AND ID_NODO=2".
                sqlComm = sqlComm + "SELECT * FROM CANALENODO"
                + "  WHERE"
                + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO + ""));



                myCommand = new OleDbCommand(sqlComm, miaConn);
                myDataAdapter = new
                OleDbDataAdapter(myCommand);
                myDataAdapter.Fill(Esiste);
                if (Esiste.Tables[0].Rows.Count == 0)
                { Found = false; }
                else
                { Found = true; };
                myCommand = null;
                myDataAdapter = null;

                // Any rows for this node are deleted before the insert, so after a successful call
                // exactly one row exists for the key.
                if (Found)
                {
                    sqlComm = "";
                    sqlComm = sqlComm + "DELETE * FROM CANALENODO"
                    + "  WHERE"
                    + (" ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE)
                    + (" AND ID_CLUSTER=" + ID_CLUSTER
                    + "" + (" AND ID_NODO=" + ID_NODO + ""));


                    myCommand = new OleDbCommand(sqlComm, miaConn);
                    myCommand.ExecuteNonQuery();
                    myCommand = null;
                }


                // The header lists 25 columns. The values below must follow the same order, and
                // the five "?" placeholders must line up with the Parameters added later.
                sqlComm = "";
                sqlComm = sqlComm + "INSERT INTO [CANALENODO]"
                + " ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_CANALE],"
                + " [CONVERTITORE], [IPADDRESS], [LENFRAME], [LIVELLO], [MAXTENT], [PASSWORDTCP],"
                + " [SECURESI], [USERNAMETCP], [TIMEOUT], [TIPOCOMM], [CLUSTER], [PANEL], [FIRMWAREVER],"
                + " [ALLORSINGLE], [HORNETGATEWAY],"
                + " [BAUDRATE], [DATABITS], [HANDSHAKE], [NUMPORTA], [PARITY], [STOPBIT]" +
                ") values (";
                sqlComm = sqlComm + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                sqlComm = sqlComm + ID_CLUSTER + ",";
                sqlComm = sqlComm + ID_NODO + ",";

                // ID_NODO is written a second time, into ID_CANALE, so the channel id always
                // equals the node index.
                sqlComm = sqlComm + ID_NODO + ",";

                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Convertitore + ",";
                // This is the first "?" placeholder, for IPADDRESS. OleDb binds placeholders by
                // position, not by name, so this one takes the first parameter added below.
                sqlComm = sqlComm + "?,";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].LenFrame + ",";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Livello + ",";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].MaxTent + ",";
                sqlComm = sqlComm + "?,";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SecureSI + ",";
                sqlComm = sqlComm + "?,";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].TimeOut + ",";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].TipoComm + ",";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Cluster + ",";
                sqlComm = sqlComm + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].Panel + ",";
                sqlComm = sqlComm + "?,";
                // Convert.ToInt32 turns these two bool flags into 1 or 0 for the ALLORSINGLE and
                // HORNETGATEWAY columns.
                sqlComm = sqlComm + Convert.ToInt32(RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].allOrSignle) + ",";
                sqlComm = sqlComm + Convert.ToInt32(RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].hornetGateway) + ",";

                // The serial settings take the last six columns. BaudRate and DataBits are written
                // unquoted.
                sqlComm = sqlComm + (RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.BaudRate) + ",";
                sqlComm = sqlComm + (RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.DataBits) + ",";
                // HandShake, Parity and StopBit are stored as their ToString text inside single
                // quotes, so these columns hold names rather than numbers.
                sqlComm = sqlComm + "'" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.HandShake.ToString() + "',";
                sqlComm = sqlComm + "?,";
                sqlComm = sqlComm + "'" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.Parity.ToString() + "',";
                sqlComm = sqlComm + "'" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.StopBit.ToString() + "'";
                sqlComm = sqlComm + ")";


                // The parameters are added in placeholder order: IPADDRESS, PASSWORDTCP,
                // USERNAMETCP, FIRMWAREVER, NUMPORTA. Reordering these lines would put values into
                // the wrong columns. Prefixing "" turns a null value into an empty string, so no
                // parameter is null.
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.Parameters.AddWithValue("?", "" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].IPAddress);
                myCommand.Parameters.AddWithValue("?", "" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].PasswordTCP);
                myCommand.Parameters.AddWithValue("?", "" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].UserNameTCP);
                myCommand.Parameters.AddWithValue("?", "" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].FirmwareVer);
                // NumPorta is the fifth "?", the one in the NUMPORTA slot between HANDSHAKE and
                // PARITY, so it is bound as a string.
                myCommand.Parameters.AddWithValue("?", "" + RamGlobale.LanCluster[ID_CLUSTER].CanaleNodo[ID_NODO].SerialeLocale.NumPorta);
                myCommand.ExecuteNonQuery();

                myCommand = null;
                Esiste = null;
                return true;
            }
            catch (Exception Errore)
            {
                // As in the module methods, the message is shown here and the caller only gets
                // false.
                System.Windows.Forms.MessageBox.Show(Errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Sets LINGUA on every ApplicationSetting row, since the UPDATE has no WHERE clause.
        /// Returns false on any exception without showing a message.
        /// </summary>
        public static bool UpdateLanguage(string lingua, OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;

            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";

                sqlComm = "";
                sqlComm = sqlComm + "UPDATE [ApplicationSetting] SET LINGUA=?";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                // A null language is stored as an empty string, so the parameter value is never
                // null.
                myCommand.Parameters.AddWithValue("?", lingua ?? "");
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Sets LSTL to ID on every ApplicationSetting row. ID is added to the SQL text as a
        /// number, so no parameter is needed.
        /// </summary>
        public static bool UpdateLSTL(int ID, OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;

            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";

                sqlComm = "";
                // The UPDATE has no filter, so every row of the table receives the same value.
                sqlComm = sqlComm + "UPDATE [ApplicationSetting] SET LSTL=" + ID;
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Changes the type of COMMONLINE.VERIFICATIONCHECKTIME to INTEGER in place. Whether
        /// existing values convert is decided by the database engine. Any exception yields false.
        /// </summary>
        public static bool UpdateVERIFICATIONCHECKTIME(OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;

            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";

                sqlComm = "";
                // This is a schema statement, so it changes the table layout rather than row data.
                sqlComm = sqlComm + "ALTER TABLE [COMMONLINE] ALTER COLUMN [VERIFICATIONCHECKTIME] INTEGER";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Adds five BYTE columns to COMMONLINE one after another. If any ALTER throws, for example
        /// because the column already exists, the remaining ones are skipped and false is returned.
        /// Earlier additions stay in place, so a repeated call can stop at the first column that
        /// already exists.
        /// </summary>
        public static bool UpdateCOMMONLINE(OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;

            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";




                sqlComm = "";
                // The columns are added in this order: OUTPUTLATCHED, LOWVOLUME, LOWLIGHT,
                // INDICATEDSILENCED, NOTSYNCHRONIZED. A failure at one leaves only the columns
                // before it added.
                sqlComm = sqlComm + "ALTER TABLE [COMMONLINE] ADD [OUTPUTLATCHED] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;


                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [COMMONLINE] ADD [LOWVOLUME] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;


                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [COMMONLINE] ADD [LOWLIGHT] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;


                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [COMMONLINE] ADD [INDICATEDSILENCED] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;


                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [COMMONLINE] ADD [NOTSYNCHRONIZED] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch (Exception)
            {
                // The exception is discarded without a message, unlike the Save methods.
                return false;
            }

        }

        /// <summary>
        /// Adds LAMPDIMMER, DIMMING and PROTECTED as BYTE columns to the GROUP table, in that
        /// order. The first statement that throws stops the rest and returns false.
        /// </summary>
        public static bool UpdateGROUP(OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;



            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";

                sqlComm = "";
                // GROUP is bracketed because it is an SQL keyword; without the brackets the
                // statement would not parse as a table name.
                sqlComm = sqlComm + "ALTER TABLE [GROUP] ADD [LAMPDIMMER] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [GROUP] ADD [DIMMING] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [GROUP] ADD [PROTECTED] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Adds the single BYTE column MODBUSTCPDISABLED to PANELPRG. Returns false if the ALTER
        /// throws, for instance when the column already exists.
        /// </summary>
        public static bool UpdatePANELPRG(OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;



            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";

                sqlComm = "";
                sqlComm = sqlComm + "ALTER TABLE [PANELPRG] ADD [MODBUSTCPDISABLED] BYTE";
                myCommand = new OleDbCommand(sqlComm, miaConn);
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Stores an encoded RQP value for one user. The value is built from the zero-padded user
        /// id followed by RQP and passed through DrasaliaFunction.EncryptString, then bound as a
        /// parameter. Returns false on any exception.
        /// </summary>
        public static bool UpdateUSER_RQP(string RQP, int ID, OleDbConnection _miaConn)
        {
            OleDbConnection miaConn;
            miaConn = _miaConn;

            try
            {
                OleDbCommand myCommand;
                string sqlComm = "";

                sqlComm = "";
                // IDUSER is matched against ID added as a number, so only that user's row is
                // updated; an unknown ID updates nothing and still returns true.
                sqlComm = sqlComm + "UPDATE [USERS] SET RQP=?"
                    + " WHERE IDUSER=" + ID;
                myCommand = new OleDbCommand(sqlComm, miaConn);
                // The "000" format pads ID to at least three digits: ID 7 with RQP "ab" gives
                // "007ab", while ID 1234 stays "1234ab". A null result from EncryptString is
                // stored as an empty string.
                myCommand.Parameters.AddWithValue("?", DrasaliaFunction.EncryptString((ID.ToString("000")) + RQP) ?? "");
                myCommand.ExecuteNonQuery();
                myCommand = null;

                return true;
            }
            catch
            {
                // The exception is swallowed, so the caller cannot tell a failed encryption from a
                // database error.
                return false;
            }

        }

    }
}
