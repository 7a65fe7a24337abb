/*
 * Scans a fire panel network and rebuilds its model in SP_RAM. It starts from the clusters marked
 * present in SP_RAM, or from just the first read/write cluster if one exists. For each cluster it
 * reads, in order, the ROM signature, the matching address map, the network, the hornet data and
 * the structure, and fills a fresh copy, mynewdati. Extra clusters found through the gateway list
 * are then placed in free slots and read the same way over TCP. Finally riordinaStruct merges the
 * copy into SP_RAM. Read failures ask the user to keep the cluster, drop it or cancel the whole
 * scan.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FireGeniusPro
{
     
    public partial class AnchiseComm
    {
        //*** Esegue la scansione di TUTTO il cluster. Ricerca firme, hornet, struttura e network **
        public bool LeggiImpianto(ref AnchiseGeneral.Tag_RAM_Globale SP_RAM, byte FromZona, byte HowManyZone)
        {
         
            // The whole scan sits in one try, so any exception from the communication helpers
            // turns into a false return.
            try
            {
                #region Variabili
                // The caller's user is saved here so it can be put on both working copies and
                // restored on SP_RAM at the end.
                AnchiseGeneral.T_User Utente = default(AnchiseGeneral.T_User);
                #endregion
               Utente = SP_RAM.CurrentUser;
 
                // funz_mydati is a scratch copy that receives the raw reads from each panel. Its
                // node 0 is reinitialised before every cluster, so data from one cluster does not
                // leak into the next.
                AnchiseGeneral.Tag_RAM_Globale funz_mydati = new AnchiseGeneral.Tag_RAM_Globale(_DatiGlobali);
                funz_mydati.CurrentUser = Utente;

                // mynewdati collects the rebuilt cluster table that is finally passed to
                // riordinaStruct. Nothing is written into SP_RAM directly during the scan.
                AnchiseGeneral.Tag_RAM_Globale mynewdati = new AnchiseGeneral.Tag_RAM_Globale(_DatiGlobali);
                mynewdati.CurrentUser = Utente;

                // Starts the result from a clean state: all 20 clusters are absent and all 48
                // network entries have MyCluster set to 255. Only what the scan confirms is marked
                // present again.
                for (int i = 0; i < 20; i++)
                {
                    mynewdati.LanCluster[i].IsPresente = false;
                    for (int j = 0; j < 48; j++)
                    {
                        mynewdati.LanCluster[i].NetworkPrg[j].MyCluster = 255;
                    }
                }
                // Finds the first cluster flagged RW_Totale in SP_RAM. When one exists, the scan
                // is limited to that single cluster.
                int SecondoPannello = -1;
                for (int i = 0; i < 20; i++)
                {
                     
                    if (SP_RAM.LanCluster[i].RW_Totale)
                    {
                        SecondoPannello = i;
                        break;
                    }
                }
                // _Start and _End form a half-open range of cluster indexes, [_Start, _End). It is
                // used by the main loop and passed on to riordinaStruct.
                byte _Start = 0;
                byte _End = 0;
                //nessun pannello Read/Write trovato, scansiono tutti i cluster
                if (SecondoPannello == -1)
                {
                    // With no read/write cluster, the range covers all 20 clusters. The
                    // communication type of cluster 0, channel 0 is copied into the scratch copy.
                    _Start = 0;
                    _End = 20;
                    funz_mydati.LanCluster[0].CanaleNodo[0].TipoComm = SP_RAM.LanCluster[0].CanaleNodo[0].TipoComm;
                }
                else
                {
                    // With a read/write cluster at index n, the range is [n, n+1), so only that
                    // cluster is scanned. For example, RW_Totale on cluster 3 gives _Start 3 and
                    // _End 4. The same index also selects the channel whose TipoComm is copied.
                    _Start = Convert.ToByte(SecondoPannello);
                    _End = Convert.ToByte(Convert.ToByte(SecondoPannello) + 1);
                    funz_mydati.LanCluster[_Start].CanaleNodo[_Start].TipoComm = SP_RAM.LanCluster[_Start].CanaleNodo[_Start].TipoComm;
                }




                // Clusters in range that SP_RAM does not mark present are skipped and stay absent
                // in mynewdati.
                for (byte i = _Start; i < _End; i++)
                {
                    if (SP_RAM.LanCluster[i].IsPresente)
                    {
                        // Selects the communication channel recorded for this cluster before any
                        // read is sent.
                        AssegnaCanale(i, SP_RAM.LanCluster[i].indexCanaleNodo, SP_RAM);

                        // Resets node 0 of the scratch copy before LeggiFirmaRom fills it with the
                        // signature of the panel on this channel.
                        AnchiseGeneral.inizailizzaNodo(ref funz_mydati.LanCluster[i].Nodo[0], _DatiGlobali);
                        //Ricerca Firme e alloca memoria dati programma

                         
                        LeggiFirmaRom(ref funz_mydati, 0, 255, i, 0, false, false, Convert.ToByte(SP_RAM.LanCluster[i].indexCanaleNodo.ToString()), 0);
                        // NoGoon stops further reads of this cluster once the user has answered a
                        // failure dialog. CaricaAddress then takes the four version numbers from
                        // the signature just read to load the matching address layout.
                        bool NoGoon = false;

                        //Leggo la Struttura del SW
                        if (!CaricaAddress(funz_mydati.LanCluster[i].Nodo[0].Repeater[0].Panel.FirmaRom.PrgMapVersion, funz_mydati.LanCluster[i].Nodo[0].Repeater[0].Panel.FirmaRom.StructVersion, funz_mydati.LanCluster[i].Nodo[0].Repeater[0].Panel.FirmaRom.CmdVersion,
                            funz_mydati.LanCluster[i].Nodo[0].Repeater[0].Panel.FirmaRom.RtMapVersion))
                        {
                            // The message joins entries 100 to 103 of string table 243, one per
                            // line. Cancel aborts the whole scan before riordinaStruct runs, so
                            // nothing gathered in mynewdati reaches SP_RAM. No keeps the cluster
                            // and its node 1 present without reading more, and Yes marks them
                            // absent. Either answer sets NoGoon.
                            DialogResult DiadoChange = MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 100, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 101, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 102, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 103, true), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (DiadoChange == DialogResult.Cancel) return false;
                            if (DiadoChange == DialogResult.No)
                            {
                                mynewdati.LanCluster[i].IsPresente = true;
                                mynewdati.LanCluster[i].Nodo[1].IsPresente = true;
                                NoGoon = true;
                            }
                            else if (DiadoChange == DialogResult.Yes)
                            {
                                mynewdati.LanCluster[i].IsPresente = false;
                                mynewdati.LanCluster[i].Nodo[1].IsPresente = false;
                                NoGoon = true;
                            }

                        }
                        // Reads continue only when the address layout loaded, or when no dialog
                        // was needed.
                        if (!NoGoon)
                        {

                            //Leggo la Network
                            if (LeggiNetwork(ref funz_mydati, 0, 1, i, 0, false, false, Convert.ToByte(SP_RAM.LanCluster[i].indexCanaleNodo.ToString())))
                            {

                                // PopolaNetwork returns key, the cluster index in mynewdati where
                                // this panel's results are stored. From here on, results are
                                // written under key, while SP_RAM and funz_mydati are still read
                                // under i.
                                byte key = PopolaNetwork(funz_mydati, i, SP_RAM.LanCluster[i].indexCanaleNodo, ref mynewdati);

                                // The hornet record read here holds the panel's own Address and a
                                // PanelConfig bitmask. Together they say which nodes of the
                                // cluster exist and which of them this panel is.
                                if (LeggiHornet(ref funz_mydati, 0, 1, i, 0, false, false, Convert.ToByte(SP_RAM.LanCluster[i].indexCanaleNodo.ToString())))
                                {
                                    byte myIndex = 0;
                                    byte HowManyExtended = 0;
                                    byte MyBit;

                                    // Walks 48 bit positions. myIndex is the PanelConfig byte (ip
                                    // / 8) and the bit tested is ip modulo 8.
                                    for (int ip = 0; ip < 48; ip++)
                                    {
                                        myIndex = Convert.ToByte(ip / 8);
                                        // When the hornet Address is 0, the byte under test is
                                        // cleared before it is checked. Since all 48 positions
                                        // pass through here, no bit is ever found set, and the
                                        // HowManyExtended == 0 fallback runs instead.
                                        if (funz_mydati.LanCluster[i].Nodo[0].Hornet.Address == 0)
                                        {
                                            for (int kk = 0; kk < funz_mydati.LanCluster[i].Nodo[0].Hornet.PanelConfig.Length; kk++) funz_mydati.LanCluster[i].Nodo[0].Hornet.PanelConfig[myIndex] = 0;
                                        }
                                        // MyBit is the bit position within its byte plus one, so
                                        // it is always between 1 and 8. For example, ip 11 gives
                                        // byte 1, bit 3 and node 4.
                                        if (AnchiseFunction.IsBitSet(funz_mydati.LanCluster[i].Nodo[0].Hornet.PanelConfig[myIndex], Convert.ToByte(ip - (myIndex * 8))))
                                        {
                                            HowManyExtended++;
                                            MyBit = Convert.ToByte((Convert.ToByte(ip - (myIndex * 8)) + 1));

                                            // Every node whose bit is set is marked present under
                                            // the key cluster.
                                            mynewdati.LanCluster[key].Nodo[MyBit].IsPresente = true;

                                            // When SP_RAM already knew this node, its channel
                                            // settings are carried over. Otherwise the node only
                                            // gets hornetGateway set to true.
                                            if (SP_RAM.LanCluster[i].Nodo[MyBit].IsPresente)
                                            {
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].IPAddress = SP_RAM.LanCluster[i].CanaleNodo[MyBit].IPAddress;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = SP_RAM.LanCluster[i].CanaleNodo[MyBit].hornetGateway;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].SerialeLocale.NumPorta = SP_RAM.LanCluster[i].CanaleNodo[MyBit].SerialeLocale.NumPorta;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].TipoComm = SP_RAM.LanCluster[i].CanaleNodo[MyBit].TipoComm;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].FirmwareVer = SP_RAM.LanCluster[i].CanaleNodo[MyBit].FirmwareVer;
                                                // If the node in SP_RAM had its own number as hornet
                                                // Address, its gateway flag is kept. Otherwise the
                                                // flag is inverted: false becomes true and true
                                                // becomes false.
                                                if (SP_RAM.LanCluster[i].Nodo[MyBit].Hornet.Address == MyBit)
                                                    mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = SP_RAM.LanCluster[i].CanaleNodo[MyBit].hornetGateway;
                                                else
                                                {
                                                    if (SP_RAM.LanCluster[i].CanaleNodo[MyBit].hornetGateway == false)
                                                        mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = true;
                                                    else
                                                        mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = false;
                                                }
                                            }
                                            else
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = true;

                                            // The node whose number equals the panel's own hornet
                                            // Address is the one this scan is connected to. It
                                            // takes the hornet record and the settings of SP_RAM's
                                            // active channel, and becomes the cluster's active
                                            // channel.
                                            if (funz_mydati.LanCluster[i].Nodo[0].Hornet.Address == MyBit)
                                            {

                                                mynewdati.LanCluster[key].Nodo[MyBit].Hornet = funz_mydati.LanCluster[i].Nodo[0].Hornet;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].IPAddress = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].IPAddress;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].hornetGateway;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].SerialeLocale.NumPorta = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].SerialeLocale.NumPorta;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].TipoComm = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].TipoComm;
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].FirmwareVer = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].FirmwareVer;
                                                // Any gateway flag set earlier in this iteration is
                                                // overwritten, so the directly connected node is
                                                // never marked as a gateway.
                                                mynewdati.LanCluster[key].CanaleNodo[MyBit].hornetGateway = false;
                                                // The active channel index becomes the node number.
                                                // For example, a panel with hornet Address 2 makes
                                                // channel 2 the active one for the key cluster.
                                                mynewdati.LanCluster[key].indexCanaleNodo = MyBit;
                                            }
                                            else
                                            {
                                                // Other nodes only get their own number as hornet
                                                // Address. The rest of their hornet data stays as
                                                // initialised.
                                                mynewdati.LanCluster[key].Nodo[MyBit].Hornet.Address = Convert.ToByte(MyBit.ToString());
                                            }
                                        }
                                    }
                                    // When no bit was found set, the cluster is treated as a
                                    // single panel on node 1. It is given the active channel's
                                    // settings and no gateway.
                                    if (HowManyExtended == 0)
                                    {
                                        mynewdati.LanCluster[key].Nodo[1].IsPresente = true;
                                        mynewdati.LanCluster[key].CanaleNodo[1].IPAddress = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].IPAddress;
                                        mynewdati.LanCluster[key].CanaleNodo[1].hornetGateway = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].hornetGateway;
                                        mynewdati.LanCluster[key].CanaleNodo[1].SerialeLocale.NumPorta = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].SerialeLocale.NumPorta;
                                        mynewdati.LanCluster[key].CanaleNodo[1].TipoComm = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].TipoComm;
                                        mynewdati.LanCluster[key].CanaleNodo[1].FirmwareVer = SP_RAM.LanCluster[i].CanaleNodo[SP_RAM.LanCluster[i].indexCanaleNodo].FirmwareVer;
                                        mynewdati.LanCluster[key].CanaleNodo[1].hornetGateway = false;
                                    }

                                    // LeggiStruttura is called with index i, but the dialog
                                    // answers update cluster key. A Yes answer here does not set
                                    // NoGoon.
                                    if (LeggiStruttura(i, ref mynewdati) == false)
                                    {
                                        DialogResult DiadoChange = MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 100, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 101, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 102, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 103, true), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                        if (DiadoChange == DialogResult.Cancel) return false;
                                        if (DiadoChange == DialogResult.No)
                                        {
                                            mynewdati.LanCluster[key].IsPresente = true;
                                            mynewdati.LanCluster[key].Nodo[1].IsPresente = true;
                                            NoGoon = true;
                                        }
                                        else if (DiadoChange == DialogResult.Yes)
                                        {
                                            mynewdati.LanCluster[key].IsPresente = false;
                                            mynewdati.LanCluster[key].Nodo[1].IsPresente = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // The hornet read failed. The answers act on index i, not on
                                    // key, even though PopolaNetwork has already run.
                                    DialogResult DiadoChange = MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 100, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 101, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 102, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 103, true), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                    if (DiadoChange == DialogResult.Cancel) return false;
                                    if (DiadoChange == DialogResult.No)
                                    {
                                        mynewdati.LanCluster[i].IsPresente = true;
                                        mynewdati.LanCluster[i].Nodo[1].IsPresente = true;
                                        NoGoon = true;
                                    }
                                    else if (DiadoChange == DialogResult.Yes)
                                    {
                                        mynewdati.LanCluster[i].IsPresente = false;
                                        mynewdati.LanCluster[i].Nodo[1].IsPresente = false;
                                    }
                                }
                            }
                            else
                            {
                                // The network read failed. The dialog behaves like the one for the
                                // address layout, including setting NoGoon on both No and Yes.
                                DialogResult DiadoChange = MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 100, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 101, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 102, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 103, true), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                if (DiadoChange == DialogResult.Cancel) return false;
                                if (DiadoChange == DialogResult.No)
                                {
                                    mynewdati.LanCluster[i].IsPresente = true;
                                    mynewdati.LanCluster[i].Nodo[1].IsPresente = true;
                                    NoGoon = true;
                                }
                                else if (DiadoChange == DialogResult.Yes)
                                {
                                    mynewdati.LanCluster[i].IsPresente = false;
                                    mynewdati.LanCluster[i].Nodo[1].IsPresente = false;
                                    NoGoon = true;
                                }
                            }
                        }
                    }
                }


                #region Analizzo network
                // ListaGatewayPunto3 builds, from the scanned data, the list of clusters reachable
                // through gateways. Each entry carries an IP as an integer and a port.
                List<AnchiseGeneral.T_ClusterPrg> myList = new List<AnchiseGeneral.T_ClusterPrg>();
                byte jj = 0;
                ListaGatewayPunto3(mynewdati, ref myList);
                if (myList.Count > 0)
                { 
                    // Distinct uses the default equality of T_ClusterPrg, so each entry is read
                    // only once.
                    myList = myList.Distinct().ToList();

                     
                    // Both leggiNuoviCluster calls get the list by ref, first with the new copy
                    // and then with SP_RAM. That is why the count is checked again before use.
                    leggiNuoviCluster(ref mynewdati, ref myList);
                    leggiNuoviCluster(ref SP_RAM, ref myList);
                    if (myList.Count > 0)
                    {
                        foreach (AnchiseGeneral.T_ClusterPrg mypc in myList)
                        {
                            // Each extra cluster gets its own NoGoon flag and slot index. jj is
                            // reset so the free-slot search always starts at slot 0.
                            bool NoGoon = false;
                            byte modvalue = 0;
                            jj = 0;
                            // Each new cluster goes into the first free slot. When all 20 slots
                            // are taken, the cluster is skipped.
                            for (; jj < 20; jj++)
                            {
                                if (!mynewdati.LanCluster[jj].IsPresente)
                                {
                                    // The slot is marked present right away, so the next list
                                    // entry cannot pick the same slot.
                                    mynewdati.LanCluster[jj].IsPresente = true;

                                    modvalue = jj;
                                     
                                    break;
                                }
                            }
                            if (jj == 20) continue;
                            NoGoon = false;
 
                            // New clusters are always reached through channel 1, so both the
                            // active channel index and the channel settings use index 1.
                            mynewdati.LanCluster[modvalue].indexCanaleNodo = 1;
                            // Node 1 of the scratch slot is reset before its channel is replaced,
                            // in case an earlier scan left data in it.
                            AnchiseGeneral.inizailizzaNodo(ref funz_mydati.LanCluster[modvalue].Nodo[1], _DatiGlobali);

                            funz_mydati.LanCluster[modvalue].CanaleNodo[1] = new AnchiseSerialTcpSetting();
                            string TheIP = "";
                            // IntToIp turns the integer IP of the list entry into the string
                            // stored in the channel settings.
                            AnchiseFunction.IntToIp(mypc.IP, ref TheIP);
                            // _myCanale is the shared channel field used by the read calls that
                            // follow. It is set to this cluster's address, port, no gateway and
                            // TipoComm 2 before any of them run.
                            _myCanale.IPAddress = TheIP;
                            _myCanale.SerialeLocale.NumPorta = Convert.ToString(mypc.Port);
                            _myCanale.hornetGateway = false;
                            _myCanale.TipoComm = 2;

                             
                            // The same settings are stored on channel 1 of the scratch copy. They
                            // are later copied onto every node found in this cluster.
                            funz_mydati.LanCluster[modvalue].CanaleNodo[1].IPAddress = TheIP;
                            funz_mydati.LanCluster[modvalue].CanaleNodo[1].SerialeLocale.NumPorta = Convert.ToString(mypc.Port);
                            funz_mydati.LanCluster[modvalue].CanaleNodo[1].hornetGateway = false;
                            funz_mydati.LanCluster[modvalue].CanaleNodo[1].TipoComm = 2;

                            // From here the sequence matches the main loop: reset node 0, read the
                            // signature, then load the address layout. Here the channel index is
                            // taken from mynewdati, which was just set to 1.
                            AnchiseGeneral.inizailizzaNodo(ref funz_mydati.LanCluster[modvalue].Nodo[0], _DatiGlobali);
                            //Ricerca Firme e alloca memoria dati programma

                             
                            LeggiFirmaRom(ref funz_mydati, 0, 255, modvalue, 0, false, false, Convert.ToByte(mynewdati.LanCluster[modvalue].indexCanaleNodo.ToString()), 0);



                            //Leggo la Struttura del SW
                            if (!CaricaAddress(funz_mydati.LanCluster[modvalue].Nodo[0].Repeater[0].Panel.FirmaRom.PrgMapVersion, funz_mydati.LanCluster[modvalue].Nodo[0].Repeater[0].Panel.FirmaRom.StructVersion, funz_mydati.LanCluster[modvalue].Nodo[0].Repeater[0].Panel.FirmaRom.CmdVersion,
                                funz_mydati.LanCluster[modvalue].Nodo[0].Repeater[0].Panel.FirmaRom.RtMapVersion))
                            {
                                // The dialog works as in the main loop, but acts on the new slot.
                                // A Yes answer here leaves the slot marked absent.
                                DialogResult DiadoChange = MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 100, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 101, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 102, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 103, true), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                if (DiadoChange == DialogResult.Cancel) return false;
                                if (DiadoChange == DialogResult.No)
                                {
                                    mynewdati.LanCluster[modvalue].IsPresente = true;
                                    mynewdati.LanCluster[modvalue].Nodo[1].IsPresente = true;
                                    NoGoon = true;
                                }
                                else if (DiadoChange == DialogResult.Yes)
                                {
                                    mynewdati.LanCluster[modvalue].IsPresente = false;
                                    mynewdati.LanCluster[modvalue].Nodo[1].IsPresente = false;
                                    NoGoon = true;
                                }
                            }
                            // Network, hornet and structure are read only if the address layout
                            // loaded.
                            if (!NoGoon)
                            {

                                //Leggo la Network
                                if (LeggiNetwork(ref funz_mydati, 0, 1, modvalue, 0, false, false, Convert.ToByte(mynewdati.LanCluster[modvalue].indexCanaleNodo.ToString())))
                                {
                                    // tst is a copy of modvalue. The new cluster's results stay in
                                    // its own slot; PopolaNetwork is not called here.
                                    byte tst = modvalue;

                                    // If the hornet read fails here, no dialog is shown and the
                                    // slot stays marked present with only what has been read so
                                    // far.
                                    if (LeggiHornet(ref funz_mydati, 0, 1, modvalue, 0, false, false, Convert.ToByte(mynewdati.LanCluster[modvalue].indexCanaleNodo.ToString())))
                                    {
                                        byte myIndex = 0;
                                        byte HowManyExtended = 0;
                                        byte MyBit;



                                        for (int ip = 0; ip < 48; ip++)
                                        {
                                            myIndex = Convert.ToByte(ip / 8);
                                            // Unlike the main loop, there is no Address == 0
                                            // reset, so the PanelConfig bits are used as read.
                                            // MyBit again runs from 1 to 8.
                                            if (AnchiseFunction.IsBitSet(funz_mydati.LanCluster[modvalue].Nodo[0].Hornet.PanelConfig[myIndex], Convert.ToByte(ip - (myIndex * 8))))
                                            {
                                                HowManyExtended++;
                                                MyBit = Convert.ToByte((Convert.ToByte(ip - (myIndex * 8)) + 1));

                                                mynewdati.LanCluster[tst].Nodo[MyBit].IsPresente = true;

                                                // Every node found gets the channel 1 settings of
                                                // the scratch copy, so all nodes of a new cluster
                                                // share the one TCP address and port.
                                                mynewdati.LanCluster[tst].CanaleNodo[MyBit].IPAddress = funz_mydati.LanCluster[modvalue].CanaleNodo[1].IPAddress;
                                                mynewdati.LanCluster[tst].CanaleNodo[MyBit].hornetGateway = funz_mydati.LanCluster[modvalue].CanaleNodo[1].hornetGateway;
                                                mynewdati.LanCluster[tst].CanaleNodo[MyBit].SerialeLocale.NumPorta = funz_mydati.LanCluster[modvalue].CanaleNodo[1].SerialeLocale.NumPorta;
                                                mynewdati.LanCluster[tst].CanaleNodo[MyBit].TipoComm = funz_mydati.LanCluster[modvalue].CanaleNodo[1].TipoComm;
                                                mynewdati.LanCluster[tst].CanaleNodo[MyBit].FirmwareVer = funz_mydati.LanCluster[modvalue].CanaleNodo[1].FirmwareVer;
                                                // tst equals modvalue, so the first branch leaves
                                                // the flag just copied in place. The second branch
                                                // sets it to true.
                                                if (mynewdati.LanCluster[modvalue].Nodo[MyBit].Hornet.Address == MyBit)
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].hornetGateway = mynewdati.LanCluster[modvalue].CanaleNodo[MyBit].hornetGateway;
                                                else
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].hornetGateway = true;

                                                // The node that matches the panel's own hornet
                                                // Address takes its hornet record, has no gateway
                                                // and becomes the active channel. This replaces the
                                                // index 1 set earlier.
                                                if (funz_mydati.LanCluster[modvalue].Nodo[0].Hornet.Address == MyBit)
                                                {

                                                    mynewdati.LanCluster[tst].Nodo[MyBit].Hornet = funz_mydati.LanCluster[modvalue].Nodo[0].Hornet;
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].IPAddress = funz_mydati.LanCluster[modvalue].CanaleNodo[1].IPAddress;
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].hornetGateway = funz_mydati.LanCluster[modvalue].CanaleNodo[1].hornetGateway;
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].SerialeLocale.NumPorta = funz_mydati.LanCluster[modvalue].CanaleNodo[1].SerialeLocale.NumPorta;
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].TipoComm = funz_mydati.LanCluster[modvalue].CanaleNodo[1].TipoComm;
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].FirmwareVer = funz_mydati.LanCluster[modvalue].CanaleNodo[1].FirmwareVer;
                                                    mynewdati.LanCluster[tst].CanaleNodo[MyBit].hornetGateway = false;
                                                    mynewdati.LanCluster[tst].indexCanaleNodo = MyBit;
                                                }
                                                else
                                                {
                                                    mynewdati.LanCluster[tst].Nodo[MyBit].Hornet.Address = Convert.ToByte(MyBit.ToString());
                                                }
                                            }
                                        }
                                        // With no bit set, the cluster falls back to node 1 on
                                        // channel 1 with no gateway, as in the main loop.
                                        if (HowManyExtended == 0)
                                        {
                                            mynewdati.LanCluster[tst].Nodo[1].IsPresente = true;
                                            mynewdati.LanCluster[tst].CanaleNodo[1].IPAddress = funz_mydati.LanCluster[modvalue].CanaleNodo[1].IPAddress;
                                            mynewdati.LanCluster[tst].CanaleNodo[1].hornetGateway = funz_mydati.LanCluster[modvalue].CanaleNodo[1].hornetGateway;
                                            mynewdati.LanCluster[tst].CanaleNodo[1].SerialeLocale.NumPorta = funz_mydati.LanCluster[modvalue].CanaleNodo[1].SerialeLocale.NumPorta;
                                            mynewdati.LanCluster[tst].CanaleNodo[1].TipoComm = funz_mydati.LanCluster[modvalue].CanaleNodo[1].TipoComm;
                                            mynewdati.LanCluster[tst].CanaleNodo[1].FirmwareVer = funz_mydati.LanCluster[modvalue].CanaleNodo[1].FirmwareVer;
                                            mynewdati.LanCluster[tst].CanaleNodo[1].hornetGateway = false;
                                        }

                                        // On a failed structure read, No keeps the slot and node 1
                                        // present and Yes marks them absent. Cancel aborts the
                                        // whole scan.
                                        if (LeggiStruttura(modvalue, ref mynewdati) == false)
                                        {
                                            DialogResult DiadoChange = MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 100, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 101, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 102, true) + Environment.NewLine + StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 103, true), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                            if (DiadoChange == DialogResult.Cancel) return false;
                                            if (DiadoChange == DialogResult.No)
                                            {
                                                mynewdati.LanCluster[tst].IsPresente = true;
                                                mynewdati.LanCluster[tst].Nodo[1].IsPresente = true;
                                                NoGoon = true;
                                            }
                                            else if (DiadoChange == DialogResult.Yes)
                                            {
                                                mynewdati.LanCluster[tst].IsPresente = false;
                                                mynewdati.LanCluster[tst].Nodo[1].IsPresente = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // If the network read of the new cluster fails, its slot is
                                    // freed again. A warning is then added to every cluster still
                                    // present.
                                    mynewdati.LanCluster[modvalue].IsPresente = false;
                                    jj = 0;
                                    for (; jj < 20; jj++)
                                    {
                                        if (mynewdati.LanCluster[jj].IsPresente)
                                        {
                                            // Warnings are joined with "|" and have the form
                                            // slot-A. For example, a cluster holding "3-A" that
                                            // sees slot 5 fail ends up with "3-A|5-A".
                                            if (mynewdati.LanCluster[jj].WarningCluster != "")
                                                mynewdati.LanCluster[jj].WarningCluster += "|";
                                            mynewdati.LanCluster[jj].WarningCluster += modvalue.ToString() + "-A";
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
                #endregion
                #region Cleopatra
                //Tolgo da memoria tutti i riferimenti
                funz_mydati = null;
                // The scratch copy is released and a collection is forced before the merge.
                // Waiting for pending finalizers lets any finalizers run before riordinaStruct
                // starts.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                #endregion
 
                // Merges the rebuilt table into SP_RAM. It is given the scanned range so it knows
                // which clusters this scan covered.
                riordinaStruct(mynewdati, ref SP_RAM, _Start, _End);
                 
                // SP_RAM was passed by ref to leggiNuoviCluster and riordinaStruct. Resetting
                // CurrentUser here means the caller keeps the user it had on entry.
                SP_RAM.CurrentUser = Utente;
                return true;
            }
            catch (Exception)
            {
                // Any exception, including one thrown during the merge, is reported only as false.
                // The exception details are discarded.
                return false;
            }
        }
    }

     

}//*** Namespace
#pragma warning restore 1591
