/*
 * Copies one node's configuration from OleDb tables into the in-memory RamGlobale tree, under
 * LanCluster[ID_CLUSTER].Nodo[ID_NODO]. The loaded parts are accept-event filters for repeaters,
 * equations and their items, LED modules and LEDs, and the dialer with its SMS, voice and command
 * tables. Each loader builds a SELECT filtered by solution, cluster and node, plus a parent key
 * where one applies. It fills a DataSet and, in most loaders, copies each row into the array slot
 * chosen by that row's own id column. LoadEquation calls LoadEquationItem for each equation row,
 * and LoadDialer calls LoadCMDSMS and two other child loaders for each dialer row, all on the
 * caller's connection. Any exception is shown in a message box and reported as false, and rows
 * copied before it stay in RamGlobale.
 */
using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    partial class Database
    {

        /// <summary>
        /// Reads the FILTERACCEPTEVENT rows for one filter (INDICE) of one repeater and spreads
        /// them across that filter's four mask arrays. Each row's position in the result is used as
        /// the array index. Returns true when the query and copy succeed, including when no rows
        /// match, and false after showing the exception text.
        /// </summary>
        public static bool LoadFilterAcceptEventRepeater(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int INDICE, System.Data.OleDb.OleDbConnection miaConn, int IndexRepeater)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int FilterCnt, INDEX_ITEM;

		// ****************** Carica Filter Accept Event *******************
                SQLCmd = SQLCmd + "SELECT * FROM FILTERACCEPTEVENT " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO +
                          " AND ID_FILTERACCEPTEVENT=" + INDICE +
                          " AND ID_REPEATER=" + IndexRepeater;
                // Integer ids are concatenated straight into the text, so each clause reads like
                // ID_NODO=3. No ORDER BY is given, so which mask byte a row lands in follows the
                // order in which the provider returns rows.
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                // Fill opens the connection if it is closed and restores its state afterwards. An
                // SQL or connection error jumps to the catch before anything is copied.
                myData.Fill(myDataset);
                // With zero rows nothing in RamGlobale is touched and the method still returns
                // true.
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    // FilterCnt counts rows in result order rather than reading a column, and it
                    // becomes the index into every mask array.
                    FilterCnt = 0;
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // Because the WHERE clause pins ID_FILTERACCEPTEVENT to INDICE, INDEX_ITEM
                        // equals INDICE for every row. It must fit the FilterAcceptEvent array, or
                        // an IndexOutOfRangeException ends the load through the catch.
                        INDEX_ITEM = Convert.ToInt32(myField["ID_FILTERACCEPTEVENT"]);
                        // Each mask array is filled only up to its own limit, so one row can feed
                        // some arrays and not others. Trace: the fifth row has FilterCnt 4, which
                        // writes MskEvent[4], MskZone[4] and MskPanel[4] but skips MskCluster
                        // because 4 is not below 3. The 126th row and every later row writes
                        // nothing.
                        if (FilterCnt < 32)
                        {
                            // Convert.ToByte throws on DBNull or on a value outside 0 to 255,
                            // which abandons the remaining rows through the catch.
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[INDEX_ITEM].MskEvent[FilterCnt] = Convert.ToByte(myField["MSKEVENT"]);
                        }

                        if (FilterCnt < 125)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[INDEX_ITEM].MskZone[FilterCnt] = Convert.ToByte(myField["MSKZONE"]);
                        }

                        if (FilterCnt < 3)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[INDEX_ITEM].MskCluster[FilterCnt] = Convert.ToByte(myField["MSKCLUSTER"]);
                        }

                        if (FilterCnt < 6)
                        {
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Repeater[IndexRepeater].FilterAcceptEvent[INDEX_ITEM].MskPanel[FilterCnt] = Convert.ToByte(myField["MSKPANEL"]);
                        }
                        // Incremented for every row, even once some arrays have stopped receiving
                        // bytes, so indexes stay tied to row position.
                        FilterCnt++;
                    }
                }

                // Only local references are dropped here; the loaded values already live in
                // RamGlobale.
                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user and false is returned. Slots written by
                // earlier rows keep their new values.
                MessageBox.Show(ex.Message);
                return false;
            }

        }


        /// <summary>
        /// Loads the items of one equation (ID_EQUATION) of a node, and is called by LoadEquation
        /// once per equation row. Each row's ID_EQUATIONITEM picks the EquationItem slot, so slot
        /// placement follows the stored ids, not row order.
        /// </summary>
        public static bool LoadEquationItem(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_EQUATION, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Equation Item *******************
                SQLCmd = SQLCmd + "SELECT * FROM EQUATIONITEM " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO +
                          " AND ID_EQUATION=" + ID_EQUATION;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // Slots with no matching row keep whatever values they already held,
                        // because nothing is cleared first.
                        INDEX_ITEM = Convert.ToInt32(myField["ID_EQUATIONITEM"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[ID_EQUATION].EquationItem[INDEX_ITEM].itype = Convert.ToByte(myField["ITYPE"]);
                        // Convert.ToUInt16 throws OverflowException for a stored IVALUE outside 0
                        // to 65535, for example 70000, and the catch reports it.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[ID_EQUATION].EquationItem[INDEX_ITEM].ivalue = Convert.ToUInt16(myField["IVALUE"]);
                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads every equation of a node and, row by row, loads that equation's items through
        /// LoadEquationItem, so the parent fields are set before its children. It finishes by
        /// writing fixed values into item 0 of equation 0.
        /// </summary>
        public static bool LoadEquation(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Equation *******************
                SQLCmd = SQLCmd + "SELECT * FROM EQUATION " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // ID_EQUATION both selects the Equation slot and is passed on as the
                        // parent key to LoadEquationItem. That call's bool result is not checked,
                        // so a failed item load shows its own message and this loop goes on with
                        // the next equation.
                        INDEX_ITEM = Convert.ToInt32(myField["ID_EQUATION"]);
                        // Convert.ToString turns a DBNull LABEL into an empty string instead of
                        // throwing, unlike the numeric conversions that follow.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].Label = Convert.ToString(myField["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].InputGroups = Convert.ToUInt16(myField["INPUTGROUPS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].OnActionId = Convert.ToUInt16(myField["ONACTIONID"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].OffActionId = Convert.ToUInt16(myField["OFFACTIONID"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].ValidationTime = Convert.ToUInt16(myField["VALIDATIONTIME"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].SustainTime = Convert.ToUInt16(myField["SUSTAINTIME"]);
                        // The column read is STATUSGROUP, and it fills the field named
                        // StatusToGroup.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[INDEX_ITEM].StatusToGroup = Convert.ToByte(myField["STATUSGROUP"]);                        

                        //Carico gli Equation Item
                        LoadEquationItem(ref RamGlobale, ID_SOLUZIONE, ID_CLUSTER, ID_NODO, INDEX_ITEM, miaConn);
                    }
                }

                // This runs after the loop whether or not any rows came back. Item 0 of equation 0
                // therefore always ends with itype 240 and ivalue 5, replacing anything
                // LoadEquationItem copied there. It is reached only when no exception was thrown
                // earlier.
                RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[0].EquationItem[0].itype = 240;
                RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Equation[0].EquationItem[0].ivalue = 5;


                // As in the other loaders, only references are cleared before reporting success.
                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads a node's LED modules. Each row's ID_LEDMODULE picks the LedModule slot, and the
        /// row fills that slot's board configuration, CAN channel and printer flag. The LEDs inside
        /// a module are read by LoadLED.
        /// </summary>
        public static bool LoadLEDMODULE(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Led Module *******************
                SQLCmd = SQLCmd + "SELECT * FROM LEDMODULE " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        INDEX_ITEM = Convert.ToInt32(myField["ID_LEDMODULE"]);
                        // The serial number is read from the column named SERILANUMBER, the same
                        // name LoadDialer uses. Convert.ToUInt32 accepts 0 to 4294967295 and
                        // throws outside that range.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[INDEX_ITEM].BoardCfg.SerialNumber = Convert.ToUInt32(myField["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[INDEX_ITEM].BoardCfg.SLot = Convert.ToByte(myField["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[INDEX_ITEM].BoardCfg.Position = Convert.ToByte(myField["POSITION"]);
                        // ENROLLED is stored as a byte inside the nested BoardCfg_Flags, not as a
                        // bool.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[INDEX_ITEM].BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(myField["ENROLLED"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[INDEX_ITEM].CanChannel = Convert.ToByte(myField["CANCHANNEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[INDEX_ITEM].HasPrinter = Convert.ToByte(myField["HASPRINTER"]);
                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads the LED programs of one LED module: the module comes from the caller's
        /// ID_LEDMODULE and each row's ID_LED picks the LedPrg slot. Five 16-bit values are copied
        /// per LED. An ID_LEDMODULE or ID_LED beyond its array makes the whole call return false.
        /// </summary>
        public static bool LoadLED(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_LEDMODULE, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Led *******************
                SQLCmd = SQLCmd + "SELECT * FROM LED " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO+
                          " AND ID_LEDMODULE=" + ID_LEDMODULE;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        INDEX_ITEM = Convert.ToInt32(myField["ID_LED"]);
                        // BMSPANEL and BMSREGISTER are copied as separate 16-bit values for each
                        // LED.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[INDEX_ITEM].BmsPanel = Convert.ToUInt16(myField["BMSPANEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[INDEX_ITEM].BmsRegister = Convert.ToUInt16(myField["BMSREGISTER"]);
                        // The three colour masks are independent UInt16 values, and each
                        // conversion throws for a value above 65535 or for DBNull.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[INDEX_ITEM].RedMask = Convert.ToUInt16(myField["REDMASK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[INDEX_ITEM].GreenMask = Convert.ToUInt16(myField["GREENMASK"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].LedModule[ID_LEDMODULE].LedPrg[INDEX_ITEM].YellowMask = Convert.ToUInt16(myField["YELLOWMASK"]);

                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads the single dialer of a node: board configuration, options, GPRS strings, GSM
        /// settings and credit-check data, then its child tables. Every matching row writes into
        /// the same Dialer fields. With several rows the last one wins, and the child loaders run
        /// once per row.
        /// </summary>
        public static bool LoadDialer(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";

                // ****************** Carica Dialer *******************
                SQLCmd = SQLCmd + "SELECT * FROM DIALER " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // No index column is read here, because the node holds one Dialer rather
                        // than an array like the other loaders fill.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.SerialNumber = Convert.ToUInt32(myField["SERILANUMBER"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.SLot = Convert.ToByte(myField["SLOT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.Position = Convert.ToByte(myField["POSITION"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.BoardCfg.BoardCfg_Flags.Enrolled = Convert.ToByte(myField["ENROLLED"]);

                        // The option values are all single bytes, so a stored value above 255
                        // throws and ends the load.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.DelayMissingPSTN = Convert.ToByte(myField["DELAYMISSINGPSTN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.CallAttempts = Convert.ToByte(myField["CALLATTEMPTS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.RepeatMessage = Convert.ToByte(myField["REPEATMESSAGE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.VolumeVoce = Convert.ToByte(myField["VOLUMEVOCE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.VolumeDTMF = Convert.ToByte(myField["VOLUMEDTMF"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.VolumeToniIngPSTN = Convert.ToByte(myField["VOLUMETONIINGPSTN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Options.Flags = Convert.ToByte(myField["OPTIONFLAGS"]);

                        // String fields go through ScriviStringa, passing the target by ref, a
                        // per-field length as the third argument and 0 as the fourth. The lengths
                        // are 30 here and for the next three fields, 6 for PORT, 100 for
                        // DOMAINNAME, 16 for USERNAME, 220 for URLS_CLOUD and 32 for SIAKEY.
                        // ToString on a DBNull column yields an empty string, so null text columns
                        // do not throw.
                        ScriviStringa(myField["APNNAME"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.APN_Name, 30,0);
                        ScriviStringa(myField["USERAPN"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.User_APN, 30,0);
                        ScriviStringa(myField["PASSAPN"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.Pass_APN, 30,0);
                        ScriviStringa(myField["GREETING"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.Greeting, 30,0);
                        ScriviStringa(myField["PORT"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.Port, 6,0);
                        ScriviStringa(myField["DOMAINNAME"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.DomainName, 100,0);
                        ScriviStringa(myField["USERNAME"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.UserName, 16,0);
                        ScriviStringa(myField["URLS_CLOUD"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.URLs_Cloud, 220,0);
                        ScriviStringa(myField["SIAKEY"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.SIA_Key, 32,0);
                        // Unlike the strings above, this numeric column throws through
                        // Convert.ToByte when it is DBNull.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.GPRS.SIA_ModeAES = Convert.ToByte(myField["SIA_MODEAES"]);

                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.VolumeIn = Convert.ToByte(myField["VOLUMEIN"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.VolumeOut = Convert.ToByte(myField["VOLUMEOUT"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.VolumeBalance = Convert.ToByte(myField["VOLUMEBALANCE"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.NumSmsRedirect = Convert.ToByte(myField["NUMSMSREDIRECT"]);

                        // The two credit values are stored under Gsm, while the flag and the three
                        // texts that follow are stored under CreditCheck.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.CreditThreshold = Convert.ToByte(myField["CREDITTHRESHOLD"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Gsm.CreditCheckPeriod = Convert.ToByte(myField["CREDITCHECKPERIOD"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.Flags = Convert.ToByte(myField["CREDITCHECKFLAG"]);
                        // The credit-check texts use lengths 50, 20 and 30 in the same
                        // ScriviStringa pattern as the GPRS strings.
                        ScriviStringa(myField["NUMMESSRICHIESTA"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.NumMessRichiesta, 50,0);
                        ScriviStringa(myField["NUMRISPOSTA"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.NumRisposta, 20,0);
                        ScriviStringa(myField["MESSRISPOSTA"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.CreditCheck.MessRisposta, 30,0);

                        //Carico le Tabelle figlie
                        LoadCMDSMS(ref RamGlobale,  ID_SOLUZIONE,  ID_CLUSTER,  ID_NODO, ID_NODO, miaConn);
                        // These child loaders, like LoadCMDSMS on the previous line, receive
                        // ID_NODO twice: once as the node and again in the dialer-key position,
                        // which LoadCMDSMS matches against its ID_DIALER column. Their bool
                        // results are not checked, so a child failure shows its own message
                        // without changing what this method returns.
                        LoadREMOTECALLACTION(ref  RamGlobale, ID_SOLUZIONE,  ID_CLUSTER,  ID_NODO, ID_NODO, miaConn);
                        LoadREMOTENUMTEL(ref  RamGlobale,  ID_SOLUZIONE,  ID_CLUSTER,  ID_NODO, ID_NODO, miaConn);
                        
                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads the dialer's SMS texts. Each row's ID_SMS picks the Sms slot, and LABEL and TESTO
        /// are copied as strings, becoming empty strings when the column is DBNull.
        /// </summary>
        public static bool LoadDialerSms(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO,  System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Dialer Sms *******************
                SQLCmd = SQLCmd + "SELECT * FROM DIALERSMS " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // An ID_SMS beyond the Sms array throws and ends the load with false, and
                        // earlier rows stay written.
                        INDEX_ITEM = Convert.ToInt32(myField["ID_SMS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Sms[INDEX_ITEM].Label = Convert.ToString(myField["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Sms[INDEX_ITEM].body = Convert.ToString(myField["TESTO"]);   
                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads the voice message headers and, where present, their binary bodies. Each row's
        /// ID_MSG indexes both Message_Head and Message_Body, so the two arrays stay aligned by
        /// message id.
        /// </summary>
        public static bool LoadDialerVoiceMsg(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Dialer Voice Msg *******************
                SQLCmd = SQLCmd + "SELECT * FROM DIALERVOICEMSG " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // The same INDEX_ITEM is used for the header and the body below, so both
                        // arrays must be at least as long as the largest stored ID_MSG.
                        INDEX_ITEM = Convert.ToInt32(myField["ID_MSG"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[INDEX_ITEM].Label = Convert.ToString(myField["LABEL"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[INDEX_ITEM].addr_inizio = Convert.ToUInt32(myField["ADDR_INIZIO"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[INDEX_ITEM].addr_fine = Convert.ToUInt32(myField["ADDR_FINE"]);
                        // codifica is read as a 16-bit value, while the two addresses above are
                        // read as 32-bit values.
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Head[INDEX_ITEM].codifica = Convert.ToUInt16(myField["CODIFICA"]);

                        //Carico il messaggio (campo binario)
                        if (!Convert.IsDBNull(myField["MSG"]))
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[INDEX_ITEM].body = (byte[])myField["MSG"];

                        // A body of exactly one byte is replaced by null, so here a one-byte body
                        // ends the same as a missing one. The check also covers a body left from
                        // an earlier load when MSG is DBNull, because the DBNull test above leaves
                        // the slot untouched. Example: a stored one-byte blob ends as null, while
                        // a two-byte blob is kept.
                        if (RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[INDEX_ITEM].body != null && RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[INDEX_ITEM].body.Length == 1)
                            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.Message_Body[INDEX_ITEM].body = null;
                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        //********** mi carica i comandi SMS del Dialer *******
        public static bool LoadCMDSMS(ref Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, int ID_CLUSTER, int ID_NODO, int ID_DIALER, System.Data.OleDb.OleDbConnection miaConn)
        {
            // Loads the dialer's SMS command entries, filtered by ID_DIALER as well as by
            // solution, cluster and node. LoadDialer supplies ID_NODO for that key.
            System.Data.OleDb.OleDbCommand MyCmd;
            System.Data.OleDb.OleDbDataAdapter myData;

            System.Data.DataSet myDataset = new System.Data.DataSet();
            try
            {
                string SQLCmd = "";
                int INDEX_ITEM;

                // ****************** Carica Cmd Sms *******************
                SQLCmd = SQLCmd + "SELECT * FROM CMDSMS " +
                          " WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
                          " AND ID_CLUSTER=" + ID_CLUSTER +
                          " AND ID_NODO=" + ID_NODO +
                          " AND ID_DIALER=" + ID_DIALER;
                MyCmd = new System.Data.OleDb.OleDbCommand(SQLCmd, miaConn);
                myData = new System.Data.OleDb.OleDbDataAdapter(MyCmd);
                myData.Fill(myDataset);
                if (myDataset.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow myField in myDataset.Tables[0].Rows)
                    {
                        // ID_CMDSMS picks the SmsCmdx slot. Each entry gets an Action byte and a
                        // Text written through ScriviStringa with length 10, and a DBNull TEXT
                        // arrives as an empty string.
                        INDEX_ITEM = Convert.ToInt32(myField["ID_CMDSMS"]);
                        RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.SmsCmdx[INDEX_ITEM].Action = Convert.ToByte(myField["ACTION"]);
                        ScriviStringa(myField["TEXT"].ToString(), ref RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Dialer.SmsCmdx[INDEX_ITEM].Text, 10,0);
                    }
                }

                MyCmd = null;
                myData = null;
                MyCmd = null;
                myDataset = null;
                return true;
            }
            catch (Exception ex)
            {
                // Like its siblings, this reports failure as false after the message box, keeping
                // entries already copied.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

    }
}
