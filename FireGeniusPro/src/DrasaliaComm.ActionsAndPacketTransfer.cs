/*
 * Moves blocks of panel memory between this program and a panel through the shared channel object,
 * in frames of at most 800 bytes. LeggiAction and ScriviAction turn the 3200-byte action list at
 * MappaRam.ActionList into 32-byte records of the _SP_RAM tree and back. They read either from the
 * device through LeggiPacketStruct or from the LongBuffer image, and they write through
 * ScriviPacketStruct. The chunked helpers share one pattern: a single channel call when the count
 * fits in a frame, otherwise a loop that moves the device address on by 800 per frame and sums the
 * channel's return values; reads stop when a frame adds nothing, writes when the total is still
 * zero. Each chunked helper first copies _myCanale.IPAddress into channel.opt.addr, and several
 * update the pb progress bar and pump UI messages between frames, while the action methods take
 * their addresses from MappaRam, which CaricaAddress fills from a map file.
 */
using System;
using System.Text;
using System.Threading;


using System.IO.Ports;

using System.Net.Sockets;
using System.Windows.Forms;


namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        /// <summary>
        /// Reads the action list of one panel into
        /// _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel], filling
        /// Action[0] up to Action[howMany - 1] from consecutive 32-byte records. FromPanel both
        /// picks the ActionOfAction slot and goes to LeggiPacketStruct as its AdrressCommand byte.
        /// Returns true when the data was obtained and every record decoded; a failed read returns
        /// false before any record is touched. Any exception, for example an index past the
        /// 3200-byte buffer, is shown in a message box and also gives false. Because _SP_RAM is
        /// passed by ref, decoded fields land in the caller's structure.
        /// </summary>
        public bool LeggiAction(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {//legge tipo Actionlist variabile

            try
            {

                AssegnaLabel(0, 47);

                bool ris = true;
                bool MessaggioDettaglio = (HowManyPanel != 0);

                // A count of 0 is handled as 1, so with FromPanel 2 and HowManyPanel 0 the loop
                // below decodes Action[0] to Action[2].
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);

                byte[] LettureBuffer = new byte[3200];
  

                // With DaHornetGateway the channel's panel byte becomes the Hornet address stored
                // for this node, otherwise 0; DebugConsoleCommand shows these _myCanale values
                // going into bytes 1 and 2 of a frame header. The assignments stay on _myCanale
                // after this method returns, so later transfers use them too.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // The channel cluster is switched only on request; otherwise the cluster last set
                // on _myCanale is kept.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                ASCIIEncoding encoding = new ASCIIEncoding();



                int howMany = 0;
                // 255 means the whole list of 100 records (100 x 32 = 3200 bytes). Otherwise the
                // sum is cut to a byte: FromPanel 3 and HowManyPanel 4 give 7 records, while 250 +
                // 10 = 260 wraps to 4. Beyond 100 records Idx runs past the buffer and the
                // exception ends in the catch.
                if (HowManyPanel == 255)
                {
                    howMany = 100;
                }
                else
                {
                    howMany = (byte)(FromPanel + HowManyPanel);
                }


                uint address = 0;
                int ReturnRead = 0;
                int Idx = 0;

                // Device address of the action list, taken from the map that CaricaAddress loads.
                address = MappaRam.ActionList;



                // With a one-element LongBuffer the block is fetched from the panel: 3200 bytes go
                // out as four 800-byte frames, with loc 0 and FromPanel as the command byte.
                if (LongBuffer.Length == 1)
                {
                    ReturnRead = LeggiPacketStruct(ref LettureBuffer, address, 3200, 0, (byte)FromPanel);

                }
                else
                {

                    // Otherwise LongBuffer is read as an image whose first byte sits at device
                    // address MappaRam.LoopModulePrg, so the action list starts ActionList -
                    // LoopModulePrg bytes in. For example, LoopModulePrg 0x1000 and ActionList
                    // 0x1800 start the copy at index 0x800. If the image is shorter than that
                    // offset plus 3200, or ActionList lies below LoopModulePrg, Array.Copy throws
                    // and the catch returns false.
                    uint Offset = MappaRam.ActionList - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Offset, LettureBuffer, 0, LettureBuffer.Length);
                    // Marks the cached copy as a successful read so the decoding loop runs.
                    ReturnRead = 1;
                }

                // ReturnRead is set once before the loop, so the check either passes for every
                // record or fails on the first, returning false before any field is written.
                for (int cnt = 0; cnt < howMany; cnt++)
                {

                    ris &= (ReturnRead > 0);


                    if (ris)
                    {

                        // Record layout, 32 bytes: What, How and Where.Block in bytes 0-2, byte 3
                        // not decoded, Where.Idx and For as little-endian words in 4-7, a 20-byte
                        // Label in 8-27, Cluster and Panel in 28-29 and NextAction as a
                        // little-endian word in 30-31.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.What = LettureBuffer[Idx + 0];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.How = LettureBuffer[Idx + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.Where.Block = LettureBuffer[Idx + 2];
                        // Low byte first: bytes 232 and 3 give 232 + 3 * 256 = 1000.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.Where.Idx = (ushort)(LettureBuffer[Idx + 4] + LettureBuffer[Idx + 5] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.For = (ushort)(LettureBuffer[Idx + 6] + LettureBuffer[Idx + 7] * 256);

                        Idx += 8;
                        // The label field is a fixed 20 bytes; Idx moves on by 20 whatever
                        // LeggiStringa takes from it.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].Label, LettureBuffer, Idx);
                        Idx += 20;

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].Cluster = LettureBuffer[Idx + 0];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].Panel = LettureBuffer[Idx + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].NextAction = (ushort)(LettureBuffer[Idx + 2] + LettureBuffer[Idx + 3] * 256);

                        // After these 4 bytes Idx has advanced 32 per record, so record n starts
                        // at n * 32.
                        Idx += 4;

                    }
                    else
                    {
                        return false;
                    }
                }
                return ris;
            }
            catch (Exception e)
            {
                // Exceptions are shown to the user and reported as failure; nothing is rolled
                // back, so Action entries decoded before the throw keep their new values.
                MessageBox.Show(e.Message);
                return false;
            }
        }



        /// <summary>
        /// Encodes Action[0] to Action[howMany - 1] of ActionOfAction[FromPanel] into the same
        /// 32-byte layout that LeggiAction decodes. It then writes the whole 3200-byte block to
        /// MappaRam.ActionList with FromPanel as the command byte. The routing setup on _myCanale
        /// and the howMany rule match LeggiAction. Returns true only when ScriviPacketStruct
        /// reports a non-zero total; exceptions are shown in a message box and return false.
        /// </summary>
        public bool ScriviAction(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {//Scrive tipo Actionlist

            try
            {

                AssegnaLabel(1, 47);

                bool ris = true;
                bool MessaggioDettaglio = (HowManyPanel != 0);

                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
               

                // The buffer starts as zeros and each slot is written at most once, so byte 3 of
                // every record and every record past howMany go to the panel as zero bytes. With
                // HowManyPanel 0 and FromPanel 0, one record is filled and the other 99 slots of
                // the block are written as zeros.
                byte[] LettureBuffer = new byte[3200];
   

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                ASCIIEncoding encoding = new ASCIIEncoding();

                int howMany = 0;
                if (HowManyPanel == 255)
                {
                    howMany = 100;
                }
                else
                {
                    howMany = (byte)(FromPanel + HowManyPanel);
                }


                uint address = 0;
                int ReturnRead = 0;
                int Idx = 0;

                address = MappaRam.ActionList;



                // Idx grows by 8 + 20 + 4 = 32 per record, mirroring the read layout; more than
                // 100 records run past the buffer and throw.
                for (int cnt = 0; cnt < howMany; cnt++)
                {

                    LettureBuffer[Idx + 0] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.What;
                    LettureBuffer[Idx + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.How;
                    LettureBuffer[Idx + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.Where.Block;



                    // Each 16-bit value is split low byte first: Where.Idx 1000 gives 232 at
                    // offset 4 and 3 at offset 5.
                    LettureBuffer[Idx + 4] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.Where.Idx % 256);
                    LettureBuffer[Idx + 5] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.Where.Idx / 256);

                    LettureBuffer[Idx + 6] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.For % 256);
                    LettureBuffer[Idx + 7] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].ActionElement.For / 256);

                    Idx += 8;


                    // ScriviStringa fills the 20-byte label slot at Idx; the next fields start 20
                    // bytes later however long the label is.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].Label, ref LettureBuffer, Idx);
                    Idx += 20;

                    LettureBuffer[Idx + 0] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].Cluster;
                    LettureBuffer[Idx + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].Panel;
                    LettureBuffer[Idx + 2] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].NextAction % 256);
                    LettureBuffer[Idx + 3] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].ActionList.ActionOfAction[FromPanel].Action[cnt].NextAction / 256);


                    Idx += 4;

                }

                // The full 3200 bytes are sent even when fewer records were encoded; the
                // five-argument ScriviPacketStruct splits them into four 800-byte frames.
                ReturnRead = ScriviPacketStruct(LettureBuffer, address, 3200, 0, Convert.ToByte(FromPanel));


                ris &= ReturnRead > 0;


                return ris;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }








        /// <summary>
        /// Reads one 48-byte record through ReadFrameNew, passing zero for the offset, loc and
        /// command arguments, and returns the channel's result unchanged. The address is used as
        /// passed: quale does not move it here, whereas ScriviStructUnaCommonLine adds quale * 48.
        /// </summary>
        private int LeggiStructUnaCommonLine(ref byte[] temp, int quale, byte panel, uint AddresStart)
        {
            ushort NumBytes;
            NumBytes = 48;

            int ritorno = channel.ReadFrameNew(
                AddresStart,
                NumBytes,
                ref temp,
                0,
                0,
                0);
            return ritorno;
        }

        /// <summary>
        /// Writes one 48-byte record at AddresStart + quale * 48, so quale 3 lands 144 bytes past
        /// the start; temp must hold at least 48 bytes from index 0.
        /// </summary>
        private int ScriviStructUnaCommonLine(byte[] temp, int quale, byte panel, uint AddresStart)
        {
            ushort NumBytes;
            NumBytes = 48;

            int ritorno = channel.WriteFrameNew(
                (uint)(AddresStart + quale * 48),
                NumBytes,
                temp,
                0,
                0,
                0);
            return ritorno;
        }

        /// <summary>
        /// Reads counter bytes into temp through ReadFrameOnBardDialer, in frames of at most 800
        /// bytes, while pb tracks the byte count. The result is the sum of the frame results, or 0
        /// once a frame adds nothing. When more than one frame is needed, temp must already hold
        /// counter bytes, because chunks are copied into it by offset.
        /// </summary>
        private int LeggiPacketStructMessaggiVocali(ref byte[] temp, uint AddresStart, uint counter)
        {

            uint NumBytesToRead;
            NumBytesToRead = counter;

            int ritorno = 0;



            // This assignment is not wrapped in a try block, so anything pb throws reaches the
            // caller.
            pb.Maximum = (int)NumBytesToRead;
            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470

            channel.opt.addr = _myCanale.IPAddress;

            // Up to 800 bytes are read in one call straight into temp; larger counts go through
            // data1.
            if ((uint)(NumBytesToRead) <= BufferRead)
            {

                ritorno = channel.ReadFrameOnBardDialer(
                        AddresStart,
                        (ushort)NumBytesToRead,
                        ref temp,
                        0,
                        1);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                // For 2000 bytes the requests go to AddresStart, +800 and +1600; the first two
                // chunks are copied whole and only 400 bytes of the third are kept. BufferRead1 is
                // cut to the remainder only after the last request, so that request still asks for
                // 800 bytes.
                while (i < NumBytesToRead)
                {
                    int precedente = ritorno;
                    ritorno += channel.ReadFrameOnBardDialer(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        1);

                    // A frame returning zero or less ends the read with 0.
                    if (ritorno <= precedente)
                    {
                        ritorno = 0;
                        break;
                    }




                    // A chunk is copied whole only while bytes would still be missing after it;
                    // when 800 or fewer remain, the else branch copies just the remainder and ends
                    // the loop.
                    if ((i + 800) < NumBytesToRead)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)(NumBytesToRead - i);
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }



                    pb.Value = (int)i;


                    // Application.DoEvents processes pending window messages between frames, so
                    // the progress bar repaints and other UI handlers can run mid-transfer.
                    Application.DoEvents();
                }
            }
            return ritorno;
        }

        /// <summary>
        /// Writes counter bytes from temp through WriteFrameOnBardDialer, in one call for up to 800
        /// bytes or otherwise in 800-byte frames with a final shorter one. Each frame is copied
        /// into a fresh 800-byte array and sent at an address that advances by 800. pb follows the
        /// bytes sent, and exceptions are swallowed and reported as 0.
        /// </summary>
        private int ScriviPacketStructMessaggiVocali(byte[] temp, uint AddresStart, ushort counter)
        {

            try
            {
                ushort NumBytesToWrite;
                NumBytesToWrite = (ushort)counter;

                int ritorno = 0;


                pb.Maximum = (int)NumBytesToWrite;
                int BufferRead = 800;
                if (_myCanale.TipoComm == 2)
                    BufferRead = 800; //1470



                channel.opt.addr = _myCanale.IPAddress;

                if (NumBytesToWrite <= BufferRead)
                {
                    ritorno = channel.WriteFrameOnBardDialer(
                        AddresStart,
                        (ushort)NumBytesToWrite,
                        temp,
                        0,
                        1);

                }
                else
                {

                    byte[] data1;

                    data1 = new byte[BufferRead];

                    int j = 0;
                    int BufferRead1 = 800;

                    while (j < NumBytesToWrite)
                    {
                        // Full frames are sent while bytes remain after this one; the frame that
                        // reaches the end goes through the else branch with only the bytes left.
                        if ((int)(j + BufferRead) < NumBytesToWrite)
                        {
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameOnBardDialer(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                1);

                            // The test is on the running total, so it stops the loop only if no
                            // frame so far has reported any bytes.
                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += (int)BufferRead;
                            // Both branches advance the address by 800, ready for the next frame.
                            if ((int)(j + BufferRead) < NumBytesToWrite)
                                AddresStart += (uint)BufferRead;
                            else
                            {
                                AddresStart += (uint)BufferRead;
                            }
                        }
                        else
                        {
                            // With 2000 bytes the frames are 800 at AddresStart, 800 at
                            // AddresStart + 800, then 400 at AddresStart + 1600; unlike the reads,
                            // the last frame asks for exactly the remainder.
                            BufferRead1 = (int)(NumBytesToWrite - j);
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameOnBardDialer(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                1);
                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead1;
                        }





                        pb.Value = j;


                        Application.DoEvents();

                    }
                }


                return ritorno;
            }
            catch (Exception e)
            {

                return 0;
            }
        }

        /// <summary>
        /// Reads counter bytes from AddresStart into temp with ReadFrameNew, splitting anything
        /// over 800 bytes into successive frames. A counter of exactly 500000 routes every frame
        /// through ReadLongBuffer instead, and on a serial link (TipoComm 1) the open port is first
        /// emptied, closed and given 200 ms. Errors from pb are ignored. The result is the summed
        /// frame count, or 0 after a frame that adds nothing.
        /// </summary>
        private int LeggiPacketStruct(ref byte[] temp, uint AddresStart, uint counter)
        {

            uint NumBytesToRead;
            NumBytesToRead = counter;

            int ritorno = 0;

            try
            {
                pb.Maximum = (int)NumBytesToRead;
            }
            catch (Exception e1)
            { }
            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470
            channel.opt.addr = _myCanale.IPAddress;

            // Applies only on a serial link and only to the 500000-byte request; the port closed
            // here is left closed when this method returns.
            if (_myCanale.TipoComm == 1)
            {
                if (counter == 500000)
                {
                    //Taglio l'acceso alla seriale per dare aria al TCP di rispondere al LONGBUFFER
                    if (channel.port.IsOpen == true)
                    {
                        channel.port.DiscardInBuffer();
                        channel.port.Close();
                        Thread.Sleep(200);

                    }
                }
            }


            // Counts up to 800 take one call straight into temp; a 500000-byte request always goes
            // through the loop below, as 625 frames of 800 bytes.
            if ((uint)(NumBytesToRead) <= BufferRead)
            {
                if (counter != 500000)
                    ritorno = channel.ReadFrameNew(
                            AddresStart,
                            (ushort)NumBytesToRead,
                            ref temp,
                            0,
                            0,
                            0);
                else
                    ritorno = channel.ReadLongBuffer(
                            AddresStart,
                            (ushort)NumBytesToRead,
                            ref temp,
                            0,
                            0,
                            0);
            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToRead)
                {
                    int precedente = ritorno;
                    if (counter != 500000)
                        ritorno += channel.ReadFrameNew(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        0,
                        0);
                    else
                        ritorno += channel.ReadLongBuffer(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        0,
                        0);
                    // The comparison catches a frame that returns zero or a negative value: the
                    // running total does not grow, and the whole read is reported as 0 even if
                    // earlier frames succeeded.
                    if (ritorno <= precedente)
                    {
                        ritorno = 0;
                        break;
                    }

                    if ((i + 800) < NumBytesToRead)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        // Last chunk: only the bytes still missing are copied from data1, for
                        // example 400 of the 800 read when 2000 were asked for.
                        BufferRead1 = (uint)NumBytesToRead - i;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }

                    try
                    {
                        pb.Value = (int)i;
                    }
                    catch (Exception e1)
                    { }
                    Application.DoEvents();
                }
            }

            return ritorno;
        }

        /// <summary>
        /// Builds a request or response frame in the channel layout and appends its first 15 bytes
        /// to console as decimal values joined by dashes. The layout is a type byte, cluster,
        /// panel, command byte, three fixed bytes, a 16-bit count, a 32-bit address and a header
        /// CRC at offset 13. NumByte data bytes from Data[idx] and a data CRC follow. The 2048-byte
        /// frame limits NumByte to 2033, and the frame itself is not returned.
        /// </summary>
        private void DebugConsoleCommand(ref string console, uint Address, ushort NumByte, byte[] Data, uint idx, byte loc, byte AdrressCommand)
        {

            byte[] thismessageframe;
            byte[] temp1;

            thismessageframe = new byte[2048];
            temp1 = new byte[2048];

            if (loc == 0) thismessageframe[0] = 0x04;// richiesta
            else thismessageframe[0] = 0x02;// risposta


            thismessageframe[1] = Convert.ToByte(_myCanale.Cluster);

            thismessageframe[2] = Convert.ToByte(_myCanale.Panel);



            // Byte 3 is 0xA0 with AdrressCommand OR-ed in, so 0x05 gives 0xA5; a zero command
            // leaves 0xA0, the same as the first branch.
            thismessageframe[3] = Convert.ToByte(0xa0);
            if (AdrressCommand == 0)
                thismessageframe[3] = Convert.ToByte(0xa0);
            else
            {
                thismessageframe[3] = Convert.ToByte(0xa0);
                thismessageframe[3] = Convert.ToByte(thismessageframe[3] | Convert.ToByte(AdrressCommand));
            }



            thismessageframe[4] = Convert.ToByte(0x00);
            thismessageframe[5] = Convert.ToByte(0xff);
            thismessageframe[6] = Convert.ToByte(0xff);

            // The count goes low byte first: NumByte 800 (0x0320) gives 0x20 then 0x03.
            thismessageframe[7] = Convert.ToByte((NumByte & 0x00ff));
            thismessageframe[8] = Convert.ToByte((NumByte & 0xff00) >> 8);

            // The address is little-endian over four bytes: 0x00012345 becomes 0x45, 0x23, 0x01,
            // 0x00.
            thismessageframe[9] = Convert.ToByte((Address & 0x000000ff));
            thismessageframe[10] = Convert.ToByte((Address & 0x0000ff00) >> 8);
            thismessageframe[11] = Convert.ToByte((Address & 0x00ff0000) >> 16);
            thismessageframe[12] = Convert.ToByte((Address & 0xff000000) >> 24);

            // CRC of the 13 header bytes from offset 0, stored right after them.
            thismessageframe[13] = DrasaliaChannel.crc8_calc(thismessageframe, 13, 0);



            // Data must hold NumByte bytes from idx on, or this copy throws
            // IndexOutOfRangeException.
            for (int i = 0; i < NumByte; i++)
            {
                thismessageframe[i + 14] = Data[i + idx];
            }

            // Second CRC over the NumByte data bytes starting at offset 14.
            thismessageframe[14 + NumByte] = DrasaliaChannel.crc8_calc(thismessageframe, NumByte, 14);



            console += "Write frame: ";
            // Only bytes 0-14 are logged: the 14-byte header and the first data byte, or the data
            // CRC when NumByte is 0.
            for (byte cnt = 0; cnt < 15; cnt++)
            {
                console += thismessageframe[cnt].ToString() + "-";
            }
            console += Environment.NewLine;

        }

        /// <summary>
        /// Writes counter bytes from temp with WriteFrameNew, passing zero loc and command
        /// arguments, in one frame up to 800 bytes or in 800-byte frames with a final remainder. It
        /// moves pb through the byte count and pumps UI messages between frames. Returns the summed
        /// frame results, 0 if nothing was reported, and 0 on any exception, which is swallowed.
        /// </summary>
        private int ScriviPacketStruct(byte[] temp, uint AddresStart, ushort counter)
        {

            try
            {
                ushort NumBytesToWrite;
                NumBytesToWrite = (ushort)counter;

                int ritorno = 0;


                pb.Maximum = (int)NumBytesToWrite;
                int BufferRead = 800;
                if (_myCanale.TipoComm == 2)
                    BufferRead = 800; //1470
                channel.opt.addr = _myCanale.IPAddress;

                if (NumBytesToWrite <= BufferRead)
                {
                    ritorno = channel.WriteFrameNew(
                        AddresStart,
                        (ushort)NumBytesToWrite,
                        temp,
                        0,
                        0,
                        0);

                }
                else
                {

                    byte[] data1;

                    data1 = new byte[BufferRead];

                    int j = 0;
                    int BufferRead1 = 800;

                    // With 1700 bytes the frames are 800 at AddresStart, 800 at AddresStart + 800,
                    // then 100 at AddresStart + 1600, each from its own new 800-byte array.
                    while (j < NumBytesToWrite)
                    {
                        if ((int)(j + BufferRead) < NumBytesToWrite)
                        {
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameNew(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                0,
                                0);

                            // Checked on the running total, so a zero frame after an earlier
                            // successful one does not stop the loop.
                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += (int)BufferRead;
                            if ((int)(j + BufferRead) < NumBytesToWrite)
                                AddresStart += (uint)BufferRead;
                            else
                            {
                                AddresStart += (uint)BufferRead;
                            }
                        }
                        else
                        {
                            BufferRead1 = (int)NumBytesToWrite - j;
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                          
                                ritorno += channel.WriteFrameNew(
                                    AddresStart,
                                    (ushort)BufferRead1,
                                    data1,
                                    0,
                                    0,
                                    0);
                            
                            

                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead1;
                        }





                        pb.Value = j;


                        Application.DoEvents();

                    }
                }
                return ritorno;

            }
            catch (Exception e)
            {

                return 0;
            }
        }








        /// <summary>
        /// Picks the map file from the four version numbers and loads it into MappaRam, which
        /// supplies the device addresses used by the transfer methods. Only the combination 1, 1,
        /// 1, 1 has a file name, fw1_00.fw; for any other combination the name stays empty and the
        /// path handed to CaricaFileMap ends at the FW folder. Returns true only when CaricaFileMap
        /// succeeds. A failure shows the text that CercaStringa finds for id 243, and an exception
        /// returns false without a message.
        /// </summary>
        public bool CaricaAddress(ushort PrgMapVersion, ushort StructVersion, ushort CmdVersion, ushort RtMapVersion)
        {

            try
            {
                bool ritorno = false;
                string nomefilemappa = "";
                if ((PrgMapVersion == 1) && (StructVersion == 1) && (CmdVersion == 1) && (RtMapVersion == 1))
                {
                    nomefilemappa = "fw1_00.fw";

                }

                // The map folder is FW under the application's startup directory.
                if (DrasaliaFunction.CaricaFileMap(Application.StartupPath + "\\FW\\" + nomefilemappa, ref MappaRam) == false)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 117, true));
                }
                else
                {
                    ritorno = true;
                }

               
                return ritorno;

            }
            catch
            {
                return false;
            }



        }


        #region Frame

        /// <summary>
        /// Issues channel.SaveElement with 17 and the AdrressCommand, block and point bytes, in one
        /// call for up to 800 bytes or in a loop of 800-byte calls. In the loop each call gets the
        /// shared data1 array by ref, and its contents are then copied into temp at offset i, the
        /// same copying the read helpers do. The loop breaks off only if the running total is still
        /// 0.
        /// </summary>
        private int SaveElement(ref byte[] temp, uint AddresStart, uint counter, byte loc, byte AdrressCommand, byte block, byte point)
        {//070605 Modificasto per gestire numero di byte grandi

            uint NumBytesToWrite;
            NumBytesToWrite = counter;

            int ritorno = 0;

            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470

            channel.opt.addr = _myCanale.IPAddress;

            if ((uint)(NumBytesToWrite) <= BufferRead)
            {

                ritorno = channel.SaveElement(
                        AddresStart,
                        (ushort)NumBytesToWrite,
                        ref temp,
                        0,
                        17,
                        AdrressCommand, block, point);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToWrite)
                {
                    ritorno += channel.SaveElement(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        17,
                        AdrressCommand, block, point);

                    if (ritorno == 0)
                    {
                        break;
                    }





                    if ((i + 800) < NumBytesToWrite)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)(NumBytesToWrite - i);
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }



                    Application.DoEvents();
                }
            }
            return ritorno;
        }


        /// <summary>
        /// Reads counter bytes through ReadFrameGetPointRealTime, passing 12 with the
        /// AdrressCommand, block and point bytes. It makes either one call straight into temp or
        /// 800-byte calls copied into temp by offset, with the address advancing by 800 between
        /// them. A call that adds nothing ends the read with 0, and no progress bar is touched
        /// here.
        /// </summary>
        private int LeggiRealTimePoint(ref byte[] temp, uint AddresStart, uint counter, byte loc, byte AdrressCommand, byte block, byte point)
        {

            uint NumBytesToRead;
            NumBytesToRead = counter;

            int ritorno = 0;



            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470

            channel.opt.addr = _myCanale.IPAddress;

            if ((uint)(NumBytesToRead) <= BufferRead)
            {

                ritorno = channel.ReadFrameGetPointRealTime(
                        AddresStart,
                        (ushort)NumBytesToRead,
                        ref temp,
                        0,
                        12,
                        AdrressCommand, block, point);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToRead)
                {
                    int precedente = ritorno;
                    ritorno += channel.ReadFrameGetPointRealTime(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        12,
                        AdrressCommand, block, point);

                    if (ritorno <= precedente)
                    {
                        ritorno = 0;
                        break;
                    }




                    if ((i + 800) < NumBytesToRead)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)(NumBytesToRead - i);
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }



                    Application.DoEvents();
                }
            }
            return ritorno;
        }

        /// <summary>
        /// Public chunked read through ReadRegisterObject, passing 16 together with the command
        /// byte, numLow, numHigh, Cluster and Panel. Cluster and Panel are handed to the channel
        /// call here rather than taken from _myCanale. The result is the summed call results, or 0
        /// after a call that adds nothing, and temp needs counter bytes when the loop is used.
        /// </summary>
        public int LeggiRegisterObject(ref byte[] temp, uint AddresStart, uint counter, byte loc, byte AdrressCommand, byte numLow, byte numHigh, byte Cluster, byte Panel)
        {

            uint NumBytesToRead;
            NumBytesToRead = counter;

            int ritorno = 0;



            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470

            channel.opt.addr = _myCanale.IPAddress;

            if ((uint)(NumBytesToRead) <= BufferRead)
            {

                ritorno = channel.ReadRegisterObject(
                        AddresStart,
                        (ushort)NumBytesToRead,
                        ref temp,
                        0,
                        16,
                        AdrressCommand, numLow, numHigh, Cluster, Panel);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToRead)
                {
                    int precedente = ritorno;
                    ritorno += channel.ReadRegisterObject(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        16,
                        AdrressCommand, numLow, numHigh, Cluster, Panel);

                    if (ritorno <= precedente)
                    {
                        ritorno = 0;
                        break;
                    }




                    if ((i + 800) < NumBytesToRead)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)(NumBytesToRead - i);
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }



                    Application.DoEvents();
                }
            }
            return ritorno;
        }

        /// <summary>
        /// Calls channel.SetobjectStatus with 15 and the block, point, item, operation, value and
        /// Option arguments; no device address is passed to the channel. Counts up to 800 take one
        /// call on temp, while larger counts repeat 800-byte calls on data1 and copy its contents
        /// into temp by offset. The loop breaks off only if the running total is still 0.
        /// </summary>
        private int SetobjectStatus(ref byte[] temp, uint counter, byte loc, byte AdrressCommand, byte block, byte point, byte item, byte operation, byte value, ushort Option)
        {//070605 Modificasto per gestire numero di byte grandi

            uint NumBytesToWrite;
            NumBytesToWrite = counter;

            int ritorno = 0;

            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470

            channel.opt.addr = _myCanale.IPAddress;

            uint AddresStart = 0;

            if ((uint)(NumBytesToWrite) <= BufferRead)
            {

                ritorno = channel.SetobjectStatus(
                        (ushort)NumBytesToWrite,
                        ref temp,
                        0,
                        15,
                        AdrressCommand, block, point, item, operation, value, Option);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToWrite)
                {
                    ritorno += channel.SetobjectStatus(
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        15,
                        AdrressCommand, block, point, item, operation, value, Option);

                    if (ritorno == 0)
                    {
                        break;
                    }





                    if ((i + 800) < NumBytesToWrite)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)(NumBytesToWrite - i);
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }



                    Application.DoEvents();
                }
            }
            return ritorno;
        }
        #endregion

        /// <summary>
        /// Chunked read through ReadFrameNewModuleLoop with loc and AdrressCommand passed through,
        /// moving pb by the bytes copied. err collects a description made of the byte count, the
        /// address after a 0x prefix and a status word chosen from the final total. The result is
        /// that total, or 0 after a call that adds nothing.
        /// </summary>
        private int LeggiPacketStructModuleLoop(ref byte[] temp, uint AddresStart, uint counter, byte loc, byte AdrressCommand)
        {


            string err = "Leggo " + counter.ToString() + " byte a 0x" + DrasaliaFunction.ConvertAny2Any(AddresStart.ToString(), 10, 16);
                  
          
            uint NumBytesToRead;
            NumBytesToRead = counter;

            int ritorno = 0;



            pb.Maximum = (int)NumBytesToRead;
            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470
            channel.opt.addr = _myCanale.IPAddress;

            if ((uint)(NumBytesToRead) <= BufferRead)
            {

                ritorno = channel.ReadFrameNewModuleLoop(
                        AddresStart,
                        (ushort)NumBytesToRead,
                        ref temp,
                        0,
                        loc,
                        AdrressCommand);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToRead)
                {
                    int precedente = ritorno;
                    ritorno += channel.ReadFrameNewModuleLoop(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        loc,
                        AdrressCommand);
                    if (ritorno <= precedente)
                    {
                        ritorno = 0;
                        break;
                    }




                    if ((i + 800) < NumBytesToRead)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)NumBytesToRead - i;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }



                    pb.Value = (int)i;


                    Application.DoEvents();
                }
            }
            if (ritorno != 0) err += " Stato: OK";
            else err+=" Stato: Errore lettura";

          

          
            return ritorno;
        }

        /// <summary>
        /// Chunked write through WriteFrameNewModuleLoop with loc and AdrressCommand, using the
        /// same framing as ScriviPacketStruct. In the multi-frame path a 100 ms Thread.Sleep
        /// precedes each progress update, so 3200 bytes in four frames spend about 400 ms asleep on
        /// the calling thread. Exceptions are swallowed and give 0.
        /// </summary>
        private int ScriviPacketStructModuleLoop(byte[] temp, uint AddresStart, int counter, byte loc, byte AdrressCommand)
        {


            try
            {
                string err = "Scrivo " + counter.ToString() + " byte a 0x" + DrasaliaFunction.ConvertAny2Any(AddresStart.ToString(), 10, 16);
                int NumBytesToWrite;
                NumBytesToWrite = counter;

                int ritorno = 0;


                pb.Maximum = (int)NumBytesToWrite;
                int BufferRead = 800;
                if (_myCanale.TipoComm == 2)
                    BufferRead = 800; //1470
                channel.opt.addr = _myCanale.IPAddress;

                if (NumBytesToWrite <= BufferRead)
                {
                    ritorno = channel.WriteFrameNewModuleLoop(
                        AddresStart,
                        System.Convert.ToUInt16(NumBytesToWrite),
                        temp,
                        0,
                        loc,
                        AdrressCommand);

                }
                else
                {

                    byte[] data1;

                    data1 = new byte[BufferRead];

                    int j = 0;
                    int BufferRead1 = 800;

                    while (j < NumBytesToWrite)
                    {
                        if ((int)(j + BufferRead) < NumBytesToWrite)
                        {
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameNewModuleLoop(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                loc,
                                AdrressCommand);

                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead;
                            if ((int)(j + BufferRead) < NumBytesToWrite)
                                AddresStart += (uint)BufferRead;
                            else
                            {
                                AddresStart += (uint)BufferRead;
                            }
                        }
                        else
                        {
                            BufferRead1 = (int)(NumBytesToWrite - j);
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameNewModuleLoop(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                loc,
                                AdrressCommand);
                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead1;
                        }

                        Thread.Sleep(100);
                        pb.Value = j;
                        Application.DoEvents();
                    }
                }

                if (ritorno != 0) err += " Stato: OK";
                else err += " Stato: Errore Scrittura";

               
                return ritorno;

            }
            catch (Exception e)
            {

                return 0;
            }
        }

        /// <summary>
        /// Same chunked read as the three-argument overload, but it forwards loc and AdrressCommand
        /// to every ReadFrameNew call and has no 500000 long-buffer case. LeggiAction uses it with
        /// loc 0 and FromPanel, and its 3200 bytes take four calls at AddresStart, +800, +1600 and
        /// +2400.
        /// </summary>
        private int LeggiPacketStruct(ref byte[] temp, uint AddresStart, uint counter, byte loc, byte AdrressCommand)
        {

            string err = "Leggo " + counter.ToString() + " byte a 0x" + DrasaliaFunction.ConvertAny2Any(AddresStart.ToString(), 10, 16);
            uint NumBytesToRead;
            NumBytesToRead = counter;

            int ritorno = 0;

            try
            {
                pb.Maximum = (int)NumBytesToRead;
            }
            catch (Exception e1)
            { }
            int BufferRead = 800;
            if (_myCanale.TipoComm == 2)
                BufferRead = 800; //1470
            channel.opt.addr = _myCanale.IPAddress;

            if ((uint)(NumBytesToRead) <= BufferRead)
            {

                ritorno = channel.ReadFrameNew(
                        AddresStart,
                        (ushort)NumBytesToRead,
                        ref temp,
                        0,
                        loc,
                        AdrressCommand);

            }
            else
            {
                byte[] data1;

                data1 = new byte[BufferRead];




                uint i = 0;
                uint BufferRead1 = 800; //max buffer simulatore

                while (i < NumBytesToRead)
                {
                    int precedente = ritorno;
                    ritorno += channel.ReadFrameNew(
                        AddresStart,
                        (ushort)BufferRead1,
                        ref data1,
                        0,
                        loc,
                        AdrressCommand);
                    if (ritorno <= precedente)
                    {
                        ritorno = 0;
                        break;
                    }

                    if ((i + 800) < NumBytesToRead)
                    {
                        AddresStart += (uint)BufferRead;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += System.Convert.ToUInt16(BufferRead);
                    }
                    else
                    {
                        BufferRead1 = (uint)NumBytesToRead - i;
                        Buffer.BlockCopy(data1, 0, temp, (int)i, (int)BufferRead1);
                        i += BufferRead1;
                        AddresStart += (ushort)BufferRead1;
                    }

                    pb.Value = (int)i;
                    Application.DoEvents();
                }
            }
            return ritorno;
        }


        /// <summary>
        /// Chunked write forwarding loc and AdrressCommand to WriteFrameNew, used by ScriviAction.
        /// Unlike the three-argument overload it leaves pb alone and only pumps UI messages between
        /// frames. Returns the summed frame results, or 0 when nothing was reported or an exception
        /// was swallowed.
        /// </summary>
        private int ScriviPacketStruct(byte[] temp, uint AddresStart, int counter, byte loc, byte AdrressCommand)
        {

            try
            {
                string err= "Scrivo " + counter.ToString() + " byte a 0x" + DrasaliaFunction.ConvertAny2Any(AddresStart.ToString(), 10, 16);
                int NumBytesToWrite;
                NumBytesToWrite = counter;

                int ritorno = 0;


                
                int BufferRead = 800;
                if (_myCanale.TipoComm == 2)
                    BufferRead = 800; //1470
                channel.opt.addr = _myCanale.IPAddress;

                if (NumBytesToWrite <= BufferRead)
                {
                    ritorno = channel.WriteFrameNew(
                        AddresStart,
                        System.Convert.ToUInt16(NumBytesToWrite),
                        temp,
                        0,
                        loc,
                        AdrressCommand);

                }
                else
                {

                    byte[] data1;

                    data1 = new byte[BufferRead];

           

                    int j = 0;
                    int BufferRead1 = 800;

                    while (j < NumBytesToWrite)
                    {
                        if ((int)(j + BufferRead) < NumBytesToWrite)
                        {
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameNew(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                loc,
                                AdrressCommand);

                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead;
                            if ((int)(j + BufferRead) < NumBytesToWrite)
                                AddresStart += (uint)BufferRead;
                            else
                            {
                                AddresStart += (uint)BufferRead;
                            }
                        }
                        else
                        {
                            BufferRead1 = (int)(NumBytesToWrite - j);
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);
                            ritorno += channel.WriteFrameNew(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                loc,
                                AdrressCommand);
                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead1;
                        }

                        Application.DoEvents();

                    }
                }
                if (ritorno != 0) err += " Stato: OK";
                else err += " Stato: Errore Scrittura";

                return ritorno;
                
            }
            catch (Exception e)
            {

                return 0;
            }
        }


        /// <summary>
        /// Writes counter bytes, sending a single frame of up to 800 bytes through
        /// channel.WritePilotaggio with temp by ref. Larger counts are sent as 800-byte
        /// WriteFrameNew frames with loc and AdrressCommand, exactly as ScriviPacketStruct does.
        /// Exceptions are swallowed and give 0.
        /// </summary>
        private int ScriviPilotaggio(ref byte[] temp, uint AddresStart, int counter, byte loc, byte AdrressCommand)
        {

            try
            {
                string err = "Scrivo " + counter.ToString() + " byte a 0x" + DrasaliaFunction.ConvertAny2Any(AddresStart.ToString(), 10, 16);
                int NumBytesToWrite;
                NumBytesToWrite = counter;

                int ritorno = 0;



                int BufferRead = 800;
                if (_myCanale.TipoComm == 2)
                    BufferRead = 800; //1470
                channel.opt.addr = _myCanale.IPAddress;

                if (NumBytesToWrite <= BufferRead)
                {
                    ritorno = channel.WritePilotaggio(
                        AddresStart,
                        System.Convert.ToUInt16(NumBytesToWrite),
                        ref temp, 
                        0,
                        loc,
                        AdrressCommand);

                }
                else
                {

                    byte[] data1;

                    data1 = new byte[BufferRead];



                    int j = 0;
                    int BufferRead1 = 800;

                    while (j < NumBytesToWrite)
                    {
                        if ((int)(j + BufferRead) < NumBytesToWrite)
                        {
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);

                            ritorno += channel.WriteFrameNew(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                loc,
                                AdrressCommand);

                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead;
                            if ((int)(j + BufferRead) < NumBytesToWrite)
                                AddresStart += (uint)BufferRead;
                            else
                            {
                                AddresStart += (uint)BufferRead;
                            }
                        }
                        else
                        {
                            BufferRead1 = (int)(NumBytesToWrite - j);
                            data1 = new byte[BufferRead];
                            Buffer.BlockCopy(temp, j, data1, 0, BufferRead1);
                            ritorno += channel.WriteFrameNew(
                                AddresStart,
                                (ushort)BufferRead1,
                                data1,
                                0,
                                loc,
                                AdrressCommand);
                            if (ritorno == 0)
                            {
                                break;
                            }

                            j += BufferRead1;
                        }

                        Application.DoEvents();

                    }
                }
                if (ritorno != 0) err += " Stato: OK";
                else err += " Stato: Errore Scrittura";

                return ritorno;

            }
            catch (Exception e)
            {

                return 0;
            }
        }



    }

}
