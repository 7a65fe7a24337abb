/*
 * Builds, for one panel node, the list of inputs that drive a given group by scanning every source
 * of input groups in the node's global RAM image. CaricaIngressiInMyGrupList first replaces the
 * group's GroupIN list with an empty one. It then walks, in this order, enrolled loop devices, NAC
 * outputs, 16-line I/O modules, extinguish modules, equations and the panel's evacuate setting.
 * For each source whose group reference lies in 0..999, it asks GruppiConnessi for the connected
 * groups. When the requested group is among them, it appends one T_GroupList_IN entry tagged with
 * a numeric source kind and its module, loop and index position, so the list ends up ordered by
 * source kind and then by position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;



namespace FireGeniusPro
{
    public partial class AnchiseFunction
    {
        /// <summary>
        /// _A[0] selects the LAN cluster and _A[1] the node inside it. myGruppo both indexes
        /// MyGrupList and is the value compared against GruppiConnessi's output. Nothing is
        /// returned: the result is the refilled GroupIN list of that group, and every entry is
        /// relative to the node chosen by _A.
        /// </summary>
        public static void CaricaIngressiInMyGrupList(ref DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo)
	    {
		    // The whole scan sits in one try whose catch is empty. Any exception, such as an index
		    // outside an array or a failed conversion, stops the scan silently and leaves GroupIN
		    // holding only the entries added before the throw; the caller gets no signal of this.
		    try
		    {
			    // A fresh list is assigned on every call, so earlier contents are discarded and
			    // calling twice for the same group does not pile up duplicate entries.
			    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN = new System.Collections.Generic.List<DrasaliaGeneral.T_GroupList_IN>();
			    // caricho Quadro, Modulo, Loop
			    // Device
			    for (int mod = 0; mod < 8; mod++)
			    {
				    // Loop devices: 8 loop modules, each with 2 loops of 241 device slots, 3856
				    // slots in all. A module is skipped unless its board Enrolled flag equals
				    // exactly 1.
				    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				    {
					    for (int loop = 0; loop < 2; loop++)
					    {
						    // id runs 0..240, and that value is what ends up in indice for a loop
						    // device entry.
						    for (int id = 0; id < 241; id++)
						    {
                                // A device is considered only when IsBitSet reports bit 4 of its
                                // Enrolled flags; the board-level check above alone is not enough.
                                if (IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].LoopPrg[loop].Device[id].CommonLinePrg.Flags.Enrolled,4))
							    {
								    // ingressi: out city e input groups
								    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].LoopPrg[loop].Device[id].CommonLinePrg.InputGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].LoopPrg[loop].Device[id].CommonLinePrg.InputGroups < 1000)
								    {
									    // ho ingressi su input groups
									    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
									    // The device's InputGroups value, already limited to
									    // 0..999 by the test above, goes to GruppiConnessi, which
									    // fills appoGruppi through the ref parameter. A new list
									    // is made per device so results never carry over between
									    // sources, and an empty list simply adds nothing.
									    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].LoopPrg[loop].Device[id].CommonLinePrg.InputGroups, ref appoGruppi);
									    if (appoGruppi.Count > 0)
									    {
										    foreach (int app_gr in appoGruppi)
										    {
											    int gr = app_gr;
											    // Only the requested group counts; other connected
											    // groups are passed over. Example: if device 12 on
											    // loop 1 of module 3 resolves to groups {4, 9} and
											    // myGruppo is 9, the entry gets Modulo 3, Loop 1,
											    // indice 12 and tipo 1, and is kept if its class is
											    // accepted below.
											    if (gr == myGruppo)
											    {
												    // creo ingresso c e inserisco il gruppo
												    IngressoUscite _io = new IngressoUscite();
												    // Cabinet comes from the module's board slot, while
												    // loopModulo, loopOnModulo and indice record the
												    // scan position (module 0..7, loop 0..1, device
												    // 0..240).
												    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].BoardCfg.SLot;
												    _io.loopModulo = mod;
												    _io.loopOnModulo = loop;
												    _io.indice = id;
												    _io.tipo = 1;
                                                    // Only loop-device entries fill protocollo and
                                                    // tipoDevice, from the loop's Type and the device's
                                                    // own Type; both feed the class check below.
                                                    _io.protocollo = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].LoopPrg[loop].Type;
                                                    _io.tipoDevice = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mod].LoopPrg[loop].Device[id].CommonLinePrg.Type;
												    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
												    // Only the node index _A[1] is stored as the panel;
												    // the cluster index is not part of the entry.
												    mygroupVal.A_panel_IN = _A[1];
												    mygroupVal.A_tipo_IN = _io.tipo;
												    mygroupVal.indice_IN = _io.indice;
												    mygroupVal.Modulo_IN = _io.loopModulo;
												    mygroupVal.Loop_IN = _io.loopOnModulo;
                                                    mygroupVal.protocollo_IN = _io.protocollo;
                                                    mygroupVal.commontype_IN = _io.tipoDevice;
                                                    
                                                    bool useme = false;
                                                    // DeterminaClasseTipo classifies the device from its
                                                    // type and the loop protocol, each converted to a
                                                    // byte. Convert.ToByte throws OverflowException for
                                                    // values outside 0..255, and the outer catch turns
                                                    // that into an early end of the whole scan.
                                                    switch (DrasaliaGeneral.DeterminaClasseTipo(Convert.ToByte(mygroupVal.commontype_IN), Convert.ToByte(mygroupVal.protocollo_IN))) 
                                                    {
                                                        // Classes 1, 2, 4 and 6 are accepted as inputs of
                                                        // the group.
                                                        case 1:
                                                        case 2:
                                                        case 4:
                                                        case 6:
                                                            useme = true;                                                            
                                                            break;
                                                        // Classes 3, 5 and 0 are rejected, and so is any
                                                        // value not listed, because useme starts false and
                                                        // there is no default case. Example: a device of
                                                        // class 5 connected to myGruppo adds no entry.
                                                        case 3:
                                                        case 5:
                                                            useme = false;
                                                            break;
                                                        case 0:
                                                            useme = false;
                                                            break;
                                                    }
                                                    if(useme)
													    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
												    // The break leaves the foreach after the first match
												    // whether or not the entry was added. One device
												    // therefore yields at most one entry, even if
												    // GruppiConnessi lists myGruppo more than once.
												    break;
											    }
										    }
									    }
								    }
							    }
						    }
					    }
				    }
			    }

			    // Nac audio

			    for (int mod = 0; mod < 16; mod++)
			    {
				    // NAC outputs: 16 NAC modules of 4 outputs each, gated by the board Enrolled
				    // flag equal to 1, with no per-output enrolment test.
				    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				    {
					    for (int nac = 0; nac < 4; nac++)
					    {
						    // The output's InputGroups must lie in 0..999. Negative values, and
						    // values of 1000 or more, skip the output without calling
						    // GruppiConnessi.
						    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.InputGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.InputGroups < 1000)
						    {
							    // ho ingressi su input groups
							    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
							    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.InputGroups, ref appoGruppi);
							    if (appoGruppi.Count > 0)
							    {
								    foreach (int app_gr in appoGruppi)
								    {
									    int gr = app_gr;
									    if (gr == myGruppo)
									    {
										    // Among matching outputs, only those whose Type is 5,
										    // 6 or 7 become entries. Other types add nothing, and
										    // the foreach keeps running without a break.
										    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.Type == 5 ||
											    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.Type == 6 ||
											    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.Type == 7)
										    {
											    // creo ingresso c e inserisco il gruppo
											    IngressoUscite _io = new IngressoUscite();
											    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].BoardCfg.SLot;
											    _io.loopModulo = mod;
											    // A NAC has no loop, so loopOnModulo is 0 and indice
											    // carries the output number 0..3; tipo 2 marks the
											    // entry as a NAC source.
											    _io.loopOnModulo = 0;
											    _io.indice = nac;
											    _io.tipo = 2;
											    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
											    mygroupVal.A_panel_IN = _A[1];
											    mygroupVal.A_tipo_IN = _io.tipo;
											    mygroupVal.indice_IN = _io.indice;
											    mygroupVal.Modulo_IN = _io.loopModulo;
											    mygroupVal.Loop_IN = _io.loopOnModulo;
                                                // protocollo and tipoDevice are never assigned for
                                                // NAC, I/O, extinguish, equation or evacuate
                                                // sources, so those entries carry whatever
                                                // IngressoUscite holds after construction. For NACs,
                                                // the entry's commontype is taken straight from the
                                                // output's Type instead.
                                                mygroupVal.protocollo_IN = _io.protocollo;
											    mygroupVal.commontype_IN = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mod].NacPrg[nac].CommonLinePrg.Type;
											    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
											    break;
										    }
									    }
								    }
							    }
						    }
					    }
				    }
			    }
				
			    // IN
			    for (int mod = 0; mod < 4; mod++)
			    {
				    // I/O lines: 4 modules of 16 lines, gated by board Enrolled equal to 1 and by
				    // the 0..999 group test on each line.
				    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				    {
					    for (int line = 0; line < 16; line++)
					    {
						    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].LinePrg[line].InputGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].LinePrg[line].InputGroups < 1000)
						    {
							    // ho ingressi su input groups
							    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
							    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].LinePrg[line].InputGroups, ref appoGruppi);
							    if (appoGruppi.Count > 0)
							    {
								    foreach (int app_gr in appoGruppi)
								    {
									    int gr = app_gr;
									    if (gr == myGruppo)
									    {
										    // Only lines of Type 1 are added, with tipo 4, the
										    // line number 0..15 in indice and the Type copied into
										    // commontype; other line types add nothing.
										    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].LinePrg[line].Type == 1) // line in
										    {
											    // creo ingresso c e inserisco il gruppo
											    IngressoUscite _io = new IngressoUscite();
											    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].BoardCfg.SLot;
											    _io.loopModulo = mod;
											    _io.loopOnModulo = 0;
											    _io.indice = line;
											    _io.tipo = 4;
											    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
											    mygroupVal.A_panel_IN = _A[1];
											    mygroupVal.A_tipo_IN = _io.tipo;
											    mygroupVal.indice_IN = _io.indice;
											    mygroupVal.Modulo_IN = _io.loopModulo;
											    mygroupVal.Loop_IN = _io.loopOnModulo;
                                                mygroupVal.protocollo_IN = _io.protocollo;
											    mygroupVal.commontype_IN = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mod].LinePrg[line].Type;
											    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
											    break;
										    }
									    }
								    }
							    }
						    }
					    }
				    }
			    }
				
			    // Extinguish
			    for (int mod = 0; mod < 24; mod++)
			    {
				    // Extinguish modules: 24 modules, each checked against seven separate group
				    // fields. A single module can therefore add up to seven entries to the same
				    // group, one per field that connects to myGruppo.
				    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				    {
					    // Each field block repeats the same pattern and differs only in the field
					    // it reads and the tipo it writes. indice is always 0, and loopModulo is
					    // the module number 0..23.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByExt >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByExt < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByExt, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    // tipo 20 tags the GroupByExt field. The blocks that
									    // follow use 21 to 26 for GroupByPreExt, GroupByAutoExt,
									    // GroupByManualExt, GroupByManualStop, GroupByExternalStop
									    // and GroupByFault, so entries from one module differ only
									    // in this code.
									    _io.tipo = 20;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
					    // Same test and expansion for GroupByPreExt; a match is tagged 21.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByPreExt >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByPreExt < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByPreExt, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    _io.tipo = 21;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
					    // GroupByAutoExt follows the same pattern, tagged 22.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByAutoExt >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByAutoExt < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByAutoExt, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    _io.tipo = 22;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
					    // GroupByManualExt, tagged 23.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByManualExt >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByManualExt < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByManualExt, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    _io.tipo = 23;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
					    // GroupByManualStop, tagged 24.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByManualStop >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByManualStop < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByManualStop, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    _io.tipo = 24;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
					    // GroupByExternalStop, tagged 25.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByExternalStop >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByExternalStop < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByExternalStop, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    _io.tipo = 25;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
					    // GroupByFault is the last extinguish field checked, tagged 26.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByFault >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByFault < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].PanelOnly.GroupByFault, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    _io.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mod].BoardCfg.SLot;
									    _io.loopModulo = mod; // extinguish
									    _io.loopOnModulo = 0;
									    _io.indice = 0;
									    _io.tipo = 26;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
				    }
			    }
			    
			    // Equation
			    for (int mod = 0; mod < 64; mod++)
			    {
				    // Equations: 64 slots. A slot counts as in use only when its first item has
				    // itype other than 255 and ivalue other than 65535, so either sentinel alone
				    // marks it empty.
				    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[mod].EquationItem[0].itype != 255 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[mod].EquationItem[0].ivalue != 65535)
				    {
					    // The equation's own InputGroups field decides the connection, with the
					    // same 0..999 limit as the other sources.
					    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[mod].InputGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[mod].InputGroups < 1000)
					    {
						    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
						    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[mod].InputGroups, ref appoGruppi);
						    if (appoGruppi.Count > 0)
						    {
							    foreach (int app_gr in appoGruppi)
							    {
								    int gr = app_gr;
								    if (gr == myGruppo)
								    {
									    // creo ingresso c e inserisco il gruppo
									    IngressoUscite _io = new IngressoUscite();
									    // An equation belongs to no board, so cabinet, module and
									    // loop are 0 and the slot number 0..63 goes into indice,
									    // with tipo 7.
									    _io.cabinet = 0;
									    _io.loopModulo = 0;
									    _io.loopOnModulo = 0;
									    _io.indice = mod;
									    _io.tipo = 7;
									    DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
									    mygroupVal.A_panel_IN = _A[1];
									    mygroupVal.A_tipo_IN = _io.tipo;
									    mygroupVal.indice_IN = _io.indice;
									    mygroupVal.Modulo_IN = _io.loopModulo;
									    mygroupVal.Loop_IN = _io.loopOnModulo;
                                        mygroupVal.protocollo_IN = _io.protocollo;
									    mygroupVal.commontype_IN = _io.tipoDevice;
									    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
									    break;
								    }
							    }
						    }
					    }
				    }
			    }
                // Evacuate
                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Panel.EvacuateMode.InputGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Panel.EvacuateMode.InputGroups< 1000)
                {
                    List<Int32> appoGruppi = new System.Collections.Generic.List<int>();
                    // The panel's evacuate mode is a single source per node. It is checked once,
                    // after all module loops, with the same range test and GruppiConnessi
                    // expansion.
                    GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Panel.EvacuateMode.InputGroups, ref appoGruppi);
                    if (appoGruppi.Count > 0)
                    {
                        foreach (int app_gr in appoGruppi)
                        {
                            int gr = app_gr;
                            if (gr == myGruppo)
                            {
                                // creo ingresso c e inserisco il gruppo
                                IngressoUscite _io = new IngressoUscite();
                                _io.cabinet = 0;
                                _io.loopModulo = 0;
                                _io.loopOnModulo = 0;
                                _io.indice = 0;
                                // tipo 100 marks the evacuate entry. All its position fields are 0
                                // because it is tied to the panel itself rather than to a slot.
                                _io.tipo = 100;
                                DrasaliaGeneral.T_GroupList_IN mygroupVal = new DrasaliaGeneral.T_GroupList_IN();
                                mygroupVal.A_panel_IN = _A[1];
                                mygroupVal.A_tipo_IN = _io.tipo;
                                mygroupVal.indice_IN = _io.indice;
                                mygroupVal.Modulo_IN = _io.loopModulo;
                                mygroupVal.Loop_IN = _io.loopOnModulo;
                                mygroupVal.protocollo_IN = _io.protocollo;
                                mygroupVal.commontype_IN = _io.tipoDevice;
                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(mygroupVal);
                                // As with the other sources, the break keeps evacuate to at most
                                // one entry, and this is the last possible addition to GroupIN.
                                break;
                            }
                        }
                    }
                }
		    }
            catch (Exception)
		    {
		    }
	    }
    }
}
