/*
 * Reads configuration data from fire panels into the shared Tag_RAM_Globale and clears module
 * board settings for one node. Read opens the channel with the settings in _myCanale, then uses
 * Address to choose a fixed sequence of Leggi* readers for one cluster and panel, reached through
 * a gateway. In most sequences each step runs only while OK is still true, so the first failure
 * skips the rest, and Read returns that flag. Before any reader runs, Read stores the progress bar
 * and label in the fields pb and lblRW and replaces LongBuffer, so the readers share that state
 * for the whole call. Address 9 differs: it walks every present node of every present cluster,
 * reassigning and reopening the channel for each one. ClearModuleCan zeroes the enrollment flag,
 * slot and position of one node's module board configurations, and a caller can include or leave
 * out the dialer, LED and LAN boards.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using FireGeniusPro;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {

        /// <summary>
        /// Address picks the group of data to read, and any value with no case returns false. start
        /// and stop are forwarded only to some readers, as a first index, an upper bound or an
        /// extra argument, while other readers get fixed ranges such as 0..255. Cluster, Panel and
        /// Gateway name the target node, except in case 9, which ignores Cluster and Panel. The
        /// result is the success flag of the last gated read in the chosen case.
        /// </summary>
        public bool Read(int Address, ref Tag_RAM_Globale _SP_RAM, ref ToolStripProgressBar _pb, byte start, byte stop, byte Cabinet, byte Cluster, byte Panel, byte Gateway, ref ToolStripLabel _label)
        {
            // Waits 100 ms before and after opening, then opens the channel with the stored
            // communication type, IP address, maximum attempts, frame length converted to a byte,
            // and serial baud rate.
            Thread.Sleep(100);
            int wr = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
            Thread.Sleep(100);
            byte[] buffer = new byte[1000];
            // OK starts false, so when Address matches no case and the default branch runs, Read
            // returns false without reading anything.
            bool OK = false;
            bool bl;
            // The bar and label go into fields rather than being passed down, so the Leggi*
            // methods in this class can report progress through them. The label is blanked so text
            // from an earlier read does not show during this one.
            pb = _pb;
            lblRW = _label;
            lblRW.Text = "";
            // LongBuffer is replaced with a one-byte array on every call, so no contents carry
            // over from a previous Read into this one.
            LongBuffer = new byte[1];
            switch (Address)
            {
                // The whole plant is read in one call over the full 0..255 range, without the
                // Cluster, Panel or Gateway arguments.
                case 0: // Creo tutto l'impianto
                    OK = LeggiImpianto(ref _SP_RAM, 0, 255);
                    break;

                // Zones are read first, and the CAN status is read only if the zone read
                // succeeded.
                case 1: // Creo solo un ambiente
                    OK = LeggiZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    if (OK) OK = LeggiCanStatus(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    // The device read runs even when the earlier reads failed, and its result
                    // never changes OK. Later cases pass true for the last three flags where this
                    // case passes false, false, true.
                    LeggiDeviceInCanStatus(ref _SP_RAM, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, false, false, true);

                    break;

                case 2: // Leggo tutto e creo l'impianto
                    // The result of the long-buffer read is overwritten by the CAN status read on
                    // the next line, so only the CAN status decides whether the chain goes on.
                    OK = LeggiLongBuffer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);      // Leggo il contenuto delle long
                    OK = LeggiCanStatus(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);      // Leggo Il can Status
                    // The device read is not gated by OK and does not affect it. It passes true
                    // for all three flags.
                    LeggiDeviceInCanStatus(ref _SP_RAM, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, true, true, true);
                    // The network read receives Panel as its start and 1 as its stop, so it reads
                    // entries for this node index only.
                    if (OK) OK = LeggiNetwork(ref _SP_RAM, Panel, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                   // Leggo le impostazioni di Rete
                    // The panel settings use the caller's stop as the upper bound, while most
                    // other readers in this chain use 255.
                    if (OK) OK = LeggiPanel(ref _SP_RAM, (byte)0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                 // Leggo le impostazioni globali dei pannelli
                    if (OK) OK = LeggiMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo le impostazioni del Modbusaddress
                    // This check runs even if earlier reads failed, so it tests whatever IsPanel
                    // already holds. It marks the cluster as a repeater when the node reports
                    // zero, but it never sets IsRepeater back to false.
                    if(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.IsPanel == 0)     // Non è un pannello
                    {
                        _SP_RAM.LanCluster[Cluster].IsRepeater = true;
                    }
                    // The CPU and daylight-saving reads also take the caller's stop as their upper
                    // bound.
                    if (OK) OK = LeggiPanelCpu(ref _SP_RAM, 0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo le impostazioni globali della CPU
                    if (OK) OK = LeggiDaylightSaving(ref _SP_RAM, 0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);              // Leggo le impostazioni della Daylight Saving
                    // The three custom-resource readers get 0 as their last argument, while case
                    // 26 passes start there.
                    if (OK) OK = LeggiCustomButton(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway,0);                // Leggo tutti i bottoni custom
                    if (OK) OK = LeggiCustomBitmap(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, 0);               // Leggo tutti i Customized icons
                    if (OK) OK = LeggiCustomLabel(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, 0);                // Leggo tutti i Customized Label
                    if (OK) OK = LeggiRepeater(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo tutti i repeater
                    if (OK) OK = LeggiGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo gruppi
                    if (OK) OK = LeggiGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo liste gruppi
                    if (OK) OK = LeggiEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo equazioni
                    if (OK) OK = LeggiZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo zone
                    if (OK) OK = LeggiFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                      // Leggo festività
                    // The event filter is read over the range 0..1 only, not the full 0..255.
                    if (OK) OK = LeggiFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo filtro eventi
                    if (OK) OK = LeggiGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo matrix gruppi
                    if (OK) OK = LeggiTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer
                    if (OK) OK = LeggiPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer periodici
                    if (OK) OK = LeggiCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i codici

                    if (OK) OK = LeggiAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo le azioni
                    if (OK) OK = LeggiTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i trigger
                    if (OK) OK = LeggiFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                      // Leggo festività
                    // Panel images are read over 0..100, with 0 as the extra argument.
                    if (OK) OK = LeggiIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, 0);                    // Leggo le immagini pannello
                    if (OK) OK = LeggiSnapshot(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo gli snapshot
                    // The group list is rebuilt only after every gated read in the chain has
                    // succeeded. It does not change OK.
                    if (OK) AggiornaMyGruopList(ref _SP_RAM, Cluster, Panel);
                    break;

                // These seven Address values share one partial read: CAN status and devices, then
                // groups, group lists, equations, both timer kinds and actions. Zones, custom
                // resources and panel settings are not read here.
                case 3: // Creo solo le zone+azioni+liste gruppi
                case 5:
                case 8:
                case 19:
                case 20:
                case 21:
                case 23:
                    OK = LeggiCanStatus(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);      // Leggo Il can Status
                    // As in case 1, the device read is not gated and uses false, false, true.
                    LeggiDeviceInCanStatus(ref _SP_RAM, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, false, false, true);
                    if (OK) OK = LeggiGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo gruppi
                    if (OK) OK = LeggiGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo liste gruppi
                    if (OK) OK = LeggiEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo equazioni
                    if (OK) OK = LeggiTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer
                    if (OK) OK = LeggiPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer periodici
                    if (OK) OK = LeggiAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo le azioni
                    // The group list is rebuilt only if all gated reads above succeeded.
                    if (OK) AggiornaMyGruopList(ref _SP_RAM, Cluster, Panel);
                    break;

                // Case 4 reads the same set as case 2. The order differs: CPU and daylight-saving
                // settings come before the panel and Modbus address settings, so the IsPanel check
                // sees panel settings read earlier in the chain.
                case 4: // Leggo tutto e creo solo i devices

                    // As in case 2, OK from the long-buffer read is overwritten by the CAN status
                    // read below.
                    OK = LeggiLongBuffer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);      // Leggo il contenuto delle long
                    OK = LeggiCanStatus(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);      // Leggo Il can Status
                    LeggiDeviceInCanStatus(ref _SP_RAM, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, true, true, true);
                    if (OK) OK = LeggiNetwork(ref _SP_RAM, Panel, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                   // Leggo le impostazioni di Rete
                    if (OK) OK = LeggiPanelCpu(ref _SP_RAM, 0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo le impostazioni globali della CPU
                    if (OK) OK = LeggiDaylightSaving(ref _SP_RAM, 0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);              // Leggo le impostazioni della Daylight Saving
                    if (OK) OK = LeggiPanel(ref _SP_RAM, (byte)0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                  // Leggo le impostazioni globali dei pannelli
                    if (OK) OK = LeggiMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo le impostazioni del Modbusaddress
                    // This check is not gated by OK. Here it follows LeggiPanel, so IsPanel holds
                    // the value just read when that read ran.
                    if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.IsPanel == 0)     // Non è un pannello
                    {
                        _SP_RAM.LanCluster[Cluster].IsRepeater = true;
                    }
                    if (OK) OK = LeggiCustomButton(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway,0);                // Leggo tutti i bottoni custom
                    if (OK) OK = LeggiCustomBitmap(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, 0);               // Leggo tutti i Customized icons
                    if (OK) OK = LeggiCustomLabel(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, 0);                // Leggo tutti i Customized Label
                    if (OK) OK = LeggiRepeater(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo tutti i repeater
                    if (OK) OK = LeggiGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo gruppi
                    if (OK) OK = LeggiGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo liste gruppi
                    if (OK) OK = LeggiEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo equazioni
                    if (OK) OK = LeggiZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo zone
                    if (OK) OK = LeggiFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                      // Leggo festività
                    if (OK) OK = LeggiFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo filtro eventi
                    if (OK) OK = LeggiGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo matrix gruppi
                    if (OK) OK = LeggiTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer
                    if (OK) OK = LeggiPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer periodici
                    if (OK) OK = LeggiCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i codici

                    if (OK) OK = LeggiAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo le azioni
                    if (OK) OK = LeggiTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i trigger
                    if (OK) OK = LeggiFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                      // Leggo festività
                    if (OK) OK = LeggiIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, 0);                    // Leggo le immagini pannello
                    if (OK) OK = LeggiSnapshot(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo gli snapshot
                    if (OK) AggiornaMyGruopList(ref _SP_RAM, Cluster, Panel);
                    break;

                // These four Address values behave like case 3, with the group matrix read added
                // right after the group lists.
                case 6: // Creo solo le zone+gruppi+liste gruppi
                case 11:
                case 12:
                case 17:
                    OK = LeggiCanStatus(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);      // Leggo Il can Status
                    LeggiDeviceInCanStatus(ref _SP_RAM, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, false, false, true);
                    if (OK) OK = LeggiGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo gruppi
                    if (OK) OK = LeggiGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo liste gruppi
                    if (OK) OK = LeggiGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo matrix gruppi
                    if (OK) OK = LeggiEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo equazioni
                    if (OK) OK = LeggiTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer
                    if (OK) OK = LeggiPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i timer periodici
                    if (OK) OK = LeggiAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo le azioni
                    if (OK) AggiornaMyGruopList(ref _SP_RAM, Cluster, Panel);
                    break;

                case 7:  // Creo solo le feste
                    // Only the holidays are read, over 0..255.
                    OK = LeggiFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                // OK starts true, so a plant with no present node returns true. The loop bounds
                // assume 20 clusters with 48 nodes each, and only entries flagged IsPresente are
                // visited.
                case 9: // Leggo i firmware code di tutti i repeater
                    OK = true;
                    for (byte Clusters = 0; Clusters < 20; Clusters++)
                    {
                        if (_SP_RAM.LanCluster[Clusters].IsPresente)            // Cluster presente
                        {
                            for (byte Panels = 0; Panels < 48; Panels++)
                            {
                                // AssegnaCanale is called before opening, so the channel settings
                                // used by channel.open below belong to the node being visited. A
                                // gateway node uses the cluster's indexCanaleNodo, and any other
                                // node uses its own index.
                                if (_SP_RAM.LanCluster[Clusters].Nodo[Panels].IsPresente)   //Pannello  presente
                                {
                                    // Devo cambiare il canale
                                    if(_SP_RAM.LanCluster[Clusters].CanaleNodo[Panels].hornetGateway)
                                        AssegnaCanale(Clusters, _SP_RAM.LanCluster[Clusters].indexCanaleNodo, _SP_RAM );
                                    else
                                        AssegnaCanale(Clusters, Panels, _SP_RAM );

                                    // Both branches run the same steps: pause, open, firmware
                                    // signature read, address map load and network read. They
                                    // differ only in the index passed to AssegnaCanale above.
                                    if(!_SP_RAM.LanCluster[Clusters].CanaleNodo[Panels].hornetGateway)
                                    {
                                        Thread.Sleep(100);
                                        // The channel is reopened for every node because
                                        // AssegnaCanale may have changed the connection settings.
                                        wr = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                        // The firmware signature is read first because
                                        // CaricaAddress takes its four version fields from
                                        // Repeater[0].Panel.FirmaRom of this node.
                                        bl = LeggiFirmaRom(ref _SP_RAM, 0, 255, Clusters, Panels, false,
                                            _SP_RAM.LanCluster[Clusters].CanaleNodo[Panels].hornetGateway, Gateway, 0);
                                        // If the address map for these versions cannot be loaded,
                                        // Read returns false at once and the remaining clusters
                                        // and nodes are not visited.
                                        if (!CaricaAddress((_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.PrgMapVersion), (_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.StructVersion),
                                            (_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.CmdVersion), (_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.RtMapVersion))) { return false; }
                                        // The network read takes the node index as both its start
                                        // and its node argument. Once OK is false, break leaves
                                        // the node loop of this cluster. At the first present node
                                        // of each later cluster, the channel is still assigned and
                                        // opened and the signature and address map are still read
                                        // before the break is hit again.
                                        if (OK) OK = LeggiNetwork(ref _SP_RAM, Panels, 1, Clusters, Panels, false,
                                            _SP_RAM.LanCluster[Clusters].CanaleNodo[Panels].hornetGateway, Gateway);                   // Leggo le impostazioni di Rete
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Cambio di indirizzo e canale
                                        Thread.Sleep(100);
                                        wr = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                        // The firmware signature read and CaricaAddress follow the
                                        // same order and rules as in the branch above.
                                        bl = LeggiFirmaRom(ref _SP_RAM, 0, 255, Clusters, Panels, false,
                                            _SP_RAM.LanCluster[Clusters].CanaleNodo[Panels].hornetGateway, Gateway, 0);
                                        if (!CaricaAddress((_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.PrgMapVersion), (_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.StructVersion),
                                            (_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.CmdVersion), (_SP_RAM.LanCluster[Clusters].Nodo[Panels].Repeater[0].Panel.FirmaRom.RtMapVersion))) { return false; }
                                        // Same gating as above: a false OK ends the node loop of
                                        // the current cluster.
                                        if (OK) OK = LeggiNetwork(ref _SP_RAM, Panels, 1, Clusters, Panels, false,
                                            _SP_RAM.LanCluster[Clusters].CanaleNodo[Panels].hornetGateway, Gateway);                   // Leggo le impostazioni di Rete
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    // The channel is closed after each node, so the next node's
                                    // open starts from a closed channel.
                                    channel.close();
                                }
                            }
                        }
                    }
                    break;

                case 10:
                    // The event filter is read over 0..1, and the panel settings are read only if
                    // that succeeds, up to the caller's stop.
                    OK = LeggiFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                     // Leggo filtro eventi
                    if (OK) OK = LeggiPanel(ref _SP_RAM, (byte)0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                 // Leggo le impostazioni globali dei pannelli
                    break;

                case 13: // Creo solo il logger
                    // The logger is read alone over 0..255.
                    OK = LeggiLogger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 14: // Creo solo le matrix gruppi
                    // Only the group matrix is read.
                    OK = LeggiGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 15: // Creo solo i triggers
                    // Only the triggers are read.
                    OK = LeggiTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 16: // Creo solo i codici
                    // Only the codes are read.
                    OK = LeggiCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 18: // Creo solo il dialer
                    // The dialer is read over 0..1 only.
                    OK = LeggiDialer(ref _SP_RAM, 0, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 22: // Creo solo il led module
                    // The LED module read starts at the caller's start, with a fixed 1 as its
                    // second bound.
                    OK = LeggiLed(ref _SP_RAM, start, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 24: // Leggo solo la lan
                    // The LAN is read over 0..1, and groups and group lists follow only if it
                    // succeeds.
                    OK = LeggiLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    if (OK) OK = LeggiGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo gruppi
                    if (OK) OK = LeggiGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                    break;

                case 25: // Solo messaggi vocali e sms
                    // The result of the voice header read is overwritten by the SMS read below, so
                    // Read reports only the SMS result.
                    Thread.Sleep(100);
                    OK = LeggiMessaggiVocaliHeader(ref _SP_RAM, 0, 100, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);       // Leggo i messaggi vocali
                    Thread.Sleep(100);
                    // Unlike every other reader in this method, the SMS read takes the gateway
                    // flag from the node's own CanaleNodo entry rather than from _myCanale.
                    OK = LeggiMessaggiSms(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                    break;

                // Here start takes the place of the fixed 0 used by the full reads. It is the
                // extra argument of the custom button, panel, bitmap, label and image readers, and
                // the first index for repeaters, actions, codes and the repeater event filter.
                // Repeaters are read from start to stop.
                case 26: // Solo i bottoni custom, le custom label, le custom bitmap, le azioni, e tutti i repeater
                    OK = LeggiCustomButton(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, start);                // Leggo tutti i bottoni custom
                    if (OK) OK = LeggiPanel(ref _SP_RAM, (byte)0, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, start);                 // Leggo le impostazioni globali dei pannelli
                    // The Modbus address read keeps the full 0..255 range and does not take start.
                    if (OK) OK = LeggiMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                    // Leggo le impostazioni del Modbusaddress
                    if (OK) OK = LeggiCustomBitmap(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, start);               // Leggo tutti i Customized icons
                    if (OK) OK = LeggiCustomLabel(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, start);                // Leggo tutti i Customized Label
                    if (OK) OK = LeggiRepeater(ref _SP_RAM, start, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                       // Leggo tutti i repeater
                    if (OK) OK = LeggiIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, start);                    // Leggo le immagini pannello
                    if (OK) OK = LeggiAction(ref _SP_RAM, start, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                         // Leggo le azioni
                    if (OK) OK = LeggiCode(ref _SP_RAM, start, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);                           // Leggo i codici
                    if (OK) OK = LeggiFiltroEventiRepeater(ref _SP_RAM, start, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);           // Leggo filtro eventi
                    break;

                case 27: // Solo i Test Lampade
                    // Lamp tests are read from start to 255.
                    OK = LeggiTestLampade(ref _SP_RAM, start, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);   // Leggo i Test Lampade
                    break;

                case 28: // Solo gli snapshot
                    // Snapshots are read over the full 0..255 range, ignoring start and stop.
                    OK = LeggiSnapshot(ref _SP_RAM, 0, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);       // Leggo gli snapshot
                    break;

                case 29: // Solo i comandi da passare
                    // Commands to pass are read over the caller's start..stop range.
                    OK = LeggiPassingCMD(ref _SP_RAM, start, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);   // Leggo i comandi da passare
                    break;

                case 30: // Solo i conta errori
                    // Error counters are read from start to 255.
                    OK = LeggiErrorCounter(ref _SP_RAM, start, 255, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);   // Leggo i conta errori
                    break;

                case 31: // Solo i vari
                    // The vari entries are read over the caller's start..stop range.
                    OK = LeggiVarius(ref _SP_RAM, start, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);   // Leggo i vari
                    break;


                // Unknown Address values skip all reading and leave OK false.
                default:
                    break;

            }
            // The channel opened at the start is not closed here, so it stays open after Read
            // returns.
            return OK;


        }


        /// <summary>
        /// Resets Enrolled, SLot and Position in the board configuration of each module slot of one
        /// node, leaving other configuration fields as they are. The loop bounds fix the counts: 8
        /// loop modules, the Hornet board, 16 NAC modules, 4 IO16 modules, 16 relay modules, 4 PSU
        /// modules and 24 extinguish entries. LED modules (7), dialer and LAN are cleared only when
        /// their flags are true. For example, Dialer=false, Led=true, Lan=false clears the seven
        /// LED modules and leaves the dialer and LAN enrollment as they were.
        /// </summary>
        public void ClearModuleCan(ref Tag_RAM_Globale _Ram_Globale, byte Cluster, byte Panel, bool Dialer, bool Led, bool Lan)
        {
            // One counter is reused by every loop, and each loop resets it to 0.
            int a;
            for (a = 0; a < 8; a++)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[a].BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[a].BoardCfg.Position = 0;
            }
            // The Hornet board is a single entry, so it is cleared without a loop.
            _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.BoardCfg_Flags.Enrolled = 0;
            _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.SLot = 0;
            _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.Position = 0;
            for (a = 0; a < 16; a++)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].NacsModule[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].NacsModule[a].BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].NacsModule[a].BoardCfg.Position = 0;
            }
            for (a = 0; a < 4; a++)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].IOModule16[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].IOModule16[a].BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].IOModule16[a].BoardCfg.Position = 0;
            }
            for (a = 0; a < 16; a++)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].RelayModule[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].RelayModule[a].BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].RelayModule[a].BoardCfg.Position = 0;
            }
            for (a = 0; a < 4; a++)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].PSUModule[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].PSUModule[a].BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].PSUModule[a].BoardCfg.Position = 0;
            }
            for (a = 0; a < 24; a++)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Extinguish[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Extinguish[a].BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Extinguish[a].BoardCfg.Position = 0;
            }
            // LED modules are left as they are unless the caller asks for them.
            if (Led)
            {
                for (a = 0; a < 7; a++)
                {
                    _Ram_Globale.LanCluster[Cluster].Nodo[Panel].LedModule[a].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                    _Ram_Globale.LanCluster[Cluster].Nodo[Panel].LedModule[a].BoardCfg.SLot = 0;
                    _Ram_Globale.LanCluster[Cluster].Nodo[Panel].LedModule[a].BoardCfg.Position = 0;
                }
            }
            // The dialer is a single board and is cleared only on request.
            if (Dialer)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.Position = 0;
            }
            // The LAN board is a single entry and is cleared only when Lan is true.
            if (Lan)
            {
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.SLot = 0;
                _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.Position = 0;
            }
        }



    }
}
