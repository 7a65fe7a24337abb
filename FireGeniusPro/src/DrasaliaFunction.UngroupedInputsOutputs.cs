/*
 * Rebuilds, for one node (cluster _A[0], node _A[1]) and one group slot myGruppo, two lists:
 * GroupIN from CaricaIngressiInGruppo and GroupOUT from CaricaUsciteInGruppo. Each method first
 * replaces its list with a new empty one. It then scans the node's boards in a fixed order and
 * adds an entry for each line of an enrolled board that passes that board's group-field and type
 * tests. Extinguish boards and the Lan board add entries with no group test. A fresh
 * IngressoUscite is filled for each entry and copied field by field into a new T_GroupList_IN or
 * T_GroupList_OUT, so list order follows scan order, not the tipo code. Both methods write into
 * the same MyGrupList slot of the shared _Ram_Globale but touch different lists, so they need no
 * call order between them.
 */
using System;

namespace FireGeniusPro
{
	public partial class AnchiseFunction
	{
		//Carica ingressi ed uscite in memoria RAM
		public static void CaricaIngressiInGruppo(ref Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo)
		{
			
			
			// Assigning a new list drops whatever an earlier call left, so calling again rebuilds
			// the inputs instead of appending duplicates. _A must hold at least two indexes, and
			// myGruppo must be a valid MyGrupList index, or the indexers throw.
			_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN = new System.Collections.Generic.List<T_GroupList_IN>();

			//a tipo 1, indice ricerca analogico
			int e = 0, i = 0, l = 0;
			// These first instances are never added; every entry below gets its own new p and s,
			// so no list entry shares an object with another.
			IngressoUscite p = new IngressoUscite();
			T_GroupList_IN s = new T_GroupList_IN();

			//Scansione per tutti gli ingressi analogici dei loop delle Cpu - A tipo 1
			for (e = 0; e <= 7; e++)
			{
				// Loop modules 0 to 7 are scanned, and only those whose board Enrolled flag equals
				// 1; others contribute nothing.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					
                    // Each loop module has two loops, i = 0 and i = 1, and i is stored as Loop_IN.
                    for (i = 0; i <= 1; i++)
					{

                        // Addresses run 0 to 240 inclusive, 241 per loop, so index values always
                        // fit the short cast of indice_IN.
                        for (l = 0; l <= 240; l++)
						{
							// A device is considered only when IsBitSet reports flag 4 of its
							// Enrolled field as set; the board-level Enrolled == 1 check above
							// does not cover devices.
							if (IsBitSet( _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].LoopPrg[(int)i].Device[(int)l].CommonLinePrg.Flags.Enrolled, 4) == true)
							{
								// Only devices whose InputGroups field is 0 are listed here; any
								// other value skips the device.
								if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].LoopPrg[(int)i].Device[(int)l].CommonLinePrg.InputGroups == 0)
								{
									p = new IngressoUscite();
									p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].BoardCfg.SLot;
									p.loopModulo = (int)e;
									p.loopOnModulo = (int)i;
									p.indice = (int)l;
									p.tipo = 1;
									// protocollo comes from the loop, so every device on the same
									// loop carries the same value; tipoDevice comes from the
									// individual device.
									p.protocollo = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].LoopPrg[(int)i].Type;
									p.tipoDevice = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].LoopPrg[(int)i].Device[(int)l].CommonLinePrg.Type;
                                    
