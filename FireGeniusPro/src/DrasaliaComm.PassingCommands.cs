/*
 * Moves loop-module data between the Tag_RAM_Globale structure passed by ref and a loop module, by
 * filling byte buffers for the packet write routines and decoding buffers returned by the packet
 * read routines. Each method first points the shared _myCanale at the target, changing its cluster
 * only when CambiaClusterCanele is set and always setting its panel to the node's Hornet address
 * or to 0. ScriviPassingCMD and LeggiPassingCMD share command code 65030 and a 266-byte layout;
 * LeggiVarius decodes a 1958-byte block and ScriviSaveElement sends a 76-byte packet. Each returns
 * false when its main transfer result is not positive or an exception occurs.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {

        /// <summary>
        /// Sends the stored passing command of one loop port to the module. FromPanel selects the
        /// LoopModulePrg port and HowManyPanel the PassingCmd slot, so an out-of-range value makes
        /// the indexing throw and the catch return false. ByLoopCmd chooses the payload after the
        /// 8-byte header: 0 sends memory address and byte count, 1 sends only the first data byte,
        /// and any other value leaves bytes 8 onward at zero. Returns true only when the write
        /// reports a positive result.
        /// </summary>
        public bool ScriviPassingCMD(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel,
                                  byte Cluster, byte Panel,
                                 bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, byte ByLoopCmd)
        {
            try
            {
                bool RitornoFunzione = true;
                bool RitornaFunzioneAdrArray = (HowManyPanel != 0);
                // 266 bytes matches the length passed to the write below and the layout
                // LeggiPassingCMD decodes; a new array is zero-filled, so any byte not set below
                // goes out as 0.
                byte[] bufferRet = new byte[266];
                ASCIIEncoding a = new ASCIIEncoding();
                byte HowManyPannels = 0;

                // prendo il cluster e il canale corrente

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // la DLL di comunicazione deve inviare a quale port l'hotnet linkata...
                if (DaHornetGateway)
                {
                    // The gateway address comes from the node being addressed (Cluster, Panel),
                    // not from the HornetGateway parameter.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (HowManyPanel == 255)
                {
                    HowManyPannels = 1;
                }

                else
                {
                    HowManyPannels = (byte)(FromPanel + HowManyPanel);
                }

                UInt32 CmdCode;
                int RetB;
                int ret;
                CmdCode = 65030; //QEXAR_ADDRESS_COMMAND

                byte IndPortPassing;
                byte IndFromCmdPassing;

                // FromPanel is also passed as the port argument of the write, while HowManyPanel
                // only picks which stored command slot is sent.
                IndPortPassing = FromPanel;
                IndFromCmdPassing = HowManyPanel;
                // Byte 0 is sent as 0; LeggiPassingCMD reads this position back as Status.
                bufferRet[0] = 0;
                bufferRet[1] =
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        PassingOptions.Loop;
                // Command goes out low byte first over bytes 2 and 3: for Command 300, byte 2 =
                // 300 % 256 = 44 and byte 3 = 300 / 256 = 1.
                bufferRet[2] =
                    (byte)
                        (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing]
                             .Command%256);
                bufferRet[3] =
                    (byte)
                        (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing]
                             .Command/256);
                // Bytes 4 to 7 carry the four Address bytes in array order.
                bufferRet[4] =
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[0];
                bufferRet[5] =
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[1];
                bufferRet[6] =
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[2];
                bufferRet[7] =
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[3];
                if (ByLoopCmd == 0)
                {
                    // Memory mode puts the start address in bytes 8-9 and the byte count in bytes
                    // 10-11, each low byte first; an Address of 0x0120 gives 0x20 then 0x01.
                    bufferRet[8] =
                        (byte)
                            (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing]
                                 .Bytes.ByMemory.Address%256);
                    bufferRet[9] =
                        (byte)
                            (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing]
                                 .Bytes.ByMemory.Address/256);
                    bufferRet[10] =
                        (byte)
                            (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing]
                                 .Bytes.ByMemory.NumByte%256);
                    bufferRet[11] =
                        (byte)
                            (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing]
                                 .Bytes.ByMemory.NumByte/256);
                }
                else if (ByLoopCmd == 1)
                {
                    // Mode 1 sends only Data[0] at byte 8; bytes 9 onward stay zero.
                    bufferRet[8] =
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                            Bytes.ByMemory.Data[0];
                }



                // The full 266-byte buffer is written whatever the chosen mode filled, with the
                // port index as the last argument.
                RetB =
                    ScriviPacketStructModuleLoop(bufferRet, CmdCode, 266, 0,
                                            Convert.ToByte(IndPortPassing));

                // RitornoFunzione reflects whether the packet write returned more than zero.
                RitornoFunzione = (RetB > 0);
                return RitornoFunzione;



            }
            catch (Exception e)
            {
                // Any exception, including an out-of-range index into the panel structure, is
                // shown in a modal message box, so the call blocks until the user closes it, and
                // the method then reports failure.
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the 1958-byte status block (command 10013) of one loop port and, only when the
        /// read reports a positive result, unpacks it into the Various entry selected by
        /// HowManyPanel under the port selected by FromPanel. The panel structure is written only
        /// after a successful read; a failed read or any exception returns false.
        /// </summary>
        public bool LeggiVarius(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel,
                                  byte Cluster, byte Panel,
                                 bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                int i = 0;
                bool RitornoFunzione = true;
                bool RitornaFunzioneAdrArray = (HowManyPanel != 0);
                byte[] bufferRet = new byte[1958];
                ASCIIEncoding a = new ASCIIEncoding();
                byte HowManyPannels = 0;

                // Layout consumed below: 240 records of 8 bytes (1920), 4 mask bytes, 30 single
                // bytes and 4 trailing bytes, 1920 + 4 + 30 + 4 = 1958, so the running index i
                // ends exactly at the buffer end.
                const int dataLen = 1958;

                // prendo il cluster e il canale corrente

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // la DLL di comunicazione deve inviare a quale port l'hotnet linkata...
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
                    HowManyPannels = 1;
                }

                else
                {
                    HowManyPannels = (byte)(FromPanel + HowManyPanel);
                }

                UInt32 CmdCode;
                int RetB;
                int ret;
                CmdCode = 10013; //QEXAR_ADRESS_VARIOUS

                byte IndPortPassing;
                byte IndFromCmdPassing;

                IndPortPassing = FromPanel;
                IndFromCmdPassing = HowManyPanel;


                // bufferRet is passed by ref, so the read may replace the array as well as fill
                // it.
                RetB = LeggiPacketStructModuleLoop(ref bufferRet, CmdCode, dataLen, 0,
                                            Convert.ToByte(IndPortPassing));

                if (RetB > 0)
                {
                    int k = 0;


                    // Each pass decodes one 8-byte point record at offset i = 8 * k and then
                    // advances i by 8.
                    for (k = 0; k < 240; k++)
                    {
                        // The serial number is big-endian, unlike the low-byte-first words of the
                        // passing-command layout: bytes 0x01 0x02 0x03 0x04 give
                        // ((1*256+2)*256+3)*256+4 = 16909060.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                            TpPoint[k].SerialNumeber =
                            Convert.ToUInt32(
                                ((Convert.ToUInt32(bufferRet[i])*256 + bufferRet[i + 1])*256 + bufferRet[i + 2])*256) +
                            bufferRet[i + 3];

                        // Bytes 4 to 7 of the record map one to one onto Father, Logical, Type and
                        // Info.byByte.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                            TpPoint[k].Father = bufferRet[i + 4];

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                            TpPoint[k].Logical = bufferRet[i + 5];

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                            TpPoint[k].Type = bufferRet[i + 6];

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                            TpPoint[k].Info.byByte = bufferRet[i + 7];

                        i += 8;
                    }

                    // After the 240 records i is 1920, so the address mask comes from bytes 1920
                    // to 1923.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        AddrMask[0] = bufferRet[i];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        AddrMask[1] = bufferRet[i + 1];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        AddrMask[2] = bufferRet[i + 2];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        AddrMask[3] = bufferRet[i + 3];

                    i += 4;

                    // The 30 Double bytes occupy offsets 1924 to 1953; i advances one byte per
                    // entry and so reaches 1954.
                    for (k = 0; k < 30; k++)
                    {
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                            Double[k] = bufferRet[i];
                        i++;
                    }

                    // The last four bytes, 1954 to 1957, give Phase, Current, Idx and
                    // ErrorCounter.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        Phase = bufferRet[i];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        Current = bufferRet[i + 1];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].Idx
                        = bufferRet[i + 2];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Various[IndFromCmdPassing].
                        ErrorCounter = bufferRet[i + 3];
                      
                   
                }
                else
                {
                    // A non-positive read result leaves the Various entry untouched.
                    return false;
                }



                return RitornoFunzione;



            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads a 266-byte passing-command reply (command 65030) into PassingCmd slot HowManyPanel
        /// of port FromPanel. The 8-byte header is decoded first, then the freshly decoded Command
        /// selects how bytes 8 to 263 are read, and bytes 264 and 265 give the error and byte
        /// counters. Command 7 can trigger a second read of voltage, current and resistance.
        /// Returns false when the first read result is not positive or an exception occurs.
        /// </summary>
        public bool LeggiPassingCMD(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel,
                                  byte Cluster, byte Panel,
                                 bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                UInt16 i, j;
                bool RitornoFunzione = true;
                bool RitornaFunzioneAdrArray = (HowManyPanel != 0);
                byte[] bufferRet = new byte[266];
                ASCIIEncoding a = new ASCIIEncoding();
                byte HowManyPannels = 0;


                // prendo il cluster e il canale corrente

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // la DLL di comunicazione deve inviare a quale port l'hotnet linkata...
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
                    HowManyPannels = 1;
                }

                else
                {
                    HowManyPannels = (byte)(FromPanel + HowManyPanel);
                }

                UInt32 CmdCode;
                int RetB;
                int ret;
                // Same command code and 266-byte length as ScriviPassingCMD, so the header fields
                // decoded below mirror the bytes it sends.
                CmdCode = 65030; //QEXAR_ADDRESS_COMMAND

                byte IndPortPassing;
                byte IndFromCmdPassing;

                IndPortPassing = FromPanel;
                IndFromCmdPassing = HowManyPanel;

                UInt32 dataLen = 266;

                RetB = LeggiPacketStructModuleLoop(ref bufferRet, CmdCode, dataLen, 0,
                                            Convert.ToByte(IndPortPassing));
                byte A;
                // A is taken before the reply is decoded, so it holds the Address[0] already
                // stored in the structure; case 103 refreshes it from the reply, while cases 2, 3
                // and 8 use this earlier value.
                A =
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[0];



                if (RetB > 0)
                {
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Status = bufferRet[0];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        PassingOptions.Loop = bufferRet[1];
                    // Command is rebuilt low byte first, mirroring ScriviPassingCMD: bytes 44 and
                    // 1 give 44 + 1*256 = 300.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Command = (UInt16)(bufferRet[2] + bufferRet[3] * 256);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[0] = bufferRet[4];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[1] = bufferRet[5];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[2] = bufferRet[6];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        Address[3] = bufferRet[7];

                    // The payload starts at byte 8, right after the status, loop, command and four
                    // address bytes.
                    i = 8;


                    // The switch uses the Command just decoded from this reply, not the value held
                    // before the read.
                    switch (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                        IndFromCmdPassing].Command)
                    {
                        case 100:
                            // Command 100 reads memory address and byte count as low-byte-first
                            // words at 8-11, then copies a fixed 128 data bytes from offsets 12 to
                            // 139.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                IndFromCmdPassing].Bytes.ByMemory.Address =
                                (UInt16)(bufferRet[i] + bufferRet[i + 1]*256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                IndFromCmdPassing].Bytes.ByMemory.NumByte =
                                (UInt16)(bufferRet[i + 2] + bufferRet[i + 3]*256);
                            i += 4;
                            for (j = 0; j < 128; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByMemory.Data[j] = bufferRet[i + j];
                            }

                            break;

                        case 102:
                            // Command 102 copies 256 bytes, offsets 8 to 263, into ByPower.Data.
                            for (j = 0; j < 256; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByPower.Data[j] = bufferRet[i + j];
                            }
                            break;

                        case 101:
                            // Command 101 copies the same 256-byte span into ByDirty.Data.
                            for (j = 0; j < 256; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByDirty.Data[j] = bufferRet[i + j];
                            }
                            break;

                        case 103:
                            UInt16 k = 0;
                            // Command 103 fills ByALARM_COUNTER.Data[A] to Data[A+127] with 128
                            // low-byte-first words from bytes 8 to 263, k stepping 0, 2, 4 up to
                            // 254; with A up to 255, Data needs up to 383 entries or the indexing
                            // throws and the catch returns false.
                            A =
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Address[0];
                            for (j = A; j < A + 128; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByALARM_COUNTER.Data[j] =
                                    (UInt16)(bufferRet[i + k] + bufferRet[i + k + 1]*256);
                                k = (UInt16)(k + 2);
                            }
                            break;

                        // Commands 3, 2 and 8 decode the same 128 words into ByDirty.Data starting
                        // at slot A, with A as captured before the reply was decoded.
                        case 3:
                            UInt16 kk = 0;
                            for (j = A; j < A + 128; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByDirty.Data[j] =
                                    (UInt16)(bufferRet[i + kk] + bufferRet[i + kk + 1]*256);
                                kk = (UInt16)(kk + 2);
                            }
                            break;

                        case 2:
                            UInt16 kkk = 0;
                            for (j = A; j < A + 128; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByDirty.Data[j] =
                                    (UInt16)(bufferRet[i + kkk] + bufferRet[i + kkk + 1]*256);
                                kkk = (UInt16)(kkk + 2);
                            }
                            break;

                        case 8:
                            UInt16 kkkk = 0;
                            for (j = A; j < A + 128; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByDirty.Data[j] =
                                    (UInt16)(bufferRet[i + kkkk] + bufferRet[i + kkkk + 1]*256);
                                kkkk = (UInt16)(kkkk + 2);
                            }
                            break;

                        case 7:
                            // Command 7: when DrasaliaFunction.IsBitSet reports bit 1 of the
                            // decoded loop options, byte 8 is stored as the port's TempID_ED300;
                            // otherwise a separate 6-byte read follows.
                            if (
                                DrasaliaFunction.IsBitSet(
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                        IndFromCmdPassing].PassingOptions.Loop, 1))
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].TempID_ED300 =
                                    bufferRet[i];
                            }
                            else
                            {
                                uint CmdCodeVoltageCurrentRes = 65024;
                                uint dataLenVoltageCurrentRes = 6;
                                // The second reply goes into a fresh 266-byte array, so after the
                                // switch ErrorCounter and ByteCounter come from bytes 264 and 265
                                // of this new buffer, not of the first reply.
                                bufferRet = new byte[266];
                                // This result replaces RetB but not RitornoFunzione, so when only
                                // this read fails the method still returns true and Voltage,
                                // Current and Resistence keep their old values.
                                RetB =
                                    LeggiPacketStructModuleLoop(ref bufferRet, CmdCodeVoltageCurrentRes,
                                                                dataLenVoltageCurrentRes, 0, Convert.ToByte(IndPortPassing));
                                if (RetB > 0)
                                {
                                    // The three values are low-byte-first words in bytes 0-1, 2-3
                                    // and 4-5; bytes 0xE8 0x03 give 1000.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Voltage =
                                        (UInt16)(bufferRet[0] + bufferRet[1]*256);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Current =
                                        (UInt16)(bufferRet[2] + bufferRet[3]*256);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].Resistence =
                                        (UInt16)(bufferRet[4] + bufferRet[5]*256);
                                }
                            }
                            break;

                        default:
                            // Any other command copies 128 bytes, offsets 8 to 135, into
                            // ByMemory.Data without reading an address or count.
                            for (j = 0; j < 128; j++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[
                                    IndFromCmdPassing].Bytes.ByMemory.Data[j] = bufferRet[i + j];
                            }
                            break;
                    }

                    // The last two bytes of the 266-byte reply are the error counter and byte
                    // counter, stored for every command.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        ErrorCounter = bufferRet[264];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[IndPortPassing].PassingCmd[IndFromCmdPassing].
                        ByteCounter = bufferRet[265];

                }
                else
                {
                    return false;
                }



                return RitornoFunzione;



            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the node's panel label, a second string field and eventString into the caller's
        /// buffer, then sends it as a 76-byte save-element packet (command 1073152) on port 0
        /// together with block and point. On success the caller's bufferRet is replaced by a new
        /// zero-filled 76-byte array; on failure it keeps the filled contents and false is
        /// returned.
        /// </summary>
        public bool ScriviSaveElement(ref Tag_RAM_Globale _SP_RAM, ref byte[] bufferRet, byte Module, byte block,
                                     byte point,
                                    byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway,
                                    byte HornetGateway, string eventString)
        {
            try
            {
                bool RitornoFunzione = true;
                bool RitornaFunzioneAdrArray = false;
                byte[] bufferApp = new byte[76];
                ASCIIEncoding a = new ASCIIEncoding();
                byte HowManyPannels = 0;

                // prendo il cluster e il canale corrente

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // la DLL di comunicazione deve inviare a quale port l'hotnet linkata...
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                UInt32 CmdCode;
                int RetB;
                int ret;


                CmdCode = 1073152; //QE_FSC300_SAVE_ELEMENT


                byte IndPortPassing;

                // The port index is fixed at 0 here, whereas the passing-command methods use
                // FromPanel.
                IndPortPassing = 0;


                // String fields go at offsets 8, 28 and 48; the label is passed with its own
                // length, the middle field with 0 and eventString with a fixed 18.
                ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Label, ref bufferRet, 8,
                              _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Label.Length);
                ScriviStringa("", ref bufferRet, 28, 0);
                ScriviStringa(eventString, ref bufferRet, 48, 18);

                // SaveElement receives the filled buffer by ref with the 76-byte length, port 0
                // and the block and point indexes.
                RetB = SaveElement(ref bufferRet, CmdCode, 76, 0, Convert.ToByte(IndPortPassing), block, point);

                if (RetB > 0)
                {
                    // The caller's array is swapped for bufferApp, a fresh zero-filled 76-byte
                    // array, so after a successful send the caller sees a cleared buffer rather
                    // than the data just sent.
                    bufferRet = bufferApp;
                }

                else
                {
                    return false;
                }


                return RitornoFunzione;



            }
            catch (Exception e)
            {
                // As in the other methods, an exception becomes a modal message and a false
                // result, so the caller cannot tell a failed send from an exception.
                MessageBox.Show(e.Message);
                return false;
            }
        }


    }
}
