/*
 * Decodes fixed-layout byte records from a panel into the nested Tag_RAM_Globale tree, encodes
 * lamp test data back into one, and wraps single real-time point reads and object-status commands.
 * leggiCOMMONLINE walks 60-byte device records: it reads serial, father, sensitivity, options and
 * group itself and passes the 48-byte common-line part to riempiCommonLine. The instance methods
 * first point the shared _myCanale at a cluster and panel, then call a lower-level transfer
 * method, and accept its data only when it returns a positive value. LeggiTestLampade and
 * ScriviTestLampade use the same 16-byte lamp layout at the same address. Every method catches any
 * exception, shows its message in a MessageBox and returns false.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.Security.Principal;

using System.Windows.Forms;



namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        /// <summary>
        /// Fills one T_CommonLinePrg from the 48 bytes at startAd. The first 20 bytes are the
        /// label, read by LeggiStringa. The other 28 bytes are fixed fields: multi-byte values are
        /// little-endian ushorts, and packed bit fields are copied with their bits left in place.
        /// It returns false only when an exception is caught. Fields written before the exception
        /// keep their new values, because myCommnLine is passed by ref.
        /// </summary>
        public static bool riempiCommonLine(ref T_CommonLinePrg myCommnLine, byte[] buffer, int startAd)
        {

            try
            {  
                bool Riuscito = true;
               //registro di stringa in ram
                System.Text.ASCIIEncoding cgy = new System.Text.ASCIIEncoding();

                int ad1 = 0;
                // Works on a local copy of the offset, so the caller's position never moves.
                // Callers must step past the 48-byte record themselves, as leggiCOMMONLINE does
                // with ad1 + 48.
                ad1 = startAd;
                 
                //Carico la stringa all'interno del buffer dal devices che ho trovato
                LeggiStringa(ref myCommnLine.Label, buffer, ad1);

                // The label occupies exactly 20 bytes. All following offsets are relative to the
                // byte after it, so fields +0 to +27 lie at startAd+20 to startAd+47.
                ad1 += 20;

                //--------------------------Carico il richiesto all'interno del buffer-------------------------
                //uint
                myCommnLine.Type = buffer[ad1];

                //uint
                myCommnLine.Mode = buffer[ad1 + 1];

                //ushort
                myCommnLine.Zona = (ushort)(buffer[ad1 + 2] + buffer[ad1 + 3] * 256);

                //ushort
                myCommnLine.InputGroups = (ushort)(buffer[ad1 + 4] + buffer[ad1 + 5] * 256);

                //ushort
                myCommnLine.OutputGroup = (ushort)(buffer[ad1 + 6] + buffer[ad1 + 7] * 256);

                //ushort
                myCommnLine.OnActionID = (ushort)(buffer[ad1 + 8] + buffer[ad1 + 9] * 256);

                //ushort
                myCommnLine.OffActionID = (ushort)(buffer[ad1 + 10] + buffer[ad1 + 11] * 256);

                //uint - 1
                byte TT = 0;
                // Byte +12 packs four 2-bit signal fields, and each one keeps its bits at their
                // source positions, not shifted down to bit 0. For example, byte 0xFF gives
                // SigForStdby 0x03, SigForEW 0x0C, SigForPreal 0x30 and SigForAll 0xC0.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                myCommnLine.Output.OutputSignals.ByBit.SigForStdby = TT;

                //uint - 2
                TT = 0;
                // Keeps bits 2 and 3 where they are. If byte +12 is 0x08, SigForEW becomes 8, not
                // 2.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                myCommnLine.Output.OutputSignals.ByBit.SigForEW = TT;
                 
                 //uint - 3
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                myCommnLine.Output.OutputSignals.ByBit.SigForPreal = TT;

                 //uint - 4
                TT = 0;
                // Keeps the top two bits of byte +12 in place, so SigForAll can only be 0, 64, 128
                // or 192.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 12], 7)) TT = AnchiseFunction.SetBit(TT, 7, true);
                myCommnLine.Output.OutputSignals.ByBit.SigForAll = TT;

                //uint
                myCommnLine.OutputType = buffer[ad1 + 13];

                //v - 1 
                TT = 0;
                // Byte +14 holds two 2-bit modes in bits 0-1 and 2-3, followed by four single-bit
                // flags. As with byte +12, OutDisableMode is 0, 4, 8 or 12.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                myCommnLine.Flags.PreactiveMode = TT;
                 
                //v - 2
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                myCommnLine.Flags.OutDisableMode = TT;

                //v - 3
                TT = 0;
                // Single-bit flags take the value of their bit's weight, not 1. Enrolled is 0 or
                // 16, Unlatching 0 or 32, EvaluateAlert 0 or 64, and UndisabledByZone 0 or 128.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                myCommnLine.Flags.Enrolled = TT;

                //v - 4
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                myCommnLine.Flags.Unlatching = TT;

                //v - 5
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                myCommnLine.Flags.EvaluateAlert = TT;

                //v - 6
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 14], 7)) TT = AnchiseFunction.SetBit(TT, 7, true);
                myCommnLine.Flags.UndisabledByZone = TT;

                 //v - 7
                TT = 0;
                // MoreInfo collects bits 0 to 5 of byte +15, which equals that byte masked with
                // 0x3F. For example, 0xFF gives 63 and 0x41 gives 1.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                myCommnLine.Flags.MoreInfo = TT;

                //v - 8
                TT = 0;
                // The remaining two bits of byte +15 are separate flags. Tacitabile is 0 or 64,
                // and LogOutActivation is 0 or 128.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                myCommnLine.Flags.Tacitabile = TT;

                //v - 9
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 15], 7)) TT = AnchiseFunction.SetBit(TT, 7, true);
                myCommnLine.Flags.LogOutActivation = TT;

                //v - 10
                TT = 0;
                // Byte +16 holds eight one-bit flags, from IsMultiModule at bit 0 to
                // OutNoSupervision at bit 7. Each flag is stored as 0 or 1 shifted left by its bit
                // number, so Filtered is 0 or 4 and Inverted is 0 or 64.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                myCommnLine.Flags.IsMultiModule = TT;

                //v - 11
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                myCommnLine.Flags.PostResetFiltered = TT;

                //v - 12
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                myCommnLine.Flags.Filtered = TT;

                //v - 13
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                myCommnLine.Flags.UseVerify = TT;

                //v - 14
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                myCommnLine.Flags.NoSupervision = TT;

                //v - 15
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                myCommnLine.Flags.OutIgnoreReset = TT;

                //v - 16
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                myCommnLine.Flags.Inverted = TT;

                //v - 17
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 16], 7)) TT = AnchiseFunction.SetBit(TT, 7, true);
                myCommnLine.Flags.OutNoSupervision = TT;
        
                //v - 18
                TT = 0;
                // Only bits 0 to 4 of byte +17 are read, into OutputLatched through
                // NotSynchronized. Bits 5 to 7 are ignored.
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 17], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                myCommnLine.Flags.OutputLatched = TT;

                //v - 19
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 17], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                myCommnLine.Flags.LowVolume = TT;

                //v - 20
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 17], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                myCommnLine.Flags.LowLight = TT;

                //v - 21
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 17], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                myCommnLine.Flags.IndicateSilenced = TT;

                //v - 22
                TT = 0;
                if (AnchiseFunction.IsBitSet(buffer[ad1 + 17], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                myCommnLine.Flags.NotSynchronized = TT;

                //byte
                myCommnLine.EWSensitivity = buffer[ad1 + 18];

                //byte
                myCommnLine.EW2Sensitivity = buffer[ad1 + 19];

                //ushort
                myCommnLine.Endurance = (ushort)(buffer[ad1 + 20] + buffer[ad1 + 21] * 256);

                //ushort
                myCommnLine.Delay = (ushort)(buffer[ad1 + 22] + buffer[ad1 + 23] * 256);

                //byte
                myCommnLine.FilterTime = buffer[ad1 + 24];

                //byte
                myCommnLine.Verification_OFF_Time = buffer[ad1 + 25];

                //ushort
                myCommnLine.Verification_Check_time = (ushort)(buffer[ad1 + 26] + buffer[ad1 + 27] * 256);


                // Riuscito is never changed after it is set to true, so this path always reports
                // success. A false result comes only from the catch block.
                return Riuscito;

            }
            catch (Exception err)
            {
                // Index errors land here if buffer is shorter than startAd + 48. The user sees a
                // message box and the caller gets false, with the record partly filled.
                MessageBox.Show(err.Message);

                return false;
            }

        }

        /// <summary>
        /// Decodes device records startDevice up to stopDevice - 1 for one cluster, panel, module
        /// and loop of _SP_RAM. Each record is 60 bytes, read from _buffer starting at startAd. A
        /// 4-byte serial and a father byte come first, then the 48-byte common line, then two
        /// sensitivity bytes, a timer index, an options byte and a group byte. Afterwards startAd
        /// is advanced by a fixed block size.
        /// </summary>
        public static bool leggiCOMMONLINE(ref Tag_RAM_Globale _SP_RAM, byte[] _buffer, ref int startAd, byte stopAd, byte startDevice, byte stopDevice, int modulo, byte loop, byte Cluster, byte Panel)
        {

            try
            {
                bool Riuscito = true;

                //registro di stringa in ram
                System.Text.ASCIIEncoding cgy = new System.Text.ASCIIEncoding();

                byte[] buffer = new byte[60]; 
                // All reads come from the caller's array; buffer only refers to it.
                buffer = _buffer;

                int ad1 = 0;
                // ad1 walks the records. It starts at startAd for device startDevice, not at the
                // device's own slot, so records must be packed from the first requested device.
                ad1 = startAd;

                // The upper bound is exclusive; if startDevice >= stopDevice, nothing is read. The
                // serial number is big-endian: bytes 0x01 0x02 0x03 0x04 give 0x01020304. Father
                // is byte +4.
                for (int j = startDevice; j < stopDevice; j++)
                {
                    //Carico  il serial number del device
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SerialNumber = Convert.ToUInt32(((Convert.ToUInt32(buffer[ad1]) * 256 + buffer[ad1 + 1]) * 256 + buffer[ad1 + 2]) * 256 + buffer[ad1 + 3]);

                    //Carico il Father del device
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Father = buffer[ad1 + 4];

                    // Skips 6 bytes: 4 for the serial, 1 for the father and 1 that is not read.
                    ad1 = ad1 + 6;

                    //Carico la stringa all'interno del buffer dal devices che ho trovato
                    riempiCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].CommonLinePrg, buffer, ad1);

                    // riempiCommonLine does not move ad1, so these 48 bytes (a 20-byte label plus
                    // 28 field bytes) are skipped here.
                    ad1 = ad1 + 48;

                    byte TT = 0; 
                    TT = 0;
                    // The main sensitivity byte splits as bits 0-2 smoke, 3-4 heat and 5-7 mode,
                    // each kept at its bit position. For example, 0xFF gives Smoke 0x07, Heat 0x18
                    // and Mode 0xE0 (224).
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].MainSensitivity.MainSensitivityByBit.SmokeSensitivity = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].MainSensitivity.MainSensitivityByBit.HeatSensitivity = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1], 7)) TT = AnchiseFunction.SetBit(TT, 7, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].MainSensitivity.MainSensitivityByBit.Mode = TT;

                    TT = 0;

                    TT = 0;
                    // The second sensitivity byte at +1 uses the same 3/2/3-bit layout as the main
                    // one.
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SecondSensitivity.SecondSensitivityByBit.SmokeSensitivity = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SecondSensitivity.SecondSensitivityByBit.HeatSensitivity = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 1], 7)) TT = AnchiseFunction.SetBit(TT, 7, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SecondSensitivity.SecondSensitivityByBit.Mode = TT;

                    TT = 0;

                    //Carico il TimerIdx del device
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].TimerIdx = buffer[ad1 + 2];

                    TT = 0;
                    // Byte +3 holds seven option flags in bits 0 to 6; bit 7 is not read. Each
                    // flag is 0 or its bit weight, so RemoteBlink is 0 or 32.
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 0)) TT = AnchiseFunction.SetBit(TT, 0, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.FollowGuarded = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 1)) TT = AnchiseFunction.SetBit(TT, 1, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.FollowTimer = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 2)) TT = AnchiseFunction.SetBit(TT, 2, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.RepeatitionOutput = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 3)) TT = AnchiseFunction.SetBit(TT, 3, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.NoIncRemoteNum = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 4)) TT = AnchiseFunction.SetBit(TT, 4, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.LedAutoDrived = TT;

                    TT = 0;
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 5)) TT = AnchiseFunction.SetBit(TT, 5, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.RemoteBlink = TT;

                    TT = 0;
                    // After LedBlink, Group is taken from byte +4 and ad1 moves on by 6, with byte
                    // +5 not read. Each device therefore uses 6 + 48 + 6 = 60 bytes.
                    if (AnchiseFunction.IsBitSet(buffer[ad1 + 3], 6)) TT = AnchiseFunction.SetBit(TT, 6, true);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.LedBlink = TT;

                    //Carico il gruppo del device
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Group = buffer[ad1 + 4];

                   //Carico la prossima SerialNumber sul ad successivo
                    ad1 = ad1 + 6;
               }

                //Incremento lo start Address per far capire di quanto mi dovrò spostare per ripetere il tutto
                startAd = startAd + 14460;
                
                // startAd has already been advanced by 14460, which is 241 records of 60 bytes.
                // This happens whatever device range was decoded, so a caller reading consecutive
                // blocks always steps by a whole block.
                return Riuscito;
            }
            catch (Exception err)
            {
                // Reading past the end of _buffer, or an index outside the _SP_RAM arrays, ends
                // here. Devices decoded before the failure stay written, and startAd is not
                // advanced.
                MessageBox.Show(err.Message);

                return false;
            }

        }

        /// <summary>
        /// Points the channel at the target cluster and panel, then reads 19 bytes for one block
        /// and point through the lower-level LeggiRealTimePoint overload. On a positive result the
        /// caller's bufferRet receives those bytes.
        /// </summary>
        public bool LeggiRealTimePoint(ref Tag_RAM_Globale _SP_RAM, ref byte[] bufferRet, byte Module, byte block, byte point, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                bool Riuscito = true;
                bool b1 = false;
                byte[] buffer = new byte[19];
                System.Text.ASCIIEncoding cgy = new System.Text.ASCIIEncoding();

                byte TT = 0;

                // _myCanale is instance state shared by every transfer in this class. The cluster
                // change stays in effect for later calls, and it must be set before the read
                // below.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                if (DaHornetGateway)
                {
                    // Through a gateway, the channel's panel is the Hornet address stored in
                    // _SP_RAM for that cluster and node. Otherwise it is 0. Cluster and Panel must
                    // index existing entries, or the catch block is reached.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                int retVal = 0;

                uint startAd = 0;
                startAd = 0x106000;

                byte tmpPanel = 0;

                tmpPanel = 0;

                // Reads 19 bytes at 0x106000, passing 0 for both the third and fourth arguments,
                // and addresses the point by block and point only.
                retVal = LeggiRealTimePoint(ref buffer, startAd, 19u, 0, Convert.ToByte(tmpPanel), block, point);

                if (retVal > 0)
                {
                    // bufferRet now refers to the same 19-byte array, not a copy. If the read
                    // returns zero or less, bufferRet is left as it was.
                    bufferRet = buffer;
                }
                else return false;

                return Riuscito;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }

        }

        /// <summary>
        /// Sets up the channel like LeggiRealTimePoint, then sends a set-object-status request for
        /// one block and point. The request carries item, operation, value and Option, and the
        /// 14-byte reply buffer is returned in bufferRet on success.
        /// </summary>
        public bool cmdSetobjectStatus(ref Tag_RAM_Globale _SP_RAM, ref byte[] bufferRet, byte Module, byte block, byte point, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, byte item, byte operation, byte value, ushort Option)
        {
            try
            {
                bool Riuscito = true;
                byte[] buffer = new byte[14];
                System.Text.ASCIIEncoding cgy = new System.Text.ASCIIEncoding();

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                int retVal = 0;

                byte TT = 0;

                TT = 0;
                // The third and fourth arguments are fixed at 0, so only block and point choose
                // the target object.
                retVal = SetobjectStatus(ref buffer, 14u, 0, Convert.ToByte(TT), block, point, item, operation, value, Option);

                if (retVal > 0)
                {
                    // The caller receives the reply array itself. A non-positive result returns
                    // false and leaves bufferRet unchanged.
                    bufferRet = buffer;
                }
                else return false;

                return Riuscito;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }

        }

        /// <summary>
        /// Reads 2048 bytes from 0xC2E4 for one module and stores 4-byte error counters for 2 × 241
        /// lamps. They go into LoopModulePrg[FromPanel].DeviceInfoBackup[0..1] of the given cluster
        /// and panel. _SP_RAM is changed only if the read returns a positive value.
        /// </summary>
        public bool LeggiErrorCounter(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                // AssegnaLabel is called with 0 here and in LeggiTestLampade, and with 1 in
                // ScriviTestLampade.
                AssegnaLabel(0, 19);
                //===================================================
                //Controlli variabili iniziali
                bool Riuscito = true;
                bool onlyOne = false;

                if (HowManyPanel == 0) onlyOne = true;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                 
                //Var:   generali
                byte[] buffer = new byte[8192];
                System.Text.ASCIIEncoding Converte = new System.Text.ASCIIEncoding();

                byte stopPanel = 0;

                // The channel is set before the read, as in LeggiRealTimePoint. The change stays
                // on _myCanale after this method returns.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                //Allineo gli Index
                if (HowManyPanel == 255)
                {
                    stopPanel = 1;
                }
                else
                {
                    stopPanel = (byte)(FromPanel + HowManyPanel);
                }


                //===================================================
                int retVal = 0;

                //===================================================
                uint startAd = 0;
                startAd = 0xC2E4;
                
                //Var:   Per ciclare l'interno
                int k = 0;

             
                byte AA = 0;
                AA = FromPanel;

                ushort NumberPacket = 3856;
                ushort HowMuch = Convert.ToUInt16(NumberPacket * 2);

                // Requests 2048 bytes with fourth argument 1, and FromPanel as the last argument.
                // The 8192-byte buffer leaves room, and the decoding below reads only up to byte
                // 1987.
                retVal = LeggiPacketStructModuleLoop(ref buffer, startAd, 2048u, 1, Convert.ToByte(AA));
            
                if (retVal > 0)
                    {

                        //Sono nell'if 
                        for (Int32 M = AA; M < AA + 1; M++)
                        {
                            // The outer loop runs once, with M = FromPanel, so FromPanel also
                            // chooses the LoopModulePrg entry. The two kk blocks are laid out at
                            // offsets 0 and 1024.
                            for (byte kk = 0; kk < 2; kk++)
                            {
                                for (byte lk = 0; lk < 241; lk++)
                                {
                                    // Counters are little-endian: buffer[k] is the lowest byte.
                                    // For example, bytes 0x10 0x27 0x00 0x00 give 10000.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].ErrorCounter = Convert.ToUInt32(((Convert.ToUInt32(buffer[k + 3]) * 256 + buffer[k + 2]) * 256 + buffer[k + 1]) * 256 + buffer[k]);

                                    k = k + 4;
                                }

                                // Block 0 uses bytes 0 to 963 (241 × 4), and block 1 starts at
                                // 1024. After block 1 this assignment has no effect.
                                k = 1024;
                            }
                        }

                    }
                    else return false;
                //===================================================

                return Riuscito;
            }
            catch (Exception err)
            {
                // A failed index into _SP_RAM leaves the lamps already written changed.
                MessageBox.Show(err.Message);
                return false;
            }

        } 

        /// <summary>
        /// Reads 8192 bytes from 0x106000 for one module and decodes two blocks of 241 lamp
        /// records, 16 bytes each. They go into LoopModulePrg[FromPanel].DeviceInfoBackup[0..1].
        /// _SP_RAM is changed only when the read returns a positive value.
        /// </summary>
        public bool LeggiTestLampade(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 19);
                //===================================================
                //Controlli variabili iniziali
                bool Riuscito = true;
                bool onlyOne = false;

                if (HowManyPanel == 0) onlyOne = true;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
 
                //Var:   generali
                byte[] buffer = new byte[8192];
                System.Text.ASCIIEncoding Converte = new System.Text.ASCIIEncoding();

                byte stopPanel = 0;
 
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                //Allineo gli Index
                if (HowManyPanel == 255) 
                {
                    stopPanel = 1;
                }
                else
                {
                    stopPanel = (byte)(FromPanel + HowManyPanel);
                }


                //===================================================
                int retVal = 0;

                //===================================================
                uint startAd = 0;
                // This is the same address that ScriviTestLampade writes.
                startAd = 0x106000;

                //Var:   Per ciclare l'interno
                int k = 0;

             
                byte AA = 0;
                AA = FromPanel;

                ushort NumberPacket = 3856;
                ushort HowMuch = Convert.ToUInt16(NumberPacket * 2);

                // Requests the full 8192 bytes with fourth argument 0, unlike the counter read,
                // which uses 1.
                retVal = LeggiPacketStructModuleLoop(ref buffer, startAd, 8192u, 0, Convert.ToByte(AA));
            
                if (retVal > 0)
                    {

                        //Sono nell'if 
                        for (Int32 M = AA; M < AA + 1; M++)
                        {
                            // As in LeggiErrorCounter, this runs only for module FromPanel. Block
                            // 0 starts at byte 0 and block 1 at byte 4096.
                            for (byte kk = 0; kk < 2; kk++)
                            {
                                for (byte lk = 0; lk < 241; lk++)
                                {
                                    // Each lamp record begins with three little-endian uint32
                                    // values at +0, +4 and +8: deploy, autonomy and functional.
                                    // Bytes 0x01 0x00 0x00 0x00 at +0 give DeployDateTime 1.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].DeployDateTime = Convert.ToUInt32(((Convert.ToUInt32(buffer[k + 3]) * 256 + buffer[k + 2]) * 256 + buffer[k + 1]) * 256 + buffer[k]);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].AutonomyDateTime = Convert.ToUInt32(((Convert.ToUInt32(buffer[k + 7]) * 256 + buffer[k + 6]) * 256 + buffer[k + 5]) * 256 + buffer[k + 4]);

                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].FunctionalDateTime = Convert.ToUInt32(((Convert.ToUInt32(buffer[k + 11]) * 256 + buffer[k + 10]) * 256 + buffer[k + 9]) * 256 + buffer[k + 8]);

                                    // Status and Autonomy are single bytes at +12 and +13.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Status = buffer[k + 12];
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Autonomy = buffer[k + 13];

                                    // Future is little-endian at +14 and +15. Bytes 0x2C 0x01 give
                                    // 300.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Future = Convert.ToUInt16(buffer[k + 14] + buffer[k + 15] * 256);


                                    // 241 records of 16 bytes fill offsets 0 to 3855 in block 0.
                                    // Bytes 3856 to 4095 are skipped.
                                    k = k + 16;
                                }

                                // Block 1 occupies 4096 to 7951. After the second block this value
                                // is not used again.
                                k = 4096;
                            }
                        }

                    }
                    else return false;
                //===================================================

                return Riuscito;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }

        }

        /// <summary>
        /// Packs lamp records for module FromPanel from _SP_RAM into an 8192-byte image, using the
        /// same layout LeggiTestLampade decodes. It then writes the whole image to 0x106000. The
        /// return value is whether the write returned a positive value.
        /// </summary>
        public bool ScriviTestLampade(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
       {
            try
            {
                // The first argument is 1 here, where the reading methods pass 0.
                AssegnaLabel(1, 19);
                //===================================================
                //Controlli variabili iniziali
                bool Riuscito = true;
                bool onlyOne = false;

                if (HowManyPanel == 0) onlyOne = true;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
 
                //Var:   generali
                byte[] buffer = new byte[8192];
                System.Text.ASCIIEncoding Converte = new System.Text.ASCIIEncoding();

                byte stopPanel = 0;
  
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                //Allineo gli Index
                if (HowManyPanel == 255)
                {
                    stopPanel = 1;
                }
                else
                {
                    stopPanel = (byte)(FromPanel + HowManyPanel);
                }


                //===================================================
                int retVal = 0;
                // k is the write offset in the image. It starts at 0 for block 0 and is reset to
                // 4096 for block 1, matching the read layout.
                int k = 0;

                //===================================================
                uint startAd = 0;
                startAd = 0x106000;

                //===================================================
                byte AA = 0;
                AA = FromPanel;


                // Runs once, with M = FromPanel. All packing finishes before anything is sent, so
                // an index error here reaches the catch block without any write happening.
                for (Int32 M = AA; M < AA + 1; M++)
                {
                    for (byte kk = 0; kk < 2; kk++)
                    {
                        for (byte lk = 0; lk < 241; lk++)
                        {

                            // A fresh 4-byte array is used for each lamp, and each AddressUiToByte
                            // call below overwrites it.
                            byte[] TT = new byte[4];
                            AnchiseFunction.AddressUiToByte(ref TT, _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].DeployDateTime);

                            int j = 0;
                            // Copies TT in reverse order, so TT[3] lands at +0 and TT[0] at +3.
                            // The same reversal is applied to all three uint32 fields.
                            for (int i = 3; i >= 0; i--) { buffer[k + j] = TT[i]; j++; }

                            AnchiseFunction.AddressUiToByte(ref TT, _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].AutonomyDateTime);

                            j = 0;
                            // AutonomyDateTime goes to +4 to +7, and FunctionalDateTime goes to +8
                            // to +11 below.
                            for (int i = 3; i >= 0; i--) { buffer[k + j + 4] = TT[i]; j++; }

                            AnchiseFunction.AddressUiToByte(ref TT, _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].FunctionalDateTime);

                            j = 0;
                            for (int i = 3; i >= 0; i--) { buffer[k + j + 8] = TT[i]; j++; }
                           
                            // Status and Autonomy are copied as single bytes to +12 and +13, the
                            // offsets LeggiTestLampade reads them from.
                            buffer[k + 12] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Status;
                            buffer[k + 13] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Autonomy;

                            // Future is split low byte first. For example, 300 gives 44 at +14 and
                            // 1 at +15.
                            buffer[k + 14] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Future % 256);
                            buffer[k + 15] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[M].DeviceInfoBackup[kk].Lamp[lk].Future / 256);
                             
                            // Each lamp advances 16 bytes. The gaps at 3856 to 4095 and 7952 to
                            // 8191 stay zero, because buffer was newly allocated.
                            k = k + 16;
                        }

                        // Block 1 is written from 4096, mirroring the read. After the second block
                        // the value is not used.
                        k = 4096;
                    }
                }

                ushort NumberPacket = 3856;
                ushort HowMuc = Convert.ToUInt16(NumberPacket * 2);

                // Sends all 8192 bytes, including the zero gaps, with fourth argument 0 and
                // FromPanel as the last argument.
                retVal = ScriviPacketStructModuleLoop(buffer, startAd, 8192, 0, Convert.ToByte(AA));

                buffer = new byte[3856];

                // A non-positive write result becomes false. _SP_RAM is not changed by this method
                // either way.
                Riuscito = retVal > 0;

                return Riuscito;
            }
            catch (Exception err)
            {
                // Only exceptions from packing or from the write call reach here.
                MessageBox.Show(err.Message);
                return false;
            }
 
        }
    }
}
