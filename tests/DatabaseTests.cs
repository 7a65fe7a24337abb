/*
 * Runs Database's save, load, list and delete jobs against copies of Data/DB_FPRO.mdb and checks
 * what comes back. The constructor copies the file into a temporary folder for jobs that take a
 * connection. It also swaps a fresh copy into the shipped path, keeping the original as Kept.
 * Dispose undoes both. Each test opens its connection through Connection, which infers the
 * connection type from a Database method. Round trips use values with quotes, question marks and
 * numbers above int range. Recorded message boxes must stay empty unless a test expects one. The
 * last test fills a whole panel node by reflection and compares every table row by row.
 */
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
/// A message box the code shows is closed and recorded (MainWindowDriver), so a failing job can't hang the run.
/// </summary>
[Collection("Database")]
public class DatabaseTests : IDisposable
{
    /// <summary>
    /// The database file beside the test binaries; during a test it is a writable copy, and the
    /// original waits at Kept.
    /// </summary>
    static readonly string Shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb");
    static readonly string Kept = Shipped + ".kept";
    /// <summary>
    /// A Guid makes the folder unique to each instance, so tests never share a temporary file.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "fgp-db-" + Guid.NewGuid().ToString("N"));
    readonly string file;
    readonly MainWindowDriver closer = new MainWindowDriver();
    List<string> messages => closer.Messaggi;

    public DatabaseTests()
    {
        // A Kept left by a run that ended before Dispose holds the original; it is put back first
        // so the copies below start from it rather than from a file a test changed.
        if (File.Exists(Kept)) { File.Delete(Shipped); File.Move(Kept, Shipped); }
        Directory.CreateDirectory(dir);
        file = Path.Combine(dir, "DB_FPRO.mdb");
        // Order matters: the temporary copy is taken first, then the original moves to Kept and a
        // fresh copy takes its place, so jobs that open PathDataDB change only that copy.
        File.Copy(Shipped, file);
        File.Move(Shipped, Kept);
        File.Copy(Kept, Shipped);
    }

    public void Dispose()
    {
        closer.Dispose();
        // The changed copy is dropped, the original returns to its path, and the temporary folder
        // goes with every file in it.
        File.Delete(Shipped);
        File.Move(Kept, Shipped);
        Directory.Delete(dir, true);
    }

    /// <summary>A new connection of the type Database's methods take (the OleDb stand-in), found
    /// through one of them: var m = Database.CaricaProgetti; var conn = Connection(m);</summary>
    static T Connection<T>(Func<T, int, DataSet> method) where T : new() => new T();

    static Tag_RAM_Globale NewRam(int solution)
    {
        // A model over new global data, with only the solution id set; the save jobs read it from
        // ram.Soluzione.
        var ram = new Tag_RAM_Globale(new globaldatatype());
        ram.Soluzione.ID_SOLUZIONE = solution;
        return ram;
    }

    /// <summary>
    /// Joins the recorded box texts into the failure message, so a failed assertion shows what the
    /// code reported.
    /// </summary>
    void NoMessages() => Assert.True(messages.Count == 0, "Message boxes: " + string.Join(" | ", messages));

    /// <summary>
    /// Only the first table of the DataSet is taken, as each loader here returns one.
    /// </summary>
    static DataRow[] Rows(DataSet ds) => ds.Tables[0].Rows.Cast<DataRow>().ToArray();

    [Fact]
    public void ProjectsSaveListAndDelete()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        // GetMaxID gives 1 here. Yet the saved project gets id 2, and afterwards GetMaxID gives 3,
        // the highest id plus one.
        Assert.Equal(1, Database.GetMaxID(conn, "TBL_PROGETTI", "ID_PROGETTO"));
        var ram = NewRam(-1);
        ram.Soluzione.ID_TIPO = 1;
        // An apostrophe, a question mark and a leading @ would break a query built by joining text
        // or read as parameter markers, so they must come back unchanged.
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
        // Listing by type 2 gives nothing, because the project was saved with ID_TIPO 1.
        Assert.Empty(Rows(Database.CaricaProgetti(conn, 2)));

