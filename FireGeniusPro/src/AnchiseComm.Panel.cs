/*
 * Moves panel configuration and the ROM signature between the in-memory RAM image
 * (Tag_RAM_Globale) and a device, over the channel held in _myCanale. Each method first points
 * _myCanale at a target. Through the gateway that target is the node's Hornet address; otherwise
 * it is Panel 0 and FromPanel is reset to 0. The cluster is switched only on request, and then
 * fixed-size packets go through LeggiPacketStruct or ScriviPacketStruct. The signature is a
 * 62-byte block at address 232, and a panel record is 48 bytes at MappaRam.PanelPrg plus 48 per
 * index. 16-bit numbers are stored low byte first and flags one per bit. Because _myCanale is
 * shared, anything that relies on its target must run after the call that set it.
 */
using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Legge e scrive le varie struct, specifiche per AnchiseComm per lavorare w/ Pannello/i
    /// </summary>
    public partial class AnchiseComm
    {
        #region LeggiFirma
        /// <summary>
        /// Legge la firma e la scrive in _SP_RAM
        /// </summary>
        /// <param name="_SP_RAM"></param>
        /// <param name="FromPanel">L'indice di struct</param>
        /// <param name="HowManyPanel">Quanti</param>
        /// <param name="Cluster">il cluster</param>
        /// <param name="Panel">il pannello!</param>
        /// <param name="CambiaClusterCanele">Se devo cambiare cluster nel canale</param>
        /// <returns>successo</returns>
        public bool LeggiFirmaRom(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, Byte HornetGateway, int IndexRepeater)
        {
            // Any exception, for example from indexing LanCluster, Nodo or Repeater out of range,
            // is shown in a message box and returned as false.
            try
            {

                bool ret = true;
                // La struct è fatta in maniera tale da  semplificarne la lettura! byte, byte,bitmask
                bool CaricaTutto = (HowManyPanel != 0);
                // A zero count is treated as one before the end bound is worked out.
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                // Holds the whole signature block: 50 bytes of hardware signature text at offsets
                // 0–49, then 12 bytes of numeric fields at offsets 50–61.
                byte[] MyDatiBufferCommLAN = new byte[62];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                byte i = 0;
                // With the gateway, the channel's Panel target is the node's Hornet address taken
                // from the RAM image.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    // Going direct, the target Panel is 0 and the start index is forced to 0, so a
                    // caller's FromPanel has no effect on this path.
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }
                // A count of 255 selects the end bound 62; otherwise the end is FromPanel +
                // HowManyPanel, e.g. 2 and 3 give 5, and the sum wraps as a byte past 255.
                if (HowManyPanel == 255)
                {
                    i = 62;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }

                // Without this flag the read goes to whatever cluster _myCanale already holds from
                // an earlier call.
                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                UInt32 Addr = 0;
                int res = 0;
                // The signature's fixed device address; the whole block comes back in one 62-byte
                // packet.
                Addr = 232;
                //La firma la scrivo direttamente così. Inoltre la prima struttura inizia nel sorgente con uno spazio ... per vedere la firma.
                res = LeggiPacketStruct(ref MyDatiBufferCommLAN, Addr, 62, 0, Convert.ToByte(IndexRepeater));

                // Only a positive return from LeggiPacketStruct counts as success; zero or
                // negative leaves the RAM image untouched.
                if (res > 0)
                    ret = true;
                else
                    ret = false;

                // Running read offset into the buffer; it moves past the 50-byte text before the
                // numeric fields are decoded.
                int indice = 0;
                if (ret)
                {
                    // The string is emptied before LeggiStringa fills it from bytes 0–49, so a
                    // failed decode does not leave an earlier signature in place.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.FirmaHardware = "";
                    LeggiStringa(ref  _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.FirmaHardware, MyDatiBufferCommLAN, indice, 50);
                    indice += 50;
                    // Bytes 50–51, low byte first: 0x03 and 0x01 give 3 + 1 * 256 = 259.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.LanguageAvailable = (UInt16)((MyDatiBufferCommLAN[indice]) + (MyDatiBufferCommLAN[indice + 1] * 256));
                    // Bytes 52 and 53 are single-byte fields copied as is.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.Brand = (Byte)MyDatiBufferCommLAN[indice + 2];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.LoopsAvailable = (Byte)MyDatiBufferCommLAN[indice + 3];
                    // Bytes 54–61 hold four 16-bit values in sequence; the last one ends exactly
                    // at byte 61, the final byte of the buffer.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.PrgMapVersion = (UInt16)((MyDatiBufferCommLAN[indice + 4]) + (MyDatiBufferCommLAN[indice + 5] * 256));
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.StructVersion = (UInt16)((MyDatiBufferCommLAN[indice + 6]) + (MyDatiBufferCommLAN[indice + 7] * 256));
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.CmdVersion = (UInt16)((MyDatiBufferCommLAN[indice + 8]) + (MyDatiBufferCommLAN[indice + 9] * 256));
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.FirmaRom.RtMapVersion = (UInt16)((MyDatiBufferCommLAN[indice + 10]) + (MyDatiBufferCommLAN[indice + 11] * 256));
                }
                else
                {
                    // A failed read returns here, before any field of the target signature is
                    // changed.
                    return false;
                }

                return ret;
            }
            catch (System.Exception exc)
            {
                // MessageBox.Show is modal and blocks the calling thread until the user dismisses
                // it.
                MessageBox.Show(exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Performs the same 62-byte signature read and decoding as LeggiFirmaRom but stores the
        /// result in the caller's T_FirmaRom, leaving the RAM image untouched. The gateway target
        /// comes from HornetAddress instead of from the RAM image.
        /// </summary>
        public bool LeggiFirmaRomConfronto(ref AnchiseGeneral.T_FirmaRom FirmaRom, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, Byte HornetGateway, int IndexRepeater, int HornetAddress)
        {
            // Exceptions, including an IndexRepeater outside 0–255 rejected by Convert.ToByte, end
            // in the message box and a false result.
            try
            {

                bool ret = true;
                // La struct è fatta in maniera tale da  semplificarne la lettura! byte, byte,bitmask
                bool CaricaTutto = (HowManyPanel != 0);
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] MyDatiBufferCommLAN = new byte[62];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                byte i = 0;
                if (DaHornetGateway)
                {
                    // The gateway address is supplied by the caller, so this path reads nothing
                    // from a RAM image.
                    _myCanale.Panel = HornetAddress;
                }
                else
                {
                    _myCanale.Panel = 0;
                    // Direct access targets Panel 0 and resets the start index, as in
                    // LeggiFirmaRom.
                    FromPanel = 0;
                }
                // 255 gives the end bound 62; any other count gives FromPanel + HowManyPanel,
                // wrapping as a byte.
                if (HowManyPanel == 255)
                {
                    i = 62;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }

                // The cluster changes only when asked; otherwise the earlier cluster of _myCanale
                // stays in effect.
                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                UInt32 Addr = 0;
                int res = 0;
                // Same fixed signature address and packet length as LeggiFirmaRom, with the
                // repeater index narrowed to a byte for the read call.
                Addr = 232;
                //La firma la scrivo direttamente così. Inoltre la prima struttura inizia nel sorgente con uno spazio ... per vedere la firma.
                res = LeggiPacketStruct(ref MyDatiBufferCommLAN, Addr, 62, 0, Convert.ToByte(IndexRepeater));

                // A positive count from LeggiPacketStruct is the only success case.
                if (res > 0)
                    ret = true;
                else
                    ret = false;

                int indice = 0;
                if (ret)
                {
                    // Unlike LeggiFirmaRom, FirmaHardware is not emptied before LeggiStringa is
                    // called on bytes 0–49.
                    LeggiStringa(ref  FirmaRom.FirmaHardware, MyDatiBufferCommLAN, indice, 50);
                    indice += 50;
                    // Offsets 50–61 are decoded exactly as in LeggiFirmaRom, with 16-bit values
                    // taken low byte first.
                    FirmaRom.LanguageAvailable = (UInt16)((MyDatiBufferCommLAN[indice]) + (MyDatiBufferCommLAN[indice + 1] * 256));
                    FirmaRom.Brand = (Byte)MyDatiBufferCommLAN[indice + 2];
                    FirmaRom.LoopsAvailable = (Byte)MyDatiBufferCommLAN[indice + 3];
                    FirmaRom.PrgMapVersion = (UInt16)((MyDatiBufferCommLAN[indice + 4]) + (MyDatiBufferCommLAN[indice + 5] * 256));
                    FirmaRom.StructVersion = (UInt16)((MyDatiBufferCommLAN[indice + 6]) + (MyDatiBufferCommLAN[indice + 7] * 256));
                    FirmaRom.CmdVersion = (UInt16)((MyDatiBufferCommLAN[indice + 8]) + (MyDatiBufferCommLAN[indice + 9] * 256));
                    FirmaRom.RtMapVersion = (UInt16)((MyDatiBufferCommLAN[indice + 10]) + (MyDatiBufferCommLAN[indice + 11] * 256));
                }
                else
                {
                    // On a failed read, FirmaRom keeps whatever the caller passed in.
                    return false;
                }

                return ret;
            }
            catch (System.Exception exc)
            {
                // Reports the exception text to the user and turns it into a false result.
                MessageBox.Show(exc.Message);
                return false;
            }
        }
        #endregion
        #region ScriviPanel
        /// <summary>
        /// Scrive su panel il cluster selezionato
        /// </summary>
        /// <param name="_SP_RAM">La ram</param>
        /// <param name="FromPanel">indice nella lettura di panel dove cominciare a scrivere</param>
        /// <param name="HowManyPanel">quanti ne scrive</param>
        /// <param name="Cluster">Cluster di destinazione</param>
        /// <param name="Panel">il nodo di destinazione</param>
        /// <param name="CambiaClusterCanele">Se devo cambiare cluster nel canale</param>
        /// <returns>successo della comunicazione</returns>
        public bool ScriviPanel(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, Byte HornetGateway)
        {
            // Label per l'utente
            AssegnaLabel(1, 18);
            //carico il buffer di bytes da leggere
            byte[] MyDatiBufferCommLAN = new byte[48];

            // A zero count still writes one record.
            HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
            // End bound of the record loop, exclusive.
            byte i = 0;
            // Se devo passare dall'Hornet devo comunicare cluster e nodo 3 (Hornet)
            if (DaHornetGateway)
            {
                // Through the gateway, records are addressed via the node's Hornet address from
                // the RAM image.
                _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
            }
            else
            {
                // Se accedo direttamente alla scheda nodo devo resettare il target Panel del socket
                _myCanale.Panel = 0;
                // Direct writes always start from record 0, whatever FromPanel the caller gave.
                FromPanel = 0;
            }

            // 255 writes records 0 up to 47 on the direct path; any other count writes
            // HowManyPanel records from FromPanel, e.g. FromPanel 1 and count 2 write slots 1 and
            // 2.
            if (HowManyPanel == 255)
            {
                i = 48;
            }
            else
            {
                i = (byte)(FromPanel + HowManyPanel);
            }

            // When the flag is false, the cluster already held by _myCanale is the target.
            if (CambiaClusterCanele)
                _myCanale.Cluster = Cluster;

            // Stays true only if every record write succeeds.
            bool ret = true;
            // Anche lo scritto ASCII corrisponde bit a bit con la stampa
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            UInt32 Addr = 0;
            // Each pass encodes Nodo[Panel].Panel into the buffer and sends it to record slot
            // panel. The source fields don't depend on panel, so every slot in the range receives
            // the same content. The buffer is reused from pass to pass.
            for (int index = 0, panel = FromPanel; panel < i; panel++)
            {
                // Label starts at offset 0; the fixed fields begin at offset 20, matching the 20
                // bytes LeggiPanel skips after reading the label.
                ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Label, ref MyDatiBufferCommLAN, 0);
                index = 20;
                byte Tmp = 0;
                // Bytes 20–24 take the five CustomerCodes bytes unchanged.
                MyDatiBufferCommLAN[index] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[0];
                MyDatiBufferCommLAN[index + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[1];
                MyDatiBufferCommLAN[index + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[2];
                MyDatiBufferCommLAN[index + 3] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[3];
                MyDatiBufferCommLAN[index + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[4];

                Tmp = 0;
                // Byte 25 packs the panel flags. Each source flag is tested at its own bit 0 and,
                // when set, turns on its record bit: BuzzerMute 0, ModBusTcpDisabled 1,
                // DimLCDOnMainFault 3, TwoAlarmSkipPrealarm 4, BackupPanel 5, IsPanel 6,
                // LockSilence 7.
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.BuzzerMute, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 0, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.ModBusTcpDisabled, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 1, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.DimLCDOnMainFault, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 3, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.TwoAlarmSkipPrealarm, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 4, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.BackupPanel, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 5, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.IsPanel, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 6, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.LockSilence, 0) == true)
                    MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 7, true);

                // Bytes 26–27 hold ClearSilenceTime, low byte first: 300 becomes 44 and 1.
                MyDatiBufferCommLAN[index + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.ClearSilenceTime % 256);
                MyDatiBufferCommLAN[index + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.ClearSilenceTime / 256);

                // Byte 28 packs the gas flags into bits 0–5. Each source flag is tested at the
                // same bit it sets, e.g. MuteGasPrealarm at bit 1, because LeggiPanel keeps each
                // gas flag at its record bit position.
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.MuteGasAlarm, 0) == true)
                    MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 0, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.MuteGasPrealarm, 1) == true)
                    MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 1, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.MuteGasAlert, 2) == true)
                    MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 2, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.PopGasAlarm, 3) == true)
                    MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 3, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.PopGasPrelarm, 4) == true)
                    MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 4, true);
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.PopGasAlert, 5) == true)
                    MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 5, true);

                // Byte 29 is AfterExtinguishLockTime, copied as one byte.
                MyDatiBufferCommLAN[index + 9] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.AfterExtinguishLockTime;

                // Byte 30 is the evacuate mode; offset 31 is skipped and not written here.
                MyDatiBufferCommLAN[index + 10] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.EvacuateMode.Mode;

                // Bytes 32–33 hold EvacuateMode.InputGroups, low byte first.
                MyDatiBufferCommLAN[index + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.EvacuateMode.InputGroups % 256);
                MyDatiBufferCommLAN[index + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.EvacuateMode.InputGroups / 256);


                // Bytes 34–35 hold RepeaterAddress, low byte first.
                MyDatiBufferCommLAN[index + 14] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.RepeaterAddress % 256);
                MyDatiBufferCommLAN[index + 15] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.RepeaterAddress / 256);

                // Bytes 36–46 take the 11 ActiveEvtPriority entries; byte 47, the last of the 48,
                // is not filled.
                for (int Chr = 0; Chr < 11; Chr++)
                    MyDatiBufferCommLAN[index + 16 + Chr] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.ActiveEvtPriority[Chr];

                // Slot address is PanelPrg plus 48 per index, so slot 2 lands at PanelPrg + 96.
                Addr = (UInt32)(MappaRam.PanelPrg + (panel * 48));
                // The result is AND-ed, so one failed write makes it false while later slots are
                // still written.
                ret &= ScriviPacketStruct(MyDatiBufferCommLAN, Addr, 48) > 0;
            }
            // There is no try/catch in this method, so exceptions such as an out-of-range Cluster
            // or Panel reach the caller.
            return ret;
        }

        #endregion
        #region LeggiPanel
        /// <summary>
        /// Legge il panel indicato e lo scrive in _SP_RAM
        /// </summary>
        /// <param name="_SP_RAM"></param>
        /// <param name="FromPanel">L'indice di struct</param>
        /// <param name="HowManyPanel">Quanti</param>
        /// <param name="Cluster">il cluster</param>
        /// <param name="Panel">il pannello!</param>
        /// <param name="CambiaClusterCanele">Se devo cambiare cluster nel canale</param>
        /// <returns>successo</returns>
        public bool LeggiPanel(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, Byte HornetGateway)
        {
            // Any exception, including a too-short LongBuffer in the copy below, is shown to the
            // user and returned as false.
            try
            {
                /// label per l'utente.
                AssegnaLabel(0, 18);

                // Stays true only while every record obtained so far was read successfully.
                bool ret = true;
                // La struct è fatta in maniera tale da  semplificarne la lettura! byte, byte,bitmask
                bool CaricaTutto = (HowManyPanel != 0);
                // A zero count reads one record.
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                // One 48-byte panel record, with the same layout that ScriviPanel encodes.
                byte[] MyDatiBufferCommLAN = new byte[48];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                byte i = 0;
                // Through the gateway, the node's Hornet address becomes the channel's Panel
                // target.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    // Direct access targets Panel 0 and starts from record 0.
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }
                // 255 reads up to record index 47; otherwise HowManyPanel records from FromPanel,
                // with the byte sum wrapping past 255.
                if (HowManyPanel == 255)
                {
                    i = 48;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }

                // Only on request is the channel's cluster changed.
                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

                UInt32 Addr = 0;
                // Each pass fetches record panel and decodes it into the same Nodo[Panel].Panel
                // entry. When several records are read, the last one decoded is what remains.
                for (int index = 0, panel = FromPanel; panel < i; panel++)
                {
                    // Record address is PanelPrg plus 48 per index, e.g. index 1 is at PanelPrg +
                    // 48.
                    Addr = (UInt32)(MappaRam.PanelPrg + (panel * 48));
                    int res = 0;
                    // se non dico quanti ne leggo tutti e li carico direttamente nella SP_Ram
                    if (LongBuffer.Length == 1)
                    {
                        // When LongBuffer has exactly one element, the record is read from the
                        // device at Addr.
                        res = LeggiPacketStruct(ref MyDatiBufferCommLAN, Addr, 48);
                    }
                    else
                    {
                        // Otherwise the record is copied out of LongBuffer, whose offset 0 matches
                        // device address LoopModulePrg. The panel area therefore begins PanelPrg −
                        // LoopModulePrg bytes into it, and record panel sits 48 * panel bytes
                        // further on.
                        UInt32 AddrBuffer = MappaRam.PanelPrg - MappaRam.LoopModulePrg;
                        // Array.Copy throws ArgumentException if LongBuffer is shorter than the
                        // copied range, and the catch then returns false.
                        Array.Copy(LongBuffer,
                          AddrBuffer + (panel * 48),
                          MyDatiBufferCommLAN,
                          0,
                          MyDatiBufferCommLAN.Length);
                        // A copy from LongBuffer is counted as a successful read.
                        res = 1;
                    }
                    // Once one read fails, ret stays false and the else branch returns
                    // immediately.
                    ret &= (res > 0);
                    if (ret)
                    {
                        int indice = 0;
                        byte Tmp = 0;
                        // LeggiStringa is called here without a length argument, unlike the
                        // 50-byte signature read; the fixed fields follow at offset 20.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Label, MyDatiBufferCommLAN, indice);
                        indice += 20;
                        // Bytes 20–24 go to the five CustomerCodes entries.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[0] = MyDatiBufferCommLAN[indice + 0];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[1] = MyDatiBufferCommLAN[indice + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[2] = MyDatiBufferCommLAN[indice + 2];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[3] = MyDatiBufferCommLAN[indice + 3];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.CustomerCodes[4] = MyDatiBufferCommLAN[indice + 4];
                        // Each bit of byte 25 becomes its own flag held at bit 0 (value 1 or 0).
                        // For example, 0x41 sets BuzzerMute and IsPanel to 1 and the other five
                        // flags to 0.
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 0) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.BuzzerMute = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 1) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.ModBusTcpDisabled = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 3) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.DimLCDOnMainFault = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 4) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.TwoAlarmSkipPrealarm = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 5) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.BackupPanel = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 6) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.IsPanel = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 5], 7) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Flag.LockSilence = Tmp;

                        // Bytes 26–27 rebuilt low byte first: 44 and 1 give 300.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.ClearSilenceTime = (UInt16)(MyDatiBufferCommLAN[indice + 6] + (MyDatiBufferCommLAN[indice + 7] * 256));

                        // Gas flags keep their record bit position rather than moving to bit 0.
                        // MuteGasAlarm holds 0 or 1, MuteGasPrealarm 0 or 2, MuteGasAlert 0 or 4,
                        // up to PopGasAlert 0 or 32.
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 8], 0) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.MuteGasAlarm = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 8], 1) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.MuteGasPrealarm = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 8], 2) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 2, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.MuteGasAlert = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 8], 3) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 3, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.PopGasAlarm = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 8], 4) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 4, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.PopGasPrelarm = Tmp;
                        Tmp = 0;
                        if (AnchiseFunction.IsBitSet(MyDatiBufferCommLAN[indice + 8], 5) == true)
                            Tmp = AnchiseFunction.SetBit(Tmp, 5, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.GasFlag.PopGasAlert = Tmp;
                        // Byte 29 is copied straight.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.AfterExtinguishLockTime = MyDatiBufferCommLAN[indice + 9];
                        // Byte 30 is the evacuate mode; offset 31 is not read.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.EvacuateMode.Mode = MyDatiBufferCommLAN[indice + 10];

                        // Bytes 32–33 are rebuilt into a 16-bit value, low byte first.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.EvacuateMode.InputGroups = (UInt16)(MyDatiBufferCommLAN[indice + 12] + (MyDatiBufferCommLAN[indice + 13] * 256));

                        // Bytes 34–35 are rebuilt into RepeaterAddress the same way.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.RepeaterAddress = (UInt16)(MyDatiBufferCommLAN[indice + 14] + (MyDatiBufferCommLAN[indice + 15] * 256));

                        // Bytes 36–46 fill the 11 ActiveEvtPriority entries; byte 47 is ignored.
                        for (int Chr = 0; Chr < 11; Chr++)
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.ActiveEvtPriority[Chr] = MyDatiBufferCommLAN[indice + 16 + Chr];
                    }
                    else
                    {
                        // Records decoded before the failure stay in the RAM image.
                        return false;
                    }
                }
                // Reached only when every requested record was obtained.
                return ret;
            }
            catch (Exception exc)
            {
                // Shows the exception text and reports failure.
                MessageBox.Show(exc.Message);
                return false;
            }
        }
        #endregion
        #region ScriviPanel
        /// <summary>
        /// Builds one 48-byte record from Repeater[IndexRepeater].Panel, using the same byte layout
        /// as the looped ScriviPanel, and writes it at PanelPrg with IndexRepeater passed to
        /// ScriviPacketStruct. The count arguments only feed the end bound i. A single record is
        /// sent per call, and there is no try/catch, so exceptions reach the caller.
        /// </summary>
        public bool ScriviPanel(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, Byte HornetGateway, Byte IndexRepeater)
        {
            // Label per l'utente
            AssegnaLabel(1, 18);
            //carico il buffer di bytes da leggere
            byte[] MyDatiBufferCommLAN = new byte[48];

            // A zero count is turned into one, as in the other overload.
            HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
            byte i = 0;
            // Se devo passare dall'Hornet devo comunicare cluster e nodo 3 (Hornet)
            if (DaHornetGateway)
            {
                // Through the gateway, the node's Hornet address is the channel target.
                _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
            }
            else
            {
                // Se accedo direttamente alla scheda nodo devo resettare il target Panel del socket
                _myCanale.Panel = 0;
                // Direct access targets Panel 0 and resets the start index.
                FromPanel = 0;
            }

            // The end bound is computed as in the looped overload, 48 for 255, but no loop follows
            // here.
            if (HowManyPanel == 255)
            {
                i = 48;
            }
            else
            {
                i = (byte)(FromPanel + HowManyPanel);
            }

            // The cluster is switched only when the flag is set.
            if (CambiaClusterCanele)
                _myCanale.Cluster = Cluster;

            bool ret = true;
            // Anche lo scritto ASCII corrisponde bit a bit con la stampa
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            UInt32 Addr = 0;
            int index = 0;
            // Label starts at offset 0; the fixed fields follow from offset 20.
            ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Label, ref MyDatiBufferCommLAN, index);
            index = 20;
            byte Tmp = 0;
            // Bytes 20–24 take the five customer code bytes.
            MyDatiBufferCommLAN[index] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[0];
            MyDatiBufferCommLAN[index + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[1];
            MyDatiBufferCommLAN[index + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[2];
            MyDatiBufferCommLAN[index + 3] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[3];
            MyDatiBufferCommLAN[index + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.CustomerCodes[4];

            Tmp = 0;
            // Byte 25 flag bits use the same mapping as the looped overload: each source flag is
            // tested at bit 0 and placed at bits 0, 1 and 3–7.
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.BuzzerMute, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 0, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.ModBusTcpDisabled, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 1, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.DimLCDOnMainFault, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 3, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.TwoAlarmSkipPrealarm, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 4, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.BackupPanel, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 5, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.IsPanel, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 6, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.Flag.LockSilence, 0) == true)
                MyDatiBufferCommLAN[index + 5] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 5], 7, true);

            // Bytes 26–27 hold ClearSilenceTime, low byte first: 300 gives 44 and 1.
            MyDatiBufferCommLAN[index + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.ClearSilenceTime % 256);
            MyDatiBufferCommLAN[index + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.ClearSilenceTime / 256);

            // Byte 28 gas flags are each tested at the bit they set, bits 0–5, matching how
            // LeggiPanel stores them.
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlarm, 0) == true)
                MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 0, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.MuteGasPrealarm, 1) == true)
                MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 1, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.MuteGasAlert, 2) == true)
                MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 2, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlarm, 3) == true)
                MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 3, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.PopGasPrelarm, 4) == true)
                MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 4, true);
            if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.GasFlag.PopGasAlert, 5) == true)
                MyDatiBufferCommLAN[index + 8] = AnchiseFunction.SetBit(MyDatiBufferCommLAN[index + 8], 5, true);

            // Bytes 29 and 30 are single-byte fields; offset 31 is left as zero from the new
            // buffer.
            MyDatiBufferCommLAN[index + 9] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.AfterExtinguishLockTime;

            MyDatiBufferCommLAN[index + 10] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.EvacuateMode.Mode;

            // Bytes 32–33 and 34–35 hold two 16-bit values, low byte first.
            MyDatiBufferCommLAN[index + 12] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.EvacuateMode.InputGroups % 256);
            MyDatiBufferCommLAN[index + 13] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.EvacuateMode.InputGroups / 256);


            MyDatiBufferCommLAN[index + 14] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.RepeaterAddress % 256);
            MyDatiBufferCommLAN[index + 15] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.RepeaterAddress / 256);

            // Bytes 36–46 take the 11 ActiveEvtPriority entries.
            for (int Chr = 0; Chr < 11; Chr++)
                MyDatiBufferCommLAN[index + 16 + Chr] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[IndexRepeater].Panel.ActiveEvtPriority[Chr];

            // The address is always the first record slot; the repeater is selected by the
            // IndexRepeater argument instead of by an address offset.
            Addr = MappaRam.PanelPrg;
            // Only a positive return from ScriviPacketStruct counts as success.
            ret &= ScriviPacketStruct(MyDatiBufferCommLAN, Addr, 48, 0, Convert.ToByte(IndexRepeater)) > 0;
            return ret;
        }

        #endregion
    }
}
