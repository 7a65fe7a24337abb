/*
 * Moves fixed-size configuration blocks between one node's memory on the device and the in-memory
 * _SP_RAM model. The blocks are a 48-byte table, fifteen 25-byte calendar records, five 166-byte
 * event filters (for the node and for one repeater), and ten 8-byte time-change items plus a
 * 4-byte value. Each method first points the shared _myCanale at the target: the gateway's Hornet
 * address or 0, and optionally the cluster. It then transfers one block with LeggiPacketStruct or
 * ScriviPacketStruct and converts between the byte layout and the model fields. LeggiLongBuffer
 * caches one large region starting at LoopModulePrg in the shared LongBuffer field, and several
 * read methods copy their block from that cache instead of the device while it holds more than one
 * byte, so it has to run before them for the cache to be used. A failed transfer returns false,
 * and any exception is shown in a message box and also returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO.Ports;
namespace FireGeniusPro
{
    /// <summary>
    /// Classe per la gestione della comunicazione
    /// </summary>
    
    public partial class AnchiseComm
    {
        #region Struttura

        /// <summary>
        /// Legge dalla scheda selezionata nell'anagrafica la struttura MODBUS B
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool LeggiMODBUSADD(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
                                              
        // Returns true only when the 48-byte block was obtained. Bytes FromPanel up to PanelCount
        // - 1 are then copied one per index into BmsPrg, and entries outside that range in the
        // model are left untouched.
        try
            {

                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                // A count of 0 is treated as 1, so every call covers at least the entry at
                // FromPanel.
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[48];
                ASCIIEncoding encoder = new ASCIIEncoding();
                byte PanelCount = 0;
                
                #endregion

                // _myCanale is channel state shared by the packet calls, so its Panel must be set
                // before any transfer: the node's Hornet address when going through the gateway, 0
                // otherwise.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                #region Panel Count setting

                // 255 ends the range at index 47. Otherwise the end is FromPanel + HowManyPanel
                // cast to byte, so a sum above 255 wraps: 200 + 100 gives 44, and the loop then
                // runs no passes. Example: FromPanel 10 with HowManyPanel 4 gives PanelCount 14,
                // so indices 10 to 13 are copied.
                if (HowManyPanel == 255)
                {
                    PanelCount = 48;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali

                uint IndirizzoRam = 0;
                int Validate = 0;
                int Offset = 0;
                #endregion

                // Without the flag, the cluster left in _myCanale by an earlier call stays in use
                // for this transfer.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                IndirizzoRam = MappaRam.BMSPrg; //Indirizzo Inizio struttura

                //Se è stato impostato in precedenza il buffer da leggere allora lo copio da li  
                if (LongBuffer.Length == 1)
                {
                    // A one-byte LongBuffer is the state LeggiLongBuffer leaves on failure, and in
                    // that state the block is read straight from the device at BMSPrg.
                    Validate = LeggiPacketStruct(ref data, IndirizzoRam, 48);
                }
                else
                { 
                    // The cache starts at LoopModulePrg, so the block's position inside it is its
                    // address minus that base. For example, an address 600 above LoopModulePrg is
                    // copied from LongBuffer[600] onward. This branch relies on the cache having
                    // been filled from a region that covers BMSPrg.
                    uint differenza = MappaRam.BMSPrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, differenza, data, 0, data.Length);
                    Validate = 1; //ok
                }

                  
                // An index past 47 makes data[i] throw, which lands in the catch and returns false
                // after the earlier indices have already been stored in the model.
                for (int i = FromPanel; i < PanelCount; i++)
                {
                   // Validate does not change inside the loop, so a failed read returns false on
                   // the first pass without touching the model.
                   if(Validate > 0)
                   {
                    //copio i valori associati
                       _SP_RAM.LanCluster[Cluster].Nodo[Panel].BmsPrg[i] = data[i];
                   }
                   else
                   {
                       return false;
                   }
                }
                


                return b_Ok;
            }
            catch (Exception errore)
            {
                // Any exception, including an index beyond the table, is shown to the user and
                // reported as failure.
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Scrive sulla board selezionata nell'unità handle la struttura BMS
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram della board</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool ScriviMODBUSADD(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Updates entries FromPanel to PanelCount - 1 of the device's 48-byte table by reading
            // the whole block, patching it from BmsPrg and writing it back in one call.
            try
            {
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                ASCIIEncoding encoder = new ASCIIEncoding();
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[48];
                ASCIIEncoding encoder2 = new ASCIIEncoding();
                byte PanelCount = 0;
                #endregion

                #region Panel Count setting
                // Targets the channel the same way as the read: the gateway node's Hornet address
                // or 0. This is set before both the read and the write that follow.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // Same range rule as LeggiMODBUSADD: 255 ends at index 47, otherwise the end is
                // FromPanel + HowManyPanel wrapped to a byte.
                if (HowManyPanel == 255)
                {
                    PanelCount = 48;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali
                // This has to happen before the read below, since both the read and the later
                // write go through _myCanale.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;

                // The block is read from the panel first and only the requested range is replaced,
                // so entries outside the range keep their values on the panel.
                if (LeggiPacketStruct(ref data, MappaRam.BMSPrg, 48) <= 0) return false;
                // Copies one byte per index. An index past 47 throws after the read but before the
                // write, so nothing is sent to the device in that case.
                for (int j = 0, i = FromPanel; i < PanelCount; i++)
                {
                    data[i] = (_SP_RAM.LanCluster[Cluster].Nodo[Panel].BmsPrg[i]);
                }
              #region Scrittura su ram
                IndirizzoRam = MappaRam.BMSPrg;
                // The full 48-byte block is written back in one call, and b_Ok stays true only
                // when ScriviPacketStruct returns a positive value.
                Validate = ScriviPacketStruct(data, IndirizzoRam, 48);
                b_Ok &= (Validate > 0);

                #endregion


                      #endregion
                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Legge dalla scheda selezionata la struttura Festività
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool LeggiFestivita(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Decodes calendar records from a 375-byte block of 15 records, 25 bytes each. Each
            // record holds a 20-byte label, then day, month, year, a weekday bit mask and one
            // Endurance byte.
            try
            {
                // Called with 0 here and with 1 in ScriviFestivita, with the same 23 for this
                // structure in both.
                AssegnaLabel(0, 23);
              
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[375];
                ASCIIEncoding encoder = new ASCIIEncoding();
                byte PanelCount = 0;
                #endregion

                #region Panel Count setting
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // 255 stops at record 14, the last of the 15. Otherwise the end is FromPanel +
                // HowManyPanel cast to byte.
                if (HowManyPanel == 255)
                {
                    PanelCount = 15;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali

                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;
                #endregion

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                IndirizzoRam = MappaRam.FestivePrg; //Indirizzo Inizio struttura

                //Se è stato impostato in precedenza il buffer da leggere allora lo copio da li  
                if (LongBuffer.Length == 1)
                {
                    // With no cache, the whole 375-byte table is read from FestivePrg even when
                    // only some records are needed.
                    Validate = LeggiPacketStruct(ref data, IndirizzoRam, 375);
                }
                else
                {
                    // With a cache, the table is copied from LongBuffer starting at FestivePrg
                    // minus LoopModulePrg.
                    uint differenza = MappaRam.FestivePrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, differenza, data, 0, data.Length);
                    Validate = 1; //ok
                }

                // Offset starts at FromPanel * 25, so each record is read from its own slot.
                Offset = FromPanel * 25;
                // Example with FromPanel 2: Offset starts at 50 and the label spans bytes 50 to
                // 69. Day, month and year are bytes 70 to 72, the mask is 73, Endurance is 74, and
                // the next record begins at 75 = 3 * 25. A record index of 15 or more would run
                // past the 375 bytes and end in the catch.
                for (int i = FromPanel; i < PanelCount; i++)
                {
                    if (Validate > 0)
                    {
                        // LeggiStringa fills the label from the 20 bytes at Offset, and Offset
                        // then moves past them to the day byte.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Label, data, (int)Offset);
                        Offset += 20;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Day = data[Offset];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Month = data[Offset + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Year = data[Offset + 2];

                        // Estraggo i Bit e li metto in struttura 
                        byte temp = 0;

                        // Each weekday field keeps the bit at its own position rather than 0 or 1.
                        // A mask byte of 5 gives Domenica 1, Martedi 4 and the other days 0, and
                        // bit 6 would give Sabato 64. Bit 7 of the mask is not copied.
                        // ScriviFestivita tests the same positions, so a value read here is
                        // written back the same way.
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 0))
                            temp = AnchiseFunction.SetBit(temp, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Domenica = temp;

                        temp = 0;
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 1))
                            temp = AnchiseFunction.SetBit(temp, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Lunedi = temp;

                        temp = 0;
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 2))
                            temp = AnchiseFunction.SetBit(temp, 2, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Martedi = temp;

                        temp = 0;
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 3))
                            temp = AnchiseFunction.SetBit(temp, 3, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Mercoledi = temp;

                        temp = 0;
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 4))
                            temp = AnchiseFunction.SetBit(temp, 4, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Giovedi = temp;

                        temp = 0;
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 5))
                            temp = AnchiseFunction.SetBit(temp, 5, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Venerdi = temp;

                        temp = 0;
                        if (AnchiseFunction.IsBitSet(data[Offset + 3], 6))
                            temp = AnchiseFunction.SetBit(temp, 6, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Sabato = temp;

                        // Endurance is the fifth byte after the label, and adding 5 brings Offset
                        // to the start of the next 25-byte record.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Endurance = data[Offset + 4];
                        Offset += 5;
                    }
                    else
                    {
                        // Validate is fixed before the loop, so this returns on the first pass
                        // without changing any record.
                        return false;
                    }
                }

                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Scrive sulla board selezionata nell'unità handle la struttura Festività
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram della board</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool ScriviFestivita(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Writes calendar records FromPanel to PanelCount - 1 into the device's 375-byte table
            // by reading the table, patching the requested slots and writing everything back once.
            try
            {
                AssegnaLabel(1, 23);
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                ASCIIEncoding encoder = new ASCIIEncoding();
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[375];
                ASCIIEncoding encoder2 = new ASCIIEncoding();
                byte PanelCount = 0;
                #endregion

                #region Panel Count setting
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // Same range rule as LeggiFestivita: 255 ends at record 14, otherwise the
                // byte-cast sum of FromPanel and HowManyPanel.
                if (HowManyPanel == 255)
                {
                    PanelCount = 15;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;

                // The table is read from the panel first, and each record in the range is packed
                // into its own 25-byte slot. Slots outside the range keep the panel's values.
                if (LeggiPacketStruct(ref data, MappaRam.FestivePrg, 375) <= 0) return false;
                // j tracks the byte position and each pass advances it by 20 + 5 = 25, so record i
                // always starts at i * 25; for example, record 3 starts at 75 and record 14 at
                // 350.
                for (int j = FromPanel * 25, i = FromPanel; i < PanelCount; i++)
                {
                    // The slot is zeroed first so that label and mask bits read from the device do
                    // not survive. The weekday byte below is built only by setting bits on this
                    // cleared value.
                    Array.Clear(data, j, 25);
                    // ScriviStringa places the label in the first 20 bytes of the slot.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Label, ref data, (int)j);
                    j += 20;
                    data[j] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Day;
                    data[j + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Month;
                    data[j + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Year;



                    // Each weekday field is tested at its own bit position, matching what
                    // LeggiFestivita stores. For example, Lunedi is tested at bit 1, so a Lunedi
                    // of 2 sets bit 1 of the mask while a Lunedi of 1 leaves it clear.
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Domenica, 0))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 0, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Lunedi, 1))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 1, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Martedi, 2))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 2, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Mercoledi, 3))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 3, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Giovedi, 4))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 4, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Venerdi, 5))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 5, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].DayOfWeek.Sabato, 6))
                        data[j + 3] = AnchiseFunction.SetBit(data[j + 3], 6, true);
                    data[j + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Festivita[i].Endurance;
                    j += 5;
                }


                #region Scrittura su ram
                IndirizzoRam = MappaRam.FestivePrg;
                // The whole 375-byte table goes back in one write, and records outside the range
                // carry the values just read from the device.
                Validate = ScriviPacketStruct(data, IndirizzoRam, 375);
                b_Ok &= (Validate > 0);


                #endregion


                   #endregion
                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Legge dalla scheda la struttura Filtro Eventi
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool LeggiFiltroEventi(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Reads a node's five event filters as one 830-byte block of 166 bytes per filter: 125
            // zone mask bytes, then 32 event, 3 cluster and 6 panel bytes. FromPanel and
            // HowManyPanel shape only the loop bound, not which bytes are decoded.
            try
            {
                // Called with 0 here and with 1 in ScriviFiltroEventi, sharing 43 with the
                // repeater variants.
                AssegnaLabel(0, 43);

                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[5 * 166];
                ASCIIEncoding encoder = new ASCIIEncoding();
                int PanelCount = 0;
                #endregion

                #region Panel Count setting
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
                    // With 255 the outer loop bound is 830, but the loop stops after the first
                    // pass.
                    PanelCount = (5 * 166);
                }
                else
                {
                    // If the byte cast wraps the sum to 0 (for example FromPanel 200 with
                    // HowManyPanel 56), the loop below never runs and the method returns true
                    // without reading anything.
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali

                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;
                #endregion

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                // The loop starts at 0, not at FromPanel. Every pass reads the same block, so the
                // loop stops after the first pass has decoded it.
                for (int j = 0; j < PanelCount; j++)
                {
                    IndirizzoRam = MappaRam.FilterAcceptEvent; //Indirizzo Inizio struttura

                    //Se è stato impostato in precedenza il buffer da leggere allora lo copio da li    
                    if (LongBuffer.Length == 1)
                    {
                        // With no cache, all 830 bytes are read from FilterAcceptEvent in one
                        // call.
                        Validate = LeggiPacketStruct(ref data, IndirizzoRam, 830);
                    }
                    else
                    {
                        // With a cache, the block comes from LongBuffer starting at
                        // FilterAcceptEvent minus LoopModulePrg.
                        uint differenza = MappaRam.FilterAcceptEvent - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, differenza, data, 0, data.Length);
                        Validate = 1; //ok
                    }



                    if (Validate > 0)
                    {
                        // Offset runs on across filters, so filter i starts at i * 166. Filter 2's
                        // zone bytes are 332 to 456, its event bytes 457 to 488, its cluster bytes
                        // 489 to 491 and its panel bytes 492 to 497, and filter 4 ends at byte
                        // 829.
                        for (int i = 0; i < 5; i++)
                        {
                            //copio i valori associati
                            for (int k = 0; k < 125; k++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskZone[k] = data[Offset++];
                            }
                            for (int k = 0; k < 32; k++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskEvent[k] = data[Offset++];
                            }
                            for (int k = 0; k < 3; k++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskCluster[k] = data[Offset++];
                            }
                            for (int k = 0; k < 6; k++)
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskPanel[k] = data[Offset++];
                            }


                        }
                        break;
                    }
                    else
                    {
                        // A failed transfer on the first pass returns false before any filter in
                        // the model is changed.
                        return false;
                    }
                }


                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Scrive sulla board selezionata nell'unità handle la struttura Filtro Eventi
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram della board</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool ScriviFiltroEventi(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Packs the 5 event filters into 830 bytes and writes them starting at
            // FilterAcceptEvent.
            try
            {
                // Called with 1 and the same 43 used by LeggiFiltroEventi.
                AssegnaLabel(1, 43);
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[5 * 166];
                ASCIIEncoding encoder = new ASCIIEncoding();
                int PanelCount = 0;
                #endregion

                #region Panel Count setting
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // As in the read, this value only bounds the outer loop below.
                if (HowManyPanel == 255)
                {
                    PanelCount = (5 * 166);
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;

                // No read precedes the write, so all 830 bytes come from the model. Each pass
                // packs all five filters the same way whatever x is, then writes, and the loop
                // ends after the first successful write. If the byte-cast end is not above
                // FromPanel, no pass runs and true is returned with nothing written.
                for (int x = FromPanel; x < PanelCount; x++)
                {
                    // The layout mirrors LeggiFiltroEventi: each filter has 125 zone, 32 event, 3
                    // cluster and 6 panel bytes, 166 in all, so five filters fill exactly the
                    // 830-byte buffer.
                    for (int i = 0; i < 5; i++)
                    {
                        //copio i valori associati
                        for (int k = 0; k < 125; k++)
                        {

                            data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskZone[k];
                            Offset++;
                        }
                        for (int k = 0; k < 32; k++)
                        {
                            data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskEvent[k];
                            Offset++;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskCluster[k];
                            Offset++;
                        }
                        for (int k = 0; k < 6; k++)
                        {
                            data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].FilterAcceptEvent[i].MskPanel[k];
                            Offset++;
                        }
                    }

                    Offset = 0;
                    // The block always starts at FilterAcceptEvent, and one write covers it all.
                    IndirizzoRam = (uint)(MappaRam.FilterAcceptEvent);
                    Validate = ScriviPacketStruct(data, IndirizzoRam, 830);
                    #region Scrittura su ram
                    if (Validate > 0)
                    {
                        break;
                    }
                    else
                    {
                        // A failed write returns false at once, and later passes are never
                        // reached.
                        return false;
                    }
                }

                #endregion

                       #endregion
                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Legge dalla scheda la struttura Filtro Eventi per il Repeater
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool LeggiFiltroEventiRepeater(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Reads the five event filters of the repeater selected by FromPanel into
            // Repeater[FromPanel], using the same 5 × 166 byte layout as LeggiFiltroEventi.
            try
            {
                AssegnaLabel(0, 43);

                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[830];
                ASCIIEncoding encoder = new ASCIIEncoding();
                int PanelCount = 0;
                #endregion

                #region Panel Count setting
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
                    PanelCount = 5;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali

                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;
                #endregion

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                IndirizzoRam = MappaRam.FilterAcceptEvent; //Indirizzo Inizio struttura

                // This read always goes to the device, even when LongBuffer holds a cache. It
                // passes 0 and FromPanel to LeggiPacketStruct as two extra arguments after the
                // address and the 830-byte length.
                Validate = LeggiPacketStruct(ref data, IndirizzoRam, 830,0,FromPanel);


                if (Validate > 0)
                {
                    // Filter i fills Repeater[FromPanel].FilterAcceptEvent[i] from bytes i * 166
                    // to i * 166 + 165, in the order zone, event, cluster, panel.
                    for (int i = 0; i < 5; i++)
                    {
                        //copio i valori associati
                        for (int k = 0; k < 125; k++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskZone[k] = data[Offset++];
                        }
                        for (int k = 0; k < 32; k++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskEvent[k] = data[Offset++];
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskCluster[k] = data[Offset++];
                        }
                        for (int k = 0; k < 6; k++)
                        {
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskPanel[k] = data[Offset++];
                        }
                    }
                }
                else
                {
                    // Nothing in the model is changed when the read fails.
                    return false;
                }

                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Scrive sulla board selezionata nell'unità handle la struttura Filtro Eventi per il Repeater
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram della board</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool ScriviFiltroEventiRepeater(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Packs the five filters of Repeater[FromPanel] into 830 bytes and writes them in one
            // call, with no read beforehand.
            try
            {
                AssegnaLabel(1, 43);
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[830];
                ASCIIEncoding encoder = new ASCIIEncoding();
                int PanelCount = 0;
                #endregion

                #region Panel Count setting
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
                    PanelCount = 5;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;

                int x = 0;
                // Uses the same order and sizes as LeggiFiltroEventiRepeater, so byte i * 166 + k
                // here is the byte that method decodes into the same field.
                for (int i = 0; i < 5; i++)
                {
                    //copio i valori associati
                    for (int k = 0; k < 125; k++)
                    {

                        data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskZone[k];
                        Offset++;
                    }
                    for (int k = 0; k < 32; k++)
                    {
                        data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskEvent[k];
                        Offset++;
                    }
                    for (int k = 0; k < 3; k++)
                    {
                        data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskCluster[k];
                        Offset++;
                    }
                    for (int k = 0; k < 6; k++)
                    {
                        data[Offset] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Repeater[FromPanel].FilterAcceptEvent[i].MskPanel[k];
                        Offset++;
                    }
                }

                Offset = 0;
                IndirizzoRam = (uint)(MappaRam.FilterAcceptEvent + x);
                // As in the repeater read, 0 and FromPanel go to ScriviPacketStruct as extra
                // arguments, and with x at 0 the address is FilterAcceptEvent itself.
                Validate = ScriviPacketStruct(data, IndirizzoRam, 830,0,FromPanel);
                #region Scrittura su ram
                // Only a non-positive result changes the outcome, to false; otherwise b_Ok stays
                // true.
                if (Validate > 0)
                {

                }
                else
                {
                    return false;
                }


                #endregion

                      #endregion
                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Legge dalla scheda selezionata nell'unità handle la struttura Daylight Saving
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool LeggiDaylightSaving(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Decodes ten 8-byte time-change items from an 80-byte block, then reads a separate
            // 4-byte value at FaultDatePrg into FaultDataPrg.
            try
            {
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[10 * 8];
                ASCIIEncoding encoder = new ASCIIEncoding();
                int PanelCount = 0;
                #endregion

                #region Panel Count setting
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    // Without a gateway, FromPanel is forced to 0. FromPanel and HowManyPanel
                    // affect only PanelCount here, not which items are decoded.
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    PanelCount = 10;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali

                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;
                #endregion

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                IndirizzoRam = MappaRam.DaylightSavingItem; //Indirizzo Inizio struttura

                //Se è stato impostato in precedenza il buffer da leggere allora lo copio da li  
                if (LongBuffer.Length == 1)
                {
                    Validate = LeggiPacketStruct(ref data, IndirizzoRam, 80);
                }
                else
                {
                    // With a cache, the 80 bytes come from LongBuffer at DaylightSavingItem minus
                    // LoopModulePrg; otherwise the device is read directly.
                    uint differenza = MappaRam.DaylightSavingItem - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, differenza, data, 0, data.Length);
                    Validate = 1; //ok
                }


                if (Validate > 0)
                {

                    // Each pass decodes two items, 2i and 2i + 1, so five passes cover all ten.
                    // Item n starts at n * 8: bytes 0 to 3 are DateTime with the first byte least
                    // significant, bytes 4 and 5 are Offset with the first byte low, and bytes 6
                    // and 7 are not read.
                    for (int i = 0; i < 5; i++)
                    {
                        // Example for item 2 (i = 1, starting at byte 16): data[16..19] = 1, 0, 0,
                        // 0 gives DateTime 1, while 0, 0, 0, 1 gives 16777216.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2].DateTime = (uint)((data[3 + i * 2 * 8] << 24) | (data[2 + i * 2 * 8] << 16) | (data[1 + i * 2 * 8] << 8) | (data[0 + i * 2 * 8]));
                        // Offset is signed. Bytes 60, 0 give 60, while 196, 255 give 196 + 65280 =
                        // 65476, which the short cast turns into -60.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2].Offset = (short)(data[4 + i * 2 * 8] + (data[5 + i * 2 * 8] * 256));

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2 + 1].DateTime = (uint)((data[3 + (i * 2 + 1) * 8] << 24) | (data[2 + (i * 2 + 1) * 8] << 16) | (data[1 + (i * 2 + 1) * 8] << 8) | (data[0 + (i * 2 + 1) * 8]));
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2 + 1].Offset = (short)(data[4 + (i * 2 + 1) * 8] + (data[5 + (i * 2 + 1) * 8] * 256));
                        short Of = (short)(data[4] + (data[5] * 256));
                        Offset += 8;
                    }


                    // This runs only after the items were obtained. The second transfer always
                    // goes to the device, even with a cache, and FaultDataPrg is assembled in the
                    // same least-significant-first order.
                    IndirizzoRam = MappaRam.FaultDatePrg;
                    data = new byte[4];

                    Validate = LeggiPacketStruct(ref data, IndirizzoRam,4);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].FaultDataPrg = (uint)((data[3] << 24) | (data[2] << 16) | (data[1] << 8) | (data[0]));
                }
                    
                else
                {
                    return false;
                }


                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Scrive sulla board selezionata nell'unità handle la struttura Daylight Saving
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram della board</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool ScriviDaylightSaving(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Encodes the ten items into the 80-byte layout LeggiDaylightSaving decodes and writes
            // it at DaylightSavingItem. FaultDataPrg is then written at FaultDatePrg only if that
            // first write succeeded.
            try
            {
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                ASCIIEncoding encoder = new ASCIIEncoding();
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[10 * 8];
                ASCIIEncoding encoder2 = new ASCIIEncoding();
                byte PanelCount = 0;
                #endregion

                #region Panel Count setting
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    // As in the read, a direct connection resets FromPanel to 0. The range values
                    // do not select items; all ten are always written.
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    PanelCount = 10;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                uint IndirizzoRam = 0;

                int Validate = 0;
                int Offset = 0;
                int j = 0;
                byte[] DataTemp;
                for(int i = 0; i < 5; i++)
                {
                    DataTemp = new byte[4];
                    // AddressUiToByte fills DataTemp from DateTime. The loop then stores
                    // DataTemp[3] at Offset, DataTemp[2] at Offset + 1 and so on, reversing the
                    // four bytes.
                    AnchiseFunction.AddressUiToByte(ref DataTemp, _SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2].DateTime);
                    for (int x = 0,y = 3; y >= 0; y--)
                    {
                        data[Offset + x] = DataTemp[y];
                        x++;
                    }

                    // BitConverter uses the machine's byte order, little-endian on common
                    // hardware, so OffsetTemp[0] is the low byte that the read takes from byte 4.
                    byte[] OffsetTemp = BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2].Offset);

                    data[Offset + 4] = OffsetTemp[0];
                    data[Offset + 5] = OffsetTemp[1];

                    // Bytes 6 and 7 of each item stay 0 because data is a fresh array, and the
                    // step of 8 keeps item n at n * 8.
                    Offset += 8;

                    // Same encoding for the odd item 2i + 1, which starts 8 bytes after the even
                    // one.
                    DataTemp = new byte[4];
                    AnchiseFunction.AddressUiToByte(ref DataTemp, _SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2 + 1].DateTime);
                    for (int x = 0, y = 3; y >= 0; y--)
                    {
                        data[Offset + x] = DataTemp[y];
                        x++;
                    }

                    OffsetTemp = BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].Nodo[Panel].DaylightSavingItem[i * 2 + 1].Offset);

                    data[Offset + 4] = OffsetTemp[0];
                    data[Offset + 5] = OffsetTemp[1];

                    Offset += 8;
                }

                #region Scrittura su ram
                IndirizzoRam = MappaRam.DaylightSavingItem;
                Validate = ScriviPacketStruct(data, IndirizzoRam, 80);
                b_Ok &= (Validate > 0);

                // After a failed block write, b_Ok is already false and no second transfer is
                // attempted.
                if(b_Ok)
                {
                    DataTemp = new byte[4];
                    IndirizzoRam = MappaRam.FaultDatePrg;
                    data = new byte[4];
                    AnchiseFunction.AddressUiToByte(ref DataTemp, _SP_RAM.LanCluster[Cluster].Nodo[Panel].FaultDataPrg);
                    // Same four-byte reversal as for the DateTime fields, applied here to
                    // FaultDataPrg in a new 4-byte buffer.
                    for (int x = 0, y = 3; y >= 0; y--)
                    {
                        data[x] = DataTemp[y];
                        x++;
                    }

                    Validate = ScriviPacketStruct(data, IndirizzoRam, 4);
                    b_Ok &= (Validate > 0);
                }


                #endregion


                     #endregion
                return b_Ok;
            }
            catch (Exception errore)
            {
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }

        /// <summary>
        /// Legge dalla scheda la struttura LongBuffer di Anchise Pro
        /// </summary>
        /// <param name="_SP_RAM">Struttura di ram</param>
        /// <param name="FromPanel">Pannello di partenza</param>
        /// <param name="HowManyPanel">Numero di pannelli/nodi da elaborare</param>
        /// <param name="Cluster">Indirizzo del Cluster</param>
        /// <param name="Panel">Indirizzo del pannello</param>
        /// <param name="CambiaClusterCanele">Cambiare il Cluster del canale</param>
        /// <param name="DaHornetGateway">Da Hornet Gateway</param>
        /// <param name="HornetGateway">Indirizzo Hornet Gateway</param>
        /// <returns>Ritorna true o false dell'operazione</returns>
        public bool LeggiLongBuffer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills the shared LongBuffer cache with one 500,000-byte read (4000 × 125) starting
            // at LoopModulePrg. Several read methods in this file then copy their blocks out of it
            // by address difference instead of querying the device.
            try
            {
                AssegnaLabel(0, 18);
                #region Variabili
                bool b_Ok = true;
                bool b_AlmenoUno = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] data = new byte[4000 * 125]; //Numero di nodi x numero elementi struttura
                ASCIIEncoding encoder = new ASCIIEncoding();
                int PanelCount = 0;
                #endregion

                #region Panel Count setting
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
                    PanelCount = 676;
                }
                else
                {
                    PanelCount = (byte)((FromPanel) + HowManyPanel);
                }
                #endregion

                #region Variabili locali

                uint IndirizzoRam = MappaRam.LoopModulePrg;

                int Validate = 0;
                int Offset = 0;
                #endregion

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // A single call transfers the whole region; FromPanel, HowManyPanel and PanelCount
                // do not change its size or start.
                Validate = LeggiPacketStruct(ref data, IndirizzoRam, 4000 * 125);


                if (Validate > 0)
                {
                    // A new array is allocated and filled, so the cache is separate from the local
                    // data buffer. A length above one is what the other readers take as a filled
                    // cache.
                    LongBuffer = new byte[4000 * 125];
                    data.CopyTo(LongBuffer,0);
                }
                else
                {
                    // On failure the cache goes back to a single byte, the state the other readers
                    // test for, so they fall back to reading the device.
                    LongBuffer = new byte[] { 0 };
                    return false;
                }

               
                return b_Ok;
            }
            catch (Exception errore)
            {
                // An exception leaves LongBuffer as it was before the call.
                System.Windows.Forms.MessageBox.Show(errore.Message);
                return false;
            }

        }
        #endregion
    }
}