        Assert.True(Database.ElminaProgetto(2, conn));
        Assert.Empty(Rows(Database.CaricaProgetti(conn, 1)));
        NoMessages();
    }

    [Fact]
    public void DevicesAndCommonLinesSaveThenLoad()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        var ram = NewRam(4);
        // A ref local, so the settings below change the device inside ram.
        ref var dev = ref ram.LanCluster[0].Nodo[1].LoopModulePrg[0].LoopPrg[1].Device[5];
        dev.CommonLinePrg.Flags.Enrolled = 0x10;
        // 3000000000 is above int.MaxValue (2147483647), so the serial must be stored and read as
        // an unsigned 32-bit value.
        dev.SerialNumber = 3000000000;
        dev.Group = 7;
        dev.Disegnato = true;
        dev.X = 12;
        dev.CommonLinePrg.Label = "Corridoio 'B'";
        dev.CommonLinePrg.Zona = 300;
        // One slot per common line, 241 in all; only slot 5 is filled, and slot 4 is read back to
        // check what an unsaved slot gives.
        var lines = new T_CommonLinePrg[241];
        lines[5] = dev.CommonLinePrg;
        Assert.True(Database.SaveDEVICE(ref ram, 0, 1, 0, 1, conn));
        Assert.True(Database.SaveCOMMONLINES(lines, 4, 0, 1, 0, 1, 1, 0, conn));
        // Saving again replaces the rows rather than adding to them.
        Assert.True(Database.SaveDEVICE(ref ram, 0, 1, 0, 1, conn));
        Assert.True(Database.SaveCOMMONLINES(lines, 4, 0, 1, 0, 1, 1, 0, conn));

        var back = NewRam(4);
        Assert.True(Database.LoadDevice(ref back, 4, 0, 1, 0, 1, conn));
        var loaded = new T_CommonLinePrg[241];
        Assert.True(Database.LoadCommonLineS(ref loaded, 4, 0, 1, 0, 1, 1, 0, conn));
        var got = back.LanCluster[0].Nodo[1].LoopModulePrg[0].LoopPrg[1].Device[5];
        Assert.Equal(3000000000u, got.SerialNumber);
        Assert.Equal(7, got.Group);
        Assert.True(got.Disegnato);
        Assert.Equal(12, got.X);
        Assert.Equal("Corridoio 'B'", loaded[5].Label);
        Assert.Equal(300, loaded[5].Zona);
        Assert.Equal(0x10, loaded[5].Flags.Enrolled);
        // An unsaved slot loads with a null label, not an empty string.
        Assert.Null(loaded[4].Label);
        NoMessages();
    }

    [Fact]
    public void SounderArchiveCopyFilesAndDelete()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        // The built-in archive FormArchivio lists: file system 0, one Empty zone per id 0..249.
        var fs = Rows(Database.LoadSIRENA_FS(0, "FILESYSTEM", conn, -1)).Single();
        Assert.Equal(0, fs[1]);
        // The file-system code is read as a string of at least four characters.
        Assert.True(((string)fs["FS_CODE"]).Length >= 4);
        var files = Database.LoadSIRENA_FS(0, "FILE", conn, 0).Tables[0];
        // Files of file system 0 must be ids 0 to 249 in that order.
        Assert.Equal(Enumerable.Range(0, 250), files.Rows.Cast<DataRow>().Select(r => (int)r["FILE_ID"]));
        Assert.All(files.Rows.Cast<DataRow>(), r => Assert.Equal("Empty", r["TYPE"]));

        // A project's copy (FormProgetto.SalvaProgettoSirena): rows restamped with the project.
        files.Rows[3]["TYPE"] = "Tone";
        // The whole FILE table of the archive, with row 3 changed, is saved under project 7;
        // loading it back gives 250 rows with the project id replaced.
        Assert.True(Database.SaveSIRENA_FS(7, "FILE", conn, files, 0));
        var copy = Database.LoadSIRENA_FS(7, "FILE", conn, 0).Tables[0];
        Assert.Equal(250, copy.Rows.Count);
        Assert.Equal("Tone", copy.Select("FILE_ID=3")[0]["TYPE"]);
        Assert.All(copy.Rows.Cast<DataRow>(), r => Assert.Equal(7, r["ID_PROGETTO"]));
        var bins = new DataSet();
        bins.Tables.Add("FILE_BIN");
        bins.Tables[0].Columns.Add("FILE_ID", typeof(int));
        bins.Tables[0].Columns.Add("FILE_BIN", typeof(byte[]));
        bins.Tables[0].Rows.Add(3, new byte[] { 0x80, 0x00, 0xFF, 0x7F });
        bins.Tables[0].Rows.Add(4, new byte[0]);
        Assert.True(Database.SaveFILEBIN(7, conn, bins, 0));
        var binRows = Database.LoadSIRENA_FS(7, "FILE_BIN", conn, 0).Tables[0];
        Assert.Equal(new byte[] { 0x80, 0x00, 0xFF, 0x7F }, binRows.Select("FILE_ID=3")[0]["FILE_BIN"]);
        // An empty array is stored and read back as the one byte 0. A null saved through the other
        // overload reads back as null, as FileBinSaveThenLoad shows.
        Assert.Equal(new byte[] { 0 }, binRows.Select("FILE_ID=4")[0]["FILE_BIN"]);

        // Every sounder table is cleared for project 7; FILE and FILE_BIN are then checked empty
        // with -1 as the file-system argument.
        foreach (var t in new[] { "FILE", "FILESYSTEM", "SEQUENCE_SLOT", "TONE_SLOT", "FILE_BIN" })
            Assert.True(Database.EliminaSIRENA_FS(7, t, conn));
        Assert.Empty(Rows(Database.LoadSIRENA_FS(7, "FILE", conn, -1)));
        Assert.Empty(Rows(Database.LoadSIRENA_FS(7, "FILE_BIN", conn, -1)));
        // The built-in archive (project 0) is never deleted.
        Assert.True(Database.EliminaSIRENA_FS(0, "FILE", conn));
        Assert.Equal(250, Database.LoadSIRENA_FS(0, "FILE", conn, 0).Tables[0].Rows.Count);
        NoMessages();
    }

    [Fact]
    public void FileBinSaveThenLoad()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        // 3000 bytes wrapping through the byte cast, e.g. i = 40 gives 280, which is stored as 24,
        // so every byte value appears repeatedly.
        var data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
        Assert.True(Database.SaveFILEBIN(0, 12, conn, data, 0));
        // File 13 is saved with no data at all, to check the null case below.
        Assert.True(Database.SaveFILEBIN(0, 13, conn, null, 0));
        byte[] got = null;
        Assert.True(Database.LoadFILEBIN(0, 12, conn, ref got, 0));
        Assert.Equal(data, got);
        // Nothing saved is stored as the one byte 0x00 and read back as null.
        got = new byte[5];
        Assert.True(Database.LoadFILEBIN(0, 13, conn, ref got, 0));
        Assert.Null(got);
        NoMessages();
    }

    [Fact]
    public void HushArchiveListAndDelete()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        // As FormArchivio lists it: ID in column 0, label in column 1.
        var fs = Rows(Database.LoadSIRENA_FS_HUSH(0, "FILESYSTEM_HS", conn, 1, 1)).Single();
        Assert.Equal(1, fs[0]);
        Assert.Equal("HUSH", fs[1]);
        // 12 languages, 120 sequences, 191 resources and 191 files are the HUSH archive's rows.
        Assert.Equal(12, Rows(Database.LoadSIRENA_FS_HUSH(0, "LANGUAGE_HS", conn, 1, 1)).Length);
        Assert.Equal(120, Rows(Database.LoadSIRENA_FS_HUSH(0, "SEQUENCE_HS", conn, 1, 1)).Length);
        Assert.Equal(191, Rows(Database.LoadSIRENA_FS_HUSH(0, "RESOURCE_HS", conn, 1, 1)).Length);
        Assert.Equal(191, Rows(Database.LoadSIRENA_FS_HUSH(0, "FILE_HS", conn, 1, 1)).Length);

        foreach (var t in new[] { "FILESYSTEM_HS", "LANGUAGE_HS", "RESOURCE_HS", "SEQUENCE_HS", "SEQ_SLOT_HS", "FILE_HS" })
            Assert.True(Database.EliminaHUSH_FS(1, t, conn));
        Assert.Empty(Rows(Database.LoadSIRENA_FS_HUSH(0, "FILESYSTEM_HS", conn, 1, 1)));
        Assert.Empty(Rows(Database.LoadSIRENA_FS_HUSH(0, "RESOURCE_HS", conn, 1, 1)));
        NoMessages();
    }

    [Fact]
    public void UsersSaveLoadUpdateAndDelete()
    {
        // The user jobs take no connection. The RQP update below, made through a connection on
        // PathDataDB, shows up in CaricaDatasetUtente, so both work on that file: the fresh copy
        // the constructor put in place.
        var ram = NewRam(1);
        ram.User[0] = new T_User { isPresent = true, Username = "admin", Password = "admin", LVLUSER = "AM", Pin_Panel = "", RQP = "" };
        ram.User[3] = new T_User { isPresent = true, Username = "mario", Password = "p'w?", LVLUSER = "US", Pin_Panel = "1234", RQP = "x" };
        Assert.True(Database.SalvaUtente(ram));
        var mario = Rows(Database.CaricaDatasetUtente("mario")).Single();
        Assert.Equal(3, mario["IDUSER"]);
        // The user in array slot 3 gets IDUSER 3, and its encrypted fields decrypt to the id as
        // three digits followed by the value, here "003" + "p'w?".
        Assert.Equal("003p'w?", AnchiseFunction.DecryptString((string)mario["PWD"]));
        Assert.Equal("0031234", AnchiseFunction.DecryptString((string)mario["PIN_PANEL"]));
        // LEVEL_SW decrypts to the id prefix followed by 50 zeros.
        Assert.Equal("003" + new string('0', 50), AnchiseFunction.DecryptString((string)mario["LEVEL_SW"]));
        // An empty name lists every user: admin and mario.
        Assert.Equal(2, Rows(Database.CaricaDatasetUtente("")).Length);

        Assert.True(Database.InserisciUtente("luigi", "pw", "AD", "99"));
        var luigi = Rows(Database.CaricaDatasetUtente("luigi")).Single();
        // luigi takes id 4, one past mario's 3. Its PWD reads back as given, without the id prefix
        // the slot-based save adds.
        Assert.Equal(4, luigi["IDUSER"]);
        Assert.Equal("pw", luigi["PWD"]);
        Assert.True(Database.UpdateUtente("luigi", "pw2", "US", 4));
        Assert.Equal("pw2", Rows(Database.CaricaDatasetUtente("luigi")).Single()["PWD"]);

        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", DrasaliaGeneral.PathDataDB(), true));
        Assert.True(Database.UpdateUSER_RQP("rq", 3, conn));
        Assert.True(Database.UpdateLSTL(3, conn));
        int last = -1;
        // UpdateLSTL stored user 3, and LoadLSTL must return that id through its ref argument.
        Assert.True(Database.LoadLSTL(ref last, conn));
        Assert.Equal(3, last);
        conn.Close();
        Assert.Equal("003rq", AnchiseFunction.DecryptString((string)Rows(Database.CaricaDatasetUtente("mario")).Single()["RQP"]));

        Assert.True(Database.EliminaUtente("mario", 3));
        Assert.Empty(Rows(Database.CaricaDatasetUtente("mario")));
        // Two again: admin and luigi remain after mario is deleted.
        Assert.Equal(2, Rows(Database.CaricaDatasetUtente("")).Length);
        NoMessages();
    }

    [Fact]
    public void LanguageAndReportHeaderSaveThenLoad()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        string lingua = null;
        Assert.True(Database.LoadLanguage(ref lingua, conn));
        // The copy starts with English.str, so the update must show as a change.
        Assert.Equal("English.str", lingua);
        Assert.True(Database.UpdateLanguage("italiano.str", conn));
        Assert.True(Database.LoadLanguage(ref lingua, conn));
        Assert.Equal("italiano.str", lingua);

        var ram = NewRam(1);
        ram.Report_Int = new Tag_RAM_Globale.T_Report_Int { Int1 = "Ditta", Int2 = "Via 'Roma' 1", Int3 = "?", Int4 = "", Int5 = "tel", File = new byte[] { 0x89, 0x50, 0x4E, 0x47 } };
        Assert.True(Database.SaveReportInt(ref ram, conn, 1));
        // Saving the same header twice must still succeed, and the load must return one consistent
        // set of values.
        Assert.True(Database.SaveReportInt(ref ram, conn, 1));
        var back = NewRam(1);
        Assert.True(Database.LoadReportInt(ref back, 1, conn));
        Assert.Equal(ram.Report_Int.Int2, back.Report_Int.Int2);
        Assert.Equal("?", back.Report_Int.Int3);
        Assert.Equal(ram.Report_Int.File, back.Report_Int.File);
        NoMessages();
    }

    [Fact]
    public void CurrentVersionIsNotUpgradedAgain()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        // The shipped database is current: FormMain_Load's UpdateDatabase("1.03") changes nothing.
        Database.UpdateDatabase("1.03", conn);
        // DatabaseVersion is private and static, so it is reached by reflection and called with
        // the connection.
        var version = typeof(Database).GetMethod("DatabaseVersion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Assert.Equal("1.03", version.Invoke(null, new object[] { conn }));
        // The file count staying 250 shows the call added no rows to the archive.
        Assert.Equal(250, Database.LoadSIRENA_FS(0, "FILE", conn, -1).Tables[0].Rows.Count);
        NoMessages();
    }

    [Fact]
    public void UpgradeFromVersion1_00ReachesVersion1_03()
    {
        // The steps read their data files from Application.StartupPath\Data: the test runs in a
        // child run started from the tests' folder. That run puts the shipped database back
        // itself, so it is kept again for this run's Dispose.
        try { if (MainWindowDriver.RieseguiNellaCartella(classe: nameof(DatabaseTests))) return; }
        finally { if (!File.Exists(Kept)) File.Copy(Shipped, Kept); }
        // A database as version 1.00 left it: without what the steps create (the HUSH tables, the
        // FILESYSTEM columns MODELS and DESCRIPTION; file systems 2 and 8 the shipped one lacks).
        FormsTests.Sql(file, "UPDATE ApplicationSetting SET VersioneDB = @p0 WHERE IDAS = @p1;\n"
            + "DROP TABLE FILE_HS; DROP TABLE FILESYSTEM_HS; DROP TABLE RESOURCE_HS;\n"
            + "DROP TABLE SEQ_SLOT_HS; DROP TABLE SEQUENCE_HS; DROP TABLE LANGUAGE_HS;\n"
            + "ALTER TABLE FILESYSTEM DROP COLUMN MODELS; ALTER TABLE FILESYSTEM DROP COLUMN DESCRIPTION;\n", "1.00", 1);
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));

        // As FormMain_Load after the login.
        Database.UpdateDatabase("1.03", conn);

        // The version is read straight from the file with plain SQL, not through Database.
        Assert.Equal("1.03", FormsTests.Sql(file, "SELECT VersioneDB FROM ApplicationSetting;"));
        var fs = Database.LoadSIRENA_FS(0, "FILESYSTEM", conn, -1).Tables[0];
        // The upgrade steps must add file systems 2 and 8 beside 0, sorted here because the row
        // order is not fixed.
        Assert.Equal(new[] { 0, 2, 8 }, fs.Rows.Cast<DataRow>().Select(r => (int)r["FS_ID"]).OrderBy(i => i));
        Assert.StartsWith("ES1030", (string)fs.Select("FS_ID=2")[0]["MODELS"]);
        Assert.StartsWith("0, SILENCE", (string)fs.Select("FS_ID=2")[0]["DESCRIPTION"]);
        Assert.Equal(250, Rows(Database.LoadSIRENA_FS(0, "FILE", conn, 2)).Length);
        Assert.Equal(250, Rows(Database.LoadSIRENA_FS(0, "FILE", conn, 8)).Length);
        Assert.Equal("HUSH", Rows(Database.LoadSIRENA_FS_HUSH(0, "FILESYSTEM_HS", conn, 1, 1)).Single()[1]);
        Assert.Equal(12, Rows(Database.LoadSIRENA_FS_HUSH(0, "LANGUAGE_HS", conn, 1, 1)).Length);
        Assert.Equal(191, Rows(Database.LoadSIRENA_FS_HUSH(0, "RESOURCE_HS", conn, 1, 1)).Length);
        // and the HUSH view opens it (its tables as the upgrade created them)
        Assert.Equal(12, new T_HushFileSystem(file, 1).Get_Languages().Count);
        NoMessages();
    }

    /// <summary>A panel installation with a value in several of the tables the whole-programming
    /// save writes: project, cluster, panel, zone, group, LAN (a 32-bit unsigned address, an enum),
    /// an enrolled loop with one device and its common line.</summary>
    static Tag_RAM_Globale Installation(int solution)
    {
        var ram = NewRam(solution);
        ram.Soluzione.ID_TIPO = 1;
        ram.Soluzione.DESCRIZIONE = "Impianto";
        ram.LanCluster[0].IsPresente = true;
        ram.LanCluster[0].Label = "Cluster A";
        ref var node = ref ram.LanCluster[0].Nodo[1];
        node.IsPresente = true;
        node.Panel.Label = "Centrale 'uno'";
        node.Zone[3].Label = "Zona ?";
        node.Gruppi[2].Label = "Gruppo 2";
        // A value above int range in an unsigned 32-bit field, which the save must keep whole.
        node.Lan.LanConfig.ip = 0xC0A80101;
        // The enum is set from its underlying value 2 and compared the same way.
        node.Lan.LanServices.email.ssl = (T_SSL_Mode)2;
        node.LoopModulePrg[0].BoardCfg.BoardCfg_Flags.Enrolled = 1;
        node.LoopModulePrg[0].LoopPrg[0].Device[7].CommonLinePrg.Flags.Enrolled = 0x10;
        node.LoopModulePrg[0].LoopPrg[0].Device[7].CommonLinePrg.Label = "Sala";
        // 4000000000 exceeds int.MaxValue, so the serial tests unsigned storage in the
        // whole-programming save.
        node.LoopModulePrg[0].LoopPrg[0].Device[7].SerialNumber = 4000000000;
        return ram;
    }

    static void AssertInstallation(Tag_RAM_Globale back)
    {
        Assert.Equal("Impianto", back.Soluzione.DESCRIZIONE);
        Assert.True(back.LanCluster[0].IsPresente);
        Assert.Equal("Cluster A", back.LanCluster[0].Label);
        var node = back.LanCluster[0].Nodo[1];
        Assert.True(node.IsPresente);
        Assert.Equal("Centrale 'uno'", node.Panel.Label);
        Assert.Equal("Zona ?", node.Zone[3].Label);
        Assert.Equal("Gruppo 2", node.Gruppi[2].Label);
        Assert.Equal(0xC0A80101, node.Lan.LanConfig.ip);
        Assert.Equal((T_SSL_Mode)2, node.Lan.LanServices.email.ssl);
        Assert.Equal(1, node.LoopModulePrg[0].BoardCfg.BoardCfg_Flags.Enrolled);
        Assert.Equal("Sala", node.LoopModulePrg[0].LoopPrg[0].Device[7].CommonLinePrg.Label);
        Assert.Equal(4000000000u, node.LoopModulePrg[0].LoopPrg[0].Device[7].SerialNumber);
        // Node 2 is never set, so it must stay absent after a load.
        Assert.False(back.LanCluster[0].Nodo[2].IsPresente);
    }

    [Fact]
    public void ProgrammingSaveLoadAndDelete()
    {
        var ram = Installation(5);
        var pb = new ProgressBar();
        var lbl = new Label();
        // SaveProgrammazione takes no connection; the SQL below on Shipped changes what the next
        // load returns, so the programming is written to that copy.
        Database.SaveProgrammazione(ref ram, ref pb, ref lbl, new globaldatatype());
        NoMessages();
        // an SMS command of 10 two-byte characters keeps to its 10 bytes: the first 5
        FormsTests.Sql(Shipped, "UPDATE CMDSMS SET TEXT=@p0 WHERE ID_SOLUZIONE=5 AND ID_CMDSMS=1", new string('\u00e0', 10));

        var back = NewRam(0);
        pb = new ProgressBar();
        Database.LoadProgrammazione(ref back, 5, ref pb, ref lbl, new globaldatatype());
        NoMessages();
        AssertInstallation(back);
        // U+00E0 takes two bytes in UTF-8, so 10 characters make 20 bytes. The 10-byte field keeps
        // the first 10 bytes, which are 5 whole characters, and the zero padding is trimmed.
        Assert.Equal(new string('\u00e0', 5), System.Text.Encoding.UTF8.GetString(back.LanCluster[0].Nodo[1].Dialer.SmsCmdx[1].Text).TrimEnd('\0'));
        Assert.Empty(Rows(Database.LoadSOLUZIONI(back)));

        Database.EliminaProgrammazione(ref back, 5);
        NoMessages();
        var gone = NewRam(0);
        pb = new ProgressBar();
        Database.LoadProgrammazione(ref gone, 5, ref pb, ref lbl, new globaldatatype());
        // After deletion, loading solution 5 leaves both node 1 and cluster 0 absent.
        Assert.False(gone.LanCluster[0].Nodo[1].IsPresente);
        Assert.False(gone.LanCluster[0].IsPresente);
        NoMessages();
    }

    [Fact]
    public void ProgrammingOfMoreThanTwentyPanelsIsSaved()
    {
        var ram = Installation(7);
        // Nodes 2 to 22 are added to node 1, so 22 panels are present; node 22 must come back.
        for (int n = 2; n <= 22; n++)
        {
            DrasaliaGeneral.inizailizzaNodo(ref ram.LanCluster[0].Nodo[n], new globaldatatype());
            ram.LanCluster[0].Nodo[n].IsPresente = true;
        }
        var pb = new ProgressBar();
        var lbl = new Label();
        Database.SaveProgrammazione(ref ram, ref pb, ref lbl, new globaldatatype());
        NoMessages();

        var back = NewRam(0);
        pb = new ProgressBar();
        Database.LoadProgrammazione(ref back, 7, ref pb, ref lbl, new globaldatatype());
        Assert.True(back.LanCluster[0].Nodo[22].IsPresente);
        NoMessages();
    }

    [Fact]
    public void ProgrammingImportFromAnotherFile()
    {
        // An exported file holds its programming as the solution below SOLUZIONI's next id: 0
        // when SOLUZIONI is empty.
        var ram = Installation(0);
        var pb = new ProgressBar();
        var lbl = new Label();
        Database.SaveProgrammazione(ref ram, ref pb, ref lbl, new globaldatatype());
        var exported = Path.Combine(dir, "export.loop");
        // The copy is taken after the save, so the exported file holds solution 0. The deletion
        // below leaves only that file to import from.
        File.Copy(Shipped, exported);
        Database.EliminaProgrammazione(ref ram, 0);

        var back = NewRam(0);
        pb = new ProgressBar();
        Database.ImportProgrammazione(ref back, 0, ref pb, ref lbl, new globaldatatype(), exported);
        NoMessages();
        AssertInstallation(back);
    }

    [Fact]
    public void WalkTestSaveListLoadAndDelete()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        var ram = NewRam(3);
        var log = ram.LanCluster[0].Nodo[1].Logger.Elements;
        for (int i = 0; i < 4; i++)
        {
            log[i].EventId = (byte)(10 + i);
            log[i].Point = (ushort)(100 + i);
            log[i].PanelLabel = "Centrale";
            log[i].PointLabel = "Punto ?" + i;
            log[i].TimeDate = 4000000000u + (uint)i;
        }
        // Slots 1 and 2 of the log, saved as one walk test.
        Assert.True(Database.SaveWALKTEST(ref ram, 0, 1, conn, 1, 3, "Prova 'A'", 3500000000u));
        var head = Rows(Database.LoadWalk_TEST_Testata(ref ram, 3, 0, 1, 0, 0, conn)).Single();
        Assert.Equal("Prova 'A'", head["LABEL"]);
        // The walk test's id is read from its header row and used for the detail load and the
        // delete.
        int id = Convert.ToInt32(head["ID_WALKTEST"]);
        var rows = Rows(Database.LoadWALKTEST(ref ram, 0, 1, conn, (uint)id, "Prova 'A'", 3500000000u));
        Assert.Equal(new[] { 11, 12 }, rows.Select(r => Convert.ToInt32(r["ID_EVENT"])).OrderBy(x => x));
        var first = rows.Single(r => Convert.ToInt32(r["ID_EVENT"]) == 11);
        Assert.Equal("Punto ?1", first["POINT_LABEL"]);
        Assert.Equal(4000000001u, Convert.ToUInt32(first["TIMEDATE"]));

        Assert.True(Database.DeleteWALKTEST(ref ram, 0, 1, conn, id, 3500000000u));
        Assert.Empty(Rows(Database.LoadWalk_TEST_Testata(ref ram, 3, 0, 1, 0, 0, conn)));
        NoMessages();
    }

    [Fact]
    public void DeviceTestSaveListLoadAndDelete()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        var ram = NewRam(3);
        ref var lamp = ref ram.LanCluster[0].Nodo[1].LoopModulePrg[0].DeviceInfoBackup[1].Lamp[9];
        lamp.Status = 2;
        lamp.Autonomy = 90;
        lamp.DeployDateTime = 4100000000;
        var grid = new DataSet();
        var t = grid.Tables.Add();
        // Every grid column is text, as a grid built from strings gives it; the job reads the date
        // and number columns from that text.
        foreach (var c in new[] { "Address", "NModule", "NLoop", "DataNow", "ContaAllarmi", "Contaminazione", "Tipo", "Diagnosi", "Sorveglianza", "Anomalie", "Azioni", "DataNext", "RepairPart" })
            t.Columns.Add(c);
        var now = new DateTime(2026, 3, 1, 10, 0, 0);
        // Address 9 on loop 1 of module 0 matches Lamp[9] of DeviceInfoBackup[1]; the lamp values
        // checked below must come from that slot.
        t.Rows.Add("9", "0", "1", now.ToString(), "3", "1", "Lampada", "ok", "s", "nessuna", "?", now.AddYears(1).ToString(), "batteria");
        // The last argument, 2, is the test type, read back as TIPOTEST.
        Assert.True(Database.SaveDEVICE_TEST(ref ram, 0, 1, 0, 1, conn, grid, 2));

        var head = Rows(Database.LoadDevice_TEST_Testata(ref ram, 3, 0, 1, 0, 1, conn)).Single();
        Assert.Equal(2, Convert.ToInt32(head["TIPOTEST"]));
        uint saved = Convert.ToUInt32(head["SAVEDATETIME"]);
        var row = Rows(Database.LoadDevice_TEST(ref ram, 3, 0, 1, 0, 1, saved, 2, conn)).Single();
        Assert.Equal(9, Convert.ToInt32(row["ID_DEVICE"]));
        Assert.Equal(4100000000u, Convert.ToUInt32(row["DEPLOYDATETIME"]));
        Assert.Equal(90, Convert.ToInt32(row["AUTONOMY"]));
        Assert.Equal("Lampada", row["TIPO"]);
        Assert.Equal("?", row["AZIONI"]);
        Assert.Equal("batteria", row["REPAIRPART"]);
        // NEXTDATETIME must equal DateTimeToSeconds(1, …) of DataNext after its trip through the
        // grid's text.
        Assert.Equal(AnchiseFunction.DateTimeToSeconds(1, now.AddYears(1)), Convert.ToUInt32(row["NEXTDATETIME"]));

        Assert.True(Database.DeleteDevice_TEST(ref ram, 3, 0, 1, 0, 1, saved, 2, conn));
        Assert.Empty(Rows(Database.LoadDevice_TEST_Testata(ref ram, 3, 0, 1, 0, 1, conn)));
        NoMessages();
    }

    [Fact]
    public void ChecklistsSaveThenLoad()
    {
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        var ram = NewRam(3);
        ref var a = ref ram.LanCluster[0].Nodo[1].ListaControlloInizialePrg;
        a.presente = 1;
        a.DataDa = 4000000000;
        a.Collettiva = 1;
        a.A2Check18 = 1;
        a.A4AsdTime = 5;
        a.CommRag = "Ditta 'X'";
        a.Note1 = "?";
        a.A3Note = "nota A3";
        ref var b = ref ram.LanCluster[0].Nodo[1].ListaControlloInizialeBPrg;
        b.presente = 1;
        b.Difformita = 1;
        b.A2Check13 = 1;
        b.CommRag = "Ditta B";
        b.A4Note = "nota B";
        // An id of -1 saves each list as a new one; the headers then give the ids they were stored
        // under.
        Assert.True(Database.SaveLISTACONTROLLOINIZIALE(ref ram, 0, 1, -1, conn));
        Assert.True(Database.SaveLISTACONTROLLOINIZIALE_B(ref ram, 0, 1, -1, conn));

        int idA = Convert.ToInt32(Rows(Database.LoadLISTACONTROLLOINIZIALE_TESTATA(ref ram, 0, 1, conn)).Single()["ID_LISTA"]);
        int idB = Convert.ToInt32(Rows(Database.LoadLISTACONTROLLOINIZIALE_B_TESTATA(ref ram, 0, 1, conn)).Single()["ID_LISTA"]);
        Assert.Single(Rows(Database.LoadLISTACONTROLLOINIZIALE_DATASET(ref ram, 0, 1, conn)));
        Assert.Single(Rows(Database.LoadLISTACONTROLLOINIZIALE_B_DATASET(ref ram, 0, 1, conn)));
        var back = NewRam(3);
        Assert.True(Database.LoadLISTACONTROLLOINIZIALE(ref back, 0, 1, idA, conn));
        Assert.True(Database.LoadLISTACONTROLLOINIZIALE_B(ref back, 0, 1, idB, conn));
        var la = back.LanCluster[0].Nodo[1].ListaControlloInizialePrg;
        Assert.Equal(1, la.presente);
        Assert.Equal(4000000000u, la.DataDa);
        Assert.Equal(1, la.Collettiva);
        Assert.Equal(1, la.A2Check18);
        Assert.Equal(5, la.A4AsdTime);
        Assert.Equal("Ditta 'X'", la.CommRag);
        Assert.Equal("?", la.Note1);
        Assert.Equal("nota A3", la.A3Note);
        var lb = back.LanCluster[0].Nodo[1].ListaControlloInizialeBPrg;
        Assert.Equal(1, lb.Difformita);
        Assert.Equal(1, lb.A2Check13);
        Assert.Equal("Ditta B", lb.CommRag);
        Assert.Equal("nota B", lb.A4Note);

        // Saving an existing list with presente cleared deletes it.
        ram.LanCluster[0].Nodo[1].ListaControlloInizialePrg.presente = 0;
        Assert.True(Database.SaveLISTACONTROLLOINIZIALE(ref ram, 0, 1, idA, conn));
        Assert.Empty(Rows(Database.LoadLISTACONTROLLOINIZIALE_TESTATA(ref ram, 0, 1, conn)));
        NoMessages();
    }

    [Fact]
    public void ConnectionAndQueryErrorsTakeTheCodesErrorPaths()
    {
        // Jet opens only an existing file: ApriChiudiConnessione shows why and returns false,
        // and no empty database is left behind.
        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        var missing = Path.Combine(dir, "manca.mdb");
        Assert.False(Database.ApriChiudiConnessione(ref conn, "", "", missing, true));
        Assert.Contains("manca.mdb", Assert.Single(messages));
        Assert.False(File.Exists(missing));
        messages.Clear();

        // GetMaxID gives 1 on any error; a loader shows the error and returns null.
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", file, true));
        Assert.Equal(1, Database.GetMaxID(conn, "[NESSUNA]", "ID"));
        NoMessages();
        Assert.Null(Database.LoadSIRENA_FS(0, "NESSUNA", conn, 0));
        Assert.Contains("NESSUNA", Assert.Single(messages));
        messages.Clear();
        conn.Close();

        // Jet's compaction engine is not here: the failure is shown
        Database.Compatta();
        Assert.Single(messages);
        messages.Clear();
    }

    /// <summary>Puts a value in every field of a struct (first three elements of each array of
    /// records, every byte of a byte array as a letter), small enough for any column.</summary>
    static void Fill(object o, ref int n)
    {
        // Public instance fields only; each one gets a scalar value, a filled array or a
        // recursively filled struct.
        foreach (var f in o.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            var v = Value(f.FieldType, ref n);
            // Strings, bools, enums and primitives take the value at once; other fields go on to
            // the array and struct cases.
            if (v != null) { f.SetValue(o, v); continue; }
            // Only one-dimensional arrays that already exist are filled; a null field fails the
            // pattern and is left alone.
            if (f.FieldType.IsArray && f.GetValue(o) is Array a && a.Rank == 1)
            {
                var et = f.FieldType.GetElementType();
                // Byte arrays are filled over their whole length and other arrays only in their
                // first three elements, which keeps large record tables cheap to fill and compare.
                for (int i = 0; i < (et == typeof(byte) ? a.Length : Math.Min(a.Length, 3)); i++)
                {
                    // Bytes cycle through 'a' to 'z' as n grows, e.g. n = 27 gives 'b'.
                    var ev = et == typeof(byte) ? (byte)('a' + n++ % 26) : Value(et, ref n);
                    // A struct element is taken out as a boxed copy, filled, and written back by
                    // SetValue below; filling it in place is not possible.
                    if (ev == null && et.IsValueType) { ev = a.GetValue(i); Fill(ev, ref n); }
                    if (ev != null) a.SetValue(ev, i);
                }
            }
            else if (f.FieldType.IsValueType && !f.FieldType.IsPrimitive)
            {
                // The nested struct is boxed, filled and set back, because changes to a boxed copy
                // reach o only through SetValue.
                var b = f.GetValue(o);
                Fill(b, ref n);
                f.SetValue(o, b);
            }
        }
    }

    static object Value(Type t, ref int n)
    {
        // n advances on every call, so consecutive fields get different values.
        n++;
        if (t == typeof(string)) return "s" + n;
        if (t == typeof(bool)) return true;
        if (t.IsEnum) return Enum.ToObject(t, 1);
        // Primitives take n modulo 250 plus 1, always 1 to 250, small enough for a byte column: n
        // = 251 gives 2.
        if (t.IsPrimitive) return Convert.ChangeType(n % 250 + 1, t);
        return null;
    }

    /// <summary>Rows of the stand-in's own query (tests can't name its adapter type).</summary>
    static DataTable Query(object conn, string sql)
    {
        // The adapter type is looked up by name in the connection's own assembly and driven by
        // reflection, because the tests can't name it.
        var adapter = conn.GetType().Assembly.GetType("System.Data.OleDb.OleDbDataAdapter");
        var ds = new DataSet();
        adapter.GetMethod("Fill", new[] { typeof(DataSet) }).Invoke(Activator.CreateInstance(adapter, sql, conn), new object[] { ds });
        return ds.Tables[0];
    }

    [Fact]
    public void ProgrammingLoadedBackSavesTheSameRowsInEveryTable()
    {
        var ram = Installation(5);
        // The node is boxed so Fill can set its fields by reflection; the filled box is unboxed
        // back into the array below.
        object node = ram.LanCluster[0].Nodo[1];
        int n = 0;
        Fill(node, ref n);
        ram.LanCluster[0].Nodo[1] = (T_Nodo)node;
        ref var filled = ref ram.LanCluster[0].Nodo[1];
        // Values as a panel holds them where the code gives a field a meaning: code digits
        // 0..9, SMS command texts of up to 10 characters; equation 0's first term is fixed.
        foreach (var codes in filled.CodiciList.CodeOfCode)
            foreach (var code in codes.Codici)
                for (int i = 0; i < code.Digit.Length; i++) code.Digit[i] = (byte)(i + 1);
        // Every SMS command text keeps only its first 10 bytes; the rest is cleared to zero.
        foreach (var sms in filled.Dialer.SmsCmdx) Array.Clear(sms.Text, 10, sms.Text.Length - 10);
        filled.Equation[0].EquationItem[0].itype = 240;
        filled.Equation[0].EquationItem[0].ivalue = 5;
        filled.LoopModulePrg[0].BoardCfg.BoardCfg_Flags.Enrolled = 1;
        filled.Extinguish[0].BoardCfg.BoardCfg_Flags.Enrolled = 1;
        // The first three devices of loop 1 are enrolled, so their common lines are saved too.
        for (int d = 0; d < 3; d++) filled.LoopModulePrg[0].LoopPrg[1].Device[d].CommonLinePrg.Flags.Enrolled = 0x10;
        var pb = new ProgressBar();
        var lbl = new Label();
        Database.SaveProgrammazione(ref ram, ref pb, ref lbl, new globaldatatype());
        var back = NewRam(0);
        pb = new ProgressBar();
        Database.LoadProgrammazione(ref back, 5, ref pb, ref lbl, new globaldatatype());
        // The loaded programming is saved again under solution 6, giving a second set of rows to
        // compare with solution 5's.
        back.Soluzione.ID_SOLUZIONE = 6;
        pb = new ProgressBar();
        Database.SaveProgrammazione(ref back, ref pb, ref lbl, new globaldatatype());
        NoMessages();

        var caricaProgetti = Database.CaricaProgetti;
        var conn = Connection(caricaProgetti);
        Assert.True(Database.ApriChiudiConnessione(ref conn, "", "", Shipped, true));
        var differ = new List<string>();
        int tables = 0;
        // The file is queried through sqlite_master: every table whose definition names
        // ID_SOLUZIONE, except SOLUZIONI itself.
        foreach (DataRow t in Query(conn, "SELECT name FROM sqlite_master WHERE type='table' AND sql LIKE '%[ID_SOLUZIONE]%' AND name<>'SOLUZIONI'").Rows)
        {
            // Each row becomes its values joined by "|" without ID_SOLUZIONE, and the rows are
            // sorted by ordinal comparison, so row order and the solution id can't make two tables
            // differ.
            Func<int, string[]> rows = sol => Query(conn, "SELECT * FROM [" + t[0] + "] WHERE ID_SOLUZIONE=" + sol).Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "ID_SOLUZIONE").Select(c => Convert.ToString(r[c]))))
                .OrderBy(x => x, StringComparer.Ordinal).ToArray();
            var saved = rows(5);
            // Only tables where solution 5 has rows are counted, and more than 40 must have them,
            // so a save that writes little cannot pass by comparing empty tables.
            if (saved.Length > 0) tables++;
            if (!saved.SequenceEqual(rows(6))) differ.Add((string)t[0]);
        }
        conn.Close();
        Assert.True(tables > 40, tables + " tables written");
        Assert.Empty(differ);
    }
}
