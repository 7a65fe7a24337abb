using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using FireGeniusPro;
using SounderSequenceManager;
using Xunit;
using static FireGeniusPro.DrasaliaGeneral;

// Every test class shares one X display, Application.OpenForms (each class closes the message
// boxes it finds there) and the program's database file, so the classes run one at a time: in
// parallel a class closed and recorded another's message boxes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The report jobs run FormStampe's own load path (the form is shown, not as a dialog) up to the
/// Crystal Reports stand-in (stubs/CrystalDecisions); what its viewer was given is inspected. A
/// message box the code shows (on the test's thread) is closed and recorded (MainWindowDriver), so nothing blocks.
/// </summary>
[Collection("Reports")]
public class ReportTests : IDisposable
{
    readonly MainWindowDriver closer = new MainWindowDriver();
    List<string> messages => closer.Messaggi;
    readonly List<Form> shown = new List<Form>();

    /// <summary>
    /// FormStampe joins the base directory and "Rpt\..." with no separator, as a started program's
    /// base directory ends with one; the runner's test domain has it without, so it is added
    /// (Mono keeps the setup in SetupInformationNoCopy).
    /// </summary>
    static ReportTests() { BaseDirectoryWithSeparator(); }

    internal static void BaseDirectoryWithSeparator()
    {
        var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
        if (!setup.ApplicationBase.EndsWith("/"))
            setup.ApplicationBase += "/";
    }

    public void Dispose()
    {
        closer.Dispose();
        foreach (Form f in shown) f.Dispose();
    }

    /// <summary>Shows FormStampe for one tipo and gives back the document its viewer got.</summary>
    ReportDocument Print(int tipo, Tag_RAM_Globale ram, globaldatatype dati, DataTable main, List<string> par = null)
    {
        var form = new FormStampe(ram, dati) { tipo = tipo, Titolo = "ELENCO DISPOSITIVI" };
        form.dsMain.Tables.Add(main);
        if (par != null) form.par = par;
        shown.Add(form);
        form.Show();
        return (ReportDocument)form.Controls.OfType<CrystalReportViewer>().Single().ReportSource;
    }

    static DataTable Devices()
    {
        var t = new DataTable("DataFromDGV");
        t.Columns.Add("Address");
        t.Columns.Add("Label");
        t.Rows.Add("001", "Ingresso");
        t.Rows.Add("002", "Corridoio");
        return t;
    }

    static Tag_RAM_Globale Ram()
    {
        var ram = new Tag_RAM_Globale(new globaldatatype());
        ram.Report_Int.Int1 = "Ditta"; ram.Report_Int.Int2 = "Via Roma 1"; ram.Report_Int.Int3 = "";
        ram.Report_Int.Int4 = ""; ram.Report_Int.Int5 = "Tel. 0";
        ram.Report_Int.File = new byte[] { 1, 2, 3 };
        return ram;
    }

    internal static object Value(ReportDocument doc, string name, string report = "") =>
        ((ParameterDiscreteValue)doc.ParameterFields.Find(name, report).CurrentValues[0]).Value;

    /// <summary>String file lines whose caption names its group and argomento ("240.1").</summary>
    static globaldatatype Captions() => BaseTests.DatiConStringhe(Enumerable.Range(0, 64).Select(n => "240." + n + ";;;240;;;" + n + ";;")
        .Concat(Enumerable.Range(0, 11).Select(n => "210." + n + ";;;210;;;" + n + ";;")));

