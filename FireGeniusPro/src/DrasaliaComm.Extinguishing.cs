/*
 * Moves each extinguishing module's configuration between the panel's RAM and the in-memory
 * Tag_RAM_Globale image, one fixed 1052-byte record per module. LeggiEstinzione gets each record
 * by a live packet read or by slicing a preloaded LongBuffer, then decodes it field by field into
 * LanCluster[Cluster].Nodo[Panel].Extinguish[ext]. ScriviEstinzione applies the same layout in
 * reverse: it encodes each entry into a zeroed buffer and writes it to the matching RAM address.
 * Both methods set the shared _myCanale Panel, and optionally Cluster, before any transfer, so the
 * whole range goes to one target. The two byte layouts must stay in step, so an offset changed in
 * one method has to change in the other.
 */
using System;
using System.Text;
using System.Windows.Forms;


namespace FireGeniusPro {
    public partial class AnchiseComm {
        /// <summary>
        /// Legge la configurazione estinzioni del pannello.
        /// </summary>
        /// <returns>Vero se la lettura è avvenuta correttamente</returns>        
        public bool LeggiEstinzione(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway = false, byte HornetGateway = 0) {
            try {
                AssegnaLabel((uint)OperationMode.Read, (int)RamArea.Extinguish);

                bool ret = true;

                bool ProgBar = HowManyPanel != 0;

                // A count of 0 is treated as a single module, so HowManyPanel 0 still reads entry
                // FromPanel. ProgBar keeps whether a real count was passed, before the value is
                // overwritten.
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;

                // Scratch record reused for every module. Its layout is: serial at 0-3, enrolled
                // flag at 6, label at 8-27, panel-only groups and actions at 28-65, zone links at
                // 66-105, point links at 106-165, four outputs at 166-205, three inputs at
                // 206-223, four patterns at 224-239, timers at 240-249, 200 point-to-zone entries
                // at 250-1049 and the flag byte at 1050.
                byte[] tmp = new byte[1052];

                System.Text.ASCIIEncoding MyEncoding = new System.Text.ASCIIEncoding();

                int lastExtinguish = 0;

                // Through a Hornet gateway the channel is addressed to the node's Hornet address,
                // and otherwise to panel 0. This is a field on the shared _myCanale, so it stays
                // set after the method returns.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
  
                // 255 means all modules: the loop runs from FromPanel up to index 23, which is 24
                // slots when FromPanel is 0. Any other count gives FromPanel inclusive to
                // FromPanel+HowManyPanel exclusive, so FromPanel 3 with HowManyPanel 2 reads
                // modules 3 and 4.
                if (HowManyPanel == 255) {
                    lastExtinguish = 24;
                }
                else
                {
                    lastExtinguish = (byte)(FromPanel + HowManyPanel);
                }

                uint RamAddress = 0;

                int ReadResult = 0;
                int myi = 0;
                // The channel's cluster is changed only on request, so a caller can keep a cluster
                // it has already set.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                for (int ext = FromPanel; ext < lastExtinguish; ext++) {
                    myi = 0;
                    // Modules lie back to back after ExtinguishModulePrg, 1052 bytes each; module
                    // 2, for example, starts at ExtinguishModulePrg + 2104.
                    RamAddress = (uint)(MappaRam.ExtinguishModulePrg + ext * 1052);
                    // A one-element LongBuffer selects a live read from the panel. Any other
                    // length is treated as a preloaded RAM image.
                    if (LongBuffer.Length == 1)
                    {
                        ReadResult = LeggiPacketStruct(ref tmp, RamAddress, 1052);
                    }
                    else
                    {
                        // Index 0 of the image corresponds to RAM address LoopModulePrg, so that
                        // base is subtracted before the per-module offset is added. ReadResult is
                        // then forced to 1 so that the decoding below runs.
                        uint Indice = (MappaRam.ExtinguishModulePrg - MappaRam.LoopModulePrg);
                        Array.Copy(LongBuffer, Indice + ext*1052, tmp, 0, tmp.Length);
                        ReadResult = 1;
                    }
                    // Only a non-positive result from LeggiPacketStruct reaches the else branch,
                    // which stops the whole range at once.
                    if (ReadResult > 0) {
                        // The serial number is big-endian in bytes 0-3: bytes 00 12 34 56 give
                        // 0x00123456 = 1193046. Bytes 4, 5 and 7 are not decoded.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].BoardCfg.SerialNumber = Convert.ToUInt32(((Convert.ToUInt32(tmp[myi]) * 256u + tmp[myi + 1]) * 256u + tmp[myi + 2]) * 256u) + tmp[myi + 3];                      
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].BoardCfg.BoardCfg_Flags.Enrolled = tmp[myi + 6];
                        
                        myi += 8;
                        // The label has a fixed 20-byte slot from offset 8, so the cursor moves 20
                        // bytes whatever the text length.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].Label, tmp, myi);
                        myi += 20;
                        // From offset 28, seven group/level pairs take 4 bytes each: a
                        // little-endian 16-bit group, a level byte and one unused byte. For
                        // example, bytes 2C 01 decode to 44 + 1*256 = 300.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByExt = (ushort)(tmp[myi] + tmp[myi + 1] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByExt = tmp[myi + 2];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByPreExt = (ushort)(tmp[myi + 4] + tmp[myi + 5] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByPreExt = tmp[myi + 6];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByAutoExt = (ushort)(tmp[myi + 8] + tmp[myi + 9] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByAutoExt = tmp[myi + 10];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByManualExt = (ushort)(tmp[myi + 12] + tmp[myi + 13] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByManualExt = tmp[myi + 14];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByManualStop = (ushort)(tmp[myi + 16] + tmp[myi + 17] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByManualStop = tmp[myi + 18];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByExternalStop = (ushort)(tmp[myi + 20] + tmp[myi + 21] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByExternalStop = tmp[myi + 22];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByFault = (ushort)(tmp[myi + 24] + tmp[myi + 25] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByFault = tmp[myi + 26];

                        // After the pairs, five little-endian 16-bit words sit back to back at
                        // offsets 56-65 with no padding.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupToExt = (ushort)(tmp[myi + 28] + tmp[myi + 29] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnExt = (ushort)(tmp[myi + 30] + tmp[myi + 31] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnPreExt = (ushort)(tmp[myi + 32] + tmp[myi + 33] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnAutoExt = (ushort)(tmp[myi + 34] + tmp[myi + 35] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnManualExt = (ushort)(tmp[myi + 36] + tmp[myi + 37] * 256);

                        // 38 bytes of panel-only data move the cursor to offset 66.
                        myi += 38;

                        // Ten zone links of 4 bytes each (16-bit zone, Number byte, one unused
                        // byte) fill offsets 66-105.
                        for (int i = 0; i < 10; i++) {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.ZoneToExt[i].Zona = (ushort)(tmp[myi] + tmp[myi + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.ZoneToExt[i].Number = tmp[myi + 2];
                            myi += 4;
                        }
                        // Twenty point links of 3 packed bytes each (block, point, function) fill
                        // offsets 106-165 with no padding.
                        for (int i = 0; i < 20; i++) {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.PointToExt[i].Block = tmp[myi];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.PointToExt[i].Point = tmp[myi + 1];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.PointToExt[i].Function = tmp[myi + 2];
                            myi += 3;
                        }

                        // Four output records of 10 bytes fill offsets 166-205. Each has four
                        // 16-bit words (open and short thresholds, delay, endurance) at +0 to +7,
                        // a parameter bit byte at +8 and an unused byte at +9.
                        for (int i = 0; i < 4; i++) {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Threshold.Open = (ushort)(tmp[myi] + tmp[myi + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Threshold.Short = (ushort)(tmp[myi + 2] + tmp[myi + 3] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Delay = (ushort)(tmp[myi + 4] + tmp[myi + 5] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Endurance = (ushort)(tmp[myi + 6] + tmp[myi + 7] * 256);
                            // Parameter bits are set or cleared here to match the panel byte.
                            // NoSupervision uses bit 0 and Inverted uses bit 1, matching their
                            // bits in the byte.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Parameters.NoSupervision = DrasaliaFunction.SetBit(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Parameters.NoSupervision, 0, DrasaliaFunction.IsBitSet(tmp[myi + 8], 0));
                            // SetBit is given the field's current value rather than 0, so only the
                            // one named bit follows the panel byte and the field's other bits pass
                            // through.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Parameters.Inverted = DrasaliaFunction.SetBit(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Parameters.Inverted, 1, DrasaliaFunction.IsBitSet(tmp[myi + 8], 1));
                            myi += 10;
                        }
                        // Three input records of three 16-bit words each (open, alarm, short) fill
                        // offsets 206-223.
                        for (int i = 0; i < 3; i++) {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Open = (ushort)(tmp[myi] + tmp[myi + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Alarm = (ushort)(tmp[myi + 2] + tmp[myi + 3] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Short = (ushort)(tmp[myi + 4] + tmp[myi + 5] * 256);
                            myi += 6;
                        }

                        // Four pattern records of 4 bytes each (16-bit NacPattern, Length byte,
                        // one unused byte) fill offsets 224-239.
                        for (int i = 0; i < 4; i++) {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.OutPattern[i].NacPattern = (ushort)(tmp[myi] + tmp[myi + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.OutPattern[i].Length = tmp[myi + 2];
                            myi += 4;
                        }

                        // Five 16-bit timers occupy offsets 240-249.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AutoPreExtinguishTime = (ushort)(tmp[myi] + tmp[myi + 1] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.ManualPreExtinguishTime = (ushort)(tmp[myi + 2] + tmp[myi + 3] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.ValveTime = (ushort)(tmp[myi + 4] + tmp[myi + 5] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AfterExtWaitTime = (ushort)(tmp[myi + 6] + tmp[myi + 7] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AfterCheckWaitTime = (ushort)(tmp[myi + 8] + tmp[myi + 9] * 256);
                        myi += 10;

                        // 200 point-to-zone entries of 4 bytes each (block, point, 16-bit zone)
                        // fill offsets 250-1049. This leaves the flag byte at 1050, and byte 1051
                        // is not read.
                        for (int i = 0; i < 200; i++) {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Block = tmp[myi];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Point = tmp[myi + 1];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Zona = (ushort)(tmp[myi+2] + tmp[myi + 3] * 256);
                            myi += 4;
                        }

                        //Flag
                        byte value = 0;
                        // The flag byte is split into three fields, each rebuilt from 0 so their
                        // earlier values are dropped. Bit 0 becomes PressostateAsFlowswitch bit 0,
                        // bit 1 becomes UseConfirm bit 0, and bits 2-3 become LocalStopMode bits
                        // 0-1. For example, 0x0D (1101) gives 1, 0 and 3.
                        if (DrasaliaFunction.IsBitSet(tmp[myi], 0)) value = DrasaliaFunction.SetBit(value, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.PressostateAsFlowswitch = value;

                        value = 0;
                        if (DrasaliaFunction.IsBitSet(tmp[myi], 1)) value = DrasaliaFunction.SetBit(value, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.UseConfirm = value;

                        value = 0;
                        if (DrasaliaFunction.IsBitSet(tmp[myi], 2)) value = DrasaliaFunction.SetBit(value, 0, true);
                        if (DrasaliaFunction.IsBitSet(tmp[myi], 3)) value = DrasaliaFunction.SetBit(value, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.LocalStopMode = value;
                    }
                    else {
                        // The remaining modules are skipped and the caller gets false, although
                        // modules decoded earlier in the loop already hold their new values.
                        return false;
                    }
                }
                // ret is never cleared in this method, so reaching this point means every module
                // in the range was read and decoded.
                return ret;
            }
            catch (Exception ex) {
                // Any exception during setup, copying or decoding is shown in a message box and
                // reported as false; fields decoded before it stay in _SP_RAM.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Scrive la configurazione estinzioni.
        /// </summary>
        /// <returns>Vero se la scrittura è avvenuta correttamente</returns>      
        public bool ScriviEstinzione(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway = false, byte HornetGateway = 0) {
            try {
                AssegnaLabel((uint)OperationMode.Write, (int)RamArea.Extinguish);

                bool ret = true;

                //Operazioni Sulla Barra di progresso
                bool ProgBar = HowManyPanel != 0;

                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;

                // Same 1052-byte record layout as LeggiEstinzione; one buffer is reused for all
                // modules.
                byte[] tmp = new byte[1052];

                System.Text.ASCIIEncoding MyEncoding = new System.Text.ASCIIEncoding();

                int lastExtinguish = 0;

                // The channel is addressed exactly as on the read path, so a write reaches the
                // same target that LeggiEstinzione reads from.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                

                // As in LeggiEstinzione, a count of 0 means one module, and 255 means every module
                // from FromPanel up to index 23.
                if (HowManyPanel == 255) {
                    lastExtinguish = 24;
                }
                else
                {
                    lastExtinguish = (byte)(FromPanel + HowManyPanel);
                }

                int myi = 0;
                // The cluster is changed only on request, as on the read path.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                for (int ext = FromPanel; ext < lastExtinguish; ext++) {
                    myi = 0;
                    // Clearing first sends every byte this method never writes as 0. These are
                    // bytes 4, 5 and 7, the spare byte of each pair, zone, output and pattern
                    // record, and byte 1051. It also lets the bit flags below be set by OR alone,
                    // with nothing left over from the previous module.
                    Array.Clear(tmp, 0, tmp.Length);
                    byte[] tmp2 = new byte[4];

                    // AddressUiToByte fills a fresh 4-byte array, which is copied unchanged to
                    // offsets 0-3, the slot the read path decodes as a big-endian serial.
                    DrasaliaFunction.AddressUiToByte(ref tmp2, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].BoardCfg.SerialNumber);
                    for (byte y = 0; y < tmp2.Length; y++) tmp[y] = tmp2[y];
                    tmp[myi + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].BoardCfg.BoardCfg_Flags.Enrolled;

                    myi += 8;
                    // The label goes into its 20-byte slot at offset 8, and the cursor then skips
                    // the whole slot.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].Label, ref tmp, myi);
                    myi += 20;
                    // 16-bit values are split little-endian: % 256 gives the low byte and / 256
                    // the high byte, so 300 is stored as 44 then 1. Each group/level pair leaves
                    // its fourth byte at 0.
                    tmp[myi] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByExt % 256);
                    tmp[myi + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByExt / 256);
                    tmp[myi + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByExt;
                    tmp[myi + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByPreExt % 256);
                    tmp[myi + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByPreExt / 256);
                    tmp[myi + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByPreExt;
                    tmp[myi + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByAutoExt % 256);
                    tmp[myi + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByAutoExt / 256);
                    tmp[myi + 10] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByAutoExt;
                    tmp[myi + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByManualExt % 256);
                    tmp[myi + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByManualExt / 256);
                    tmp[myi + 14] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByManualExt;
                    tmp[myi + 16] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByManualStop % 256);
                    tmp[myi + 17] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByManualStop / 256);
                    tmp[myi + 18] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByManualStop;
                    tmp[myi + 20] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByExternalStop % 256);
                    tmp[myi + 21] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByExternalStop / 256);
                    tmp[myi + 22] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByExternalStop;
                    tmp[myi + 24] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByFault % 256);
                    tmp[myi + 25] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupByFault / 256);
                    tmp[myi + 26] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.LevelByFault;

                    // The five words at offsets 56-65 are packed with no gaps, matching the read
                    // side.
                    tmp[myi + 28] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupToExt % 256);
                    tmp[myi + 29] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.GroupToExt / 256);
                    tmp[myi + 30] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnExt % 256);
                    tmp[myi + 31] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnExt / 256);
                    tmp[myi + 32] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnPreExt % 256);
                    tmp[myi + 33] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnPreExt / 256);
                    tmp[myi + 34] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnAutoExt % 256);
                    tmp[myi + 35] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnAutoExt / 256);
                    tmp[myi + 36] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnManualExt % 256);
                    tmp[myi + 37] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelOnly.ActionOnManualExt / 256);