									// Example: module 2, loop 1, address 37 gives A_tipo_IN 1,
									// Modulo_IN 2, Loop_IN 1, indice_IN 37, plus that loop's
									// protocol and the device's type.
									s = new T_GroupList_IN();
									s.A_tipo_IN = (byte)p.tipo;
									s.indice_IN = (short)p.indice;
									s.Modulo_IN = (byte)p.loopModulo;
									s.Loop_IN = (byte)p.loopOnModulo;
									s.protocollo_IN = p.protocollo;
                                    s.commontype_IN = p.tipoDevice;
									_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
								}
							}
                        }//---------------FINE SCANSIONE DEGLI INDIRIZZI                      
					}
					
				}
            }
			
			//a tipo 2 - ricerca seriali
			for (e = 0; e <= 15; e++)
			{

				// Sixteen NAC modules, 0 to 15, are scanned, each only if enrolled.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					// Each NAC module has four lines, l = 0 to 3, and l becomes the entry's index.
					for (l = 0; l <= 3; l++)
					{
						// The group test is applied before the type test, so a line with a nonzero
						// InputGroups is skipped whatever its type.
						if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.InputGroups == 0)
						{
							//INGRESSI BUS
							if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type == 5 || _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type == 6 || _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type == 7)
							{
								// Only lines of Type 5, 6 or 7 get here; Loop is always 0 for NAC
								// entries because a module has no sub-loops in this scan.
								p = new IngressoUscite();
								p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].BoardCfg.SLot;
								p.loopModulo = (int)e;
								p.loopOnModulo = 0;
								p.indice = (int)l;
								p.tipo = 2;
                                
								s = new T_GroupList_IN();
								s.A_tipo_IN = (byte)p.tipo;
								s.indice_IN = (short)p.indice;
                                s.Modulo_IN = (byte)p.loopModulo;
                                s.Loop_IN = (byte)p.loopOnModulo;
                                // protocollo was never set on this p, so the entry carries
                                // whatever a new IngressoUscite holds in that field.
                                s.protocollo_IN = p.protocollo;
                                // The common type is read straight from the line, so entries of
                                // the three accepted types can be told apart later.
                                s.commontype_IN = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type;
								_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
							}
						}
					}
				}
			}//inst_end_for
			
			//a tipo 4
			for (e = 0; e <= 3; e++)
			{
				// Four IOModule16 boards, 0 to 3, each with 16 lines.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					for (l = 0; l <= 15; l++)
					{
						// On these boards InputGroups and Type sit directly on LinePrg, not under
						// CommonLinePrg as on loops and NAC lines.
						if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].LinePrg[(int)l].InputGroups == 0)
						{
							// Only Type 1 lines become inputs; the output pass takes Type 0 lines
							// from the same boards, so a line lands in at most one of the two
							// lists.
							if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].LinePrg[(int)l].Type == 1)
							{
								p = new IngressoUscite();
								p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].BoardCfg.SLot;
								p.loopModulo = (int)e;
								p.loopOnModulo = 0;
								p.indice = (int)l;
								p.tipo = 4;
								
								s = new T_GroupList_IN();
								s.A_tipo_IN = (byte)p.tipo;
								s.indice_IN = (short)p.indice;
                                s.Modulo_IN = (byte)p.loopModulo;
                                s.Loop_IN = (byte)p.loopOnModulo;
                                s.protocollo_IN = p.protocollo;
                                s.commontype_IN = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].LinePrg[(int)l].Type;
								_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
							}
						}
					}
				}
			}//inst_end_for
			
			//a tipo 20
			//Inserisce Violazione ITC 1
			for (e = 0; e <= 23; e++)
			{
				// Up to 24 extinguish boards; each enrolled one adds six entries with no
				// group-field test, so they appear on every call.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					// The six entries share cabinet, module e and index 0 and differ only by tipo,
					// 20 through 25, in this order. Example: boards 0 and 5 enrolled give twelve
					// entries, 20 to 25 for module 0, then the same codes for module 5.
					p = new IngressoUscite();
					p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					p.loopModulo = (int)e;
					p.loopOnModulo = 0;
					p.indice = 0;
					p.tipo = 20;
					
					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)p.tipo;
					s.indice_IN = (short)p.indice;
                    s.Modulo_IN = (byte)p.loopModulo;
                    s.Loop_IN = (byte) p.loopOnModulo;
                    s.protocollo_IN = p.protocollo;
					// protocollo and tipoDevice stay as a new IngressoUscite holds them, so the
					// tipo code alone separates these entries.
					s.commontype_IN = p.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);

                    //Inserisce Disconessione 1
					IngressoUscite otp = new IngressoUscite();
					// A separate object per entry keeps each added entry's source values apart,
					// though only the copied fields reach the list.
					otp.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					otp.loopModulo = (int)e;
					otp.loopOnModulo = 0;
					otp.indice = 0;
					otp.tipo = 21;
					
					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)otp.tipo;
					s.indice_IN = (short)otp.indice;
                    s.Modulo_IN = (byte)otp.loopModulo;
                    s.Loop_IN = (byte)otp.loopOnModulo;
                    s.protocollo_IN = otp.protocollo;
					s.commontype_IN = otp.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
					
					//Inserisce ITC OK 1
					IngressoUscite otp2 = new IngressoUscite();
					// tipo 22 follows 20 and 21 for the same board.
					otp2.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					otp2.loopModulo = (int)e;
					otp2.loopOnModulo = 0;
					otp2.indice = 0;
					otp2.tipo = 22;
					
					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)otp2.tipo;
					s.indice_IN = (short)otp2.indice;
                    s.Modulo_IN = (byte)otp2.loopModulo;
                    s.Loop_IN = (byte)otp2.loopOnModulo;
                    s.protocollo_IN = otp2.protocollo;
					s.commontype_IN = otp2.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
					
					//Inserisce Violazione ITC 2
					IngressoUscite otp3 = new IngressoUscite();
					// tipo 23 begins the second set for this board.
					otp3.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					otp3.loopModulo = (int)e;
					otp3.loopOnModulo = 0;
					otp3.indice = 0;
					otp3.tipo = 23;
					
					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)otp3.tipo;
					s.indice_IN = (short)otp3.indice;
                    s.Modulo_IN = (byte)otp3.loopModulo;
                    s.Loop_IN = (byte)otp3.loopOnModulo;
                    s.protocollo_IN = otp3.protocollo;
					s.commontype_IN = otp3.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
					
					//Inserisce Disconessione 2
					IngressoUscite otp4 = new IngressoUscite();
					// tipo 24, same board and index 0.
					otp4.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					otp4.loopModulo = (int)e;
					otp4.loopOnModulo = 0;
					otp4.indice = 0;
					otp4.tipo = 24;
					
					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)otp4.tipo;
					s.indice_IN = (short)otp4.indice;
                    s.Modulo_IN = (byte)otp4.loopModulo;
                    s.Loop_IN = (byte)otp4.loopOnModulo;
                    s.protocollo_IN = otp4.protocollo;
					s.commontype_IN = otp4.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
					
					//Inserisce ITC OK 2
					IngressoUscite otp5 = new IngressoUscite();
					// tipo 25 closes the second set.
					otp5.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					otp5.loopModulo = (int)e;
					otp5.loopOnModulo = 0;
					otp5.indice = 0;
					otp5.tipo = 25;

					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)otp5.tipo;
					s.indice_IN = (short)otp5.indice;
                    s.Modulo_IN = (byte)otp5.loopModulo;
                    s.Loop_IN = (byte)otp5.loopOnModulo;
                    s.protocollo_IN = otp5.protocollo;
					s.commontype_IN = otp5.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
					
					//INSERSCE Violazione ITC 3
					IngressoUscite otp6 = new IngressoUscite();
					// tipo 26, the sixth and last entry for this board; the loop then moves to the
					// next e.
					otp6.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					otp6.loopModulo = (int)e;
					otp6.loopOnModulo = 0;
					otp6.indice = 0;
					otp6.tipo = 26;

					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)otp6.tipo;
					s.indice_IN = (short)otp6.indice;
                    s.Modulo_IN = (byte)otp6.loopModulo;
                    s.Loop_IN = (byte)otp6.loopOnModulo;
                    s.protocollo_IN = otp6.protocollo;
					s.commontype_IN = otp6.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
				}
			}//inst_end_for

            //a tipo 7
			for (e = 0; e <= 63; e++)
			{
				// All 64 equations are tested; one is listed only when its first item has itype
				// other than 255 and ivalue other than 65535, and its InputGroups is 0. Either
				// sentinel value alone excludes it.
				if ((_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Equation[(int)e].EquationItem[0].itype != 255 && _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Equation[(int)e].EquationItem[0].ivalue != 65535) && (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Equation[(int)e].InputGroups == 0))
				{
					
					p = new IngressoUscite();
					// Cabinet, module and loop are all 0 for equations, so the equation number e
					// in indice_IN is the only thing that identifies the entry.
					p.cabinet = 0;
					p.loopModulo = 0;
					p.loopOnModulo = 0;
					p.indice = (int)e;
					p.tipo = 7;

					s = new T_GroupList_IN();
					s.A_tipo_IN = (byte)p.tipo;
					s.indice_IN = (short)p.indice;
                    s.Modulo_IN = (byte)p.loopModulo;
                    s.Loop_IN = (byte)p.loopOnModulo;
                    s.protocollo_IN = p.protocollo;
					s.commontype_IN = p.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupIN.Add(s);
				}
			}//inst_end_for
			
		}
		
		/// <summary>
		/// Counterpart of CaricaIngressiInGruppo for outputs: same node addressing and same
		/// replace-then-scan pattern, but it tests OutputGroup and adds relay, PSU and Lan entries
		/// the input pass does not have.
		/// </summary>
		public static void CaricaUsciteInGruppo(ref Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo)
		{
			
			// Replacing GroupOUT leaves GroupIN untouched; each method owns only its own list.
			_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT = new System.Collections.Generic.List<T_GroupList_OUT>();
			
			//AzionTipo : 1 = Loop
			//            2 = DPx
			//            3 = Relè CPU
			//            4 = IOModule
			//            5 = Board PSU
			//            27 = Extinguish
			//            50-51 = upd
			
            //a tipo 1
			int e = 0, i = 0, l = 0;
			IngressoUscite p = new IngressoUscite();
			T_GroupList_OUT s = new T_GroupList_OUT();


            // Same 8-module, 2-loop, 241-address scan as the input pass, so a device can appear in
            // both lists if both of its group fields are 0.
            for (e = 0; e <= 7; e++)
			{
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].LoopModulePrg[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					
					for (i = 0; i <= 1; i++)
					{

                        for (l = 0; l <= 240; l++)
						{
							if (IsBitSet( _Ram_Globale.LanCluster[(int) _A[0]].Nodo[(int) _A[1]].LoopModulePrg[(int) e].LoopPrg[(int) i].Device[(int) l].CommonLinePrg.Flags.Enrolled, 4) == true)
							{
								// Tests OutputGroup instead of InputGroups; the two fields are
								// independent.
								if (_Ram_Globale.LanCluster[(int) _A[0]].Nodo[(int) _A[1]].LoopModulePrg[(int) e].LoopPrg[(int) i].Device[(int) l].CommonLinePrg.OutputGroup == 0)
								{
									p = new IngressoUscite();
									p.cabinet = _Ram_Globale.LanCluster[(int) _A[0]].Nodo[(int) _A[1]].LoopModulePrg[(int) e].BoardCfg.SLot;
									p.loopModulo = (int) e;
									p.loopOnModulo = (int) i;
									p.indice = (int) l;
									p.tipo = 1;
									// As on the input side, protocollo is per loop and tipoDevice
									// per device.
									p.protocollo = _Ram_Globale.LanCluster[(int) _A[0]].Nodo[(int) _A[1]].LoopModulePrg[(int) e].LoopPrg[(int) i].Type;
									p.tipoDevice = _Ram_Globale.LanCluster[(int) _A[0]].Nodo[(int) _A[1]].LoopModulePrg[(int) e].LoopPrg[(int) i].Device[(int) l].CommonLinePrg.Type;

									s = new T_GroupList_OUT();
									s.A_tipo_OUT = (byte)p.tipo;
									s.indice_OUT = (short)p.indice;
									s.Modulo_OUT = (byte)p.loopModulo;
									s.Loop_OUT = (byte)p.loopOnModulo;
                                    s.protocollo_OUT = p.protocollo;
									s.commontype_OUT = p.tipoDevice;
									_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
								}
							}
                        }//---------------FINE SCANSIONE DEGLI INDIRIZZI                     
					}
					
				}
            }

			//a tipo 2
			for (e = 0; e <= 15; e++)
			{
				// Same sixteen NAC modules as the input pass, each only if enrolled.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{

                    for (l = 0; l <= 3; l++)
					{
						// Only lines whose OutputGroup is 0 are considered; the type check
						// follows.
						if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.OutputGroup == 0)
						{

                            //uscite
                            if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type == 1)
							{
								// Only NAC lines of Type 1 reach here, while the input pass takes
								// Types 5, 6 and 7, so one line never enters both lists.
								p = new IngressoUscite();
								p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].BoardCfg.SLot;
								p.loopModulo = (int)e;
								p.loopOnModulo = 0;
								p.indice = (int)l;
								p.tipo = 2;

								s = new T_GroupList_OUT();
								s.A_tipo_OUT = (byte)p.tipo;
								s.indice_OUT = (short)p.indice;
                                s.Modulo_OUT =(byte) p.loopModulo;
                                s.Loop_OUT = (byte)p.loopOnModulo;
                                s.protocollo_OUT = p.protocollo;
								// The line's Type is stored, which here is always 1.
								s.commontype_OUT = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].NacsModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type;
								_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
							}
						}
					}
				}
			}//inst_end_for

			
			//a tipo 4
			for (e = 0; e <= 3; e++)
			{
				// Four IOModule16 boards, same range as the input pass.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					for (l = 0; l <= 15; l++)
					{
						// OutputGroup sits directly on LinePrg on these boards.
						if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].LinePrg[(int)l].OutputGroup == 0)
						{
							//Uscite standard con supervisione Aperto/Corto
							if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].LinePrg[(int)l].Type == 0)
							{
								// Only Type 0 lines are outputs; Type 1 lines went to the input
								// list, other types to neither.
								p = new IngressoUscite();
								p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].BoardCfg.SLot;
								p.loopModulo = (int)e;
								p.loopOnModulo = 0;
								p.indice = (int)l;
								p.tipo = 4;

								s = new T_GroupList_OUT();
								s.A_tipo_OUT = (byte)p.tipo;
								s.indice_OUT = (short)p.indice;
                                s.Modulo_OUT = (byte)p.loopModulo;
                                s.Loop_OUT = (byte)p.loopOnModulo;
                                s.protocollo_OUT = p.protocollo;
								s.commontype_OUT = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].IOModule16[(int)e].LinePrg[(int)l].Type;
								_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
							}
						}
					}
				}
			}//inst_end_for
			

			//a tipo 3
			for (e = 0; e <= 15; e++)
			{
				//INSERISCE RELE moduli RR16
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].RelayModule[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					// Sixteen relay modules, four relays each. Unlike NAC and IO lines there is no
					// type filter: every relay with OutputGroup 0 is listed.
					for (l = 0; l <= 3; l++)
					{
						if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].RelayModule[(int)e].RelePrg[(int)l].OutputGroup == 0)
						{
							
							p = new IngressoUscite();
							p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].RelayModule[(int)e].BoardCfg.SLot;
							p.loopModulo = (int)e;
							p.loopOnModulo = 0;
							p.indice = (int)l;
							// Relay entries use tipo 3 but are appended after the tipo 4 entries,
							// since the list keeps scan order.
							p.tipo = 3;
                            
							s = new T_GroupList_OUT();
							s.A_tipo_OUT = (byte)p.tipo;
							s.indice_OUT = (short)p.indice;
                            s.Modulo_OUT = (byte)p.loopModulo;
                            s.Loop_OUT = (byte)p.loopOnModulo;
                            s.protocollo_OUT = p.protocollo;
							// commontype_OUT takes the relay's own Type even though no type test
							// was made.
							s.commontype_OUT = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].RelayModule[(int)e].RelePrg[(int)l].Type;
							_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
						}
					}
				}
			}//inst_end_for
			

			//a tipo 5
			for (e = 0; e <= 3; e++)
			{
				//INSERISCE USCITE ALIMENTATORI
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].PSUModule[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{

					// Each of the four PSU modules contributes up to three lines, l = 0 to 2.
					for (l = 0; l <= 2; l++)
					{
						// Only PSU lines with OutputGroup 0 are listed, with no type filter.
						if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].PSUModule[(int)e].NacPrg[(int)l].CommonLinePrg.OutputGroup == 0)
						{
							p = new IngressoUscite();
							p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].PSUModule[(int)e].BoardCfg.SLot;
							p.loopModulo = (int)e;
							p.loopOnModulo = 0;
							p.indice = (int)l;
							p.tipo = 5;
                            
							s = new T_GroupList_OUT();
							s.A_tipo_OUT = (byte)p.tipo;
							s.indice_OUT = (short)p.indice;
                            s.Modulo_OUT = (byte)p.loopModulo;
                            s.Loop_OUT = (byte)p.loopOnModulo;
                            s.protocollo_OUT = p.protocollo;
							s.commontype_OUT = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].PSUModule[(int)e].NacPrg[(int)l].CommonLinePrg.Type;
							_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
						}
					}
				}
			}//inst_end_for
			
            //a tipo 27
			//INSERISCE USCITA ATTIVA DIRITTA
			
            for (e = 0; e <= 23; e++)
			{
				// Each enrolled extinguish board adds exactly one tipo 27 entry, index 0, with no
				// group-field test.
				if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.BoardCfg_Flags.Enrolled == 1)
				{
					p = new IngressoUscite();
					p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Extinguish[(int)e].BoardCfg.SLot;
					p.loopModulo = (int)e;
					p.loopOnModulo = 0;
					p.indice = 0;
					p.tipo = 27;

                    s = new T_GroupList_OUT();
					s.A_tipo_OUT = (byte)p.tipo;
					s.indice_OUT = (short)p.indice;
                    s.Modulo_OUT = (byte)p.loopModulo;
                    s.Loop_OUT = (byte)p.loopOnModulo;
                    s.protocollo_OUT = p.protocollo;
					// tipoDevice and protocollo are left as a new IngressoUscite holds them; the
					// board is identified by Modulo_OUT.
					s.commontype_OUT = p.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
				}
			}//inst_end_for
			
            //a tipo 50
			//Inserisce OV-AV pubblici
			if (_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Lan.BoardCfg.BoardCfg_Flags.Enrolled == 1)
			{
				// One tipo 50 entry is added per remote zone. For example, ZoneNumber 3 gives
				// iterations e = 0, 1, 2 and three entries. Each entry carries its zone number e
				// as index.
				for (e = 0; e <= _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Lan.RemoteEvacPrg.ZoneNumber - 1; e++)
				{
					// With ZoneNumber 0 the upper bound is -1 and the loop adds nothing, but the
					// tipo 51 entry below is still added.
					p = new IngressoUscite();
					p.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Lan.BoardCfg.SLot;
					p.loopModulo = 0;
					p.loopOnModulo = 0;
					p.indice = (int)e;
					p.tipo = 50;
                    
					s = new T_GroupList_OUT();
					s.A_tipo_OUT = (byte)p.tipo;
					// indice_OUT holds the zone number e, cast to short.
					s.indice_OUT = (short)p.indice;
                    s.Modulo_OUT = (byte)p.loopModulo;
                    s.Loop_OUT = (byte)p.loopOnModulo;
                    s.protocollo_OUT = p.protocollo;
					s.commontype_OUT = p.tipoDevice;
					_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(s);
				}
				
				//Inserisce OV-AV NACS
				IngressoUscite otp = new IngressoUscite();
				// One tipo 51 entry, index 0, is added whenever the Lan board is enrolled, after
				// all tipo 50 entries.
				otp.cabinet = _Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].Lan.BoardCfg.SLot;
				otp.loopModulo = 0;
				otp.loopOnModulo = 0;
				otp.indice = 0;
				otp.tipo = 51;

				// A separate variable ss holds this entry, so s keeps the last tipo 50 entry; only
				// ss is added here.
				T_GroupList_OUT ss = new T_GroupList_OUT();
				ss.A_tipo_OUT = (byte)otp.tipo;
				ss.indice_OUT = (short)otp.indice;
                ss.Modulo_OUT = (byte)otp.loopModulo;
                ss.Loop_OUT = (byte)otp.loopOnModulo;
                ss.protocollo_OUT = otp.protocollo;
				ss.commontype_OUT = otp.tipoDevice;
				_Ram_Globale.LanCluster[(int)_A[0]].Nodo[(int)_A[1]].MyGrupList[(int)myGruppo].GroupOUT.Add(ss);
			}
			
		}

	}
}
