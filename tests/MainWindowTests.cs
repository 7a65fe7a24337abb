using System;
using System.Windows.Forms;
using FireGeniusPro;
using Xunit;
using static MainWindowDriver;

// The main window's jobs, from FormMain as Program.Main starts it, behind the login, against the
// program's database and the panel stand-in. One collection: the windows run one at a time.
[Collection("MainWindow")]
public class MainWindowTests
{
    // Test rows go in through the sqlite3 tool: the OleDb stand-in is the program's own.
    static string Sql(string sql)
    {
        var psi = new System.Diagnostics.ProcessStartInfo("sqlite3", "-batch \"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        using (var p = System.Diagnostics.Process.Start(psi))
        {
            p.StandardInput.Write(sql);
            p.StandardInput.Close();
            string o = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return o;
        }
    }

    [Fact]
    public void Start_LoginAsAdmin_ShowsMapAndTheAMTabs()
    {
        Esegui(d =>
        {
            FormMain m = d.Avvia();
            Assert.True(m.LoginOk);
            Assert.Equal("ucLoopMap", m.pnlMain.Tag);
            Assert.IsType<ucLoopMap>(m.pnlMain.Controls[0]);
            Assert.True(m.tsSirena.Available);
            Assert.True(m.tsHush.Available);
        });
    }

    [Fact]
    public void Login_WrongPasswordRefused_CancelClosesTheProgram()
    {
        Esegui(d =>
        {
            d.Quando<FormLogin>(f => { f.txtUtente.Text = "admin"; f.txtPassword.Text = "sbagliata"; Clicca(f, "btnOk"); })
             .Quando<FormLogin>(f => Clicca(f, "btnAnnulla"));
            d.Main = new FormMain();
            d.Mostra();
            Assert.Single(d.Messaggi);
            Assert.False(d.Main.LoginOk);
            Assert.True(d.Main.IsDisposed || !d.Main.Visible);
        });
    }

    [Fact]
    public void Login_UserBelowAM_HasNoSireneOrHushTab()
    {
        // a level-AD user stored the way Database.SalvaUtente stores users
        Func<string, string> c = v => AnchiseFunction.EncryptString("007" + v);
        Sql("INSERT INTO USERS (IDUSER, USERNAME, PWD, LVLUSER, RQP, LEVEL_SW, PIN_PANEL, ATTIVO) VALUES (7, 'tecnico', '"
            + c("tecnico") + "', '" + c("AD") + "', '" + c("") + "', '" + c("1111") + "', '" + c("") + "', 1);");
        try
        {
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
            Sql("DELETE FROM USERS WHERE IDUSER = 7;");
        }
    }

    [Fact]
    public void Start_FailureBeforeLogin_ClosesTheWindow()
    {
        Esegui(d =>
        {
            // a start that throws before the login is shown must not leave the window open
            d.Main = new FormMain();
            d.Main._Ram_Globale = null;
            d.Mostra();
            Assert.False(d.Main.LoginOk);
            Assert.True(d.Main.IsDisposed || !d.Main.Visible);
        });
    }

    [Fact]
    public void Exit_ClosesTheMainWindow()
    {
        Esegui(d =>
        {
            FormMain m = d.Avvia();
            d.Clicca("tsButtonEsci");
            Assert.True(m.IsDisposed || !m.Visible);
        });
    }
}
