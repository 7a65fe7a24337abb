/*
 * Runs AnchiseComm's read and write jobs against a PannelloDiProva panel that each test starts on
 * a local port, addressing node Nd of cluster Cl. Each test takes its AnchiseComm from p.Comm()
 * and builds a model with NuovaRam over the comm's global data. It then checks what each call
 * returns and what lands in the model. Passa drives one passing command: a write with code 30,
 * polled reads with code 29, and a read with code 31 when needed. The theory pairs write codes
 * with read codes and proves a round trip into a second, fresh model. Message boxes are collected
 * by chiusore, and several tests require that list to stay empty.
 */
using System;
using System.Text;
using System.Windows.Forms;
using FireGeniusPro;
using Xunit;
using static FireGeniusPro.DrasaliaGeneral;

/// <summary>
/// The panel link jobs through AnchiseComm and its channel, against the panel stand-in
/// (stubs/Panel); node 1 of cluster 0, as FormMain addresses it.
/// </summary>
public class CommTests : IDisposable
{
    /// <summary>
    /// Cluster and node given as the address to most jobs; Read(0) and the network jobs with code 9
    /// pass their own numbers instead.
    /// </summary>
    const byte Cl = 0, Nd = 1;
    // closes (and records) the message boxes the code shows on the test's thread
    readonly MainWindowDriver chiusore = new MainWindowDriver();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own driver and its own list
    /// of recorded messages, released here.
    /// </summary>
    public void Dispose() { chiusore.Dispose(); }

    /// <summary>
    /// Each call builds another model over the comm's global data. The round-trip theory reads into
    /// a second one after asserting it does not already hold the written value, so a pass cannot
    /// come from state left by the write.
    /// </summary>
    static Tag_RAM_Globale NuovaRam(AnchiseComm comm)
    {
        return new Tag_RAM_Globale(comm._DatiGlobali);
    }

    /// <summary>Cluster 0 known, reached over its current channel (node 1, as the data model
    /// starts it) on TCP: the stand-in.</summary>
    static void ClusterSulPannello(ref Tag_RAM_Globale ram, PannelloDiProva p)
    {
        // Read(0) and the code 9 jobs reach the panel through this entry: TipoComm 2 with the
        // loopback address and the panel's own port, stored as the text NumPorta holds.
        ram.LanCluster[0].IsPresente = true;
        ram.LanCluster[0].CanaleNodo[1].TipoComm = 2;
        ram.LanCluster[0].CanaleNodo[1].IPAddress = "127.0.0.1";
        ram.LanCluster[0].CanaleNodo[1].SerialeLocale.NumPorta = p.Porta.ToString();
    }

