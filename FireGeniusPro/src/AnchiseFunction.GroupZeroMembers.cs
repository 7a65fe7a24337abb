/*
 * Keeps the per-group input and output lists of one node, inside the shared global RAM structure,
 * in step with single device descriptors. Each method turns the IngressoUscite descriptor p into a
 * T_GroupList_IN or T_GroupList_OUT key whose panel field holds the node index _A[1]. It then
 * scans LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo] linearly and compares entries with
 * Equals. CaricaIngressiInGruppoZero appends the input key to GroupIN when no equal entry is
 * there, EliminaIngressiInGruppoZero takes the first equal entry back out, and
 * EliminaUsciteInGruppoZero does the same for GroupOUT. An input is removed only when both methods
 * build keys that are equal field for field, and all changes land in place on lists reached
 * through the ref parameter.
 */
using System;
using System.Collections.Generic;

namespace FireGeniusPro
{
    public partial class AnchiseFunction
    {
        //elimina l' ingresso dal gruppo zero di default x fare spegnimento delle uscite associate a spegnimento controllato
        public static void EliminaIngressiInGruppoZero(ref Tag_RAM_Globale _Ram_Globale,int[] _A, int myGruppo, IngressoUscite p)
        {
            // Removes the input described by p from group myGruppo of node _A[1] in LAN cluster
            // _A[0]. _A needs at least two entries, or _A[1] throws IndexOutOfRangeException. The
            // group index is used as given, so this acts on group zero only when the caller passes
            // zero. A p.tipo outside the eleven input types below, or an input not in the list,
            // leaves the group unchanged.
            T_GroupList_IN r;
            // ar holds the list element under test. Both r and ar are declared once and reused by
            // every type block, and each block assigns them before use, so nothing from an earlier
            // block carries into a later one.
            T_GroupList_IN ar;
            // These type checks must cover the same input types as CaricaIngressiInGruppoZero.
            // Otherwise an input that can be added could never be removed.
            if (p.tipo == (int)virtualINusc.Input_Multiplo)
            {
                // The key is filled field for field as in CaricaIngressiInGruppoZero, so Equals
                // can find the entry that method added. For example, _A = {0, 3} and p.indice = 12
                // give a key with A_panel_IN = 3 and indice_IN = 12, looked up in
                // LanCluster[0].Nodo[3].
                r = new T_GroupList_IN();
                // The panel stored in the key is the node index _A[1], not a value taken from p.
                r.A_panel_IN = _A[1];
                // The type goes into the key too. If Equals compares it, an entry added under one
                // tipo is not found once p.tipo has changed, and one indice can sit in the group
                // once per input type.
                r.A_tipo_IN = p.tipo;
                // p.indice is copied as is, with no range check, so any index the caller passes
                // becomes part of the key.
                r.indice_IN = p.indice;
                // loopModulo and loopOnModulo are cast explicitly to int before they are stored.
                // The add method applies the same casts, which keeps the two keys comparable field
                // for field.
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                // protocollo and tipoDevice are copied without conversion, and tipoDevice lands in
                // commontype_IN.
                r.commontype_IN = p.tipoDevice;
               

                // Linear scan of the group's inputs. Whether an entry matches depends entirely on
                // how T_GroupList_IN defines Equals.
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                     // After a break, ar still refers to the entry that matched and was removed.
                     ar = item_loopVariable;
                    // r is a freshly created object. If T_GroupList_IN were a class relying on the
                    // default reference Equals, no list entry would ever match and nothing would
                    // be removed.
                    if (ar.Equals(r))
                    {
                        // Only the first matching entry is removed. CaricaIngressiInGruppoZero
                        // never adds an equal entry twice, so one removal clears an input added
                        // there.
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        // Leave the loop right after Remove, so the enumeration never advances
                        // over the list it has just changed.
                        break;
                    }
                }

            }
            
            
                // Every block below repeats the same key and removal for one more input type. A
                // change to the key must be made in all of them and in the add method.
                if (p.tipo == (int)virtualINusc.Rivelatore_Incendio)
            {
                // This test is a separate if, not an else-if, so the remaining type tests are
                // still evaluated after the Input_Multiplo block has run. With distinct enum
                // values, only one block can act per call.
                r = new T_GroupList_IN();
                // The cluster index _A[0] is not stored in the key and only selects the list.
                // Identical keys can therefore exist in the lists of different clusters without
                // clashing.
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                // An empty GroupIN makes this loop run zero times, and the call returns with the
                // group unchanged. A null GroupIN makes foreach throw NullReferenceException.
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        // If the group held the same key twice, for instance entries added without
                        // the duplicate check, one call here drops only one of them and the input
                        // stays in the group.
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // The key is complete before the group is first indexed. A failure while reaching
                // LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo] therefore leaves the group
                // lists as they were.
                if (p.tipo == (int)virtualINusc.Input_Tecnico)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                     ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // Only the seven fields set here are filled in. Any other members of
                // T_GroupList_IN keep the values new T_GroupList_IN() gives them, so if Equals
                // also compares those, list entries must hold the same values to match.
                if (p.tipo == (int)virtualINusc.Input_Pre_Allarme)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                // The cost of the scan grows linearly with the number of inputs in the group,
                // since nothing is indexed by key.
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // Example trace: p.tipo equal to (int)virtualINusc.IN_Free_Attiva, p.indice 5 and
                // _A = {1, 2} build a key with A_panel_IN 2 and indice_IN 5, which is then looked
                // for in LanCluster[1].Nodo[2].
                if (p.tipo == (int)virtualINusc.IN_Free_Attiva)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // The test compares the raw int p.tipo with the enum cast to int. A p.tipo value
                // that matches no member listed here fails every test.
                if (p.tipo == (int)virtualINusc.Input_Free_Allarme)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // Removing an input that was never added, or removing it a second time, has no
                // effect: the scan finds no equal entry and the group is left unchanged.
                if (p.tipo == (int)virtualINusc.Input_Free_Inibizione)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // myGruppo only picks the list and is not part of the key. The same input can sit
                // in several groups and must be removed from each of them with its own call.
                if (p.tipo == (int)virtualINusc.Input_Free_Fault)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                if (p.tipo == (int)virtualINusc.Input_Free_Sorveglianza)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        // The matched element ar is passed to Remove, not the key r, so the
                        // argument is the object found in GroupIN itself.
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // Input removal never touches GroupOUT. Outputs of the same group are handled only
                // by EliminaUsciteInGruppoZero.
                if (p.tipo == (int)virtualINusc.Input_Technical_Fault)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }
            
            
                // This is the last input type test. The method returns no value, so callers cannot
                // tell from the result whether anything was removed.
                if (p.tipo == (int)virtualINusc.Input_AllLarme)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
               

                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    ar = item_loopVariable;
                    if (ar.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Remove(ar);
                        break;
                    }
                }

            }

        }
        //aggiunge l'ingresso al gruppo zero di default x fare lo spegnimento controllato
        public static void CaricaIngressiInGruppoZero(ref Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo, IngressoUscite p)
        {
            // Adds the input described by p to group myGruppo of node _A[1] in LAN cluster _A[0],
            // unless an equal entry is already there. Repeated calls therefore leave a single
            // entry. _A needs at least two entries, and the group index is used as given. A p.tipo
            // outside the eleven input types below adds nothing.
            T_GroupList_IN r;
            // t becomes true once an equal entry has been seen. If it is still false after the
            // scan, the key is appended.
            bool t;
            // u holds the list element under test, just as ar does in the removal method.
            T_GroupList_IN u;
            // These type checks must cover the same input types as EliminaIngressiInGruppoZero, so
            // that every input added here can also be removed.
            if (p.tipo == (int)virtualINusc.Input_Multiplo)
            {
                // The key must match the one built in EliminaIngressiInGruppoZero field for field,
                // or that method will not find the entry added here.
                r = new T_GroupList_IN();
                // The panel stored in the key is the node index _A[1], not a value taken from p.
                r.A_panel_IN = _A[1];
                // The same type field as in the removal key. If Equals compares it, one indice may
                // appear once per input type in the same group.
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                // The int casts must stay identical to those in EliminaIngressiInGruppoZero, or
                // stored entries and removal keys would stop comparing equal.
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                // t records whether an equal entry was found. It is reset in each block because r,
                // t and u are shared by all blocks.
                t = false;
                // On an empty GroupIN the loop body never runs, t stays false and the key is
                // appended.
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    // Worked case: GroupIN holds one entry for panel 3, indice 12. A second call
                    // with the same p sets t, and the count stays at 1. A call with indice 13
                    // finds no match and grows the list to 2.
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                // The Add comes after the scan has ended, not inside the loop, so the list is
                // never changed while it is enumerated.
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
           
            
            
            
                // Every block below repeats the same key, duplicate check and add for one more
                // input type. A change to the key must be made in all of them and in the removal
                // method.
                if (p.tipo == (int)virtualINusc.Rivelatore_Incendio)
            {
                // The object r itself is put into GroupIN when it is appended. Each block assigns
                // r a fresh instance before filling it, so an entry already in the list is never
                // altered through r later.
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
           
            
            
            
                // Nothing about p is checked beyond its type. A descriptor with any indice, module
                // or loop value is accepted and stored as given.
                if (p.tipo == (int)virtualINusc.Input_Tecnico)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
            
           
            
            
                // The key holds the node index _A[1] as its panel, not the cluster index. A later
                // removal must be called with the same _A and myGruppo to reach and match this
                // entry.
                if (p.tipo == (int)virtualINusc.Input_Pre_Allarme)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
            
            
           
                // No value is returned, so a caller cannot tell whether this call appended an
                // entry or found one already present.
                if (p.tipo == (int)virtualINusc.IN_Free_Attiva)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
            
           
           
                // The duplicate check relies on Equals alone. Two descriptors that differ only in
                // fields of p not copied into the key produce equal keys, and only the first of
                // them is added.
                if (p.tipo == (int)virtualINusc.Input_Free_Allarme)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
            
            
              
                // Adding an input leaves GroupOUT of the group as it is.
                if (p.tipo == (int)virtualINusc.Input_Free_Inibizione)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
           
            
            
                // An add followed by a removal with the same p, _A and myGruppo returns GroupIN to
                // its earlier content. Both build the same seven fields, and the add never stores
                // a second equal entry.
                if (p.tipo == (int)virtualINusc.Input_Free_Fault)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
           
            
            
              
                if (p.tipo == (int)virtualINusc.Input_Free_Sorveglianza)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
            
            
            
                // When t becomes true, the entry found is not updated from p, so it keeps whatever
                // values its members already had.
                if (p.tipo == (int)virtualINusc.Input_Technical_Fault)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }
            
            
            
                // This is the last input type test of the add method. Its eleven types match the
                // removal method's one for one, which keeps every added input removable.
                if (p.tipo == (int)virtualINusc.Input_AllLarme)
            {
                r = new T_GroupList_IN();
                r.A_panel_IN = _A[1];
                r.A_tipo_IN = p.tipo;
                r.indice_IN = p.indice;
                r.Modulo_IN = (int)p.loopModulo;
                r.Loop_IN = (int)p.loopOnModulo;
                r.protocollo_IN = p.protocollo;
                r.commontype_IN = p.tipoDevice;
                

                t = false;
                foreach (T_GroupList_IN item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        t = true;
                        break;
                    }
                }
                if (!t) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupIN.Add(r);

            }

        }
        //elimina l' uscita dal gruppo zero di default x fare spegnimento delle uscite associate a spegnimento controllato
        public static void EliminaUsciteInGruppoZero(ref Tag_RAM_Globale _Ram_Globale,int[] _A, int myGruppo, IngressoUscite p)
        {
            // Removes the output described by p from the GroupOUT list of group myGruppo of node
            // _A[1] in LAN cluster _A[0]. _A needs at least two entries. Only the eight output
            // types below are handled, and any other p.tipo leaves GroupOUT unchanged.
            T_GroupList_OUT r;
            // u holds the output entry under test. Like r, it is reused by every block.
            T_GroupList_OUT u;
            // Only p.tipo decides which block runs. Nothing else checks that p describes an
            // output.
            if (p.tipo == (int)virtualINusc.Output_Multiplo)
            {
                // The key must be filled exactly as the GroupOUT entries were, since Equals on
                // T_GroupList_OUT decides the match. A_panel_OUT again holds the node index _A[1].
                r = new T_GroupList_OUT();
                // As with inputs, the cluster index _A[0] only selects the list and is not stored
                // in the key.
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                // Example: _A = {0, 4} and p.indice = 7 give a key with panel 4 and indice 7,
                // which is looked for in LanCluster[0].Nodo[4].
                r.indice_OUT = p.indice;
                // The explicit int casts of loopModulo and loopOnModulo must match the way
                // GroupOUT entries were filled, or no entry compares equal.
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                // Linear scan of the group's outputs. At most one entry is removed per call.
                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    // r is a new object, so a match needs an Equals that compares field values
                    // rather than references.
                    if (u.Equals(r))
                    {
                        // Only the first matching output is removed. An equal entry present twice
                        // needs a second call.
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        // Leave the loop right after Remove, so the enumeration never advances
                        // over the list it has just changed.
                        break;
                    }
                }

            }
            
            
            
               
                // Every block below repeats the same key and removal for one more output type. A
                // change to the key must be made in all of them.
                if (p.tipo == (int)virtualINusc.Sirena_Elettronica)
            {
                // This is a separate if, as in the input methods, so the later tests still run
                // after a block has removed something.
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
                r.A_panel_OUT = _A[1];
                

                // An empty GroupOUT means the loop never runs and nothing is removed. A null
                // GroupOUT makes foreach throw NullReferenceException.
                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }
           
            
            
           
                // Inputs of the group in GroupIN are not touched by this method.
                if (p.tipo == (int)virtualINusc.Output_AllLarme)
            {
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }
            
            
            
                // Removing an output that is not in GroupOUT, or removing it a second time, finds
                // no equal entry and leaves the list unchanged.
                if (p.tipo == (int)virtualINusc.Output_Fault)
            {
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }
            
            
            
                // myGruppo selects the group and is not part of the key, so an output listed in
                // several groups needs one call per group.
                if (p.tipo == (int)virtualINusc.ST_SIRENA)
            {
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }
            
            
                // Fields of p that are not copied into the key play no part in the match. Two
                // descriptors that differ only there remove the same entry.
                if (p.tipo == (int)virtualINusc.Output_Technical_Fault)
            {
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }
            
            
                // p is only read in all three methods. None of them writes back to the descriptor.
                if (p.tipo == (int)virtualINusc.Remota_Out)
            {
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }
            
            
            
            // This is the last of the eight output tests. The method returns nothing, so whether
            // an entry was removed can only be seen on GroupOUT itself.
            if (p.tipo == (int)virtualINusc.Funzioni_Booleane)
            {
                r = new T_GroupList_OUT();
                r.A_panel_OUT = _A[1];
                r.A_tipo_OUT = p.tipo;
                r.indice_OUT = p.indice;
                r.Modulo_OUT = (int)p.loopModulo;
                r.Loop_OUT = (int)p.loopOnModulo;
                r.protocollo_OUT = p.protocollo;
                r.commontype_OUT = p.tipoDevice;
               

                foreach (T_GroupList_OUT item_loopVariable in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                {
                    u = item_loopVariable;
                    if (u.Equals(r))
                    {
                        // Remove is given u, the element found in the list, so the object passed
                        // in is the stored entry and not the key r.
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Remove(u);
                        break;
                    }
                }

            }

        }
    }
}
