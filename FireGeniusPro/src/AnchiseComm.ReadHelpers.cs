using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FireGeniusPro
{
    // Members the other AnchiseComm/DrasaliaComm pieces call and no piece defined.
    public partial class AnchiseComm
    {
        /// <summary>
        /// Shows on lblRW what is being read (Rw 0) or written (Rw 1): string 155 / 154 and the
        /// name of the area, string 100 + indice, of group 100 (as Database.AssegnaLabel).
        /// </summary>
        public void AssegnaLabel(uint Rw, int indice)
        {
            try
            {
                if (Rw == 0)
                    lblRW.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 155, true);
                else if (Rw == 1)
                    lblRW.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 154, true);
                lblRW.Text += " " + StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 100 + indice, true);
                lblRW.Visible = true;
            }
            catch (Exception)
            {
                /* no label: nothing to show */
            }
        }

        /// <summary>
        /// After a read: rebuilds MyGrupList of the node, group by group, from the devices and the
        /// group-list chains (the inputs and outputs each group reaches).
        /// </summary>
        public void AggiornaMyGruopList(ref Tag_RAM_Globale _SP_RAM, byte Cluster, byte Panel)
        {
            int[] A = new int[] { Cluster, Panel };
            for (int g = 0; g < _SP_RAM.LanCluster[Cluster].Nodo[Panel].MyGrupList.Length; g++)
            {
                _SP_RAM.LanCluster[Cluster].Nodo[Panel].MyGrupList[g].GroupId = Convert.ToUInt16(g);
                AnchiseFunction.CaricaIngressiInMyGrupList(ref _SP_RAM, A, g);
                AnchiseFunction.CaricaUsciteInMyGrupList(ref _SP_RAM, A, g);
            }
        }

        /// <summary>
        /// Reads one loop module's record (29124 bytes at LoopModulePrg + module * 29124), the
        /// inverse of ScriviModuloLoop: board serial, enrolment, CAN channel, then per loop the
        /// 241 devices, label, type, flags and the Inim/Apollo/Argus physical parameters.
        /// </summary>
        public bool LeggiModuloLoop(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 19);
                if (DaHornetGateway) _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address; else _myCanale.Panel = 0;
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                byte[] b = new byte[29124];
                uint address = (uint)(MappaRam.LoopModulePrg + FromPanel * 29124);
                int L;
                if (LongBuffer.Length == 1)
                    L = LeggiPacketStruct(ref b, address, 29124);
                else
                {
                    Array.Copy(LongBuffer, address - MappaRam.LoopModulePrg, b, 0, b.Length);
                    L = 1;
                }
                if (L <= 0) return false;

                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[FromPanel].BoardCfg.SerialNumber = (uint)((b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3]);
                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[FromPanel].BoardCfg.BoardCfg_Flags.Enrolled = b[6];
                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[FromPanel].CanChannel = b[8];
                for (byte e = 0; e < 2; e++)
                {
                    int count = 10 + e * 14556;
                    leggiCOMMONLINE(ref _SP_RAM, b, ref count, 0, 0, 241, FromPanel, e, Cluster, Panel);
                    T_LoopPrg lp = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[FromPanel].LoopPrg[e];
                    LeggiStringa(ref lp.Label, b, count);
                    count += cMaxPatLenght;
                    lp.Type = b[count];
                    count++;
                    lp.LoopFlags.EvalDirty = (byte)(b[count] >> 0 & 1);
                    lp.LoopFlags.SkipNotEnrolled = (byte)(b[count] >> 1 & 1);
                    lp.LoopFlags.DoppioDriving = (byte)(b[count] >> 2 & 1);
                    lp.LoopFlags.ReCheckLoop = (byte)(b[count] >> 3 & 1);
                    lp.LoopFlags.Wires = (byte)(b[count] >> 4 & 1);
                    lp.LoopFlags.Enrolled = (byte)(b[count] >> 5 & 1);
                    lp.MaxNumLedOn = b[count + 1];
                    lp.MaxNumRemoteOn = b[count + 2];
                    count += 3;
                    lp.InimPhy.TH1 = W(b, count); lp.InimPhy.TH0 = W(b, count + 2); lp.InimPhy.TL1 = W(b, count + 4);
                    lp.InimPhy.TL0 = W(b, count + 6); lp.InimPhy.THI = W(b, count + 8); lp.InimPhy.TD = W(b, count + 10);
                    lp.InimPhy.TP = W(b, count + 12); lp.InimPhy.TA = W(b, count + 14); lp.InimPhy.TR = W(b, count + 16);
                    lp.InimPhy.Vp = W(b, count + 18);
                    lp.InimPhy.VHighQuiet = b[count + 20]; lp.InimPhy.VHighAlarm = b[count + 21]; lp.InimPhy.VLow = b[count + 22];
                    count += 24;
                    lp.ApolloPhy.TI = W(b, count); lp.ApolloPhy.TP = W(b, count + 2); lp.ApolloPhy.TN = W(b, count + 4);
                    lp.ApolloPhy.T1 = W(b, count + 6); lp.ApolloPhy.T0 = W(b, count + 8); lp.ApolloPhy.TW = W(b, count + 10);
                    lp.ApolloPhy.TR = W(b, count + 12); lp.ApolloPhy.TEX = W(b, count + 14); lp.ApolloPhy.Vp = W(b, count + 16);
                    lp.ApolloPhy.V2p = W(b, count + 18);
                    lp.ApolloPhy.VHigh = b[count + 20]; lp.ApolloPhy.VLow = b[count + 21];
                    count += 22;
                    lp.ArgusPhy.TH1 = W(b, count); lp.ArgusPhy.TH0 = W(b, count + 2); lp.ArgusPhy.TL1 = W(b, count + 4);
                    lp.ArgusPhy.TL0 = W(b, count + 6); lp.ArgusPhy.THI = W(b, count + 8); lp.ArgusPhy.TD = W(b, count + 10);
                    lp.ArgusPhy.TM = W(b, count + 12); lp.ArgusPhy.TS = W(b, count + 14); lp.ArgusPhy.TRES = W(b, count + 16);
                    lp.ArgusPhy.TRESH = W(b, count + 18); lp.ArgusPhy.Vp = W(b, count + 20);
                    lp.ArgusPhy.VHighQuiet = b[count + 22]; lp.ArgusPhy.VHighAlarm = b[count + 23]; lp.ArgusPhy.VLow = b[count + 24];
                    lp.Device = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[FromPanel].LoopPrg[e].Device;
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[FromPanel].LoopPrg[e] = lp;
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        static ushort W(byte[] b, int i) { return (ushort)(b[i] + b[i + 1] * 256); }

        /// <summary>
        /// LeggiImpianto: puts the cluster just read (its network block, read into node 0 of src)
        /// into dst and returns the slot: the same index, or the first free one when that is
        /// taken. Every node of the cluster shares the cluster's network block.
        /// </summary>
        public byte PopolaNetwork(Tag_RAM_Globale src, byte cluster, int indexCanaleNodo, ref Tag_RAM_Globale dst)
        {
            byte key = cluster;
            if (dst.LanCluster[key].IsPresente)
                for (byte c = 0; c < 20; c++)
                    if (!dst.LanCluster[c].IsPresente) { key = c; break; }
            dst.LanCluster[key].IsPresente = true;
            dst.LanCluster[key].indexCanaleNodo = Convert.ToByte(indexCanaleNodo);
            for (int n = 0; n < dst.LanCluster[key].NetworkPrg.Length; n++)
                dst.LanCluster[key].NetworkPrg[n] = src.LanCluster[cluster].NetworkPrg[0];
            return key;
        }

        /// <summary>
        /// LeggiImpianto: reads the structure of every node found in the cluster: the node's
        /// memory is allocated (keeping its Hornet data and channel), then its firmware signature
        /// and its CAN module status are read over its channel. False when one read fails.
        /// </summary>
        public bool LeggiStruttura(int cluster, ref Tag_RAM_Globale _SP_RAM)
        {
            bool ok = true;
            byte cl = Convert.ToByte(cluster);
            for (byte n = 0; n < 48; n++)
            {
                if (!_SP_RAM.LanCluster[cluster].Nodo[n].IsPresente) continue;
                T_Nodo nodo = _SP_RAM.LanCluster[cluster].Nodo[n];
                AnchiseGeneral.inizailizzaNodo(ref _SP_RAM.LanCluster[cluster].Nodo[n], _DatiGlobali);
                _SP_RAM.LanCluster[cluster].Nodo[n].IsPresente = true;
                _SP_RAM.LanCluster[cluster].Nodo[n].Hornet = nodo.Hornet;
                bool viaGateway = _SP_RAM.LanCluster[cluster].CanaleNodo[n].hornetGateway;
                AssegnaCanale(cluster, viaGateway ? _SP_RAM.LanCluster[cluster].indexCanaleNodo : n, _SP_RAM);
                channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                ok &= LeggiFirmaRom(ref _SP_RAM, 0, 255, cl, n, false, viaGateway, 0, 0);
                ok &= LeggiCanStatus(ref _SP_RAM, 0, 255, cl, n, false, viaGateway, 0);
            }
            return ok;
        }

        /// <summary>
        /// LeggiImpianto, step 3: the clusters the scanned network maps list with an IP address
        /// (reached through a TCP gateway), other than the cluster's own entry.
        /// </summary>
        public void ListaGatewayPunto3(Tag_RAM_Globale _SP_RAM, ref List<T_ClusterPrg> lista)
        {
            for (int c = 0; c < 20; c++)
            {
                if (!_SP_RAM.LanCluster[c].IsPresente) continue;
                for (int n = 0; n < 48; n++)
                {
                    if (!_SP_RAM.LanCluster[c].Nodo[n].IsPresente || _SP_RAM.LanCluster[c].NetworkPrg[n].ClusterPrg == null) continue;
                    for (int k = 0; k < _SP_RAM.LanCluster[c].NetworkPrg[n].ClusterPrg.Length; k++)
                    {
                        if (k == _SP_RAM.LanCluster[c].NetworkPrg[n].MyCluster - 1) continue;
                        T_ClusterPrg pc = _SP_RAM.LanCluster[c].NetworkPrg[n].ClusterPrg[k];
                        if (pc.IP != 0 && pc.Port != 0) lista.Add(pc);
                    }
                }
            }
        }

        /// <summary>
        /// LeggiImpianto: drops from the list the clusters the model already holds (a present
        /// node with that IP as its own, or a present cluster whose channel has that IP).
        /// </summary>
        public void leggiNuoviCluster(ref Tag_RAM_Globale _SP_RAM, ref List<T_ClusterPrg> lista)
        {
            for (int c = 0; c < 20; c++)
            {
                if (!_SP_RAM.LanCluster[c].IsPresente) continue;
                for (int n = 0; n < 48; n++)
                {
                    if (!_SP_RAM.LanCluster[c].Nodo[n].IsPresente) continue;
                    int mioIP = _SP_RAM.LanCluster[c].NetworkPrg[n].MyIP;
                    string ipCanale = _SP_RAM.LanCluster[c].CanaleNodo[n] == null ? null : _SP_RAM.LanCluster[c].CanaleNodo[n].IPAddress;
                    lista.RemoveAll(pc =>
                    {
                        string ip = "";
                        AnchiseFunction.IntToIp(pc.IP, ref ip);
                        return pc.IP == mioIP || ip == ipCanale;
                    });
                }
            }
        }
    }
}
