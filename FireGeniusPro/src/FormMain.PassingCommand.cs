/*
 * Sends commands to the panel node selected by A[0] and A[1] in the shared _Ram_Globale model,
 * over the _Comm channel. CHECKCODE and LeggiWELLAVEX both copy that node's channel settings into
 * _Comm._myCanale and open it. Both send a Pilotaggio command first when more than 300 seconds
 * have passed since Panel.LastCommand. CHECKCODE then makes a single scrivCHECKCODE call.
 * LeggiWELLAVEX fills the PassingCmd slot for a loop in module 0, writes it, polls with Read until
 * the slot's Status settles, and on success copies returned bytes into the device model;
 * NumDEvice's enrolled-device count sets the wait value it gives FormSeriali.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO.Ports;
using CrystalDecisions.CrystalReports.Engine;
using System.Data.SqlClient;

namespace FireGeniusPro
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Returns scrivCHECKCODE's result for blocco, or false when _Comm.open() returns a
        /// negative value. _Comm.close() runs in both cases, but there is no try block here, so an
        /// exception from any call reaches the caller.
        /// </summary>
        public bool CHECKCODE(int blocco)
        {
            bool Letto = false;

            // Each call copies the channel settings field by field from the CanaleNodo entry
            // selected by A[0] and A[1], so _Comm targets whatever node those indices select at
            // the time. MaxTent is fixed at 3 for this exchange.
            _Comm._myCanale.IPAddress = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
            _Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
            _Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
            _Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
            _Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
            _Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
            _Comm._myCanale.MaxTent = 3;


            // Any non-negative value from open() counts as success; on a negative value nothing is
            // sent and Letto stays false.
            if (_Comm.open() >= 0)
            {
                TimeSpan Diff = new TimeSpan();
                // Pilotaggio is sent only when TotalSeconds is strictly above 300: a LastCommand
                // 301 s old triggers it, one exactly 300 s old does not. In this method
                // LastCommand is restamped only inside that branch.
                Diff = DateTime.Now - _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand;
                if (Diff.TotalSeconds > 300)
                {
                    byte Raiser = 0;
                    _Comm.Pilotaggio(ref _Ram_Globale, 0, 255, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0, Raiser);
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = DateTime.Now;
                    // Blocks the calling thread for 6 seconds after Pilotaggio, before the
                    // check-code write is sent.
                    System.Threading.Thread.Sleep(6000);
                }
                // blocco is passed as the last argument, and the bool result becomes the method's
                // return value.
                Letto = _Comm.scrivCHECKCODE(ref  _Ram_Globale, 0, 255, 0, 0, false, false, 0, blocco);
            }
            _Comm.close();
            return Letto;
        }
        private void caricaLOOPToolStrip_Click(object sender, EventArgs e)
        {

        }

        private void caricaEdOrdinaLOOPToolStrip_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Counts device slots 0 through 240 (241 slots) in LoopPrg[A[4]] of LoopModulePrg[A[3]]
        /// for which IsBitSet reports bit 4 of Flags.Enrolled, so the result lies between 0 and
        /// 241. It takes the loop from A[3] and A[4], not from any argument.
        /// </summary>
        public int NumDEvice()
        {
            int num = 0;
            for (int Z = 0; Z < 241; Z++)
            {
                if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[Z].CommonLinePrg.Flags.Enrolled, 4))
                {
                    num++;
                }
            }
            return num;
        }
        /// <summary>
        /// Sends one passing command of type tipoLettura to a point on a loop of module 0 and polls
        /// for its result. IlpCmd sets option bit 1, AdressF replaces the four address bytes unless
        /// AdressF[0] is 255, and ByLoopCmd goes to Write. Returns false if the channel fails to
        /// open or anything throws; otherwise true, so callers read the outcome from
        /// PassingCmd[loop].Status (3 is the case that copies data back).
        /// </summary>
        public bool LeggiWELLAVEX(ushort tipoLettura, byte loop, byte point, byte IlpCmd, byte[] AdressF, byte ByLoopCmd = 0)
        {
            // AssegnaSeriale runs before the try block, so an exception thrown there is not caught
            // by this method.
            AssegnaSeriale();

            bool Letto = false;
            try
            {

                // The cursor changes only when backWorker is false; the normal exit and the catch
                // restore Default under the same condition.
                if (!backWorker)
                    this.Cursor = Cursors.WaitCursor;


                // The same per-call copy of the node's channel settings as in CHECKCODE, done
                // before opening so _Comm uses this node.
                _Comm._myCanale.IPAddress = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
                _Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
                _Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
                _Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
                _Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
                _Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
                _Comm._myCanale.MaxTent = 3;
                _Comm._myCanale.MaxTent = 3;


                if (_Comm.open() >= 0)
                {
                    TimeSpan Diff = new TimeSpan();

                    // The same 300-second rule as CHECKCODE, but with no fixed sleep: after
                    // Pilotaggio, a modal FormSeriali is shown when bit 1 of Panel.Ready is not
                    // set.
                    Diff = DateTime.Now - _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand;
                    if (Diff.TotalSeconds > 300)
                    {
                        byte Raiser = 0;
                        _Comm.Pilotaggio(ref _Ram_Globale, 0, 255, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0, Raiser);

                        if (!DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Ready, 1))
                        {
                            // Types 3 and 2 give the dialog a tempoStab of 60; every other type
                            // uses a quarter of the enrolled-device count.
                            if (tipoLettura == 3 || tipoLettura == 2)
                            {
                                FormSeriali MyForm = new FormSeriali(ref _Ram_Globale, 1, this);
                                MyForm.tempoStab = 60;
                                MyForm.ShowDialog();
                            }
                            else
                            {
                                FormSeriali MyForm = new FormSeriali(ref _Ram_Globale, 1, this);
                                // Convert.ToInt32(double) rounds to nearest with ties to even: 10
                                // enrolled devices give 2.5 → 2, 14 give 3.5 → 4, and 1 device
                                // gives 0.25 → 0.
                                int tempoStabilizz = Convert.ToInt32(0.25 * NumDEvice());
                                if (tempoStabilizz < 0) tempoStabilizz = 1;
                                MyForm.tempoStab = tempoStabilizz;
                                MyForm.ShowDialog();
                            }
                        }

                    }
                    // Unlike CHECKCODE, LastCommand is restamped on every opened exchange, whether
                    // or not Pilotaggio was sent.
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = DateTime.Now;

                    // Module is fixed at 0, so loop must be a valid index into both PassingCmd and
                    // LoopPrg of the first LoopModulePrg.
                    byte Module = 0;
                    bool Status = false;
                    // Status is cleared before the write so that a final Status left by an earlier
                    // command does not carry into this one.
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status = 0;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Command = tipoLettura;
                    // Convert.ToBoolean on a byte is true for any non-zero value. Bit 0 of
                    // PassingOptions.Loop is therefore set when loop is non-zero, and bit 1 when
                    // IlpCmd is non-zero; for example, loop 0 with IlpCmd 1 clears bit 0 and sets
                    // bit 1.
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].PassingOptions.Loop = DrasaliaFunction.SetBit(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].PassingOptions.Loop, 0, Convert.ToBoolean(loop));
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].PassingOptions.Loop = DrasaliaFunction.SetBit(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].PassingOptions.Loop, 1, Convert.ToBoolean(IlpCmd));
                    // The default address is point followed by three 255 bytes. When AdressF[0] is
                    // not 255, all four bytes come from AdressF, which must then hold at least
                    // four elements.
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[0] = point;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[1] = 255;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[2] = 255;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[3] = 255;
                    if (AdressF[0] != 255)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[0] = AdressF[0];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[1] = AdressF[1];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[2] = AdressF[2];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Address[3] = AdressF[3];
                    }
                    // The memory window starts at 4125. For a point other than 0 and 255, the
                    // device Type picks it: Type 1 uses 64 bytes at 4125, Type 2 uses 64 bytes at
                    // 4189 (4125 + 64), and any other type uses 128 bytes at 4125. Points 0 and
                    // 255 keep whatever NumByte the slot already had.
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Address = 4125;
                    if (point != 0)
                    {
                        if (point != 255)
                        {
                            if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.Type == 1)
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.NumByte = 64;
                            else if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.Type == 2)
                            {
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Address = 4189;
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.NumByte = 64;
                            }
                            
                            else if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.Type == 3)
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.NumByte = 128;
                            else
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.NumByte = 128;
                        }
                    }



                    // address holds the register number for types 15, 17 and 19; only type 17
                    // reads it after the exchange.
                    byte address = 0;
                    // Types 1, 11, 24, 22, 23 and 21 set only Data[0], to the point itself or to
                    // the device's current value of the named field. The rest of the buffer is
                    // left as it was, and any unlisted type leaves Data untouched.
                    if (tipoLettura == 1)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = point;
                    }
                    else if (tipoLettura == 11)
                    {
                        // This and the following field branches read Device[point], so point must
                        // be a valid device index for these types.
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.OPERATING_MODE;
                    }
                    else if (tipoLettura == 24)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.DETECTING_MODE;
                    }
                    else if (tipoLettura == 22)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity;
                    }
                    else if (tipoLettura == 23)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EW2Sensitivity;
                    }
                    else if (tipoLettura == 21)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.Verification_OFF_Time;
                    }
                    else if (tipoLettura == 15)
                    {
                        // Types 15, 17 and 19 expect the caller to have put a register number in
                        // Data[0]. The buffer is replaced with 128 zero bytes, after which Data[0]
                        // holds the register number again for 15 and stays zero for 17.
                        address = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data = new byte[128];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = address;
                    }
                    else if (tipoLettura == 17)
                    {
                        address = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data = new byte[128];
                    }
                    else if (tipoLettura == 19)
                    {
                        // For type 19 the register number is saved, and Data[0] of the cleared
                        // buffer then carries the device's SmokeSensitivity.
                        address = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data = new byte[128];
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].MainSensitivity.MainSensitivityByBit.SmokeSensitivity;
                    }

                    // Write sends the prepared slot. A false result skips polling, but Letto is
                    // still set true further down because the channel opened.
                    Status = _Comm.Write(RW.write, ref _Ram_Globale, ref tsPB, Module, loop, 0, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1, ByLoopCmd);



                    if (Status)
                    {
                        // Each Read refreshes the slot. The loop stops when a Read fails, when
                        // Status becomes 2 or 3, or when staticstatus reaches 30. While
                        // ByteCounter keeps changing and Status is neither 0 nor 4, staticstatus
                        // does not grow.
                        bool lntk = true;
                        int OldbyteCounter = 0;
                        int staticstatus = 0;
                        while (lntk && Status)
                        {
                            Status = _Comm.Read(RW.read, ref _Ram_Globale, ref tsPB, Module, loop, 0, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1);
                            if (Status)
                            {
                                // A poll counts once when a non-zero ByteCounter equals the
                                // previous value, and once more when Status is 0 or 4. Example:
                                // ByteCounter stuck at 5 with Status 4 counts 1 on the first poll
                                // and 2 on each later poll, reaching 31 on poll 16. ByteCounter 0
                                // with Status 0 counts 1 per poll and stops after 30 polls.
                                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].ByteCounter != 0)
                                {
                                    if (OldbyteCounter != _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].ByteCounter)
                                        OldbyteCounter = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].ByteCounter;
                                    else
                                        staticstatus++;
                                }
                                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 2 || _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 3)
                                {
                                    lntk = false;
                                }
                                else if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 4)
                                {
                                    staticstatus++;
                                }
                                else if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 0)
                                {
                                    staticstatus++;
                                }
                                if (staticstatus >= 30) lntk = false;

                                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 3) Letto = true;
                            }
                        }

                        // This Status is the last value Read left. If polling ended on
                        // staticstatus or a failed Read it can still be 0 or 4, and then nothing
                        // is copied. On Status 3, types 2 and 3 call initVarius, read
                        // RW.read_Varius and then apply it with VariusToDevice, in that order.
                        if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 3)
                        {
                            if (tipoLettura == 3)
                            {
                                initVarius();
                                Status = _Comm.Read(RW.read_Varius, ref _Ram_Globale, ref tsPB, Module, loop, 0, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1);
                                VariusToDevice();
                            }
                            else if (tipoLettura == 2)
                            {
                                initVarius();
                                Status = _Comm.Read(RW.read_Varius, ref _Ram_Globale, ref tsPB, Module, loop, 0, Convert.ToByte(A[0]), Convert.ToByte(A[1]), 0, ref tsInfo1);
                                VariusToDevice();
                            }
                            else if (tipoLettura == 101)
                            {
                            }
                            // For type 17, the single returned byte Data[0] goes to the device
                            // field or ByDirty slot chosen by the saved register number. Registers
                            // 8, 9 and 164 all map to EWSensitivity, and 10 and 163 to
                            // EW2Sensitivity. A register not listed stores nothing.
                            if (tipoLettura == 17)
                            {
                                if (address == 5) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.OPERATING_MODE = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 15) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.DETECTING_MODE = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 8) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 9) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 164) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EWSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 10) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EW2Sensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 163) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.EW2Sensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 162) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].CommonLinePrg.Verification_OFF_Time = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address == 28) _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].LoopPrg[loop].Device[point].MainSensitivity.MainSensitivityByBit.SmokeSensitivity = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                else if (address >= 29 && address <= 92)
                                {
                                    // Registers 29 to 92 map to ByDirty slots 0 to 63 (address
                                    // minus 29); for example, register 29 goes to slot 0 and
                                    // register 92 to slot 63.
                                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(address - 29)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                }
                                else if (address >= 93 && address <= 156)
                                {
                                    // Registers 93 to 156 map to ByDirty slots 64 to 127 (address
                                    // minus 29). For example, register 100 goes to slot 71.
                                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(address - 29)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                }
                                else if (address == 17)
                                {
                                    // Register 17 maps to ByDirty slot 0 (17 − 17), the same slot
                                    // register 29 uses.
                                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(address - 17)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                }
                                else if (address >= 20 && address <= 23)
                                {
                                    // Registers 20 to 23 map to slots 1 to 4 through (address + 1)
                                    // − 20; for example, register 22 goes to slot 3.
                                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte((address + 1) - 20)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                }
                                else if (address == 6)
                                {
                                    // Register 6 is stored at ByDirty slot 6, its own number.
                                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByDirty.Data[Convert.ToByte(address)] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Bytes.ByMemory.Data[0];
                                }
                            }
                        }
                        else if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[Module].PassingCmd[loop].Status == 2)
                        {
                            // On Status 2 only types 2 and 3 report anything: a modal error box
                            // whose text comes from StringheFunct.CercaStringa. Other types return
                            // without a message.
                            if (tipoLettura == 3 || tipoLettura == 2)
                            {
                                MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 134, true), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    // Once the channel has opened and nothing has thrown, the result is true
                    // whatever Status ended as. The channel is closed after any read_Varius
                    // follow-up.
                    Letto = true;
                    _Comm.close();
                }
                if (!backWorker)
                    this.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
                if (!backWorker)
                    this.Cursor = Cursors.Default;
                // Any exception returns false, including an out-of-range loop, point or AdressF
                // index and a null AdressF.
                return false;
            }
            return Letto;
        }
    }
}
