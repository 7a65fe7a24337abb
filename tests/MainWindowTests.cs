/*
 * Tests that drive the program's main window as a user would, through the static MainWindowDriver.
 * Each test body runs inside Esegui, which hands it a driver d. d.Avvia logs in, d.Clicca presses
 * toolbar and menu items by name, and d.Messaggi holds the message boxes that were answered.
 * Dialogs are scripted with Quando before the click that opens them. Tests that talk to a panel
 * start PannelloDiProva and connect to its port with d.CollegaTcp. Rows a test writes to the
 * program's database are removed or put back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using FireGeniusPro;
using Xunit;
using static MainWindowDriver;

// The main window's jobs, from FormMain as Program.Main starts it, behind the login, against the
// program's database and the panel stand-in. The collection runs alone: its windows answer the
// message boxes of the process and use the program's database.
[CollectionDefinition("MainWindow", DisableParallelization = true)]
public class MainWindowCollection { }

/// <summary>
/// This class shares the "MainWindow" collection with ReportMainWindowTests, so no test of either
/// class runs alongside a test of the other.
/// </summary>
[Collection("MainWindow")]
public class MainWindowTests
{
    // Test rows go in straight to SQLite (FormsTests.Sql): the OleDb stand-in is the program's own.
    static string Sql(string sql, params object[] valori)
    {
        // The test reads and writes the database file under the run directory's Data folder, the
        // same file the program opens. The values in valori fill @p0, @p1 and so on. The result
        // comes back as text, so the tests compare counts with strings such as "2" and take "" as
        // no row.
        return FormsTests.Sql(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb"), sql, valori);
    }

    [Fact]
    public void Start_LoginAsAdmin_ShowsMapAndTheAMTabs()
    {
        // Esegui gives the body a driver d and runs it there.
        Esegui(d =>
        {
            // Avvia with no arguments logs in the same way as the admin user named in this test's
            // title.
            FormMain m = d.Avvia();
            Assert.True(m.LoginOk);
            // the title ends with the build's link time
            string v = typeof(FormMain).Assembly.GetName().Version.ToString();
            // Whatever follows the assembly version in the window title is parsed as a date and
            // time.
            DateTime link = DateTime.Parse(m.Text.Substring(m.Text.IndexOf(v) + v.Length));
            // The difference is the file's write time minus the title's time. It must lie between
            // -1 and 24 hours, so the title's time is at most one hour later or one day earlier
            // than the built file.
            Assert.InRange((File.GetLastWriteTime(typeof(FormMain).Assembly.Location) - link).TotalHours, -1, 24);
            // After login, pnlMain's Tag names the view shown in it, and here that view is the
            // loop map.
            Assert.Equal("ucLoopMap", m.pnlMain.Tag);
            Assert.IsType<ucLoopMap>(m.pnlMain.Controls[0]);
            // An admin user sees both the sounder tab and the Hush tab.
            Assert.True(m.tsSirena.Available);
            Assert.True(m.tsHush.Available);
        });
    }

    [Fact]
    public void Login_WrongPasswordRefused_CancelClosesTheProgram()
    {
        // The two FormLogin handlers act in turn. The first sends a wrong password. The second
        // waits until the refusal message has been recorded, then presses Cancel on the login
        // shown again.
        Esegui(d =>
        {
            bool ancoraAperta = false;
            d.Quando<FormLogin>(f => { f.txtUtente.Text = "admin"; f.txtPassword.Text = "sbagliata"; Clicca(f, "btnOk"); })
             .Quando<FormLogin>(() => d.Messaggi.Count > 0, f => { ancoraAperta = true; Clicca(f, "btnAnnulla"); });
            // run as the program's start runs it: returns when the program ends
            Application.Run(d.Main = new FormMain());
            // refused with a message and asked again, then Cancel ends the program
            Assert.Single(d.Messaggi);
            // This flag is set only by the second handler, so it proves that the login was offered
            // again after the refusal.
            Assert.True(ancoraAperta);
            // The window was disposed because Cancel ended the program; it was not hidden.
            Assert.False(d.Main.LoginOk);
            Assert.True(d.Main.IsDisposed);
        });
    }

    [Fact]
    public void Login_UserBelowAM_HasNoSireneOrHushTab()
    {
        // a level-AD user stored the way Database.SalvaUtente stores users
        Func<string, string> c = v => AnchiseFunction.EncryptString("007" + v);
        // Each stored value is encrypted with "007" in front of it, which matches IDUSER 7. @p0 is
        // the password "tecnico" and @p1 is the level "AD". @p2, an empty value, fills both RQP
        // and PIN_PANEL, and @p3 is "1111" for LEVEL_SW.
        Sql("INSERT INTO USERS (IDUSER, USERNAME, PWD, LVLUSER, RQP, LEVEL_SW, PIN_PANEL, ATTIVO) VALUES (7, 'tecnico', @p0, @p1, @p2, @p3, @p2, 1);",
            c("tecnico"), c("AD"), c(""), c("1111"));
        // The row is deleted in finally, so a failed assertion does not leave the extra user
        // behind for the later login tests.
        try
        {
            // The user logs in as "tecnico" with the password "tecnico".
            Esegui(d =>
            {
                FormMain m = d.Avvia("tecnico", "tecnico");
                Assert.True(m.LoginOk);
                Assert.False(m.tsSirena.Available);
                Assert.False(m.tsHush.Available);
            });
        }
        finally
        {
            // This is the same IDUSER 7 that the INSERT above wrote.
            Sql("DELETE FROM USERS WHERE IDUSER = 7;");
        }
    }

    [Fact]
    public void Start_FailureBeforeLogin_ClosesTheWindow()
    {
        // This test shows the window itself instead of calling Avvia, because Avvia would go on to
        // log in.
        Esegui(d =>
        {
            // a start that throws before the login is shown must not leave the window open
            d.Main = new FormMain();
            // With the global memory set to null, the start code fails before the login is shown.
            d.Main._Ram_Globale = null;
            // Mostra shows the form that was set up by hand.
            d.Mostra();
            Assert.False(d.Main.LoginOk);
            // The window counts as closed whether it was disposed or only hidden.
            Assert.True(d.Main.IsDisposed || !d.Main.Visible);
            // the failure is shown, not dropped
            Assert.Single(d.Messaggi);
        });
    }

    [Fact]
    public void Exit_ClosesTheMainWindow()
    {
        Esegui(d =>
        {
            FormMain m = d.Avvia();
            // Pressing the Exit item alone has to close the window.
            d.Clicca("tsButtonEsci");
            Assert.True(m.IsDisposed || !m.Visible);
        });
    }

    /// <summary>
    /// This is the first loop of the first loop module on node 1 of cluster 0, the loop that a
    /// panel read fills.
    /// </summary>
    static DrasaliaGeneral.T_LoopPrg Loop(FormMain m) { return m._Ram_Globale.LanCluster[0].Nodo[1].LoopModulePrg[0].LoopPrg[0]; }

    /// <summary>
    /// A device counts as enrolled when bit 4 of its Enrolled flags is set.
    /// </summary>
    static bool Iscritto(FormMain m, int logico) { return AnchiseFunction.IsBitSet(Loop(m).Device[logico].CommonLinePrg.Flags.Enrolled, 4); }

    [Fact]
    public void ReadLoop_PutsTheLoopDevicesAtTheirAddressesOnTheMap()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                d.Clicca("btnLeggiLoop");
                // the stand-in's loop: serials A10001..A10005 at logical 3, 1, 0, 7, 2
                Assert.Equal(0x00A10002u, Loop(m).Device[1].SerialNumber);
                Assert.Equal(0x00A10004u, Loop(m).Device[7].SerialNumber);
                // Addresses 3 and 2 carry devices, and 4 is not one of the five listed, so it
                // stays empty.
                Assert.True(Iscritto(m, 3) && Iscritto(m, 2) && !Iscritto(m, 4));
                Assert.Equal("ucLoopMap", m.pnlMain.Tag);
                // The map view holds a button for each enrolled address, such as btDevice7.
                Assert.NotEmpty(m.pnlMain.Controls[0].Controls.Find("btDevice7", true));
            });
    }

    [Fact]
    public void ReadAndSortLoop_AsksFirst_ThenReadsTheLoop()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                // The first press is answered No, so the loop is not read.
                d.RispostaMessaggi = DialogResult.No;
                d.Clicca("btnLeggiOrdina");
                // Address 1 is still empty because nothing has been read yet.
                Assert.False(Iscritto(m, 1));
                d.RispostaMessaggi = DialogResult.Yes;
                d.Clicca("btnLeggiOrdina");
                // There is one question for each press: the No and then the Yes.
                Assert.Equal(2, d.Messaggi.Count);
                Assert.True(Iscritto(m, 1));
            });
    }

    [Fact]
    public void DeviceList_ShowsTheLoopDevicesAndReadsTheLoopElectricalValues()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                d.Clicca("btnLeggiLoop");
                d.Clicca("tsDispositivi");
                Assert.Equal("ucDispositivi", m.pnlMain.Tag);
                ucDispositivi uc = (ucDispositivi)m.pnlMain.Controls[0];
                Assert.Equal(5, uc.dgLoop.Rows.Count);
                uc.btnResistenza.PerformClick();
                // the stand-in's loop: 12 ohm cable, 3 + 2 per device current
                Assert.Equal("13", Campo<TextBox>(uc, "txtConsumo").Text);
                Assert.Equal("12", Campo<TextBox>(uc, "txtResistenzaCavo").Text);
            });
    }

    [Fact]
    public void TestMode_OnPollsTheDevicesAndLocksTheToolbar_OffUnlocks()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                d.Clicca("btnLeggiLoop");
                d.Clicca("tsOnOffTest");
                // TipoPolling is 0 while test mode is on and -1 once it is switched off.
                Assert.Equal(0, m.TipoPolling);
                Assert.False(Campo<ToolStrip>(m, "tsTab").Enabled);
                Assert.False(d.Voce("tsButtonLeggi").Enabled);
                // Campo reads the form's BackgroundWorker by its member name.
                BackgroundWorker polling = Campo<BackgroundWorker>(m, "bgw");
                Assert.True(polling.IsBusy);
                d.Clicca("tsOnOffTest");
                Assert.Equal(-1, m.TipoPolling);
                // The worker stops on its own thread, so the test waits for it to finish instead
                // of checking at once.
                Assert.True(d.Attendi(() => !polling.IsBusy));
                Assert.True(Campo<ToolStrip>(m, "tsTab").Enabled);
                Assert.True(d.Voce("tsButtonLeggi").Enabled);
            });
    }

    [Fact]
    public void PilotModes_EachSendsItsModeAndShowsIt()
    {
        // When RieseguiNellaCartella returns true, this run ends here and checks nothing.
        if (RieseguiNellaCartella()) return;
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                var pannello = m._Ram_Globale.LanCluster[0].Nodo[1].Panel;
                foreach (var voce in new[] { "tsPilotaOUT", "tsPilotaIN", "tsPilotaINOUT", "tsNoPilotaggio" })
                {
                    // Ready is cleared before each click, so a set ready bit afterwards comes from
                    // this mode's answer and not from the one before.
                    m._Ram_Globale.LanCluster[0].Nodo[1].Panel.Ready = 0;
                    d.Clicca(voce);
                    // the interface answered (ready bit) and the toolbar shows the mode chosen
                    Assert.True(AnchiseFunction.IsBitSet(m._Ram_Globale.LanCluster[0].Nodo[1].Panel.Ready, 1));
                    // The tsPilotaggio dropdown takes the text of the item chosen.
                    Assert.Equal(d.Voce(voce).Text, d.Voce("tsPilotaggio").Text);
                }
                // The last item in the list is tsNoPilotaggio, whose English caption is "No
                // Driving".
                Assert.Equal("No Driving", d.Voce("tsPilotaggio").Text);
            });
    }

    [Fact]
    public void Language_ChoosingItalianChangesTheCaptionsAndIsKept()
    {
        if (RieseguiNellaCartella()) return;
        try
        {
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                // The captions start in English, which needs LINGUA set to English.str.
                Assert.Equal("New", d.Voce("tsButtonNew").Text);
                // FormSeriali acts as the choice dialog here, and its combo lists the language
                // files.
                d.Quando<FormSeriali>(f => { ((ComboBox)Campo<ComboBox>(f, "cmbScelta")).SelectedItem = "italiano.str"; Clicca(f, "btnOk"); });
                d.Clicca("tsLingua");
                Assert.Equal("Nuovo", d.Voce("tsButtonNew").Text);
                Assert.Equal("Mappa", m.tsMappa.Text);
            });
            // The choice is written to ApplicationSetting, so it holds at the next start.
            Assert.Equal("italiano.str", Sql("SELECT LINGUA FROM ApplicationSetting;"));
        }
        finally
        {
            // English.str is put back so that later tests, which check English captions such as
            // "New" and "No Driving", still see them.
            Sql("UPDATE ApplicationSetting SET LINGUA = 'English.str';");
        }
    }

    /// <summary>Selects the grid row whose cell holds the text (only that row).</summary>
    internal static void Seleziona(DataGridView g, int colonna, string testo)
    {
        // The selection is cleared first, so the matching row ends up as the only one selected.
        g.ClearSelection();
        foreach (DataGridViewRow r in g.Rows)
            if (r.Cells[colonna].Value != null && r.Cells[colonna].Value.ToString() == testo)
            {
                // Setting CurrentCell makes the row current, and Selected marks it as selected as
                // well.
                g.CurrentCell = r.Cells[colonna];
                r.Selected = true;
                return;
            }
        // If no row matches, the test stops here and does not act on whatever row happened to be
        // current.
        throw new Exception("no row " + testo);
    }

    [Fact]
    public void SetLogicalAddress_MovesTheDeviceOnTheMapAndThenInTheLoop()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                d.Clicca("btnLeggiLoop");
                // map: double click on the label of device 007, FormPhisical
                Action doppioClic = () =>
                {
                    // The double click is raised on each label on panelLoop whose Tag is "007" and
                    // which is not a device button. OnDoubleClick is protected, so it is called
                    // through reflection.
                    foreach (Control c in m.pnlMain.Controls[0].Controls.Find("panelLoop", true)[0].Controls)
                        if (c is Label && "007".Equals(c.Tag) && !c.Name.StartsWith("btDevice"))
                            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                                .Invoke(c, new object[] { EventArgs.Empty });
                };
                // Ok with no choice: the dialog is on the device's own address, the loop stays as it was
                object aperto = null;
                // The handler records the address the dialog opened on, then confirms without
                // changing it.
                d.Quando<FormPhisical>(f => { aperto = f.cmbLogico.SelectedValue; Clicca(f, "btnOk"); });
                doppioClic();
                // The dialog opened on the device's own address, 7.
                Assert.Equal(7, aperto);
                Assert.True(Iscritto(m, 7));
                Assert.Equal(0x00A10004u, Loop(m).Device[7].SerialNumber);
                // address 009
                d.Quando<FormPhisical>(f => { f.cmbLogico.SelectedValue = 9; Clicca(f, "btnOk"); });
                doppioClic();
                Assert.Equal(0x00A10004u, Loop(m).Device[9].SerialNumber);
                Assert.True(Iscritto(m, 9) && !Iscritto(m, 7));
                // SWAP_LOGICO 1 marks a device moved on the map that has not yet been sent to the
                // panel.
                Assert.Equal(1, Loop(m).Device[9].CommonLinePrg.SWAP_LOGICO);
                // Settings > Set logical addresses: the panel gets it, the loop read back agrees
                d.Clicca("tsButtonLogici");
                // Sending the logical addresses clears that mark.
                Assert.Equal(0, Loop(m).Device[9].CommonLinePrg.SWAP_LOGICO);
                d.Clicca("btnLeggiLoop");
                Assert.Equal(0x00A10004u, Loop(m).Device[9].SerialNumber);
                // The loop read back from the panel keeps the device at 9 and leaves address 7
                // empty.
                Assert.False(Iscritto(m, 7));
            });
    }

    [Fact]
    public void Projects_SaveNewOpenSaveAsDelete()
    {
        // The random suffix keeps each run's project names unique, so the LIKE counts below see
        // only this run's rows.
        string nome = "Impianto " + Guid.NewGuid().ToString("N").Substring(0, 6);
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                d.Clicca("btnLeggiLoop");
                // Save: the project record and its loop devices
                d.Quando<FormProgetto>(f => { Campo<TextBox>(f, "txtDesc").Text = nome; Clicca(f, "btnOk"); });
                d.Clicca("tsSaveSolution");
                // The id is kept as text so it can be compared with the loaded solution's id.
                string id = Sql("SELECT ID_PROGETTO FROM TBL_PROGETTI WHERE LABEL_P = @p0;", nome);
                Assert.NotEqual("", id);
                Assert.Equal(id, m._Ram_Globale.Soluzione.ID_SOLUZIONE.ToString());
                // New: an empty loop, no project
                d.Clicca("tsButtonNew");
                // An ID_SOLUZIONE of -1 means no project is loaded.
                Assert.Equal(-1, m._Ram_Globale.Soluzione.ID_SOLUZIONE);
                Assert.False(Iscritto(m, 7));
                // Open: the saved loop comes back
                d.Quando<FormProgetto>(f => { Seleziona(Campo<DataGridView>(f, "dgProgetti"), 2, nome); Clicca(f, "btnOk"); });
                d.Clicca("tsApriProgetto");
                Assert.Equal(nome, m._Ram_Globale.Soluzione.DESCRIZIONE);
                Assert.True(Iscritto(m, 7) && Iscritto(m, 1));
                Assert.Equal(0x00A10004u, Loop(m).Device[7].SerialNumber);
                // Save as: a second record
                d.Quando<FormProgetto>(f => { Campo<TextBox>(f, "txtDesc").Text = nome + " bis"; Clicca(f, "btnOk"); });
                d.Clicca("tsSaveName");
                // The prefix match counts both the name and the name with " bis": 2.
                Assert.Equal("2", Sql("SELECT count(*) FROM TBL_PROGETTI WHERE LABEL_P LIKE @p0 || '%';", nome));
                // Delete both from the open dialog
                d.Quando<FormProgetto>(f =>
                {
                    DataGridView g = Campo<DataGridView>(f, "dgProgetti");
                    // Both projects are deleted in the same dialog, which is then left with
                    // Cancel.
                    Seleziona(g, 2, nome); Clicca(f, "btnElimina");
                    Seleziona(g, 2, nome + " bis"); Clicca(f, "btnElimina");
                    Clicca(f, "btnAnnulla");
                });
                d.Clicca("tsApriProgetto");
                Assert.Equal("0", Sql("SELECT count(*) FROM TBL_PROGETTI WHERE LABEL_P LIKE @p0 || '%';", nome));
                // The project's device rows were deleted along with its record.
                Assert.Equal("0", Sql("SELECT count(*) FROM DEVICE WHERE ID_SOLUZIONE = @p0;", int.Parse(id)));
            });
    }

    [Fact]
    public void HushTab_ArchiveChoiceCancelled_ShowsNoView()
    {
        Esegui(d =>
        {
            FormMain m = d.Avvia();
            // cancel: no archive, no view (an archive chosen: HushTabTests.Hush)
            d.Quando<FormArchivio>(f => Clicca(f, "btnAnnulla"));
            d.Clicca("tsHush");
            Assert.Empty(m.pnlMain.Controls);
        });
    }

    [Fact]
    public void SerialPort_StartupScanFindsTheInterface_PortChoiceProbesIt()
    {
        // This run needs the shim that lets the serial port open a pty.
        if (RieseguiNellaCartella(conShim: true)) return;
        using (PannelloDiProva p = PannelloDiProva.Avvia(seriale: true))
        {
            // the stand-in's serial line as a port the start-up scan lists (SerialPort.GetPortNames)
            string dev = "/dev/ttyUSB" + (70 + Environment.TickCount % 20);
            System.Diagnostics.Process.Start("ln", "-sfn " + p.HostPort + " " + dev).WaitForExit();
            try
            {
                Esegui(d =>
                {
                    FormMain m = d.Avvia();
                    // The start-up scan found the interface and stored that port as node 1's
                    // address.
                    Assert.Equal(dev, m._Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress);
                    Assert.Equal(System.Drawing.Color.LimeGreen, m.tsWELLAVEX.ForeColor);
                    Assert.EndsWith(dev, m.tsWELLAVEX.Text);
                    Assert.True(d.Voce("tsButtonScrivi").Enabled);
                    // Settings > Serial ports: the chosen port is probed and kept
                    m.tsWELLAVEX.ForeColor = System.Drawing.Color.Red;
                    d.Quando<FormSeriali>(f => { Campo<ComboBox>(f, "cmbScelta").Text = dev; Clicca(f, "btnOk"); });
                    d.Clicca("tsButtonPorteSeriali");
                    Assert.Equal(dev, m._Comm._myCanale.SerialeLocale.NumPorta);
                    Assert.Equal(System.Drawing.Color.LimeGreen, m.tsWELLAVEX.ForeColor);
                    // and the loop is read over the serial line
                    d.Clicca("btnLeggiLoop");
                    Assert.True(Iscritto(m, 7));
                });
            }
            finally
            {
                // The link is removed even when an assertion fails.
                File.Delete(dev);
            }
        }
    }

    [Fact]
    public void Users_AddedFromTheMainWindowCanLogIn()
    {
        // Each run adds a user with a new name, so leftover rows from other runs don't match.
        string nome = "op" + Guid.NewGuid().ToString("N").Substring(0, 6);
        try
        {
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.Quando<FormUser>(f =>
                {
                    // FormUser holds the ucUsers control as its first control.
                    ucUsers uc = (ucUsers)f.Controls[0];
                    uc.txtUtente.Text = nome;
                    uc.txtPassword.Text = "segreta";
                    uc.cmbLivello.Text = "OP";
                    Clicca(uc, "btnAggiungi");
                    // then its password changed on its row of the list
                    Seleziona(Campo<DataGridView>(uc, "dgUtenti"), 1, nome);
                    uc.txtPassword.Text = "nuova";
                    Clicca(uc, "btnModifica");
                    f.Close();
                });
                d.Clicca("tsUsers");
                // Closing the window ends this session before the next Esegui logs in as the new
                // user.
                m.Close();
            });
            Esegui(d =>
            {
                // The new user logs in with the changed password, not the first one.
                FormMain m = d.Avvia(nome, "nuova");
                Assert.True(m.LoginOk);
                // An OP user does not see the sounder tab.
                Assert.False(m.tsSirena.Available);
            });
            // deleted from the list (the question answered Yes): gone from it
            Esegui(d =>
            {
                // This login is the default one, which is allowed to delete users.
                d.Avvia();
                int righe = -1;
                d.Quando<FormUser>(f =>
                {
                    ucUsers uc = (ucUsers)f.Controls[0];
                    DataGridView g = Campo<DataGridView>(uc, "dgUtenti");
                    Seleziona(g, 1, nome);
                    Clicca(uc, "btnElimina");
                    righe = 0;
                    // The rows still showing the name after the delete are counted.
                    foreach (DataGridViewRow r in g.Rows) if (nome.Equals(r.Cells[1].Value)) righe++;
                    f.Close();
                });
                d.Clicca("tsUsers");
                Assert.Equal(0, righe);
            });
        }
        finally
        {
            // The row is removed here as well, in case a step above failed before the delete.
            Sql("DELETE FROM USERS WHERE USERNAME = @p0;", nome);
        }
    }

    [Fact]
    public void FirmwareUpdate_ThenTheInterfaceIsRebooted()
    {
        if (RieseguiNellaCartella()) return;
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                // The update dialog is closed as soon as it is shown.
                d.Quando<FormUpdate>(f => Clicca(f, "btnChiudi"));
                // The only message recorded is the one confirming that the interface rebooted.
                d.Clicca("tsUpdateWELLAVEX2000");
                // the reboot was asked, and the interface answered again afterwards
                Assert.Equal(new[] { "WELLAVEX2000 reboot done" }, d.Messaggi.ToArray());
            });
    }

    [Fact]
    public void SireneTab_ArchiveChoiceWithItsInfo()
    {
        Esegui(d =>
        {
            FormMain m = d.Avvia();
            string modelli = null;
            d.Quando<FormArchivio>(f =>
            {
                DataGridView g = Campo<DataGridView>(f, "dgArchivio");
                // This selects the archive whose column 1 holds "0", the same value that is later
                // checked in FILESYSTEM_Id.
                Seleziona(g, 1, "0");
                // shown: the archive's name and version, and its info icon
                Assert.Equal(new[] { 2, 3, 6 }, g.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Index));
                // a double click with the pointer on the icon opens FormInfo with the archive's models
                System.Drawing.Rectangle r = g.GetCellDisplayRectangle(6, g.CurrentCell.RowIndex, false);
                // The pointer is placed at the centre of column 6 of the current row before the
                // double click is raised on the grid.
                Cursor.Position = g.PointToScreen(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(g, new object[] { EventArgs.Empty });
                Clicca(f, "btnOk");
            }).Quando<FormInfo>(f => { modelli = f.txtModels.Text; f.Close(); });
            // The sounder view after the choice is the WPF editor (UserControl1), which Mono
            // cannot load: that step is a WPF job, followed through the code.
            Exception wpf = Record.Exception(() => d.Clicca("tsSirena"));
            // The test passes either when the click raises no exception or when it raises a
            // FileNotFoundException.
            Assert.True(wpf == null || wpf is FileNotFoundException, wpf?.ToString());
            // FormInfo was opened, and its models box read "All".
            Assert.Equal("All", modelli);
            // The chosen archive became the solution's file system.
            Assert.Equal(0, m._Ram_Globale.Soluzione.FILESYSTEM_Id);
        });
    }

    [Fact]
    public void Map_DeviceDialogEditsTheDeviceLabelAndZone()
    {
        using (PannelloDiProva p = PannelloDiProva.Avvia())
            Esegui(d =>
            {
                FormMain m = d.Avvia();
                d.CollegaTcp(p.Porta);
                d.Clicca("btnLeggiLoop");
                // a click on the icon of device 001 opens FormDevice on it
                Control icona = m.pnlMain.Controls[0].Controls.Find("btDevice1", true)[0];
                d.Quando<FormDevice>(f => { f.txtEtichetta.Text = "Corridoio"; f.numZona.Value = 3; Clicca(f, "btnOk"); });
                // The protected OnClick is called through reflection to raise a click on the icon.
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(icona, new object[] { EventArgs.Empty });
                // The label and zone typed in FormDevice are stored on that device in the loop.
                Assert.Equal("Corridoio", Loop(m).Device[1].CommonLinePrg.Label);
                Assert.Equal(3, Loop(m).Device[1].CommonLinePrg.Zona);
            });
    }
}