    [Fact]
    public void DiagnosticReportGetsTheDevicesTheHeaderAndItsCaptions()
    {
        var doc = Print(13, Ram(), Captions(), Devices());

        Assert.Empty(messages);
        Assert.Equal("ReportDiagnosi", doc.Name);
        Assert.Equal(new[] { "Ingresso", "Corridoio" }, doc.DataSourceTables.Single().Rows.Cast<DataRow>().Select(r => r["Label"]));
        DataRow header = doc.Subreports[0].DataSourceTables.Single().Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { "Ditta", "Via Roma 1", "", "", "Tel. 0" }, header.ItemArray.Skip(1));
        Assert.Equal(new byte[] { 1, 2, 3 }, header["Img"]);
        Assert.Equal("ELENCO DISPOSITIVI", Value(doc, "Par0", "Intestazione"));
        Assert.Equal("240.1", Value(doc, "P_Address"));
        Assert.Equal("240.9", Value(doc, "P_Tipo"));
        Assert.Equal("240.12", Value(doc, "P_Tensione"));
    }

    [Fact]
    public void EachOtherTipoLoadsItsLayoutWithItsDataAndParameters()
    {
        string[] par(int from, int to) => Enumerable.Range(from, to - from + 1).Select(n => "Par" + n).ToArray();
        string[] lista = { "P_Loop", "P_Address", "P_Identificazione", "P_Label", "P_Tipo", "P_Zona" };
        var expected = new Dictionary<int, (string layout, string[] parameters)>
        {
            { 1, ("ReportLamapde", par(1, 7)) },
            { 2, ("ReportLamapdeFunzionamento", par(1, 7)) },
            { 3, ("ReportLamapdeAutonomia", par(1, 8)) },
            { 4, ("ReportLamapdeVerificaGen", par(1, 8)) },
            { 5, ("ReportLamapdeManutenzione", par(1, 8)) },
            { 6, ("ReportLamapdeRevisione", par(1, 8)) },
            { 7, ("ReportListaDispositivi", lista) },
            { 77, ("ReportListaDispositiviDataServ", lista.Concat(new[] { "P_DataServ" }).ToArray()) },
            { 8, ("ReportLISTACONTROLLOINIZIALE", new string[0]) },
            { 9, ("RptWalkTest", par(1, 8)) },
            { 10, ("ReportLISTACONTROLLOINIZIALE_B", new string[0]) },
            { 11, ("ReportContaminazione", new[] { "P_Address", "P_Loop", "P_Serialnumber", "P_Label", "P_Tipo", "P_Zona", "P_Cotaminazione" }) },
            { 12, ("RptLogger", par(1, 11)) },
            { 14, ("ReportGruppiUscite", par(0, 24)) },
        };
        foreach (var e in expected)
        {
            var doc = Print(e.Key, Ram(), new globaldatatype(), Devices(), new List<string> { "Uscite 1" });
            Assert.Equal(e.Value.layout, doc.Name);
            Assert.Equal(2, doc.DataSourceTables.Single().Rows.Count);
            Assert.Equal("Intestazione", doc.Subreports[0].DataSourceTables.Single().TableName);
            Assert.Equal("ELENCO DISPOSITIVI", Value(doc, "Par0", "Intestazione"));
            Assert.Equal(e.Value.parameters, doc.ParameterFields.Where(f => f.ReportName == "").Select(f => f.Name));
        }
        // Tipo 14 sends its list padded to 25 entries; tipo -1 is the header alone.
        var uscite = Print(14, Ram(), new globaldatatype(), Devices(), new List<string> { "Uscite 1" });
        Assert.Equal("Uscite 1", Value(uscite, "Par0"));
        Assert.Equal("_vuoto", Value(uscite, "Par24"));
        var intestazione = Print(-1, Ram(), new globaldatatype(), Devices());
        Assert.Equal("RptIntestazione", intestazione.Name);
        Assert.Equal("Ditta", intestazione.DataSourceTables.Single().Rows[0]["Stringa1"]);
        Assert.Empty(messages);
    }

    [Fact]
    public void LoggerCaptionsComeFromGroup210WithTheLastTwoSwapped()
    {
        var doc = Print(12, Ram(), Captions(), Devices());

        Assert.Equal("210.0", Value(doc, "Par1"));
        Assert.Equal("210.8", Value(doc, "Par9"));
        Assert.Equal("210.10", Value(doc, "Par10"));
        Assert.Equal("210.9", Value(doc, "Par11"));
    }

    [Fact]
    public void AMissingLayoutIsReportedAndNothingIsShown()
    {
        string layout = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rpt", "ReportDiagnosi.rpt");
        File.Delete(layout + ".away");
        File.Move(layout, layout + ".away");
        try
        {
            Assert.Null(Print(13, Ram(), new globaldatatype(), Devices()));
        }
        finally
        {
            File.Move(layout + ".away", layout);
        }
        Assert.Contains("ReportDiagnosi.rpt", Assert.Single(messages));
    }
}
