/*
 * Writes one node's configuration from the in-memory model held in RamGlobale into database tables
 * through the OLE DB connection passed in. The tables are group-list items, timers, triggers,
 * access codes, the HORNET board and the CAN status. Every method follows the same three steps: a
 * SELECT checks whether rows already exist for the solution, cluster and node, a DELETE removes
 * them if so, and INSERTs write the current values. Each method catches any exception, shows its
 * message in a MessageBox and returns false; otherwise it returns true. RamGlobale is passed by
 * ref but only read, never assigned.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Replaces the stored items of one group list of a node with the entries of its GroupIN
        /// list (TYPEIO 1) or GroupOUT list (TYPEIO 0). Items are numbered 0, 1, 2… in list order.
        /// For any other TYPEIO the old rows may still be deleted, nothing is inserted and the
        /// method returns true. The connection must already be open for ExecuteNonQuery to run; a
        /// closed one throws, which ends in the catch.
        /// </summary>
        public static bool SalvaMYGROUPLIST_ITEM(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, int TYPEIO, int ID_MYGROUPLIST, OleDbConnection miaConn)
        {
            OleDbCommand		myCmd;
            OleDbDataAdapter	dataAdapter;
            DataSet dataSet = new DataSet();
            string myStrQuery;
            bool ret= false;
            try
            {
				myStrQuery = "";
                // The existence check matches rows of any node in the cluster for this list and
                // TYPEIO, because ID_NODO is not in this WHERE. The DELETE below does filter on
                // ID_NODO, so only this node's rows are removed.
                myStrQuery= myStrQuery + "SELECT * FROM MYGROUPLIST_ITEM " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER + 
                                         " AND ID_MYGROUPLIST=" + ID_MYGROUPLIST + 
                                         " AND TYPEIO=" + TYPEIO;
                myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                dataAdapter = new OleDbDataAdapter(myCmd);
                dataAdapter.Fill(dataSet);
                // ret only decides whether the DELETE runs. With no matching rows the method goes
                // straight to the inserts.
                if (dataSet.Tables[0].Rows.Count == 0) ret= false; else ret= true;  //pannello non presente nel database
                myCmd = null;
                dataAdapter = null;
                if (ret == true)
                {   //cancello l'old
                    myStrQuery = "";
					// "DELETE * FROM" is the Access SQL form of DELETE, so these queries rely on
					// an Access/Jet provider behind miaConn.
					myStrQuery = myStrQuery + "DELETE * FROM MYGROUPLIST_ITEM " +
											 " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
											 " AND ID_CLUSTER=" + ID_CLUSTER +
											 " AND ID_NODO=" + ID_NODO + 
											 " AND ID_MYGROUPLIST=" + ID_MYGROUPLIST +
                                             " AND TYPEIO=" + TYPEIO;
                    myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    myCmd.ExecuteNonQuery();                                       //cancello le vecchie impostazioni
                }

                //salvo i gruppi
                int ii;
                // TYPEIO picks which of the two lists is saved. Both branches build the same
                // INSERT, only from the _IN or the _OUT fields.
                if (TYPEIO == 1)
                {
                    ii = 0;
                    // ii counts from 0 in enumeration order and becomes ID_MYGROUPLIST_ITEM. The
                    // stored item ids therefore follow the list positions, e.g. a three-entry list
                    // gives ids 0, 1, 2.
                    foreach (T_GroupList_IN group in RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[ID_MYGROUPLIST].GroupIN)
                    {
                        myStrQuery = "";

                        // The values below must be appended in exactly this column order, since
                        // the INSERT is positional. Every value is concatenated unquoted, so each
                        // field is expected to format as a bare SQL literal.
                        myStrQuery = myStrQuery + "INSERT INTO [MYGROUPLIST_ITEM] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_MYGROUPLIST_ITEM], [ID_MYGROUPLIST], [TYPEIO], [PANEL], [TIPO], [MODULO], [LOOP], [INDICE], [PROTOCOLLO], [COMMONTYPE]) values (";

                        myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        myStrQuery = myStrQuery + ID_CLUSTER + ",";
                        myStrQuery = myStrQuery + ID_NODO + ",";
                        myStrQuery = myStrQuery + ii + ",";
                        myStrQuery = myStrQuery + ID_MYGROUPLIST + ",";
                        myStrQuery = myStrQuery + TYPEIO + ",";

                        // PANEL, TIPO, MODULO, LOOP, INDICE, PROTOCOLLO and COMMONTYPE take the
                        // seven _IN fields of the group entry, in that order.
                        myStrQuery = myStrQuery + group.A_panel_IN + ",";
                        myStrQuery = myStrQuery + group.A_tipo_IN + ",";
                        myStrQuery = myStrQuery + group.Modulo_IN + ",";
                        myStrQuery = myStrQuery + group.Loop_IN + ",";
                        myStrQuery = myStrQuery + group.indice_IN + ",";
                        myStrQuery = myStrQuery + group.protocollo_IN + ",";
                        myStrQuery = myStrQuery + group.commontype_IN + ")";

                        myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                        // Each row is its own command and runs immediately. If a later insert
                        // throws, the earlier delete and inserts are not undone here.
                        myCmd.ExecuteNonQuery();


                        ii++;
                    }
                }
                else if (TYPEIO == 0)
                {
                    ii = 0;
                    // Same loop as the TYPEIO 1 branch, reading GroupOUT and the _OUT fields. ii
                    // restarts at 0.
                    foreach (T_GroupList_OUT group in RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].MyGrupList[ID_MYGROUPLIST].GroupOUT)
                    {
                        myStrQuery = "";

                        myStrQuery = myStrQuery + "INSERT INTO [MYGROUPLIST_ITEM] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_MYGROUPLIST_ITEM], [ID_MYGROUPLIST], [TYPEIO], [PANEL], [TIPO], [MODULO], [LOOP], [INDICE], [PROTOCOLLO], [COMMONTYPE]) values (";

                        myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        myStrQuery = myStrQuery + ID_CLUSTER + ",";
                        myStrQuery = myStrQuery + ID_NODO + ",";
                        myStrQuery = myStrQuery + ii + ",";
                        myStrQuery = myStrQuery + ID_MYGROUPLIST + ",";
                        myStrQuery = myStrQuery + TYPEIO + ",";

                        myStrQuery = myStrQuery + group.A_panel_OUT + ",";
                        myStrQuery = myStrQuery + group.A_tipo_OUT + ",";
                        myStrQuery = myStrQuery + group.Modulo_OUT + ",";
                        myStrQuery = myStrQuery + group.Loop_OUT + ",";
                        myStrQuery = myStrQuery + group.indice_OUT + ",";
                        myStrQuery = myStrQuery + group.protocollo_OUT + ",";
                        myStrQuery = myStrQuery + group.commontype_OUT + ")";

                        myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                        myCmd.ExecuteNonQuery();


                        ii++;
                    }
                }


                myCmd = null;
                dataSet = null;
                // Reached for any TYPEIO, including values that matched neither branch.
                return true;
            }
            catch (Exception er)
            {
                // Any failure is shown to the user and reported as false: a missing index in
                // LanCluster/Nodo/MyGrupList, a closed connection or an SQL error.
                MessageBox.Show(er.Message);
                return false;
            }

            

        }

        /// <summary>
        /// Rewrites all TIMER rows of a node from its Timers array. Exactly 32 rows are inserted,
        /// with ID_TIMER 0 to 31, so Timers must have at least 32 entries or the indexing throws
        /// and the method returns false.
        /// </summary>
        public static bool SaveTimer(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCmd;
            OleDbDataAdapter dataAdapter;
            DataSet dataSet = new DataSet();
            string myStrQuery;
            bool ret = false;
            try
            {
                myStrQuery = "";
                // Unlike the group-list check, this one filters on the node as well, so it matches
                // the DELETE below exactly.
                myStrQuery = myStrQuery + "SELECT * FROM TIMER " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER +
                                         " AND ID_NODO=" + ID_NODO;
                myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                dataAdapter = new OleDbDataAdapter(myCmd);
                dataAdapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0) ret = false; else ret = true;  //pannello non presente nel database
                myCmd = null;
                dataAdapter = null;
                if (ret == true)
                {   //cancello l'old
                    myStrQuery = "";
                    myStrQuery = myStrQuery + "DELETE * FROM TIMER " +
                                             " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                             " AND ID_CLUSTER=" + ID_CLUSTER +
                                             " AND ID_NODO=" + ID_NODO;

                    myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    myCmd.ExecuteNonQuery();                                       //cancello le vecchie impostazioni
                }

                //salvo i codici
                for (int ii = 0; ii < 32; ii++)
                {
                    // Fixed count of 32. Every slot is written whether or not the timer is in use.
                    myStrQuery = "";

                    // The 28 columns are filled in this order below. LABEL is the only value not
                    // concatenated.
                    myStrQuery = myStrQuery + "INSERT INTO [TIMER] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_TIMER], [LABEL], [ORASTART1], [ORASTOP1], [MINSTART1], [MINSTOP1], [ORASTART2], [ORASTOP2], [MINSTART2], [MINSTOP2], [DAY], [MONTH], [YEAR], [DOMENICA], [LUNEDI], [MARTEDI], [MERCOLEDI], [GIOVEDI], [VENERDI], [SABATO], [FESTIVI], [NOFESTIVO], [ENABLED], [STARTACTIONID], [STOPACTIONID]) values (";
                   
                    myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    myStrQuery = myStrQuery + ID_CLUSTER + ",";
                    myStrQuery = myStrQuery + ID_NODO + ",";
                    myStrQuery = myStrQuery + ii + ",";
                    // "?" is the OLE DB positional placeholder for LABEL. It is filled by the
                    // single parameter added before execution, which keeps label text out of the
                    // SQL string.
                    myStrQuery = myStrQuery + "?,";
                    // Two time bands per timer: Fascia1 then Fascia2, each written as start hour,
                    // stop hour, start minute, stop minute.
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia1.OraStart + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia1.OraStop + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia1.MinStart + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia1.MinStop + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia2.OraStart + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia2.OraStop + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia2.MinStart + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Fascia2.MinStop + ",";
                    // DAY, MONTH and YEAR come from the timer itself, followed by the eight
                    // weekday/holiday flags and ENABLED from DayOfWeek.
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Day + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Month + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Year + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Domenica + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Lunedi + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Martedi + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Mercoledi + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Giovedi + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Venerdi + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Sabato + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Festivi + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.NoFestivo + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].DayOfWeek.Enabled + ",";
                    // STARTACTIONID and STOPACTIONID close the value list. The last value ends
                    // with ")" instead of ",".
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].StartActionId + ",";
                    myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].StopActionId + ")";

                    myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    // OLE DB binds parameters by position, so the name "@LABEL" is not matched to
                    // anything; what matters is that this is the only parameter and there is one
                    // "?". The ?? turns a null conversion result into an empty string.
                    myCmd.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Timers[ii].Label) ?? "");
                    myCmd.ExecuteNonQuery();
                }


                myCmd = null;
                dataSet = null;
                return true;
            }
            catch (Exception er)
            {
                // Any exception, including one rethrown from a trigger row, ends here.
                MessageBox.Show(er.Message);
                return false;
            }
        }


        /// <summary>
        /// Rewrites all TRIGGER rows of a node from its Triggers array: 500 rows with ID_TRIGGER 0
        /// to 499. Triggers must have at least 500 entries.
        /// </summary>
        public static bool SaveTrigger(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCmd;
            OleDbDataAdapter dataAdapter;
            DataSet dataSet = new DataSet();
            string myStrQuery;
            bool ret = false;
            try
            {
                myStrQuery = "";
                // The table name TRIGGER is not bracketed here or in the DELETE, although the
                // INSERT writes [TRIGGER].
                myStrQuery = myStrQuery + "SELECT * FROM TRIGGER " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER +
                                         " AND ID_NODO=" + ID_NODO;
                myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                dataAdapter = new OleDbDataAdapter(myCmd);
                dataAdapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0) ret = false; else ret = true;  //pannello non presente nel database
                myCmd = null;
                dataAdapter = null;
                if (ret == true)
                {   //cancello l'old
                    myStrQuery = "";
                    myStrQuery = myStrQuery + "DELETE * FROM TRIGGER " +
                                             " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                             " AND ID_CLUSTER=" + ID_CLUSTER +
                                             " AND ID_NODO=" + ID_NODO;

                    myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    myCmd.ExecuteNonQuery();                                       //cancello le vecchie impostazioni
                }

                //salvo i codici
                for (int ii = 0; ii < 500; ii++)
                {
                    // Each trigger row has its own catch. A row whose insert throws is passed on
                    // to the outer catch, which shows the message and returns false.
                    try
                    {
                        // One INSERT per trigger index. A failure at index n leaves rows 0 to n-1
                        // already inserted after the old rows were deleted.
                        myStrQuery = "";

                        myStrQuery = myStrQuery + "INSERT INTO [TRIGGER] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_TRIGGER], [LABEL], [EVENT_START], [EVENT_STOP], [PANEL], [CLUSTER], [ZONA_START], [ZONA_END], [POINT_BLOCK], [POINT_START], [POINT_END], [OUT_BLOCK], [OUT_ADDRESS], [MODE], [ACTIVATIONEVT], [SIGNAL]) values (";
                        
                        myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                        myStrQuery = myStrQuery + ID_CLUSTER + ",";
                        myStrQuery = myStrQuery + ID_NODO + ",";
                        myStrQuery = myStrQuery + ii + ",";
                        // Placeholder for LABEL, bound by the parameter added below.
                        myStrQuery = myStrQuery + "?,";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Event_start + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Event_stop + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Panel + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Cluster + ",";
                        // Zona and Punto.Address each give a Start/End pair. For the point, the
                        // block is written first, then the address range.
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Zona.Start + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Zona.End + ",";

                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Punto.Block + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Punto.Address.Start + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Punto.Address.End + ",";
                        // OUT_BLOCK and OUT_ADDRESS come from Uscita, then MODE, ACTIVATIONEVT and
                        // SIGNAL from Option.
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Uscita.block + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Uscita.address + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Option.Mode + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Option.ActivationEvt + ",";
                        myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Option.Signal + ")";

                        myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                        // Only parameter of the command, matched to the single "?" by position.
                        myCmd.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Triggers[ii].Label) ?? "");
                        myCmd.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                        // "throw;" rethrows the same exception with its original stack trace. The
                        // outer catch then shows it and returns false.
                        throw;
                    }
                }


                myCmd = null;
                dataSet = null;
                return true;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }
        }
                

        /// <summary>
        /// Rewrites the 100 CODE rows, ID_CODE 0 to 99, of one repeater of a node. IndexRepeater
        /// selects both the CodeOfCode entry and the ID_REPEATER key. Rows of other repeaters of
        /// the same node are left alone.
        /// </summary>
        public static bool SaveCode(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn, int IndexRepeater)
        {
            OleDbCommand myCmd;
            OleDbDataAdapter dataAdapter;
            DataSet dataSet = new DataSet();
            string myStrQuery;
            bool ret= false;
            try
            {
                myStrQuery = "";
                // ID_REPEATER is part of both the check and the DELETE, so saving one repeater
                // never removes another's codes.
                myStrQuery = myStrQuery + "SELECT * FROM CODE " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER +
                                         " AND ID_NODO=" + ID_NODO + 
                                         " AND ID_REPEATER=" + IndexRepeater; 
                myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                dataAdapter = new OleDbDataAdapter(myCmd);
                dataAdapter.Fill(dataSet);
                if (dataSet.Tables[0].Rows.Count == 0) ret= false; else ret= true;  //pannello non presente nel database
                myCmd = null;
                dataAdapter = null;
                if (ret == true)
                {   //cancello l'old
                    myStrQuery = "";
                    myStrQuery = myStrQuery + "DELETE * FROM CODE " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER +
                                         " AND ID_NODO=" + ID_NODO +
                                         " AND ID_REPEATER=" + IndexRepeater; 
                    
                    myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    myCmd.ExecuteNonQuery();                                       //cancello le vecchie impostazioni
                }

                //salvo i codici
				for (int ii = 0; ii < 100; ii++)
                {
                    // Fixed count of 100 codes per repeater. Codici must have at least 100
                    // entries.
                    myStrQuery = "";

                    myStrQuery = myStrQuery + "INSERT INTO [CODE] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_REPEATER], [ID_CODE], [LABEL], [DIGIT], [LEVEL]) values (";
 
                    myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                    myStrQuery = myStrQuery + ID_CLUSTER + ",";
                    myStrQuery = myStrQuery + ID_NODO + ",";
                    // Note the column order: ID_REPEATER comes before ID_CODE, so IndexRepeater is
                    // appended before ii.
                    myStrQuery = myStrQuery + IndexRepeater + ",";
                    myStrQuery = myStrQuery + ii + ",";
                    // After the LABEL placeholder this opens a single quote, so the digits that
                    // follow form one SQL text literal for DIGIT.
                    myStrQuery = myStrQuery + "?,'";
                    //itera sulle cifre
                    for (int jj = 0; jj < 5; jj++)
                        myStrQuery += RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CodiciList.CodeOfCode[IndexRepeater].Codici[ii].Digit[jj].ToString();
						
					// Closes the DIGIT literal. Digits 1, 2, 3, 4, 5 give '12345'; a digit whose
					// ToString is longer than one character makes the text longer than five
					// characters.
					myStrQuery += "',";
					// LEVEL is appended unquoted as the last value, then ")" closes the list, e.g.
					// "?,'12345',3)".
					myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CodiciList.CodeOfCode[IndexRepeater].Codici[ii].Level;
                    myStrQuery += ")";						
                    
					myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    // Binds the code's label to the single "?" placeholder.
                    myCmd.Parameters.AddWithValue("@LABEL", Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CodiciList.CodeOfCode[IndexRepeater].Codici[ii].Label) ?? "");
                    myCmd.ExecuteNonQuery();
                }


                myCmd = null;
                dataSet = null;
                return true;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }

            

        }


       /// <summary>
       /// Replaces the single HORNET row of a node with the node's Hornet board settings. The row's
       /// id is the node index itself, so each node has at most one row written by this method.
       /// </summary>
       public static bool SaveHORNET(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myCmd;
            OleDbDataAdapter dataAdapter;
            DataSet dataSet = new DataSet();
            string myStrQuery;
            bool ret = false;
            try
            {
                myStrQuery = "";
                //cerco il pannello
                myStrQuery = myStrQuery + "SELECT * FROM HORNET " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER +
                                         " AND ID_NODO=" + ID_NODO;
                myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                dataAdapter = new OleDbDataAdapter(myCmd);
                dataAdapter.Fill(dataSet);
                // The check and DELETE use the same solution/cluster/node filter, so any existing
                // rows for the node are removed before the single insert.
                if (dataSet.Tables[0].Rows.Count == 0) ret = false; else ret = true;  //pannello non presente nel database
                myCmd = null;
                dataAdapter = null;
                if (ret == true)
                {   //cancello l'old
                    myStrQuery = "";
                    myStrQuery = myStrQuery + "DELETE * FROM HORNET " +
                                         " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                         " AND ID_CLUSTER=" + ID_CLUSTER +
                                         " AND ID_NODO=" + ID_NODO;
                    myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                    myCmd.ExecuteNonQuery();                                       //cancello le vecchie impostazioni
                }

                //salvo la configurazione
                myStrQuery = "";

                // SERILANUMBER is the column name as it exists in the table; the values below
                // follow this column order.
                myStrQuery = myStrQuery + "INSERT INTO [HORNET] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_HORNET], [SERILANUMBER], [SLOT], [POSITION], [ENROLLED], [BITRATE], [ADDRESS], [CANCHANNEL], [PANELCONFIG]) values (";

                myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
                myStrQuery = myStrQuery + ID_CLUSTER + ",";
                myStrQuery = myStrQuery + ID_NODO + ",";
                // ID_NODO is appended twice: once for ID_NODO and once as ID_HORNET.
                myStrQuery = myStrQuery + ID_NODO + ",";
                // SERILANUMBER, SLOT, POSITION and the ENROLLED flag come from BoardCfg; BITRATE,
                // ADDRESS and CANCHANNEL come from Hornet directly.
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.SerialNumber + ",";
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.SLot + ",";
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.Position + ",";
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BoardCfg.BoardCfg_Flags.Enrolled + ",";
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.BitRate + ",";
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.Address + ",";
                // CANCHANNEL is followed by an opening quote: PANELCONFIG is one text literal
                // built from the six PanelConfig entries.
                myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.CanChannel + ",'";
                for (int ii = 0; ii < 6; ii++)
                {
                    string txt = "";
                    // Each of the six entries is turned into text, then passed to ConvertAny2Any
                    // with 10 and 2 as the other arguments.
                    txt = DrasaliaFunction.ConvertAny2Any(Convert.ToString(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Hornet.PanelConfig[ii]), 10, 2);
					//rendo a 8 bit
					if (txt.Length < 8)
					{
						// Left-pads with '0' until the text is 8 characters. For "101" the loop
						// runs for lengths 3 to 7 and yields "00000101". Text of 8 or more
						// characters is kept unchanged.
						for (int kk = txt.Length; kk < 8; kk++)
                          txt = "0" + txt;
                    }
					// The pieces are joined with no separator, so six 8-character pieces give a
					// 48-character PANELCONFIG. A longer piece shifts every piece after it.
					myStrQuery += txt;
                }
                // Closes the PANELCONFIG literal and the value list.
                myStrQuery += "')";
                myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                // There is no parameter here: every value, including PANELCONFIG, is inside the
                // SQL text.
                myCmd.ExecuteNonQuery();

                myCmd = null;
                dataSet = null;
                return true;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }

            

        }


       /// <summary>
       /// Replaces the single CANSTATUS row of a node with the node's CAN status. As with HORNET,
       /// the row id equals the node index.
       /// </summary>
       public static bool SaveCANSTATUS(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
       {
           OleDbCommand myCmd;
           OleDbDataAdapter dataAdapter;
           DataSet dataSet = new DataSet();
           string myStrQuery;
           bool ret = false;
           try
           {
               myStrQuery = "";
               //cerco il pannello
               myStrQuery = myStrQuery + "SELECT * FROM CANSTATUS " +
                                        " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                        " AND ID_CLUSTER=" + ID_CLUSTER +
                                        " AND ID_NODO=" + ID_NODO;
               myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
               dataAdapter = new OleDbDataAdapter(myCmd);
               dataAdapter.Fill(dataSet);
               // ret only gates the DELETE; the insert below runs in both cases.
               if (dataSet.Tables[0].Rows.Count == 0) ret = false; else ret = true;  //pannello non presente nel database
               myCmd = null;
               dataAdapter = null;
               if (ret == true)
               {   //cancello l'old
                   myStrQuery = "";
                   myStrQuery = myStrQuery + "DELETE * FROM CANSTATUS " +
                                        " WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
                                        " AND ID_CLUSTER=" + ID_CLUSTER +
                                        " AND ID_NODO=" + ID_NODO;
                   myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
                   myCmd.ExecuteNonQuery();                                       //cancello le vecchie impostazioni
               }

               //salvo la configurazione
               myStrQuery = "";

			   // Nine columns. FLAGS and the four error indicators follow the three key columns
			   // and ID_CANSTATUS.
			   myStrQuery = myStrQuery + "INSERT INTO [CANSTATUS] ([ID_SOLUZIONE], [ID_CLUSTER], [ID_NODO], [ID_CANSTATUS], [FLAGS], [DOUBLEADDRESS], [INVALIDADDRESS], [NOTCONFIGUREADDRESS], [MISSINGMODULE]) values (";

               myStrQuery = myStrQuery + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
               myStrQuery = myStrQuery + ID_CLUSTER + ",";
               myStrQuery = myStrQuery + ID_NODO + ",";
               // ID_CANSTATUS receives ID_NODO, the same as the HORNET row id.
               myStrQuery = myStrQuery + ID_NODO + ",";
               // FLAGS stores only Flags.Changed.
               myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.Flags.Changed + ",";
               // DOUBLEADDRESS, INVALIDADDRESS, NOTCONFIGUREADDRESS and MISSINGMODULE come from
               // the ByBit fields of MultiPacketCommand, in that order.
               myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.DoubleAddress + ",";
               myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.InvalidAddress + ",";
               myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.notConfiguredAddress + ",";
               myStrQuery = myStrQuery + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].CanStatus.MultiPacketCommand.ByBit.MissingModule + ")";
               myCmd = new OleDbCommand(myStrQuery, miaConn);	//definisco l'oggetto comando
               // Runs on miaConn, which must be open at this point. The earlier Fill does not
               // leave a closed connection open.
               myCmd.ExecuteNonQuery();

               myCmd = null;
               dataSet = null;
               return true;
           }
           catch (Exception er)
           {
               // Any exception, such as a node index outside the Nodo array, is shown and turned
               // into false; the DELETE may already have run by then.
               MessageBox.Show(er.Message);
               return false;
           }



       }




    }
}
