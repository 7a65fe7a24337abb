/*
 * Builds fixed-layout binary images of loop-module settings and writes them into panel RAM through
 * the shared channel, together with helpers that read and write NUL-terminated UTF-8 text fields
 * in byte buffers. ScriviModuloLoop serializes one module from the _SP_RAM tree into a 29124-byte
 * block and places it at a per-module offset from MappaRam.LoopModulePrg. ScriviUpdateCanModule
 * sets two adjacent bits in a 40-byte update mask and can send it to MappaRam.UpdateCanModule.
 * ScriviUnInfoModuloLoop rewrites only the first 10 bytes of such a module block. Both public
 * writers change _myCanale before sending, and those changes remain after the call returns.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SounderSequenceManager;
using System.Runtime.CompilerServices;
namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        #region "LOOP e campo Modulo"
        /// <summary>
        /// Sets the bits at positions FromPanel and FromPanel+1 inside one 32-bit little-endian
        /// word of buffer, chosen by Scheda, then sends all 40 bytes when write is true. Each call
        /// reads the word back from buffer before setting bits, so several calls with write false
        /// can build up a mask that a final call with write true sends.
        /// </summary>
        public bool ScriviUpdateCanModule(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, byte Scheda, ref byte[] buffer, bool write)//write = se devo scrivere imminente
        {
            try
            {
                bool risposta = true;
                bool FromHM = (HowManyPanel == 0) ? false : true;
                // HowManyPanel 0 is treated as 1. This value only feeds numPanel, which this
                // method does not use afterwards.
                if (HowManyPanel == 0) HowManyPanel = 1;
                // When routing through a Hornet gateway, the channel's panel field takes that
                // node's Hornet address; otherwise it is reset to 0. This field is not restored
                // afterwards.
                if (DaHornetGateway) _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address; else _myCanale.Panel = 0;
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int numPanel = 0;
                // The byte cast wraps the sum. For example, FromPanel 250 with HowManyPanel 10
                // gives 260, which becomes 4.
                if (HowManyPanel == 255) numPanel = 29124; else numPanel = (byte)(FromPanel + HowManyPanel);
                uint address = 0;
                int L = 0;
                int count = 0;
                // Every branch below writes into the same 40-byte mask, which is sent to this
                // single address.
                address = MappaRam.UpdateCanModule;
                count = 0;
                uint i = 0;
                byte[] x = new byte[4];
                // Word offsets by Scheda: 1→0, 0→4 (copied to 4, 8 and 12), 2→16, 3→20, 7 and
                // 10→24, 6→28, 8→32. Any other Scheda changes nothing but can still send the
                // buffer. The buffer must hold at least 40 bytes.
                if (Scheda == 1)
                {
                    i = 0;
                    // The existing word is read first, so bits set by earlier calls are kept. For
                    // example, FromPanel 3 ORs 0x18 (bits 3 and 4) into the word.
                    i = BitConverter.ToUInt32(buffer, (Int32)0);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    // Convert.ToByte throws OverflowException when FromPanel is 255. The catch
                    // below shows the message and returns false.
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 0)
                {
                    i = 0;
                    // Only the word at offset 4 is read. Its updated value is then written to
                    // offsets 4, 8 and 12, so any different bits already stored at 8 or 12 are
                    // replaced.
                    i = BitConverter.ToUInt32(buffer, (Int32)4);//Dopo 4 spie rosse c'è il numero nuovo di sonda
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    count = count + 4;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                    count = count + 4;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                    count = count + 4;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 2)
                {
                    i = 0;
                    i = BitConverter.ToUInt32(buffer, (Int32)16);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    count = count + 16;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 3)
                {
                    i = 0;
                    i = BitConverter.ToUInt32(buffer, (Int32)20);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    count = count + 20;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 7)
                {
                    i = 0;
                    i = BitConverter.ToUInt32(buffer, (Int32)24);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    count = count + 24;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 10)
                {
                    i = 0;
                    // Uses the same word at offset 24 as Scheda 7. It also sets bit 1 of the
                    // lowest byte, which is bit 1 of the word.
                    i = BitConverter.ToUInt32(buffer, (Int32)24);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    x[0] = AnchiseFunction.SetBit(x[0], 1, true);
                    count = count + 24;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 6)
                {
 
                    i = 0;
                    i = BitConverter.ToUInt32(buffer, (Int32)28);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    count = count + 28;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                else if (Scheda == 8)
                {
                    i = 0;
                    i = BitConverter.ToUInt32(buffer, (Int32)32);
                    i = AnchiseFunction.SetBit32(i, FromPanel, true);
                    i = AnchiseFunction.SetBit32(i, Convert.ToByte(FromPanel + 1), true);
                    x = BitConverter.GetBytes(i);
                    count = count + 32;
                    buffer[count] = x[0]; 
                    buffer[count + 1] = x[1];
                    buffer[count + 2] = x[2];
                    buffer[count + 3] = x[3];
                }
                // 40 bytes covers the highest word, at offset 32 through 35, plus the padding up
                // to 40.
                if (write) L = ScriviPacketStruct(buffer, address, (UInt16)40);
                // When write is false, L stays 0, so the method returns false even though buffer
                // was updated.
                risposta = risposta && (L > 0);

                return risposta;
            }
            catch (Exception e)
            {
                // Any exception, including an out-of-range Cluster, Panel or buffer index, is
                // shown in a message box and reported as false.
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Serializes loop module FromPanel of node LanCluster[Cluster].Nodo[Panel] into a fresh
        /// 29124-byte image. The image holds a 10-byte head followed by two loop records spaced
        /// 14556 bytes apart. It is then written to that module's slot in panel RAM.
        /// </summary>
        public bool ScriviModuloLoop(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 19);
                byte[] sendbuffer = new byte[0];
                bool risposta = true;
                bool FromHM = (HowManyPanel == 0) ? false : true;
                if (HowManyPanel == 0)  HowManyPanel = 1;
                // One module image is 29124 bytes. The same figure is the per-module stride in the
                // target address and the packet length.
                sendbuffer = new byte[29124];
                if (DaHornetGateway) _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address; else _myCanale.Panel = 0;
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                int numPanel = 0;
                // Same wrap-around rule as in ScriviUpdateCanModule. numPanel only decides whether
                // the loop runs at all (FromPanel < numPanel).
                if (HowManyPanel == 255) numPanel = 29124; else numPanel = (byte)(FromPanel + HowManyPanel);
                pb.Maximum = 29124;
                uint address = 0;
                int L = 0;
                int count = 0;
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                // The return at the end of the first pass means each call serializes and writes
                // only the module at index FromPanel.
                for (int i = FromPanel; i < numPanel; i++)
                {
                    byte[] tempSernum = new byte[4];
                    AnchiseFunction.AddressUiToByte(ref tempSernum, _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.SerialNumber);
                    // The serial number goes to absolute bytes 0 to 3. count is still 0 on the
                    // first pass, so these bytes line up with the head.
                    for (byte x = 0; x < tempSernum.Length; x++) sendbuffer[x] = tempSernum[x];
                    // Bytes 4, 5 and 7 stay zero. The enrolled flag sits at byte 6.
                    sendbuffer[count + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled; count = count + 8;
                    // The CAN channel goes at byte 8, and count becomes 10. These 10 head bytes
                    // are the span that ScriviUnInfoModuloLoop rewrites on its own.
                    sendbuffer[count] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].CanChannel; count = count + 2;
                    if (risposta)
                    {
                        // e selects loop 0 or loop 1 of the module. Each loop record starts at 10
                        // + e*14556.
                        for (byte e = 0; e < 2; e++)
                        {
                            // count is passed by ref, so the device data written here moves count
                            // forward to where the loop label begins.
                            ScriviDevice(ref _SP_RAM, ref sendbuffer, ref count, 0, 0, 241, i, e, Cluster, Panel);
                            ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].Label, ref sendbuffer, count);
                            // The label always takes cMaxPatLenght bytes, whatever the text
                            // length, so the later fields keep fixed offsets.
                            count += cMaxPatLenght;
                            sendbuffer[count] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].Type; count++;
                            byte campo8bit = 0;
                            campo8bit = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].LoopFlags.EvalDirty;
                            // Each flag source counts only through its bit 0. The six sources map
                            // to bits 0 to 5 of one byte, which are ORed into a byte that starts
                            // at zero in the fresh buffer.
                            if (AnchiseFunction.IsBitSet(campo8bit, 0)) sendbuffer[count] = AnchiseFunction.SetBit(sendbuffer[count], 0, true);//0
                            campo8bit = 0;
                            campo8bit = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].LoopFlags.SkipNotEnrolled;
                            if (AnchiseFunction.IsBitSet(campo8bit, 0)) sendbuffer[count] = AnchiseFunction.SetBit(sendbuffer[count], 1, true);//1
                            campo8bit = 0;
                            campo8bit = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].LoopFlags.DoppioDriving;
                            if (AnchiseFunction.IsBitSet(campo8bit, 0)) sendbuffer[count] = AnchiseFunction.SetBit(sendbuffer[count], 2, true);//2
                            campo8bit = 0;
                            campo8bit = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].LoopFlags.ReCheckLoop;
                            if (AnchiseFunction.IsBitSet(campo8bit, 0)) sendbuffer[count] = AnchiseFunction.SetBit(sendbuffer[count], 3, true);//3
                            campo8bit = 0;
                            campo8bit = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].LoopFlags.Wires;
                            if (AnchiseFunction.IsBitSet(campo8bit, 0)) sendbuffer[count] = AnchiseFunction.SetBit(sendbuffer[count], 4, true);//4
                            campo8bit = 0;
                            campo8bit = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].LoopFlags.Enrolled;
                            if (AnchiseFunction.IsBitSet(campo8bit, 0)) sendbuffer[count] = AnchiseFunction.SetBit(sendbuffer[count], 5, true);//5
                            sendbuffer[count + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].MaxNumLedOn;
                            sendbuffer[count + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].MaxNumRemoteOn;
                            // count skips the flag byte and the two counters that follow it.
                            count = count + 3;
                            // InimPhy fields are stored as 16-bit little-endian values, low byte
                            // first. For example, 1000 gives 1000 % 256 = 232 and then 1000 / 256
                            // = 3.
                            sendbuffer[count] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TH1 % 256);
                            sendbuffer[count + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TH1 / 256);
                            sendbuffer[count + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TH0 % 256);
                            sendbuffer[count + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TH0 / 256);
                            sendbuffer[count + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TL1 % 256);
                            sendbuffer[count + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TL1 / 256);
                            sendbuffer[count + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TL0 % 256);
                            sendbuffer[count + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TL0 / 256);
                            sendbuffer[count + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.THI % 256);
                            sendbuffer[count + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.THI / 256);
                            sendbuffer[count + 10] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TD % 256);
                            sendbuffer[count + 11] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TD / 256);
                            sendbuffer[count + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TP % 256);
                            sendbuffer[count + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TP / 256);
                            sendbuffer[count + 14] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TA % 256);
                            sendbuffer[count + 15] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TA / 256);
                            sendbuffer[count + 16] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TR % 256);
                            sendbuffer[count + 17] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.TR / 256);
                            sendbuffer[count + 18] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.Vp % 256);
                            sendbuffer[count + 19] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.Vp / 256);
                            // Ten 16-bit fields fill bytes 0 to 19, and three single-byte voltages
                            // fill 20 to 22.
                            sendbuffer[count + 20] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.VHighQuiet;
                            sendbuffer[count + 21] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.VHighAlarm;
                            sendbuffer[count + 22] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].InimPhy.VLow;
                            // Advancing by 24 leaves byte 23 of the InimPhy block as zero.
                            count = count + 24;
                            // ApolloPhy uses ten 16-bit little-endian fields in 20 bytes, then
                            // VHigh and VLow, for a 22-byte block.
                            sendbuffer[count] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TI % 256);
                            sendbuffer[count + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TI / 256);
                            sendbuffer[count + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TP % 256);
                            sendbuffer[count + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TP / 256);
                            sendbuffer[count + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TN % 256);
                            sendbuffer[count + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TN / 256);
                            sendbuffer[count + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.T1 % 256);
                            sendbuffer[count + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.T1 / 256);
                            sendbuffer[count + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.T0 % 256);
                            sendbuffer[count + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.T0 / 256);
                            sendbuffer[count + 10] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TW % 256);
                            sendbuffer[count + 11] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TW / 256);
                            sendbuffer[count + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TR % 256);
                            sendbuffer[count + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TR / 256);
                            sendbuffer[count + 14] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TEX % 256);
                            sendbuffer[count + 15] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.TEX / 256);
                            sendbuffer[count + 16] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.Vp % 256);
                            sendbuffer[count + 17] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.Vp / 256);
                            sendbuffer[count + 18] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.V2p % 256);
                            sendbuffer[count + 19] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.V2p / 256);
                            sendbuffer[count + 20] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.VHigh;
                            sendbuffer[count + 21] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ApolloPhy.VLow;
                            count = count + 22;
                            // ArgusPhy uses eleven 16-bit fields in 22 bytes, then three voltage
                            // bytes at offsets 22 to 24. count is not advanced past this block,
                            // because the next line jumps to the fixed start of the next loop.
                            sendbuffer[count] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TH1 % 256);
                            sendbuffer[count + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TH1 / 256);
                            sendbuffer[count + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TH0 % 256);
                            sendbuffer[count + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TH0 / 256);
                            sendbuffer[count + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TL1 % 256);
                            sendbuffer[count + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TL1 / 256);
                            sendbuffer[count + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TL0 % 256);
                            sendbuffer[count + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TL0 / 256);
                            sendbuffer[count + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.THI % 256);
                            sendbuffer[count + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.THI / 256);
                            sendbuffer[count + 10] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TD % 256);
                            sendbuffer[count + 11] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TD / 256);
                            sendbuffer[count + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TM % 256);
                            sendbuffer[count + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TM / 256);
                            sendbuffer[count + 14] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TS % 256);
                            sendbuffer[count + 15] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TS / 256);
                            sendbuffer[count + 16] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TRES % 256);
                            sendbuffer[count + 17] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TRES / 256);
                            sendbuffer[count + 18] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TRESH % 256);
                            sendbuffer[count + 19] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.TRESH / 256);
                            sendbuffer[count + 20] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.Vp % 256);
                            sendbuffer[count + 21] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.Vp / 256);
                            sendbuffer[count + 22] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.VHighQuiet;
                            sendbuffer[count + 23] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.VHighAlarm;
                            sendbuffer[count + 24] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].LoopPrg[e].ArgusPhy.VLow;
                            // This sets count to an absolute position instead of adding to it.
                            // After e=0 it is 14566, where loop 1 starts. After e=1 it is 29122,
                            // two bytes short of the buffer end.
                            count = 10 + ((e + 1) * 14556);//Secondo loop con differenza dei fisici
                        }
                        // Each module owns a 29124-byte slot from LoopModulePrg. For example,
                        // FromPanel 2 writes at LoopModulePrg + 58248.
                        address = (uint)(MappaRam.LoopModulePrg + FromPanel * 29124);
                        // The whole image is sent, so every byte of the slot is overwritten,
                        // including zero gaps between fields.
                        L = ScriviPacketStruct(sendbuffer, address, (UInt16)29124);   
                        risposta = risposta && (L > 0);
                        return risposta;
                    }
                    else return false;
                }
                // Reached only when the loop does not run (FromPanel >= numPanel). Nothing is
                // written, and the method returns true.
                return risposta;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Decodes a cMaxPatLenght-byte UTF-8 field at offset into p, cut at the first NUL. On any
        /// exception, such as a field running past the end of buffer, p keeps its previous value.
        /// </summary>
        static void LeggiStringa(ref string p, byte[] buffer, int offset)
        {

            try
            {
                // Encoding.GetEncoding returns a read-only instance, so it is cloned before its
                // fallback is changed. Setting the fallback on the shared instance would throw.
                System.Text.Encoding enc = (System.Text.Encoding)System.Text.Encoding.GetEncoding("utf-8").Clone();
                // Imposto la codifica per i caratteri che non posso riconoscere
                enc.EncoderFallback = new System.Text.EncoderReplacementFallback("");

                // The encoder fallback plays no part in decoding. Invalid byte sequences become
                // the decoder's replacement character.
                string sOutput = enc.GetString(buffer, offset, cMaxPatLenght);
                // Text after the first NUL, such as leftover padding, is dropped. If there is no
                // NUL, the whole decoded field is kept.
                if (sOutput.Contains('\0')) sOutput = sOutput.Substring(0, sOutput.IndexOf('\0'));
                p = sOutput;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Variant of the reader above with a caller-given byte length. It reports success as true
        /// and any exception, such as offset+Len past the buffer end, as false.
        /// </summary>
        public static bool LeggiStringa(ref string p, byte[] buffer, int offset,int Len)
        {
            try
            {
                System.Text.Encoding enc = (System.Text.Encoding)System.Text.Encoding.GetEncoding("utf-8").Clone();
                // Imposto la codifica per i caratteri che non posso riconoscere
                enc.EncoderFallback = new System.Text.EncoderReplacementFallback("");

                string sOutput = enc.GetString(buffer, offset, Len);
                if (sOutput.Contains('\0')) sOutput = sOutput.Substring(0, sOutput.IndexOf('\0'));
                p = sOutput;
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Writes p as UTF-8 into a fixed cMaxPatLenght-byte field at offset. At most
        /// cMaxPatLenght-1 encoded bytes are kept, and the final byte is always 0. A null p or an
        /// encoding overflow returns false.
        /// </summary>
        public static bool ScriviStringa(string p, ref byte[] buffer, int offset)
        {
            try
            {
                // Cloned for the same reason as in LeggiStringa. With the empty replacement, UTF-8
                // drops characters it cannot encode, such as unpaired surrogates.
                System.Text.Encoding enc = (System.Text.Encoding)System.Text.Encoding.GetEncoding("utf-8").Clone();
                // Imposto la codifica per i caratteri che non posso riconoscere
                enc.EncoderFallback = new System.Text.EncoderReplacementFallback("");

                string p1 = "";
                // Truncation counts UTF-16 chars, not bytes. The byte limit is applied later by
                // the copy loop.
                if (p.Length > cMaxPatLenght - 1) p1 = p.Substring(0, cMaxPatLenght - 1); else p1 = p;
                p1 = p1 + '\0';
                // The scratch array gives room for encoded text up to twice the field length. If
                // the text needs more, GetBytes throws and the method returns false.
                byte[] sOutput = new byte[cMaxPatLenght * 2];

                enc.GetBytes(p1, 0, p1.Length, sOutput, 0);
                // cMaxPatLenght-1 bytes are always copied, and the scratch array is zero past the
                // encoded text. This pads short strings with zeros and clears any old field
                // content.
                for (byte i = 0; i < cMaxPatLenght - 1; i++) buffer[offset + i] = sOutput[i];
                // This guarantees a terminator even when the encoded text fills every copied byte.
                buffer[offset + cMaxPatLenght - 1] = 0;
                return true;
            }
            catch (Exception) { return false; }

        }

        /// <summary>
        /// Writes p into a Len-byte field at offset, keeping at most Len-1 encoded bytes plus a
        /// final 0. Exceptions are swallowed, so the field may be left partly written.
        /// </summary>
        public static void ScriviStringa(string p, ref byte[] buffer, int offset, int Len)
        {
            try
            {
                System.Text.Encoding enc = (System.Text.Encoding)System.Text.Encoding.GetEncoding("utf-8").Clone();
                // Imposto la codifica per i caratteri che non posso riconoscere
                enc.EncoderFallback = new System.Text.EncoderReplacementFallback("");

                string p1 = "";
                // Here the cut is at Len chars, not Len-1. The copy below still keeps only Len-1
                // bytes.
                if (p.Length > Len) p1 = p.Substring(0, Len); else p1 = p;
                p1 = p1 + '\0';
                // The 40 spare bytes absorb multibyte characters. Longer encodings make GetBytes
                // throw, and the field is left unchanged.
                byte[] sOutput = new byte[Len + 40];

                enc.GetBytes(p1, 0, p1.Length, sOutput, 0);
                // Zeros after the encoded text fill the rest of the field, as in the other
                // overload.
                for (byte i = 0; i < Len - 1; i++) buffer[offset + i] = sOutput[i];
                buffer[offset + Len - 1] = 0;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends the first 10 bytes of temp to module slot quale, using the same 29124-byte stride
        /// as ScriviModuloLoop. That range is the serial, enrolled and CAN-channel head.
        /// </summary>
        private int ScriviUnInfoModuloLoop(ref byte[] temp, int quale, byte panel)
        {
            ushort packet_size = 10;
            // The write starts at the base of the slot, so only head bytes 0 to 9 change and the
            // loop records stay as they were.
            int r = channel.WriteFrameNew((uint)(MappaRam.LoopModulePrg + quale * 29124), packet_size, temp, 0, 0, 0);//= 29124
            // A positive result becomes the number of bytes sent (10). Otherwise the frame
            // writer's own result is passed through.
            if (r > 0) return packet_size; else return r;
        }
        #endregion



    }
}
