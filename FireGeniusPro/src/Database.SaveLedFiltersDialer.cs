/*
 * Writes one node's configuration from the in-memory RamGlobale tree into an OleDb database, with
 * one method per table: LED, PRINTERFILTERACCEPTEVENT, FILTERACCEPTEVENT (for the node itself or
 * for one of its repeaters), DIALER and DIALERSMS. Every method follows the same pattern. It
 * selects the rows keyed by RamGlobale.Soluzione.ID_SOLUZIONE, the cluster, the node and any
 * further key, deletes them if any were found, then inserts a fresh set built from the matching
 * array slots. All commands run on the caller's connection, which must already be open, because
 * ExecuteNonQuery does not open it the way Fill does. Each method returns true on success, or
 * shows the exception message in a MessageBox and returns false; rows deleted or inserted before
 * the failure stay as they are.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO.Ports;
using NAudio.Wave;
using System.Xml.XPath;
using System.Security.Cryptography;
namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Replaces all LED rows of one LED module with 50 new rows. ID_LEDMODULE serves both as
        /// the index into LedModule and as the value written to the ID_LEDMODULE column; ID_LED is
        /// the loop index 0..49.
        /// </summary>
        public static bool SaveLED(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int ID_LEDMODULE, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaDataAdapt;
            DataSet Ds = new DataSet();
            string xSQL;
            bool EsisteGia;

            try
            {
                EsisteGia = false;



                xSQL = "";
                // Only the row count of this query matters. The filled table is not read any
                // further; it just tells whether a DELETE is needed.
                xSQL = xSQL + "SELECT * FROM LED  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LEDMODULE=" + ID_LEDMODULE;
                miaComm = new OleDbCommand(xSQL, miaConn);
                miaDataAdapt = new OleDbDataAdapter(miaComm);
                miaDataAdapt.Fill(Ds);
                // Fill always creates Tables[0] for a SELECT, even when no row matches, so
                // Rows.Count is 0 rather than the table being missing.
                if (Ds.Tables[0].Rows.Count == 0)
                    EsisteGia = false;
                else
                    EsisteGia = true;
                miaComm = null;
                miaDataAdapt = null;

                // The DELETE runs only when the SELECT found rows. Either way no rows remain for
                // this key before the inserts, so repeated saves do not accumulate duplicates.
                if (EsisteGia)
                {
                    xSQL = "";
                    xSQL = xSQL + "DELETE * FROM LED  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LEDMODULE=" + ID_LEDMODULE;
                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }



                // Each pass inserts one row for LED index x. LedPrg must have at least 50 slots,
                // or the indexing throws; the outer catch then reports the error, and the rows
                // inserted so far remain.
                for (int x = 0; x < 50; x++)
                {
                    xSQL = "";
                    xSQL = xSQL + "INSERT INTO [LED] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LED], [ID_LEDMODULE], [BMSPANEL], [BMSREGISTER], [REDMASK], [GREENMASK], [YELLOWMASK]) values (";
                    xSQL = xSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    xSQL = xSQL + ID_CLUSTER + ",";
                    xSQL = xSQL + ID_NODO + ",";
                    xSQL = xSQL + x + ",";
                    xSQL = xSQL + ID_LEDMODULE + ",";
                    // Numeric fields are appended as SQL literals through their default string
                    // conversion, in the same order as the column list above.
                    xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[x].BmsPanel + ",";
                    xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[x].BmsRegister + ",";
                    xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[x].RedMask + ",";
                    xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[x].GreenMask + ",";
                    xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[x].YellowMask + "";
                    xSQL = xSQL + ")";



                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }

                miaComm = null;
                Ds = null;

                // Success means the delete and all 50 inserts ran without throwing.
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the 125 printer-filter rows for one LED module. The LED argument is used both
        /// as the LedModule index and as the ID_LED key, and ID_PRINTERFILTERACCEPTEVENT is always
        /// written as 0.
        /// </summary>
        public static bool SavePRINTERFILTERACCEPTEVENT(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int LED)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaDataAdapt;
            DataSet Ds = new DataSet();
            string xSQL;
            bool EsisteGia;

            try
            {
                EsisteGia = false;



                xSQL = "";
                // The key here includes ID_LED, so rows saved for other LED modules of the same
                // node are neither selected nor deleted.
                xSQL = xSQL + "SELECT * FROM PRINTERFILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LED=" + LED;
                miaComm = new OleDbCommand(xSQL, miaConn);
                miaDataAdapt = new OleDbDataAdapter(miaComm);
                miaDataAdapt.Fill(Ds);
                if (Ds.Tables[0].Rows.Count == 0)
                    EsisteGia = false;
                else
                    EsisteGia = true;
                miaComm = null;
                miaDataAdapt = null;

                if (EsisteGia)
                {
                    xSQL = "";
                    xSQL = xSQL + "DELETE * FROM PRINTERFILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_LED=" + LED;
                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }



                // Packs four mask arrays of different lengths into rows indexed by INDICE. Row x
                // takes MskZone[x], and it takes MskEvent, MskCluster and MskPanel only while x is
                // below 32, 3 and 6 respectively; otherwise it writes 0. For example, x=4 gives
                // MskZone[4], MskEvent[4], 0, MskPanel[4], and x=40 gives MskZone[40], 0, 0, 0.
                for (int x = 0; x < 125; x++)
                {
                    // An exception while building or inserting a single row is caught here, so the
                    // loop goes on with the next index and the method can still return true. Only
                    // failures of the SELECT or DELETE reach the outer catch.
                    try
                    {
                        xSQL = "";
                        xSQL = xSQL + "INSERT INTO [PRINTERFILTERACCEPTEVENT] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_LED], [ID_PRINTERFILTERACCEPTEVENT], [INDICE], [MSKZONE], [MSKEVENT], [MSKCLUSTER], [MSKPANEL]) values (";
                        xSQL = xSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        xSQL = xSQL + ID_CLUSTER + ",";
                        xSQL = xSQL + ID_NODO + ",";
                        xSQL = xSQL + LED + ",";
                        // This literal 0 fills ID_PRINTERFILTERACCEPTEVENT, and the following x
                        // fills INDICE.
                        xSQL = xSQL + 0 + ",";
                        xSQL = xSQL + x + ",";
                        if (x < 125)
                            xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskZone[x] + ",";
                        else
                            xSQL = xSQL + "0,";
                        // The bounds 32, 3 and 6 keep the reads inside the shorter mask arrays
                        // while the zone mask runs to 125 entries.
                        if (x < 32)
                            xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskEvent[x] + ",";
                        else
                            xSQL = xSQL + "0,";
                        if (x < 3)
                            xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskCluster[x] + ",";
                        else
                            xSQL = xSQL + "0,";
                        // MskPanel is the last column, so no trailing comma is appended here.
                        if (x < 6)
                            xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskPanel[x] + "";
                        else
                            xSQL = xSQL + "0";
                        xSQL = xSQL + ")";



                        miaComm = new OleDbCommand(xSQL, miaConn);
                        miaComm.ExecuteNonQuery();
                    }
                    catch (Exception e1)
                    {
                    }
                }

                miaComm = null;
                Ds = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the node's own five accept-event filters, 5 × 125 = 625 rows. They share the
        /// FILTERACCEPTEVENT table with repeater filters and are told apart by ID_REPEATER=0.
        /// </summary>
        public static bool SaveFILTERACCEPTEVENT(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaDataAdapt;
            DataSet Ds = new DataSet();
            string xSQL;
            bool EsisteGia;

            try
            {
                EsisteGia = false;



                xSQL = "";
                // The ID_REPEATER=0 condition limits the select and the delete to the node's own
                // rows, so rows saved by SaveFILTERACCEPTEVENTRepeater for repeater indexes other
                // than 0 are left alone.
                xSQL = xSQL + "SELECT * FROM FILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=0";
                miaComm = new OleDbCommand(xSQL, miaConn);
                miaDataAdapt = new OleDbDataAdapter(miaComm);
                miaDataAdapt.Fill(Ds);
                if (Ds.Tables[0].Rows.Count == 0)
                    EsisteGia = false;
                else
                    EsisteGia = true;
                miaComm = null;
                miaDataAdapt = null;

                if (EsisteGia)
                {
                    xSQL = "";
                    xSQL = xSQL + "DELETE * FROM FILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=0";
                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }



                // y picks filter 0..4 of FilterAcceptEvent and is stored in ID_FILTERACCEPTEVENT;
                // x is the mask position stored in INDICE. For example, y=2 and x=7 writes row (…,
                // 0, 2, 7, MskZone[7], MskEvent[7], 0, MskPanel… 0).
                for (int y = 0; y < 5; y++)
                {
                    for (int x = 0; x < 125; x++)
                    {
                        // As in the printer filter, one failing row is skipped silently and the
                        // rest of the 625 inserts continue.
                        try
                        {
                            xSQL = "";
                            xSQL = xSQL + "INSERT INTO [FILTERACCEPTEVENT] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [ID_FILTERACCEPTEVENT], [INDICE], [MSKZONE], [MSKEVENT], [MSKCLUSTER], [MSKPANEL]) values (";
                            xSQL = xSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                            xSQL = xSQL + ID_CLUSTER + ",";
                            xSQL = xSQL + ID_NODO + ",";
                            // Zero marks these rows as belonging to the node rather than to a
                            // repeater, which matches the WHERE clauses above.
                            xSQL = xSQL + 0 + ",";
                            xSQL = xSQL + y + ",";
                            xSQL = xSQL + x + ",";
                            if (x < 125)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[y].MskZone[x] + ",";
                            else
                                xSQL = xSQL + "0,";
                            // Same packing as the printer filter: for example, x=31 still reads
                            // MskEvent[31], while x=32 and above write 0 for MskEvent.
                            if (x < 32)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[y].MskEvent[x] + ",";
                            else
                                xSQL = xSQL + "0,";
                            if (x < 3)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[y].MskCluster[x] + ",";
                            else
                                xSQL = xSQL + "0,";
                            if (x < 6)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[y].MskPanel[x] + "";
                            else
                                xSQL = xSQL + "0";
                            xSQL = xSQL + ")";

                            miaComm = new OleDbCommand(xSQL, miaConn);
                            miaComm.ExecuteNonQuery();
                        }
                        catch (Exception e1)
                        {
                        }
                    }
                }

                miaComm = null;
                Ds = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Repeater counterpart of SaveFILTERACCEPTEVENT. IndexRepeater is both the index into
        /// Repeater and the ID_REPEATER value written. Passing 0 therefore selects and deletes the
        /// same key range as the node's own filters.
        /// </summary>
        public static bool SaveFILTERACCEPTEVENTRepeater(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaDataAdapt;
            DataSet Ds = new DataSet();
            string xSQL;
            bool EsisteGia;

            try
            {
                EsisteGia = false;



                xSQL = "";
                // Keying on ID_REPEATER=IndexRepeater replaces only this repeater's 625 rows and
                // keeps the node's and other repeaters' rows.
                xSQL = xSQL + "SELECT * FROM FILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                miaComm = new OleDbCommand(xSQL, miaConn);
                miaDataAdapt = new OleDbDataAdapter(miaComm);
                miaDataAdapt.Fill(Ds);
                if (Ds.Tables[0].Rows.Count == 0)
                    EsisteGia = false;
                else
                    EsisteGia = true;
                miaComm = null;
                miaDataAdapt = null;

                if (EsisteGia)
                {
                    xSQL = "";
                    xSQL = xSQL + "DELETE * FROM FILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }



                // The loop shape matches the node version: 5 filters times 125 positions. The data
                // comes from Repeater[IndexRepeater].FilterAcceptEvent[y] instead of the node's
                // own array.
                for (int y = 0; y < 5; y++)
                {
                    for (int x = 0; x < 125; x++)
                    {
                        try
                        {
                            xSQL = "";
                            xSQL = xSQL + "INSERT INTO [FILTERACCEPTEVENT] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [ID_FILTERACCEPTEVENT], [INDICE], [MSKZONE], [MSKEVENT], [MSKCLUSTER], [MSKPANEL]) values (";
                            xSQL = xSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                            xSQL = xSQL + ID_CLUSTER + ",";
                            xSQL = xSQL + ID_NODO + ",";
                            // The repeater index goes into ID_REPEATER, where the node version
                            // writes 0.
                            xSQL = xSQL + IndexRepeater + ",";
                            xSQL = xSQL + y + ",";
                            xSQL = xSQL + x + ",";
                            if (x < 125)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[y].MskZone[x] + ",";
                            else
                                xSQL = xSQL + "0,";
                            // Event, cluster and panel masks are again cut off at 32, 3 and 6
                            // positions, and the remaining columns get 0.
                            if (x < 32)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[y].MskEvent[x] + ",";
                            else
                                xSQL = xSQL + "0,";
                            if (x < 3)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[y].MskCluster[x] + ",";
                            else
                                xSQL = xSQL + "0,";
                            if (x < 6)
                                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[y].MskPanel[x] + "";
                            else
                                xSQL = xSQL + "0";
                            xSQL = xSQL + ")";

                            miaComm = new OleDbCommand(xSQL, miaConn);
                            miaComm.ExecuteNonQuery();
                        }
                        catch (Exception e1)
                        {
                        }
                    }
                }

                miaComm = null;
                Ds = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the single DIALER row of a node. Numeric settings are appended as literals,
        /// while string settings are bound as OleDb parameters.
        /// </summary>
        public static bool SaveDIALER(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaDataAdapt;
            DataSet Ds = new DataSet();
            string xSQL;
            bool EsisteGia;

            try
            {
                EsisteGia = false;


                xSQL = "";
                // A node has at most one dialer row after a save, because any existing rows for
                // the same solution, cluster and node are deleted first.
                xSQL = xSQL + "SELECT * FROM DIALER  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaComm = new OleDbCommand(xSQL, miaConn);
                miaDataAdapt = new OleDbDataAdapter(miaComm);
                miaDataAdapt.Fill(Ds);
                if (Ds.Tables[0].Rows.Count == 0)
                    EsisteGia = false;
                else
                    EsisteGia = true;
                miaComm = null;
                miaDataAdapt = null;

                if (EsisteGia)
                {
                    xSQL = "";
                    xSQL = xSQL + "DELETE * FROM DIALER  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }



                // The command is created without text so parameters can be added while the SQL is
                // still being assembled. CommandText is assigned only after the statement is
                // complete.
                miaComm = new OleDbCommand();
                miaComm.Connection = miaConn;

                xSQL = "";
                xSQL = xSQL + "INSERT INTO [DIALER] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_DIALER], [SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [DELAYMISSINGPSTN], [CALLATTEMPTS], [REPEATMESSAGE], [VOLUMEVOCE], [VOLUMEDTMF], [VOLUMETONIINGPSTN], [OPTIONFLAGS], [APNNAME], [USERAPN], [PASSAPN], [GREETING], [PORT], [DOMAINNAME], [USERNAME], [URLS_CLOUD], [SIAKEY], [SIA_MODEAES], [VOLUMEIN], [VOLUMEOUT], [VOLUMEBALANCE], [NUMSMSREDIRECT], [CREDITTHRESHOLD], [CREDITCHECKPERIOD], [CREDITCHECKFLAG], [NUMMESSRICHIESTA], [NUMRISPOSTA], [MESSRISPOSTA]) values (";
                xSQL = xSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                xSQL = xSQL + ID_CLUSTER + ",";
                xSQL = xSQL + ID_NODO + ",";
                // ID_NODO is written twice: once for ID_NODO and again for ID_DIALER.
                xSQL = xSQL + ID_NODO + ",";

                // Board configuration values come from BoardCfg and its flags. They fill
                // SERILANUMBER, SLOT, POSITION and ENROLLED in that order.
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.SerialNumber + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.SLot + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.Position + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.BoardCfg_Flags.Enrolled + ",";

                // These seven option values fill DELAYMISSINGPSTN through OPTIONFLAGS, matching
                // the column list position for position.
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.DelayMissingPSTN + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.CallAttempts + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.RepeatMessage + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.VolumeVoce + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.VolumeDTMF + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.VolumeToniIngPSTN + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.Flags + ",";

                // String fields use '?' placeholders. OleDb binds parameters by position and
                // ignores the names such as @APNNAME, so each AddWithValue must follow the same
                // order as its '?' in the SQL. Twelve placeholders and twelve parameters are added
                // in total.
                string sTemp = "";
                // sTemp is reset to "" and filled by LeggiStringa from the field, which is passed
                // with 0 and a per-field count. The count is 30 here, and the later calls use 6,
                // 100, 16, 220, 32, 50 and 20.
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.APN_Name, 0, 30);
                xSQL = xSQL + "?,";
                // The ?? "" binds an empty string when sTemp comes back null.
                miaComm.Parameters.AddWithValue("@APNNAME", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.User_APN, 0, 30);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@USERAPN", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.Pass_APN, 0, 30);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@PASSAPN", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.Greeting, 0, 30);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@GREETING", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.Port, 0, 6);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@PORT", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.DomainName, 0, 100);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@DOMAINNAME", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.UserName, 0, 16);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@USERNAME", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.URLs_Cloud, 0, 220);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@URLS_CLOUD", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.SIA_Key, 0, 32);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@SIAKEY", sTemp ?? "");
                // SIA_ModeAES is numeric, so it goes in as a literal between the parameter
                // placeholders without taking a parameter slot.
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.SIA_ModeAES + ",";

                // The six GSM values fill VOLUMEIN through CREDITCHECKPERIOD.
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.VolumeIn + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.VolumeOut + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.VolumeBalance + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.NumSmsRedirect + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.CreditThreshold + ",";
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.CreditCheckPeriod + ",";

                // CreditCheck.Flags fills CREDITCHECKFLAG. It is followed by the last three string
                // parameters, which take the credit-check request number, reply number and reply
                // message.
                xSQL = xSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.Flags + ",";
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.NumMessRichiesta, 0, 50);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@NUMMESSRICHIESTA", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.NumRisposta, 0, 20);
                xSQL = xSQL + "?,";
                miaComm.Parameters.AddWithValue("@NUMRISPOSTA", sTemp ?? "");
                sTemp = "";
                LeggiStringa(ref sTemp, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.MessRisposta, 0, 30);
                // This is the final value, so its placeholder has no trailing comma before the
                // closing parenthesis.
                xSQL = xSQL + "?";
                miaComm.Parameters.AddWithValue("@MESSRISPOSTA", sTemp ?? "");

                xSQL = xSQL + ")";



                // The full statement with all placeholders is set only now. At that point the
                // parameter collection holds exactly the twelve values in placeholder order.
                miaComm.CommandText = xSQL;
                miaComm.ExecuteNonQuery();

                miaComm = null;
                Ds = null;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces a node's 100 SMS rows, one per Sms slot, with ID_SMS set to the slot index. The
        /// label and text are passed as parameters.
        /// </summary>
        public static bool SaveDialerSms(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand miaComm;
            OleDbDataAdapter miaDataAdapt;
            DataSet Ds = new DataSet();
            string xSQL;
            bool EsisteGia;

            try
            {
                EsisteGia = false;



                xSQL = "";
                // The key covers all SMS slots of the node, so the delete clears every stored
                // message before the 100 inserts.
                xSQL = xSQL + "SELECT * FROM DIALERSMS  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                miaComm = new OleDbCommand(xSQL, miaConn);
                miaDataAdapt = new OleDbDataAdapter(miaComm);
                miaDataAdapt.Fill(Ds);
                if (Ds.Tables[0].Rows.Count == 0)
                    EsisteGia = false;
                else
                    EsisteGia = true;
                miaComm = null;
                miaDataAdapt = null;

                if (EsisteGia)
                {
                    xSQL = "";
                    xSQL = xSQL + "DELETE * FROM DIALERSMS  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                    miaComm = new OleDbCommand(xSQL, miaConn);
                    miaComm.ExecuteNonQuery();
                }



                // A single command is reused for all 100 inserts; only its text and parameters
                // change on each pass.
                miaComm = new OleDbCommand();
                miaComm.Connection = miaConn;

                // Sms must have at least 100 slots; a shorter array throws on indexing and ends in
                // the outer catch with the rows inserted so far kept.
                for (int x = 0; x < 100; x++)
                {
                    xSQL = "";
                    xSQL = xSQL + "INSERT INTO [DIALERSMS] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_SMS], [LABEL], [TESTO]) values (";
                    xSQL = xSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    xSQL = xSQL + ID_CLUSTER + ",";
                    xSQL = xSQL + ID_NODO + ",";
                    xSQL = xSQL + x + ",";
                    // The two placeholders take LABEL and TESTO, in that order.
                    xSQL = xSQL + "?,";
                    xSQL = xSQL + "?";
                    xSQL = xSQL + ")";
                    miaComm.CommandText = xSQL;
                    // Clearing is required because the command is reused. Without it, the second
                    // pass would carry four parameters for two placeholders, and the positional
                    // binding would pick up the previous row's values.
                    miaComm.Parameters.Clear();
                    // Concatenating with "" converts the value to a string and turns a null Label
                    // or body into an empty string before binding.
                    miaComm.Parameters.AddWithValue("@LABEL", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Sms[x].Label);
                    miaComm.Parameters.AddWithValue("@TESTO", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Sms[x].body);
                    miaComm.ExecuteNonQuery();
                }


                miaComm = null;
                Ds = null;

                return true;
            }
            catch (Exception e)
            {
                // Any exception from the select, the delete or an insert ends the save here. Rows
                // inserted before the failure stay in DIALERSMS.
                MessageBox.Show(e.Message);
                return false;
            }
        }
    }
}
