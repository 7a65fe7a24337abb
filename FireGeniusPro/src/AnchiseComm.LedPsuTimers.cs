/*
 * Moves three blocks of panel configuration between panel memory and the in-memory model _SP_RAM:
 * LED modules (676 bytes each), PSU modules (204 bytes each) and the timer table (one 1216-byte
 * block). Each Leggi method gets the bytes in one of two ways. If LongBuffer has a single byte, it
 * fetches them with LeggiPacketStruct. Otherwise it copies them from LongBuffer at an offset taken
 * relative to MappaRam.LoopModulePrg. It then unpacks fixed offsets into _SP_RAM. Each Scrivi
 * method packs the same layout and sends it with ScriviPacketStruct, so the read and write of each
 * block must keep identical offsets. All six set _myCanale.Panel, and _myCanale.Cluster when
 * asked, before any transfer, and turn any exception into a message box and a false result.
 */
using System;
using System.Text;
using System.Windows.Forms;
using FireGeniusPro;

namespace FireGeniusPro
{
public partial class AnchiseComm
    {

        /// <summary>
        /// legge la configurazione dei led delle centrali di allarme
        /// </summary>
        public bool LeggiLed(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills LedModule[k] of the given cluster and panel for each module index k in the
            // requested range, one 676-byte record per module. A failed read returns false at
            // once, and modules already read stay updated in _SP_RAM.
            try
            {
                // The first argument is 0 in each read method here and 1 in each write method; the
                // second differs per block (31 for LED modules).
                AssegnaLabel (0 , 31);

                Boolean rc = true;
                Boolean Strana = (HowManyPanel != 0);
                // A count of zero is treated as one, so the range always holds at least the
                // FromPanel module; 255 is handled below as a request for all modules.
                HowManyPanel = (byte)(HowManyPanel == 0 ? 1 : HowManyPanel);

                Byte[] TmpBuf = new Byte[676];
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int ByNumber;
                int esito=0;

                // Through a gateway the channel's panel address is the node's Hornet address,
                // otherwise 0. It is set before the loop, so it is in place for every transfer
                // below.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // 255 runs from FromPanel up to index 6 (seven LED modules). Any other count gives
                // an exclusive end of FromPanel + HowManyPanel; e.g. FromPanel 2 and HowManyPanel
                // 3 read modules 2, 3 and 4.
                if (HowManyPanel == 255)
                {
                    ByNumber = 7;
                }
                else
                {
                    ByNumber = (Byte)(FromPanel + HowManyPanel);
                }

                UInt32 MebstarAddress = 0;
                int TmpBufPos = 0;
                int i = 0;

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                for (int k = FromPanel; k < ByNumber; k++)
                {
                    TmpBufPos = 0;
                    // Records sit back to back in panel memory; module 3 starts at LedModulePrg +
                    // 2028.
                    MebstarAddress = ((uint)(MappaRam.LedModulePrg + k * 676));
                    // A one-byte LongBuffer means no memory image is held, so the record is
                    // fetched from the panel. Otherwise LongBuffer is an image starting at
                    // LoopModulePrg, and the record is copied from offset LedModulePrg -
                    // LoopModulePrg + k * 676, which counts as a success.
                    if (this.LongBuffer.Length == 1)
                    {
                        esito = this.LeggiPacketStruct(ref TmpBuf, MebstarAddress, 676);
                    }
                    else
                    {
                        uint start = this.MappaRam.LedModulePrg - this.MappaRam.LoopModulePrg;
                        Array.Copy(this.LongBuffer, (start + k * 676), TmpBuf, 0, TmpBuf.Length);
                        esito = 1;
                    }
                    // esito above zero marks a good read. Zero or less ends the method with false,
                    // so later modules in the range are not touched.
                    if (esito > 0)
                    {
                        // Bytes 0..3 form the serial number with the first byte most significant:
                        // 01 02 03 04 gives 0x01020304 (16909060). Bytes 4, 5 and 7 are not read,
                        // and byte 6 is taken whole as the enrolled flag.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].BoardCfg.SerialNumber = Convert.ToUInt32(((Convert.ToUInt32(TmpBuf[TmpBufPos]) * 256 + TmpBuf[TmpBufPos + 1]) * 256 + TmpBuf[TmpBufPos + 2]) * 256) + TmpBuf[TmpBufPos + 3];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].BoardCfg.BoardCfg_Flags.Enrolled = TmpBuf[TmpBufPos + 6];
                        // Byte 8 is the CAN channel and byte 9 the printer flag; the LED entries
                        // start at byte 10.
                        TmpBufPos += 8;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].CanChannel = TmpBuf[TmpBufPos];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].HasPrinter = TmpBuf[TmpBufPos + 1];
                        TmpBufPos += 2;

                        // Each of the 50 LED entries is five little-endian words (10 bytes), so
                        // together they span bytes 10..509; e.g. bytes 34 12 give 0x1234.
                        for (i = 0; i < 50; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].BmsPanel = (ushort)(TmpBuf[TmpBufPos] + TmpBuf[TmpBufPos + 1] * 256);//' Pannello della mimica BMS Associata (Word)
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].BmsRegister = (ushort)(TmpBuf[TmpBufPos + 2] + TmpBuf[TmpBufPos + 3] * 256);// 'Registro della mimica BMS Associata (Word)
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].RedMask = (ushort)(TmpBuf[TmpBufPos + 4] + TmpBuf[TmpBufPos + 5] * 256);//' Maschera basata 16 bits da applicare al registro del BMS Associato per illuminare il led Rosso (Word)
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].GreenMask = (ushort)(TmpBuf[TmpBufPos + 6] + TmpBuf[TmpBufPos + 7] * 256);//' Maschera basata 16 bits da applicare al registro del BMS Associato per illuminare il led Verde (Word)
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].YellowMask = (ushort)(TmpBuf[TmpBufPos + 8] + TmpBuf[TmpBufPos + 9] * 256);//' Maschera basata 16 bits da applicare al registro del BMS Associato per illuminare il led Giallo (Word)
                            TmpBufPos += 2 * 5;
                        }

                        // The printer filter follows: 125 zone bytes (510..634), 32 event bytes
                        // (635..666), 3 cluster bytes (667..669) and 6 panel bytes (670..675).
                        // This ends exactly at the last byte of the 676-byte record.
                        for (i = 0; i < 125; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskZone[i] = TmpBuf[TmpBufPos];
                            TmpBufPos++;
                        }
                        for (i = 0; i < 32; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskEvent[i] = TmpBuf[TmpBufPos];
                            TmpBufPos++;
                        }
                        for (i = 0; i < 3; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskCluster[i] = TmpBuf[TmpBufPos];
                            TmpBufPos++;
                        }
                        for (i = 0; i < 6; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskPanel[i] = TmpBuf[TmpBufPos];
                            TmpBufPos++;
                        }

                    }
                    else
                    {
                        return false;
                    }
                }


                // Reached only when every module in the range was read.
                return rc;
            }
            catch (Exception localException1)
            {
                // Any exception is shown to the user and turned into false, including an index
                // past the end of TmpBuf, LongBuffer or a _SP_RAM array.
                MessageBox.Show(localException1.Message);
                return false;
            }
        }

        /// <summary>
        /// serve per scrivere i dati dei led delle centrali di allarme
        /// </summary>
        public bool ScriviLed(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Packs LedModule[k] into the same 676-byte layout LeggiLed reads and writes each
            // record with its own ScriviPacketStruct call. Unlike the read, a failed write does
            // not stop the loop: rc is cleared and the remaining modules are still sent.
            try
            {
                AssegnaLabel(1, 31);
                Boolean rc = true;
                Boolean Strana = (HowManyPanel != 0);
                // Same range rules as LeggiLed: zero counts as one, and 255 runs from FromPanel up
                // to index 6.
                HowManyPanel = (byte)(HowManyPanel == 0 ? 1 : HowManyPanel);

                // Temp is allocated once and reused for every module. Each pass overwrites every
                // byte except 4, 5 and 7, which are never written and so stay zero.
                Byte[] Temp = new Byte[676];
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int ByNumber;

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
                    ByNumber = 7;
                }
                else
                {
                    ByNumber = (Byte)(FromPanel + HowManyPanel);
                }

                int TmpBufPos =  0;

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                for (int k = FromPanel; k < ByNumber; k++)
                {
                    TmpBufPos = 0;
                    Byte[] SerPan = new Byte[4];
                    // The serial number goes to bytes 0..3 in whatever order AddressUiToByte
                    // produces. LeggiLed reads those bytes with the first one most significant, so
                    // the two must agree for a value to round-trip.
                    AnchiseFunction.AddressUiToByte(ref  SerPan, _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].BoardCfg.SerialNumber);
                    for (byte q = 0; q < SerPan.Length; q++)
                        Temp[q] = SerPan[q];
                    // The enrolled flag is written as a whole byte at offset 6, the same byte
                    // LeggiLed reads back.
                    Temp[TmpBufPos + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].BoardCfg.BoardCfg_Flags.Enrolled;
                    TmpBufPos += 8;
                    Temp[TmpBufPos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].CanChannel;
                    Temp[TmpBufPos + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].HasPrinter;
                    TmpBufPos += 2;
                    // Each word is split low byte first: % 256 gives the low byte and / 256 the
                    // high byte. For example 0x1234 becomes 34 then 12, matching the read side's
                    // b0 + b1 * 256.
                    for (int i = 0; i < 50; i++)
                    {
                        Temp[TmpBufPos] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].BmsPanel % 256);
                        Temp[TmpBufPos + 1] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].BmsPanel / 256);
                        Temp[TmpBufPos + 2] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].BmsRegister % 256);
                        Temp[TmpBufPos + 3] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].BmsRegister / 256);
                        Temp[TmpBufPos + 4] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].RedMask % 256);
                        Temp[TmpBufPos + 5] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].RedMask / 256);
                        Temp[TmpBufPos + 6] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].GreenMask % 256);
                        Temp[TmpBufPos + 7] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].GreenMask / 256);
                        Temp[TmpBufPos + 8] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].YellowMask % 256);
                        Temp[TmpBufPos + 9] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].LedPrg[i].YellowMask / 256);
                        TmpBufPos += 2 * 5;
                    }
                    // The printer filter arrays are copied in the same order and sizes as LeggiLed
                    // reads them, filling bytes 510..675.
                    for (int i = 0; i < 125; i++)
                    {
                        Temp[TmpBufPos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskZone[i];
                        TmpBufPos++;
                    }
                    for (int i = 0; i < 32; i++)
                    {
                        Temp[TmpBufPos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskEvent[i];
                        TmpBufPos++;
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        Temp[TmpBufPos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskCluster[i];
                        TmpBufPos++;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        Temp[TmpBufPos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[k].PrinterFilter.MskPanel[i];
                        TmpBufPos++;
                    }

                    UInt32 MebstarAddress = 0;
                    // Convert.ToUInt32(k) keeps the address arithmetic unsigned; module 1 goes to
                    // LedModulePrg + 676.
                    MebstarAddress = MappaRam.LedModulePrg + (Convert.ToUInt32(k) * 676u);
                    // A write reporting zero or less leaves rc false for the rest of the call, but
                    // the loop goes on with the next module.
                    rc &= (ScriviPacketStruct(Temp, MebstarAddress, (ushort)676) > 0);
                }

                return rc;
            }
            catch (Exception localException2)
            {
                // An exception ends the loop; records already passed to ScriviPacketStruct are not
                // undone here.
                MessageBox.Show(localException2.Message);
                return false;
            }

        }

        /// <summary>
        /// serve a leggere lo stato dell'alimentazione
        /// </summary>
        public bool LeggiPsu(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills PSUModule[k] for each index in the range from 204-byte records at PSUModulePrg
            // + k * 204. It uses the same fetch-or-copy choice and the same early return on a
            // failed read as LeggiLed.
            try
            {
                AssegnaLabel(0, 34);
                Boolean rc = true;
                Boolean Strana = (HowManyPanel != 0);
                HowManyPanel = (byte)(HowManyPanel == 0 ? 1 : HowManyPanel);

                Byte[] TmpBuf = new Byte[204];
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int ByNumber;
                int esito;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // 255 runs from FromPanel up to index 3 (four PSU modules).
                if (HowManyPanel == 255)
                {
                    ByNumber = 4;
                }
                else
                {
                    ByNumber = (Byte)(FromPanel + HowManyPanel);
                }

                UInt32 MebstarAddress = 0;
                int TmpBufPos = 0;
                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                for (int k = FromPanel; k < ByNumber; k++)
                {
                    TmpBufPos = 0;
                    MebstarAddress = ((uint)(MappaRam.PSUModulePrg + k * 204));
                    // With a memory image in LongBuffer, the record is copied from offset
                    // PSUModulePrg - LoopModulePrg + k * 204 instead of being fetched.
                    if (this.LongBuffer.Length == 1)
                    {
                        esito = this.LeggiPacketStruct(ref TmpBuf, MebstarAddress, 204);
                    }
                    else
                    {
                        uint start = this.MappaRam.PSUModulePrg - this.MappaRam.LoopModulePrg;
                        Array.Copy(this.LongBuffer, (start + k * 204), TmpBuf, 0, TmpBuf.Length);
                        esito = 1;
                    }
                    if (esito > 0)
                    {
                        // Bytes 0..3 are the serial number, first byte most significant, as for
                        // LED modules.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].BoardCfg.SerialNumber = Convert.ToUInt32(((Convert.ToUInt32(TmpBuf[TmpBufPos]) * 256 + TmpBuf[TmpBufPos + 1]) * 256 + TmpBuf[TmpBufPos + 2]) * 256) + TmpBuf[TmpBufPos + 3];
                        // Enrolled is set to 1 when bit 0 is on, and cleared to 0 when bit 0 is
                        // off.
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 6], 0))
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].BoardCfg.BoardCfg_Flags.Enrolled = 1;
                        else
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].BoardCfg.BoardCfg_Flags.Enrolled = 0;
                        // Byte 8 is the CAN channel; byte 9 is skipped, and the NAC entries begin
                        // at byte 10.
                        TmpBufPos += 8;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].CanChannel = TmpBuf[TmpBufPos];
                        TmpBufPos += 2;

                        // There are three NAC entries of 58 bytes each: 48 bytes handed to
                        // riempiCommonLine at the current offset, then five little-endian
                        // threshold words. The offset moves 48 here whatever the helper reads, so
                        // entry 0 spans 10..67, entry 1 68..125 and entry 2 126..183.
                        for (int i = 0; i < 3; i++)
                        {
                            riempiCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].NacPrg[i].CommonLinePrg, TmpBuf, TmpBufPos);
                            TmpBufPos += 6 * 2 * 4;
                            for (int j = 0; j < 5; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].NacPrg[i].Threshold[j] = (ushort)(TmpBuf[TmpBufPos + j * 2] + TmpBuf[TmpBufPos + j * 2 + 1] * 256);
                            }
                            TmpBufPos += 5 * 2;
                        }
                        // Four pattern slots of 4 bytes start at byte 184. Each holds a
                        // little-endian pattern word, a length byte and one byte that is not read;
                        // the last slot ends at byte 199.
                        for (int i = 0; i < 4; i++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].Pattern[i].NacPattern = (ushort)(Convert.ToUInt16(TmpBuf[TmpBufPos]) + Convert.ToUInt16(TmpBuf[TmpBufPos + 1]) * 256);// ' Definisce il pattern generato dal suono {1ms on 1ms off} (Word)
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].Pattern[i].Length = TmpBuf[TmpBufPos + 2];
                            TmpBufPos += 4;
                        }
                        // The last four bytes (200..203) hold MainsFaultDelay least significant
                        // first: 10 27 00 00 gives 0x2710 = 10000.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].MainsFaultDelay = Convert.ToInt32(TmpBuf[TmpBufPos + 3]) * 16777216 + Convert.ToInt32(TmpBuf[TmpBufPos + 2]) * 65536 + Convert.ToInt32(TmpBuf[TmpBufPos + 1]) * 256 + Convert.ToInt32(TmpBuf[TmpBufPos]);
                    }
                    else
                    {
                        return false;
                    }
                }


                return (rc);
            }
            catch (Exception localException3)
            {
                MessageBox.Show(localException3.Message);
                return (false);
            }
        }

        /// <summary>
        /// serve a scrivere lo stato dell'alimentazione
        /// </summary>
        public bool ScriviPsu(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Packs PSUModule[k] into the 204-byte layout LeggiPsu reads and writes each record
            // separately at PSUModulePrg + k * 204. As in ScriviLed, a failed write clears rc but
            // does not stop the loop.
            try
            {
                AssegnaLabel(1, 34);
                Boolean rc = true;
                Boolean Strana = (HowManyPanel != 0);
                HowManyPanel = (byte)(HowManyPanel == 0 ? 1 : HowManyPanel);

                // Temp is reused for every module. Bytes 4, 5, 7 and 9, and the fourth byte of
                // each pattern slot, are never written and stay zero.
                Byte[] Temp = new Byte[204];
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int ByNumber;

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
                    ByNumber = 4;
                }
                else
                {
                    ByNumber = (Byte)(FromPanel + HowManyPanel);
                }

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                for (int k = FromPanel; k < ByNumber; k++)
                {
                    int TmpBufPos = 0;

                    Byte[] SerPan = new Byte[4];
                    AnchiseFunction.AddressUiToByte(ref SerPan,_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].BoardCfg.SerialNumber);
                    for (byte w = 0; w < SerPan.Length; w++)
                        Temp[w] = SerPan[w];
                    // Enrolled is stored as a whole byte; LeggiPsu looks only at bit 0 of it and
                    // turns that into 0 or 1.
                    Temp[TmpBufPos + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].BoardCfg.BoardCfg_Flags.Enrolled;
                    TmpBufPos += 8;
                    Temp[TmpBufPos] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].CanChannel;
                    TmpBufPos += 2;

                    for (int i = 0; i < 3; i++)
                    {
                        // ScriviCommonLine fills from the current offset. The offset then moves on
                        // 48 bytes, the same size LeggiPsu skips after riempiCommonLine.
                        ScriviCommonLine(ref  _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].NacPrg[i].CommonLinePrg, ref Temp, TmpBufPos);
                        TmpBufPos += 6 * 2 * 4;
                        for (int j = 0; j < 5; j++)
                        {
                            // Thresholds are stored low byte first, five words per NAC entry.
                            Temp[TmpBufPos + j * 2] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].NacPrg[i].Threshold[j] % 256);
                            Temp[TmpBufPos + j * 2 + 1] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].NacPrg[i].Threshold[j] / 256);
                        }
                        TmpBufPos += 5 * 2;
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        // The pattern word goes low byte first, then the length byte; the fourth
                        // byte of the slot is left as it is.
                        Temp[TmpBufPos] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].Pattern[i].NacPattern % 256);
                        Temp[TmpBufPos + 1] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].Pattern[i].NacPattern / 256);
                        Temp[TmpBufPos + 2] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].Pattern[i].Length);
                        TmpBufPos += 4;
                    }
                    // The shifts and byte casts keep one byte each, stored least significant first
                    // at bytes 200..203. For example 10000 (0x2710) becomes 10 27 00 00, which
                    // LeggiPsu rebuilds.
                    Temp[TmpBufPos + 3] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].MainsFaultDelay >> 24);
                    Temp[TmpBufPos + 2] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].MainsFaultDelay >> 16);
                    Temp[TmpBufPos + 1] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].MainsFaultDelay >> 8);
                    Temp[TmpBufPos] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[k].MainsFaultDelay);

                    UInt32 MebstarAddress = 0;
                    MebstarAddress = MappaRam.PSUModulePrg + (Convert.ToUInt32(k) * 204u);
                    // A write reporting zero or less clears rc, but the next module is still sent.
                    rc &= (ScriviPacketStruct(Temp, MebstarAddress, (ushort)204) > 0);

                }
                return rc;

            }
            catch (Exception localException4)
            {
                MessageBox.Show(localException4.Message);
                return false;
            }
        }


        /// <summary>
        /// serve a leggere i timer
        /// </summary>
        public bool LeggiTimer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Reads the whole 1216-byte timer table once, either from the panel at TimerPrg or
            // from LongBuffer at TimerPrg - LoopModulePrg. It then unpacks one 38-byte record per
            // timer index in the range into Timers[i].
            try
            {
                AssegnaLabel(0, 22);
                Boolean rc = true;
                Boolean Strana = (HowManyPanel != 0);
                HowManyPanel = (byte)(HowManyPanel == 0 ? 1 : HowManyPanel);

                Byte[] TmpBuf = new Byte[1216];
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int ByNumber;
                int esito;


                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    // Without a gateway the range always begins at timer 0, and ByNumber below is
                    // computed from this reset value.
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    // 255 runs up to timer index 31; 32 records of 38 bytes make up exactly the
                    // 1216-byte table.
                    ByNumber = 32;
                }
                else
                {
                    ByNumber = (Byte)(FromPanel + HowManyPanel);
                }

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                UInt32 MebstarAddress = 0;
                MebstarAddress = MappaRam.TimerPrg;
                // Only one transfer happens for the whole table, so the single esito applies to
                // every timer.
                if (this.LongBuffer.Length == 1)
                {
                    esito = this.LeggiPacketStruct(ref TmpBuf, MebstarAddress, 1216);
                }
                else
                {
                    uint start = this.MappaRam.TimerPrg - this.MappaRam.LoopModulePrg;
                    Array.Copy(this.LongBuffer, start, TmpBuf, 0, TmpBuf.Length);
                    esito = 1;
                }

                // The unpacking offset starts at the beginning of the table whatever FromPanel is,
                // and moves 38 bytes per timer.
                int TmpBufPos = 0;
                for (int i = FromPanel; i < ByNumber; i++)
                {
                    // A failed read makes rc false on the first pass, which returns false before
                    // any timer is changed.
                    rc &= (esito > 0);
                    if (rc)
                    {
                        // The first 20 bytes of each record are the label, handed to LeggiStringa.
                        // The 18 bytes after it hold the two time bands, the date, the day masks
                        // and the action ids.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Label, TmpBuf, TmpBufPos);
                        TmpBufPos += 20;
                        // After the label, bytes 0..3 are start hour, start minute, stop hour and
                        // stop minute of the first band, and 4..7 are the same for the second
                        // band. Bytes 8..10 are day, month and year, one byte each.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia1.OraStart = TmpBuf[TmpBufPos + 0];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia1.MinStart = TmpBuf[TmpBufPos + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia1.OraStop = TmpBuf[TmpBufPos + 2];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia1.MinStop = TmpBuf[TmpBufPos + 3];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia2.OraStart = TmpBuf[TmpBufPos + 4];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia2.MinStart = TmpBuf[TmpBufPos + 5];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia2.OraStop = TmpBuf[TmpBufPos + 6];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Fascia2.MinStop = TmpBuf[TmpBufPos + 7];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Day = TmpBuf[TmpBufPos + 8];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Month = TmpBuf[TmpBufPos + 9];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].Year = TmpBuf[TmpBufPos + 10];
                        // Byte 11 holds one day per bit, bit 0 for Domenica up to bit 7 for
                        // Festivi. Each field gets a fresh byte with only the same bit position
                        // set, so Lunedi is built by SetBit at bit 1, not bit 0. ScriviTimer tests
                        // each field at that same position.
                        Byte ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 0))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Domenica = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 1))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Lunedi = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 2))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 2, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Martedi = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 3))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 3, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Mercoledi = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 4))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 4, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Giovedi = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 5))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 5, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Venerdi = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 6))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 6, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Sabato = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 11], 7))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 7, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Festivi = ChkByte;
                        ChkByte = 0;
                        // Byte 12 carries NoFestivo in bit 0 and Enabled in bit 7. Unlike the day
                        // bits, Enabled is moved into bit 0 of its field, which is where
                        // ScriviTimer looks before putting it back in bit 7. Byte 13 is not read.
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 12], 0))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.NoFestivo = ChkByte;
                        ChkByte = 0;
                        if (AnchiseFunction.IsBitSet(TmpBuf[TmpBufPos + 12], 7))
                            ChkByte = AnchiseFunction.SetBit(ChkByte, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].DayOfWeek.Enabled = ChkByte;
                        ChkByte = 0;
                        // Start and stop action ids are little-endian words at bytes 14..15 and
                        // 16..17 after the label.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].StartActionId = (ushort)(TmpBuf[TmpBufPos + 14] + TmpBuf[TmpBufPos + 15] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[i].StopActionId = (ushort)(TmpBuf[TmpBufPos + 16] + TmpBuf[TmpBufPos + 17] * 256);
                        // These 18 bytes plus the 20 label bytes give the 38-byte step between
                        // timers.
                        TmpBufPos += 18;
                    }
                    else
                    {
                        return false;
                    }
                }
                return (rc);
            }
            catch (Exception localException5)
            {
                MessageBox.Show(localException5.Message);
                return (false);
            }
        }

        /// <summary>
        /// serve a scrivere i timer
        /// </summary>
        public bool ScriviTimer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Packs the timers in the range into one 1216-byte image with the layout LeggiTimer
            // reads, then writes the whole table in a single ScriviPacketStruct call at TimerPrg.
            try
            {
                AssegnaLabel(1, 22);
                Boolean rc = true;
                Boolean Strana = (HowManyPanel != 0);
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                HowManyPanel = (byte)(HowManyPanel == 0 ? 1 : HowManyPanel);

                // Temp is freshly allocated, so every byte not packed below is zero. This covers
                // the records of timers outside the range, which are still sent as part of the
                // full write. It also covers the day bits, which are only ever set and never
                // cleared.
                Byte[] Temp = new Byte[1216];
                System.Text.ASCIIEncoding TempByte = new System.Text.ASCIIEncoding();
                int ByNumber;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    // As in LeggiTimer, the range starts at timer 0 when there is no gateway.
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    ByNumber = 32;
                }
                else
                {
                    ByNumber = (Byte)(FromPanel + HowManyPanel);
                }

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                UInt32 MebstarAddress = 0;
                int esito = 0;
                // Packing starts at byte 0 of the image whatever FromPanel is, and moves 38 bytes
                // per timer.
                int TmpBufPos = 0;
                for (int k = FromPanel; k < ByNumber; k++)
                {
                    // ScriviStringa places the label at the start of the 38-byte record, and the
                    // 20-byte step that follows reserves its space.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Label, ref Temp, TmpBufPos);
                    TmpBufPos += 20;
                    Temp[TmpBufPos + 0] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia1.OraStart;
                    Temp[TmpBufPos + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia1.MinStart;
                    Temp[TmpBufPos + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia1.OraStop;
                    Temp[TmpBufPos + 3] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia1.MinStop;
                    Temp[TmpBufPos + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia2.OraStart;
                    Temp[TmpBufPos + 5] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia2.MinStart;
                    Temp[TmpBufPos + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia2.OraStop;
                    Temp[TmpBufPos + 7] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Fascia2.MinStop;
                    Temp[TmpBufPos + 8] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Day;
                    Temp[TmpBufPos + 9] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Month;
                    Temp[TmpBufPos + 10] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].Year;
                    // Each day field is tested at its own bit position, and that bit is set in
                    // byte 11, the reverse of LeggiTimer. Lunedi, for example, must hold bit 1 to
                    // be sent as set.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Domenica, 0))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 0, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Lunedi, 1))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 1, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Martedi, 2))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 2, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Mercoledi, 3))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 3, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Giovedi, 4))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 4, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Venerdi, 5))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 5, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Sabato, 6))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 6, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Festivi, 7))
                        Temp[TmpBufPos + 11] = AnchiseFunction.SetBit(Temp[TmpBufPos + 11], 7, true);
                    // NoFestivo bit 0 goes to bit 0 of byte 12 and Enabled bit 0 goes to bit 7;
                    // byte 13 stays zero.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.NoFestivo, 0))
                        Temp[TmpBufPos + 12] = AnchiseFunction.SetBit(Temp[TmpBufPos + 12], 0, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].DayOfWeek.Enabled, 0))
                        Temp[TmpBufPos + 12] = AnchiseFunction.SetBit(Temp[TmpBufPos + 12], 7, true);
                    // Action ids are split low byte first into bytes 14..17 of the part after the
                    // label.
                    Temp[TmpBufPos + 14] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].StartActionId % 256);
                    Temp[TmpBufPos + 15] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].StartActionId / 256);
                    Temp[TmpBufPos + 16] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].StopActionId % 256);
                    Temp[TmpBufPos + 17] = (Byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Timers[k].StopActionId / 256);
                    TmpBufPos += 18;
                }

                MebstarAddress = MappaRam.TimerPrg;
                // One write covers the whole table, so rc reflects only this call.
                esito = ScriviPacketStruct(Temp, MebstarAddress, (ushort)1216);
                rc &= (esito > 0);

                return rc;
            }
            catch (Exception localException6)
            {
                MessageBox.Show(localException6.Message);
                return (false);
            }
        }
    }
}
