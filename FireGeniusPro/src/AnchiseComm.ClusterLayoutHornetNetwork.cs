/*
 * Copies and reorganises a RAM image of up to 20 clusters of 48 nodes each between two
 * Tag_RAM_Globale structures, and moves Hornet module records and the network programme block
 * between the device and that image over the `_myCanale` channel. LeggiNetwork fills each node's
 * NetworkPrg fields (MyCluster, HornetGateway, ClusterPrg IP and Label), and riordinaStruct and
 * AggiornaLabelCluster later read them. LeggiHornet stores the Hornet address, and copiaStruct
 * uses it to place nodes. Every transfer method sets `_myCanale.Cluster` and `_myCanale.Panel`
 * first, then calls LeggiPacketStruct or ScriviPacketStruct at offsets taken from MappaRam. In
 * those methods an exception is shown in a message box and reported as false.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;

using FireGeniusPro;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {


        /* 
            * 
            * sposta i cluster con nodi mancanti in fondo all'elenco
            * 
            */
        public void  riordinaStruct( AnchiseGeneral.Tag_RAM_Globale RamSorgente, ref AnchiseGeneral.Tag_RAM_Globale SP_RAM ,byte start, byte stop)
        {
            // Rebuilds SP_RAM clusters start..stop-1 from RamSorgente in passes. First it clears
            // the range. Next it moves each source cluster whose nodes name a cluster (MyCluster)
            // into that slot. Then it packs the remaining present clusters into free slots of the
            // range. Last, it stamps the current user's panel PIN on present nodes in all 20
            // clusters. Each moved node and cluster is flagged not present in RamSorgente, which
            // is how the packing pass knows what is left. Exceptions are caught and ignored, so a
            // failure part way leaves SP_RAM partly rebuilt.
            try
            {
                int DestClu = 0;
                int IndNet = 0;
                int Destinazione = 0;
                Byte cls, nodo;
                bool Trovato = false;
                byte IndIsNODE;

                Trovato = false;
                // Only clusters start..stop-1 are cleared, each with all 48 node slots. Clusters
                // outside the range keep their contents and presence. The free-slot searches
                // further down scan 0..19, so they see those outside clusters as occupied.
                for (cls = start; cls < stop; cls++)
                {
                    for(nodo = 0; nodo < 48; nodo++)
                    {
                        SP_RAM.LanCluster[cls].Nodo[nodo].IsPresente = false;
                    }
                    SP_RAM.LanCluster[cls].IsPresente = false;
                    SP_RAM.LanCluster[cls].IsRepeater = false;
                }

                /* Ricopia tutti i nodi presenti */
                for (cls = start; cls < stop; cls++)
                {
                    /* copia i nodi */
                    if (RamSorgente.LanCluster[cls].IsPresente)
                    {
                        // -1 means no target cluster found yet for this source cluster.
                        DestClu = -1;

                        Trovato = false;
                        // First choice is a present node with HornetGateway == 1 and MyCluster >
                        // 0. MyCluster is 1-based, so MyCluster 3 gives DestClu 2. A gateway node
                        // with MyCluster 0 sets Trovato, but the scan goes on to later gateway
                        // nodes.
                        for (nodo = 0; nodo < 48; nodo++)
                        {
                            if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                            {
                                if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                                {
                                    if (RamSorgente.LanCluster[cls].NetworkPrg[nodo].HornetGateway == 1)
                                    {
                                        Trovato = true;
                                        if (RamSorgente.LanCluster[cls].NetworkPrg[nodo].MyCluster > 0)
                                        {
                                            DestClu = RamSorgente.LanCluster[cls].NetworkPrg[nodo].MyCluster - 1;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (DestClu < 0)
                        {
                            // This fallback runs only when no gateway node was seen at all: the
                            // first present node with MyCluster > 0 gives the target. If a gateway
                            // existed but no gateway had MyCluster > 0, the fallback is skipped
                            // and DestClu stays -1, so the cluster waits for the packing pass.
                            if (!Trovato)
                            {
                                for (nodo = 0; nodo < 48; nodo++)
                                {
                                    if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                                    {
                                        if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                                        {
                                            Trovato = true;
                                            if (RamSorgente.LanCluster[cls].NetworkPrg[nodo].MyCluster > 0)
                                            {
                                                DestClu = RamSorgente.LanCluster[cls].NetworkPrg[nodo].MyCluster - 1;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        /* se il nodo non appartiene a nessun cluster allora e' inutile vederlo */
                        if (DestClu < 0)
                        {

                        }
                        else
                        {
                            // A target above 20 is replaced by the first cluster in 0..19 not yet
                            // present. For example, MyCluster 25 gives DestClu 24, which becomes 3
                            // if clusters 0..2 are taken. If all twenty are present, the value is
                            // left as is.
                            if (DestClu > 20)
                            {
                                for (nodo = 0; nodo < 20; nodo++)
                                {
                                    if(!SP_RAM.LanCluster[nodo].IsPresente)
                                    {
                                        DestClu = nodo;
                                        break;
                                    }
                                }
                            }


                            // If an earlier source cluster already claimed this target, the first
                            // free cluster in 0..19 is used instead. When two sources name the
                            // same MyCluster, both are kept: the first keeps the slot and the
                            // second moves.
                            if (SP_RAM.LanCluster[DestClu].IsPresente )
                            {
                                for (nodo = 0; nodo < 20; nodo++)
                                {
                                    if (!SP_RAM.LanCluster[nodo].IsPresente)
                                    {
                                        DestClu = nodo;
                                        break;
                                    }
                                }
                            }
                            // Setting presence here, before the node copy, is what makes later
                            // source clusters with the same target take the diversion above.
                            SP_RAM.LanCluster[DestClu].IsPresente = true;

                            /* questi sono i campi hardware */
                            SP_RAM.LanCluster[DestClu].indexCanaleNodo = RamSorgente.LanCluster[cls].indexCanaleNodo;
                            SP_RAM.LanCluster[DestClu].Label = RamSorgente.LanCluster[cls].Label;
                            SP_RAM.LanCluster[DestClu].WarningCluster = RamSorgente.LanCluster[cls].WarningCluster;
                           SP_RAM.LanCluster[DestClu].IsRepeater = RamSorgente.LanCluster[cls].IsRepeater;
                            SP_RAM.LanCluster[DestClu].Label = RamSorgente.LanCluster[cls].Label;

                            // The label may then be replaced by a name from the network programme:
                            // the ClusterPrg entry at index DestClu in node 1's NetworkPrg of
                            // source cluster DestClu, when that label is not null.
                            if (RamSorgente.LanCluster[DestClu].NetworkPrg[1].ClusterPrg[DestClu].Label != null)
                                SP_RAM.LanCluster[DestClu].Label = RamSorgente.LanCluster[DestClu].NetworkPrg[1].ClusterPrg[DestClu].Label;

                            // Each present node is copied together with its NetworkPrg and
                            // CanaleNodo entries, then flagged absent in the source.
                            for (nodo = 0; nodo < 48; nodo++)
                            {
                                if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                                {
                                    // With a Hornet address in 0..47 the node keeps its own slot
                                    // index nodo. Here the address only chooses the branch and is
                                    // not used as an index.
                                    if (RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address >= 0 &&
                                            RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address < 48)
                                    {
                                        // The slot is initialised first, then overwritten by
                                        // assigning the whole source node.
                                        AnchiseGeneral.inizailizzaNodo(ref SP_RAM.LanCluster[DestClu].Nodo[nodo], _DatiGlobali);
                                        SP_RAM.LanCluster[DestClu].Nodo[nodo] = RamSorgente.LanCluster[cls].Nodo[nodo];
                                        SP_RAM.LanCluster[DestClu].Nodo[nodo].Pin_Panel = RamSorgente.LanCluster[cls].Nodo[nodo].Pin_Panel;

                                        SP_RAM.LanCluster[DestClu].NetworkPrg[nodo ] = RamSorgente.LanCluster[cls].NetworkPrg[nodo ];
                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo ] = RamSorgente.LanCluster[cls].CanaleNodo[nodo ];
                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo].IPAddress = RamSorgente.LanCluster[cls].CanaleNodo[nodo ].IPAddress;
                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo ].hornetGateway = RamSorgente.LanCluster[cls].CanaleNodo[nodo ].hornetGateway;
                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo].FirmwareVer = RamSorgente.LanCluster[cls].CanaleNodo[nodo].FirmwareVer;

                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo ].SerialeLocale.NumPorta = RamSorgente.LanCluster[cls].CanaleNodo[nodo].SerialeLocale.NumPorta;
                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo].SerialeLocale = RamSorgente.LanCluster[cls].CanaleNodo[nodo ].SerialeLocale;
                                        SP_RAM.LanCluster[DestClu].CanaleNodo[nodo].TipoComm = RamSorgente.LanCluster[cls].CanaleNodo[nodo].TipoComm;

                                        SP_RAM.LanCluster[DestClu].Nodo[nodo] = RamSorgente.LanCluster[cls].Nodo[nodo];

                                        SP_RAM.LanCluster[DestClu].IsRepeater = RamSorgente.LanCluster[cls].IsRepeater;

                                        
                                        // Clearing the source flag marks the node as moved.
                                        RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente = false;
                                    }
                                    else
                                    {
                                        // A node whose address is outside 0..47 goes to the first
                                        // free slot from 1 upward, so slot 0 is never chosen here.
                                        // If slots 1..47 are all present, the node is not copied
                                        // and stays present in the source.
                                        for (IndIsNODE = 1; IndIsNODE < 48; IndIsNODE++)
                                        {
                                            if (!SP_RAM.LanCluster[DestClu].Nodo[IndIsNODE].IsPresente)
                                            {
                                                // Initialises Nodo[IndIsNODE], the slot the copy
                                                // goes to.
                                                AnchiseGeneral.inizailizzaNodo(ref SP_RAM.LanCluster[DestClu].Nodo[IndIsNODE], _DatiGlobali);
                                                SP_RAM.LanCluster[DestClu].Nodo[IndIsNODE] = RamSorgente.LanCluster[cls].Nodo[nodo];
                                                SP_RAM.LanCluster[DestClu].Nodo[IndIsNODE].Pin_Panel = RamSorgente.LanCluster[cls].Nodo[nodo].Pin_Panel;

                                                SP_RAM.LanCluster[DestClu].NetworkPrg[IndIsNODE] = RamSorgente.LanCluster[cls].NetworkPrg[nodo];
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE] = RamSorgente.LanCluster[cls].CanaleNodo[nodo];
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE] = RamSorgente.LanCluster[cls].CanaleNodo[nodo];
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE].IPAddress = RamSorgente.LanCluster[cls].CanaleNodo[nodo].IPAddress;
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE].hornetGateway = RamSorgente.LanCluster[cls].CanaleNodo[nodo].hornetGateway;
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE].FirmwareVer = RamSorgente.LanCluster[cls].CanaleNodo[nodo].FirmwareVer;
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE].SerialeLocale.NumPorta = RamSorgente.LanCluster[cls].CanaleNodo[nodo].SerialeLocale.NumPorta;
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE].SerialeLocale = RamSorgente.LanCluster[cls].CanaleNodo[nodo].SerialeLocale;
                                                SP_RAM.LanCluster[DestClu].CanaleNodo[IndIsNODE].TipoComm = RamSorgente.LanCluster[cls].CanaleNodo[nodo].TipoComm;

                                                SP_RAM.LanCluster[DestClu].IsRepeater = RamSorgente.LanCluster[cls].IsRepeater;

                                                RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente = false;
                                                break;
                                            }
                                        }
                                      }
                                    }
                                }
                            // Only placed clusters are cleared in the source. Clusters with no
                            // MyCluster target stay present and are handled by the next pass.
                            RamSorgente.LanCluster[cls].IsPresente = false;
                        }
                    }
                }

                /* ora copia i cluster informativi */
                for (cls = start; cls < stop; cls++)
                {
                    // Clusters still present in the source, meaning those with no MyCluster
                    // target, are packed into the first free cluster slot within start..stop-1.
                    if (RamSorgente.LanCluster[cls].IsPresente)
                    {
                     
                            // If no slot in the range is free, Destinazione keeps its last value
                            // (0 before any assignment). The cluster's flags then overwrite that
                            // slot, and its nodes are added to that cluster's free node slots.
                            for (Byte i = start; i < stop ; i++)
                            {
                                if (!SP_RAM.LanCluster[i].IsPresente)
                                {
                                    Destinazione = i;
                                    break;
                                }
                            }

                            SP_RAM.LanCluster[Destinazione].IsPresente = true;
                            SP_RAM.LanCluster[Destinazione].WarningCluster = RamSorgente.LanCluster[cls].WarningCluster;
                            SP_RAM.LanCluster[Destinazione].IsRepeater = RamSorgente.LanCluster[cls].IsRepeater;
                            SP_RAM.LanCluster[Destinazione].Label = RamSorgente.LanCluster[cls].Label;

                            // Nodes take the first free slot from 1 up, whatever their Hornet
                            // address, so the source order is kept. For example, source nodes 5
                            // and 9 land in slots 1 and 2 of an empty cluster.
                            for (nodo = 0; nodo < 48; nodo++)
                            {
                                if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                                {
                                    /* devo cercare un posto libero */
                                    for (IndIsNODE = 1; IndIsNODE < 48; IndIsNODE++)
                                    {
                                        if (!SP_RAM.LanCluster[Destinazione].Nodo[IndIsNODE].IsPresente)
                                        {
                                            AnchiseGeneral.inizailizzaNodo(ref SP_RAM.LanCluster[Destinazione].Nodo[IndIsNODE], _DatiGlobali);
                                            SP_RAM.LanCluster[Destinazione].Nodo[IndIsNODE] = RamSorgente.LanCluster[cls].Nodo[nodo];
                                            SP_RAM.LanCluster[Destinazione].Nodo[IndIsNODE].Pin_Panel = RamSorgente.LanCluster[cls].Nodo[nodo].Pin_Panel;

                                            SP_RAM.LanCluster[Destinazione].NetworkPrg[IndIsNODE] = RamSorgente.LanCluster[cls].NetworkPrg[nodo];
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE] = RamSorgente.LanCluster[cls].CanaleNodo[nodo];
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE] = RamSorgente.LanCluster[cls].CanaleNodo[nodo];
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE].IPAddress = RamSorgente.LanCluster[cls].CanaleNodo[nodo].IPAddress;
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE].hornetGateway = RamSorgente.LanCluster[cls].CanaleNodo[nodo].hornetGateway;
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE].FirmwareVer = RamSorgente.LanCluster[cls].CanaleNodo[nodo].FirmwareVer;
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE].SerialeLocale.NumPorta = RamSorgente.LanCluster[cls].CanaleNodo[nodo].SerialeLocale.NumPorta;
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE].SerialeLocale = RamSorgente.LanCluster[cls].CanaleNodo[nodo].SerialeLocale;
                                            SP_RAM.LanCluster[Destinazione].CanaleNodo[IndIsNODE].TipoComm = RamSorgente.LanCluster[cls].CanaleNodo[nodo].TipoComm;
                                            RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                // All 20 clusters, not only the range, get the current user's panel PIN on every
                // present node. This replaces the Pin_Panel values copied from the source above.
                for (int i = 0; i < 20; i++)
                {
                    if (SP_RAM.LanCluster[i].IsPresente)
                    {
                        for (int i1 = 0; i1 < 48; i1++)
                        {
                            if (SP_RAM.LanCluster[i].Nodo[i1].IsPresente)
                            {
                                SP_RAM.LanCluster[i].Nodo[i1].Pin_Panel =
                                  SP_RAM.CurrentUser.Pin_Panel;
                            }
                        }
                    }
                }

                // Forces a full garbage collection and waits for pending finalizers before
                // returning.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch (Exception)
            {
            
            }
        }

        /// <summary>
        /// Copies RamSorgente into SP_RAM and keeps each cluster's index, but places each node by
        /// its Hornet address. A node with Address a in 1..47 lands in slot a-1, and nodes with
        /// address 0 or 48 and above are not copied. The source flags are not changed, and this
        /// method has no exception handler.
        /// </summary>
        public void copiaStruct(AnchiseGeneral.Tag_RAM_Globale RamSorgente, ref AnchiseGeneral.Tag_RAM_Globale SP_RAM)
        {
            int DestClu = 0;
            int IndNet = 0;
            int Destinazione = 0;
            Byte cls, nodo;
            // All 48 nodes of all 20 clusters are reset with inizailizzaNodo, given the current
            // user's PIN and marked absent. Cluster presence flags are not cleared, so a cluster
            // already present in SP_RAM stays flagged even if it is absent from the source.
            for (cls = 0; cls < 20; cls++)    
            {
                /* copia i nodi */
                for (nodo = 0; nodo < 48; nodo++)
                {
                    AnchiseGeneral.inizailizzaNodo(ref SP_RAM.LanCluster[cls].Nodo[nodo], _DatiGlobali);
                    SP_RAM.LanCluster[cls].Nodo[nodo].Pin_Panel =
                        SP_RAM.CurrentUser.Pin_Panel;
                    SP_RAM.LanCluster[cls].Nodo[nodo].IsPresente = false;
                }
            }

            for (cls = 0; cls < 20;cls++ )
            {
                if (RamSorgente.LanCluster[cls].IsPresente)
                {
                    {
                        SP_RAM.LanCluster[cls].IsPresente = true;
                        for (nodo = 0; nodo < 48; nodo++)
                        {
                            if (RamSorgente.LanCluster[cls].Nodo[nodo].IsPresente)
                            {
                                // Address 1..47 maps to slots 0..46; for example, Address 5 fills
                                // slot 4. Two nodes with the same address leave the later one in
                                // place, and slot 47 is never filled by this copy.
                                if (RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address > 0 &&
                                        RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address < 48 )
                                {
                                    SP_RAM.LanCluster[cls].Nodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1] = RamSorgente.LanCluster[cls].Nodo[nodo];
                                    // The source node's own Pin_Panel replaces the current user's
                                    // PIN written in the reset loop.
                                    SP_RAM.LanCluster[cls].Nodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1].Pin_Panel =
                                        RamSorgente.LanCluster[cls].Nodo[nodo].Pin_Panel;

                                    // NetworkPrg and CanaleNodo are taken from the source slot
                                    // nodo but stored at the address-based slot, so they stay
                                    // paired with the node they describe.
                                    SP_RAM.LanCluster[cls].NetworkPrg[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1] = RamSorgente.LanCluster[cls].NetworkPrg[nodo];
                                    SP_RAM.LanCluster[cls].CanaleNodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1] = RamSorgente.LanCluster[cls].CanaleNodo[nodo];
                                    SP_RAM.LanCluster[cls].CanaleNodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1].IPAddress = RamSorgente.LanCluster[cls].CanaleNodo[nodo].IPAddress;
                                    SP_RAM.LanCluster[cls].CanaleNodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1].hornetGateway = RamSorgente.LanCluster[cls].CanaleNodo[nodo].hornetGateway;
                                    SP_RAM.LanCluster[cls].CanaleNodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1].SerialeLocale.NumPorta = RamSorgente.LanCluster[cls].CanaleNodo[nodo].SerialeLocale.NumPorta;

                                    SP_RAM.LanCluster[cls].CanaleNodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1].TipoComm = RamSorgente.LanCluster[cls].CanaleNodo[nodo].TipoComm;

                                    SP_RAM.LanCluster[cls].CanaleNodo[RamSorgente.LanCluster[cls].Nodo[nodo].Hornet.Address - 1].FirmwareVer = RamSorgente.LanCluster[cls].CanaleNodo[nodo].FirmwareVer;
                                }
                            }
                        }

                    }



                }
            }
        }

        /// <summary>
        /// Renames a cluster in every node's network programme. For each present node of each
        /// present cluster, the first of its 20 ClusterPrg entries whose IP equals
        /// IPcurrentClusterName gets the new label. Later matching entries in that table are left
        /// unchanged, and nodes with no match are not touched. IP is compared as the int that
        /// LeggiNetwork decodes.
        /// </summary>
        public  void AggiornaLabelCluster(int IPcurrentClusterName,string label,ref AnchiseGeneral.Tag_RAM_Globale _Ram_Globale)
        {
            for (int cls = 0; cls < 20; cls++)
            {
                if(_Ram_Globale.LanCluster[cls].IsPresente)
                {
                    for (int nodo = 0; nodo < 48; nodo++)
                    {
                        if(_Ram_Globale.LanCluster[cls].Nodo[nodo].IsPresente)
                        {
                            for (int i = 0; i < 20; i++)
                            {
                                if (_Ram_Globale.LanCluster[cls].NetworkPrg[nodo].ClusterPrg[i].IP == IPcurrentClusterName)
                                {
                                    _Ram_Globale.LanCluster[cls].NetworkPrg[nodo].ClusterPrg[i].Label = label;
                                    break;
                                }
                            }
                        
                        }
                    }
                }
            }
        }
        /// <summary>
        ///  Connessione Solo
        /// </summary>
        public bool LeggiHornetSoloConnection(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, 
                                byte Cluster, byte Panel, bool CambiaClusterCanele,
                                bool DaHornetGateway, byte HornetGateway)
        {
            // Checks that the Hornet records can be read. Each 20-byte record in the range is
            // fetched and thrown away, and the first failed read returns false. Channel setup and
            // record range follow the same rules as LeggiHornet.
            try
            {
                AssegnaLabel(0, 28);
                bool rc = true;

                // A HowManyPanel of 0 is treated as one record.
                bool Eccezionale = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;

                byte[] bufferRicezione = new byte[20];

                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                byte num = 0;


                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // With DaHornetGateway, the channel panel is the stored Hornet address of
                // Nodo[Panel]; otherwise it is panel 0.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = (byte)_SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }


                // A count of 255 means up to record 19. Otherwise the end is FromPanel +
                // HowManyPanel cut to a byte: FromPanel 2 with HowManyPanel 3 reads records 2, 3
                // and 4.
                if (HowManyPanel == 255) num = 20;
                else num = (byte)(FromPanel + HowManyPanel);

                uint Offset_Ram = 0;

                int rx = 0;
                int indprt = 0;
                for (int indpan = FromPanel; indpan < num; indpan++)
                {
                    // Record i is 20 bytes at HornetModulePrg + 20·i, so record 3 starts at
                    // HornetModulePrg + 60.
                    Offset_Ram =(uint)( MappaRam.HornetModulePrg + indpan * 20);
                    rx = LeggiPacketStruct(ref bufferRicezione,
                        Offset_Ram, 20);
                    // The received bytes are not decoded; only success counts.
                    if (rx > 0)
                    {
                    
                }
                    else
                {
                        return false;
                    }
                }




                return rc;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads Hornet module records and decodes them into Nodo[Panel].Hornet of the given
        /// cluster. Channel setup and record range follow LeggiHornetSoloConnection: 0 counts as
        /// one record, 255 reads up to record 19, and otherwise the end is FromPanel + HowManyPanel
        /// as a byte. The first failed read returns false, and records decoded before it stay in
        /// _SP_RAM.
        /// </summary>
        public bool LeggiHornet(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, 
                                byte Cluster, byte Panel, bool CambiaClusterCanele,
                                bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 28);
                bool rc = true;

                bool Eccezionale = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;

                byte[] bufferRicezione = new byte[20];

                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                byte num = 0;
         

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = (byte)_SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }


                if (HowManyPanel == 255) num = 20;
                else num = (byte)(FromPanel + HowManyPanel);

                uint Offset_Ram = 0;

                int rx = 0;
                int indprt = 0;
                for (int indpan = FromPanel; indpan < num; indpan++)
                {
                    
                    indprt = 0;
                    Offset_Ram =(uint)( MappaRam.HornetModulePrg + indpan * 20);
                    // A LongBuffer of length 1 means a live read of the record. Otherwise the
                    // record is sliced from LongBuffer at offsets counted from LoopModulePrg, so
                    // LongBuffer must hold device memory from LoopModulePrg through the Hornet
                    // area. A buffer that is too short makes Array.Copy throw, which the handler
                    // below catches.
                    if (LongBuffer.Length == 1)
                    {
                        rx = LeggiPacketStruct(ref bufferRicezione,
                            Offset_Ram, 20);
                    }
                    else
                    {
                        // The slice offset is the distance from LoopModulePrg to HornetModulePrg
                        // plus 20 per record. For example, with a distance of 0x100, record 2
                        // starts at 0x128.
                        uint delta=  MappaRam.HornetModulePrg - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, delta + indpan * 20, bufferRicezione, 0, bufferRicezione.Length);
                        rx = 1;
                    }
                    if (rx > 0)
                    {



                        // Bytes 0..3 are the serial number, most significant first: 00 01 02 03
                        // gives 0x00010203 = 66051. Byte 6 is the Enrolled flag, and bytes 4, 5
                        // and 7 are not read.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.SerialNumber =
                            (uint)(Convert.ToUInt32(Convert.ToUInt32(bufferRicezione[indprt]) << 24 |
                                                Convert.ToUInt32(bufferRicezione[indprt + 1]) << 16 |
                                                Convert.ToUInt32(bufferRicezione[indprt + 2]) << 8 |
                                                 bufferRicezione[indprt + 3]));
                         _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.BoardCfg_Flags.Enrolled = bufferRicezione[indprt + 6];
                        // indprt is reset at the start of each pass, so these offsets
                        // describe each record.
                        indprt += 8;



                        // Bytes 8..11 are the bit rate, in the same big-endian order.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BitRate =
                            (uint)(Convert.ToUInt32(Convert.ToUInt32(bufferRicezione[indprt]) << 24 |
                                                  Convert.ToUInt32(bufferRicezione[indprt + 1]) << 16 |
                                                  Convert.ToUInt32(bufferRicezione[indprt + 2]) << 8 |
                                                  bufferRicezione[indprt + 3]));

                        // Byte 12 is the Hornet address. It sets the channel panel on later calls
                        // with DaHornetGateway and decides the node slot in copiaStruct.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address = bufferRicezione[indprt + 4];
                        // Bytes 13..18 fill PanelConfig[0..5].
                        for (byte pan = 0; pan < 6; pan++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.PanelConfig[pan] = bufferRicezione[indprt + 5 + pan];
                        }
                        indprt += 6;
                        // CanChannel is read at offset 14 (8 + 6).
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.CanChannel = bufferRicezione[indprt];

                    
                }
                    else
                {
                        return false;

                    }
                    


                }



                return rc;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }






        /// <summary>
        /// Encodes Nodo[Panel].Hornet into a 20-byte record with the layout LeggiHornet decodes,
        /// and writes it to each record index in the range. Channel setup and range rules match the
        /// readers. Unlike the readers, a failed write does not stop the loop: rc is ANDed, the
        /// remaining records are still written, and the result is false if any write failed.
        /// </summary>
        public bool ScriviHornet(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel,
                                byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele,
                                    bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 28);
                bool rc = true;

                bool Eccezionale = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;

                // The buffer is allocated once, and bytes 4, 5, 7 and 19 are never written, so
                // they stay zero in every record.
                byte[] bufferTrasmissione = new byte[20];

                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                byte num = 0;

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = (byte)_SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }



                if (HowManyPanel == 255) num = 20;
                else num = (byte)(FromPanel + HowManyPanel);

                uint Offset_Ram = 0;

                int indBuf = 0;
                for (int indpan = FromPanel; indpan < num; indpan++)
                {
                    byte[] Ad = new byte[4];
                    // The serial number goes to bytes 0..3 in the byte order AddressUiToByte
                    // produces. These indexes are absolute because they come before indBuf is
                    // reset.
                    AnchiseFunction.AddressUiToByte(ref Ad, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.SerialNumber);
                    for (byte byt = 0; byt < Ad.Length; byt++)
                        bufferTrasmissione[byt] = Ad[byt];


                    // indBuf is reset on each pass, so every record uses the same layout.
                    indBuf = 0;
                    // Enrolled goes to byte 6, and the bit rate follows at bytes 8..11 through the
                    // same helper.
                    bufferTrasmissione[indBuf + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.BoardCfg_Flags.Enrolled;
                    indBuf += 8;

                    AnchiseFunction.AddressUiToByte(ref Ad, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BitRate);
                    for (byte byt = 0; byt < Ad.Length; byt++)
                        bufferTrasmissione[byt + indBuf] = Ad[byt];
                    // The Hornet address goes to byte 12 and PanelConfig to bytes 13..18.
                    bufferTrasmissione[indBuf + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                    for (byte pan = 0; pan < 6; pan++)
                    {
                        bufferTrasmissione[indBuf + 5 + pan] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.PanelConfig[pan];
                    }
                    indBuf += 6;
                    // CanChannel is stored at byte 14, the offset LeggiHornet reads it from.
                    bufferTrasmissione[indBuf] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.CanChannel;

                    Offset_Ram = (uint)(MappaRam.HornetModulePrg + indpan * 20);
                    // A short or failed write clears rc, but the loop continues.
                    rc &= ScriviPacketStruct(bufferTrasmissione,
                        Offset_Ram, 20) > 0;


                }



                return rc;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Reads the 736-byte network programme block at MappaRam.NetWorkPrg in one transfer and
        /// decodes it into NetworkPrg[Panel] of the given cluster. The block holds 20 cluster
        /// entries of 36 bytes, then the node's own netmask, gateway, IP, port, cluster number and
        /// gateway flag. These are the fields riordinaStruct and AggiornaLabelCluster read.
        /// </summary>
        public bool LeggiNetwork(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel,
                                byte Cluster, byte Panel, bool CambiaClusterCanele,
                                bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 50);
                bool rc = true;

                bool Eccezionale = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;

                byte[] LocalBuffer = new byte[736];

                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                int num = 0;


                if (DaHornetGateway)
                {
                    _myCanale.Panel =(byte) _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }


                if (HowManyPanel == 255) num = 736;
                else num = (byte)(FromPanel + HowManyPanel);


                UInt32 Offset_Ram = 0;

                int rx = 0;
                int indprt = 0;
                int indpan = 0;
                // The channel cluster and panel are both set before the single read below.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                Offset_Ram = MappaRam.NetWorkPrg;
                // The block is read once, before the loop. A failed read (rx ≤ 0) makes the first
                // pass return false.
                rx = LeggiPacketStruct(ref LocalBuffer,
                    Offset_Ram, (UInt16)LocalBuffer.Length);

                for (int indclus = FromPanel; indclus < num; indclus++)
                {
                    if (rx > 0)
                    {
                        indpan = 0;
                        // Each entry has a label of 20 bytes at +0, IP at +20..+23, port at
                        // +24..+25, Panels[0..4] at +26..+30, RepeaterOf.Cluster at +31 and
                        // RepeaterOf.Panels at +32. The next entry starts at +36 (20 + 11 + 5), so
                        // the 20 entries fill bytes 0..719.
                        for (int indmscl = 0; indmscl < 20;indmscl++ )
                        {

                            LeggiStringa(ref _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[indmscl].Label,
                                LocalBuffer, indpan);

                            indpan += 20;

                            // The IP is little-endian, least significant byte first: bytes 01 02
                            // 03 04 give 0x04030201. A top byte of 0x80 or more gives a negative
                            // int.
                            _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[indmscl].IP =
                                (int)(Convert.ToByte(LocalBuffer[indpan + 3]) << 24 |
                                       Convert.ToByte(LocalBuffer[indpan + 2]) << 16 |
                                       Convert.ToByte(LocalBuffer[indpan + 1]) << 8 |
                                       Convert.ToByte(LocalBuffer[indpan]));

                            // The port is little-endian too: bytes 0x90 0x1F give 0x1F90 = 8080.
                            _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[indmscl].Port
                               = (UInt16)(LocalBuffer[indpan + 4] + LocalBuffer[indpan + 5] * 256);
                            for (int indpan1 = 0; indpan1 < 5; indpan1++)
                            {
                                _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[indmscl].Panels[indpan1]
                              = LocalBuffer[indpan + 6 + indpan1];

                            }


                            indpan += 11;

                            _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[indmscl].RepeaterOf.Cluster
                                = LocalBuffer[indpan];
                            _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[indmscl].RepeaterOf.Panels
                                = LocalBuffer[indpan+1];

                            indpan += 5;
                        }
                        // After the 20 entries indpan is 720. The netmask is at 720..723, the
                        // gateway at 724..727 and the node's IP at 728..731, all in the same byte
                        // order as the entry IPs.
                        _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyNetMask =
                                 (int)(Convert.ToByte(LocalBuffer[indpan + 3]) << 24 |
                                        Convert.ToByte(LocalBuffer[indpan + 2]) << 16 |
                                        Convert.ToByte(LocalBuffer[indpan + 1]) << 8 |
                                        Convert.ToByte(LocalBuffer[indpan]));
                        indpan += 4;

                        _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyGateway=
                                (int)(Convert.ToByte(LocalBuffer[indpan + 3]) << 24 |
                                        Convert.ToByte(LocalBuffer[indpan + 2]) << 16 |
                                        Convert.ToByte(LocalBuffer[indpan + 1]) << 8 |
                                        Convert.ToByte(LocalBuffer[indpan]));
                        indpan += 4;


                        _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyIP =
                                (int)(Convert.ToByte(LocalBuffer[indpan + 3]) << 24 |
                                        Convert.ToByte(LocalBuffer[indpan + 2]) << 16 |
                                        Convert.ToByte(LocalBuffer[indpan + 1]) << 8 |
                                        Convert.ToByte(LocalBuffer[indpan]));
                        indpan += 4;

                        // The port is at 732..733 and MyCluster at byte 734; riordinaStruct takes
                        // MyCluster as 1-based, with 0 meaning none. HornetGateway at byte 735 is
                        // the flag riordinaStruct compares with 1. The layout ends at byte 735,
                        // matching the 736-byte buffer.
                        _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyPort = 
                           (UInt16)(LocalBuffer[indpan] + LocalBuffer[indpan + 1] * 256);
                        _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyCluster = LocalBuffer[indpan + 2];
                        _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].HornetGateway = LocalBuffer[indpan + 3];



                    }
                    else
                    {
                        return false;

                    }



                }



                return rc;
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user and the read counts as failed.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        
    }
}