    [Fact]
    public void LeggiWELLAVEX200_reads_the_interface_label_and_version()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            // Arguments 0 and 255 are a start slot and a count, as the module test further down
            // names the count; the label and signature land in Nodo[Nd].Panel.
            Assert.True(comm.LeggiWELLAVEX200(ref ram, 0, 255, Cl, Nd, false, false, 0));
            T_FirmaRom f = ram.LanCluster[Cl].Nodo[Nd].Panel.FirmaRom;
            Assert.Contains("WELLAVEX2000", ram.LanCluster[Cl].Nodo[Nd].Panel.Label);
            // The three version numbers are joined as decimal text and parsed. For example Prg 1,
            // Rt 0 and Struct 5 give "105", which is 105 and passes. A part with two digits
            // changes the scale: 1, 10, 5 gives 1105.
            Assert.True(int.Parse(f.PrgMapVersion.ToString() + f.RtMapVersion + f.StructVersion) >= 105);
        }
    }

    [Fact]
    public void scrivCHECKCODE_writes_FSOK_or_clears_it()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            byte[] b = new byte[4];
            Assert.True(comm.scrivCHECKCODE(ref ram, 0, 255, Cl, Nd, false, false, 0, 1));
            // The four bytes are read back raw with ReadFrameNew, bypassing the model; a positive
            // return counts as success, and for value 1 they must spell FSOK.
            Assert.True(comm.channel.ReadFrameNew(0x101000, 4, ref b, 0, 0, 0xFE) > 0);
            Assert.Equal("FSOK", Encoding.ASCII.GetString(b));
            // Value 0 must leave the same four bytes all zero; b still holds FSOK from the first
            // read, so equality also proves the second read overwrote it.
            Assert.True(comm.scrivCHECKCODE(ref ram, 0, 255, Cl, Nd, false, false, 0, 0));
            Assert.True(comm.channel.ReadFrameNew(0x101000, 4, ref b, 0, 0, 0xFE) > 0);
            Assert.Equal(new byte[4], b);
        }
    }

    /// <summary>One passing command as FormMain.LeggiWELLAVEX sends it: Write(30), Read(29)
    /// until done, Read(31) after a loop read. Returns the final status.</summary>
    static byte Passa(AnchiseComm comm, ref Tag_RAM_Globale ram, ushort comando, byte point, byte ilp, byte[] indirizzo, byte byLoopCmd)
    {
        ToolStripProgressBar pb = comm.pb;
        ToolStripLabel lbl = comm.lblRW;
        // Status is reset to 0 before sending, so the polling loop cannot stop at once on a 2 or 3
        // left by an earlier command in the same slot.
        ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Status = 0;
        ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Command = comando;
        // The loop option is built with SetBit from 0 at position 1, switched by whether ilp is
        // nonzero.
        ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].PassingOptions.Loop = AnchiseFunction.SetBit(0, 1, ilp != 0);
        // Without an explicit address, point goes in the first byte and the other three are 255:
        // point 2 gives {2, 255, 255, 255}.
        byte[] a = indirizzo ?? new byte[] { point, 255, 255, 255 };
        Array.Copy(a, ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Address, 4);
        // Command 1 also carries the point in the first data byte.
        if (comando == 1) ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Bytes.ByMemory.Data[0] = point;
        Assert.True(comm.Write(30, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl, byLoopCmd));
        // At most 30 reads. If neither 2 nor 3 arrives, the loop ends and the last status read is
        // returned, so a caller asserting 3 fails instead of hanging. Read_13 shows 3 for accepted
        // commands and 2 for an address nobody has.
        for (int i = 0; i < 30; i++)
        {
            Assert.True(comm.Read(29, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl));
            byte s = ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Status;
            if (s == 2 || s == 3) break;
        }
        // Read(31) follows only a command 2 or 3 that ended with status 3; any other command or
        // result returns straight away.
        if (ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Status == 3 && (comando == 2 || comando == 3))
            Assert.True(comm.Read(31, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl));
        return ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].PassingCmd[0].Status;
    }

    [Fact]
    public void LeggiFirmaRom_reads_the_panel_signature()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            // Unlike LeggiWELLAVEX200, this job stores the signature under Repeater[0].Panel, so
            // the assertions read it there.
            Assert.True(comm.LeggiFirmaRom(ref ram, 0, 255, Cl, Nd, false, false, 0, 0));
            T_FirmaRom f = ram.LanCluster[Cl].Nodo[Nd].Repeater[0].Panel.FirmaRom;
            Assert.Equal("FIRE PANEL STAND-IN", f.FirmaHardware);
            Assert.Equal(8, f.LoopsAvailable);
            Assert.Equal(new ushort[] { 1, 1, 1, 1 }, new[] { f.PrgMapVersion, f.StructVersion, f.CmdVersion, f.RtMapVersion });
        }
    }


    /// <summary>
    /// Write and read codes differ for several tables (13/14, 14/15, 15/16, 17/18, 21/22, 29/27),
    /// so each case names both. Every value is chosen to differ from a fresh model's, which the
    /// theory asserts before reading.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<object[]> CodiciScritturaLettura()
    {
        // write code, read code, what is put in the model, what must come back
        yield return Caso(7, 7, (ref T_Nodo r) => { r.Festivita[3].Day = 15; r.Festivita[3].Month = 8; r.Festivita[3].Endurance = 2; }, r => r.Festivita[3].Day + "/" + r.Festivita[3].Month + "/" + r.Festivita[3].Endurance);
        yield return Caso(13, 14, (ref T_Nodo r) => r.GrupMatrix[5].Row[7] = 1, r => r.GrupMatrix[5].Row[7]);
        yield return Caso(14, 15, (ref T_Nodo r) => { r.Triggers[10].Label = "TRIG10"; r.Triggers[10].Cluster = 2; }, r => r.Triggers[10].Label + r.Triggers[10].Cluster);
        yield return Caso(15, 16, (ref T_Nodo r) => { r.CodiciList.CodeOfCode[0].Codici[3].Label = "CODE3"; r.CodiciList.CodeOfCode[0].Codici[3].Level = 2; }, r => r.CodiciList.CodeOfCode[0].Codici[3].Label + r.CodiciList.CodeOfCode[0].Codici[3].Level);
        yield return Caso(10, 10, (ref T_Nodo r) => { r.FilterAcceptEvent[0].MskZone[7] = 0x5A; r.Panel.Label = "PANNELLO A"; }, r => r.FilterAcceptEvent[0].MskZone[7] + r.Panel.Label);
        yield return Caso(17, 18, (ref T_Nodo r) => { r.Dialer.NumTel[1].Numero[3] = 7; r.Dialer.NumTel[1].Tipo = 2; }, r => r.Dialer.NumTel[1].Numero[3] + "/" + r.Dialer.NumTel[1].Tipo);
        yield return Caso(24, 24, (ref T_Nodo r) => { r.Gruppi[4].Label = "GRUPPO4"; r.Gruppi[4].AutoAlarmDelay = 77; r.Gruppi[4].Flags.ClusterGroup = 2; r.Gruppi[4].Flags.Protected = 16; r.Gruppi[4].Flags.LampDimmer = 4; },
            r => r.Gruppi[4].Label + r.Gruppi[4].AutoAlarmDelay + "/" + r.Gruppi[4].Flags.ClusterGroup + "/" + r.Gruppi[4].Flags.Protected + "/" + r.Gruppi[4].Flags.LampDimmer);
        yield return Caso(25, 25, (ref T_Nodo r) => r.Dialer.Sms[2].body = "SMS2", r => r.Dialer.Sms[2].body);
        yield return Caso(21, 22, (ref T_Nodo r) => r.LedModule[0].LedPrg[3].RedMask = 0x1234, r => r.LedModule[0].LedPrg[3].RedMask);
        yield return Caso(26, 26, (ref T_Nodo r) => r.Display[0].Label[2].Label = "LABEL2", r => r.Display[0].Label[2].Label);
        // snapshots: 16000 bytes, 20 frames of 800 each way; the last record is in the last frame
        yield return Caso(28, 28, (ref T_Nodo r) => r.SnapshotInfo[999].Zone = 999, r => r.SnapshotInfo[999].Zone);
        yield return Caso(1, 1, (ref T_Nodo r) => r.Zone[700].Label = "ZONA700", r => r.Zone[700].Label);
        yield return Caso(3, 3, (ref T_Nodo r) => r.ActionList.ActionOfAction[0].Action[4].Label = "AZIONE4", r => r.ActionList.ActionOfAction[0].Action[4].Label);
        yield return Caso(6, 6, (ref T_Nodo r) => r.Equation[2].Label = "EQ2", r => r.Equation[2].Label);
        yield return Caso(4, 4, (ref T_Nodo r) => r.Triggers[30].Label = "TRIG30", r => r.Triggers[30].Label);
        // Lamp data is written with code 29 and read with code 27, and both backup groups are set,
        // so a read of only the first group fails the comparison.
        yield return Caso(29, 27, (ref T_Nodo r) =>
        {
            // lamp test of loop module 0: both lamp groups (the second at 4096), every field
            r.LoopModulePrg[0].DeviceInfoBackup[0].Lamp[5].DeployDateTime = 0x12345678;
            r.LoopModulePrg[0].DeviceInfoBackup[0].Lamp[5].Status = 3;
            r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].AutonomyDateTime = 0xA1B2C3D4;
            r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].FunctionalDateTime = 7;
            r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].Autonomy = 90;
            r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].Future = 0x0102;
        }, r => r.LoopModulePrg[0].DeviceInfoBackup[0].Lamp[5].DeployDateTime + "/" + r.LoopModulePrg[0].DeviceInfoBackup[0].Lamp[5].Status
                + "/" + r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].AutonomyDateTime + "/" + r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].FunctionalDateTime
                + "/" + r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].Autonomy + "/" + r.LoopModulePrg[0].DeviceInfoBackup[1].Lamp[240].Future);
        yield return Caso(2, 2, (ref T_Nodo r) =>
        {
            // the boards the stand-in's CAN status lists: loop module 1, extinguish module 2
            r.LoopModulePrg[0].BoardCfg.BoardCfg_Flags.Enrolled = 1;
            r.LoopModulePrg[0].LoopPrg[1].Label = "LOOP 2";
            r.LoopModulePrg[0].LoopPrg[0].Device[3].SerialNumber = 0x00A10003;
            r.LoopModulePrg[0].LoopPrg[0].Device[3].Father = 2;
            r.LoopModulePrg[0].LoopPrg[1].InimPhy.TD = 1234;
            r.Extinguish[1].BoardCfg.BoardCfg_Flags.Enrolled = 1;
            r.Extinguish[1].Label = "EST 2";
        }, r => r.LoopModulePrg[0].LoopPrg[1].Label + r.LoopModulePrg[0].LoopPrg[0].Device[3].SerialNumber + "/" + r.LoopModulePrg[0].LoopPrg[0].Device[3].Father
                + "/" + r.LoopModulePrg[0].LoopPrg[1].InimPhy.TD + r.Extinguish[1].Label);
        // Code 2 again with only zone and equation labels set, so this table must round-trip
        // without the board enrolment flags the case above sets.
        yield return Caso(2, 2, (ref T_Nodo r) => { r.Zone[500].Label = "ZONA500"; r.Equation[1].Label = "EQ1"; }, r => r.Zone[500].Label + r.Equation[1].Label);
    }

    /// <summary>
    /// A delegate with a ref parameter, so each setter writes into the model's own array element
    /// rather than into a copy passed by value.
    /// </summary>
    public delegate void Imposta(ref T_Nodo n);

    /// <summary>
    /// Packs a case into the object[] shape MemberData expects, in the theory's parameter order.
    /// </summary>
    static object[] Caso(int scrivi, int leggi, Imposta imposta, Func<T_Nodo, object> valore)
    {
        return new object[] { scrivi, leggi, imposta, valore };
    }

    [Theory]
    [MemberData(nameof(CodiciScritturaLettura))]
    public void Write_then_Read_gives_back_what_was_written(int scrivi, int leggi, Imposta imposta, Func<T_Nodo, object> valore)
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            ToolStripProgressBar pb = comm.pb;
            ToolStripLabel lbl = comm.lblRW;
            Tag_RAM_Globale ram = NuovaRam(comm);
            // The setter changes the node inside ram itself, and the getter then takes the
            // expected text from that same node.
            imposta(ref ram.LanCluster[Cl].Nodo[Nd]);
            object atteso = valore(ram.LanCluster[Cl].Nodo[Nd]);
            // The recorded messages become the failure text, so a box shown by a failing job
            // explains the false return.
            Assert.True(comm.Write(scrivi, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl, 0), string.Join(" / ", chiusore.Messaggi));
            // writing leaves the model as it was
            Assert.Equal(atteso.ToString(), Convert.ToString(valore(ram.LanCluster[Cl].Nodo[Nd])));
            Tag_RAM_Globale letta = NuovaRam(comm);
            // A fresh model must not already hold the value; otherwise the read could pass without
            // carrying anything.
            Assert.NotEqual(atteso.ToString(), Convert.ToString(valore(letta.LanCluster[Cl].Nodo[Nd])));
            Assert.True(comm.Read(leggi, ref letta, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl), string.Join(" / ", chiusore.Messaggi));
            // A job can return true and still have shown a box, so the list is checked apart from
            // the return value.
            Assert.Empty(chiusore.Messaggi);
            Assert.Equal(atteso.ToString(), Convert.ToString(valore(letta.LanCluster[Cl].Nodo[Nd])));
        }
    }


    [Fact]
    public void Every_module_is_read_and_written_with_the_count_255()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            // Each module job runs from slot 0 with count 255. Success plus an empty message list
            // is all that is checked, no values.
            Assert.True(comm.LeggiPsu(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.LeggiLed(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.ScriviLed(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.LeggiRele(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.ScriviRele(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.LeggiNac(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.ScriviNac(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.Empty(chiusore.Messaggi);
        }
    }

    [Fact]
    public void Writing_part_of_a_table_puts_it_in_its_slots_and_keeps_the_others()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            // A ref local, so every change made through n lands in ram rather than in a copy.
            ref T_Nodo n = ref ram.LanCluster[Cl].Nodo[Nd];
            for (int i = 0; i < 5; i++)
            {
                n.Display[0].Button[i].Label = "B" + i;
                n.PeriodicAction[i].Delay = (ushort)(10 + i);
                n.Festivita[i].Day = (byte)(i + 1);
                n.CodiciList.CodeOfCode[0].Codici[i].Label = "C" + i;
            }
            // Codes are written in full first. After only slot 0 changes, a count-1 write from
            // slot 0 follows. Reading back NEW0 with C1 and C4 intact shows the short write
            // touched slot 0 alone.
            Assert.True(comm.ScriviCode(ref ram, 0, 255, Cl, Nd, false, false, 0));
            n.CodiciList.CodeOfCode[0].Codici[0].Label = "NEW0";
            Assert.True(comm.ScriviCode(ref ram, 0, 1, Cl, Nd, false, false, 0));
            // Full writes of buttons, timers and holidays put slots 0 to 4 on the panel before the
            // partial writes below.
            Assert.True(comm.ScriviCustomButton(ref ram, 0, 255, Cl, Nd, false, false, 0, 0));
            Assert.True(comm.ScriviPeriodicTimer(ref ram, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.ScriviFestivita(ref ram, 0, 255, Cl, Nd, false, false, 0));
            n.Display[0].Button[2].Label = "NEW2";
            n.PeriodicAction[2].Delay = 99;
            n.Festivita[3].Day = 30;
            // through the gateway (Hornet address 0: this same node) from slot 2, and directly from slot 3
            Assert.True(comm.ScriviCustomButton(ref ram, 2, 1, Cl, Nd, false, true, 0, 0));
            Assert.True(comm.ScriviPeriodicTimer(ref ram, 2, 1, Cl, Nd, false, true, 0));
            // Holidays are written directly from slot 3 with count 1. Slot 4 must then still read
            // 5, so only the counted slot reaches the panel.
            Assert.True(comm.ScriviFestivita(ref ram, 3, 1, Cl, Nd, false, false, 0));

            Tag_RAM_Globale letta = NuovaRam(comm);
            Assert.True(comm.LeggiCustomButton(ref letta, 0, 255, Cl, Nd, false, false, 0, 0));
            Assert.True(comm.LeggiPeriodicTimer(ref letta, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.LeggiFestivita(ref letta, 0, 255, Cl, Nd, false, false, 0));
            Assert.True(comm.LeggiCode(ref letta, 0, 255, Cl, Nd, false, false, 0));
            T_Nodo l = letta.LanCluster[Cl].Nodo[Nd];
            Assert.Equal("NEW0 C1 C4", string.Join(" ", l.CodiciList.CodeOfCode[0].Codici[0].Label, l.CodiciList.CodeOfCode[0].Codici[1].Label, l.CodiciList.CodeOfCode[0].Codici[4].Label));
            // the gateway writes send the whole block, filled from slot 0 up to the last one written
            Assert.Equal("B0 B1 NEW2", string.Join(" ", l.Display[0].Button[0].Label, l.Display[0].Button[1].Label, l.Display[0].Button[2].Label));
            // 10 and 11 are the full write's values; 99 comes from the gateway write that filled
            // slots 0 to 2 from the model.
            Assert.Equal("10 11 99", string.Join(" ", l.PeriodicAction[0].Delay, l.PeriodicAction[1].Delay, l.PeriodicAction[2].Delay));
            // 1, 2, 3 and 5 are left from the full write, and 30 is the one slot the direct write
            // sent.
            Assert.Equal("1 2 3 30 5", string.Join(" ", l.Festivita[0].Day, l.Festivita[1].Day, l.Festivita[2].Day, l.Festivita[3].Day, l.Festivita[4].Day));
            Assert.Empty(chiusore.Messaggi);
        }
    }

    [Fact]
    public void LeggiImpianto_reads_the_installation_through_Read_0()
    {
        // A true answer ends this run of the test at once; the body runs in the run started from
        // the tests' folder, as the database upgrade test also does.
        if (MainWindowDriver.RieseguiNellaCartella(classe: nameof(CommTests))) return;
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            ToolStripProgressBar pb = comm.pb;
            ToolStripLabel lbl = comm.lblRW;
            Tag_RAM_Globale ram = NuovaRam(comm);
            ClusterSulPannello(ref ram, p);
            ram.LanCluster[0].CanaleNodo[1].TimeOut = 500;
            // Read(0) is given cluster and node 0 and walks the installation from the entry set up
            // above, with a 500 ms timeout on it.
            Assert.True(comm.Read(0, ref ram, ref pb, 0, 0, 0, 0, 0, 0, ref lbl), string.Join(" / ", chiusore.Messaggi));
            Assert.Empty(chiusore.Messaggi);
            Assert.True(ram.LanCluster[0].IsPresente);
            Assert.Equal("CLUSTER STAND-IN", ram.LanCluster[0].Label);
            Assert.True(ram.LanCluster[0].Nodo[1].IsPresente);
            Assert.Equal("FIRE PANEL STAND-IN", ram.LanCluster[0].Nodo[1].Repeater[0].Panel.FirmaRom.FirmaHardware);
            Assert.Equal(p.Porta.ToString(), ram.LanCluster[0].CanaleNodo[1].SerialeLocale.NumPorta);
            // Only cluster 0 is reachable, so clusters 1 to 19 must stay absent after the walk.
            for (int c = 1; c < 20; c++) Assert.False(ram.LanCluster[c].IsPresente);
        }
    }


    [Fact]
    public void Read_13_reads_the_events_the_panel_logged()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            Assert.Equal(3, Passa(comm, ref ram, 3, 0, 0, null, 0));       // addresses 1..5
            Assert.Equal(3, Passa(comm, ref ram, 8, 2, 1, null, 0));       // device reset of 2
            ToolStripProgressBar pb = comm.pb;
            ToolStripLabel lbl = comm.lblRW;
            // The reset of device 2 just sent is the one event the assertions expect the panel to
            // have logged.
            Assert.True(comm.Read(13, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl), string.Join(" / ", chiusore.Messaggi));
            T_Nodo.T_Logger log = ram.LanCluster[Cl].Nodo[Nd].Logger;
            // EventId 0xFF marks an empty element. Exactly one element differs from it: event 2 at
            // point 2, labelled DEVICE 002, with LastEvent 0.
            Assert.Equal(0, log.LastEvent);
            T_LogElement e = Array.Find(log.Elements, x => x.EventId != 0xFF);
            Assert.Equal(2, e.EventId);
            Assert.Equal(2, e.Point);
            Assert.Equal("DEVICE 002", e.PointLabel);
            Assert.Single(log.Elements, x => x.EventId != 0xFF);
            // read again, the logged event is not stored twice
            Assert.True(comm.Read(13, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl), string.Join(" / ", chiusore.Messaggi));
            Assert.Single(ram.LanCluster[Cl].Nodo[Nd].Logger.Elements, x => x.EventId != 0xFF);
            // device reset of an address nobody has is refused
            Assert.Equal(2, Passa(comm, ref ram, 8, 77, 1, null, 0));
        }
    }


    [Fact]
    public void Read_30_reads_the_error_counters_of_the_loop_devices()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            Tag_RAM_Globale ram = NuovaRam(comm);
            ToolStripProgressBar pb = comm.pb;
            ToolStripLabel lbl = comm.lblRW;
            Assert.True(comm.Read(30, ref ram, ref pb, 0, 0, 0, Cl, Nd, 0, ref lbl), string.Join(" / ", chiusore.Messaggi));
            Assert.Empty(chiusore.Messaggi);
            // the stand-in's loop-1 devices at logical addresses 1, 2, 3, 7 (the one at 0 has none)
            T_Lamp[] l = ram.LanCluster[Cl].Nodo[Nd].LoopModulePrg[0].DeviceInfoBackup[0].Lamp;
            // 70000 is above 65535, so the counter must come back at its full uint width; address
            // 0 is not checked.
            Assert.Equal(new uint[] { 10000, 1, 4, 70000 }, new[] { l[1].ErrorCounter, l[2].ErrorCounter, l[3].ErrorCounter, l[7].ErrorCounter });
        }
    }


    [Fact]
    public void Write_9_then_Read_9_gives_back_the_network_of_every_node()
    {
        if (MainWindowDriver.RieseguiNellaCartella(classe: nameof(CommTests))) return;
        using (PannelloDiProva p = PannelloDiProva.Avvia())
        {
            AnchiseComm comm = p.Comm();
            ToolStripProgressBar pb = comm.pb;
            ToolStripLabel lbl = comm.lblRW;
            Tag_RAM_Globale ram = NuovaRam(comm);
            ClusterSulPannello(ref ram, p);
            // Read(0) first, so NetworkPrg holds the panel's network before the two fields change.
            Assert.True(comm.Read(0, ref ram, ref pb, 0, 0, 0, 0, 0, 0, ref lbl));
            ram.LanCluster[0].NetworkPrg[1].ClusterPrg[3].Label = "CLUSTER 4";
            ram.LanCluster[0].NetworkPrg[1].MyPort = 5005;
            // Write 9 goes to cluster 0 node 1. The fields are then blanked in the model so that
            // the Read 9 which follows must bring them back.
            Assert.True(comm.Write(9, ref ram, ref pb, 0, 0, 0, 0, 1, 0, ref lbl, 0));
            ram.LanCluster[0].NetworkPrg[1].ClusterPrg[3].Label = "";
            ram.LanCluster[0].NetworkPrg[1].MyPort = 0;
            Assert.True(comm.Read(9, ref ram, ref pb, 0, 0, 0, 0, 1, 0, ref lbl));
            Assert.Equal("CLUSTER 4", ram.LanCluster[0].NetworkPrg[1].ClusterPrg[3].Label);
            Assert.Equal(5005, ram.LanCluster[0].NetworkPrg[1].MyPort);
        }
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void A_silent_device_times_out_and_the_calls_return_failure()
    {
        // Port 0 lets the system pick a free port, read back below. The listener completes
        // connections but never accepts or answers, so every request waits out its timeout.
        System.Net.Sockets.TcpListener muto = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        muto.Start();
        try
        {
            DrasaliaSerialTcpSetting canale = new DrasaliaSerialTcpSetting { TipoComm = 2, IPAddress = "127.0.0.1", TimeOut = 200, MaxTent = 2 };
            canale.SerialeLocale.NumPorta = ((System.Net.IPEndPoint)muto.LocalEndpoint).Port.ToString();
            DrasaliaChannel ch = new DrasaliaChannel(2, canale);
            // The channel opens against the silent port; 0 means the open succeeded.
            Assert.Equal(0, ch.open(2, "127.0.0.1", 2, 0, 0));
            byte[] b = new byte[10];
            DateTime t0 = DateTime.Now;
            Assert.Equal(0, ch.ReadFrameNew(0, 10, ref b, 0, 0, 0));
            // Two tries of 200 ms take about 400 ms; the 350 lower bound leaves slack, and the
            // upper bound only proves the wait ends.
            Assert.InRange((DateTime.Now - t0).TotalMilliseconds, 350, 15000);   // 2 tries of 200 ms, not forever
            Assert.Equal(0, ch.WriteFrameNew(0, 10, b, 0, 0, 0));
            // Command reports failure with 255, unlike the frame calls, which return 0.
            Assert.Equal(255, ch.Command(0, 0, 0, new byte[5], 0, 0, 0));
            ch.close();
            // nobody listening at all: open reports failure
            muto.Stop();
            // With the listener stopped nothing accepts, and open must return a negative value.
            Assert.True(ch.open(2, "127.0.0.1", 1, 0, 0) < 0);
        }
        finally { muto.Stop(); }
    }
}
