/*
 * Converts between the in-memory configuration tree and the fixed byte layouts exchanged with the
 * panel. LeggiPanel reads one 48-byte panel-program block for a given repeater through
 * LeggiPacketStruct. It then unpacks the label, customer codes, packed flags and little-endian
 * 16-bit values into _SP_RAM. ScriviCommonLine packs one common-line record into 48 bytes of a
 * caller-owned buffer. ScriviDevice builds 60-byte device records that each embed one such
 * common-line block, then advances the caller's offset by a fixed stride of 241 records. The
 * writers only set bits and never clear them, so the flag bytes they touch must start at zero in
 * the buffer.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Media;
using System.Drawing.Imaging;using NAudio.Wave;
using NAudio.CoreAudioApi;using System.Xml;

namespace FireGeniusPro
{
public partial class AnchiseComm
{
   
    /// <summary>
    /// Reads the 48-byte panel block for repeater IndexRepeater and decodes it into that repeater's
    /// Panel entry, plus two flags on the node's own Panel. Returns false when the read reports no
    /// data or when any exception occurs; in both of those cases nothing is written to _SP_RAM.
    /// </summary>
    public bool LeggiPanel(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM,byte FromPanel,byte HowManyPanel,byte Cluster,byte Panel,bool CambiaClusterCanele, bool DaHornetGateway,byte HornetGateway   ,byte IndexRepeater )
    {
        try{
        AssegnaLabel(0, 18);
        bool OK = true;

        HowManyPanel = HowManyPanel==0?(byte)1:HowManyPanel; 
        byte[] Buffer = new byte[48];
        System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
        byte toPanel=0 ;

        // _myCanale is shared instance state, so Panel and, when CambiaClusterCanele is true,
        // Cluster stay changed after this method returns.
        if (DaHornetGateway)
        {
            _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address; // Diretto il campo panel
        }
        else
        {
            _myCanale.Panel = 0;
           FromPanel = 0;
        }
        if (HowManyPanel  == 255)
        {
            toPanel=48;
        }
        else
        {
            toPanel=(byte)(FromPanel +  HowManyPanel);
        }

        if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

            UInt32 ad =0;
            int ris = 0;
            // The read starts at offset 0 of the PanelPrg area and asks for 48 bytes.
            // IndexRepeater is passed to LeggiPacketStruct and also picks the Repeater slot that
            // receives the decoded fields.
            ad = MappaRam.PanelPrg + (UInt32)(0);
            ris = LeggiPacketStruct(ref Buffer, ad, (UInt32)48, 0,IndexRepeater );
            // Only a positive result counts as success. Zero or a negative value makes OK false,
            // and the method then returns false without touching _SP_RAM.
            if (ris > 0 )
            {
                 OK &= true;
            }
            else
            {
               OK &= false;
            }
        
        if (OK)
        {
            int i = 0;
            byte bit = 0;
            // Bytes 0-19 hold the label, which LeggiStringa decodes from offset i. All later
            // offsets are relative to i = 20, so Buffer[i] is block byte 20.
            LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Label, Buffer, i);
            i = i + 20;
            // Block bytes 20-24 are copied unchanged into the five CustomerCodes entries.
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[0] = Buffer[i];
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[1] = Buffer[i + 1];
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[2] = Buffer[i + 2];
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[3] = Buffer[i + 3];
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[4] = Buffer[i + 4];
            // Block byte 25 is a flag byte, and each flag is reduced to 0 or 1. Bits 0 and 1 go to
            // the node's Panel.Flag rather than the repeater's, bit 2 is not read, and bits 3-7 go
            // to the repeater's Panel.Flag. Example: a byte of 0x41 gives BuzzerMute = 1 and
            // IsPanel = 1, and every other flag is 0.
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],0))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.BuzzerMute=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],1))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.ModBusTcpDisabled=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],3))bit=AnchiseFunction.SetBit(bit,0,true); _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.DimLCDOnMainFault=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],4))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.TwoAlarmSkipPrealarm=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],5))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.BackupPanel=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],6))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.IsPanel=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+5],7))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.LockSilence=bit;
            // Block bytes 26-27 are little-endian: 0x2C then 0x01 gives 44 + 1*256 = 300.
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.ClearSilenceTime=(UInt16)( Buffer[i + 6]+Buffer[i + 7]*256);    
            // Unlike byte 25, the gas flags from block byte 28 keep the bit at its original
            // position. Each field therefore holds 0 or that bit's weight: bit 0 set gives
            // MuteGasAlarm = 1, and bit 3 set gives PopGasAlarm = 8.
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+8],0))bit=AnchiseFunction.SetBit(bit,0,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlarm=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+8],1))bit=AnchiseFunction.SetBit(bit,1,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.MuteGasPrealarm=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+8],2))bit=AnchiseFunction.SetBit(bit,2,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlert=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+8],3))bit=AnchiseFunction.SetBit(bit,3,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlarm=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+8],4))bit=AnchiseFunction.SetBit(bit,4,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.PopGasPrelarm=bit;
            bit=0; if(AnchiseFunction.IsBitSet(Buffer[i+8],5))bit=AnchiseFunction.SetBit(bit,5,true);_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlert=bit;
            // Block bytes 29 and 30 are single-byte values.
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.AfterExtinguishLockTime=Buffer[i+9];
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.EvacuateMode.Mode=Buffer[i+10];
            // Block byte 31 is skipped. InputGroups comes from bytes 32-33 and RepeaterAddress
            // from bytes 34-35, both little-endian.
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.EvacuateMode.InputGroups=(UInt16)(Buffer[i + 12]+Buffer[i + 13]*256);
            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.RepeaterAddress=(UInt16)(Buffer[i + 14]+Buffer[i + 15]*256);
            // Block bytes 36-46 fill ActiveEvtPriority[0..10]; byte 47 of the block is not
            // decoded.
            for (int j=0;j<11;j++) _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.ActiveEvtPriority[j] = Buffer[i+16+j];
        }
        else
        {
            return false;
        }
        // OK can only be true at this point, because the failed-read case has already returned.
        return OK;
        }
    catch (Exception xp)
    {
      // Any exception, such as an index outside the RAM arrays, is shown in a message box and
      // reported as false.
      MessageBox.Show(xp.Message);
      return false;
    }

    }

    /// <summary>
    /// Packs one common-line record into buffer from startAd to startAd+47. The buffer must cover
    /// that whole range, and bytes startAd+32 to startAd+37 must be zero beforehand, since flag
    /// bits are only ever set there. Returns true unless an exception occurs; any exception is
    /// shown in a message box and the method returns false.
    /// </summary>
    public static bool ScriviCommonLine(ref AnchiseGeneral.T_CommonLinePrg myCommnLine, ref byte[] buffer, int startAd)
    {
        try{
        bool ok = true;
        System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
        int i = 0;
        i = startAd;
        // The label occupies the first 20 bytes, and every field offset below is relative to i =
        // startAd + 20.
        ScriviStringa(myCommnLine.Label, ref buffer, i);
        i = i + 20;
        buffer[i] = myCommnLine.Type;
        buffer[i + 1] = myCommnLine.Mode;
        // 16-bit values are written low byte first: Zona = 300 gives 300 % 256 = 44, then 300 /
        // 256 = 1.
        buffer[i + 2] = (byte)(myCommnLine.Zona % 256);
        buffer[i + 3] = (byte)(myCommnLine.Zona / 256);
        buffer[i + 4] = (byte)(myCommnLine.InputGroups % 256);
        buffer[i + 5] = (byte)(myCommnLine.InputGroups / 256);
        buffer[i + 6] = (byte)(myCommnLine.OutputGroup % 256);
        buffer[i + 7] = (byte)(myCommnLine.OutputGroup / 256);
        buffer[i + 8] = (byte)(myCommnLine.OnActionID % 256);
        buffer[i + 9] = (byte)(myCommnLine.OnActionID / 256);
        buffer[i + 10] = (byte)(myCommnLine.OffActionID % 256);
        buffer[i + 11] = (byte)(myCommnLine.OffActionID / 256);
        byte myb = myCommnLine.Output.OutputSignals.ByBit.SigForStdby;
        // Byte i+12 packs four two-bit fields: SigForStdby in bits 0-1, SigForEW in 2-3,
        // SigForPreal in 4-5 and SigForAll in 6-7. Each source is tested at the destination bit
        // positions, so it must already hold its bits there. For example, SigForEW = 1 adds
        // nothing, while SigForEW = 4 sets bit 2.
        if (AnchiseFunction.IsBitSet(myCommnLine.Output.OutputSignals.ByBit.SigForStdby, 0)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 0, true);
        if (AnchiseFunction.IsBitSet(myCommnLine.Output.OutputSignals.ByBit.SigForStdby, 1)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 1, true);
        myb = 0;
        myb = myCommnLine.Output.OutputSignals.ByBit.SigForEW;
        if (AnchiseFunction.IsBitSet(myb, 2)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 2, true);
        if (AnchiseFunction.IsBitSet(myb, 3)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 3, true);
        myb = 0;
        myb = myCommnLine.Output.OutputSignals.ByBit.SigForPreal;
        if (AnchiseFunction.IsBitSet(myb, 4)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 4, true);
        if (AnchiseFunction.IsBitSet(myb, 5)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 5, true);
        myb = 0;
        myb = myCommnLine.Output.OutputSignals.ByBit.SigForAll;
        if (AnchiseFunction.IsBitSet(myb, 6)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 6, true);
        if (AnchiseFunction.IsBitSet(myb, 7)) buffer[i + 12] = AnchiseFunction.SetBit(buffer[i + 12], 7, true);
        buffer[i + 13] = myCommnLine.OutputType;
        myb = 0;
        myb = myCommnLine.Flags.PreactiveMode;
        // Byte i+14 follows the same positional rule: PreactiveMode uses bits 0-1, OutDisableMode
        // bits 2-3, and Enrolled, Unlatching, EvaluateAlert and UndisabledByZone take bits 4 to 7
        // in that order.
        if (AnchiseFunction.IsBitSet(myb, 0)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 0, true);
        if (AnchiseFunction.IsBitSet(myb, 1)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 1, true);
        myb = 0;
        myb = myCommnLine.Flags.OutDisableMode;
        if (AnchiseFunction.IsBitSet(myb, 2)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 2, true);
        if (AnchiseFunction.IsBitSet(myb, 3)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 3, true);
        myb = 0;
        myb = myCommnLine.Flags.Enrolled;
        if (AnchiseFunction.IsBitSet(myb, 4)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 4, true);
        myb = 0;
        myb = myCommnLine.Flags.Unlatching;
        if (AnchiseFunction.IsBitSet(myb, 5)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 5, true);
        myb = 0;
        myb = myCommnLine.Flags.EvaluateAlert;
        if (AnchiseFunction.IsBitSet(myb, 6)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 6, true);
        myb = 0;
        myb = myCommnLine.Flags.UndisabledByZone;
        if (AnchiseFunction.IsBitSet(myb, 7)) buffer[i + 14] = AnchiseFunction.SetBit(buffer[i + 14], 7, true);
        myb = 0;
        myb = myCommnLine.Flags.MoreInfo;
        // Byte i+15 takes MoreInfo in bits 0-5, then Tacitabile in bit 6 and LogOutActivation in
        // bit 7, each tested at its own position.
        if (AnchiseFunction.IsBitSet(myb, 0)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 0, true);
        if (AnchiseFunction.IsBitSet(myb, 1)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 1, true);
        if (AnchiseFunction.IsBitSet(myb, 2)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 2, true);
        if (AnchiseFunction.IsBitSet(myb, 3)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 3, true);
        if (AnchiseFunction.IsBitSet(myb, 4)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 4, true);
        if (AnchiseFunction.IsBitSet(myb, 5)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 5, true);
        myb = 0;
        myb = myCommnLine.Flags.Tacitabile;
        if (AnchiseFunction.IsBitSet(myb, 6)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 6, true);
        myb = 0;
        myb = myCommnLine.Flags.LogOutActivation;
        if (AnchiseFunction.IsBitSet(myb, 7)) buffer[i + 15] = AnchiseFunction.SetBit(buffer[i + 15], 7, true);
        myb = 0;
        myb = myCommnLine.Flags.IsMultiModule;
        // Byte i+16 holds eight single-bit flags, from IsMultiModule in bit 0 to OutNoSupervision
        // in bit 7. Each flag counts only if its source has that same bit set.
        if (AnchiseFunction.IsBitSet(myb, 0)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 0, true);
        myb = 0;
        myb = myCommnLine.Flags.PostResetFiltered;
        if (AnchiseFunction.IsBitSet(myb, 1)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 1, true);
        myb = 0;
        myb = myCommnLine.Flags.Filtered;
        if (AnchiseFunction.IsBitSet(myb, 2)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 2, true);
        myb = 0;
        myb = myCommnLine.Flags.UseVerify;
        if (AnchiseFunction.IsBitSet(myb, 3)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 3, true);
        myb = 0;
        myb = myCommnLine.Flags.NoSupervision;
        if (AnchiseFunction.IsBitSet(myb, 4)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 4, true);
        myb = 0;
        myb = myCommnLine.Flags.OutIgnoreReset;
        if (AnchiseFunction.IsBitSet(myb, 5)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 5, true);
        myb = 0;
        myb = myCommnLine.Flags.Inverted;
        if (AnchiseFunction.IsBitSet(myb, 6)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 6, true);
        myb = 0;
        myb = myCommnLine.Flags.OutNoSupervision;
        if (AnchiseFunction.IsBitSet(myb, 7)) buffer[i + 16] = AnchiseFunction.SetBit(buffer[i + 16], 7, true);
        myb = 0;
        myb = myCommnLine.Flags.OutputLatched;
        // Byte i+17 uses bits 0-4 only; bits 5-7 keep whatever the buffer already held.
        if (AnchiseFunction.IsBitSet(myb, 0)) buffer[i + 17] = AnchiseFunction.SetBit(buffer[i + 17], 0, true);
        myb = 0;
        myb = myCommnLine.Flags.LowVolume;
        if (AnchiseFunction.IsBitSet(myb, 1)) buffer[i + 17] = AnchiseFunction.SetBit(buffer[i + 17], 1, true);
        myb = 0;
        myb = myCommnLine.Flags.LowLight;
        if (AnchiseFunction.IsBitSet(myb, 2)) buffer[i + 17] = AnchiseFunction.SetBit(buffer[i + 17], 2, true);
        myb = 0;
        myb = myCommnLine.Flags.IndicateSilenced;
        if (AnchiseFunction.IsBitSet(myb, 3)) buffer[i + 17] = AnchiseFunction.SetBit(buffer[i + 17], 3, true);
        myb = 0;
        myb = myCommnLine.Flags.NotSynchronized;
        if (AnchiseFunction.IsBitSet(myb, 4)) buffer[i + 17] = AnchiseFunction.SetBit(buffer[i + 17], 4, true);
        // The remaining fields fill bytes i+18 to i+27, with Endurance, Delay and
        // Verification_Check_time as little-endian pairs.
        buffer[i + 18] = myCommnLine.EWSensitivity;
        buffer[i + 19] = myCommnLine.EW2Sensitivity;
        buffer[i + 20] = (byte)(myCommnLine.Endurance % 256);
        buffer[i + 21] = (byte)(myCommnLine.Endurance / 256);
        buffer[i + 22] = (byte)(myCommnLine.Delay % 256);
        buffer[i + 23] = (byte)(myCommnLine.Delay / 256);
        buffer[i + 24] = myCommnLine.FilterTime;
        buffer[i + 25] = myCommnLine.Verification_OFF_Time;
        buffer[i + 26] = (byte)(myCommnLine.Verification_Check_time % 256);
        buffer[i + 27] = (byte)(myCommnLine.Verification_Check_time / 256);
        // The last byte written is startAd+47, which is why ScriviDevice advances by 48 after
        // calling this method.
        return ok;
        
     
    }
    catch (Exception xp)
    {
      MessageBox.Show(xp.Message);
      return false;
    }
}

    /// <summary>
    /// Writes devices startDevice to stopDevice-1 of one loop as consecutive 60-byte records
    /// starting at startAd. Each record holds a 4-byte serial, Father and one untouched byte, then
    /// a 48-byte common line. It ends with the main and second sensitivity bytes, TimerIdx, the
    /// options byte, Group and one more untouched byte. On success, startAd is advanced through the
    /// ref parameter.
    /// </summary>
    public static bool ScriviDevice(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, ref byte[] buffer, ref int startAd, byte stopAd, byte startDevice, byte stopDevice,  int modulo,  byte loop,byte Cluster,byte Panel)
    {
        // i is declared outside the try so that the catch can report which device index was being
        // written.
        int i = 0 ;
        try{
        bool ok = true;
        System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
        int k = 0;
        k  = startAd;
        for (int j = startDevice; j < stopDevice; j++)
        {
            i = j;
            byte[] serialBytes = new byte[4];
            // The serial number is split into four bytes by AddressUiToByte and copied to k..k+3.
            AnchiseFunction.AddressUiToByte(ref serialBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SerialNumber);
            byte m = 0;
            for (; m < serialBytes.Length; m++) buffer[k + m] = serialBytes[m];
            buffer[k + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Father;
            // Byte k+5 is left as is, and k moves past the 6-byte header.
            k = k + 6;
            // The return value of ScriviCommonLine is ignored. That method catches its own
            // exceptions, so a failure there shows a message while this loop keeps going.
            ScriviCommonLine(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].CommonLinePrg, ref buffer, k);
            k = k + 48;
            byte sourceBits = 0 ;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].MainSensitivity.MainSensitivityByBit.SmokeSensitivity;
            // Byte k packs SmokeSensitivity in bits 0-2, HeatSensitivity in bits 3-4 and Mode in
            // bits 5-7. Each source is tested at the destination positions, so HeatSensitivity
            // must already sit in bits 3-4.
            if (AnchiseFunction.IsBitSet(sourceBits, 0)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 0, true) ;
            if (AnchiseFunction.IsBitSet(sourceBits, 1)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 1, true) ;
            if (AnchiseFunction.IsBitSet(sourceBits, 2)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 2, true) ;
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].MainSensitivity.MainSensitivityByBit.HeatSensitivity;
            if (AnchiseFunction.IsBitSet(sourceBits, 3)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 3, true) ;
            if (AnchiseFunction.IsBitSet(sourceBits, 4)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 4, true) ;
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].MainSensitivity.MainSensitivityByBit.Mode;
            if (AnchiseFunction.IsBitSet(sourceBits, 5)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 5, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 6)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 6, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 7)) buffer[k] = AnchiseFunction.SetBit(buffer[k], 7, true);
            sourceBits = 0;
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SecondSensitivity.SecondSensitivityByBit .SmokeSensitivity;
            // Byte k+1 uses the same layout for the second sensitivity.
            if (AnchiseFunction.IsBitSet(sourceBits, 0)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 0, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 1)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 1, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 2)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 2, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SecondSensitivity.SecondSensitivityByBit.HeatSensitivity;
            if (AnchiseFunction.IsBitSet(sourceBits, 3)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 3, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 4)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 4, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].SecondSensitivity.SecondSensitivityByBit.Mode;
            if (AnchiseFunction.IsBitSet(sourceBits, 5)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 5, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 6)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 6, true);
            if (AnchiseFunction.IsBitSet(sourceBits, 7)) buffer[k+1] = AnchiseFunction.SetBit(buffer[k+1], 7, true);
            sourceBits = 0;
            buffer[k + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].TimerIdx;
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.FollowGuarded;
            // Byte k+3 maps the seven options to bits 0-6 in order, from FollowGuarded to
            // LedBlink; bit 7 is untouched.
            if (AnchiseFunction.IsBitSet(sourceBits, 0)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 0, true) ;
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.FollowTimer;
            if (AnchiseFunction.IsBitSet(sourceBits, 1)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 1, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.RepeatitionOutput;
            if (AnchiseFunction.IsBitSet(sourceBits, 2)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 2, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.NoIncRemoteNum;
            if (AnchiseFunction.IsBitSet(sourceBits, 3)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 3, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.LedAutoDrived;
            if (AnchiseFunction.IsBitSet(sourceBits, 4)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 4, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.RemoteBlink;
            if (AnchiseFunction.IsBitSet(sourceBits, 5)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 5, true);
            sourceBits = 0;
            sourceBits = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Options.LedBlink;
            if (AnchiseFunction.IsBitSet(sourceBits, 6)) buffer[k + 3] = AnchiseFunction.SetBit(buffer[k + 3], 6, true) ;
            buffer[k + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[modulo].LoopPrg[loop].Device[j].Group;
            // Example: with startAd = 0, the third device written starts at 120. Its common line
            // starts at 126 and its main sensitivity byte at 174.
            k = k + 6;
        }
        // startAd always moves by 241 records of 60 bytes, whatever range was written. For
        // example, 1000 becomes 1000 + 14460 = 15460.
        startAd = startAd  + (241 * 60);
        return ok;
        }
    catch (Exception xp)
    {
        // The exception message is shown with the current device index appended directly after it.
        MessageBox.Show(xp.Message+i.ToString());
        return false;
    }    
    }
 
}
}
