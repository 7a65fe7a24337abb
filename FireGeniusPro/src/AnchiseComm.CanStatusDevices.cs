/*
 * Checks every present entry of a panel's CAN status module table, then reads each module into the
 * shared RAM image according to its type. The work runs in two passes over the same 39 slots. The
 * first pass only validates each module's address against the range for its type, and one
 * out-of-range address ends the method with an error box before anything is read. The second pass
 * calls the read method for each type with a zero-based index taken from the address, then copies
 * the module's cabinet and position into the matching board configuration. ClearModuleCan runs
 * before both passes, so the clear happens even when validation fails.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
       
        /// <summary>
        /// Cluster and Panel select the node whose CanStatus.Modules table is scanned.
        /// CambiaClusterCanele, DaHornetGateway and HornetGateway are not used here and go
        /// unchanged to every read call. Dialer, Led and Lan go to ClearModuleCan and decide
        /// whether type 3, type 7 and type 10 modules are read. When Led is false, type 7 is also
        /// skipped in validation. _SP_RAM is passed by ref, so the reads and the SLot/Position
        /// writes land in the caller's variable.
        /// </summary>
        private void LeggiDeviceInCanStatus(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, bool Dialer, bool Led, bool Lan)
        {
            try
            {
                // This runs before validation, so the clear with the same Dialer, Led and Lan
                // flags takes effect even if the method later returns on a bad address or an
                // exception.
                ClearModuleCan(ref _SP_RAM, Cluster, Panel, Dialer, Led, Lan);
            
                // The first pass sets this when any present module fails its address check and
                // never resets it, so one bad module blocks reading all of them.
                bool nonModAddr = false;
                // First pass: validation only, with nothing read or written. The 39 bound matches
                // the second loop, and the two must stay equal.
                for (int K = 0; K < 39; K++)
                {

                    // Slots whose Presence flag is anything other than 1 are ignored in both
                    // passes.
                    if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].ModuleFlag.Presence == 1)
                    {
                        switch (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Tipo)
                        {
                            case 1:
                                // Type 1 addresses are one-based and valid from 1 to 8. Address 9
                                // fails here, while address 8 later maps to index 7.
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 7 + 1)
                                {
                                    nonModAddr = true;
                                }
                                break;
                            case 2:
                                // Type 2 accepts addresses 1 to 4, the same range as type 8.
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 3 + 1)
                                {
                                    nonModAddr = true;
                                }
                                break;
                            case 3:
                                // The dialer branch has no address check, and the read pass gives
                                // the dialer a fixed index rather than one taken from its address.
                                if (Dialer)
                                {
                                    //dialer è solo da cluster/canele 0/0
                                }
                                break;
                            case 4:
                                //non usato Hornet in Underground ma mettiamo lo skippino cosi non viene segnalato...
                                break;
                            case 5:
                                // Types 5 and 6 both accept addresses 1 to 16.
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 15 + 1)
                                {
                                    nonModAddr = true;
                                }
                                break;
                            case 6:
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 15 + 1)
                                {
                                    nonModAddr = true;
                                }
                                break;
                            case 7:
                                if (Led)
                                {//Diagnostica Sounder Cluster/Canele 0/0
                                    // With Led set, type 7 addresses must be 1 to 7. Without Led,
                                    // type 7 modules pass unchecked and are also skipped in the
                                    // read pass.
                                    if ((_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 6 + 1))
                                    {
                                        nonModAddr = true;
                                    }
                                }
                                else
                                {
                                    //qui non gestiamo parlanti su linee CAN
                                }
                                break;
                            case 8:
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 3 + 1)
                                {
                                    nonModAddr = true;
                                }
                                break;
                            case 9:
                                //non usato DIU
                                break;
                            case 10:
                                // Type 10, like type 3, has no address check even when Lan is set.
                                if (Lan)
                                {
                                }
                                break;
                            case 11:
                                // Type 11 accepts addresses 1 to 24, the widest range in this
                                // table.
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address == 0 || _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address > 23 + 1)
                                {
                                    nonModAddr = true;
                                }
                                break;
                        }
                    }
                }
                // On a validation failure no read method runs for this node; only the
                // ClearModuleCan call has taken effect.
                if (nonModAddr)
                {
                    MessageBox.Show("_Attention present not adressed module!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    // Second pass: every present module is read in table order from slot 0 to 38.
                    // After each read, Cabinet is copied into BoardCfg.SLot and Position into
                    // BoardCfg.Position of the entry the read was indexed by.
                    for (int K = 0; K < 39; K++)
                    {
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].ModuleFlag.Presence == 1)
                        {
                            switch (_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Tipo)
                            {
                                //====================================================================================================================
                                case 1://MODULO 10 LOOP--sistemato fine anno 2010
                                    // Address - 1 turns the one-based CAN address into the
                                    // zero-based index used for the read call and for
                                    // LoopModulePrg below. Address 3 gives index 2. Validation
                                    // keeps the address at least 1, so Convert.ToByte never sees a
                                    // negative value for this type.
                                    LeggiModuloLoop(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0,
                                        Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    // Loop modules alone get a second call, LeggiTestLampade,
                                    // which is passed 255 where the other reads get 0.
                                    LeggiTestLampade(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 255,Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    // This index must match the one passed to LeggiModuloLoop, so
                                    // SLot and Position go to the same LoopModulePrg entry the
                                    // read was given.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].LoopModulePrg[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    break;
                                //====================================================================================================================
                                case 2://PSU--sistemato fine anno 2010
                                    // For type 2 the index is 0 to 3 after validation and selects
                                    // the PSUModule entry.
                                    LeggiPsu(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].PSUModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    break;
                                //====================================================================================================================
                                case 3:
                                    if (Dialer)
                                    {
                                        // The dialer here, and the Lan board below, use fixed
                                        // arguments 0 and 1 instead of the address. Their SLot and
                                        // Position go to a single Dialer or Lan entry, not to an
                                        // array slot.
                                        LeggiDialer(ref _SP_RAM, 0, 1,Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    }
                                    break;
                                //====================================================================================================================
                                case 4:
                                    // LeggiHornet receives the index taken from the address, but
                                    // SLot and Position go to the single Hornet entry whatever the
                                    // address is.
                                    LeggiHornet(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0,Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    break;
                                //====================================================================================================================
                                case 5:
                                    // For type 5 the index is 0 to 15 after validation and selects
                                    // the NacsModule entry.
                                    LeggiNac(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].NacsModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;

                                   break;
                                case 6:
                                    // Type 6 uses the same 0 to 15 index range, into RelayModule.
                                    LeggiRele(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].RelayModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    break;
                               case 7:
                                    if (Led)
                                    {
                                        // This is reached only with Led set, matching the first
                                        // pass, so the index stays within 0 to 6 for LedModule.
                                        LeggiLed(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1),0, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].LedModule[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    }
                                    break;
                                case 8: //MODULO 16 IO
                                    // For type 8 the index is 0 to 3 after validation and selects
                                    // the IOModule16 entry.
                                    Leggi16IO(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].IOModule16[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    break;
                                // A present type 9 module gets no read call and no SLot/Position
                                // copy.
                                case 9://DIU
                                    break;
                                case 10:
                                    if (Lan)
                                    {
                                        // This is reached only with Lan set. No address check
                                        // applied in the first pass.
                                        LeggiLan(ref _SP_RAM, 0, 1, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);

                                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    }
                                    break;
                                case 11://MODULO 24 OUTPUT
                                    // For type 11 the index is 0 to 23 after validation and
                                    // selects the Extinguish entry.
                                    LeggiEstinzione(ref _SP_RAM, Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1), 0, Cluster, Panel, CambiaClusterCanele, DaHornetGateway, HornetGateway);
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.SLot = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Cabinet;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Extinguish[Convert.ToByte(_SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Address - 1)].BoardCfg.Position = _SP_RAM.LanCluster[Cluster].Nodo[Panel].CanStatus.Modules[K].Position;
                                    break;
                            }
                        }
                    }
                }
           }
            catch (Exception ex)
            { 
                // An exception from ClearModuleCan, a read call or a conversion stops the
                // remaining slots. Writes already made through _SP_RAM stay in place, and the user
                // sees only the exception message.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