                    // --- RAM MODULES CONFIGURATION ---
                    myi += 38;
                    // Zone links go to offsets 66-105, 4 bytes each, with the last byte left at 0.
                    for (int i = 0; i < 10; i++) {
                        tmp[myi] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.ZoneToExt[i].Zona % 256);
                        tmp[myi + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.ZoneToExt[i].Zona / 256);
                        tmp[myi + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.ZoneToExt[i].Number;
                        myi += 4;
                    }
                    // Point links take 3 bytes each at offsets 106-165.
                    for (int i = 0; i < 20; i++) {
                        tmp[myi] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.PointToExt[i].Block;
                        tmp[myi + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.PointToExt[i].Point;
                        tmp[myi + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].PanelModule.PointToExt[i].Function;
                        myi += 3;
                    }

                    // Each output record is 10 bytes from offset 166: four 16-bit words, then the
                    // parameter byte at +8, with +9 left at 0.
                    for (int i = 0; i < 4; i++) {
                        tmp[myi] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Threshold.Open % 256);
                        tmp[myi + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Threshold.Open / 256);
                        tmp[myi + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Threshold.Short % 256);
                        tmp[myi + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Threshold.Short / 256);
                        tmp[myi + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Delay % 256);
                        tmp[myi + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Delay / 256);
                        tmp[myi + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Endurance % 256);
                        tmp[myi + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Endurance / 256);
                        // Only set bits are copied: NoSupervision bit 0 goes to bit 0 and Inverted
                        // bit 1 goes to bit 1 of the parameter byte. A clear bit needs no step
                        // because the buffer was zeroed.
                        if (DrasaliaFunction.IsBitSet(
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Parameters.NoSupervision, 0)) 
                                tmp[myi + 8] = 
                                    DrasaliaFunction.SetBit(tmp[myi + 8], 0, true);
                        if (DrasaliaFunction.IsBitSet(
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtOut[i].Parameters.Inverted, 1))
                            tmp[myi + 8] = DrasaliaFunction.SetBit(tmp[myi + 8], 1, true);

                        myi += 10;
                    }

