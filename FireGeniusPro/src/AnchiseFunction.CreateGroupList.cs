/*
 * Turns the per-group membership lists of one node, held in MyGrupList, into a linked table of
 * group chains in GrupList, and points each programmed input and output at the chain that lists
 * its groups. The node's data sits in the RAM image passed by reference, so every write lands
 * directly in the caller's copy and nothing is returned. The steps run in a fixed order: scan
 * membership to find distinct combinations, reset slots 1 to 999, build the input chains, then
 * build the output chains. One slot counter is shared by both chain stages. Two done lists, one
 * per stage, stop an item from being linked twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;

using System.Security.Cryptography;


using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;  
 
namespace FireGeniusPro
{
    public partial class AnchiseFunction 
    {

        #region Create Group List
        /// <summary>
        /// Rebuilds the chained group table of one node, LanCluster[_A[0]].Nodo[_A[1]], and stores
        /// on each input and output the chain slot where its groups are listed. It works in two
        /// stages. First it collects every distinct combination of group numbers that some input or
        /// output belongs to. Then it writes one chain per combination into GrupList and gives each
        /// item the slot that starts its chain. Inputs and outputs are collected and chained
        /// separately, so a combination used by both an input and an output gets two chains.
        /// MyGrupList is read at indexes 0 to 999, so it must hold at least 1000 entries. An
        /// exception outside the inner try is passed on to the caller, and the writes made up to
        /// that point stay in place.
        /// </summary>
        public static void CreaGrupList(ref AnchiseGeneral.Tag_RAM_Globale _Ram_Globale, int[] _A)
        {
            // Distinct input combinations, each a list of group numbers. They are stored in order
            // of first appearance while groups 0 to 999 are scanned, and that order decides which
            // chains get the lower slots later.
            List<List<int>> TempCreaGrupList_InA = new List<List<int>>();
            // Distinct output combinations, despite the name; it is filled from GroupOUT.
            List<List<int>> TempCreaGrupList_InB = new List<List<int>>();
            // Scratch list for the group numbers of one input. The instance made here is never
            // filled: the scan assigns a new list before each input, and each filled list then
            // lives on inside TempCreaGrupList_InA, so reusing one instance would change
            // combinations already stored.
            List<int> GrupIn = new List<int>();
            // Output counterpart of GrupIn. The scan likewise gives it a new instance for every
            // output item before filling it from GroupOUT, and each filled instance is kept inside
            // TempCreaGrupList_InB.
            List<int> GrupOut = new List<int>();

            // One counter serves four loops in turn: the membership scan, the slot reset, the
            // input chain loop and the output chain loop. Each loop sets it to its own start
            // value, so none depends on where the previous loop left it.
            int i = 0;
            // The whole rebuild sits inside this try. Its catch only rethrows, so a failing index,
            // cast or conversion anywhere below reaches the caller as the original exception with
            // its original stack trace.
            try
            {
                // For every input met in any group, find the full set of groups that input belongs
                // to. An input listed in groups 3, 7 and 12 is met three times here and yields [3,
                // 7, 12] each time. The duplicate check below keeps that list once.
                for (i = 0; i < 1000; i++)
                {
                    // Count is read on each of the 1000 entries, so every entry must hold a
                    // non-null GroupIN list; a null one throws NullReferenceException. Because the
                    // slot reset comes after this scan, a failure here leaves GrupList exactly as
                    // it was before the call.
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[i].GroupIN.Count > 0)
                    {
                        // T_GroupList_IN_ItemA is the input being classified. Its membership is
                        // rebuilt from all groups, not from group i alone, so the resulting list
                        // is the same whichever of its groups the input was reached from.
                        foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemA in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[i].GroupIN)
                        {
                            // A fresh list for every item; it must not be shared, because it is
                            // stored in TempCreaGrupList_InA as it stands.
                            GrupIn = new List<int>();
                            // Declared inside the item loop, so every input gets its own rescan
                            // starting at group 0, and the outer index i is never touched by it.
                            int j = 0;
                            // This is a full rescan of all 1000 groups for every item, so the cost
                            // grows with items times groups times items per group.
                            for (j = 0; j < 1000; j++)
                            {
                                // A group with no inputs cannot contain T_GroupList_IN_ItemA, so
                                // it is skipped before its list is enumerated.
                                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                {
                                    // Every entry of group j is tested. If the same input were
                                    // listed twice in one group, j would be recorded twice in
                                    // GrupIn, and the list would then be one longer than the
                                    // number of distinct groups.
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemB in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                    {
                                        // Membership is decided by Equals on the entries, so the
                                        // same input listed in two groups must compare equal to be
                                        // seen as one item.
                                        if (T_GroupList_IN_ItemA.Equals(T_GroupList_IN_ItemB))
                                            GrupIn.Add(j);
                                    }
                                }
                            }
                            // Group numbers are kept ascending, so the chain built from this list
                            // starts at the lowest group number.
                            GrupIn.Sort();
                            //Controllo se la lista è già presente
                            bool trovato = false;
                            // Two lists count as the same combination when they have equal length
                            // and every number of the stored list is in the new one.
                            foreach (object sub_ob in TempCreaGrupList_InA)
                            {
                                // The loop variable is typed object, so each stored entry is cast
                                // back. The list only ever receives List<int> values, so the cast
                                // always succeeds.
                                List<int> sub = (List<int>)sub_ob;
                                // Example: stored [3, 7] against new [3, 7] gives All true and 2
                                // == 2, so it is a match. Against new [3, 7, 12], All is true but
                                // 2 != 3, so [3, 7, 12] is kept as its own combination. Against
                                // new [7], the 3 is missing and All is false.
                                bool _Trovato = sub.All(GrupIn.Contains) && sub.Count == GrupIn.Count;
                                // The first match ends the search, because one equal stored entry
                                // is enough to drop the new list.
                                if (_Trovato)
                                {
                                    trovato = true;
                                    break;
                                }
                            }
                            // Only a combination not seen before is added. Ten inputs that all sit
                            // in groups [3, 7] produce a single entry.
                            if (trovato == false)
                                TempCreaGrupList_InA.Add(GrupIn);
                        }
                    }
                    // The output stage mirrors the input stage. It reads GroupOUT and fills
                    // TempCreaGrupList_InB, with equality decided in the same way.
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[i].GroupOUT.Count > 0)
                    {
                        // Outputs are classified only by their GroupOUT membership. The GroupIN
                        // lists play no part in this branch, so the input and output groupings of
                        // the node are worked out independently of each other.
                        foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemA in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[i].GroupOUT) 
                        {
                            // A fresh list for every item, for the same reason as GrupIn.
                            GrupOut = new List<int>();
                            // Declared per output item. The rescan below starts again at group 0
                            // for each one and leaves i unchanged.
                            int j = 0;
                            for (j = 0; j < 1000; j++)
                            {
                                // Groups without outputs are skipped, as in the input scan.
                                // GroupOUT is read on every entry, so it too must be non-null on
                                // all 1000 of them.
                                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                {
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemB in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                    {
                                        // Group j is recorded once for every entry that compares
                                        // equal to the output being classified. Groups are visited
                                        // in ascending order, so GrupOut is already ascending
                                        // before the Sort call.
                                        if (T_GroupList_OUT_ItemA.Equals(T_GroupList_OUT_ItemB))
                                            GrupOut.Add(j);
                                    }
                                }
                            }
                            // Ascending order, so output chains also start at their lowest group
                            // number.
                            GrupOut.Sort();
                            //Controllo se la lista è già presente
                            bool trovato = false;
                            // Only earlier output combinations are compared here.
                            // TempCreaGrupList_InA is never consulted in this check.
                            foreach (object sub_ob in TempCreaGrupList_InB)
                            {
                                List<int> sub = (List<int>)sub_ob;
                                // Example: stored [5] against new [5, 9] gives All true but 1 !=
                                // 2, so both combinations are kept and each later gets its own
                                // output chain.
                                bool _Trovato = sub.All(GrupOut.Contains) && sub.Count == GrupOut.Count;
                                if (_Trovato)
                                {
                                    trovato = true;
                                    break;
                                }
                            }
                            // Output combinations are deduplicated only among outputs. An input
                            // list that is identical does not stop an output chain from being
                            // built.
                            if (trovato == false)
                                TempCreaGrupList_InB.Add(GrupOut);
                        }
                    }
                }

                #region Reset GruppiUscita
                // Clears chain slots 1 to 999 before they are allocated again. Slot 0 is neither
                // cleared nor allocated. Because allocation starts at 1, an item link of 0 never
                // points at a chain and is used to mean "no group".
                i = 1;
                // Only slots 1 to 999 are reset, so GrupList must hold at least 1000 entries. The
                // reset runs after the membership scan, so an exception thrown during the scan
                // leaves every slot untouched.
                for (i = 1; i < 1000; i++)
                {
                    // GroupId 0 together with NextGroup 0xFFFF is the reset state. Allocation then
                    // overwrites only the slots it needs, so every slot past the last one used
                    // keeps this state after the call.
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[i].GroupId = 0;
                    // 0xFFFF marks the end of a chain; a cleared slot is a chain of length zero.
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[i].NextGroup = Convert.ToUInt16(0xFFFF);
                }
                #endregion

                // Holds the slot written most recently. Items of the current combination get this
                // value as their link.
                ushort _NextGroup = 0xFFFF;
                // Next free chain slot. It starts at 1 and keeps counting through all input chains
                // and then all output chains, so output slots follow the input slots. Each group
                // number of each combination uses one slot. There is no range check here: running
                // past the end of GrupList throws, the outer catch passes it on to the caller, and
                // the remaining chains and links are left unwritten.
                ushort _GroupGeneralProg = 1;
                // Inputs that have already received a link. An item belongs to every group of its
                // combination and is therefore met again under each later group of the chain. This
                // list stops those later encounters from writing a mid-chain slot over the head
                // slot.
                List<AnchiseGeneral.T_GroupList_IN> TempLista_AssociazioniIn = new List<AnchiseGeneral.T_GroupList_IN>();
                // Combinations are laid out in the order the scan stored them, not by group
                // number. Example: input A in [3, 7], listed before input B in [3] inside group 3,
                // gives [[3, 7], [3]]. [3, 7] then takes slots 1 and 2, and [3] takes slot 3. An
                // input listed in no group at all is never reached by these loops, so its
                // InputGroups keeps the value it had before the call.
                for (i = 0; i < TempCreaGrupList_InA.Count; i++) //Tutti i gruppi
                {
                    // A combination that is exactly [0] means "in no group". No slot is used, and
                    // matching inputs get link 0. A combination that holds 0 together with other
                    // groups does not take this branch; it gets a normal chain that has a slot
                    // with GroupId 0.
                    if (TempCreaGrupList_InA[i].Count == 1 && TempCreaGrupList_InA[i][0] == 0) //Gruppo vuoto da programmare non in gruppo 
                    {
                        // Always 0 in this branch, because of the test above.
                        ushort _IndGroup = Convert.ToUInt16(TempCreaGrupList_InA[i][0]);
                        // An exception here is passed on to the caller, like the outer one.
                        try
                        {
                            // Input types 1 to 5, 7, 20 to 27 and 100 are written. Items of any
                            // other type receive no link and never enter the done list.
                            foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_Item in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[_IndGroup].GroupIN)
                            {
                                // Type 1 is a loop device, addressed by module, loop and index.
                                if (T_GroupList_IN_Item.A_tipo_IN == 1) //Device local
                                {
                                    // An input already handled under an earlier combination must
                                    // keep its value.
                                    bool _trovato_T_GroupList_IN = false;
                                    // Linear search through every input already linked in this
                                    // stage, of any type and any combination. Its cost grows with
                                    // the number of inputs handled so far.
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        // This is the same Equals the membership scans use. An
                                        // input therefore counts as done exactly when it equals
                                        // one already recorded.
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an input that is not yet recorded pays for the
                                    // 1000-group rescan below. A recorded one is passed over at
                                    // once.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        // Rebuilds this input's full group membership, so it is
                                        // cleared only when that membership is exactly [0].
                                        List<int> TempLista = new List<int>();
                                        // Index of the rescan. This branch has no other j in
                                        // scope, so the name is free here.
                                        int j = 0;
                                        // Group 0 is part of the rescan. An input that is also
                                        // listed in any other group therefore gets two or more
                                        // numbers and cannot equal [0].
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                // Groups are visited in ascending order, so
                                                // TempLista comes out ascending without a Sort. The
                                                // order would not matter anyway, because the
                                                // comparison below tests only containment and
                                                // length.
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // Same equality rule as the duplicate check. An input that
                                        // is in group 0 and also in other groups fails here; it is
                                        // linked later, under its own combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        // Example: a loop device listed only in group 0 gives [0]
                                        // and is cleared here. One listed in groups 0 and 4 gives
                                        // [0, 4], fails this test, and is linked later to the head
                                        // slot of the [0, 4] chain.
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // 0 is the "no group" value, since slot 0 is never
                                            // allocated.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[T_GroupList_IN_Item.Modulo_IN].LoopPrg[T_GroupList_IN_Item.Loop_IN].Device[T_GroupList_IN_Item.indice_IN].CommonLinePrg.InputGroups = 0;
                                            // The device is recorded right after the write, so no
                                            // later combination in this stage can write it again.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                                // Type 2 is a sounder circuit in NacsModule, addressed by module
                                // and index; Loop_IN is not used.
                                if (T_GroupList_IN_Item.A_tipo_IN == 2) //NAC local
                                {
                                    // Sounder circuits are checked against the same shared done
                                    // list as loop devices, so each circuit is handled at most
                                    // once in the input stage.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded circuit is rescanned and compared. A
                                    // circuit written under an earlier combination keeps that
                                    // value.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        // Full membership of this circuit, compared with [0]
                                        // below.
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        // Full rescan of groups 0 to 999 for this one circuit. It
                                        // visits every group even after a hit, so it always costs
                                        // the same whatever the circuit's groups are.
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    // Each entry equal to the circuit adds its group
                                                    // number once, in ascending order.
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // Example: a circuit in group 0 alone gives [0] and
                                        // matches. One in groups 0 and 2 gives [0, 2] and is left
                                        // for the chain of that combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // The link lives in the circuit's CommonLinePrg, the
                                            // same place as for loop devices.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[T_GroupList_IN_Item.Modulo_IN].NacPrg[T_GroupList_IN_Item.indice_IN].CommonLinePrg.InputGroups = 0;
                                            // Recording the circuit stops later combinations in
                                            // this stage from writing it again.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                                // Type 3 is a relay addressed by module and index. Its InputGroups
                                // sits directly on RelePrg, not in a CommonLinePrg.
                                if (T_GroupList_IN_Item.A_tipo_IN == 3) //Relè local
                                {
                                    // Relays use the same done list as every other input type. A
                                    // relay already written under an earlier combination is
                                    // therefore left alone.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded relay has its full input membership rebuilt
                                    // before it is compared with [0].
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        // All 1000 groups are rescanned, group 0 included, so any
                                        // further group the relay sits in shows up in the list.
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // Matches only a relay that sits in group 0 and nowhere
                                        // else. Example: relay membership [0] matches, while [0,
                                        // 5] does not.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0, which means the relay takes part in no
                                            // group.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[T_GroupList_IN_Item.Modulo_IN].RelePrg[T_GroupList_IN_Item.indice_IN].InputGroups = 0;
                                            // Recorded so that the cleared value is not
                                            // overwritten later in the input stage.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                                // Type 4 is a conditional line on IOModule16, addressed by module
                                // and line index.
                                if (T_GroupList_IN_Item.A_tipo_IN == 4) //Linea Condizionale local
                                {
                                    // Conditional lines share the done list with every other input
                                    // type, so each one is written at most once in this stage.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded line is rescanned; a recorded one is
                                    // skipped without touching MyGrupList again.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        // Each rescan visits every group even after the line has
                                        // been found, so its cost does not depend on where the
                                        // line is listed.
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only for a line whose whole input membership is
                                        // [0]. A line also found in group 9 gives [0, 9] and waits
                                        // for that chain.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // The field sits directly on LinePrg.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[T_GroupList_IN_Item.Modulo_IN].LinePrg[T_GroupList_IN_Item.indice_IN].InputGroups = 0;
                                            // Recorded once cleared, so no later combination
                                            // rewrites it in this stage.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                                // Type 5 is a power supply output, held in the NacPrg entries of
                                // PSUModule.
                                if (T_GroupList_IN_Item.A_tipo_IN == 5) //Psu local
                                {
                                    // Power supply outputs share the input-stage done list with
                                    // all other types.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded power supply output is rescanned over all
                                    // groups.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True when its membership is exactly [0]. One listed in
                                        // further groups is linked to the head slot of that
                                        // combination's chain instead.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Written into CommonLinePrg, like the sounder
                                            // circuits.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[T_GroupList_IN_Item.Modulo_IN].NacPrg[T_GroupList_IN_Item.indice_IN].CommonLinePrg.InputGroups = 0;
                                            // Recorded after the write, so later combinations skip
                                            // this entry.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }

                                // Types 20 to 27 all address Extinguish[Modulo_IN], and the switch
                                // below picks which PanelOnly field holds the link. The output
                                // stage writes the same fields for the same type numbers and runs
                                // later. Where one extinguishing entry is present in both stages
                                // with the same type, the output value is the one that remains.
                                if (T_GroupList_IN_Item.A_tipo_IN == 20 || T_GroupList_IN_Item.A_tipo_IN == 21 || T_GroupList_IN_Item.A_tipo_IN == 22
                                    || T_GroupList_IN_Item.A_tipo_IN == 23 || T_GroupList_IN_Item.A_tipo_IN == 24 || T_GroupList_IN_Item.A_tipo_IN == 25
                                    || T_GroupList_IN_Item.A_tipo_IN == 26 || T_GroupList_IN_Item.A_tipo_IN == 27)//Modulo stato evac. /Preevac. /AUTO MODE
                                {
                                    // The done list is shared by all input types, so one
                                    // extinguishing item is written at most once in this stage.
                                    bool _trovato_T_GroupList_IN = false;
                                    // The item is checked against every input already linked in
                                    // this stage, including items of other types.
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded extinguishing item is rescanned and
                                    // compared.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // Requires group 0 and nothing else in the item's whole
                                        // input membership.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Each type number maps to exactly one field. A type
                                            // outside 20 to 27 cannot reach this switch, because
                                            // of the test above.
                                            switch (T_GroupList_IN_Item.A_tipo_IN)
                                            {
                                                // Each type number touches one PanelOnly field of
                                                // Extinguish[Modulo_IN] and leaves the other seven
                                                // as they are. Example: type 22 on module 1 clears
                                                // GroupByAutoExt of module 1 only, while its
                                                // GroupByExt keeps any link set for a type-20 item.
                                                case 20:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByExt = 0;
                                                break;
                                                case 21:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByPreExt = 0;
                                                break;
                                                case 22:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByAutoExt = 0;
                                                break;
                                                case 23:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByManualExt = 0;
                                                break;
                                                case 24:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByManualStop = 0;
                                                break;
                                                case 25:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByExternalStop = 0;
                                                break;
                                                case 26:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByFault = 0;
                                                break;
                                                case 27:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupToExt = 0;
                                                break;
                                            }
                                            // Recorded after the write, so later groups of the
                                            // same chain skip this item.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                               // Type 7 is an equation addressed by indice_IN alone; Modulo_IN and
                               // Loop_IN are not used.
                               if (T_GroupList_IN_Item.A_tipo_IN == 7) //Equazioni
                                {
                                    // Equations share the same done list as hardware inputs, so an
                                    // equation is written at most once in this stage.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded equation is rescanned over all groups.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only for an equation whose whole membership is [0].
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // 0 means the equation is fed by no group.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[T_GroupList_IN_Item.indice_IN].InputGroups = 0;
                                            // Recorded after the write, so no later combination
                                            // changes this equation's link.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }

                                // Type 100 has one target per node. If several different type-100
                                // items reach this point, the one processed last sets the value.
                                if (T_GroupList_IN_Item.A_tipo_IN == 100) //Evacuate mode
                                {
                                    // Type-100 items are checked against the shared done list like
                                    // all the others.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded type-100 item is rescanned.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True when the item is in group 0 alone.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0: evacuate mode is tied to no group.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Panel.EvacuateMode.InputGroups = 0;
                                            // Recorded after the write. Another type-100 item that
                                            // compares unequal still gets its own pass and writes
                                            // the same single field.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception) //Evito errori di conversione dati
                        {
                            // A bare throw keeps the original exception and its stack trace. The
                            // outer catch then rethrows it again to the caller in the same way.
                            throw;
                        }
                    }
                    else
                    {
                        // One slot is allocated for each group number of the combination, and the
                        // slots are linked in order. For example, combination [3, 7, 12] with next
                        // free slot 5 gives slot 5 = GroupId 3, NextGroup 6; slot 6 = GroupId 7,
                        // NextGroup 7; slot 7 = GroupId 12, NextGroup 0xFFFF. The next free slot
                        // then becomes 8.
                        int j = 0;
                        // A combination of n group numbers uses n consecutive slots. Example: with
                        // slots 1 to 4 already used, [2, 9] fills slots 5 and 6, and slot 7
                        // becomes the next free one.
                        for (j = 0; j < TempCreaGrupList_InA[i].Count; j++)
                        {
                            // GrupList is indexed by the running slot counter, not by group
                            // number. The group number itself goes into GroupId as an unsigned
                            // 16-bit value, which any group number from 0 to 999 fits.
                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[_GroupGeneralProg].GroupId = Convert.ToUInt16(TempCreaGrupList_InA[i][j]);
                            // The last group of the list closes the chain; every other slot points
                            // to the slot written right after it.
                            if (j == (TempCreaGrupList_InA[i].Count-1))
                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[_GroupGeneralProg].NextGroup = Convert.ToUInt16(0xFFFF);
                            else
                            {
                                // _GroupGeneralProg + 1 is int arithmetic; Convert.ToUInt16 throws
                                // OverflowException only if the sum passes 65535. The slot it
                                // names is filled on the next pass of this loop, so a finished
                                // chain never points at an unwritten slot.
                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[_GroupGeneralProg].NextGroup = Convert.ToUInt16(_GroupGeneralProg + 1);
                            }
                            // This is updated for every group of the chain. An input of this
                            // combination is still always linked at j = 0: it belongs to every
                            // group of the list, so it is first met under the lowest one, and the
                            // done list skips it under the later groups. Items therefore always
                            // get the head slot, 5 in the example above.
                            _NextGroup = Convert.ToUInt16(_GroupGeneralProg);
                            // Group whose members are scanned for items of this combination.
                            ushort _IndGroup = Convert.ToUInt16(TempCreaGrupList_InA[i][j]);
                            // Advanced right after the slot is filled, so the next group of this
                            // chain, or the first group of the next chain, always starts on an
                            // unused slot.
                            _GroupGeneralProg++;

                            // Members of one group can belong to a larger or a smaller
                            // combination. The membership test below leaves those items for their
                            // own combination. For example, while [3] is handled, an input in
                            // groups 3 and 7 is seen but not linked; it is linked when [3, 7] is
                            // handled.
                            foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_Item in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[_IndGroup].GroupIN) 
                            {
                                // Type 1, loop device: module, loop and index, as in the group-0
                                // branch.
                                if (T_GroupList_IN_Item.A_tipo_IN == 1) //Device local
                                {
                                    // Without this check, an input in [3, 7] would be linked again
                                    // while group 7 is scanned, and would end up pointing to slot
                                    // 6, which is in the middle of the chain.
                                    bool _trovato_T_GroupList_IN = false;
                                    // Done-list search across all inputs linked so far in this
                                    // stage, whatever their type.
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        // The done check and the membership rescan use the same
                                        // Equals, so they agree on what counts as one input.
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded input is rescanned. Recorded ones, such
                                    // as members of a chain whose head was already handled, skip
                                    // the 1000-group rescan entirely.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        // Full membership of this input, rebuilt so it can be
                                        // compared with the whole combination and not just the
                                        // current group.
                                        List<int> TempLista = new List<int>();
                                        // The rescan index is k here because j already holds the
                                        // position within the chain.
                                        int k = 0;
                                        // All groups 0 to 999 are rescanned, not only those of the
                                        // current combination, so an input that has one extra
                                        // group outside the combination is caught by the length
                                        // test.
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    // Each equal entry adds its group number k. The list
                                                    // comes out in ascending order.
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Equal length plus containment. An input in [3, 7, 12]
                                        // does not match [3, 7], even though it is a member of
                                        // group 3.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        // Example: inputs A in [3, 7] and B in [3]. While [3, 7]
                                        // is built, group 3 gives A the list [3, 7], a match, and
                                        // gives B the list [3], no match. B is linked only when
                                        // the [3] chain is built.
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // The stored value is a chain slot number, not a group
                                            // number. The chain starting at that slot lists the
                                            // groups.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[T_GroupList_IN_Item.Modulo_IN].LoopPrg[T_GroupList_IN_Item.Loop_IN].Device[T_GroupList_IN_Item.indice_IN].CommonLinePrg.InputGroups = _NextGroup;
                                            // Recorded so that, when group 7 is scanned for the
                                            // same chain, A is skipped and keeps the head slot.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }

                                    }
                                }
                                // Type 2, sounder circuit: NacsModule by module and index.
                                if (T_GroupList_IN_Item.A_tipo_IN == 2) //NAC local
                                {
                                    // Sounder circuits share the input-stage done list with every
                                    // other type.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded circuit is rescanned over all groups before it
                                    // is compared.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        // k runs over groups 0 to 999, group 0 included.
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination, so a
                                        // circuit in [1, 2, 5] is not linked while [1, 2] is
                                        // built, even though groups 1 and 2 both list it.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of this combination's chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[T_GroupList_IN_Item.Modulo_IN].NacPrg[T_GroupList_IN_Item.indice_IN].CommonLinePrg.InputGroups = _NextGroup;
                                            // Recorded after the write, so the scan of the chain's
                                            // later groups passes over this circuit.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }

                                    }
                                }
                                // Type 3, relay: RelayModule by module and index, with the field
                                // on RelePrg itself.
                                if (T_GroupList_IN_Item.A_tipo_IN == 3) //Relè local
                                {
                                    // Relays share the input-stage done list.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded relay is rescanned over all 1000 groups.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Example: a relay in groups 4 and 8 matches [4, 8] when
                                        // group 4 is scanned, and gets that chain's head slot.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of the chain; relays that share exactly
                                            // the same groups share this value.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[T_GroupList_IN_Item.Modulo_IN].RelePrg[T_GroupList_IN_Item.indice_IN].InputGroups = _NextGroup;
                                            // Recorded so the scan of group 8 skips it and the
                                            // head slot stays in place.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }

                                    }
                                }
                                // Type 4, conditional line: IOModule16 by module and line index.
                                if (T_GroupList_IN_Item.A_tipo_IN == 4) //Linea Condizionale local
                                {
                                    // Conditional lines share the input-stage done list.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded line is rescanned over all groups.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination. Example: a
                                        // line in [2, 6] is linked while [2, 6] is built, but not
                                        // while [2] is built.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of the chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[T_GroupList_IN_Item.Modulo_IN].LinePrg[T_GroupList_IN_Item.indice_IN].InputGroups = _NextGroup;
                                            // Recorded after the write, so the line keeps the head
                                            // slot for the rest of the stage.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }

                                    }
                                }
                                // Type 5, power supply output: PSUModule NacPrg by module and
                                // index.
                                if (T_GroupList_IN_Item.A_tipo_IN == 5) //Psu local
                                {
                                    // Power supply outputs share the input-stage done list.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded power supply output is rescanned.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination, as for
                                        // every other type.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of the chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[T_GroupList_IN_Item.Modulo_IN].NacPrg[T_GroupList_IN_Item.indice_IN].CommonLinePrg.InputGroups = _NextGroup;
                                            // Recorded after the write, so later groups of the
                                            // chain skip it.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }

                                    }
                                }

                                // Types 20 to 27 target Extinguish[Modulo_IN]. The output stage
                                // later writes these same fields for the same type numbers and,
                                // where both exist, its value is the one that remains.
                                if (T_GroupList_IN_Item.A_tipo_IN == 20 || T_GroupList_IN_Item.A_tipo_IN == 21 || T_GroupList_IN_Item.A_tipo_IN == 22
                                                                                       || T_GroupList_IN_Item.A_tipo_IN == 23 || T_GroupList_IN_Item.A_tipo_IN == 24 || T_GroupList_IN_Item.A_tipo_IN == 25
                                                                                       || T_GroupList_IN_Item.A_tipo_IN == 26 || T_GroupList_IN_Item.A_tipo_IN == 27) //Modulo stato evac. /Preevac. /AUTO MODE
                                {
                                    // Extinguishing items share the input-stage done list, so each
                                    // is written once in this stage at most.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded item is rescanned over all groups.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination before any
                                        // PanelOnly field is written.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // One PanelOnly field per type number, all set to the
                                            // head slot.
                                            switch (T_GroupList_IN_Item.A_tipo_IN)
                                            {
                                                // Example: a type-20 input on module 3, in
                                                // combination [6] whose slot is 12, sets GroupByExt
                                                // of Extinguish[3] to 12. The other PanelOnly fields
                                                // of module 3 are unchanged.
                                                case 20:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByExt = _NextGroup;
                                                    break;
                                                case 21:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByPreExt = _NextGroup;
                                                    break;
                                                case 22:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByAutoExt = _NextGroup;
                                                    break;
                                                case 23:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByManualExt = _NextGroup;
                                                    break;
                                                case 24:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByManualStop = _NextGroup;
                                                    break;
                                                case 25:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByExternalStop = _NextGroup;
                                                    break;
                                                case 26:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupByFault = _NextGroup;
                                                    break;
                                                case 27:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_IN_Item.Modulo_IN].PanelOnly.GroupToExt = _NextGroup;
                                                    break;
                                            }
                                            // Recorded once, so a later group of this chain cannot
                                            // move the link to a mid-chain slot.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                                // Type 7, equation, addressed by indice_IN only.
                                if (T_GroupList_IN_Item.A_tipo_IN == 7) //Equazioni
                                {
                                    // Equations share the input-stage done list with all hardware
                                    // types.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded equation is rescanned over all groups.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of the chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Equation[T_GroupList_IN_Item.indice_IN].InputGroups = _NextGroup;
                                            // Recorded after the write, so later groups of the
                                            // chain do not move the link.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }

                                // Type 100, evacuate mode: one field per node, set by whichever
                                // type-100 item comes last.
                                if (T_GroupList_IN_Item.A_tipo_IN == 100) //Evacuate mode
                                {
                                    // Type-100 items share the input-stage done list.
                                    bool _trovato_T_GroupList_IN = false;
                                    foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemX in TempLista_AssociazioniIn)
                                    {
                                        if (T_GroupList_IN_Item.Equals(T_GroupList_IN_ItemX))
                                        {
                                            _trovato_T_GroupList_IN = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded type-100 item is rescanned.
                                    if (_trovato_T_GroupList_IN == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_IN T_GroupList_IN_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupIN)
                                                {
                                                    if (T_GroupList_IN_ItemY.Equals(T_GroupList_IN_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InA[i].Contains) && TempLista.Count == TempCreaGrupList_InA[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of the chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Panel.EvacuateMode.InputGroups = _NextGroup;
                                            // Recorded after the write. A later, unequal type-100
                                            // item in another combination would still replace this
                                            // single value with its own head slot.
                                            TempLista_AssociazioniIn.Add(T_GroupList_IN_Item);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }



                //Gruppo in USCITA
                List<AnchiseGeneral.T_GroupList_OUT> TempLista_AssociazioniOut = new List<AnchiseGeneral.T_GroupList_OUT>();
                // Output chains follow the same scheme, and their slots continue from where the
                // input chains stopped. If the input chains used slots 1 to 7, the first output
                // chain starts at slot 8.
                for (i = 0; i < TempCreaGrupList_InB.Count; i++) //Tutti i gruppi
                {
                    // As for inputs, exactly [0] means "in no group": no slot is used and matching
                    // outputs get 0. This branch has no inner try, so an exception here ends the
                    // whole method.
                    if (TempCreaGrupList_InB[i].Count == 1 && TempCreaGrupList_InB[i][0] == 0) //Gruppo vuoto da programmare non in gruppo 
                    {
                        // Always 0 here, so group 0's GroupOUT list is the one scanned. An output
                        // listed in no group at all is never reached by this stage, so its
                        // OutputGroup keeps its previous value.
                        ushort _IndGroup = Convert.ToUInt16(TempCreaGrupList_InB[i][0]);
                        // Output types 1 to 5, 20 to 27, 50 and 51 are written. Any other type
                        // receives no link.
                        foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_Item in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[_IndGroup].GroupOUT)
                        {
                            // Type 1, loop device output: module, loop and index.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 1) //Device Local
                            {
                                // The output-stage done list is separate from the input one, so an
                                // item recorded during the input stage does not count as done
                                // here.
                                bool _trovato_T_GroupList_OUT = false;
                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                {
                                    // Same Equals as the output scans, so done and membership
                                    // agree.
                                    if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                    {
                                        _trovato_T_GroupList_OUT = true;
                                        break;
                                    }
                                }
                                // Only an unrecorded output is rescanned and compared.
                                if (_trovato_T_GroupList_OUT == false)
                                {
                                    // Full output membership of this device, compared with [0].
                                    List<int> TempLista = new List<int>();
                                    // Index of the rescan for this branch.
                                    int j = 0;
                                    // Groups 0 to 999, so any extra output group the device has
                                    // shows up in the list and breaks the [0] match.
                                    for (j = 0; j < 1000; j++)
                                    {
                                        if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                        {
                                            foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                            {
                                                // Each equal entry adds its group number. The list
                                                // comes out ascending.
                                                if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                    TempLista.Add(j);
                                            }
                                        }
                                    }
                                    // Equal length plus containment. A device that is also in
                                    // other output groups is left for its own combination.
                                    bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                    if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                    {
                                        // OutputGroup 0 means the device drives no group.
                                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[T_GroupList_OUT_Item.Modulo_OUT].LoopPrg[T_GroupList_OUT_Item.Loop_OUT].Device[T_GroupList_OUT_Item.indice_OUT].CommonLinePrg.OutputGroup = 0;
                                        // Recorded so that no later output combination writes this
                                        // device again.
                                        TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                    }

                                }
                            }
                            // Type 2, sounder circuit: NacsModule by module and index.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 2) //NAC local
                            {
                                {
                                    // Sounder circuits share the output-stage done list with every
                                    // other output type.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded circuit is rescanned over all groups.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        // The rescan covers groups 0 to 999, group 0 included.
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only for a circuit whose whole output membership is
                                        // [0].
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[T_GroupList_OUT_Item.Modulo_OUT].NacPrg[T_GroupList_OUT_Item.indice_OUT].CommonLinePrg.OutputGroup = 0;
                                            // Recorded after the write, so later output
                                            // combinations leave it alone.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                            }
                            // Type 3, relay: RelayModule by module and index, with OutputGroup on
                            // RelePrg itself.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 3) //Relè local
                            {
                                {
                                    // Relays share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded relay is rescanned for its output membership.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only for a relay that drives group 0 and no other
                                        // group.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[T_GroupList_OUT_Item.Modulo_OUT].RelePrg[T_GroupList_OUT_Item.indice_OUT].OutputGroup = 0;
                                            // Recorded after the write.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                            }
                            // Type 4, conditional line: IOModule16 by module and line index.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 4) //Linea Condizionale
                            {
                                {
                                    // Conditional lines share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded line is rescanned over all groups.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only when the line's whole output membership is
                                        // [0].
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[T_GroupList_OUT_Item.Modulo_OUT].LinePrg[T_GroupList_OUT_Item.indice_OUT].OutputGroup = 0;
                                            // Recorded after the write, so later output
                                            // combinations skip the line.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                            }

                            // Type 5, power supply output: PSUModule NacPrg entries.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 5) //PSU
                            {
                                {
                                    // Power supply outputs share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded item is rescanned.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only for a membership of exactly [0].
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0, written into CommonLinePrg.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[T_GroupList_OUT_Item.Modulo_OUT].NacPrg[T_GroupList_OUT_Item.indice_OUT].CommonLinePrg.OutputGroup = 0;
                                            // Recorded after the write.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                            }

                            // These are the same Extinguish fields the input stage uses for types
                            // 20 to 27. Clearing one here also replaces any input link written
                            // earlier for that type number.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 20 || T_GroupList_OUT_Item.A_tipo_OUT == 21 || T_GroupList_OUT_Item.A_tipo_OUT == 22
                                || T_GroupList_OUT_Item.A_tipo_OUT == 23 || T_GroupList_OUT_Item.A_tipo_OUT == 24 || T_GroupList_OUT_Item.A_tipo_OUT == 25
                                 || T_GroupList_OUT_Item.A_tipo_OUT == 26 || T_GroupList_OUT_Item.A_tipo_OUT == 27) //Modulo stato evac. /Preevac. /AUTO MODE
                            {
                                // Extinguishing items share the output-stage done list. Whatever
                                // the input stage recorded plays no part here.
                                bool _trovato_T_GroupList_OUT = false;
                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                {
                                    if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                    {
                                        _trovato_T_GroupList_OUT = true;
                                        break;
                                    }
                                }
                                // An unrecorded extinguishing item is rescanned over all groups.
                                if (_trovato_T_GroupList_OUT == false)
                                {
                                    List<int> TempLista = new List<int>();
                                    int j = 0;
                                    for (j = 0; j < 1000; j++)
                                    {
                                        if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                        {
                                            foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                            {
                                                if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                    TempLista.Add(j);
                                            }
                                        }
                                    }
                                    // True only when the item's whole output membership is [0].
                                    bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                    if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                    {
                                        // One PanelOnly field per type number.
                                        switch (T_GroupList_OUT_Item.A_tipo_OUT)
                                        {
                                            // Example: a type-25 output on module 0 that is only
                                            // in group 0 clears GroupByExternalStop of
                                            // Extinguish[0], even if the input stage had set that
                                            // field to a chain slot earlier in the call.
                                            case 20:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByExt = 0;
                                                break;
                                            case 21:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByPreExt = 0;
                                                break;
                                            case 22:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByAutoExt = 0;
                                                break;
                                            case 23:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByManualExt = 0;
                                                break;
                                            case 24:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByManualStop = 0;
                                                break;
                                            case 25:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByExternalStop = 0;
                                                break;
                                            case 26:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByFault = 0;
                                                break;
                                            case 27:
                                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupToExt = 0;
                                                break;
                                        }
                                        // Recorded after the write, so no later output combination
                                        // changes this field for this item.
                                        TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                    }
                                }
                            }
                            // Type 50, evacuation zone, addressed by indice_OUT only in the node's
                            // Lan.EvacPrg.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 50) //Zone evac
                            {
                                {
                                    // Evacuation zones share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded zone is rescanned for its output membership.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True when the zone's whole output membership is [0].
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // 0 means the zone is tied to no group.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EvacZonePrg[T_GroupList_OUT_Item.indice_OUT].EvacGroups = 0;
                                            // Recorded after the write.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                            }
                            // Type 51 has one target per node. If several different type-51 items
                            // reach this point, the last one sets the value.
                            if (T_GroupList_OUT_Item.A_tipo_OUT == 51) //Start end evac
                            {
                                {
                                    // Type-51 items share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded type-51 item is rescanned.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int j = 0;
                                        for (j = 0; j < 1000; j++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[j].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(j);
                                                }
                                            }
                                        }
                                        // True only when the item is in output group 0 alone.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Cleared to 0.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EndMsgGroups = 0;
                                            // Recorded after the write. An unequal type-51 item
                                            // processed later can still overwrite the same single
                                            // field.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same allocation as for input chains. Each group number of the output
                        // combination uses the next free slot, and the last slot ends with 0xFFFF.
                        int j = 0;
                        // One slot per group number, continuing from the last slot the input
                        // chains used. Example: with input chains in slots 1 to 7, output
                        // combination [4, 5] fills slots 8 and 9.
                        for (j = 0; j < TempCreaGrupList_InB[i].Count; j++)
                        {
                            // The slot is indexed by the shared counter, and the group number goes
                            // into GroupId.
                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[_GroupGeneralProg].GroupId = Convert.ToUInt16(TempCreaGrupList_InB[i][j]);
                            // The last group closes the chain; every other slot points to the slot
                            // written right after it.
                            if (j == (TempCreaGrupList_InB[i].Count-1))
                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[_GroupGeneralProg].NextGroup = Convert.ToUInt16(0xFFFF);
                            else
                            {
                                // The int sum is converted back to ushort; Convert.ToUInt16 throws
                                // OverflowException only past 65535. The named slot is written on
                                // the next pass.
                                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[_GroupGeneralProg].NextGroup = Convert.ToUInt16(_GroupGeneralProg + 1);
                            }
                            // As for inputs, an output of this combination is first met under the
                            // lowest group (j = 0). The done list then skips it, so it always
                            // receives the head slot.
                            _NextGroup = Convert.ToUInt16(_GroupGeneralProg);
                            // The group whose outputs are scanned on this pass for members of the
                            // current combination.
                            ushort _IndGroup = Convert.ToUInt16(TempCreaGrupList_InB[i][j]);
                            // Advanced before the scan below, so the next pass or the next chain
                            // gets a fresh slot while _NextGroup still holds this one.
                            _GroupGeneralProg++;
                            // Members of this group can belong to other output combinations; the
                            // membership test below leaves those items for their own chain.
                            foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_Item in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[_IndGroup].GroupOUT)
                            {
                                // Type 1, loop device: module, loop and index.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 1) //Device Local
                                {
                                    // This stops the output from being linked again to a mid-chain
                                    // slot while later groups of the same chain are scanned.
                                    bool _trovato_T_GroupList_OUT = false;
                                    // Done-list search over every output linked so far in this
                                    // stage.
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // Only an unrecorded output is rescanned; recorded ones skip
                                    // the 1000-group scan.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        // Full output membership, compared with the whole
                                        // combination.
                                        List<int> TempLista = new List<int>();
                                        // The rescan index is k because j holds the position
                                        // within the chain.
                                        int k = 0;
                                        // All groups 0 to 999, so an output that has an extra
                                        // group outside the combination is caught by the length
                                        // test.
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    // Each equal entry adds its group number k in
                                                    // ascending order.
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Equal length plus containment, so a member of a larger
                                        // combination is not linked here.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        // Example: an output in groups 10 and 11 matches [10, 11]
                                        // while group 10 is scanned, and receives that chain's
                                        // head slot.
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Chain slot number, not a group number.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[T_GroupList_OUT_Item.Modulo_OUT].LoopPrg[T_GroupList_OUT_Item.Loop_OUT].Device[T_GroupList_OUT_Item.indice_OUT].CommonLinePrg.OutputGroup = _NextGroup;
                                            // Recorded so that the scan of group 11 skips it and
                                            // it keeps the head slot.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                                // Type 2, sounder circuit: NacsModule by module and index.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 2) //NAC local
                                {
                                    // Sounder circuits share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded circuit is rescanned over all groups.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination. A circuit
                                        // in [1, 3] is not linked while [1] is built.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of this output chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].NacsModule[T_GroupList_OUT_Item.Modulo_OUT].NacPrg[T_GroupList_OUT_Item.indice_OUT].CommonLinePrg.OutputGroup = _NextGroup;
                                            // Recorded after the write, so later groups of this
                                            // chain skip it.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }

                                    }
                                }
                                // Type 3, relay: RelayModule by module and index.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 3) //Relè local
                                {
                                    // Relays share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded relay is rescanned.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot; the field sits on RelePrg itself.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].RelayModule[T_GroupList_OUT_Item.Modulo_OUT].RelePrg[T_GroupList_OUT_Item.indice_OUT].OutputGroup = _NextGroup;
                                            // Recorded after the write.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }
                                    }
                                }
                                // Type 4, conditional line: IOModule16 by module and line index.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 4) //Linea condizionale
                                {
                                    // Conditional lines share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded line is rescanned over all groups.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of this output chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].IOModule16[T_GroupList_OUT_Item.Modulo_OUT].LinePrg[T_GroupList_OUT_Item.indice_OUT].OutputGroup = _NextGroup;
                                            // Recorded after the write, so the line keeps the head
                                            // slot.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }
                                    }
                                }
                                // Type 5, power supply output: PSUModule NacPrg entries.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 5) //PSU
                                {
                                    // Power supply outputs share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded item is rescanned.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot, written into CommonLinePrg.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].PSUModule[T_GroupList_OUT_Item.Modulo_OUT].NacPrg[T_GroupList_OUT_Item.indice_OUT].CommonLinePrg.OutputGroup = _NextGroup;
                                            // Recorded after the write.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }
                                    }
                                }

                                // Types 20 to 27 write the same Extinguish fields as the input
                                // stage. Since this stage runs last, its value is the one that
                                // remains for those type numbers.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 20 || T_GroupList_OUT_Item.A_tipo_OUT == 21 || T_GroupList_OUT_Item.A_tipo_OUT == 22
                                    || T_GroupList_OUT_Item.A_tipo_OUT == 23 || T_GroupList_OUT_Item.A_tipo_OUT == 24 || T_GroupList_OUT_Item.A_tipo_OUT == 25
                                    || T_GroupList_OUT_Item.A_tipo_OUT == 26 || T_GroupList_OUT_Item.A_tipo_OUT == 27) //Modulo stato evac. /Preevac. /AUTO MODE
                                {
                                    // Extinguishing items share the output-stage done list.
                                    // Input-stage records do not stop them here.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded item is rescanned over all groups.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // One PanelOnly field per type number, all set to the
                                            // head slot.
                                            switch (T_GroupList_OUT_Item.A_tipo_OUT)
                                            {
                                                // Example: a type-21 input on module 2 linked to
                                                // slot 4 in the input stage, and a type-21 output on
                                                // module 2 linked to slot 9 here, leave
                                                // GroupByPreExt of Extinguish[2] at 9.
                                                case 20:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByExt = _NextGroup;
                                                    break;
                                                case 21:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByPreExt = _NextGroup;
                                                    break;
                                                case 22:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByAutoExt = _NextGroup;
                                                    break;
                                                case 23:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByManualExt = _NextGroup;
                                                    break;
                                                case 24:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByManualStop = _NextGroup;
                                                    break;
                                                case 25:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByExternalStop = _NextGroup;
                                                    break;
                                                case 26:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupByFault = _NextGroup;
                                                    break;
                                                case 27:
                                                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Extinguish[T_GroupList_OUT_Item.Modulo_OUT].PanelOnly.GroupToExt = _NextGroup;
                                                    break;
                                            }
                                            // Recorded after the switch, so a later group of the
                                            // same chain cannot move the field to a mid-chain
                                            // slot.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }
                                    }
                                }
                                // Type 50, evacuation zone: EvacZonePrg by indice_OUT; Modulo_OUT
                                // is not used.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 50) //Zone evac
                                {
                                    // Evacuation zones share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded zone is rescanned over all groups.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination. A zone in
                                        // [7, 8] is linked only while [7, 8] is built.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of this output chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EvacZonePrg[T_GroupList_OUT_Item.indice_OUT].EvacGroups = _NextGroup;
                                            // Recorded after the write, so the zone keeps the head
                                            // slot.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }
                                    }
                                }
                                // Type 51, end message: one field per node, so the last type-51
                                // item processed decides the value.
                                if (T_GroupList_OUT_Item.A_tipo_OUT == 51) //Start end
                                {
                                    // Type-51 items share the output-stage done list.
                                    bool _trovato_T_GroupList_OUT = false;
                                    foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemX in TempLista_AssociazioniOut)
                                    {
                                        if (T_GroupList_OUT_Item.Equals(T_GroupList_OUT_ItemX))
                                        {
                                            _trovato_T_GroupList_OUT = true;
                                            break;
                                        }
                                    }
                                    // An unrecorded type-51 item is rescanned.
                                    if (_trovato_T_GroupList_OUT == false)
                                    {
                                        List<int> TempLista = new List<int>();
                                        int k = 0;
                                        for (k = 0; k < 1000; k++)
                                        {
                                            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT.Count > 0)
                                            {
                                                foreach (AnchiseGeneral.T_GroupList_OUT T_GroupList_OUT_ItemY in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[k].GroupOUT)
                                                {
                                                    if (T_GroupList_OUT_ItemY.Equals(T_GroupList_OUT_Item))
                                                        TempLista.Add(k);
                                                }
                                            }
                                        }
                                        // Membership must equal the whole combination.
                                        bool _Trovato = TempLista.All(TempCreaGrupList_InB[i].Contains) && TempLista.Count == TempCreaGrupList_InB[i].Count;
                                        if (_Trovato) //L'elemento è nel gruppo corrente. lo aggiungo solo
                                        {
                                            // Head slot of this output chain.
                                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].Lan.EvacPrg.EndMsgGroups = _NextGroup;
                                            // Recorded after the write. An unequal type-51 item in
                                            // a later combination would replace this single value.
                                            TempLista_AssociazioniOut.Add(T_GroupList_OUT_Item);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception) //Evito errori di conversione dati
            {
                // Rethrows with the original stack trace. This catch adds no handling of its own,
                // so the caller decides what a failed rebuild means.
                throw;
            }
        }

        #endregion

    }
}
