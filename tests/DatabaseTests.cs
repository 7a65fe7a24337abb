using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FireGeniusPro;
using Xunit;
using static FireGeniusPro.DrasaliaGeneral;

/// <summary>
/// Every test works on a fresh copy of the shipped database (Data/DB_FPRO.mdb beside the tests):
/// one in a temporary folder for the jobs that take a connection, and one put in place of the
/// shipped file (PathDataDB) for the jobs that open it themselves; the shipped file is put back
/// afterwards. The program's connection type is the OleDb stand-in compiled into FireGeniusPro,
/// which the tests can't name beside System.Data's: they get it by inference (Connection).
/// A message box the code shows is closed and recorded, so a failing job can't hang the run.
/// </summary>
[Collection("Database")]
public class DatabaseTests : IDisposable
{
    static readonly string Shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb");
    static readonly string Kept = Shipped + ".kept";
    readonly string dir = Path.Combine(Path.GetTempPath(), "fgp-db-" + Guid.NewGuid().ToString("N"));
    readonly string file;
    readonly Timer closer = new Timer { Interval = 50 };
    readonly List<string> messages = new List<string>();

    public DatabaseTests()
    {
        if (File.Exists(Kept)) { File.Delete(Shipped); File.Move(Kept, Shipped); }
        Directory.CreateDirectory(dir);
        file = Path.Combine(dir, "DB_FPRO.mdb");
        File.Copy(Shipped, file);
        File.Move(Shipped, Kept);
        File.Copy(Kept, Shipped);
        closer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
            {
                var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                f.Close();
            }
        };
        closer.Start();
    }

    public void Dispose()
    {
        closer.Dispose();
        File.Delete(Shipped);
        File.Move(Kept, Shipped);
        Directory.Delete(dir, true);
    }

    /// <summary>A new connection of the type Database's methods take (the OleDb stand-in), found
    /// through one of them: var m = Database.CaricaProgetti; var conn = Connection(m);</summary>
    static T Connection<T>(Func<T, int, DataSet> method) where T : new() => new T();

    static Tag_RAM_Globale NewRam(int solution)
    {
        var ram = new Tag_RAM_Globale(new globaldatatype());
        ram.Soluzione.ID_SOLUZIONE = solution;
        return ram;
    }

    static DataRow[] Rows(DataSet ds) => ds.Tables[0].Rows.Cast<DataRow>().ToArray();

    [Fact]
    public void ProjectsSaveListAndDelete()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        Assert.Equal(1, Database.GetMaxID(conn, "TBL_PROGETTI", "ID_PROGETTO"));
        var ram = NewRam(-1);
        ram.Soluzione.ID_TIPO = 1;
        ram.Soluzione.DESCRIZIONE = "Quest'area ?";
        ram.Soluzione.NUM_SOLUZIONE = "N1";
        ram.Soluzione.NOTE = "@nota";
        Assert.True(Database.SalvaProgetto(ref ram, conn));
        Assert.Equal(2, ram.Soluzione.ID_SOLUZIONE);
        Assert.Equal(3, Database.GetMaxID(conn, "TBL_PROGETTI", "ID_PROGETTO"));

        var row = Rows(Database.CaricaProgetti(conn, 1)).Single();
        Assert.Equal(2, row["ID_PROGETTO"]);
        Assert.Equal("Quest'area ?", row["LABEL_P"]);
        Assert.Equal("@nota", row["NOTE_P"]);
        Assert.Empty(Rows(Database.CaricaProgetti(conn, 2)));

        Assert.True(Database.ElminaProgetto(2, conn));
        Assert.Empty(Rows(Database.CaricaProgetti(conn, 1)));
        Assert.Empty(messages);
    }
}