                    // Three input records of three 16-bit words fill offsets 206-223.
                    for (int i = 0; i < 3; i++) {
                        tmp[myi] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Open % 256);
                        tmp[myi + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Open / 256);
                        tmp[myi + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Alarm % 256);
                        tmp[myi + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Alarm / 256);
                        tmp[myi + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Short % 256);
                        tmp[myi + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PrgExtIn[i].Short / 256);
                        myi += 6;
                    }
                    // Four pattern records fill offsets 224-239, with the fourth byte of each left
                    // at 0.
                    for (int i = 0; i < 4; i++) {
                        tmp[myi] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.OutPattern[i].NacPattern % 256);
                        tmp[myi + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.OutPattern[i].NacPattern / 256);
                        tmp[myi + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.OutPattern[i].Length;
                        myi += 4;
                    }

                    // Five 16-bit timers fill offsets 240-249.
                    tmp[myi] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AutoPreExtinguishTime % 256);
                    tmp[myi + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AutoPreExtinguishTime / 256);
                    tmp[myi + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.ManualPreExtinguishTime % 256);
                    tmp[myi + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.ManualPreExtinguishTime / 256);
                    tmp[myi + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.ValveTime % 256);
                    tmp[myi + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.ValveTime / 256);
                    tmp[myi + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AfterExtWaitTime % 256);
                    tmp[myi + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AfterExtWaitTime / 256);
                    tmp[myi + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AfterCheckWaitTime % 256);
                    tmp[myi + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.AfterCheckWaitTime / 256);
                    myi += 10;

                    // 200 point-to-zone entries fill offsets 250-1049, ending with the cursor on
                    // the flag byte at 1050.
                    for (int i = 0; i < 200; i++) {
                        tmp[myi] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Block;
                        tmp[myi + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Point;
                        tmp[myi + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Zona % 256);
                        tmp[myi + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.PointToZoneExt[i].Zona / 256);
                        myi += 4;
                    }               


                    //Flag
                    byte value1 = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.PressostateAsFlowswitch;
                    // The flag byte at 1050 is built from three sources. PressostateAsFlowswitch
                    // bit 0 goes to bit 0, UseConfirm bit 0 to bit 1, and LocalStopMode bits 0-1
                    // to bits 2-3; higher bits in those fields are not sent.
                    // PressostateAsFlowswitch 1, UseConfirm 0 and LocalStopMode 3 give 0x0D.
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.PressostateAsFlowswitch, 0)) 
                        tmp[myi] = DrasaliaFunction.SetBit(tmp[myi], 0, true);

                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.UseConfirm, 0))
                        tmp[myi] = DrasaliaFunction.SetBit(tmp[myi], 1, true);

                    value1 = 0;
                    value1 = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[ext].ModuleOnly.Flag.LocalStopMode; 
                    if (DrasaliaFunction.IsBitSet(value1, 0))
                        tmp[myi] = DrasaliaFunction.SetBit(tmp[myi], 2, true);
                    if (DrasaliaFunction.IsBitSet(value1, 1))
                        tmp[myi] = DrasaliaFunction.SetBit(tmp[myi], 3, true);

 

                    uint RamAddress = 0;

                    // The address is computed as on the read path, ExtinguishModulePrg + ext*1052.
                    // Writes always use a packet, and no LongBuffer image is involved.
                    RamAddress = MappaRam.ExtinguishModulePrg + Convert.ToUInt32(ext) * 1052;

                    // A failed packet clears ret but the loop carries on, so every module in the
                    // range is still attempted. The method returns false if any write failed.
                    ret &= ScriviPacketStruct(tmp, RamAddress, 1052) > 0;
                }
                return ret;
            }
            catch (Exception ex) {
                // An exception ends the loop, and modules already sent are not revisited; the
                // message is shown and false is returned.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
