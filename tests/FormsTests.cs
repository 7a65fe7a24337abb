using System;
using System.IO;
using FireGeniusPro;
using Xunit;

// Forms of FireGeniusPro without a main-window test here (project export, firmware update), through
// their own code against the program's database (Data/DB_FPRO.mdb beside the tests). In the
// DatabaseTests collection: those tests put the shipped file aside and back, so they don't run
// beside these.
[Collection("Database")]
public class FormsTests
{
    static string DbProgramma()
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb");
    }

    // Test data and checks go straight to SQLite (values as parameters @p0, @p1, ...): the
    // OleDb stand-in is the program's. Rows as lines, columns joined by '|'.
    internal static string Sql(string db, string sql, params object[] valori)
    {
        using (var c = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + db))
        {
            c.Open();
            var cmd = new Mono.Data.Sqlite.SqliteCommand(sql, c);
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            var righe = new System.Collections.Generic.List<string>();
            using (var r = cmd.ExecuteReader())
                do
                    while (r.Read())
                    {
                        var v = new object[r.FieldCount];
                        r.GetValues(v);
                        righe.Add(string.Join("|", v));
                    }
                while (r.NextResult());
            return string.Join("\n", righe);
        }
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
        if (MainWindowDriver.RieseguiNellaCartella(conShim: true, classe: nameof(FormsTests))) return;
        byte[] immagine = new byte[1000];   // not a whole number of 256-byte pages
        new Random(7).NextBytes(immagine);
        using (var pannello = PannelloDiProva.Avvia(seriale: true))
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
