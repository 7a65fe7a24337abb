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
/// The print job of the main window (Stampa on the device list of the loop read from the panel
/// stand-in), behind the login, driven by the main-window driver: the header question, the header
/// editor (FormIntReport), the print preview (FormStampe) and what the Crystal Reports stand-in's
/// viewer got. The program's database is
/// put back afterwards.
/// </summary>
[Collection("MainWindow")]
public class ReportMainWindowTests
{
    static readonly string Db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb");

    static ReportMainWindowTests() { ReportTests.BaseDirectoryWithSeparator(); }

    /// <summary>The loop read from the panel stand-in, the device list, then Stampa; gives back what the preview got.</summary>
    static ReportDocument PrintDeviceList(MainWindowDriver d, int porta, Action<FormIntReport> edit)
    {
        d.CollegaTcp(porta);
        d.Clicca("btnLeggiLoop");
        d.Clicca("tsDispositivi");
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
            using (PannelloDiProva p = PannelloDiProva.Avvia())
            {
                Esegui(d =>
                {
                    d.Avvia();
                    d.RispostaMessaggi = DialogResult.Yes;
                    edited = PrintDeviceList(d, p.Porta, f => { f.textBox1.Text = "Ditta Srl"; f.textBox5.Text = "Tel. 0"; f.txtTitolo.Text = "DIAGNOSI"; });
                });
                Esegui(d =>
                {
                    d.Avvia();
                    d.RispostaMessaggi = DialogResult.No;
                    next = PrintDeviceList(d, p.Porta, null);
                });
            }

            Assert.Equal("ReportDiagnosi", edited.Name);
            // one row per device of the stand-in's loop
            Assert.Equal(5, edited.DataSourceTables.Single().Rows.Count);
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
