/*
 * Writes the display, image and firmware configuration of one node from the in-memory RamGlobale
 * tree into OleDb tables, and reads one firmware record back. Each Save method selects the rows
 * matching the solution, cluster, node and (except for the map) repeater keys. If any exist, it
 * deletes them, then inserts fresh rows built from the matching in-memory arrays. Numbers are
 * written straight into the SQL text, while text fields are bound through positional "?"
 * parameters. Every method catches any exception, shows its message in a message box and returns
 * false. The caller supplies the connection already open, and nothing here opens or closes it.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;

namespace FireGeniusPro {
    internal partial class Database {

        /// <summary>
        /// Replaces the CUSTOMBUTTON rows for Display[IndexRepeater] with ten rows, one per button
        /// slot 0–9, with ID_CUSTOMBUTTON equal to the slot index. All ten slots are inserted
        /// whether or not they are in use, and isPresente is stored so a reader can tell them
        /// apart. RamGlobale is passed by ref but is only read. If a statement fails partway, the
        /// rows already deleted or inserted are not rolled back here; the method only returns
        /// false.
        /// </summary>
        public static bool SaveCUSTOMBUTTON(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn, int IndexRepeater) {

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            string sqlStr = "";
            bool salvati = false;

            try {
                sqlStr="";
                // The SELECT only decides whether the DELETE below is needed; its rows are never
                // read. The four integer keys are concatenated into the text.
                sqlStr = sqlStr + "SELECT * FROM CUSTOMBUTTON " +
                          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // salvati is true when at least one row already exists for these four keys.
                if (DataSet1.Tables[0].Rows.Count == 0) { salvati = false; } else { salvati = true; }
                myCmd = null;
                MyOleDbDataAdapter = null;

                //Salvataggi
                if (salvati) {
                    sqlStr = "";
                    // DELETE * is the Access/Jet form. Clearing the old rows first stops the
                    // inserts below from creating a second row for the same ID_CUSTOMBUTTON.
                    sqlStr = sqlStr + "DELETE * FROM CUSTOMBUTTON " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    myCmd.ExecuteNonQuery();
                }

                // The bound of 10 requires Button to have at least ten entries. A shorter array
                // throws IndexOutOfRangeException, which the catch turns into a message and false.
                for (int i = 0; i < 10; i++) {
                    sqlStr = "";
                    sqlStr = sqlStr + "INSERT INTO [CUSTOMBUTTON] ([ID_SOLUZIONE], [ID_CLUSTER], " +
                        "[ID_NODO], [ID_REPEATER], [ID_CUSTOMBUTTON], [LABEL], [ACTIONID], [XPOS], [YPOS], " +
                        "[XSIZE], [YSIZE], [BITMAPNUMBER], [ENABLED], [LEVEL], [ISPRESENTE]) values (";

                    sqlStr = sqlStr + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlStr = sqlStr + ID_CLUSTER + ",";
                    sqlStr = sqlStr + ID_NODO + ",";
                    sqlStr = sqlStr + IndexRepeater + ",";
                    sqlStr = sqlStr + i + ",";
                    // OleDb binds "?" placeholders by position, not by name. This one is filled by
                    // the single parameter added below, whatever name it is given, so the
                    // parameter order must follow the placeholder order.
                    sqlStr = sqlStr + "?,";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].ActionId + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].xPos + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].yPos + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].xSize + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].ySize + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].BitMapNumber + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].Flags.Enabled + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].Flags.Level + ",";
                    // Convert.ToByte stores isPresente as a number, so a bool becomes 1 or 0
                    // rather than the text True or False.
                    sqlStr = sqlStr + Convert.ToByte(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].isPresente);
                    sqlStr = sqlStr + ")";

                    // A new command is built for each row. The one from the previous iteration is
                    // simply dropped.
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    // Prefixing "" turns a null Label into an empty string, so the LABEL column
                    // gets "" instead of a null value.
                    myCmd.Parameters.AddWithValue("@LABEL", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Button[i].Label);
                    myCmd.ExecuteNonQuery();
                }

                myCmd = null;
                DataSet1 = null;

                // Reached only after the optional delete and all ten inserts have run without an
                // exception.
                return true;
            }
            catch (Exception err) {
                // The error is reported to the user from inside the data layer. Callers see only
                // the false result, not the exception.
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the CUSTOMBITMAP rows for Display[IndexRepeater] with ten rows from Bitmap
        /// slots 0–9, keyed by ID_CUSTOMBITMAP = slot index. It uses the same select, delete and
        /// insert order as the button save. There is no text column, so every value is concatenated
        /// into the SQL and no parameters are added.
        /// </summary>
        public static bool SaveCUSTOMBITMAP(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn, int IndexRepeater) {

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            string sqlStr = "";
            bool salvati = false;

            try {
                sqlStr = "";
                sqlStr = sqlStr + "SELECT * FROM CUSTOMBITMAP " +
                          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // At least one existing row for these keys means the DELETE below must run before
                // reinserting.
                if (DataSet1.Tables[0].Rows.Count == 0) { salvati = false; } else { salvati = true; }
                myCmd = null;
                MyOleDbDataAdapter = null;

                //Salvataggi
                if (salvati) {
                    sqlStr = "";
                    sqlStr = sqlStr + "DELETE * FROM CUSTOMBITMAP " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    myCmd.ExecuteNonQuery();
                }

                // Ten slots are written unconditionally, so Bitmap needs at least ten entries.
                for (int i = 0; i < 10; i++) {
                    sqlStr = "";
                    sqlStr = sqlStr + "INSERT INTO [CUSTOMBITMAP] ([ID_SOLUZIONE], [ID_CLUSTER], " +
                        "[ID_NODO], [ID_REPEATER], [ID_CUSTOMBITMAP], [XPOS], [YPOS], [XSIZE], [YSIZE], [BMSPANEL], " +
                        "[BMSREGISTER], [MASK], [IDBITMAPSET], [IDBITMAPUNSET], [ENABLED], [ISPRESENTE]) values (";

                    sqlStr = sqlStr + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlStr = sqlStr + ID_CLUSTER + ",";
                    sqlStr = sqlStr + ID_NODO + ",";
                    sqlStr = sqlStr + IndexRepeater + ",";
                    sqlStr = sqlStr + i + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].xPos + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].yPos + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].xSize + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].ySize + ",";
                    // BmsPanel, BmsRegister and Mask are copied as plain numbers into the
                    // BMSPANEL, BMSREGISTER and MASK columns, in the same order as the column list
                    // above.
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].BmsPanel + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].BmsRegister + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].Mask + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].IdBmpSet + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].IdBmpUnset + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].Flags.Enabled + ",";
                    // isPresente is written as a numeric byte, as in the button save.
                    sqlStr = sqlStr + Convert.ToByte(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Bitmap[i].isPresente);
                    sqlStr = sqlStr + ")";

                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    // No Parameters are added because the statement contains no "?" placeholder.
                    myCmd.ExecuteNonQuery();
                }

                myCmd = null;
                DataSet1 = null;

                return true;
            }
            catch (Exception err) {
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the CUSTOMLABEL rows for Display[IndexRepeater] with ten rows from Label slots
        /// 0–9, keyed by ID_CUSTOMLABEL = slot index. The label text is the only string, and it
        /// goes through a "?" parameter. Position, colour, font and the enabled flag are
        /// concatenated as numbers.
        /// </summary>
        public static bool SaveCUSTOMLABEL(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn, int IndexRepeater) {

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            string sqlStr = "";
            bool salvati = false;

            try {
                sqlStr = "";
                sqlStr = sqlStr + "SELECT * FROM CUSTOMLABEL " +
                          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // Any existing row for these keys triggers the DELETE below, so the table never
                // holds two generations of labels for one display.
                if (DataSet1.Tables[0].Rows.Count == 0) { salvati = false; } else { salvati = true; }
                myCmd = null;
                MyOleDbDataAdapter = null;

                //Salvataggi
                if (salvati) {
                    sqlStr = "";
                    sqlStr = sqlStr + "DELETE * FROM CUSTOMLABEL " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    myCmd.ExecuteNonQuery();
                }

                // Ten label slots are written, so Label must have at least ten entries.
                for (int i = 0; i < 10; i++) {
                    sqlStr = "";
                    sqlStr = sqlStr + "INSERT INTO [CUSTOMLABEL] ([ID_SOLUZIONE], [ID_CLUSTER], " +
                        "[ID_NODO], [ID_REPEATER], [ID_CUSTOMLABEL], [LABEL], [XPOS], [YPOS], [COLOR], [FONT], " +
                        "[ENABLED], [ISPRESENTE]) values (";

                    sqlStr = sqlStr + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlStr = sqlStr + ID_CLUSTER + ",";
                    sqlStr = sqlStr + ID_NODO + ",";
                    sqlStr = sqlStr + IndexRepeater + ",";
                    sqlStr = sqlStr + i + ",";
                    // This is the placeholder for LABEL, the sixth column. It is bound by the
                    // parameter added after the command is built.
                    sqlStr = sqlStr + "?,";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].xPos + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].yPos + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].Color + ",";
                    // Font and Enabled come from the Stile sub-structure, not from the label
                    // itself.
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].Stile.Font + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].Stile.Enabled + ",";
                    sqlStr = sqlStr + Convert.ToByte(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].isPresente);
                    sqlStr = sqlStr + ")";

                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    // The text is taken from the slot's Label member. Prefixing "" stores a null
                    // value as an empty string.
                    myCmd.Parameters.AddWithValue("@LABEL", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Display[IndexRepeater].Label[i].Label);
                    myCmd.ExecuteNonQuery();
                }

                myCmd = null;
                DataSet1 = null;

                return true;
            }
            catch (Exception err) {
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the IMGPANEL rows with 100 image descriptors taken from Img[IndexRepeater], not
        /// from Display. Each row keeps the descriptor's start address and length, its extension as
        /// a parameter, and the file bytes as a hexadecimal literal in the SQL text. All 100 slots
        /// are written, including empty ones.
        /// </summary>
        public static bool SaveIMGPANEL(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn, int IndexRepeater) {

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            string sqlStr = "";
            bool salvati = false;

            try {
                sqlStr = "";
                sqlStr = sqlStr + "SELECT * FROM IMGPANEL " +
                          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // One or more existing rows for these keys means the DELETE below runs first.
                if (DataSet1.Tables[0].Rows.Count == 0) { salvati = false; } else { salvati = true; }
                myCmd = null;
                MyOleDbDataAdapter = null;

                //Salvataggi
                if (salvati) {
                    sqlStr = "";
                    sqlStr = sqlStr + "DELETE * FROM IMGPANEL " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    myCmd.ExecuteNonQuery();
                }

                // A single command is reused for all 100 inserts. Its text and parameters are
                // reset on each iteration further down.
                myCmd = new OleDbCommand();
                myCmd.Connection = miaConn;

                // 100 slots are read from both Descrittore and File, so each array needs at least
                // 100 entries.
                for (int i = 0; i < 100; i++) {
                    sqlStr = "";
                    sqlStr = sqlStr + "INSERT INTO [IMGPANEL] ([ID_SOLUZIONE], [ID_CLUSTER], " +
                        "[ID_NODO], [ID_REPEATER], [ID_IMG], [ADDR_INIZIO], [LENIMG], [EXT], [FILE]) values (";

                    sqlStr = sqlStr + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    sqlStr = sqlStr + ID_CLUSTER + ",";
                    sqlStr = sqlStr + ID_NODO + ",";
                    sqlStr = sqlStr + IndexRepeater + ",";
                    sqlStr = sqlStr + i + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].Descrittore[i].addr_inizio + ",";
                    sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].Descrittore[i].lenImg + ",";
                    // The "?" for EXT comes before the FILE literal, matching the column order.
                    sqlStr = sqlStr + "?,";

                    // The bytes become a binary literal. For example, bytes 0A FF 10 give
                    // "0A-FF-10" from BitConverter.ToString, and removing the dashes makes
                    // 0x0AFF10. A null or empty array is written as 0x00, so an empty file is
                    // stored as one zero byte rather than zero bytes.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[i].file != null)
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[i].file.Length > 0)
                            sqlStr = sqlStr + "0x" + BitConverter.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].File[i].file).Replace("-", "");
                        else
                            sqlStr = sqlStr + "0x00";
                    else
                        sqlStr = sqlStr + "0x00";

                    sqlStr = sqlStr + ")";

                    // The command text is replaced on each iteration because the key and data
                    // values change per slot.
                    myCmd.CommandText = sqlStr;
                    // Clearing is needed because the command is reused. Without it, each iteration
                    // would add another @EXT value while the text still has only one "?".
                    myCmd.Parameters.Clear();
                    // A null ext is stored as an empty string because of the "" prefix.
                    myCmd.Parameters.AddWithValue("@EXT", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Img[IndexRepeater].Descrittore[i].ext);
                    myCmd.ExecuteNonQuery();
                }

                myCmd = null;
                DataSet1 = null;

                return true;
            }
            catch (Exception err) {
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the FIRMAROM record for one repeater with a single row built from
        /// Repeater[IndexRepeater].Panel.FirmaRom. Because all matching rows are deleted first, a
        /// successful call leaves one row for these keys. LoadFIRMAROM reads the same columns back.
        /// </summary>
        public static bool SaveFIRMAROM(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn, int IndexRepeater) {

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            string sqlStr = "";
            bool salvati = false;

            try {
                sqlStr = "";
                sqlStr = sqlStr + "SELECT * FROM FIRMAROM " +
                          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // If any row exists for these keys, it is deleted before the single insert below.
                if (DataSet1.Tables[0].Rows.Count == 0) { salvati = false; } else { salvati = true; }
                myCmd = null;
                MyOleDbDataAdapter = null;

                //Salvataggi
                if (salvati) {
                    sqlStr = "";
                    sqlStr = sqlStr + "DELETE * FROM FIRMAROM " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    myCmd.ExecuteNonQuery();
                }

                // A fresh command with no parameters, so unlike the reused commands it needs no
                // Parameters.Clear.
                myCmd = new OleDbCommand();
                myCmd.Connection = miaConn;

                sqlStr = "";
                // LANGUAGEAVILABLE is spelled exactly as the column is named. LoadFIRMAROM reads
                // it by the same spelling, so both names must change together.
                sqlStr = sqlStr + "INSERT INTO [FIRMAROM] ([ID_SOLUZIONE], [ID_CLUSTER], " +
                    "[ID_NODO], [ID_REPEATER]," +
                    "[FIRMAHARDWARE], [LANGUAGEAVILABLE], [BRAND], " +
                    "[LOOPSAVAILABLE], [PRGMAPVERSION], [STRUCTVERSION], [CMDVERSION], [RTMAPVERSION]) values (";

                sqlStr = sqlStr + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                sqlStr = sqlStr + ID_CLUSTER + ",";
                sqlStr = sqlStr + ID_NODO + ",";
                sqlStr = sqlStr + IndexRepeater + ",";

                // FIRMAHARDWARE is the only text field, so it alone uses a "?" placeholder. The
                // version numbers and counts after it are concatenated.
                sqlStr = sqlStr + "?,";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.LanguageAvailable + ",";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.Brand + ",";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.LoopsAvailable + ",";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.PrgMapVersion + ",";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.StructVersion + ",";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.CmdVersion + ",";
                sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.RtMapVersion;

                sqlStr = sqlStr + ")";

                myCmd.CommandText = sqlStr;
                // Bound to the single "?" by position. A null FirmaHardware is stored as an empty
                // string.
                myCmd.Parameters.AddWithValue("@FIRMAHARDWARE", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.FirmaHardware);
                myCmd.ExecuteNonQuery();

                myCmd = null;
                DataSet1 = null;

                return true;
            }
            catch (Exception err) {
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }
        /// <summary>
        /// Copies one FIRMAROM row into Repeater[IndexRepeater].Panel.FirmaRom. It filters on the
        /// ID_SOLUZIONE argument instead of RamGlobale.Soluzione. If no row matches, FirmaRom is
        /// left unchanged and the method still returns true. If several rows match, each overwrites
        /// the previous one and the last row read wins.
        /// </summary>
        public static bool LoadFIRMAROM(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn, int IndexRepeater) {

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            try {

                string sqlStr = "";
                sqlStr = sqlStr + "SELECT * FROM FIRMAROM " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO + " AND ID_REPEATER=" + IndexRepeater;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // This check only guards the loop; an empty table simply skips it.
                if (DataSet1.Tables[0].Rows.Count > 0) {
                    foreach (DataRow p in DataSet1.Tables[0].Rows) {
                        // Convert.ToString turns a DBNull into an empty string, but the numeric
                        // conversions below throw InvalidCastException on DBNull. A value out of
                        // range throws OverflowException; for example, BRAND = 300 does not fit in
                        // a byte. Either exception is caught, false is returned, and fields
                        // assigned before the failing one keep their new values.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.FirmaHardware = Convert.ToString(p["FIRMAHARDWARE"]);
                        // LANGUAGEAVILABLE must match the spelling used in SaveFIRMAROM.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.LanguageAvailable = Convert.ToUInt16(p["LANGUAGEAVILABLE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.Brand = Convert.ToByte(p["BRAND"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.LoopsAvailable = Convert.ToByte(p["LOOPSAVAILABLE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.PrgMapVersion = Convert.ToUInt16(p["PRGMAPVERSION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.StructVersion = Convert.ToUInt16(p["STRUCTVERSION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.CmdVersion = Convert.ToUInt16(p["CMDVERSION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].Panel.FirmaRom.RtMapVersion =Convert.ToUInt16(p["RTMAPVERSION"]);
                    }

                }
                myCmd = null;
                MyOleDbDataAdapter = null;
                
                
                myCmd = null;
                DataSet1 = null;
                // True means the query ran. It does not mean a row was found.
                return true;
            }
            catch (Exception err) {
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the MAPROW rows for one node. Unlike the other saves, the key has no repeater.
        /// Only map rows with Enrolled == 1 are inserted, each with ID_MAPROW set to its index in
        /// Map.Row, so gaps in the stored IDs correspond to rows that were not enrolled.
        /// </summary>
        public static bool SaveMAPROW(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO,
                                            OleDbConnection miaConn) {
            //Salvataggio della mappa di riga

            OleDbCommand myCmd;
            OleDbDataAdapter MyOleDbDataAdapter;
            DataSet DataSet1 = new DataSet();
            string sqlStr = "";
            bool salvati = false;

            try {
                sqlStr = "";
                sqlStr = sqlStr + "SELECT * FROM MAPROW " +
                          " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
                myCmd = new OleDbCommand(sqlStr, miaConn);
                MyOleDbDataAdapter = new OleDbDataAdapter(myCmd);
                MyOleDbDataAdapter.Fill(DataSet1);
                // Existing rows for this solution, cluster and node trigger the DELETE, which
                // removes the node's whole map, including previously enrolled rows that are no
                // longer enrolled.
                if (DataSet1.Tables[0].Rows.Count == 0) { salvati = false; } else { salvati = true; }
                myCmd = null;
                MyOleDbDataAdapter = null;

                //Salvataggi
                if (salvati) {
                    sqlStr = "";
                    sqlStr = sqlStr + "DELETE * FROM MAPROW " +
                              " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                              " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO ;
                    myCmd = new System.Data.OleDb.OleDbCommand(sqlStr, miaConn);
                    myCmd.ExecuteNonQuery();
                }

                // One command is reused for every enrolled row. Its text and parameters are reset
                // per row below.
                myCmd = new OleDbCommand();
                myCmd.Connection = miaConn;

                // All 9192 entries are scanned, so Map.Row must have at least that many elements
                // or the loop throws and the method returns false.
                for (int i = 0; i < 9192; i++) {
                    // Only a value of exactly 1 is saved. Any other value, including other nonzero
                    // ones, is skipped, so the ENROLLED column written below is always 1.
                    if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].Enrolled == 1) {
                        sqlStr = "";
                        sqlStr = sqlStr + "INSERT INTO [MAPROW] ([ID_SOLUZIONE], [ID_CLUSTER], " +
                            "[ID_NODO], [ID_MAPROW], [XPOS], [YPOS], [COLOR], [ENROLLED], [FILENAME], [FILEDATA]) values (";

                        sqlStr = sqlStr + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        sqlStr = sqlStr + ID_CLUSTER + ",";
                        sqlStr = sqlStr + ID_NODO + ",";
                        sqlStr = sqlStr + i + ",";
                        sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].xPos + ",";
                        sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].yPos + ",";
                        sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].Color + ",";
                        sqlStr = sqlStr + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].Enrolled + ",";

                        // This is the placeholder for FILENAME. FILEDATA follows as a literal, not
                        // as a parameter.
                        sqlStr = sqlStr + "?,";

                        // The same hex encoding as the image save. For example, bytes 01 02 become
                        // 0x0102. A null or empty FileData is written as the single byte 0x00.
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].FileData != null)
                            if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].FileData.Length > 0)
                                sqlStr = sqlStr + "0x" + BitConverter.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].FileData).Replace("-", "");
                            else
                                sqlStr = sqlStr + "0x00";
                        else
                            sqlStr = sqlStr + "0x00";

                        sqlStr = sqlStr + ")";

                        myCmd.CommandText = sqlStr;
                        // Required because the command is reused. Otherwise the @FILENAME values
                        // from earlier rows would accumulate against the single "?".
                        myCmd.Parameters.Clear();
                        // A null FileName is stored as an empty string because of the "" prefix.
                        myCmd.Parameters.AddWithValue("@FILENAME", "" + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Map.Row[i].FileName);
                        myCmd.ExecuteNonQuery();
                    }
                }

                myCmd = null;
                DataSet1 = null;

                // Returned after the optional delete and every enrolled row's insert have
                // completed. A map with no enrolled rows still returns true and leaves the table
                // empty for this node.
                return true;
            }
            catch (Exception err) {
                System.Windows.Forms.MessageBox.Show(err.Message);
                return false;
            }
        }
    }
}
