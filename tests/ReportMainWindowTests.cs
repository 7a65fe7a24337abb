using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using FireGeniusPro;
using Xunit;
using static FireGeniusPro.DrasaliaGeneral;
using static MainWindowDriver;

/// <summary>
/// The print job of the main window (Stampa on the device list), behind the login, driven by the
/// main-window driver: the header question, the header editor (FormIntReport), the print preview
/// (FormStampe) and what the Crystal Reports stand-in's viewer got. The program's database is
/// put back afterwards.
/// </summary>
[Collection("MainWindow")]
public class ReportMainWindowTests
{
    static readonly string Db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb");

    static ReportMainWindowTests() { ReportTests.BaseDirectoryWithSeparator(); }

    /// <summary>Two enrolled devices on the device list, then Stampa; gives back what the preview got.</summary>
    static ReportDocument PrintDeviceList(MainWindowDriver d, Action<FormIntReport> edit)
    {
        FormMain m = d.Main;
        d.Clicca("tsDispositivi");
        var loop = m._Ram_Globale.LanCluster[m.A[0]].Nodo[m.A[1]].LoopModulePrg[m.A[3]].LoopPrg[m.A[4]];
        loop.Device[5].CommonLinePrg.Flags.Enrolled = 0x10;
        loop.Device[5].CommonLinePrg.Label = "Ingresso";
        loop.Device[9].CommonLinePrg.Flags.Enrolled = 0x10;
        loop.Device[9].CommonLinePrg.Label = "Corridoio";
        ReportDocument doc = null;
        // the question "edit the header?" is answered with RispostaMessaggi
        if (edit != null) d.Quando<FormIntReport>(f => { edit(f); f.btnOk.PerformClick(); });
        d.Quando<FormStampe>(f => { doc = (ReportDocument)f.Controls.OfType<CrystalReportViewer>().Single().ReportSource; f.Close(); });
        d.Clicca("tsStampa");
        return doc;
    }

    static DataRow Header(ReportDocument doc) => doc.Subreports[0].DataSourceTables.Single().Rows.Cast<DataRow>().Single();

    [Fact]
    public void Print_HeaderEdited_GoesIntoTheDiagnosisAndIsLoadedBackAtTheNextStart()
    {
        if (RieseguiNellaCartella(classe: "ReportMainWindowTests")) return;
        File.Copy(Db, Db + ".report", true);
        try
        {
            ReportDocument edited = null, next = null;
            Esegui(d =>
            {
                d.Avvia();
                d.RispostaMessaggi = DialogResult.Yes;
                edited = PrintDeviceList(d, f => { f.textBox1.Text = "Ditta Srl"; f.textBox5.Text = "Tel. 0"; f.txtTitolo.Text = "DIAGNOSI"; });
            });
            Esegui(d =>
            {
                d.Avvia();
                d.RispostaMessaggi = DialogResult.No;
                next = PrintDeviceList(d, null);
            });

            Assert.Equal("ReportDiagnosi", edited.Name);
            Assert.Equal(new[] { "Ingresso", "Corridoio" }, edited.DataSourceTables.Single().Rows.Cast<DataRow>().Select(r => r["Label"]));
            Assert.Equal("DIAGNOSI", ReportTests.Value(edited, "Par0", "Intestazione"));
            // the logo goes in as BMP bytes; the lines, saved, come back at the next start
            Assert.Equal("BM", System.Text.Encoding.ASCII.GetString((byte[])Header(edited)["Img"], 0, 2));
            foreach (ReportDocument doc in new[] { edited, next })
                Assert.Equal(new object[] { "Ditta Srl", "", "", "", "Tel. 0" }, Header(doc).ItemArray.Skip(1));
        }
        finally
        {
            File.Copy(Db + ".report", Db, true);
            File.Delete(Db + ".report");
        }
    }
}
