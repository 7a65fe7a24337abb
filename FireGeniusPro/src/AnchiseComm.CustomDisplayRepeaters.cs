/*
 * Reads and writes configuration blocks in a panel's memory map through LeggiPacketStruct and
 * ScriviPacketStruct, converting between raw byte records and the nested entries of the _SP_RAM
 * structure passed by reference. Every method first sets the shared _myCanale channel. With
 * DaHornetGateway it uses the Hornet address of the selected node; otherwise it uses panel 0 and
 * forces FromPanel to 0. The cluster changes only when CambiaClusterCanele is true. Custom
 * buttons, bitmaps and labels move as one fixed-size block per repeater index of ten equal
 * records, while repeater entries and CPU cabinet data are fetched record by record. Multi-byte
 * numbers are little-endian, flags are packed bit by bit, and every exception becomes a message
 * box and a false return.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Text;


using System.Xml.Serialization;
using SounderSequenceManager;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        /// <summary>
        /// Leggo cabinet e slot della CPU del pannello
        /// </summary>
        public bool LeggiPanelCpu(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Finds the CPU location of node Panel in Cluster by reading 10 bytes at
            // MappaRam.PanelRt plus each index from FromPanel up to LoopFin and decoding only
            // Buffer[0]. It returns false at the first read that reports 0 or less, and true when
            // all reads succeed.
            try
            {
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                // A count of 0 is treated as 1, so at least one record is requested; 255 is
                // handled separately below as the full range.
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] Buffer = new byte[10];
                ASCIIEncoding TextConverter = new ASCIIEncoding();
                int LoopFin = 0;

                // Through a Hornet gateway the channel targets the node's Hornet address and
                // FromPanel is kept; otherwise the channel targets panel 0 and the range always
                // starts at index 0, so HowManyPanel alone sets how many passes run.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                // 255 selects 676 indices. Any other count gives FromPanel + HowManyPanel cast to
                // byte, so a sum above 255 wraps: 250 + 10 gives 4, the loop never runs and the
                // method returns true.
                if (HowManyPanel == 255)
                {
                    LoopFin = (676);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                uint current = 0;
                int EsitoLettura = 0;
                int BufferElement = 0;

                // Without this flag the cluster already held by _myCanale is used unchanged.
                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                for (int a = FromPanel; a < LoopFin; a++)
                {
                    // Each pass reads its own 10-byte packet starting at PanelRt + a.
                    current = (uint)(MappaRam.PanelRt + a);
                    EsitoLettura = LeggiPacketStruct(ref Buffer, current, 10);
                    if (EsitoLettura > 0)
                    {
                        //Seleziono il mappa bit
                        byte cabinet = 0;
                        // Bits 0 and 1 of the first byte give cabinet 0 to 3, the same as their
                        // value as a two-bit number: Buffer[0] = 0x05 has bit 0 set and bit 1
                        // clear, so cabinet is 1.
                        if (AnchiseFunction.IsBitSet(Buffer[0], 0) && AnchiseFunction.IsBitSet(Buffer[0], 1))
                            cabinet = 3;
                        if (AnchiseFunction.IsBitSet(Buffer[0], 0) && !AnchiseFunction.IsBitSet(Buffer[0], 1))
                            cabinet = 1;
                        if (!AnchiseFunction.IsBitSet(Buffer[0], 0) && AnchiseFunction.IsBitSet(Buffer[0], 1))
                            cabinet = 2;

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Info.Cabinet = cabinet;
                        // Bit 2 alone decides the slot; 0x05 has it set, giving slot 1.
                        if (AnchiseFunction.IsBitSet(Buffer[0], 2))
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Info.Slot = 1;
                        else
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Info.Slot = 0;
                    }
                    else
                    {
                        // A failed read stops at once; values stored by earlier passes stay in
                        // _SP_RAM.
                        return false;
                    }
                }

                return Ok;
            }
            catch (Exception ex)
            {
                // Any exception, such as an invalid Cluster or Panel index, is shown to the user
                // and reported as false.
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Leggo i bottoni del repeater indicato da RAM
        /// </summary>
        public bool LeggiCustomButton(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Loads the custom buttons of display IndexRepeater on node Panel. One
            // LeggiPacketStruct call at MappaRam.CustomButtonPrg fetches the whole 340-byte block
            // for that repeater index. Records FromPanel up to LoopFin are then decoded into
            // Display[IndexRepeater].Button.
            try
            {
                // Read methods here pass 0 as the first argument to AssegnaLabel and the matching
                // write methods pass 1, each pair sharing the second value (36 for buttons).
                AssegnaLabel(0, 36);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                // 340 bytes hold ten 34-byte button records, each a 20-byte label followed by 14
                // bytes of numbers and flags.
                byte[] Buffer = new byte[340];
                ASCIIEncoding TextConverter = new ASCIIEncoding();
                int LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                // 255 means all ten records. Any end index above 10 makes the decode loop index
                // past the 340-byte buffer, which throws and is caught below after the earlier
                // records have already been stored.
                if (HowManyPanel == 255)
                {
                    LoopFin = (10);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                uint current = 0;
                int EsitoLettura = 0;
                // Computed after FromPanel may have been reset, so it always points at the first
                // record decoded: FromPanel 3 starts at byte 3 * 34 = 102.
                int BufferElement = FromPanel * 34;

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                current = (uint)(MappaRam.CustomButtonPrg);
                //CICLO ALL'INTERNO DEL LEGGIPACKETSTRUCT
                EsitoLettura = LeggiPacketStruct(ref Buffer, current, 340, 0, Convert.ToByte(IndexRepeater));

                if (EsitoLettura > 0)
                {
                    for (int a = FromPanel; a < LoopFin; a++)
                    {
                        // The label fills the first 20 bytes of the record; after it BufferElement
                        // points at the numeric part.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].Label, Buffer, BufferElement);
                        BufferElement += 20;
                        // Each 16-bit field is little-endian: bytes 0x34 then 0x12 give 52 + 18 *
                        // 256 = 4660.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].ActionId = (ushort)(Buffer[BufferElement] + (Buffer[BufferElement + 1]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].xPos = (ushort)(Buffer[BufferElement + 2] + (Buffer[BufferElement + 3]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].yPos = (ushort)(Buffer[BufferElement + 4] + (Buffer[BufferElement + 5]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].xSize = (ushort)(Buffer[BufferElement + 6] + (Buffer[BufferElement + 7]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].ySize = (ushort)(Buffer[BufferElement + 8] + (Buffer[BufferElement + 9]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].BitMapNumber = (ushort)(Buffer[BufferElement + 10] + (Buffer[BufferElement + 11]) * 256);
                        // Bit 0 of the flag byte at +12 sets both Flags.Enabled and isPresente, so
                        // a disabled button is also marked absent.
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 12], 0))
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].Flags.Enabled = 1;
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].isPresente = true;
                        }
                        else
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].Flags.Enabled = 0;
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].isPresente = false;
                        }

                        //Seleziono il mappa bit
                        byte level = 0;
                        // Bits 1 to 4 of the flag byte move down to bits 0 to 3 of Level. For
                        // example, flag byte 0x0B is enabled and has bits 1 and 3 set, which gives
                        // level 5.
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 12], 1))
                            level = AnchiseFunction.SetBit(level, 0, true);
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 12], 2))
                            level = AnchiseFunction.SetBit(level, 1, true);
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 12], 3))
                            level = AnchiseFunction.SetBit(level, 2, true);
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 12], 4))
                            level = AnchiseFunction.SetBit(level, 3, true);

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[a].Flags.Level = level;

                        // 14 more bytes complete the 34-byte record; byte +13 is not decoded.
                        BufferElement += 14;
                    }
                }
                else
                {
                    // Nothing in _SP_RAM changes when the block read fails.
                    return false;
                }

                return Ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Scrivo i bottoni del repeater indicato su RAM
        /// </summary>
        public bool ScriviCustomButton(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Builds the 340-byte button block for display IndexRepeater from _SP_RAM and sends it
            // with a single ScriviPacketStruct call at MappaRam.CustomButtonPrg. It uses the same
            // 34-byte record layout that LeggiCustomButton decodes.
            try
            {
                AssegnaLabel(1, 36);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                System.Text.ASCIIEncoding TextConverter = new System.Text.ASCIIEncoding();
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                // The new buffer is all zeros, so flag bits only ever need setting, and records
                // past LoopFin go out as zeros.
                byte[] Buffer = new byte[340];
                ASCIIEncoding TextConverte = new ASCIIEncoding();
                byte LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                // LoopFin is a byte here; 255 still means ten records.
                if (HowManyPanel == 255)
                {
                    LoopFin = (10);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                uint current = 0;
                int ScritturaRiuscita = 0;

                int BufferPosCounter = 0;
                // Encoding always starts at record 0 whatever FromPanel is, so records 0 to
                // LoopFin - 1 are filled before the whole block is written. If the end index is
                // above 10, the buffer index overflows and the caught exception stops the method
                // before anything is sent.
                for (int a = 0, b = 0; b < LoopFin; b++)
                {
                    // Label text takes bytes 0 to 19 of the record.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].Label, ref Buffer, BufferPosCounter);
                    BufferPosCounter += 20;
                    // Each 16-bit value is split low byte first: ActionId 4660 becomes 4660 % 256
                    // = 52 and 4660 / 256 = 18, the reverse of the read.
                    Buffer[BufferPosCounter] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].ActionId % 256);
                    Buffer[BufferPosCounter + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].ActionId / 256);
                    Buffer[BufferPosCounter + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].xPos % 256);
                    Buffer[BufferPosCounter + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].xPos / 256);
                    Buffer[BufferPosCounter + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].yPos % 256);
                    Buffer[BufferPosCounter + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].yPos / 256);
                    Buffer[BufferPosCounter + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].xSize % 256);
                    Buffer[BufferPosCounter + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].xSize / 256);
                    Buffer[BufferPosCounter + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].ySize % 256);
                    Buffer[BufferPosCounter + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].ySize / 256);
                    Buffer[BufferPosCounter + 10] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].BitMapNumber % 256);
                    Buffer[BufferPosCounter + 11] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].BitMapNumber / 256);

                    // Only bit 0 of Flags.Enabled is copied, into bit 0 of the flag byte;
                    // isPresente is not written.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].Flags.Enabled, 0))
                        Buffer[BufferPosCounter + 12] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 12], 0, true);

                    // Level bits 0 to 3 move up into bits 1 to 4, mirroring the read. Bits above 3
                    // are not stored, and level 5 becomes flag bits 1 and 3.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].Flags.Level, 0))
                        Buffer[BufferPosCounter + 12] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 12], 1, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].Flags.Level, 1))
                        Buffer[BufferPosCounter + 12] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 12], 2, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].Flags.Level, 2))
                        Buffer[BufferPosCounter + 12] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 12], 3, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Button[b].Flags.Level, 3))
                        Buffer[BufferPosCounter + 12] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 12], 4, true);

                    // Moves to the next 34-byte record and leaves byte +13 at zero.
                    BufferPosCounter += 14;
                }

                current = (uint)(MappaRam.CustomButtonPrg);
                //CICLO ALL'INTERNO DEL SCRIVIPACKETSTRUCT
                ScritturaRiuscita = ScriviPacketStruct(Buffer, current, 340, 0, Convert.ToByte(IndexRepeater));
                // A result of 0 or less from ScriviPacketStruct makes the method return false.
                Ok &= (ScritturaRiuscita > 0);
                return Ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Leggo le bitmap del repeater indicato da RAM
        /// </summary>
        public bool LeggiCustomBitmap(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Follows the same flow as LeggiCustomButton for bitmaps: one 180-byte read at
            // MappaRam.CustomBmpPrg for the repeater index, then ten 18-byte records decoded into
            // Display[IndexRepeater].Bitmap.
            try
            {
                AssegnaLabel(0, 37);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] Buffer = new byte[180];
                ASCIIEncoding TextConverter = new ASCIIEncoding();
                int LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                // 255 selects all ten bitmap records; an end above 10 overruns the buffer and ends
                // in the catch below.
                if (HowManyPanel == 255)
                {
                    LoopFin = (10);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                uint current = 0;
                int EsitoLettura = 0;
                // 18 bytes per record: FromPanel 4 starts decoding at byte 72.
                int BufferElement = FromPanel * 18;

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                current = (uint)(MappaRam.CustomBmpPrg);

                //CICLO ALL'INTERNO DEL LEGGIPACKETSTRUCT
                EsitoLettura = LeggiPacketStruct(ref Buffer, current, 180, 0, Convert.ToByte(IndexRepeater));
                if (EsitoLettura > 0)
                {
                    for (int a = FromPanel; a < LoopFin; a++)
                    {
                        // Seven little-endian 16-bit fields fill bytes 0 to 13 of the record:
                        // position, size, BmsPanel, BmsRegister and Mask.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].xPos = (ushort)(Buffer[BufferElement] + (Buffer[BufferElement + 1]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].yPos = (ushort)(Buffer[BufferElement + 2] + (Buffer[BufferElement + 3]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].xSize = (ushort)(Buffer[BufferElement + 4] + (Buffer[BufferElement + 5]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].ySize = (ushort)(Buffer[BufferElement + 6] + (Buffer[BufferElement + 7]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].BmsPanel = (ushort)(Buffer[BufferElement + 8] + (Buffer[BufferElement + 9]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].BmsRegister = (ushort)(Buffer[BufferElement + 10] + (Buffer[BufferElement + 11]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].Mask = (ushort)(Buffer[BufferElement + 12] + (Buffer[BufferElement + 13]) * 256);
                        // Bytes 14 and 15 hold one-byte bitmap ids.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].IdBmpSet = (byte)(Buffer[BufferElement + 14]);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].IdBmpUnset = (byte)(Buffer[BufferElement + 15]);
                        // Bit 0 of byte 16 drives both Flags.Enabled and isPresente.
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 16], 0))
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].Flags.Enabled = 1;
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].isPresente = true;
                        }
                        else
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].Flags.Enabled = 0;
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[a].isPresente = false;
                        }
                        // Byte 17 is not decoded; the next record starts 18 bytes on.
                        BufferElement += 18;
                    }
                }
                else
                {
                    // A failed block read leaves the bitmaps untouched.
                    return false;
                }


                return Ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Scrivo le bitmap del repeater indicato su RAM
        /// </summary>
        public bool ScriviCustomBitmap(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Encodes records 0 to LoopFin - 1 of Display[IndexRepeater].Bitmap into a zeroed
            // 180-byte block, using the 18-byte layout LeggiCustomBitmap reads. It then writes the
            // whole block at MappaRam.CustomBmpPrg.
            try
            {
                AssegnaLabel(1, 37);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                System.Text.ASCIIEncoding TextConverter = new System.Text.ASCIIEncoding();
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] Buffer = new byte[180];
                ASCIIEncoding TextConverte = new ASCIIEncoding();
                byte LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    LoopFin = (10);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                uint current = 0;
                int ScritturaRiuscita = 0;

                int BufferPosCounter = 0;
                // Packing starts at index 0 regardless of FromPanel; records not filled stay zero
                // in the block that is sent.
                for (int a = 0, b = 0; b < LoopFin; b++)
                {
                    // Each 16-bit field is stored low byte first: xPos 300 gives 44 then 1.
                    Buffer[BufferPosCounter] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].xPos % 256);
                    Buffer[BufferPosCounter + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].xPos / 256);
                    Buffer[BufferPosCounter + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].yPos % 256);
                    Buffer[BufferPosCounter + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].yPos / 256);
                    Buffer[BufferPosCounter + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].xSize % 256);
                    Buffer[BufferPosCounter + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].xSize / 256);
                    Buffer[BufferPosCounter + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].ySize % 256);
                    Buffer[BufferPosCounter + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].ySize / 256);
                    Buffer[BufferPosCounter + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].BmsPanel % 256);
                    Buffer[BufferPosCounter + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].BmsPanel / 256);
                    Buffer[BufferPosCounter + 10] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].BmsRegister % 256);
                    Buffer[BufferPosCounter + 11] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].BmsRegister / 256);
                    Buffer[BufferPosCounter + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].Mask % 256);
                    Buffer[BufferPosCounter + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].Mask / 256);
                    // The two ids take one byte each at +14 and +15.
                    Buffer[BufferPosCounter + 14] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].IdBmpSet);
                    Buffer[BufferPosCounter + 15] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].IdBmpUnset);

                    // Enabled bit 0 becomes bit 0 of byte 16; byte 17 stays zero.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Bitmap[b].Flags.Enabled, 0))
                        Buffer[BufferPosCounter + 16] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 16], 0, true);

                    BufferPosCounter += 18;
                }

                current = (uint)(MappaRam.CustomBmpPrg);
                //CICLO ALL'INTERNO DEL SCRIVIPACKETSTRUCT
                ScritturaRiuscita = ScriviPacketStruct(Buffer, current, 180, 0, Convert.ToByte(IndexRepeater));
                // The write counts as failed when ScriviPacketStruct returns 0 or less.
                Ok &= (ScritturaRiuscita > 0);
                return Ok;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Leggo le label del repeater indicato da RAM
        /// </summary>
        public bool LeggiCustomLabel(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Reads the 640-byte label block of repeater index IndexRepeater at
            // MappaRam.CustomLabelPrg in one call and decodes ten 64-byte records into
            // Display[IndexRepeater].Label.
            try
            {
                AssegnaLabel(0, 38);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                // 640 bytes are ten records, each a 50-byte text followed by 14 bytes of position,
                // color and style.
                byte[] Buffer = new byte[640];
                ASCIIEncoding TextConverter = new ASCIIEncoding();
                int LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    LoopFin = (10);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                uint current = 0;
                int EsitoLettura = 0;
                // 64 bytes per record: FromPanel 2 starts decoding at byte 128.
                int BufferElement = FromPanel * 64;

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                current = (uint)(MappaRam.CustomLabelPrg);
                //CICLO ALL'INTERNO DEL LEGGIPACKETSTRUCT
                EsitoLettura = LeggiPacketStruct(ref Buffer, current, 640, 0, Convert.ToByte(IndexRepeater));
                if (EsitoLettura > 0)
                {
                    for (int a = FromPanel; a < LoopFin; a++)
                    {
                        // Unlike the button text, the label text length is passed explicitly as
                        // 50.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].Label, Buffer, BufferElement, 50);
                        BufferElement += 50;
                        // Bytes +4 and +5 after the text are not decoded.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].xPos = (ushort)(Buffer[BufferElement] + (Buffer[BufferElement + 1]) * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].yPos = (ushort)(Buffer[BufferElement + 2] + (Buffer[BufferElement + 3]) * 256);
                        // Color is a 32-bit little-endian value in bytes +6 to +9: bytes 0x00,
                        // 0x00, 0xFF, 0x00 give 0x00FF0000.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].Color = (uint)(Buffer[BufferElement + 6] + Buffer[BufferElement + 7] * 256 + Buffer[BufferElement + 8] * 256 * 256 + Buffer[BufferElement + 9] * 256 * 256 * 256);

                        //Seleziono il mappa bit
                        byte font = 0;
                        // Bits 0 and 1 of the style byte at +10 give Font 0 to 3, and bit 2 gives
                        // Enabled and isPresente. Style byte 0x06 yields Font 2 and an enabled,
                        // present label.
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 10], 0))
                            font = AnchiseFunction.SetBit(font, 0, true);
                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 10], 1))
                            font = AnchiseFunction.SetBit(font, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].Stile.Font = font;

                        if (AnchiseFunction.IsBitSet(Buffer[BufferElement + 10], 2))
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].Stile.Enabled = 1;
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].isPresente = true;
                        }
                        else
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].Stile.Enabled = 0;
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[a].isPresente = false;
                        }
                        // Bytes +11 to +13 are skipped, completing the 64-byte record.
                        BufferElement += 14;
                    }
                }
                else
                {
                    // A failed block read leaves the labels unchanged.
                    return false;
                }

                return Ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Scrivo le label del repeater indicato su RAM
        /// </summary>
        public bool ScriviCustomLabel(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Encodes records 0 to LoopFin - 1 of Display[IndexRepeater].Label into the 64-byte
            // layout LeggiCustomLabel reads. It then writes the whole 640-byte block at
            // MappaRam.CustomLabelPrg, with unfilled records left as zeros.
            try
            {
                AssegnaLabel(1, 38);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                System.Text.ASCIIEncoding TextConverter = new System.Text.ASCIIEncoding();
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] Buffer = new byte[640];
                ASCIIEncoding TextConverte = new ASCIIEncoding();
                byte LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    LoopFin = (10);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                uint current = 0;
                int ScritturaRiuscita = 0;

                int BufferPosCounter = 0;
                for (int a = 0, b = 0; b < LoopFin; b++)
                {
                    // The text fills bytes 0 to 49 of the record.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].Label, ref Buffer, BufferPosCounter, 50);
                    BufferPosCounter += 50;
                    // Position is stored low byte first at +0 to +3; bytes +4 and +5 stay zero.
                    Buffer[BufferPosCounter] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].xPos % 256);
                    Buffer[BufferPosCounter + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].xPos / 256);
                    Buffer[BufferPosCounter + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].yPos % 256);
                    Buffer[BufferPosCounter + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].yPos / 256);

                    //Color
                    byte[] Appo = new byte[4];
                    // AddressUiToByte splits Color into four bytes that are stored in reverse
                    // order at +6 to +9. The reader rebuilds Color with +6 as the lowest byte, so
                    // the two agree when Appo[3] holds the least significant byte.
                    AnchiseFunction.AddressUiToByte(ref Appo, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].Color);

                    Buffer[BufferPosCounter + 6] = (byte)(Appo[3]);
                    Buffer[BufferPosCounter + 7] = (byte)(Appo[2]);
                    Buffer[BufferPosCounter + 8] = (byte)(Appo[1]);
                    Buffer[BufferPosCounter + 9] = (byte)(Appo[0]);

                    // Font bits 0 and 1 go to bits 0 and 1 of the style byte and Enabled bit 0
                    // goes to bit 2, mirroring the read: Font 2 with Enabled 1 gives 0x06.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].Stile.Font, 0))
                        Buffer[BufferPosCounter + 10] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 10], 0, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].Stile.Font, 1))
                        Buffer[BufferPosCounter + 10] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 10], 1, true);

                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Display[IndexRepeater].Label[b].Stile.Enabled, 0))
                        Buffer[BufferPosCounter + 10] = AnchiseFunction.SetBit(Buffer[BufferPosCounter + 10], 2, true);

                    // Moves to the next 64-byte record; bytes +11 to +13 stay zero.
                    BufferPosCounter += 14;
                }

                current = (uint)(MappaRam.CustomLabelPrg);
                //CICLO ALL'INTERNO DEL SCRIVIPACKETSTRUCT
                ScritturaRiuscita = ScriviPacketStruct(Buffer, current, 640, 0, Convert.ToByte(IndexRepeater));
                // A result of 0 or less from ScriviPacketStruct turns the return value to false.
                Ok &= (ScritturaRiuscita > 0);
                return Ok;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Leggo i repeater da RAM
        /// </summary>
        public bool LeggiRepeater(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,
            bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Reads 21-byte repeater records, a 20-byte label followed by one Enrolled byte, into
            // Repeater[a] of node Panel. Each record comes either from the device or from the
            // in-memory LongBuffer.
            try
            {
                AssegnaLabel(0, 39);
                bool Ok = true;
                bool ResetArray = (HowManyPanel > 0);
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] Buffer = new byte[21];
                ASCIIEncoding TextConverter = new ASCIIEncoding();
                int LoopFin = 0;

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                // 255 selects all 15 repeater records.
                if (HowManyPanel == 255)
                {
                    LoopFin = (15);
                }
                else
                {
                    LoopFin = (byte)(FromPanel + HowManyPanel);
                }

                uint current = 0;
                int EsitoLettura = 0;
                int BufferElement = 0;

                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                //CAST A UINT per nuovo SRAM | POSSO LEGGERE 1 SOLO REPEATER = QUELLO CHE MI SERVE, X SVELOCIZZARE LE OPERAZIONI
                for (int a = FromPanel; a < LoopFin; a++)
                {
                    // Repeaters lie 21 bytes apart from MappaRam.RepeaterPrg: record 3 starts at
                    // RepeaterPrg + 63.
                    current = (uint)(MappaRam.RepeaterPrg + a * 21);
                    // Each record starts from a fresh zeroed buffer, so bytes of the previous
                    // repeater cannot carry over.
                    Buffer = new byte[21];

                    // With a one-element LongBuffer the record is fetched from the device. Any
                    // other length is treated as an image of memory beginning at
                    // MappaRam.LoopModulePrg, and the record is copied out of it.
                    if (LongBuffer.Length == 1)
                    {
                        EsitoLettura = LeggiPacketStruct(ref Buffer, current, 21);
                    }
                    else
                    {
                        // Converts the device address into a LongBuffer index: repeater a sits at
                        // (RepeaterPrg - LoopModulePrg) + a * 21. A LongBuffer too short for that
                        // range makes Array.Copy throw, which the catch turns into false.
                        uint Offset = MappaRam.RepeaterPrg - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, Offset + a * 21, Buffer, 0, Buffer.Length);
                        // A copy from LongBuffer always counts as a successful read.
                        EsitoLettura = 1;
                    }

                    if (EsitoLettura > 0)
                    {
                        //RIspetto buffer position
                        BufferElement = 0;
                        // BufferElement restarts at 0 because each buffer holds one repeater; the
                        // label is bytes 0 to 19 and Enrolled is byte 20.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[a].Label, Buffer, BufferElement);
                        BufferElement += 20;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[a].Flag.Enrolled = (byte)Buffer[BufferElement];
                    }
                    else
                    {
                        // The first failed device read ends the method; repeaters already decoded
                        // keep their new values.
                        return false;
                    }

                }

                return Ok;
            }
            catch (Exception ex)
            {
                // Exceptions from reading, copying or indexing _SP_RAM are shown and reported as
                // false.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
