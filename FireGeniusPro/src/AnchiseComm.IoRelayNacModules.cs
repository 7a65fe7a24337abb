/*
 * Moves module configuration blocks between the in-memory panel image (_SP_RAM) and a panel's
 * memory for periodic timers, 16-line I/O modules, relay modules, sounder (NAC) modules, and a
 * read-only CAN module status table. Each block is a run of fixed-size records at a base address
 * from MappaRam: periodic timers use 8 bytes, I/O modules 796, relay modules 220, NAC modules 260,
 * and CAN status entries 16. Every method first sets _myCanale.Panel, and _myCanale.Cluster when
 * asked, before any transfer, and those values stay on the instance after the call. Except for the
 * CAN status read, the read methods fetch bytes with LeggiPacketStruct when LongBuffer has length
 * 1; otherwise they copy them from LongBuffer, which they index as an image that starts at
 * MappaRam.LoopModulePrg. Write methods pack the same layout and send it with ScriviPacketStruct.
 * Each method returns false on a failed transfer or a caught exception, and records it has already
 * decoded stay in _SP_RAM.
 */
namespace FireGeniusPro
{
    using System;
    using System.Windows.Forms;
    using System.Net.Sockets;
    using System.Threading;

    public partial class AnchiseComm
    {
        #region funzioni

