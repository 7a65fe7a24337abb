using System;
using System.Diagnostics;
using System.IO;
using FireGeniusPro;
using Xunit;

// The missing forms of FireGeniusPro (login, users, language list, project export), through
// their own code against the program's database (Data/DB_FPRO.mdb beside the tests). In the
// DatabaseTests collection: those tests put the shipped file aside and back, so they don't run
// beside these.
[Collection("Database")]
public class FormsTests
{
    static DrasaliaGeneral.Tag_RAM_Globale NuovaRam()
    {
        return new DrasaliaGeneral.Tag_RAM_Globale(new globaldatatype());
    }

    static string DbProgramma()
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb");
    }

    // Test data and checks go through the sqlite3 tool: the OleDb stand-in is the program's.
    internal static string Sql(string db, string sql)
    {
        var psi = new ProcessStartInfo("sqlite3", "-batch \"" + db + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        using (var p = Process.Start(psi))
        {
            p.StandardInput.Write(sql);
            p.StandardInput.Close();
            string o = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return o;
        }
    }

    [Fact]
    public void Login_AcceptsSeededAdmin_RefusesWrongPassword()
    {
        var ram = NuovaRam();
        var f = new FormLogin(ref ram, new globaldatatype());

        Assert.False(f.ControllaUtente("admin", "sbagliata"));
        Assert.True(f.ControllaUtente("admin", "admin"));
        Assert.Equal(0, ram.CurrentUser.IDUser);
        Assert.Equal("AM", ram.CurrentUser.LVLUSER);
    }

    [Fact]
    public void Users_AddChangeDelete_AsTheLoginChecksThem()
    {
        var ram = NuovaRam();
        var login = new FormLogin(ref ram, new globaldatatype());

        Assert.True(ucUsers.AggiungiUtente("prova", "p1", "AD", "1234"));
        Assert.True(login.ControllaUtente("prova", "p1"));
        Assert.Equal("AD", ram.CurrentUser.LVLUSER);
        Assert.Equal("1234", ram.CurrentUser.Pin_Panel);
        int id = ram.CurrentUser.IDUser;

        Assert.True(ucUsers.ModificaUtente(id, "prova", "p2", "AM"));
        Assert.False(login.ControllaUtente("prova", "p1"));
        Assert.True(login.ControllaUtente("prova", "p2"));
        Assert.Equal("AM", ram.CurrentUser.LVLUSER);

        Assert.True(ucUsers.EliminaUtente(id, "prova"));
        Assert.False(login.ControllaUtente("prova", "p2"));
        Assert.True(login.ControllaUtente("admin", "admin"));
    }

    [Fact]
    public void ExportProject_KeepsOnlyThatProject()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fgp-export-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            string src = Path.Combine(dir, "DB.mdb"), dest = Path.Combine(dir, "progetto.loop");
            File.Copy(DbProgramma(), src);
            Sql(src, "INSERT INTO TBL_PROGETTI VALUES (1,1,'A','001',''),(2,1,'B','002','');"
                   + "INSERT INTO DEVICE (ID_SOLUZIONE, ID_DEVICE) VALUES (1,5),(2,6),(3,7);"
                   + "INSERT INTO COMMONLINE (ID_SOLUZIONE, ID_COMMONLINE) VALUES (1,5),(2,6);");

            var acc = new AccessUtility();
            acc.Export(src, dest, 2);
            acc.Compact(dest);

            Assert.Equal("2", Sql(dest, "SELECT group_concat(ID_PROGETTO) FROM TBL_PROGETTI;"));
            Assert.Equal("6", Sql(dest, "SELECT group_concat(ID_DEVICE) FROM DEVICE;"));
            Assert.Equal("6", Sql(dest, "SELECT group_concat(ID_COMMONLINE) FROM COMMONLINE;"));
            // The built-in sounder archive (project 0) stays; the source is untouched.
            Assert.Equal("1", Sql(dest, "SELECT count(*) FROM FILESYSTEM WHERE ID_PROGETTO=0;"));
            Assert.Equal("1,2", Sql(src, "SELECT group_concat(ID_PROGETTO) FROM TBL_PROGETTI;"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void FirmwareUpdate_WritesTheImageToTheInterface()
    {
        // over the serial line: Mono's SerialPort needs the pty shim, preloaded in a child run
        if (!PannelloDiProva.ShimAttivo)
        {
            Assert.Equal(0, PannelloDiProva.Riesegui(nameof(FormsTests) + "." + nameof(FirmwareUpdate_WritesTheImageToTheInterface), true));
            return;
        }
        byte[] immagine = new byte[1000];   // not a whole number of 256-byte pages
        new Random(7).NextBytes(immagine);
        using (var pannello = new Tests.SerialPanel())
        {
            string file = Path.Combine(pannello.Dir, "fw.bin");
            File.WriteAllBytes(file, immagine);
            MainWindowDriver.Esegui(d =>
            {
                var f = new FormUpdate();
                f.Show();
                f.cmbPorte.Text = pannello.HostPort;
                f.txtFile.Text = file;
                MainWindowDriver.Clicca(f, "btnAggiorna");
                Assert.True(d.Attendi(() => MainWindowDriver.Campo<System.Windows.Forms.Button>(f, "btnChiudi").Enabled, 60000));
                Assert.Equal("Scrittura completata!", f.tsMessaggio.Text);
                Assert.Empty(d.Messaggi);
                // the bar counts the whole pages sent: a maximum of 1000 refuses the last page's 1024
                Assert.Equal(1024, f.tsPB.Maximum);
                f.Close();
            });
            byte[] scritto = File.ReadAllBytes(Path.Combine(pannello.Dir, "firmware.bin"));
            Assert.Equal(immagine, System.Linq.Enumerable.Take(scritto, immagine.Length));
        }
    }
}
