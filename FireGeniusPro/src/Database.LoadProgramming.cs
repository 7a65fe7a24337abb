/*
 * Loads a stored programming solution from the OLE DB data file into the in-memory Tag_RAM_Globale
 * structure, and provides helpers for fixed-length UTF-8 text fields and a listing of the
 * SOLUZIONI table. LoadProgrammazione opens one connection, rebuilds the global structure while
 * keeping the current user, then walks 20 clusters of 48 node slots. For each slot it calls a
 * fixed sequence of Load methods that share that connection and fill the structure through ref.
 * Only nodes marked present get their full set of tables, and the progress bar and status label
 * advance as each step ends. LeggiStringa and ScriviStringa move text between strings and byte
 * buffers, and LoadSOLUZIONI returns the SOLUZIONI rows as a DataSet.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.Drawing.Imaging;
using Microsoft.Win32;

namespace FireGeniusPro
{
    partial class Database
    {
        /// <summary>
        /// Static copy of the global data, starting as a fresh instance and replaced by the
        /// caller's object on every successful LoadProgrammazione call, so other members of the
        /// class see the data of the last load.
        /// </summary>
        public static globaldatatype _DatiGlobali = new globaldatatype();


        //variabile che sarà caricata ad ogni avvio

        public static void LoadProgrammazione(ref DrasaliaGeneral.Tag_RAM_Globale RamGlobale, int ID_SOLUZIONE, ref ProgressBar _pb, ref Label _lblRW, globaldatatype DatiGlobali)
        {
            //apro la connessione
            OleDbConnection Myconn = new OleDbConnection();
            // If the connection cannot be opened, nothing below runs: RamGlobale keeps the object
            // passed in, and the progress bar and label are left untouched.
            if (ApriChiudiConnessione(ref Myconn, "", "", DrasaliaGeneral.PathDataDB(), true))
            {
                // The progress bar and label are kept in static fields so that other members of
                // the class can reach them during the load without extra parameters.
                pb = _pb;
                lblRW = _lblRW;
                _DatiGlobali = DatiGlobali;
                // This is the progress bar range for the whole load. Each step below advances it
                // by one: two for each of the 960 node slots, 39 more for a present node.
                pb.Maximum = 20 * 48 * 41;

                // The logged-in user is saved before RamGlobale is replaced, because the new
                // structure built next would not carry it.
                DrasaliaGeneral.T_User CurrentUser;
                CurrentUser = RamGlobale.CurrentUser;

                //inizializzazione variabile globale
                RamGlobale = new DrasaliaGeneral.Tag_RAM_Globale(DatiGlobali);
                // The user must be restored before the node loop, which copies its Pin_Panel into
                // every present node.
                RamGlobale.CurrentUser = CurrentUser;

                // The solution and the report data are loaded once, ahead of all clusters, using
                // the same open connection as every later step.
                LoadSoluzione(ref RamGlobale, ID_SOLUZIONE, Myconn);
                LoadReportInt(ref RamGlobale, 1, Myconn);

                // Cluster indexes run from 0 to 19 and node indexes from 0 to 47, so the load
                // visits 960 node slots whether or not they are in use. With every slot present,
                // 960 × 41 = 39360 steps exactly fill the bar's maximum.
                for (int contaCluster = 0; contaCluster < 20; contaCluster++)
                {
                    //carico il cluster
                    LoadCluster(ref RamGlobale, ID_SOLUZIONE, contaCluster, Myconn);

                    //carico le informazioni dei nodi
                    for (int contaNodi = 0; contaNodi < 48; contaNodi++)
                    {
                        // A new panel object and its two fixed arrays, 5 and 11 bytes, are created
                        // before LoadPanelPrg so that it has storage to fill. This also clears any
                        // panel data left from an earlier load.
                        RamGlobale.LanCluster[contaCluster].Nodo[contaNodi].Panel = new DrasaliaGeneral.T_PanelPrg();
                        RamGlobale.LanCluster[contaCluster].Nodo[contaNodi].Panel.CustomerCodes = new byte[5];
                        RamGlobale.LanCluster[contaCluster].Nodo[contaNodi].Panel.ActiveEvtPriority = new byte[11];

                        AssegnaLabel(0, 18);
                        // The last argument 0 selects the panel itself; the same methods are
                        // called again with indexes 1 to 14 for enrolled repeaters further down.
                        LoadPanelPrg(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                        pb.Value += 1;
                        LoadCANALE(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                        pb.Value += 1;



                        //se il nodo è presente
                        if (RamGlobale.LanCluster[contaCluster].Nodo[contaNodi].IsPresente)
                        {
                            // The present flag is read only after LoadCluster, LoadPanelPrg and
                            // LoadCANALE have run for this slot. A present node is initialised
                            // first, so the Load calls that follow write into prepared storage.
                            DrasaliaGeneral.inizailizzaNodoForDB(ref RamGlobale.LanCluster[contaCluster].Nodo[contaNodi], DatiGlobali);

                            //lettura password pannello dallo user
                            RamGlobale.LanCluster[contaCluster].Nodo[contaNodi].Pin_Panel = RamGlobale.CurrentUser.Pin_Panel;

                            AssegnaLabel(0, 50);
                            // LoadNetworkPrg and LoadMODBUSADD share a single progress step, so
                            // the bar advances once for both.
                            LoadNetworkPrg(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            LoadMODBUSADD(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadDAYLIGHTSAVING(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadClusterPrg(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            // LoadRepeater must run before the repeater loop below, which reads
                            // the Enrolled flags it provides.
                            LoadRepeater(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 47);
                            LoadAction(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;


                            AssegnaLabel(0, 53);
                            LoadZone(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;


                            AssegnaLabel(0, 56);
                            LoadLoggerElement(ref RamGlobale, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 40);
                            LoadGruppi(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 44);
                            // LoadGroupMatrix1 and LoadGROUPLIST are counted as one progress step.
                            LoadGroupMatrix1(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, 0, Myconn);
                            
                            AssegnaLabel(0, 41);
                            LoadGROUPLIST(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            // After the group list header, its items are read one per call for
                            // indexes 0 to 999. These 1000 calls do not move the progress bar.
                            LoadMYGROUPLIST(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            for (int cont_MYGROUPLIST_ITEM = 0; cont_MYGROUPLIST_ITEM < 1000; cont_MYGROUPLIST_ITEM++)
                                LoadMYGROUPLIST_ITEM(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, cont_MYGROUPLIST_ITEM, 0, Myconn);

                            AssegnaLabel(0, 25);
                            LoadTimer(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 45);
                            LoadPeriodicAction(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 48);
                            LoadTrigger(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 46);
                            LoadCode(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;

                            AssegnaLabel(0, 28);
                            LoadHornet(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 20);
                            LoadCANSTATUS(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadModules(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            
                            AssegnaLabel(0, 23);
                            LoadFestive(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            AssegnaLabel(0, 19);
                            LoadLoopModule(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            
                            AssegnaLabel(0, 21);
                            LoadNacModule(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 35);
                            Load16IOModule(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            
                            AssegnaLabel(0, 34);
                            LoadPsuModule(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            
                            AssegnaLabel(0, 24);
                            LoadReleModule(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 36);
                            LoadCustomButton(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;

                            AssegnaLabel(0, 37);
                            LoadCustomBitmap(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;

                            AssegnaLabel(0, 38);
                            LoadCustomLabel(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;

                            AssegnaLabel(0, 51);
                            LoadIMGPANEL(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;

                            // LoadFIRMAROM has no label of its own, so the label set for the image
                            // panel stays on screen during this step.
                            LoadFIRMAROM(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, 0);
                            pb.Value += 1;

                            AssegnaLabel(0, 52);
                            LoadMAPROW(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            // Repeater indexes 1 to 14 are visited, and only repeaters whose
                            // Enrolled flag has bit 0 set, as tested by IsBitSet, get their
                            // buttons, bitmaps, labels, images, actions, codes, ROM data, five
                            // event filters and panel settings. None of these calls advance the
                            // progress bar.
                            for (int cont_REPEATERS = 1; cont_REPEATERS < 15; cont_REPEATERS++)
                            {
                                if (DrasaliaFunction.IsBitSet(RamGlobale.LanCluster[contaCluster].Nodo[contaNodi].Repeater[cont_REPEATERS].Flag.Enrolled, 0))
                                {
                                    LoadCustomButton(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                    LoadCustomBitmap(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                    LoadCustomLabel(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                    LoadIMGPANEL(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                    LoadAction(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                    LoadCode(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                    LoadFIRMAROM(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);

                                    // Each enrolled repeater has five accept-event filters,
                                    // indexes 0 to 4, read one per call.
                                    for (int cont_Filter_Event_Repeater = 0; cont_Filter_Event_Repeater < 5; cont_Filter_Event_Repeater++)
                                        LoadFilterAcceptEventRepeater(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, cont_Filter_Event_Repeater, Myconn, cont_REPEATERS);

                                    LoadPanelPrgRepeater(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn, cont_REPEATERS);
                                }
                            }

                            AssegnaLabel(0, 43);
                            // One call per mask slot of the panel's filters, 0 to 124 (zone masks have 125).
                            for (int i = 0; i < 125; i++)
                                LoadFilterAcceptEvent(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, i, Myconn);

                            AssegnaLabel(0, 31);
                            LoadLEDMODULE(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            // Seven LED entries, 0 to 6, are read. Each is followed by 32 printer
                            // filter events, giving 7 × 32 = 224 filter calls per node, none of
                            // them counted on the progress bar.
                            for (int i = 0; i < 7; i++)
                            {
                                LoadLED(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, i, Myconn);
                                for (int _FilterEvent = 0; _FilterEvent < 32; _FilterEvent++)
                                    LoadPRINTERFilterAcceptEvent(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, _FilterEvent, Myconn, i);

                            }
                            AssegnaLabel(0, 42);
                            LoadEquation(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 30);
                            LoadDialer(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadDialerSms(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadDialerVoiceMsg(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            AssegnaLabel(0, 49);
                            // The node index is passed twice here, and likewise to LoadLAN,
                            // LoadTELECAMEREONVIF, LoadADDRESSBOOK and LoadSNAPSHOTINFO.
                            LoadREMOTELANACTION(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadLAN(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, contaNodi, Myconn);
                            // LoadLAN, LoadBACNET and LoadEVACZONE share the single progress step
                            // that follows them.
                            LoadBACNET(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            LoadEVACZONE(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadTELECAMEREONVIF(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, contaNodi, Myconn);
                            pb.Value += 1;
                            LoadADDRESSBOOK(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, contaNodi, Myconn);
                            pb.Value += 1;

                            //Caricamento EXS
                            AssegnaLabel(0, 32);
                            LoadEXTINGUISHMODULE(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, Myconn);
                            pb.Value += 1;

                            // Label text 52 is also used before LoadMAPROW, so the same text is
                            // shown for both steps.
                            AssegnaLabel(0, 52);
                            LoadSNAPSHOTINFO(ref RamGlobale, ID_SOLUZIONE, contaCluster, contaNodi, contaNodi, Myconn);
                            pb.Value += 1;
                        }
                    }
                }

                //chiudo la connessione
                Myconn.Close();

                //svuoto la memoria
                GC.Collect();
            }
        }

        /// <summary>
        /// Decodes LenMax bytes of buffer, starting at offset, as UTF-8, and keeps only the text
        /// before the first NUL character. For example, bytes "AB" followed by zeros give "AB". The
        /// result is written into p.
        /// </summary>
        private static void LeggiStringa(ref string p, byte[] buffer, int offset, int LenMax)
        {
            // A clone is made because the shared UTF-8 encoding instance is read-only and its
            // fallback cannot be set directly.
            var encoder = (Encoding)Encoding.GetEncoding("utf-8").Clone();
            encoder.EncoderFallback = new EncoderReplacementFallback("");
            string s = encoder.GetString(buffer, offset, LenMax);
            // Text after a NUL is dropped, so padding and any leftover bytes past the terminator
            // never reach the string.
            if (s.Contains("\0")) s = s.Substring(0, s.IndexOf('\0'));
            p = s;
        }

        /// <summary>
        /// Encodes p as UTF-8 into buffer starting at offset, using at most LenMax bytes. Bytes
        /// past the written text are left as they were, so a caller that needs padding must clear
        /// the buffer first.
        /// </summary>
        private static void ScriviStringa(string p, ref byte[] buffer, int LenMax, int offset = 0)
        {
            try
            {
                var encoder = (Encoding)Encoding.GetEncoding("utf-8").Clone();
                // With an empty replacement string, characters that cannot be encoded are dropped
                // rather than replaced with a marker.
                encoder.EncoderFallback = new EncoderReplacementFallback("");

                string pTmp = "";
                // The limit counts encoded bytes, cut at a whole character. For example, "ABCDEF"
                // with LenMax 4 writes "ABCD", and a character of two UTF-8 bytes counts as two.
                if (p.Length > LenMax)
                    pTmp = p.Substring(0, LenMax);
                else
                    pTmp = p;
                while (encoder.GetByteCount(pTmp) > LenMax) pTmp = pTmp.Substring(0, pTmp.Length - 1);
                // An empty string writes nothing, so the buffer keeps its earlier content.
                if (pTmp.Length > 0)
                    encoder.GetBytes(pTmp, 0, pTmp.Length, buffer, offset);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns every row of the SOLUZIONI table in a new DataSet, opening and closing its own
        /// connection. The same DataSet instance is returned on every path, so the caller never
        /// gets null.
        /// </summary>
        public static DataSet LoadSOLUZIONI(DrasaliaGeneral.Tag_RAM_Globale RamGlobale)
        {
            //apro la connessione
            string QUERY = "";
            OleDbConnection Myconn = new OleDbConnection();
            OleDbCommand myCommand;
            OleDbDataAdapter myDAadapter;
            DataSet dsTemp = new DataSet();

            try
            {
                // When the connection fails to open, the DataSet is returned with no tables.
                if (ApriChiudiConnessione(ref Myconn, "", "", DrasaliaGeneral.PathDataDB(), true))
                {
                    //Eseguo la query per caricare la soluzione
                    QUERY = "";

                    //soluzioni generiche
                    QUERY += "SELECT * FROM SOLUZIONI ";

                    myCommand = new OleDbCommand(QUERY, Myconn);
                    myDAadapter = new OleDbDataAdapter(myCommand);
                    // Fill adds one table holding all columns of SOLUZIONI. The connection is
                    // closed only after the fill has succeeded.
                    myDAadapter.Fill(dsTemp);
                    Myconn.Close();
                    Myconn = null;

                    // If any step throws, the catch below returns the DataSet as it stands, with
                    // no table if Fill had not finished.
                    return dsTemp;
                }
                else
                    return dsTemp;
            }
            catch (Exception) { return dsTemp; }

        }

    }
}