		 #region AenchisenititorPeriodicTimer
        /// <summary>
        /// Reads the whole 40-byte periodic timer block (five 8-byte records) and decodes records
        /// FromPanel up to L - 1 into PeriodicAction of the given node. HowManyPanel 255 means all
        /// five records. HornetGateway is not read in this method.
        /// </summary>
        public bool LeggiPeriodicTimer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM,
                                                byte FromPanel,byte HowManyPanel, 
                                                byte Cluster, byte Panel,
                                                bool CambiaClusterCanele,
                                                bool DaHornetGateway,byte HornetGateway   )
        {

            try
            {

                // First argument 0 is what every read in this file passes and 1 what every write
                // passes, and the second number differs per block type.
                AssegnaLabel(0, 45);

                bool Esito = true;
                // A count of 0 is treated as 1, so the default call always covers at least one
                // record.
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // Holds all five records: bytes 0-1 Delay, 2-3 Period, 4-5 ActionIdx, byte 6
                // flags, byte 7 unused.
                byte[] rxBuf = new byte[40];

                byte L = 0;

                // Through a gateway, the channel targets the node's Hornet address and the
                // requested range is kept.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                } else
                {
                    // Without a gateway, the panel address is 0 and the range is rebased to start
                    // at record 0, so only HowManyPanel still matters.
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }
                // tutti
                if (HowManyPanel == 255)
                {
                    // 255 selects all five records no matter what FromPanel is.
                    L = 5;
                }
                else
                {
                    // The sum is truncated to a byte. FromPanel 2 with HowManyPanel 2 gives L = 4,
                    // so records 2 and 3 are decoded. 200 + 100 gives 44, which is below 200, so
                    // the loop does not run.
                    L = (byte)(FromPanel + HowManyPanel);
                }
                // The cluster on the shared channel changes only when the caller asks for it, and
                // otherwise keeps its previous value.
                if (CambiaClusterCanele)  _myCanale.Cluster = Cluster;
                UInt32 indirizzo = 0;
                int n= 0;

                // The whole block is fetched from its start in both paths, whatever FromPanel is.
                indirizzo = MappaRam.PeriodicActionPrg;

                // A one-element LongBuffer means no prefetched image is held, so the block is read
                // from the panel.
                if (LongBuffer.Length == 1)
                {
                    n = LeggiPacketStruct(ref rxBuf, indirizzo, 40);
                }
                else
                {

                    // The prefetched image starts at LoopModulePrg, so the block's place in it is
                    // its distance from that base.
                    UInt32 offset = MappaRam.PeriodicActionPrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, offset, rxBuf, 0, rxBuf.Length);
                    // n = 1 marks the copy as a successful read, so the decode below runs.
                    n = 1;
                }
                    
                // trattamento risposta
                int ipos = FromPanel * 8;
                // ipos starts at FromPanel * 8, so record j is decoded from offset j * 8 of the
                // block.
                for (int j = FromPanel; j < L; j++)
                {
                    // n is set once before the loop, so either every record decodes or the first
                    // pass returns false.
                    Esito &= (n > 0) ? true : false;
                    if (Esito)
                    {
                        // Values are little-endian: bytes 0x10 0x27 give 0x10 + 0x27 * 256 =
                        // 10000.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Delay = (UInt16)(rxBuf[ipos] + (rxBuf[ipos + 1] * 256));
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Period = (UInt16)(rxBuf[ipos + 2] + (rxBuf[ipos + 3] * 256));
                        // The two bytes are combined and then cast to Byte, so only the low byte
                        // reaches ActionIdx.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].ActionIdx = (Byte)(rxBuf[ipos + 4] + (rxBuf[ipos + 5] * 256));
                        Byte Bit = 0;
                        // Enabled ends as 1 when bit 0 of the flags byte is set and 0 otherwise,
                        // while Now below ends as 2 or 0 because it keeps bit 1 in place.
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos + 6], 0)) Bit = AnchiseFunction.SetBit(Bit, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Flag.Enabled = Bit;
                        Bit = 0;
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos + 6], 1)) Bit = AnchiseFunction.SetBit(Bit, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Flag.Now = Bit;

                        // Each record takes 8 bytes, byte 7 included.
                        ipos += 8;
                    }
                    else
                    {
                      // Reached only when the packet read failed, and nothing from this call is
                      // stored in that case.
                      return false;
                    }
                }
                // Esito can only be true here, since every failure has already returned.
                return Esito;
            }
            catch (Exception ex)
            {
                // Any exception, such as an index past the end of PeriodicAction when L is above
                // its length, is shown to the user and reported as false.
                MessageBox.Show(ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Builds the five-record periodic timer block from _SP_RAM and writes all 40 bytes in one
        /// packet. Slots from L on stay zero in txBuf and are written as zero.
        /// </summary>
        public bool ScriviPeriodicTimer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, 
                                                        byte Cluster, byte Panel,
                                                        bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                // Marks this as a write of block 45, the periodic timer block.
                AssegnaLabel(1, 45);
                bool Esito = true;

                // The same 0-means-1 rule as on the read side.
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;
                // A fresh zeroed buffer on each call, so every flag bit not set below goes out as
                // 0.
                byte[] txBuf = new byte[40];

                byte L = 0;
                // Gateway selection and the rebase to record 0 for direct access match
                // LeggiPeriodicTimer.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                } else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    L = 5;
                }
                else
                {
                    // The loop below starts at j = 0 no matter what FromPanel is, so records 0 to
                    // L - 1 are packed. FromPanel 2 with HowManyPanel 2 writes records 0 to 3.
                    L = (byte)(FromPanel + HowManyPanel);
                }
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                UInt32 indirizzo = 0;
                int n = 0;

                // e tracks the byte offset in txBuf and j the record index. Both advance together,
                // so record j lands at offset j * 8.
                for (int e = 0, j = 0; j < L; j++)
                {

                    // Delay is split little-endian, so 10000 gives 0x10 then 0x27, the order the
                    // read side expects.
                    txBuf[e] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Delay % 256);
                    txBuf[e + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Delay / 256);

                    txBuf[e + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Period % 256);
                    txBuf[e + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Period / 256);

                    // ActionIdx gives 0 for its high byte as long as its value is below 256.
                    txBuf[e + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].ActionIdx % 256);
                    txBuf[e + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].ActionIdx / 256);

                    // Enabled is tested on bit 0 and Now on bit 1. These are the positions
                    // LeggiPeriodicTimer stores them at, so a read followed by a write keeps both
                    // flags.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Flag.Enabled, 0)) txBuf[e + 6] = AnchiseFunction.SetBit(txBuf[e + 6], 0, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PeriodicAction[j].Flag.Now, 1)) txBuf[e + 6] = AnchiseFunction.SetBit(txBuf[e + 6], 1, true);
                    // Keeps record j at offset j * 8, with bytes 6 and 7 of every record in place.
                    e += 8;
                }
                indirizzo = MappaRam.PeriodicActionPrg;
                // The 40 bytes go out as one packet to the block's base address, whatever L is.
                n = ScriviPacketStruct(txBuf, indirizzo,40);
                // A single packet, so the result is only whether that one write reported a
                // positive count.
                Esito &= (n > 0) ? true : false;

                return Esito;

            }
            catch (Exception ex)
            {
                // Exceptions, for example from indexing past PeriodicAction, end as a message and
                // false.
                MessageBox.Show(ex.Message);
                return false;
            }


        }

        #endregion

        #region AenchisenitorIOModule
        /// <summary>
        /// Reads 796-byte I/O module records one packet per module and decodes serial number,
        /// enrolment flag, CAN channel, 16 line programs and 4 patterns into IOModule16[j]. Unlike
        /// the periodic timer read, FromPanel is kept even without a gateway.
        /// </summary>
        public bool Leggi16IO(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, 
                                                byte Cluster, byte Panel,
                                                bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 35);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // Layout: bytes 0-3 serial, byte 6 flags, byte 8 CAN channel, 10-777 sixteen
                // 48-byte lines, 778-793 four 4-byte patterns. Bytes 794-795 are not decoded.
                byte[] rxBuf = new byte[796];

                byte L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                } else
                {
                    _myCanale.Panel = 0;
                }
                // 255 selects modules 0 to 3, starting from FromPanel.
                if (HowManyPanel == 255)
                {
                    L = (byte)4;
                }
                else
                {
                    L = (byte)(FromPanel + HowManyPanel);
                }
                UInt32 indirizzo = 0;
                int n = 0;
                int ipos = 0;
                // The cluster is changed only on request, and before the first module is fetched.
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                for (int j = FromPanel; j < L; j++)
                {
                    // Each module sits 796 bytes after the previous one, so module 2 is at
                    // IOModulePrg + 1592.
                    indirizzo = (UInt32)(MappaRam.IOModulePrg + (j * 796));
                    // Chosen again for every module, so either all modules come from the panel or
                    // all come from the prefetched image.
                    if (LongBuffer.Length == 1)
                    {
                        n = LeggiPacketStruct(ref rxBuf, indirizzo, 796);
                    }
                    else
                    {
                        // Module j is found j * 796 bytes past the block's place in the
                        // LoopModulePrg-based image.
                        UInt32 offset = MappaRam.IOModulePrg - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, offset + j * 796, rxBuf, 0, rxBuf.Length);
                        n = 1;
                    }
                    // trattamento risposta
                    if (n > 0)
                    {
                        ipos = 0;
                        // The serial is big-endian: bytes 01 02 03 04 give ((1 * 256 + 2) * 256 +
                        // 3) * 256 + 4 = 0x01020304 = 16909060.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].BoardCfg.SerialNumber = Convert.ToUInt32((((Convert.ToUInt32(rxBuf[ipos]) * 256 + rxBuf[ipos + 1]) * 256) + rxBuf[ipos + 2]) * 256 + rxBuf[ipos + 3]);
                        // Enrolled is set to 1 when bit 0 is on, and cleared to 0 when bit 0 is
                        // off.
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos + 6], 0)) _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].BoardCfg.BoardCfg_Flags.Enrolled = 1;
                        else _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                        // Skips bytes 4, 5 and 7, which this method does not decode.
                        ipos += 8;


                        // Only byte 8 is used, and byte 9 is skipped by the step of 2.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].CanChannel = rxBuf[ipos];
                        ipos += 2;


                        // riempiCommonLine decodes one 48-byte line at ipos, so line i starts at
                        // offset 10 + i * 48.
                        for (int i = 0; i < 16; i++)
                        {
                            riempiCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].LinePrg[i], rxBuf, ipos);
                            ipos += 48;
                        }


                        // Patterns start at offset 778. Each is a little-endian 16-bit pattern and
                        // a length byte, with the fourth byte skipped.
                        for (int i = 0; i < 4; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].Pattern[i].NacPattern = (UInt16)((UInt16)rxBuf[ipos] + (UInt16)rxBuf[ipos + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].Pattern[i].Length = (Byte)(rxBuf[ipos + 2]);
                            ipos += 4;
                        }
                    }
                    else
                    {
                        // A failed packet read stops the loop, and modules decoded before it stay
                        // in _SP_RAM.
                        return false;
                    }
                }
                return Esito;
            }
            catch (Exception ex)
            {
                // Exceptions, such as an index past IOModule16, are shown to the user and reported
                // as false.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes each 16-line I/O module as its own 796-byte packet. Esito keeps a failure from an
        /// earlier module, but the loop carries on. The channel's panel and cluster are set as in
        /// Leggi16IO.
        /// </summary>
        public bool Scrivi16IO(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
                                     bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {

            try
            {
                AssegnaLabel(1, 35);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;
                // One buffer is reused for every module, and each module's fields overwrite the
                // same offsets.
                byte[] txBuf = new byte[796];



                byte L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                } else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                if (HowManyPanel == 255)
                {
                    L = (byte)4;
                }
                else
                {
                    L = (byte)(FromPanel + HowManyPanel);
                }
                UInt32 indirizzo = 0;

                for (int j = FromPanel; j < L; j++)
                {
                    // Every module is packed from offset 0 of the shared buffer.
                    int ipos = 0;
                    // calcola indirizzo gestione
                    byte[] serialBytes = new byte[4];
                    // The four bytes AddressUiToByte produces go to offsets 0-3, which the read
                    // side decodes with byte 0 most significant.
                    AnchiseFunction.AddressUiToByte(ref serialBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].BoardCfg.SerialNumber);
                    for (byte h = 0; h < serialBytes.Length; h++) txBuf[h] = serialBytes[h];
                    // The whole Enrolled value is written to byte 6, while the read side looks
                    // only at its bit 0.
                    txBuf[ipos + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].BoardCfg.BoardCfg_Flags.Enrolled;

                    ipos += 8;
                    // Byte 8 carries the CAN channel, and the step of 2 lines up the first line
                    // program at offset 10.
                    txBuf[ipos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].CanChannel;
                    ipos += 2;


                    for (int i = 0; i < 16; i++)
                    {
                        // ScriviCommonLine packs line i into offset 10 + i * 48, the layout
                        // riempiCommonLine reads.
                        ScriviCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].LinePrg[i], ref txBuf, ipos);
                        ipos += 48;
                    }


                    for (int i = 0; i < 4; i++)
                    {
                        // Pattern words are stored little-endian starting at offset 778, matching
                        // Leggi16IO.
                        txBuf[ipos] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].Pattern[i].NacPattern % 256);
                        txBuf[ipos + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].Pattern[i].NacPattern / 256);
                        txBuf[ipos + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[j].Pattern[i].Length);
                        ipos += 4;
                    }
                    // The same per-module stride of 796 bytes the read uses, so module j's bytes
                    // land where Leggi16IO fetches them.
                    indirizzo = Convert.ToUInt32((UInt32)MappaRam.IOModulePrg + (j * 796));

                    // Each module is a separate packet, and one failure makes the final result
                    // false without stopping later modules.
                    Esito &= (ScriviPacketStruct(txBuf, indirizzo, 796) > 0);

                }
                return Esito;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }
        #endregion     

        #region AenchisenitorReleModule

        /// <summary>
        /// Reads 220-byte relay module records one packet per module into RelayModule[j]. They have
        /// the same header as the I/O modules, then four 48-byte relay line programs and four
        /// patterns.
        /// </summary>
        public bool LeggiRele(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
                                                bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 24);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // Layout: bytes 0-3 serial, byte 6 flags, byte 8 CAN channel, 10-201 four lines,
                // 202-217 four patterns.
                byte[] rxBuf = new byte[220];

                byte L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (HowManyPanel == 255)
                {
                    // 255 means all relay modules in the table.
                    L = (byte)_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule.Length;
                }
                else
                {
                    // The sum is cast to a byte here, as in the other methods.
                    L = (byte)(FromPanel + HowManyPanel);
                }
                UInt32 indirizzo = 0;
                int n = 0;

                int ipos = 0;
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                for (int j = FromPanel; j < L; j++)
                {
                    // Module j sits j * 220 bytes past ReleModulePrg, so module 3 is at +660.
                    indirizzo = (UInt32)(MappaRam.ReleModulePrg + (j * 220));

                    if (LongBuffer.Length == 1)
                    {
                        n = LeggiPacketStruct(ref rxBuf, indirizzo, 220);
                    }
                    else
                    {

                        // The image path locates the relay block by its distance from
                        // LoopModulePrg, like the other reads.
                        UInt32 offset = MappaRam.ReleModulePrg - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, offset + j*220, rxBuf, 0, rxBuf.Length);
                        n = 1;
                    }
                        

                    

                   
                    // trattamento risposta
                    if (n > 0)
                    {
                        ipos = 0;
                        // The same big-endian serial decode as for I/O modules.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].BoardCfg.SerialNumber = Convert.ToUInt32((((Convert.ToUInt32(rxBuf[ipos]) * 256 + rxBuf[ipos + 1]) * 256) + rxBuf[ipos + 2]) * 256 + rxBuf[ipos + 3]);
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos + 6], 0)) _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].BoardCfg.BoardCfg_Flags.Enrolled = 1;
                        else _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                        ipos += 8;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].CanChannel = rxBuf[ipos];
                        ipos += 2;
                        // Four line programs, starting at offsets 10, 58, 106 and 154.
                        for (int i = 0; i < 4; i++)
                        {                           
                            riempiCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].RelePrg[i], rxBuf, ipos);
                            ipos += 48;
                        }

                        // Patterns begin at offset 202. Each is a little-endian word plus a length
                        // byte.
                        for (int i = 0; i < 4; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].Pattern[i].NacPattern = (UInt16)((UInt16)rxBuf[ipos] + (UInt16)rxBuf[ipos + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].Pattern[i].Length = (Byte)(rxBuf[ipos + 2]);
                            ipos += 4;
                        }
                    }
                    else
                    {
                        // Stops at the first failed read, and earlier relay modules remain
                        // decoded.
                        return false;
                    }
                }
                return Esito;
            }
            catch (Exception ex)
            {
                // Exceptions, such as an index past RelayModule when L is too large, end as a
                // message and false.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Writes each relay module as its own 220-byte packet, using the layout LeggiRele reads. A
        /// failed packet makes the result false but later modules are still sent.
        /// </summary>
        public bool ScriviRele(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel,
                                                byte Cluster, byte Panel,
                                                bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 24);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // Reused for every module, so offsets not written for a module keep earlier
                // contents.
                byte[] txBuf = new byte[220];

                byte L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (HowManyPanel == 255)
                {
                    // 255 covers every entry in the RelayModule table, cast to a byte.
                    L = (byte)_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule.Length;
                }
                else
                {
                    L = (byte)(FromPanel + HowManyPanel);
                }
                UInt32 indirizzo = 0;

                int ipos = 0;
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                for (int j = FromPanel; j < L; j++)
                {
                    // Each module is packed from offset 0.
                    ipos = 0;
                    byte[] serialBytes = new byte[4];
                    AnchiseFunction.AddressUiToByte(ref serialBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].BoardCfg.SerialNumber);
                    for (byte h = 0; h < serialBytes.Length; h++) txBuf[h] = serialBytes[h];
                    txBuf[ipos + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].BoardCfg.BoardCfg_Flags.Enrolled;
                    ipos += 8;
                  
                    txBuf[ipos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].CanChannel;
                    ipos += 2;

                    for (int i = 0; i < 4; i++)
                    {
                        // Lines go to offsets 10 + i * 48, the positions LeggiRele decodes.
                        ScriviCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].RelePrg[i], ref txBuf, ipos);
                        ipos += 48;
                    }
      
                    for (int i = 0; i < 4; i++)
                    {
                        txBuf[ipos] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].Pattern[i].NacPattern % 256);
                        txBuf[ipos + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].Pattern[i].NacPattern / 256);
                        txBuf[ipos + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[j].Pattern[i].Length);
                        ipos += 4;
                    }
                    // The same stride of 220 bytes as the read, so module j's record lands where
                    // LeggiRele fetches it.
                    indirizzo = (UInt32)(MappaRam.ReleModulePrg + (j * 220));
                    // Each module is a separate packet, and any failed write makes the final
                    // result false.
                    Esito &= (ScriviPacketStruct(txBuf, indirizzo, 220) > 0);

                }

                return Esito;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        #endregion

        #region AenchisenitorNacModule

        /// <summary>
        /// Reads 260-byte NAC module records into NacsModule[j]. After the common header, each of
        /// the four NAC programs holds a 48-byte line followed by five 16-bit thresholds, and four
        /// patterns follow.
        /// </summary>
        public bool LeggiNac(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
                                             bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 21);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // Layout: bytes 0-3 serial, byte 6 flags, byte 8 CAN channel, 10-241 four 58-byte
                // NAC programs, 242-257 four patterns.
                byte[] rxBuf = new byte[260];

                // L is an int here.
                int L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (HowManyPanel == 255)
                {
                    // 255 means all sounder modules in the table.
                    L = _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule.Length;
                }
                else
                {
                    // The range sum is still cast to a byte before it is stored in the int.
                    L = (byte)(FromPanel + HowManyPanel);
                }
                UInt32 indirizzo = 0;
                int n = 0;
                int ipos = 0;
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                for (int j = FromPanel; j < L; j++)
                {
                    // Module j sits j * 260 bytes past NacModulePrg, so module 1 is at +260.
                    indirizzo = (UInt32)(MappaRam.NacModulePrg + (j * 260));

                    if (LongBuffer.Length == 1)
                    {
                        n = LeggiPacketStruct(ref rxBuf, indirizzo, 260);
                    }
                    else
                    {
                        UInt32 offset = MappaRam.NacModulePrg - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, offset + j * 260, rxBuf, 0, rxBuf.Length);
                        n = 1;
                    }


                    // trattamento risposta
                    if (n > 0)
                    {
                        ipos = 0;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].BoardCfg.SerialNumber = Convert.ToUInt32((((Convert.ToUInt32(rxBuf[ipos]) * 256 + rxBuf[ipos + 1]) * 256) + rxBuf[ipos + 2]) * 256 + rxBuf[ipos + 3]);
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos + 6], 0)) _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].BoardCfg.BoardCfg_Flags.Enrolled = 1;
                        else _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                        ipos += 8;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].CanChannel = rxBuf[ipos];
                        ipos += 2;

                        for (int i = 0; i < 4; i++)
                        {
                            // NAC program i starts at offset 10 + i * 58, and its line part fills
                            // the first 48 bytes.
                            riempiCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].NacPrg[i].CommonLinePrg, rxBuf, ipos);
                            ipos += 48;

                            // The five thresholds are little-endian words at offsets 48, 50, 52,
                            // 54 and 56 within the program. For program 0 they run from buffer
                            // offset 58 to 67.
                            for (int q = 0; q < 5; q++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].NacPrg[i].Threshold[q] = (UInt16)((UInt16)rxBuf[ipos + (q * 2)] + (UInt16)rxBuf[ipos + (q * 2) + 1] * 256);
                            }
                            // Moves past the ten threshold bytes to the next program.
                            ipos += 10;
                        }

                        // Patterns begin at offset 242, after four programs of 58 bytes each.
                        for (int i = 0; i < 4; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].Pattern[i].NacPattern = (UInt16)((UInt16)rxBuf[ipos] + (UInt16)rxBuf[ipos + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].Pattern[i].Length = (Byte)(rxBuf[ipos + 2]);
                            ipos += 4;
                        }
                    }
                    else
                    {
                        // Stops at the first failed read, and modules already decoded stay in
                        // _SP_RAM.
                        return false;
                    }
                }
                return Esito;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Writes each NAC module as its own 260-byte packet in the layout LeggiNac reads. The
        /// Esito check inside the loop means a failed write ends the call at the next module, or
        /// returns false if it was the last.
        /// </summary>
        public bool ScriviNac(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
                                             bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 21);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                byte[] txBuf = new byte[260];



                int L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (HowManyPanel == 255)
                {
                    L = _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule.Length;
                }
                else
                {
                    L = (byte)(FromPanel + HowManyPanel);
                }
                // The cluster is set only on request, before any packet is sent.
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                for (int j = FromPanel; j < L; j++)
                {
                    int ipos = 0;
                    // calcola indirizzo gestione
                    byte[] serialBytes = new byte[4];
                    AnchiseFunction.AddressUiToByte(ref serialBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].BoardCfg.SerialNumber);
                    // The serial bytes go to offsets 0-3, since ipos is 0 at this point.
                    for (byte k = 0; k < serialBytes.Length; k++) txBuf[k] = serialBytes[k];
                    txBuf[ipos + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].BoardCfg.BoardCfg_Flags.Enrolled;
                   
                    ipos += 8;
                    txBuf[ipos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].CanChannel;
                    ipos += 2;
                    // Esito is false here only after a previous module's write failed. With
                    // FromPanel 0 and three modules, a failure on module 0 returns false before
                    // module 1 is packed.
                    if (Esito)
                    {
                       for (int i = 0; i < 4; i++)
                        {
                            ScriviCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].NacPrg[i].CommonLinePrg, ref txBuf, ipos);
                            ipos += 48;

                            for (int q = 0; q < 5; q++)
                            {
                                // Thresholds are split little-endian into the ten bytes after each
                                // 48-byte line, which is where LeggiNac decodes them.
                                txBuf[ipos + (q * 2)] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].NacPrg[i].Threshold[q] % 256);
                                txBuf[ipos + (q * 2) + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].NacPrg[i].Threshold[q] / 256);
                            }
                            ipos += 10;
                        }

                        for (int i = 0; i < 4; i++)
                        {
                            // Patterns go to offset 242 onward, as two little-endian bytes plus a
                            // length byte.
                            txBuf[ipos] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].Pattern[i].NacPattern % 256);
                            txBuf[ipos + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].Pattern[i].NacPattern / 256);
                            txBuf[ipos + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[j].Pattern[i].Length);
                            ipos += 4;
                        }

                        UInt32 indirizzo = 0;

                        // The same stride of 260 bytes as the read, so module j lands where
                        // LeggiNac fetches it.
                        indirizzo = (UInt32)(MappaRam.NacModulePrg + (Convert.ToUInt32(j) * 260));

                        // The result of this module's write decides whether the next pass
                        // continues.
                        Esito &= (ScriviPacketStruct(txBuf, indirizzo, 260) > 0);
                    }
                    else
                    {
                        // Reached on the pass after a failed write, and later modules are not
                        // sent.
                        return false;
                    }
                }
                return Esito;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        #endregion




        #region AenchisenitorCanStatus

        /// <summary>
        /// Reads the CAN module status table in one 624-byte packet and decodes 16-byte entries
        /// into CanStatus.Modules[j]. This method always reads from the panel and never uses
        /// LongBuffer, and it advances the progress bar once per entry.
        /// </summary>
        public bool LeggiCanStatus(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
                                                bool CambiaClusterCanele,
         bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 20);

                bool Esito = true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // 624 bytes hold 39 entries of 16 bytes.
                byte[] rxBuf = new byte[624];

                byte L = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    // Without a gateway the read starts at entry 0.
                    FromPanel = 0;
                }
                if (HowManyPanel == 255)
                {
                    // 255 selects entries FromPanel to 38.
                    L = (byte)(39);
                }
                else
                {
                    L = (byte)(FromPanel + HowManyPanel);
                }
                if (CambiaClusterCanele)    _myCanale.Cluster = Cluster;
                UInt32 indirizzo = 0;
                int n = 0;
                // The read starts FromPanel * 16 bytes past CanStatus, at the 16-byte record of
                // entry FromPanel.
                indirizzo = (UInt32)(MappaRam.CanStatus + FromPanel * 16);
                // The same 624 bytes are requested whatever the range is, starting at entry
                // FromPanel.
                n = LeggiPacketStruct(ref rxBuf, indirizzo, 624);

                // Only this one read sets Esito, so the loop either decodes every selected entry
                // or returns false on its first pass.
                if (n > 0)
                    Esito = true;
                else
                    Esito = false;
                
                // trattamento risposta
                int ipos = 0;
                pb.Value = 0; pb.Maximum = L;   // the block read above rescaled the bar to its bytes
                // ipos starts at 0 while j starts at FromPanel, because the read already began at
                // entry FromPanel. With FromPanel 2 and HowManyPanel 3, entries 2, 3 and 4 come
                // from buffer offsets 0, 16 and 32.
                for (int j = FromPanel; j < L; j++)
                {
                    if (Esito)
                    {
                        
                        // Bytes 0-3 are the serial, big-endian, and bytes 4-7 are one byte each
                        // for address, type, cabinet and position.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].SerialNumber = Convert.ToUInt32((((Convert.ToUInt32(rxBuf[ipos]) * 256 + rxBuf[ipos + 1]) * 256) + rxBuf[ipos + 2]) * 256 + rxBuf[ipos + 3]);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].Address = rxBuf[ipos + 4];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].Tipo = rxBuf[ipos + 5];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].Cabinet = rxBuf[ipos+6];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].Position = rxBuf[ipos+7];

                        Byte Bit = 0;
                        // Byte 8 holds three flags, each kept at its own bit: Presence as 1,
                        // Ignore as 2, Channel as 4, or 0 when the bit is clear.
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos+8], 0)) Bit = AnchiseFunction.SetBit(Bit, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].ModuleFlag.Presence = Bit;
                        Bit = 0;
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos+8], 1)) Bit = AnchiseFunction.SetBit(Bit, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].ModuleFlag.Ignore = Bit;
                        Bit = 0;
                        if (AnchiseFunction.IsBitSet(rxBuf[ipos+8], 2)) Bit = AnchiseFunction.SetBit(Bit, 2, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].ModuleFlag.Channel = Bit;

                        // Bytes 9-11 are single bytes.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].Timeout = rxBuf[ipos + 9];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].InterfaceCode = rxBuf[ipos + 10];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].Future = rxBuf[ipos + 11];
                        // Bytes 12-15 are combined big-endian like the serial, so 00 01 02 03
                        // gives 66051.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[j].FirmwareRelease = Convert.ToUInt32((((Convert.ToUInt32(rxBuf[ipos + 12]) * 256 + rxBuf[ipos + 13]) * 256) + rxBuf[ipos + 14]) * 256 + rxBuf[ipos + 15]);
                        ipos += 16;
                        
                    }
                    else
                    {
                        return false;
                    }
                    // One step per decoded entry, so the bar ends at L - FromPanel against a
                    // maximum of L.
                    pb.Value += 1;
                }

                // Only true here, since a failed read returned false inside the loop.
                return Esito;
            }
            catch (Exception ex)
            {
                // Exceptions, such as an index past CanStatus.Modules, are shown to the user and
                // reported as false.
                MessageBox.Show(ex.Message);
                return false;
            }


        }
        #endregion     

        #endregion

    }
}
