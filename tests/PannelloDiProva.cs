using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FireGeniusPro;

/// <summary>
/// Test helper: starts the panel stand-in (stubs/Panel, built on first use if needed) on a free
/// 127.0.0.1 port and, for the serial line, behind a socat pty pair; builds an AnchiseComm
/// (AnchiseComm) pointed at it the way FormMain does.
/// </summary>
public sealed class PannelloDiProva : IDisposable
{
    public int Porta;
    public string PortaSeriale;   // host end of the pty pair
    Process pannello, socat;
    Thread chiusore;
    string cartellaPty;
    volatile bool finito;

    /// <summary>Texts of the message boxes the code showed while the stand-in ran (each one is
    /// closed at once, so a failure path cannot block the run).</summary>
    public readonly System.Collections.Generic.List<string> Messaggi = new System.Collections.Generic.List<string>();

    void ChiudiMessaggi()
    {
        while (!finito)
        {
            Thread.Sleep(300);
            if (finito) break;
            try
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name != "MessageBoxForm") continue;
                    lock (Messaggi) Messaggi.Add(MainWindowDriver.TestoMessaggio(f));
                    f.BeginInvoke(new Action(f.Close));
                }
            }
            catch (Exception) { }
        }
    }

    public static string Radice
    {
        get
        {
            string d = Path.GetDirectoryName(typeof(PannelloDiProva).Assembly.Location);
            while (d != null && !Directory.Exists(Path.Combine(d, "stubs", "Panel"))) d = Path.GetDirectoryName(d);
            return d;
        }
    }

    public static string CartellaPannello { get { return Path.Combine(Radice, "stubs", "Panel", "bin", "Debug", "net48"); } }

    /// <summary>The LD_PRELOAD shim that lets Mono's SerialPort open a pty.</summary>
    public static string Shim { get { return Path.Combine(CartellaPannello, "ptyshim.so"); } }

    public static bool ShimAttivo
    {
        get { return (Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("ptyshim.so"); }
    }

    static void Costruisci()
    {
        if (File.Exists(Path.Combine(CartellaPannello, "Panel.exe")) && File.Exists(Shim)) return;
        Esegui("dotnet", "build \"" + Path.Combine(Radice, "stubs", "Panel", "Panel.csproj") + "\" -nologo -v q", null, 300000);
    }

    static int Esegui(string exe, string args, Action<ProcessStartInfo> prepara, int ms)
    {
        ProcessStartInfo psi = new ProcessStartInfo(exe, args) { UseShellExecute = false };
        if (prepara != null) prepara(psi);
        using (Process p = Process.Start(psi))
        {
            if (!p.WaitForExit(ms)) { p.Kill(); return -1; }
            return p.ExitCode;
        }
    }

    public static PannelloDiProva Avvia(bool seriale = false, int rebootMs = 1000)
    {
        Costruisci();
        PannelloDiProva t = new PannelloDiProva();
        t.chiusore = new Thread(t.ChiudiMessaggi) { IsBackground = true };
        t.chiusore.Start();
        string args = "tcp 0";
        if (seriale)
        {
            t.cartellaPty = Path.Combine(Path.GetTempPath(), "panel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(t.cartellaPty);
            t.PortaSeriale = Path.Combine(t.cartellaPty, "host");
            string dev = Path.Combine(t.cartellaPty, "dev");
            t.socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + t.PortaSeriale + " pty,raw,echo=0,link=" + dev) { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(dev) && File.Exists(t.PortaSeriale)); i++) Thread.Sleep(100);
            args += " serial " + dev;
        }
        ProcessStartInfo psi = new ProcessStartInfo("mono", "Panel.exe " + args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
            WorkingDirectory = CartellaPannello,
        };
        psi.EnvironmentVariables["PANEL_REBOOT_MS"] = rebootMs.ToString();
        psi.EnvironmentVariables.Remove("LD_PRELOAD");
        t.pannello = Process.Start(psi);
        string riga = t.pannello.StandardOutput.ReadLine();
        t.Porta = int.Parse(riga.Split(' ')[2]);
        if (seriale) t.pannello.StandardOutput.ReadLine();
        return t;
    }

    /// <summary>The comm object as FormMain sets it up: settings of the node, open().</summary>
    public AnchiseComm Comm(bool seriale = false, int timeoutMs = 500)
    {
        DrasaliaSerialTcpSetting canale = new DrasaliaSerialTcpSetting();
        canale.TipoComm = seriale ? 1 : 2;
        canale.IPAddress = seriale ? PortaSeriale : "127.0.0.1";
        canale.SerialeLocale.NumPorta = seriale ? PortaSeriale : Porta.ToString();
        canale.TimeOut = timeoutMs;
        AnchiseComm comm = new AnchiseComm(canale);
        // FormMain then hands over the node's own serial settings (the ctor forced Even parity)
        DrasaliaSerialTcpSetting nodo = new DrasaliaSerialTcpSetting();
        nodo.SerialeLocale.NumPorta = canale.SerialeLocale.NumPorta;
        comm._myCanale.SerialeLocale = nodo.SerialeLocale;
        comm.pb = new ToolStripProgressBar();
        comm.lblRW = new ToolStripLabel();
        if (comm.open() < 0) throw new Exception("stand-in not reachable");
        return comm;
    }

    /// <summary>True when the run starts from the test folder, which holds the program's
    /// FW\fw1_00.fw as Application.StartupPath expects.</summary>
    public static bool CartellaProgramma
    {
        get { return File.Exists(Path.Combine(Application.StartupPath, "FW", "fw1_00.fw")); }
    }

    /// <summary>
    /// Runs one test method again in a child xunit run started from a copy of the console in the
    /// test folder (so Application.StartupPath is the program's folder), with the pty shim
    /// preloaded when asked (Mono reads LD_PRELOAD only at start). Returns the exit code.
    /// </summary>
    public static int Riesegui(string metodo, bool shim)
    {
        Costruisci();
        string console = Environment.GetCommandLineArgs()[0];
        if (!console.EndsWith(".exe"))
            console = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root",
                ".nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe");
        string qui = Path.GetDirectoryName(typeof(PannelloDiProva).Assembly.Location);
        foreach (string f in Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(console))))
        {
            string dest = Path.Combine(qui, Path.GetFileName(f));
            if (!File.Exists(dest)) File.Copy(f, dest);
        }
        return Esegui("mono", "\"" + Path.Combine(qui, Path.GetFileName(console)) + "\" \"" + typeof(PannelloDiProva).Assembly.Location + "\" -noshadow -method \"" + metodo + "\"",
            psi => { if (shim) psi.EnvironmentVariables["LD_PRELOAD"] = Shim; }, 300000);
    }

    public void Dispose()
    {
        // the closer ends before the next test shows its own message boxes (a sweep after the
        // stand-in was disposed closed another test's box unrecorded)
        finito = true;
        chiusore.Join();
        try { pannello.StandardInput.Close(); if (!pannello.WaitForExit(3000)) pannello.Kill(); } catch (Exception) { }
        try { if (socat != null && !socat.HasExited) socat.Kill(); } catch (Exception) { }
        try { if (cartellaPty != null) Directory.Delete(cartellaPty, true); } catch (Exception) { }
    }
}
