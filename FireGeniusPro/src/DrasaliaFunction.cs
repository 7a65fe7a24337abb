/*
 * Rebuilds group membership for a node by scanning every device slot of its loop modules and
 * recording, under each group number from 0 to 999, which module and loop hold an enrolled device
 * whose input or output group matches. Results go into MyGrupList, indexed by group number.
 */
using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    public partial class AnchiseFunction
    {

        /// <summary>
        /// The node is passed by ref, so GroupId updates and appends reach the caller's node; new
        /// entries are added after whatever GroupIN and GroupOUT already hold.
        /// </summary>
        public static void reimepiMyGroup(ref DrasaliaGeneral.T_Nodo _Nodo)
        {
            // Group number is the outermost loop, so each group's entries come out ordered by
            // module, then loop, then device slot; MyGrupList needs at least 1000 entries.
            for (int contadorGrupoEncontrados = 0; contadorGrupoEncontrados < 1000; contadorGrupoEncontrados++)
            {
                for (int modulo = 0; modulo < 8; modulo++)
                {
                    // Modules whose board flags lack bit 0 are skipped along with all their
                    // devices.
                    if (IsBitSet(_Nodo.LoopModulePrg[modulo].BoardCfg.BoardCfg_Flags.Enrolled,0))
                    {
                        for (int loop = 0; loop < 2; loop++)
                        {
                            for (int nudispositivos = 0; nudispositivos < 241; nudispositivos++)
                            {
                                if (_Nodo.LoopModulePrg[modulo].LoopPrg[loop].Device[nudispositivos].CommonLinePrg.Flags.Enrolled != 0)
                                {
                                    // Example: a device on module 3, loop 1 with InputGroups 12
                                    // sets MyGrupList[12].GroupId to 12 and adds an IN entry with
                                    // type 0, loop 1, module 3; the device slot is not stored.
                                    if (!(_Nodo.LoopModulePrg[modulo].LoopPrg[loop].Device[nudispositivos].CommonLinePrg.InputGroups == 65535)
                                        && _Nodo.LoopModulePrg[modulo].LoopPrg[loop].Device[nudispositivos].CommonLinePrg.InputGroups == contadorGrupoEncontrados)
                                    {
                                        _Nodo.MyGrupList[contadorGrupoEncontrados].GroupId = Convert.ToUInt16(contadorGrupoEncontrados);
                                        DrasaliaGeneral.T_GroupList_IN t_GroupList_IN = new DrasaliaGeneral.T_GroupList_IN();
                                        t_GroupList_IN.A_tipo_IN = 0;
                                        t_GroupList_IN.Loop_IN = loop;
                                        t_GroupList_IN.Modulo_IN = modulo;
                                        _Nodo.MyGrupList[contadorGrupoEncontrados].GroupIN.Add(t_GroupList_IN);
                                    }

                                    // Output matching is checked separately from input, so one
                                    // device can add both an IN and an OUT entry, possibly under
                                    // different groups.
                                    if (!(_Nodo.LoopModulePrg[modulo].LoopPrg[loop].Device[nudispositivos].CommonLinePrg.OutputGroup == 65535)
                                        && _Nodo.LoopModulePrg[modulo].LoopPrg[loop].Device[nudispositivos].CommonLinePrg.OutputGroup == contadorGrupoEncontrados)
                                    {
                                        _Nodo.MyGrupList[contadorGrupoEncontrados].GroupId = Convert.ToUInt16(contadorGrupoEncontrados);
                                        DrasaliaGeneral.T_GroupList_OUT t_GroupList_OUT = new DrasaliaGeneral.T_GroupList_OUT();
                                        t_GroupList_OUT.A_tipo_OUT = 0;
                                        t_GroupList_OUT.Loop_OUT = loop;
                                        t_GroupList_OUT.Modulo_OUT = modulo;
                                        _Nodo.MyGrupList[contadorGrupoEncontrados].GroupOUT.Add(t_GroupList_OUT);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
