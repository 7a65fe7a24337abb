/*
 * Builds the list of outputs that drive one output group on one panel node, and stores it in that
 * node's group table inside the shared RAM image. CaricaUsciteInMyGrupList walks each enrolled
 * board of the node: loop modules, NAC, 16-line I/O, relay, PSU and extinguish modules, then the
 * LAN board's evacuation settings. For each output it expands the programmed group through
 * GruppiConnessi. When the requested group is among the results, it appends a T_GroupList_OUT
 * entry. IngressoUscite is a scratch record copied into each entry, and the static block codes
 * label hardware and logic blocks.
 */
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;


namespace FireGeniusPro
{
	//this smodull take all in comon to the various form
	public partial class AnchiseFunction
	{
		
		/// <summary>
		/// Rebuilds MyGrupList[myGruppo].GroupOUT for cluster _A[0], node _A[1] from the state
		/// already in _Ram_Globale. The ref parameter is a struct, so the new list lands in the
		/// caller's copy. _A must hold at least two indexes, and myGruppo must be a valid
		/// MyGrupList index. Entries are added in fixed order: loop devices, NAC, I/O, relay, PSU,
		/// extinguish, evac zones, end message. Each entry's A_tipo_OUT tells the source kind: 1,
		/// 2, 4, 3, 5, 27, 50 and 51 in that order.
		/// </summary>
		public static void CaricaUsciteInMyGrupList(ref AnchiseGeneral.Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo)
		{
			// Any exception ends the scan with no error or log. Entries already added stay in the
			// list, so it may be partial.
			try
			{
				// The list is replaced rather than cleared, so calling this twice for the same
				// group does not duplicate entries.
				_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT = new List<AnchiseGeneral.T_GroupList_OUT>();
				
				//------------------------------------------------------ Loop "O" --------------------------------------------------//
				for(int mdlL = 0; mdlL < 8; mdlL++)
				{
					// Only boards whose Enrolled flag is exactly 1 are scanned. Any other value
					// skips all 2 loops and 241 devices of that module.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].BoardCfg.BoardCfg_Flags.Enrolled == 1)
					{
						// Each loop module has 2 loops; loopL goes into Loop_OUT so the device can
						// be located later.
						for (int loopL = 0; loopL < 2; loopL++)
						{
							//....scorro tutti i device...//
							
							for (int dIdx = 0; dIdx < 241; dIdx++)
							{
								// A loop device counts only when bit 4 of its Enrolled byte is
								// set, as tested by IsBitSet. This differs from the whole-byte
								// test used for boards.
								if (AnchiseFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].LoopPrg[loopL].Device[dIdx].CommonLinePrg.Flags.Enrolled, 4))
								{
									//verifica se é un gruppo
									if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].LoopPrg[loopL].Device[dIdx].CommonLinePrg.OutputGroup >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].LoopPrg[loopL].Device[dIdx].CommonLinePrg.OutputGroup < 1000)
									{
										// The 0–999 check keeps negative or out-of-range group
										// numbers away from GruppiConnessi. The list starts empty
										// each time, so groups from one device never reach the
										// next.
										List<int> gru = new List<int>();
										// GruppiConnessi fills gru with the groups linked to this
										// device's group. The device belongs in the result when
										// myGruppo appears there. For example, if the device is on
										// group 5, the list comes back as 5 and 12, and myGruppo
										// is 12, the device is added.
										AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].LoopPrg[loopL].Device[dIdx].CommonLinePrg.OutputGroup, ref gru);
										
										// An empty list means nothing is linked, so the device is
										// skipped.
										if (gru.Count > 0)
										{
											foreach (int gg in gru)
											{
												// Copy of the loop variable, kept only for the
												// comparison.
												int myGr = gg;
												if (myGr == myGruppo)
												{
													IngressoUscite zz = new IngressoUscite();
													
													// The board's slot number is kept as the cabinet
													// position but is not copied into the group entry
													// below.
													zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].BoardCfg.SLot;
													zz.loopModulo = mdlL;
													zz.loopOnModulo = loopL;
													zz.indice = dIdx;
													zz.tipo = 1;
													// Only loop devices fill the protocol and device
													// type. For other sources those IngressoUscite
													// fields keep their default 0 unless set from the
													// line's own Type.
													zz.protocollo = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].LoopPrg[loopL].Type;
													zz.tipoDevice = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[mdlL].LoopPrg[loopL].Device[dIdx].CommonLinePrg.Type;
													
													AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
													// A_panel_OUT records the node index, so entries
													// from different nodes can be told apart.
													_MyGrup.A_panel_OUT = _A[1];
													_MyGrup.A_tipo_OUT = zz.tipo;
													_MyGrup.indice_OUT = zz.indice;
													_MyGrup.Modulo_OUT = zz.loopModulo;
													_MyGrup.Loop_OUT = zz.loopOnModulo;
													_MyGrup.protocollo_OUT = zz.protocollo;
													_MyGrup.commontype_OUT = zz.tipoDevice;
													_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
													// Stops after the first match, so each output is
													// added at most once even if myGruppo appears more
													// than once in gru.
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
				//------------------------------------------------------ Nac Module Prg --------------------------------------------------//
				
				for(int mdlN = 0; mdlN < 16; mdlN++)
				{
					// 16 NAC modules with 4 lines each; the NAC line index becomes indice_OUT and
					// Loop_OUT is fixed at 0.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mdlN].BoardCfg.BoardCfg_Flags.Enrolled == 1)
					{
						for (int nacL = 0; nacL < 4; nacL++)
						{
							if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mdlN].NacPrg[nacL].CommonLinePrg.OutputGroup >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mdlN].NacPrg[nacL].CommonLinePrg.OutputGroup < 1000)
							{
								List<int> gru = new List<int>();
								// Same expansion as for loop devices, using the NAC line's group
								// number.
								AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mdlN].NacPrg[nacL].CommonLinePrg.OutputGroup, ref gru);
								if (gru.Count > 0)
								{
									foreach (int gg in gru)
									{
										int myGr = gg;
										if (myGr == myGruppo)
										{
											IngressoUscite zz = new IngressoUscite();
											zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mdlN].BoardCfg.SLot;
											zz.loopModulo = mdlN;
											zz.loopOnModulo = 0;
											zz.indice = nacL;
											zz.tipo = 2;
											AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
											_MyGrup.A_panel_OUT = _A[1];
											_MyGrup.A_tipo_OUT = zz.tipo;
											_MyGrup.indice_OUT = zz.indice;
											_MyGrup.Modulo_OUT = zz.loopModulo;
											_MyGrup.Loop_OUT = zz.loopOnModulo;
											// zz.protocollo was never set for NAC lines, so
											// protocollo_OUT is 0 here.
											_MyGrup.protocollo_OUT = zz.protocollo;
											// The NAC line's own Type fills commontype_OUT, since
											// zz.tipoDevice is not set for this source.
											_MyGrup.commontype_OUT = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[mdlN].NacPrg[nacL].CommonLinePrg.Type;;
											_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
											break;
										}
									}
								}
							}
						}
					}
				}
				
				//------------------------------------------------------ Out Module Prg --------------------------------------------------//
				for(int mdlO = 0; mdlO < 4; mdlO++)
				{
					// 4 I/O modules of 16 lines each; here each line has OutputGroup and Type
					// directly, with no CommonLinePrg level.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].BoardCfg.BoardCfg_Flags.Enrolled == 1)
					{
						for (int nacL = 0; nacL < 16; nacL++)
						{
							if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].LinePrg[nacL].OutputGroup >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].LinePrg[nacL].OutputGroup < 1000)
							{
								List<int> gru = new List<int>();
								AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].LinePrg[nacL].OutputGroup, ref gru);
								
								if (gru.Count > 0)
								{
									foreach (int gg in gru)
									{
										int myGr = gg;
										if (myGr == myGruppo)
										{
											// Of the matched I/O lines, only those whose Type is 0
											// are added. For any other Type, the break below is
											// not reached, so the foreach keeps looking through
											// the rest of gru with the same result.
											if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].LinePrg[nacL].Type == 0)
											{
												IngressoUscite zz = new IngressoUscite();
												zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].BoardCfg.SLot;
												zz.loopModulo = mdlO;
												zz.loopOnModulo = 0;
												zz.indice = nacL;
												// I/O lines are tagged with kind 4, although this
												// block runs before the relay block, which uses kind
												// 3.
												zz.tipo = 4;
												
												AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
												_MyGrup.A_panel_OUT = _A[1];
												_MyGrup.A_tipo_OUT = zz.tipo;
												_MyGrup.indice_OUT = zz.indice;
												_MyGrup.Modulo_OUT = zz.loopModulo;
												_MyGrup.Loop_OUT = zz.loopOnModulo;
												_MyGrup.protocollo_OUT = zz.protocollo;
												// commontype_OUT takes the line Type, which the
												// check above has limited to 0.
												_MyGrup.commontype_OUT = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[mdlO].LinePrg[nacL].Type;
												_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
												break;
											}
										}
									}
								}
							}
						}
					}
				}
				//------------------------------------------------------ Rele Module Prg --------------------------------------------------//
				for(int mdlR = 0; mdlR < 16; mdlR++)
				{
					// 16 relay modules with 4 relays each; the relay index becomes indice_OUT.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[mdlR].BoardCfg.BoardCfg_Flags.Enrolled == 1)
					{
						for (int relL = 0; relL < 4; relL++)
						{
							if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[mdlR].RelePrg[relL].OutputGroup >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[mdlR].RelePrg[relL].OutputGroup < 1000)
							{
								List<int> gru = new List<int>();
								AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[mdlR].RelePrg[relL].OutputGroup, ref gru);
								if (gru.Count > 0)
								{
									foreach (int gg in gru)
									{
										int myGr = gg;
										if (myGr == myGruppo)
										{
											IngressoUscite zz = new IngressoUscite();
											zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[mdlR].BoardCfg.SLot;
											zz.loopModulo = mdlR;
											zz.loopOnModulo = 0;
											zz.indice = relL;
											zz.tipo = 3;
											AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
											_MyGrup.A_panel_OUT = _A[1];
											_MyGrup.A_tipo_OUT = zz.tipo;
											_MyGrup.indice_OUT = zz.indice;
											_MyGrup.Modulo_OUT = zz.loopModulo;
											_MyGrup.Loop_OUT = zz.loopOnModulo;
											_MyGrup.protocollo_OUT = zz.protocollo;
											// The relay's programmed Type is stored as
											// commontype_OUT.
											_MyGrup.commontype_OUT = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[mdlR].RelePrg[relL].Type;
											_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
											break;
										}
									}
								}
							}
						}
					}
				}
				
				//------------------------------------------------------ PSU Module Prg --------------------------------------------------//
				for(int mdlR = 0; mdlR < 4; mdlR++)
				{
					// 4 PSU modules, each scanned over 3 NAC outputs, reusing the loop variable
					// names of the relay block.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[mdlR].BoardCfg.BoardCfg_Flags.Enrolled == 1)
					{
						for (int relL = 0; relL < 3; relL++)
						{
							if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[mdlR].NacPrg[relL].CommonLinePrg.OutputGroup >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[mdlR].NacPrg[relL].CommonLinePrg.OutputGroup < 1000)
							{
								List<int> gru = new List<int>();
								AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[mdlR].NacPrg[relL].CommonLinePrg.OutputGroup, ref gru);
								if (gru.Count > 0)
								{
									foreach (int gg in gru)
									{
										int myGr = gg;
										if (myGr == myGruppo)
										{
											IngressoUscite zz = new IngressoUscite();
											zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[mdlR].BoardCfg.SLot;
											zz.loopModulo = mdlR;
											zz.loopOnModulo = 0;
											zz.indice = relL;
											// PSU outputs are kind 5, with the PSU module index in
											// Modulo_OUT and the output index in indice_OUT.
											zz.tipo = 5;
											AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
											_MyGrup.A_panel_OUT = _A[1];
											_MyGrup.A_tipo_OUT = zz.tipo;
											_MyGrup.indice_OUT = zz.indice;
											_MyGrup.Modulo_OUT = zz.loopModulo;
											_MyGrup.Loop_OUT = zz.loopOnModulo;
											_MyGrup.protocollo_OUT = zz.protocollo;
											_MyGrup.commontype_OUT = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[mdlR].NacPrg[relL].CommonLinePrg.Type;
											_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
											break;
										}
									}
								}
							}
						}
					}
				}
				//------------------------------------------------------ Extinguish Module Prg --------------------------------------------------//
				for(int mdlR = 0; mdlR < 24; mdlR++)
				{
					// 24 extinguish modules, each with a single group, GroupToExt, taken from its
					// PanelOnly settings, with no per-line loop.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mdlR].BoardCfg.BoardCfg_Flags.Enrolled == 1)
					{
						if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mdlR].PanelOnly.GroupToExt >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mdlR].PanelOnly.GroupToExt < 1000)
						{
							List<int> gru = new List<int>();
							// The extinguish group is expanded the same way as line outputs.
							AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mdlR].PanelOnly.GroupToExt, ref gru);
							if (gru.Count > 0)
							{
								foreach (int gg in gru)
								{
									int myGr = gg;
									if (myGr == myGruppo)
									{
										IngressoUscite zz = new IngressoUscite();
										zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[mdlR].BoardCfg.SLot;
										zz.loopModulo = mdlR;
										zz.loopOnModulo = 0;
										// Index 0 with kind 27 identifies the whole extinguish
										// module. Protocol and device type stay 0.
										zz.indice = 0;
										zz.tipo = 27;
										AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
										_MyGrup.A_panel_OUT = _A[1];
										_MyGrup.A_tipo_OUT = zz.tipo;
										_MyGrup.indice_OUT = zz.indice;
										_MyGrup.Modulo_OUT = zz.loopModulo;
										_MyGrup.Loop_OUT = zz.loopOnModulo;
										_MyGrup.protocollo_OUT = zz.protocollo;
										_MyGrup.commontype_OUT = zz.tipoDevice;
										_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
										break;
									}
								}
							}
						}
					}
				}
				
				// Evacuation zones and the end message are considered only when the node's LAN
				// board is enrolled.
				if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					//------------------------------------------------------ Evacue --------------------------------------------------//
					
					for(int evacZ = 0; evacZ < _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.RemoteEvacPrg.ZoneNumber; evacZ++)
					{
						// The zone count comes from RemoteEvacPrg.ZoneNumber, but each zone's
						// group is read from EvacPrg.EvacZonePrg. The count must not exceed that
						// array's length, or the exception handler ends the scan.
						if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EvacZonePrg[evacZ].EvacGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EvacZonePrg[evacZ].EvacGroups < 1000)
						{
							List<int> gru = new List<int>();
							AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EvacZonePrg[evacZ].EvacGroups, ref gru);
							if (gru.Count > 0)
							{
								foreach (int gg in gru)
								{
									int myGr = gg;
									if (myGr == myGruppo)
									{
										IngressoUscite zz = new IngressoUscite();
										zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.BoardCfg.SLot;
										zz.loopModulo = 0;
										zz.loopOnModulo = 0;
										// The zone number becomes indice_OUT with kind 50; module
										// and loop are 0 because the source is the LAN board
										// itself.
										zz.indice = evacZ;
										zz.tipo = 50;
										AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
										_MyGrup.A_panel_OUT = _A[1];
										_MyGrup.A_tipo_OUT = zz.tipo;
										_MyGrup.indice_OUT = zz.indice;
										_MyGrup.Modulo_OUT = zz.loopModulo;
										_MyGrup.Loop_OUT = zz.loopOnModulo;
										_MyGrup.protocollo_OUT = zz.protocollo;
										_MyGrup.commontype_OUT = zz.tipoDevice;
										_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
										break;
									}
								}
							}
						}
					}
					// EndMsgGroups is a single group for the whole node, checked after all evac
					// zones.
					if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EndMsgGroups >= 0 && _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EndMsgGroups < 1000)
					{
						List<int> gru = new List<int>();
						AnchiseFunction.GruppiConnessi(_Ram_Globale, _A, _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EndMsgGroups, ref gru);
						if (gru.Count > 0)
						{
							foreach (int gg in gru)
							{
								int myGr = gg;
								if (myGr == myGruppo)
								{
									IngressoUscite zz = new IngressoUscite();
									zz.cabinet = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.BoardCfg.SLot;
									zz.loopModulo = 0;
									zz.loopOnModulo = 0;
									zz.indice = 0;
									// Kind 51 with index 0 marks the end-message output; at most
									// one such entry is added per call.
									zz.tipo = 51;
									AnchiseGeneral.T_GroupList_OUT _MyGrup = new AnchiseGeneral.T_GroupList_OUT();
									_MyGrup.A_panel_OUT = _A[1];
									_MyGrup.A_tipo_OUT = zz.tipo;
									_MyGrup.indice_OUT = zz.indice;
									_MyGrup.Modulo_OUT = zz.loopModulo;
									_MyGrup.Loop_OUT = zz.loopOnModulo;
									_MyGrup.protocollo_OUT = zz.protocollo;
									_MyGrup.commontype_OUT = zz.tipoDevice;
									_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(_MyGrup);
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		#region GLOBAL DEFINES
		/// <summary>
		/// Public, mutable shared flag; false unless some caller sets it.
		/// </summary>
		public static bool BitPositionInverted = false;
	
		// ********************************** BLOCCHI HARDWARE  **********************************
		public static byte BLOCK_LOOP_BASE = 0;
		/// <summary>
		/// Loop blocks start at the base value, so loop 1 and the base share code 0.
		/// </summary>
		public static byte BLOCK_LOOP_1 = 0;
		public static byte BLOCK_LOOP_2 = 1;
		/// <summary>
		/// Module bases step by 32: NAC 32, PSU 64, extinguish 96, relay 128, LED 160. The 16-line
		/// I/O base is 168.
		/// </summary>
		public static byte BLOCK_NAC_MODULE_BASE = 32;
		public static byte BLOCK_NAC_MODULE_1 = 32;
		public static byte BLOCK_NAC_MODULE_2 = 33;
		public static byte BLOCK_NAC_MODULE_3 = 34;
		public static byte BLOCK_NAC_MODULE_4 = 35;
		public static byte BLOCK_PSU_MODULE_BASE = 64;
		public static byte BLOCK_PSU_1 = 64;
		public static byte BLOCK_PSU_2 = 65;
		public static byte BLOCK_Extinguish_MODULE_BASE = 96;
		/// <summary>
		/// Unlike the loop, NAC, PSU, relay and LED blocks, extinguish 1 is base plus one, 97
		/// rather than 96.
		/// </summary>
		public static byte BLOCK_EXTINGUISH_1 = 97;
		public static byte BLOCK_EXTINGUISH_2 = 98;
		public static byte BLOCK_RELE_MODULE_BASE = 128;
		public static byte BLOCK_RELE_MODULE_1 = 128;
		public static byte BLOCK_RELE_MODULE_2 = 129;
		public static byte BLOCK_LED_MODULE_BASE = 160;
		public static byte BLOCK_LED_MODULE_1 = 160;
		public static byte BLOCK_LED_MODULE_2 = 161;
		public static byte BLOCK_16_IO_MODULE_BASE = 168;
		/// <summary>
		/// As with extinguish, I/O module 1 is base plus one, 169.
		/// </summary>
		public static byte BLOCK_16_IO_MODULE_1 = 169;
		public static byte BLOCK_16_IO_MODULE_2 = 170;
		public static byte BLOCK_HORNET = 196;
		public static byte BLOCK_DIALLER = 197;
		public static byte BLOCK_LAN = 198;
		/// <summary>
		/// The main board and repeater 0 share code 200, so a test against one also matches the
		/// other.
		/// </summary>
		public static byte BLOCK_MAIN_BOARD = 200;
		public static byte BLOCK_REPEATER_0 = 200;
		/// <summary>
		/// Codes 240 to 247 label logic objects such as actions, timers, groups and zones rather
		/// than physical boards.
		/// </summary>
		public static byte BLOCK_ACTION = 240;
		public static byte BLOCK_TIMER = 241;
		public static byte BLOCK_GROUP = 242;
		public static byte BLOCK_USER = 243;
		public static byte BLOCK_ZONE = 244;
		public static byte BLOCK_EQUATION = 245;
		public static byte BLOCK_CODE = 246;
		public static byte BLOCK_CLUSTER = 247;
		public static byte BLOCK_EMERGENCY_CPU = 253;
		public static byte BLOCK_REMOTE = 254;
		/// <summary>
		/// 255 means no block.
		/// </summary>
		public static byte NO_BLOCK = 255;
		/// <summary>
		/// Object codes are separate from the block bases. The LED object reuses 160, the same
		/// value as the LED module base and LED module 1.
		/// </summary>
		public static byte BLOCK_LOOP_OBJECT = 132;
		public static byte BLOCK_NAC_OBJECT = 133;
		public static byte BLOCK_PSU_OBJECT = 135;
		public static byte BLOCK_Extinguish_OBJECT = 147;
		public static byte BLOCK_RELE_OBJECT = 134;
		public static byte BLOCK_LED_OBJECT = 160;
		public static byte BLOCK_16_IO_OBJECT = 136;
		private static byte[] ivb = new byte[]{
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00,
			0x00
		};
		#endregion
		
	}
	/// <summary>
	/// Scratch record for one input or output. Its fields are zero on creation and only some are
	/// filled, depending on the source kind.
	/// </summary>
	public class IngressoUscite
	{
		/// <summary>
		/// Slot number read from the board configuration.
		/// </summary>
		public int cabinet;
		public int loopModulo;
		public int loopOnModulo;
		/// <summary>
		/// Set only for loop devices, from the loop's Type.
		/// </summary>
		public int protocollo;
		public int tipoDevice;
		public int indice;
		/// <summary>
		/// Source kind code, matching A_tipo_OUT in the group entry.
		/// </summary>
		public int tipo;
		/// <summary>
		/// Not assigned by the group scan above.
		/// </summary>
		public int gruppo;
	}
}
