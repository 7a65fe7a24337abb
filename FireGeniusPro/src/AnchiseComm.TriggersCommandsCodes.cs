/*
 * Moves panel configuration between the in-memory RAM image (Tag_RAM_Globale) and a panel's
 * memory: group matrix rows, trigger records and access codes, a label and version block, and a
 * few fixed-address frames. Each method first sets the target on the shared _myCanale, which keeps
 * that target for later calls, then packs or unpacks fixed-size records in a local byte buffer and
 * hands it to ScriviPacketStruct, LeggiPacketStruct or ScriviPilotaggio. When LongBuffer has a
 * length other than one, most methods skip the transfer and copy bytes out of LongBuffer instead.
 * Some methods open the channel themselves. Any exception is shown in a MessageBox and turns into
 * false.
 */
using System;
using System.IO.Ports;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Data;
using WF = System.Windows.Forms;
using Microsoft.Win32;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
#region FUNZIONI_LEGGI_E_SCRIVI

        /// <summary>
        /// Sends group matrix rows of one node, each row being 240 bytes taken from
        /// GrupMatrix[k].Row, for the indexes FromPanel up to but not including the end index. The
        /// rows are packed from buffer index 0 and written in one call. For example, FromPanel 3
        /// and HowManyPanel 2 give end index 5, so rows 3 and 4 (480 bytes) go to GroupsMatrix +
        /// 720. Returns true only when ScriviPacketStruct reports a result above zero.
        /// </summary>
        public bool ScriviGruppiMatrix(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 44);
                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                // A count of 0 is treated as 1, so a call with 0 still moves the single entry at
                // FromPanel.
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[57600];
                // Through a gateway, the channel is aimed at the node's Hornet address; otherwise
                // the panel field is reset to 0, so a target left over from an earlier call is not
                // reused.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // When the flag is false the channel keeps whatever cluster an earlier call set.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                // 255 means all panels, 0 to 239.
                if (HowManyPanel == 255)
                {
                    i = 240;
                }
                else
                {
                    // End index is exclusive; the loop below runs from FromPanel to i - 1.
                    i = FromPanel + HowManyPanel;
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                // The start address is offset by 240 bytes per skipped row, matching the packing
                // that starts at buffer index 0.
                mappaAddress = MappaRam.GroupsMatrix + (uint)(FromPanel * 240);
                // With 255 the loop covers FromPanel to 239, at most 240 rows of 240 bytes, which
                // is exactly the 57600-byte buffer and still fits the ushort length below.
                for (int k = FromPanel; k < i; k++)
                {
                    for (int j = 0; j < 240 ; j++)
                    {
                        _myBuffer[_BufferIndex] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupMatrix[k].Row[j];
                        _BufferIndex++;
                    }
                }
                // Only the rows in the range are sent, from the address of the first one.
                EsitoOk = ScriviPacketStruct(_myBuffer, mappaAddress, (ushort)((i - FromPanel) * 240));
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills Triggers[k] of one node from 34-byte records: a 20-byte label followed by 14 bytes
        /// of fields. The whole 17000-byte area (500 records) is fetched once, either from the
        /// panel at TriggerPrg or from LongBuffer, and then only the records from FromPanel up to
        /// the end index are unpacked. Record k starts at k * 34, so the range needs no address
        /// adjustment. Returns false if the fetch failed, otherwise true; an empty range returns
        /// true without checking the fetch.
        /// </summary>
        public bool LeggiTrigger(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 48);
                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[17000];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 selects the whole table of 500 records, matching the 17000-byte buffer.
                    i = 500;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.TriggerPrg;
                // A one-byte LongBuffer means no local image is loaded, so the data is read from
                // the panel.
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = LeggiPacketStruct(ref _myBuffer, mappaAddress, 17000);
                }
                else
                {
                    // LongBuffer is indexed relative to LoopModulePrg, so the trigger area is
                    // found at its distance from that address; the copy takes the full 17000 bytes
                    // and throws if LongBuffer is too short, which ends in the catch below.
                    uint Start = MappaRam.TriggerPrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                for (int k = FromPanel; k < i; k++)
                {
                    // EsitoOk does not change inside the loop, so a failed fetch stops at the
                    // first record before any trigger is changed.
                    ok = (ok && EsitoOk > 0);
                    if (ok)
                    {
                        // Each record is located from its absolute index, not from the running
                        // offset of the previous pass.
                        _BufferIndex = k * 34;
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Label, _myBuffer, _BufferIndex);
                        _BufferIndex += 20;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Event_start = _myBuffer[_BufferIndex];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Event_stop = _myBuffer[_BufferIndex + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Panel = _myBuffer[_BufferIndex + 2];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Cluster = _myBuffer[_BufferIndex + 3];
                        // Zone start and end are 16-bit little-endian: bytes 0x2C and 0x01 give 44
                        // + 1 * 256 = 300.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Zona.Start = (ushort)((_myBuffer[_BufferIndex + 4]) + (_myBuffer[_BufferIndex + 5] * 256));
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Zona.End = (ushort)((_myBuffer[_BufferIndex + 6]) + (_myBuffer[_BufferIndex + 7] * 256));
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Punto.Block = _myBuffer[_BufferIndex + 8];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Punto.Address.Start = _myBuffer[_BufferIndex + 9];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Punto.Address.End = _myBuffer[_BufferIndex + 10];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Uscita.block = _myBuffer[_BufferIndex + 11];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Uscita.address = _myBuffer[_BufferIndex + 12];
                        // Byte 13 of the fields holds three packed options: bits 0-1 become Mode,
                        // bit 2 sets bit 0 of ActivationEvt, bits 4-5 become Signal. For example,
                        // 0x31 gives Mode 1 and Signal 3 and leaves ActivationEvt as it was.
                        byte dummy = 0;
                        if (AnchiseFunction.IsBitSet(_myBuffer[_BufferIndex + 13], 0)) dummy = AnchiseFunction.SetBit(dummy, 0, true);
                        if (AnchiseFunction.IsBitSet(_myBuffer[_BufferIndex + 13], 1)) dummy = AnchiseFunction.SetBit(dummy, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.Mode = dummy;
                        dummy = 0;
                        // This bit is only ever set here, never cleared, so the prior value of
                        // ActivationEvt stays when bit 2 is zero.
                        if (AnchiseFunction.IsBitSet(_myBuffer[_BufferIndex + 13], 2)) _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.ActivationEvt = AnchiseFunction.SetBit(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.ActivationEvt, 0, true);
                        dummy = 0;
                        if (AnchiseFunction.IsBitSet(_myBuffer[_BufferIndex + 13], 4)) dummy = AnchiseFunction.SetBit(dummy, 0, true);
                        if (AnchiseFunction.IsBitSet(_myBuffer[_BufferIndex + 13], 5)) dummy = AnchiseFunction.SetBit(dummy, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.Signal = dummy;
                        _BufferIndex += 14;
                    }
                    else
                    {
                        return false;
                    }
                }
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Packs Triggers[k] of one node into 34-byte records, the inverse of LeggiTrigger's
        /// layout, for the indexes FromPanel up to the end index and writes them in one call.
        /// Packing starts at buffer index 0 while the address is moved forward, so only the chosen
        /// records are overwritten on the panel. For example, FromPanel 10 and HowManyPanel 3 write
        /// 102 bytes at TriggerPrg + 340. Returns true only when ScriviPacketStruct reports a
        /// result above zero.
        /// </summary>
        public bool ScriviTrigger(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 48);
                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[17000];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 selects up to index 499; 500 records of 34 bytes fill the 17000-byte
                    // buffer and fit in the ushort length.
                    i = 500;
                }
                else
                {
                    i = FromPanel + HowManyPanel;
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.TriggerPrg + (uint)(FromPanel * 34);

                for (int k = FromPanel; k < i; k++)
                {
                    // The label takes the first 20 bytes of the record; the running index then
                    // steps past them to the field bytes.
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Label, ref _myBuffer, _BufferIndex);
                    _BufferIndex += 20;
                    _myBuffer[_BufferIndex] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Event_start;
                    _myBuffer[_BufferIndex + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Event_stop;
                    _myBuffer[_BufferIndex + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Panel;
                    _myBuffer[_BufferIndex + 3] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Cluster;
                    // Zone values are split into low byte first, then high byte: 300 becomes 44
                    // and 1, the order LeggiTrigger reads back.
                    _myBuffer[_BufferIndex + 4] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Zona.Start % 256);
                    _myBuffer[_BufferIndex + 5] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Zona.Start / 256);
                    _myBuffer[_BufferIndex + 6] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Zona.End % 256);
                    _myBuffer[_BufferIndex + 7] = Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Zona.End / 256);
                    _myBuffer[_BufferIndex + 8] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Punto.Block;
                    _myBuffer[_BufferIndex + 9] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Punto.Address.Start;
                    _myBuffer[_BufferIndex + 10] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Punto.Address.End;
                    _myBuffer[_BufferIndex + 11] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Uscita.block;
                    _myBuffer[_BufferIndex + 12] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Uscita.address;
                    // Builds the option byte from Mode bits 0-1, ActivationEvt bit 0 into bit 2
                    // and Signal bits 0-1 into bits 4-5; bits 3, 6 and 7 stay zero.
                    byte dummy = 0;
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.Mode, 0)) dummy = AnchiseFunction.SetBit(dummy, 0, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.Mode, 1)) dummy = AnchiseFunction.SetBit(dummy, 1, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.ActivationEvt, 0)) dummy = AnchiseFunction.SetBit(dummy, 2, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.Signal, 0)) dummy = AnchiseFunction.SetBit(dummy, 4, true);
                    if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Triggers[k].Option.Signal, 1)) dummy = AnchiseFunction.SetBit(dummy, 5, true);
                    _myBuffer[_BufferIndex + 13] = dummy;
                    // Records are packed back to back, so record n of the range starts at n * 34
                    // in the buffer.
                    _BufferIndex += 14;
                }
                // Only the triggers in the range are written, from the address of the first one.
                EsitoOk = ScriviPacketStruct(_myBuffer, mappaAddress, (ushort)((i - FromPanel) * 34));
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the channel, then sends a 13-byte frame through ScriviPilotaggio to the fixed
        /// address 0x101000 on panel 0. Bytes 0-6 stay zero, byte 7 carries the Pilotaggio argument
        /// and bytes 8-12 are constants. The range arguments do not change what is sent. After a
        /// successful call, byte 9 of the buffer, which ScriviPilotaggio receives by reference,
        /// becomes the node's Panel.Ready; on failure Ready is set to 0. Returns true when the call
        /// reports a result above zero.
        /// </summary>
        public bool Pilotaggio(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, byte Pilotaggio)
        {
            try
            {
                int resp3 = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);

                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] _myBuffer = new byte[4];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                // This fixed address replaces the Codes address assigned just above.
                mappaAddress = 0x101000;
                FromPanel = 0xFE;
                // Only the final value 0 reaches ScriviPilotaggio as the panel argument.
                FromPanel = 0x00;                   //PANNELLO
                // The 4-byte buffer created earlier is replaced here, so the frame is always 13
                // bytes.
                _myBuffer = new byte[13];
                _myBuffer[7] = Pilotaggio;
                _myBuffer[8] = 0x12; //Numero Byte
                _myBuffer[9] = 0x27; //Identificatore;
                _myBuffer[10] = 0xA4; //Tanken
                _myBuffer[11] = 0xFC; // SETUP
                _myBuffer[12] = 0x32; // CHIUDO LA PROCEDURA
                // With a local image loaded nothing is sent and Ready is not touched; the frame is
                // overwritten from the Codes section of LongBuffer and the method reports success.
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = ScriviPilotaggio(ref _myBuffer, mappaAddress, 0, 0, FromPanel);
                    if (EsitoOk > 0) _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Ready = _myBuffer[9]; else _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Ready = 0;
                }
                else
                {
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Opens the channel and sends, through ScriviPilotaggio, a 13-byte frame built exactly as
        /// in Pilotaggio: same fixed address, panel 0 and constants, with the Pilotaggio argument
        /// at byte 7. The node's Panel.Ready is then set from byte 9 of the buffer on success, or
        /// to 0 on failure. Returns true when the call reports a result above zero, or when the
        /// LongBuffer path is taken.
        /// </summary>
        public bool Reboot(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, byte Pilotaggio)
        {
            try
            {
                int resp3 = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);

                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] _myBuffer = new byte[4];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                mappaAddress = 0x101000;
                FromPanel = 0xFE;
                FromPanel = 0x00;                   //PANNELLO
                _myBuffer = new byte[13];
                _myBuffer[7] = Pilotaggio;
                _myBuffer[8] = 0x12; //Numero Byte
                _myBuffer[9] = 0x27; //Identificatore;
                _myBuffer[10] = 0xA4; //Tanken
                _myBuffer[11] = 0xFC; // SETUP
                _myBuffer[12] = 0x32; // CHIUDO LA PROCEDURA
                // As in Pilotaggio, a one-byte LongBuffer is what triggers the actual
                // transmission.
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = ScriviPilotaggio(ref _myBuffer, mappaAddress, 0, 0, FromPanel);
                    if (EsitoOk > 0) _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Ready = _myBuffer[9]; else _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Ready = 0;
                }
                else
                {
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the channel and checks two 16-bit little-endian words on panel 0xFE: the word at
        /// 0x10304A must equal 120, and only then is the word at 0x10304C read, which must equal
        /// 560. For example, bytes 0x78 0x00 give 120 and bytes 0x30 0x02 give 48 + 2 * 256 = 560.
        /// Only when both match does it return true. The read results in EsitoOk are not tested;
        /// the two values alone decide.
        /// </summary>
        public bool VerificaReboot(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                int resp3 = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);

                AssegnaLabel(0, 46);
                // Starts as false, unlike the other methods, so every path that does not pass both
                // checks returns false.
                bool ok = false;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[2600];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                mappaAddress = 0x10304A;
                FromPanel = 0xFE;
                if (LongBuffer.Length == 1)
                {
                    // Each read fetches 2 bytes into the start of the buffer, so the second read
                    // overwrites the first word before it is compared.
                    EsitoOk = LeggiPacketStruct(ref _myBuffer, mappaAddress, 2, 0, FromPanel);

                    if ((_myBuffer[0] + (_myBuffer[1] * 256)) == 120)
                    {
                        mappaAddress = 0x10304C;
                        EsitoOk = LeggiPacketStruct(ref _myBuffer, mappaAddress, 2, 0, FromPanel);
                        if ((_myBuffer[0] + (_myBuffer[1] * 256)) == 560)
                        {
                            ok = true;
                        }
                    }
                }
                else
                {
                    // On the LongBuffer path no comparison is made, so ok stays false and the
                    // method returns false.
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                if(ok)
                {
                }
                else
                {
                    return false;
                }
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the channel and reads 22 bytes from the fixed address 0xFFFF7FC8 on panel 0xFE
        /// into one node's Panel block. Bytes 0-15 become the 16-character label. Bytes 16, 17 and
        /// 18 become PrgMapVersion, RtMapVersion and StructVersion of FirmaRom. Returns false if
        /// the read reports zero or less, leaving the node unchanged.
        /// </summary>
        public bool LeggiWELLAVEX200(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                int resp3 = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);

                AssegnaLabel(0, 46);
                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[2600];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                mappaAddress = 0xFFFF7FC8;
                FromPanel = 0xFE;
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = LeggiPacketStruct(ref _myBuffer, mappaAddress, 22, 0, FromPanel);
                }
                else
                {
                    // On the LongBuffer path the same decoding is applied to bytes copied from the
                    // Codes section, not to the fixed address above.
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                ok = (ok && EsitoOk > 0);
                if (ok)
                {
                    LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.Label, _myBuffer, _BufferIndex, 16);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.FirmaRom.PrgMapVersion = _myBuffer[16];
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.FirmaRom.RtMapVersion = _myBuffer[17];                 
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Panel.FirmaRom.StructVersion = _myBuffer[18];
                }
                else
                {
                    return false;
                }
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the channel and writes 16 bytes to the fixed address 0x103420 on panel 0xFE. When
        /// blocco is 1 the buffer holds the UTF-8 bytes of the 16-character literal below; for any
        /// other value it stays 16 zero bytes. Returns true when the write reports a result above
        /// zero, or when the LongBuffer path is taken.
        /// </summary>
        public bool scriviWELLAVEX200reboot(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int blocco)
        {
            try
            {
                int resp3 = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);

                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] _myBuffer = new byte[16];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                mappaAddress = 0x103420;
                FromPanel = 0xFE;
                if (blocco==1)
                {
                    // Encoding.GetEncoding returns a read-only instance whose EncoderFallback
                    // cannot be set, so a writable clone is made first.
                    System.Text.Encoding unicode = (System.Text.Encoding)Encoding.GetEncoding("utf-8").Clone();
                    // An empty replacement makes characters that UTF-8 cannot encode drop out
                    // instead of throwing; their bytes are simply not written.
                    unicode.EncoderFallback = new System.Text.EncoderReplacementFallback("");
                    unicode.GetBytes("????????????????", 0, 16, _myBuffer, _BufferIndex);
                }
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = ScriviPacketStruct(_myBuffer, mappaAddress, 16, 0, FromPanel);
                }
                else
                {
                    // With a local image loaded nothing is sent: the buffer is overwritten from
                    // the Codes section of LongBuffer and success is reported.
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Opens the channel and writes 4 bytes to 0x101000 on panel 0xFE, the same address
        /// Pilotaggio and Reboot use. When blocco is 1 the bytes are the UTF-8 encoding of "FSOK";
        /// otherwise four zero bytes are sent. Returns true when the write reports a result above
        /// zero, or when the LongBuffer path is taken.
        /// </summary>
        public bool scrivCHECKCODE(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int blocco)
        {
            try
            {
                int resp3 = channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);

                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;

                byte[] _myBuffer = new byte[4];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                mappaAddress = 0x101000;
                FromPanel = 0xFE;
                if (blocco == 1)
                {
                    System.Text.Encoding unicode = (System.Text.Encoding)Encoding.GetEncoding("utf-8").Clone();
                    unicode.EncoderFallback = new System.Text.EncoderReplacementFallback("");
                    // Four ASCII characters encode to exactly four UTF-8 bytes, filling the
                    // buffer.
                    unicode.GetBytes("FSOK", 0, 4, _myBuffer, _BufferIndex);
                }
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = ScriviPacketStruct(_myBuffer, mappaAddress, 4, 0, FromPanel);
                }
                else
                {
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Reads the 2600-byte codes area at MappaRam.Codes, with FromPanel passed as the panel
        /// argument, and unpacks 26-byte records into CodiciList.CodeOfCode[FromPanel].Codici[k].
        /// Each record is a 20-byte label, five digit bytes and one level byte. Returns false if
        /// the read failed and at least one record was due to be unpacked, otherwise true.
        /// </summary>
        public bool LeggiCode(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 46);
                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[2600];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 selects 100 records, and 100 * 26 bytes fill the 2600-byte buffer
                    // exactly.
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                if (LongBuffer.Length == 1)
                {
                    EsitoOk = LeggiPacketStruct(ref _myBuffer, mappaAddress, 2600, 0, FromPanel);
                }
                else
                {
                    uint Start = MappaRam.Codes - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, Start, _myBuffer, 0, _myBuffer.Length);
                    EsitoOk = 1;
                }
                // The loop starts at 0, not at FromPanel, so FromPanel + HowManyPanel records are
                // unpacked: FromPanel 2 with HowManyPanel 0 (treated as 1) unpacks codes 0 to 2.
                for (int k = 0; k < i; k++)
                {
                    ok = (ok && EsitoOk > 0);
                    if (ok)
                    {
                        // The running index makes record k start at k * 26: record 3 has its label
                        // at 78, digits at 98 to 102 and level at 103.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Label, _myBuffer, _BufferIndex);
                        _BufferIndex += 20;
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[0] = _myBuffer[_BufferIndex];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[1] = _myBuffer[_BufferIndex + 1];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[2] = _myBuffer[_BufferIndex + 2];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[3] = _myBuffer[_BufferIndex + 3];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[4] = _myBuffer[_BufferIndex + 4];
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Level = _myBuffer[_BufferIndex + 5];
                        _BufferIndex += 6;
                    }
                    else
                    {
                        return false;
                    }
                }
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Packs Codici[k] of CodeOfCode[FromPanel] back into 26-byte records (a 20-byte label,
        /// five digits and one level), the inverse of LeggiCode. It then writes them to
        /// MappaRam.Codes with FromPanel as the panel argument. As in LeggiCode, the loop runs from
        /// 0, so FromPanel + HowManyPanel records are packed, or 100 when HowManyPanel is 255.
        /// Returns true only when ScriviPacketStruct reports a result above zero.
        /// </summary>
        public bool ScriviCode(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 46);
                bool ok = true;
                bool flsingle = HowManyPanel != 0;
                HowManyPanel = (HowManyPanel == 0) ? (byte)1 : HowManyPanel;
                byte[] _myBuffer = new byte[2600];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ASCIIEncoding enc = new ASCIIEncoding();
                int i = 0;
                if (HowManyPanel == 255)
                {
                    i = 100;
                }
                else
                {
                    i = (byte)(FromPanel + HowManyPanel);
                }
                uint mappaAddress = 0;
                int EsitoOk = 0;
                int _BufferIndex = 0;
                mappaAddress = MappaRam.Codes;
                // Records are written back to back from buffer index 0 and the address is not
                // offset, so code k always lands at Codes + k * 26.
                for (int k = 0; k < i; k++)
                {
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Label, ref _myBuffer, _BufferIndex);
                    _BufferIndex += 20;
                    _myBuffer[_BufferIndex] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[0];
                    _myBuffer[_BufferIndex + 1] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[1];
                    _myBuffer[_BufferIndex + 2] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[2];
                    _myBuffer[_BufferIndex + 3] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[3];
                    _myBuffer[_BufferIndex + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Digit[4];
                    _myBuffer[_BufferIndex + 5] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CodiciList.CodeOfCode[FromPanel].Codici[k].Level;
                    _BufferIndex += 6;
                }
                // Only the packed codes are written, so the codes after them keep their values.
                EsitoOk = ScriviPacketStruct(_myBuffer, mappaAddress, _BufferIndex, 0, FromPanel);
                ok = (ok && EsitoOk > 0);
                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

        }

#endregion

#region FUNZIONI_CONFIGURAZIONI

#region FUNZIONZI_VALIDATE
#endregion

#region FUNZIONZI_COMANDI
#endregion

#region FUNZIONZI_ACQUISIZIONI
#endregion

#endregion
    
    }
}
