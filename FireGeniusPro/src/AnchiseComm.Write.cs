/*
 * Sends parts of the node programming held in a Tag_RAM_Globale image out over the channel
 * described by _myCanale, with Address choosing which parts. Write opens the channel and then runs
 * a chain of Scrivi helpers in a fixed order. Most steps run only while the running result
 * eseguiOK is still true, so the first stored failure skips the guarded steps after it, and that
 * flag is what the caller gets back. Module steps walk the fixed slots of each module type in the
 * selected node and act only on slots whose Enrolled flag is 1; each write is paired with a
 * ScriviUpdateCanModule call, and all of those calls share one aclMap buffer. Address 9 works
 * differently: it visits every present node of every present cluster, compares firmware
 * signatures, and only when all of them match sends each node its network table between calls to
 * inOutProgrammazione.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        /// <summary>
        /// Returns true only when the chain chosen by Address ended with no stored failure. Address
        /// values 0, 23 and 27, and any value without a case label, leave the result at its
        /// starting false. Cluster and Panel index _SP_RAM.LanCluster and its Nodo and CanaleNodo
        /// arrays in every case except 9, which walks all clusters and nodes itself. start and stop
        /// reach only some helpers, and ByLoopCmd reaches only the Address 30 call. _SP_RAM is
        /// passed by ref to each helper, so any change a helper makes to it reaches the caller.
        /// </summary>
        public bool Write(int Address, ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, ref ToolStripProgressBar _pb, byte start, byte stop,
            byte Cabinet, byte Cluster, byte Panel, byte Gateway, ref ToolStripLabel _label, byte ByLoopCmd)
        {

            // Opens the transport with the settings currently held in _myCanale: the type, the IP
            // address, the retry count, the frame length narrowed to a byte, and the local serial
            // baud rate. Convert.ToByte throws if LenFrame does not fit in a byte, and then
            // nothing is sent. The returned code is kept in protocollo; Address 9 reopens the
            // channel for each node and overwrites it.
            int protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
            _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
            // Waits 100 ms after opening and before anything is sent. Every open in Address 9 is
            // followed by the same pause.
            Thread.Sleep(100);
            byte[] Comm = new byte[1000];            
            // Keeps the caller's progress bar in the instance field pb, and the label just below
            // in lblRW, so both stay reachable from the instance for the length of the call rather
            // than only as locals.
            pb = _pb;
            // The running result for the whole call. Each chained step is written as if (eseguiOK)
            // eseguiOK = ..., so once a step returns false every later guarded step is skipped and
            // false is returned. Cases with no steps return it unchanged, as false.
            bool eseguiOK = false;

            // One 40-byte buffer is created for each Write and passed by ref to every
            // ScriviUpdateCanModule call in the chosen case. Whatever one update call leaves in it
            // is what the next update call receives.
            byte[] aclMap = new byte[40];
            bool ok = false;
            //aggiunto per aggiornamento label x firmware
            lblRW = _label;
            // Blanks the status label before any write begins, so text from an earlier call does
            // not stay on screen while this one runs.
            lblRW.Text = "";
            // ok is set to true right here, so the test below always passes and the switch always
            // runs.
            ok = true;

            if (ok)
            {
                // Only Address 9 reads this flag. It stays true while every visited node's
                // signature matches the stored one and CaricaAddress accepts it.
                bool firmwareOk = true;
                // Address picks which tables and modules are sent. Most calls pass the same
                // Cluster, Panel and Gateway values and a boolean taken from
                // LanCluster[Cluster].CanaleNodo[Panel].hornetGateway. Some calls take that
                // boolean from the node's cpuBck.CanaleBck instead, and Addresses 29 and 30 take
                // it from _myCanale.hornetGateway.
                switch (Address)
                {
                    // Address 0 sends nothing and returns false.
                    case 0: break;
                    case 1:
                        // Address 1 sends the zones and then every enrolled module of the node,
                        // with none of the other program tables. Zones go out with 0 and 255 as
                        // the two numbers after the image, and per-module writes below use the
                        // slot index and 1. Unlike the longer cases, Address 1 sends the panel
                        // update before ScriviHornet and sends no dialer or LED step.
                        eseguiOK = ScriviZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        // Four PSU slots are checked. A slot whose Enrolled flag is not 1 is
                        // skipped without looking at eseguiOK, so a failure ends a loop only when
                        // the next enrolled slot is reached. For example, with slots 0 and 2
                        // enrolled and the slot 0 write failing, slot 1 is passed over as not
                        // enrolled and slot 2 hits the else break. Every later module loop then
                        // stops at its own first enrolled slot.
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // Writes the configuration of PSU slot i, where i runs from 0 to
                                // 3, with 1 as the second number.
                                if (eseguiOK) eseguiOK = ScriviPsu(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // Only in Address 1 is the PSU update call guarded by eseguiOK, so
                                // it runs only after a successful PSU write. It sends code 6 and
                                // the shared aclMap. Its result is not stored, so a failed update
                                // does not end the chain.
                                if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    6, ref aclMap, false);
                            }

                        // Twenty-four extinguishing slots are walked the same way. Here the update
                        // call is not guarded: when ScriviEstinzione fails for a slot,
                        // ScriviUpdateCanModule is still called for that same slot, and the break
                        // comes only at the next enrolled slot.
                        for (byte i = 0; i < 24; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // A false result here turns off every guarded step after it,
                                // including the NAC, relay, I/O, LAN, panel and Hornet steps
                                // further down.
                                if (eseguiOK) eseguiOK = ScriviEstinzione(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // Sends code 8 for extinguishing slot i, with 1 as the count and
                                // false as the last argument.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    8, ref aclMap, false);
                            }

                        // Eight loop-module slots are checked with the same enrolled test and the
                        // same break after a failure.
                        for (byte i = 0; i < 8; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // Writes loop module i, with i from 0 to 7.
                                if (eseguiOK) eseguiOK = ScriviModuloLoop(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // The loop-module update passes i * 2 rather than i, so slot 0
                                // goes as 0, slot 3 as 6 and slot 7 as 14. The largest value is
                                // 14, so Convert.ToByte cannot overflow here. Code 0 is passed as
                                // the type.
                                ScriviUpdateCanModule(ref _SP_RAM, Convert.ToByte(i * 2), 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    0, ref aclMap, false);
                            }
                        // Sixteen NAC slots; their update call passes code 1.
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // A NAC write runs only while eseguiOK is true; at an enrolled
                                // slot after a failure the else break ends the NAC loop before its
                                // update call.
                                if (eseguiOK) eseguiOK = ScriviNac(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    1, ref aclMap, false);
                            }
                        // Sixteen relay slots; their update call passes code 2.
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviRele(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    2, ref aclMap, false);
                            }
                        // Four slots of IOModule16; their update call passes code 3.
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = Scrivi16IO(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    3, ref aclMap, false);
                            }

                        // The LAN board is a single board, not an array, so there is no break.
                        // ScriviLan runs only while eseguiOK holds, but the update with code 10
                        // runs whenever the board is enrolled. That update passes the caller's
                        // stop as its count, where the module loops pass 1.
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // ScriviLan always gets slot 0 and count 1.
                            if (eseguiOK) eseguiOK = ScriviLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    10, ref aclMap, false);
                        }
                        //PANEL
                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    100, ref aclMap, true);
                        // The panel update with code 100 and true as its last argument, just
                        // above, runs only when every stored step before it succeeded.
                        // ScriviHornet comes last in Address 1, so when it runs its result is the
                        // value returned.
                        if (eseguiOK) eseguiOK = ScriviHornet(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 2:
                        // Address 2 sends the full node program: zones, panel settings, the
                        // program tables, then every enrolled module, the dialer, LAN, Hornet,
                        // LEDs and finally the panel update. Zones use 0 and 255, while the panel
                        // and daylight-saving writes pass the caller's stop as the second number.
                        eseguiOK = ScriviZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPanel(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // ScriviMODBUSADD is the one call in this case that takes its boolean from
                        // the node's cpuBck.CanaleBck.hornetGateway instead of
                        // CanaleNodo[Panel].hornetGateway; Addresses 4 and 26 do the same.
                        if (eseguiOK) eseguiOK = ScriviMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviDaylightSaving(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // The custom button, bitmap and label writes each take an extra last
                        // argument of 0 here; Address 26 passes start in that place.
                        if (eseguiOK) eseguiOK = ScriviCustomButton(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, 0);
                        if (eseguiOK) eseguiOK = ScriviCustomBitmap(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, 0);
                        if (eseguiOK) eseguiOK = ScriviCustomLabel(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, 0);
                        // The timer and periodic timer tables follow, each with 0 and 255.
                        if (eseguiOK) eseguiOK = ScriviTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // Groups, the group list, equations, actions and the group matrix are sent
                        // in this order in Addresses 2, 222 and 4.
                        if (eseguiOK) eseguiOK = ScriviGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // The event filter is sent with 1 as its count, unlike the table writes
                        // around it that pass 255.
                        if (eseguiOK) eseguiOK = ScriviFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // The panel image write passes 100 as its count and an extra last argument
                        // of 0.
                        if (eseguiOK) eseguiOK = ScriviIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, 0);
                        // The snapshot table is sent in Addresses 2 and 4, and alone for Address
                        // 28, but not in Address 222.
                        if (eseguiOK) eseguiOK = ScriviSnapshot(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        //PSU
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // From here on, the module loops repeat the Address 1 pattern: an
                                // enrolled slot is written while eseguiOK holds, and an enrolled
                                // slot reached after a failure ends its loop.
                                if (eseguiOK) eseguiOK = ScriviPsu(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // Unlike Address 1, this PSU update is not guarded, so it runs
                                // even for the slot whose PSU write just failed.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    6, ref aclMap, false);
                            }

                        //ESTINGUISH
                        for (byte i = 0; i < 24; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviEstinzione(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    8, ref aclMap, false);
                            }

                        //LOOP
                        for (byte i = 0; i < 8; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // A loop-module failure here also skips the NAC, relay, I/O,
                                // dialer, LAN, Hornet and LED writes that follow.
                                if (eseguiOK) eseguiOK = ScriviModuloLoop(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // The same doubled index is used for loop-module updates as in
                                // Address 1; slot 5 goes as 10.
                                ScriviUpdateCanModule(ref _SP_RAM, Convert.ToByte(i * 2), 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    0, ref aclMap, false);
                            }

                        //NACS
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviNac(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    1, ref aclMap, false);
                            }

                        //RELE
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviRele(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    2, ref aclMap, false);
                            }

                        //IO16
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = Scrivi16IO(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    3, ref aclMap, false);
                            }

                        //DIALER
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // The dialer is a single board. Its write is guarded, but its code 7
                            // update runs whenever the dialer is enrolled and passes 255 as its
                            // count.
                            if (eseguiOK) eseguiOK = ScriviDialer(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    7, ref aclMap, false);
                        }

                        //LAN
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // This LAN pair matches Address 1: the write is guarded, and the code
                            // 10 update with the caller's stop runs whenever the board is
                            // enrolled.
                            if (eseguiOK) eseguiOK = ScriviLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    10, ref aclMap, false);
                        }

                        //HORNET
                        if (eseguiOK) eseguiOK = ScriviHornet(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);


                        //LED
                        for (byte i = 0; i < 7; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // In Address 2, ScriviHornet, just above, runs before the LED
                                // modules, and LED slots get no ScriviUpdateCanModule call. Seven
                                // LED slots are walked with the usual enrolled check and the usual
                                // break after a failure.
                                if (eseguiOK) eseguiOK = ScriviLed(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                            }

                        //PANEL
                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                     100, ref aclMap, true);

                        // The panel update just above is the last step. Its result is not stored,
                        // so the value returned for Address 2 is that of the last stored step that
                        // ran.
                        break;

                    case 222:
                        // Address 222 sends the tables of Address 2 but takes each boolean from
                        // the node's cpuBck.CanaleBck.hornetGateway instead of CanaleNodo[Panel].
                        // The only exception is the LAN pair further down.
                        eseguiOK = ScriviZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        // Panel and daylight-saving writes pass the caller's stop here too.
                        if (eseguiOK) eseguiOK = ScriviPanel(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviDaylightSaving(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviCustomButton(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway, 0);
                        if (eseguiOK) eseguiOK = ScriviCustomBitmap(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway, 0);
                        if (eseguiOK) eseguiOK = ScriviCustomLabel(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway, 0);
                        if (eseguiOK) eseguiOK = ScriviTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway, 0);
                       // Only in Address 222 does the single-node path send the network table,
                       // with Panel as its first index and 1 as its count. There is no snapshot
                       // write in this case.
                       if (eseguiOK) eseguiOK = ScriviNetwork(ref _SP_RAM, (byte)Panel, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        //PSU
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // The module loops match Address 2 in order, index handling and
                                // codes; only the source of the boolean differs.
                                if (eseguiOK) eseguiOK = ScriviPsu(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;

                                // The PSU update is not guarded, as in Address 2.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                                                    6, ref aclMap, false);
                            }

                        //EXTINGUISH
                        for (byte i = 0; i < 24; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviEstinzione(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                    8, ref aclMap, false);
                            }

                        //LOOP
                        for (byte i = 0; i < 8; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviModuloLoop(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, Convert.ToByte(i * 2), 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                                                    0, ref aclMap, false);
                            }

                        //NACS
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviNac(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                                                    1, ref aclMap, false);
                            }

                        //RELE
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviRele(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                                                    2, ref aclMap, false);
                            }

                        //IO16
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = Scrivi16IO(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                                                    3, ref aclMap, false);
                            }

                        //DIALER
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // The dialer write is guarded and its code 7 update is not, as in
                            // Address 2.
                            if (eseguiOK) eseguiOK = ScriviDialer(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                                                    7, ref aclMap, false);
                        }

                        //HORNET
                        if (eseguiOK) eseguiOK = ScriviHornet(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);


                        //LED
                        for (byte i = 0; i < 7; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // Seven LED slots, with no update call for each slot.
                                if (eseguiOK) eseguiOK = ScriviLed(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                                else break;
                            }

                        //LAN
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // Both LAN calls take CanaleNodo[Panel].hornetGateway, unlike the
                            // other calls in Address 222.
                            if (eseguiOK) eseguiOK = ScriviLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    10, ref aclMap, false);
                        }

                        //PANEL
                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway,
                                     100, ref aclMap, true);

                        // The panel update just above, guarded and unstored, closes Address 222.
                        break;

                    case 4:
                        // Address 4 is Address 2 without the custom button, bitmap and label
                        // writes and without LEDs. It ends with the panel update followed by
                        // ScriviHornet.
                        eseguiOK = ScriviZona(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPanel(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // As in Address 2, ScriviMODBUSADD takes the backup channel's boolean.
                        if (eseguiOK) eseguiOK = ScriviMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviDaylightSaving(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, 0);
                        // The snapshot write is the last table step before the modules.
                        if (eseguiOK) eseguiOK = ScriviSnapshot(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        //PSU
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviPsu(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // The PSU update is not guarded and runs for each enrolled slot
                                // that is reached.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    6, ref aclMap, false);
                            }

                        //EXTINGUISH
                        for (byte i = 0; i < 24; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviEstinzione(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    8, ref aclMap, false);
                            }

                        //LOOP
                        for (byte i = 0; i < 8; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviModuloLoop(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, Convert.ToByte(i * 2), 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    0, ref aclMap, false);
                            }

                        //NACS
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviNac(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    1, ref aclMap, false);
                            }

                        //RELE
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // This relay loop has no else break. When eseguiOK is false the
                                // relay write is skipped but the loop goes on, calling
                                // ScriviUpdateCanModule with code 2 for every remaining enrolled
                                // relay slot. The I/O loop that follows does break at its first
                                // enrolled slot.
                                if (eseguiOK) eseguiOK = ScriviRele(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    2, ref aclMap, false);
                            }

                        //IO16
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = Scrivi16IO(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    3, ref aclMap, false);
                            }

                        //DIALER
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // The dialer is sent with its code 7 update, as in Address 2.
                            if (eseguiOK) eseguiOK = ScriviDialer(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    7, ref aclMap, false);
                        }

                        //LAN
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // The LAN write and its update with the caller's stop follow the
                            // dialer.
                            if (eseguiOK) eseguiOK = ScriviLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    10, ref aclMap, false);
                        }

                        //PANEL
                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                     100, ref aclMap, true);
                        //HORNET
                        if (eseguiOK) eseguiOK = ScriviHornet(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        // When every earlier guarded step succeeded, the value returned for
                        // Address 4 is ScriviHornet's result.
                        break;

                    // Addresses 6, 11, 12 and 16 share one path: timers, the event filter, groups,
                    // the group list, the group matrix, equations and actions, then the enrolled
                    // modules, LAN, the panel update and Hornet.
                    case 6://send TempUp
                    case 11://Send combination UP
                    case 12://Send combinaton DOWN
                    case 16://Send Hear
                        // No zone, panel, MODBUS or dialer write is sent on this path. Timers come
                        // first, so a failed timer write skips every other guarded step.
                        eseguiOK = ScriviTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // The result of ScriviGruppiList is stored, so a failure there stops
                        // ScriviGruppiMatrix and the steps after it, as in the otherwise
                        // matching case 3 group.
                        if (eseguiOK) eseguiOK = ScriviGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // In this path the group matrix is sent right after the group list and
                        // before the equations.
                        if (eseguiOK) eseguiOK = ScriviGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        //PSU
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviPsu(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // The PSU update here is not guarded.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                   6, ref aclMap, false);
                            }

                        //EXTINGUISH
                        for (byte i = 0; i < 24; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviEstinzione(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    8, ref aclMap, false);
                            }

                        //LOOP
                        for (byte i = 0; i < 8; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviModuloLoop(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // Loop modules again use the doubled index.
                                ScriviUpdateCanModule(ref _SP_RAM, Convert.ToByte(i * 2), 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    0, ref aclMap, false);
                            }

                        //NACS
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviNac(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    1, ref aclMap, false);
                            }

                        //RELE
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // The relay loop here does have the else break, unlike Address 4.
                                if (eseguiOK) eseguiOK = ScriviRele(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    2, ref aclMap, false);
                            }

                        //IO16
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = Scrivi16IO(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    3, ref aclMap, false);
                            }

                        //LAN
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
                        {
                            // LAN is the only single-board step of this path; there is no dialer
                            // block.
                            if (eseguiOK) eseguiOK = ScriviLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                            ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    10, ref aclMap, false);
                        }

                        //PANEL
                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    100, ref aclMap, true);
                        //HORNET
                        if (eseguiOK) eseguiOK = ScriviHornet(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        // Ends after the panel update and the Hornet write.
                        break;

                    case 7:

                        // Address 7 sends only the festivity table, and its result is the value
                        // returned.
                        eseguiOK = ScriviFestivita(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        break;

                    // Addresses 3, 5, 8, 18, 19, 20 and 22 send the timer, filter, group, group
                    // list, equation and action tables, then the modules, the panel update and
                    // Hornet. There is no GruppiMatrix write, no LAN block and no dialer block on
                    // this path.
                    case 3:
                    case 5:
                    case 8:
                    case 18:
                    case 19:
                    case 20:
                    case 22:
                        eseguiOK = ScriviTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviPeriodicTimer(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // Here the group list is followed directly by the equations.
                        if (eseguiOK) eseguiOK = ScriviGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviEquation(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviAction(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        //PSU
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviPsu(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // PSU updates use code 6 and are not guarded.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    6, ref aclMap, false);
                            }

                        //EXTINGUISH
                        for (byte i = 0; i < 24; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviEstinzione(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    8, ref aclMap, false);
                            }

                        //LOOP
                        for (byte i = 0; i < 8; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviModuloLoop(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;

                                // Loop-module updates pass twice the slot index.
                                ScriviUpdateCanModule(ref _SP_RAM, Convert.ToByte(i * 2), 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    0, ref aclMap, false);
                            }

                        //NACS
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = ScriviNac(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    1, ref aclMap, false);
                            }

                        //RELE
                        for (byte i = 0; i < 16; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                // Relay writes stop at the first enrolled slot after a failure.
                                if (eseguiOK) eseguiOK = ScriviRele(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    2, ref aclMap, false);
                            }

                        //IO16
                        for (byte i = 0; i < 4; i++)
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[i].BoardCfg.BoardCfg_Flags.Enrolled == 1)
                            {
                                if (eseguiOK) eseguiOK = Scrivi16IO(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                                else break;
                                // The I/O updates with code 3 are the last module step before the
                                // panel update and Hornet.
                                ScriviUpdateCanModule(ref _SP_RAM, i, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                                                    3, ref aclMap, false);
                            }
                        //PANEL
                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    100, ref aclMap, true);
                        //HORNET
                        if (eseguiOK) eseguiOK = ScriviHornet(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        // For this group, the returned value is ScriviHornet's result when every
                        // earlier guarded step succeeded.
                        break;

                    // Address 9 does not use the Cluster and Panel arguments. It works on the
                    // whole network in two phases: first a signature check of every present node,
                    // then, only if every node passed, a network write to each node.
                    case 9:
                        // eseguiOK starts true so that the first ScriviNetwork call in phase two
                        // can run.
                        eseguiOK = true;
                        firmwareOk = true;
                        // Twenty cluster slots are visited. Absent clusters are skipped before the
                        // firmwareOk test, so after a failure the walk stops at the next present
                        // cluster.
                        for (byte c = 0; c < 20; c++)//cluster
                        {
                            if (_SP_RAM.LanCluster[c].IsPresente == false) continue;
                            // A mismatch has already broken out of the node loop. This check then
                            // leaves the cluster loop as well.
                            if (!firmwareOk) break;
                            // Each cluster has forty-eight node slots.
                            for (byte n = 0; n < 48; n++)//nodi
                            {
                                // An absent node calls channel.close before it is skipped.
                                if (_SP_RAM.LanCluster[c].Nodo[n].IsPresente == false) { channel.close(); continue; }
                                // A CaricaAddress failure does not break at once. The node is
                                // closed at the bottom of the loop, and the walk stops here at the
                                // next present node.
                                if (!firmwareOk) break;
                                // AssegnaCanale selects the channel for the node. A node whose
                                // CanaleNodo entry has hornetGateway set is assigned through the
                                // cluster's indexCanaleNodo, so every such node of a cluster goes
                                // through the same index. Any other node uses its own index n.
                                if (_SP_RAM.LanCluster[c].CanaleNodo[n].hornetGateway) AssegnaCanale(c, _SP_RAM.LanCluster[c].indexCanaleNodo, _SP_RAM);
                                else AssegnaCanale(c, n, _SP_RAM);
                                #region PANEL
                                // For a node without the gateway flag, the channel is opened with
                                // _myCanale.Panel set to 0.
                                if (!_SP_RAM.LanCluster[c].CanaleNodo[n].hornetGateway)//PANEL
                                {
                                    _myCanale.Panel = 0;
                                    protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
                                 _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                    Thread.Sleep(100);

                                    AnchiseGeneral.T_FirmaRom ConfrontoFirmaRom = new AnchiseGeneral.T_FirmaRom();

                                    // Fills a new T_FirmaRom from the node. This call passes false
                                    // where the repeater branch passes true. Its return value is
                                    // stored in ok, and the test below reads only the filled
                                    // signature.
                                    ok = LeggiFirmaRomConfronto(ref ConfrontoFirmaRom, 0, 255, c, n, false, false, Gateway,0,Gateway);
                                    // p is fixed at 0, so only Repeater[0] of the node is
                                    // compared.
                                    byte p = 0;
                                    // Because && binds tighter than ||, the warning fires in two
                                    // situations. One is when all four stored versions equal
                                    // ushort.MaxValue (65535). The other is when any of the four
                                    // differs from what the node reported. A partial mismatch also
                                    // warns. For example, stored 3/5/7/9 against reported 3/5/8/9
                                    // shows the warning and does not reach CaricaAddress.
                                    if (_SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.PrgMapVersion == ushort.MaxValue &&
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.StructVersion == ushort.MaxValue &&
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.CmdVersion == ushort.MaxValue &&
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.RtMapVersion == ushort.MaxValue ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.PrgMapVersion != ConfrontoFirmaRom.PrgMapVersion ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.StructVersion != ConfrontoFirmaRom.StructVersion ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.CmdVersion != ConfrontoFirmaRom.CmdVersion ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.RtMapVersion != ConfrontoFirmaRom.RtMapVersion)
                                    {
                                        // The warning lists the channel's cluster and panel, the
                                        // loop's c and n, and the channel IP address. Each value
                                        // is preceded by a string that CercaStringa looks up with
                                        // 243 and an index from 109 to 114.
                                        MessageBox.Show(
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 109, true) +
                                        Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 110, true) +
                                        _myCanale.Cluster.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 111, true) +
                                        _myCanale.Panel.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 112, true) +
                                        c.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 113, true) +
                                        n.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 114, true) +
                                        _myCanale.IPAddress.ToString(), "",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        // Marking the failure and breaking leaves the node loop.
                                        // The cluster loop then stops at its next present cluster,
                                        // and phase two is skipped.
                                        firmwareOk = false;
                                        break;
                                    }
                                    else
                                    {
                                        // On a match, CaricaAddress gets the four stored versions.
                                        // A false return stops the walk without a message, after
                                        // this node's channel is closed below.
                                        if (!CaricaAddress(_SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.PrgMapVersion,
                                     _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.StructVersion,
                                     _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.CmdVersion,
                                     _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.RtMapVersion))
                                        {
                                            firmwareOk = false;
                                        }
                                    }
                                }
                                #endregion
                                #region REPEATER
                                else //REPEATER
                                {
                                    // A node with the gateway flag is opened with _myCanale.Panel
                                    // set to its Hornet.Address. The warning below therefore shows
                                    // that address as the panel, next to n.
                                    _myCanale.Panel = _SP_RAM.LanCluster[c].Nodo[n].Hornet.Address;
                                    protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
                                 _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                    Thread.Sleep(100);

                                    AnchiseGeneral.T_FirmaRom ConfrontoFirmaRom = new AnchiseGeneral.T_FirmaRom();

                                    // This is the same read as in the panel branch, with true in
                                    // place of false.
                                    ok = LeggiFirmaRomConfronto(ref ConfrontoFirmaRom, 0, 255, c, n, false, true, Gateway, 0, Gateway);

                                    byte p = 0;
                                    // This is the same test as in the panel branch. The warning
                                    // appears when every stored field is ushort.MaxValue or
                                    // any field differs from the reply; otherwise it goes to
                                    // CaricaAddress. In both branches the stored signature is
                                    // always read from Repeater[0], since p is fixed at 0.
                                    if (_SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.PrgMapVersion == ushort.MaxValue &&
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.StructVersion == ushort.MaxValue &&
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.CmdVersion == ushort.MaxValue &&
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.RtMapVersion == ushort.MaxValue ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.PrgMapVersion != ConfrontoFirmaRom.PrgMapVersion ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.StructVersion != ConfrontoFirmaRom.StructVersion ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.CmdVersion != ConfrontoFirmaRom.CmdVersion ||
                                    _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.RtMapVersion != ConfrontoFirmaRom.RtMapVersion)
                                    {
                                        // The message text and lookups are the same as in the
                                        // panel branch.
                                        MessageBox.Show(
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 109, true) +
                                        Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 110, true) +
                                        _myCanale.Cluster.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 111, true) +
                                        _myCanale.Panel.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 112, true) +
                                        c.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 113, true) +
                                        n.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 114, true) +
                                        _myCanale.IPAddress.ToString(), "",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        // As in the panel branch, this ends the walk and phase two
                                        // does not run.
                                        firmwareOk = false;
                                        break;
                                    }
                                    else
                                    {
                                        // CaricaAddress gets the stored versions of Repeater[0],
                                        // the same as for a panel.
                                        if (!CaricaAddress(_SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.PrgMapVersion,
                                     _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.StructVersion,
                                     _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.CmdVersion,
                                     _SP_RAM.LanCluster[c].Nodo[n].Repeater[p].Panel.FirmaRom.RtMapVersion))
                                        {
                                            firmwareOk = false;
                                        }
                                    }
                                }
                                #endregion
                                // Closes the channel after each checked node, so the next node
                                // reopens it with its own settings.
                                channel.close();
                            }
                        }

                        // Phase two runs only when every present node passed. The network table
                        // goes out cluster by cluster, and each cluster gets two node passes.
                        if (firmwareOk)
                        {
                            // Clusters whose IsPresente is false are skipped.
                            for (byte c = 0; c < 20; c++)//cluster
                            {
                                if (_SP_RAM.LanCluster[c].IsPresente == false) continue;
                                // In the first node pass of a cluster, each present node is
                                // opened, given inOutProgrammazione(1, 0), and then sent its
                                // network table.
                                for (byte n = 0; n < 48; n++)//nodi
                                {
                                    // An absent node again only closes the channel.
                                    if (_SP_RAM.LanCluster[c].Nodo[n].IsPresente == false) { channel.close(); continue; }
                                    // The channel is chosen the same way as in the signature
                                    // check.
                                    if (_SP_RAM.LanCluster[c].CanaleNodo[n].hornetGateway) AssegnaCanale(c, _SP_RAM.LanCluster[c].indexCanaleNodo, _SP_RAM);
                                    else AssegnaCanale(c, n, _SP_RAM);

                                    #region PANEL
                                    if (!_SP_RAM.LanCluster[c].CanaleNodo[n].hornetGateway)//PANEL
                                    {
                                        // For a node without the gateway flag, the channel is
                                        // again opened with Panel 0.
                                        _myCanale.Panel = 0;
                                        protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
                                     _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                        Thread.Sleep(100);

                                        // inOutProgrammazione(1, 0) has a 100 ms pause on each
                                        // side and comes before the network write.
                                        inOutProgrammazione(1, 0);

                                        Thread.Sleep(100);

                                        // ScriviNetwork gets n both as the first index and as the
                                        // node, with c as the cluster; false here and true in the
                                        // repeater branch. If eseguiOK is already false from an
                                        // earlier node, the else break leaves this pass right
                                        // after inOutProgrammazione(1, 0), and no message is shown
                                        // for this node.
                                        if (eseguiOK) eseguiOK = ScriviNetwork(ref _SP_RAM, n, 1, c, n, false, false, Gateway);
                                        else break;
                                    }
                                    #endregion
                                    #region REPEATER
                                    else //REPEATER
                                    {
                                        // A repeater is opened with its Hornet.Address as the
                                        // panel, as in the check phase.
                                        _myCanale.Panel = _SP_RAM.LanCluster[c].Nodo[n].Hornet.Address;
                                        protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
                                     _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                        Thread.Sleep(100);
                                        inOutProgrammazione(1, 0);
                                        Thread.Sleep(100);

                                        // This is the repeater form of the same network write.
                                        if (eseguiOK) eseguiOK = ScriviNetwork(ref _SP_RAM, n, 1, c, n, false, true, Gateway);
                                        else break;
                                    }
                                    #endregion
                                    // Only the first failed ScriviNetwork shows this message.
                                    // eseguiOK stays false for the rest of Address 9, so each
                                    // later node pass, in this cluster or the next, stops at its
                                    // first present node after inOutProgrammazione(1, 0).
                                    if (!eseguiOK)
                                    {
                                        // This message uses index 116 for its heading, where the
                                        // signature warning uses 109. The rest of the text is
                                        // built the same way.
                                        MessageBox.Show(
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 116, true) +
                                        Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 110, true) +
                                        _myCanale.Cluster.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 111, true) +
                                        _myCanale.Panel.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 112, true) +
                                        c.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 113, true) +
                                        n.ToString() + Environment.NewLine +
                                        StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 114, true) +
                                        _myCanale.IPAddress.ToString(), "",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    // Closes the channel after each node's network write.
                                    channel.close();
                                }
                                // In the second node pass of the same cluster, every present node
                                // is reopened and given inOutProgrammazione(0, 0). This includes
                                // nodes the first pass never reached after a failure, and it runs
                                // whether or not the first pass succeeded.
                                for (byte n = 0; n < 48; n++)//nodi
                                {
                                    if (_SP_RAM.LanCluster[c].Nodo[n].IsPresente == false) continue;
                                    // The channel is chosen the same way as in the first pass.
                                    if (_SP_RAM.LanCluster[c].CanaleNodo[n].hornetGateway) AssegnaCanale(c, _SP_RAM.LanCluster[c].indexCanaleNodo, _SP_RAM);
                                    else AssegnaCanale(c, n, _SP_RAM);

                                    //PANEL
                                    if (!_SP_RAM.LanCluster[c].CanaleNodo[n].hornetGateway)//PANEL
                                    {
                                        _myCanale.Panel = 0;

                                        // In this pass the 100 ms pause also comes before the
                                        // open.
                                        Thread.Sleep(100);
                                        protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
                                     _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                        Thread.Sleep(100);

                                        // inOutProgrammazione(0, 0) is the only call made on the
                                        // node in this pass.
                                        inOutProgrammazione(0, 0);
                                    }
                                    //REPEATER
                                    else
                                    {
                                        // A repeater is again opened with its Hornet.Address as
                                        // the panel.
                                        _myCanale.Panel = _SP_RAM.LanCluster[c].Nodo[n].Hornet.Address;
                                        Thread.Sleep(100);
                                        protocollo = channel.open(_myCanale.TipoComm, _myCanale.IPAddress,
                                     _myCanale.MaxTent, Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
                                        Thread.Sleep(100);
                                        inOutProgrammazione(0, 0);
                                    }

                                    // The channel is closed after each node of this pass.
                                    channel.close();
                                }
                            }
                        }
                        else
                            eseguiOK = firmwareOk;

                        // When the signature check failed, the else just above returns false. In
                        // that case no node received the network table or either
                        // inOutProgrammazione call.
                        break;

                    case 10:
                        // Address 10 sends the event filter and then the panel settings, with the
                        // caller's stop as the second number.
                        eseguiOK = ScriviFiltroEventi(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        if (eseguiOK) eseguiOK = ScriviPanel(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 13: //Insert Global Matrix  
                        // Address 13 sends only the group matrix.
                        eseguiOK = ScriviGruppiMatrix(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 14://Insert MATRICE TRIGGER
                        // Address 14 sends only the trigger table.
                        eseguiOK = ScriviTrigger(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 15://Insert MATRICE CODE 
                        // Address 15 sends only the code table.
                        eseguiOK = ScriviCode(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 17://Insert DIALER CMD
                        // Address 17 sends the dialer and, if that succeeded, its code 7 update
                        // with the caller's stop and true as the last argument. Only the dialer
                        // write decides the result.
                        eseguiOK = ScriviDialer(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    7, ref aclMap, true);


                        break;

                    case 21://Led                      
                        // Address 21 sends the single LED module in slot start, with no enrolled
                        // check.
                        eseguiOK = ScriviLed(ref _SP_RAM, start, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 24://Lan
                        // Address 24 sends LAN, then its code 10 update with true, then the groups
                        // and the group list. The update result is not stored, so only the LAN
                        // write and the two group writes decide the outcome.
                        eseguiOK = ScriviLan(ref _SP_RAM, 0, 1, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        if (eseguiOK) ScriviUpdateCanModule(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway,
                                    10, ref aclMap, true);

                        if (eseguiOK) eseguiOK = ScriviGruppi(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviGruppiList(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;
                    case 25://Send SOUNDER MESSAGES
                        // Address 25 pauses 100 ms before the header write and again between the
                        // two message writes.
                        Thread.Sleep(100);
                        // The header write passes 0 and 100.
                        eseguiOK = ScriviMessaggiVocaliHeader(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        Thread.Sleep(100);
                        // The SMS result is combined with the header result, so a failure of
                        // either reaches the caller. A failed header write does not stop the SMS
                        // write.
                        eseguiOK = ScriviMessaggiSms(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway) && eseguiOK;

                        break;
                    case 26://Invio Custom Button più Action o Code & Filtro Repeater
                        // Address 26 passes start to every write except ScriviMODBUSADD. It is the
                        // extra last argument of the custom button, panel, bitmap, label and image
                        // calls, and the first index of the action, code and repeater event-filter
                        // calls. ScriviMODBUSADD again takes the cpuBck.CanaleBck boolean.
                        eseguiOK = ScriviCustomButton(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, start);
                        // This ScriviPanel call takes start as a ninth argument, unlike the
                        // eight-argument calls elsewhere in Write.
                        if (eseguiOK) eseguiOK = ScriviPanel(ref _SP_RAM, 0, stop, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, start);
                        if (eseguiOK) eseguiOK = ScriviMODBUSADD(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].Nodo[Panel].cpuBck.CanaleBck.hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviCustomBitmap(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, start);
                        if (eseguiOK) eseguiOK = ScriviCustomLabel(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, start);
                        if (eseguiOK) eseguiOK = ScriviIMGPANEL(ref _SP_RAM, 0, 100, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway, start);
                        // Actions and codes are sent starting at start with 255 as the second
                        // number, rather than starting at 0.
                        if (eseguiOK) eseguiOK = ScriviAction(ref _SP_RAM, start, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        if (eseguiOK) eseguiOK = ScriviCode(ref _SP_RAM, start, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        // ScriviFiltroEventiRepeater is called only from Address 26.
                        if (eseguiOK) eseguiOK = ScriviFiltroEventiRepeater(ref _SP_RAM, start, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);
                        break;
                    case 28://Insert snapshot  
                        // Address 28 sends only the snapshot table.
                        eseguiOK = ScriviSnapshot(ref _SP_RAM, 0, 255, Cluster, Panel, false, _SP_RAM.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway, Gateway);

                        break;

                    case 29://Test Lamp Command
                        // Address 29 passes start and stop through unchanged. It takes the boolean
                        // from _myCanale.hornetGateway, the channel currently selected, instead of
                        // from the node's entry in _SP_RAM.
                        eseguiOK = ScriviTestLampade(ref _SP_RAM, start, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway);
                        break;
                    case 30://Passing Command
                        // Address 30 works the same way and also forwards ByLoopCmd, the only use
                        // of that parameter.
                        eseguiOK = ScriviPassingCMD(ref _SP_RAM, start, stop, Cluster, Panel, false, _myCanale.hornetGateway, Gateway, ByLoopCmd);
                        break;
                    // Addresses 23 and 27 perform no step and return false.
                    case 23://Sensibilità analogici
                        break;

                    case 27:
                        break;
                }
            }
            // Returns the last stored step result. ScriviUpdateCanModule results never affect it,
            // and for Address 9 it also reflects the signature check.
            return eseguiOK;
        }
    }
}
