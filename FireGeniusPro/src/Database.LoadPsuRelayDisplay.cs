/*
 * Copies per-node configuration rows from an OLE DB database into the in-memory tree held by
 * RamGlobale, under LanCluster[ID_CLUSTER].Nodo[ID_NODO]. Every loader works the same way: it
 * builds a SELECT from the integer IDs, fills a DataSet, and then uses a key column of each row as
 * the array index to write into. Each loader returns true when it succeeds, including when no rows
 * match. On any exception it shows the message in a MessageBox and returns false. The PSU and
 * relay loaders also call LoadCommonLine, and the PSU loader calls LoadTHRESHOLD, on the same
 * connection for each module row.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {

        /// <summary>
        /// Fills the board configuration, CAN channel, NAC programs, patterns and mains fault delay
        /// of every PSU module row belonging to the given solution, cluster and node. The PSUModule
        /// slot comes from each row's ID_PSUMODULE, not from the row's position in the result.
        /// </summary>
        public static bool LoadPsuModule(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            try
            {

                string St = "";
                // The IDs are ints, so only digits go into the text. For example, IDs 1, 2, 3 give
                // "... WHERE ID_SOLUZIONE=1 AND ID_CLUSTER=2 AND ID_NODO=3".
                St = St + "SELECT * FROM PSUMODULE  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                // Fill reads all rows into memory before the loop starts, so the nested loaders
                // below can run their own commands on miaConn without an open reader in the way.
                // Fill also opens and closes the connection itself if it is closed.
                Da.Fill(ds);
                // With no matching rows nothing in RamGlobale is touched, and the method still
                // returns true.
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The row's key is used directly as an array index. A value outside the
                        // bounds of PSUModule throws, and the catch below reports it; rows written
                        // before that stay written.
                        int ID_PSUMODULE = Convert.ToInt32(dr["ID_PSUMODULE"]);
                        // The column name SERILANUMBER is spelled as the table has it.
                        // Convert.ToUInt32 throws on a negative value or a DBNull.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].BoardCfg.SerialNumber = Convert.ToUInt32(dr["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].BoardCfg.SLot = Convert.ToByte(dr["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].BoardCfg.Position = Convert.ToByte(dr["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(dr["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].CanChannel = Convert.ToByte(dr["CANCHANNEL"]);
                       
                        // For each of the three NAC programs, the two calls below each run their
                        // own query, so one PSU row causes six further queries.
                        for (int m = 0; m < 3; m++)
                        {
                            // The same ID_SOLUZIONE, ID_CLUSTER and ID_NODO are passed on together
                            // with this module's key and the program index m. In the position
                            // where this call passes 5, the relay loader passes 3.
                            LoadCommonLine(ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].NacPrg[m].CommonLinePrg, ID_SOLUZIONE,ID_CLUSTER,ID_NODO,ID_PSUMODULE,0,5,m, miaConn);
                            LoadTHRESHOLD(ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].NacPrg[m].Threshold, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_PSUMODULE, m,5, miaConn);
                            // Column names are built from m + 1: m = 0 reads NACPATTERN1 and
                            // LENGTH1, m = 2 reads NACPATTERN3 and LENGTH3.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].Pattern[m].NacPattern = Convert.ToUInt16(dr["NACPATTERN" + Convert.ToString(m + 1)]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].Pattern[m].Length = Convert.ToByte(dr["LENGTH" + Convert.ToString(m + 1)]);
                      
                        }
                        // Fills four pattern slots from NACPATTERN1..NACPATTERN4 and
                        // LENGTH1..LENGTH4. If one of these columns is missing, the DataRow
                        // indexer throws ArgumentException and the rest of the load stops.
                        for (int m = 0; m < 4; m++)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].Pattern[m].NacPattern = Convert.ToUInt16(dr["NACPATTERN" + Convert.ToString(m + 1)]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].Pattern[m].Length = Convert.ToByte(dr["LENGTH" + Convert.ToString(m + 1)]);
                        }
                        // The delay is stored as Int32 with no range check here, so any value that
                        // fits an int is accepted.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].PSUModule[ID_PSUMODULE].MainsFaultDelay = Convert.ToInt32(dr["MAINSFAULTDELAY"]);
                    }

                }
                // These assignments only drop the local references; the same closing lines end
                // every loader in this file.
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                // Any failure lands here: an SQL error, a missing column, an index out of range,
                // or an overflowing conversion such as Convert.ToByte of 300. Writes already made
                // to RamGlobale are not rolled back.
                MessageBox.Show(err.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads every relay module row of the node into RelayModule[ID_RELEMODULE]. It follows the
        /// same steps as the PSU loader, but has four programs and no threshold or mains delay.
        /// </summary>
        public static bool LoadReleModule(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            try
            {

                String St = "";
                // The table name is RELEMODULE, while the target array is RelayModule, and the row
                // key is ID_RELEMODULE.
                St = St + "SELECT * FROM RELEMODULE  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int ID_RELEMODULE = Convert.ToInt32(dr["ID_RELEMODULE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].BoardCfg.SerialNumber = Convert.ToUInt32(dr["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].BoardCfg.SLot = Convert.ToByte(dr["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].BoardCfg.Position = Convert.ToByte(dr["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(dr["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].CanChannel = Convert.ToByte(dr["CANCHANNEL"]);

                        // For each of four programs, LoadCommonLine is given RelePrg[m] itself
                        // rather than a CommonLinePrg field inside it, and the pattern comes from
                        // NACPATTERN(m+1) and LENGTH(m+1).
                        for (int m = 0; m < 4; m++)
                        {
                            // Passes 3 where the PSU call passes 5, with the same 0 before it and
                            // the program index after it.
                            LoadCommonLine(ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].RelePrg[m], ID_SOLUZIONE, ID_CLUSTER, ID_NODO, ID_RELEMODULE, 0, 3, m, miaConn);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].Pattern[m].NacPattern = Convert.ToUInt16(dr["NACPATTERN" + Convert.ToString(m + 1)]);
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].RelayModule[ID_RELEMODULE].Pattern[m].Length = Convert.ToByte(dr["LENGTH" + Convert.ToString(m + 1)]); 
                        }

                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }


        /// <summary>
        /// Loads the custom buttons of one display. IndexRepeater both filters the rows through
        /// ID_REPEATER and chooses Display[IndexRepeater], so the display slot matches the repeater
        /// the rows belong to.
        /// </summary>
        public static bool LoadCustomButton(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            try
            {
                String St = "";
                // All five conditions must hold, so a row of another repeater of the same node is
                // never written into this display.
                St = St + "SELECT * FROM CUSTOMBUTTON  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // ID_CUSTOMBUTTON picks the Button slot; a key beyond the Button array
                        // throws and ends the load through the catch.
                        int ID_CustomButton = Convert.ToInt32(dr["ID_CUSTOMBUTTON"]);
                        // Convert.ToString turns a DBNull label into an empty string instead of
                        // throwing.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].Label = Convert.ToString(dr["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].ActionId = Convert.ToUInt16(dr["ACTIONID"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].xPos = Convert.ToUInt16(dr["XPOS"]);
                        // Position and size values must lie between 0 and 65535, because
                        // Convert.ToUInt16 throws outside that range.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].yPos = Convert.ToUInt16(dr["YPOS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].xSize = Convert.ToUInt16(dr["XSIZE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].ySize = Convert.ToUInt16(dr["YSIZE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].BitMapNumber = Convert.ToUInt16(dr["BITMAPNUMBER"]);
                        // Enabled and Level are byte flags, so a stored value above 255 throws
                        // OverflowException.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].Flags.Enabled = Convert.ToByte(dr["ENABLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].Flags.Level = Convert.ToByte(dr["LEVEL"]);
                        // Convert.ToBoolean maps any non-zero number to true, so 1 and -1 both
                        // mark the button as present.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[ID_CustomButton].isPresente = Convert.ToBoolean(dr["ISPRESENTE"]);
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }



        /// <summary>
        /// Loads the custom bitmaps of one display, filtered and indexed by IndexRepeater in the
        /// same way as the buttons. Each row carries a position, a size, BMS panel and register
        /// numbers, a mask, two bitmap ids and its flags.
        /// </summary>
        public static bool LoadCustomBitmap(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            try
            {
                String St = "";
                St = St + "SELECT * FROM CUSTOMBITMAP  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // ID_CUSTOMBITMAP picks the Bitmap slot of Display[IndexRepeater].
                        int ID_CustomBitmap = Convert.ToInt32(dr["ID_CUSTOMBITMAP"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].xPos = Convert.ToUInt16(dr["XPOS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].yPos = Convert.ToUInt16(dr["YPOS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].xSize = Convert.ToUInt16(dr["XSIZE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].ySize = Convert.ToUInt16(dr["YSIZE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].BmsPanel = Convert.ToUInt16(dr["BMSPANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].BmsRegister = Convert.ToUInt16(dr["BMSREGISTER"]);
                        // MASK goes into a 16-bit field, so values up to 65535 load and larger
                        // ones throw.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].Mask = Convert.ToUInt16(dr["MASK"]);
                        // The columns IDBITMAPSET and IDBITMAPUNSET go into IdBmpSet and
                        // IdBmpUnset as bytes, each from 0 to 255.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].IdBmpSet = Convert.ToByte(dr["IDBITMAPSET"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].IdBmpUnset = Convert.ToByte(dr["IDBITMAPUNSET"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].Flags.Enabled = Convert.ToByte(dr["ENABLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[ID_CustomBitmap].isPresente = Convert.ToBoolean(dr["ISPRESENTE"]);
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }


        /// <summary>
        /// Loads the custom text labels of one display, filtered and indexed by IndexRepeater like
        /// the other display loaders.
        /// </summary>
        public static bool LoadCustomLabel(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            try
            {
                String St = "";
                St = St + "SELECT * FROM CUSTOMLABEL  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER="+IndexRepeater;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // ID_CUSTOMLABEL picks the Label slot; the field written inside that slot
                        // is also named Label.
                        int ID_Label = Convert.ToInt32(dr["ID_CUSTOMLABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].Label = Convert.ToString(dr["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].xPos = Convert.ToUInt16(dr["XPOS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].yPos = Convert.ToUInt16(dr["YPOS"]);
                        // COLOR is read as UInt32, so a negative stored value throws rather than
                        // wrapping.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].Color = Convert.ToUInt32(dr["COLOR"]);
                        // FONT and ENABLED go into the Stile sub-structure of the label.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].Stile.Font = Convert.ToByte(dr["FONT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].Stile.Enabled = Convert.ToByte(dr["ENABLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[ID_Label].isPresente = Convert.ToBoolean(dr["ISPRESENTE"]);
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }


        /// <summary>
        /// Loads the image descriptors and image bytes for Img[IndexRepeater], keyed by ID_IMG.
        /// Only rows whose ID_REPEATER equals IndexRepeater are read.
        /// </summary>
        public static bool LoadIMGPANEL(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            try
            {
                String St = "";
                St = St + "SELECT * FROM IMGPANEL  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int id_img = Convert.ToInt32(dr["ID_IMG"]);
                        // The start address and image length are stored as UInt32 next to the
                        // extension text.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].Descrittore[id_img].addr_inizio = Convert.ToUInt32(dr["ADDR_INIZIO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].Descrittore[id_img].lenImg = Convert.ToUInt32(dr["LENIMG"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].Descrittore[id_img].ext = Convert.ToString(dr["EXT"]);
                        // The blob is copied only when the column is not DBNull; for a DBNull the
                        // previous content of File[id_img].file is left as it was.
                        if (!Convert.IsDBNull(dr["FILE"])) RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[id_img].file = (byte[])dr["FILE"];
                        // A one-byte array is replaced with null, so a stored single byte counts
                        // as no file. A two-byte blob is kept as read.
                        if(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[id_img].file != null && RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[id_img].file.Length==1) RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[id_img].file = null;
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }


        /// <summary>
        /// Loads the map rows of the node into Map.Row[ID_MAPROW]: position, a byte color, the
        /// enrolled flag, a file name and optional file data. Unlike the display loaders, it has no
        /// repeater filter.
        /// </summary>
        public static bool LoadMAPROW(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            try
            {
                String St = "";
                St = St + "SELECT * FROM MAPROW  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int ID_MAPROW = Convert.ToInt32(dr["ID_MAPROW"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].xPos = Convert.ToUInt16(dr["XPOS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].yPos = Convert.ToUInt16(dr["YPOS"]);
                        // COLOR is a byte here, while the label loader reads COLOR as UInt32.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].Color = Convert.ToByte(dr["COLOR"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].Enrolled = Convert.ToByte(dr["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].FileName = Convert.ToString(dr["FILENAME"]);
                        // FILEDATA is copied only when not DBNull, so a null column keeps whatever
                        // FileData already held.
                        if (!Convert.IsDBNull(dr["FILEDATA"])) RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].FileData = (byte[])dr["FILEDATA"];
                        // As with the panel images, a one-byte FileData is replaced with null,
                        // while longer arrays stay.
                        if(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].FileData != null && RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].FileData.Length==1)   RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[ID_MAPROW].FileData = null;
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
        }


        /// <summary>
        /// Loads the printer filter masks of LedModule[LED]. LED both filters rows through ID_LED
        /// and chooses the LedModule slot. Rows are matched on solution, cluster, node and INDICE.
        /// </summary>
        public static bool LoadPRINTERFilterAcceptEvent(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int INDICE, OleDbConnection miaConn, int LED)
        {
            try
            {
                String St = "";
                // INDICE and ID_LED are appended as plain integers, like the other IDs.
                St = St + "SELECT * FROM PRINTERFILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND INDICE="+INDICE+" AND ID_LED="+LED;

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The mask slot is a running row counter starting at 0, so the slots follow
                    // the order in which the rows come back. The query sets no ORDER BY.
                    int IDTIPOEvento = 0;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {  
                        int ID_PRINTERFilterAcceptEvent = Convert.ToInt32(dr["ID_PRINTERFILTERACCEPTEVENT"]);

                        // Each mask array is written only while the counter is below its bound: 32
                        // for events, 125 for zones, 3 for clusters and 6 for panels. The fifth
                        // row (counter 4) sets MskEvent[4], MskZone[4] and MskPanel[4] but not
                        // MskCluster. Row 40 (counter 39) sets only MskZone[39]. Rows from the
                        // 126th on set nothing.
                        if (IDTIPOEvento < 32)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskEvent[IDTIPOEvento] = Convert.ToByte(dr["MSKEVENT"]);
                           
                        }

                        if (IDTIPOEvento < 125)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskZone[IDTIPOEvento] = Convert.ToByte(dr["MSKZONE"]);
                        }

                        if (IDTIPOEvento < 3)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskCluster[IDTIPOEvento] = Convert.ToByte(dr["MSKCLUSTER"]);
                        }
                        if (IDTIPOEvento < 6)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[LED].PrinterFilter.MskPanel[IDTIPOEvento] = Convert.ToByte(dr["MSKPANEL"]);
                        }
                       
                        // Moves to the next slot for the next row, whether or not any mask was
                        // written for this one.
                        IDTIPOEvento++;
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }

        }


        /// <summary>
        /// Loads the event, zone, cluster and panel masks into the FilterAcceptEvent entries of the
        /// node, for repeater 0 only. The entry comes from each row's key and the slot from its
        /// INDICE column.
        /// </summary>
        public static bool LoadFilterAcceptEvent(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int INDICE, OleDbConnection miaConn)
        {
            try
            {
                String St = "";
                // ID_REPEATER is fixed to 0 in the text, so no argument chooses the repeater here.
                St = St + "SELECT * FROM FILTERACCEPTEVENT  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND INDICE=" + INDICE + " AND ID_REPEATER=0";

                OleDbCommand cmd = new OleDbCommand(St, miaConn);
                OleDbDataAdapter Da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();

                Da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    int IDTIPOEvento=0;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // ID_FILTERACCEPTEVENT picks which FilterAcceptEvent entry the masks of
                        // this row go into.
                        int ID_FilterAcceptEvent = Convert.ToInt32(dr["ID_FILTERACCEPTEVENT"]);

                        // The slot comes from the row's INDICE column. The WHERE clause ties that
                        // column to the INDICE argument, so every row writes the same slot
                        // position in its own entry.
                        IDTIPOEvento = Convert.ToInt32(dr["INDICE"]);

                        // The bounds are the same as for the printer filter: 32, 125, 3 and 6.
                        // With INDICE 40, only MskZone[40] is written; with INDICE 2, all four
                        // masks get slot 2.
                        if (IDTIPOEvento < 32)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[ID_FilterAcceptEvent].MskEvent[IDTIPOEvento] = Convert.ToByte(dr["MSKEVENT"]);

                        }

                        if (IDTIPOEvento < 125)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[ID_FilterAcceptEvent].MskZone[IDTIPOEvento] = Convert.ToByte(dr["MSKZONE"]);
                        }

                        if (IDTIPOEvento < 3)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[ID_FilterAcceptEvent].MskCluster[IDTIPOEvento] = Convert.ToByte(dr["MSKCLUSTER"]);
                        }
                        if (IDTIPOEvento < 6)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].FilterAcceptEvent[ID_FilterAcceptEvent].MskPanel[IDTIPOEvento] = Convert.ToByte(dr["MSKPANEL"]);
                        }

                        // The counter is set again from INDICE at the start of the next row, so
                        // this increment never picks a slot.
                        IDTIPOEvento++;
                    }

                }
                cmd = null;
                Da = null;
                cmd = null;
                ds = null;
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }

        }
    }
}
