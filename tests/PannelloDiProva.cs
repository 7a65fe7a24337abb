using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using FireGeniusPro;

/// <summary>
/// Test helper: starts the panel stand-in (stubs/Panel, built on first use if needed) on a free
/// 127.0.0.1 port and, for the serial line, behind a socat pty pair (HostPort is the program's
/// end; uploads leave flash.bin / mcu.bin / firmware.bin in Dir); builds an AnchiseComm
/// (AnchiseComm) pointed at it the way FormMain does.
/// </summary>
public sealed class PannelloDiProva : IDisposable
{
    public int Porta;
    public string HostPort;   // host end of the pty pair
    public string Dir;
    Process pannello, socat;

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

    internal static void Costruisci()
    {
        if (File.Exists(Path.Combine(CartellaPannello, "Panel.exe")) && File.Exists(Shim)) return;
        using (Process p = Process.Start(new ProcessStartInfo("dotnet", "build \"" + Path.Combine(Radice, "stubs", "Panel", "Panel.csproj") + "\" -nologo -v q") { UseShellExecute = false }))
            if (!p.WaitForExit(300000)) p.Kill();
    }

    public static PannelloDiProva Avvia(bool seriale = false, int rebootMs = 1000, bool device = true)
    {
        Costruisci();
        PannelloDiProva t = new PannelloDiProva();
        string args = "tcp 0";
        if (seriale)
        {
            t.Dir = Path.Combine(Path.GetTempPath(), "panel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(t.Dir);
            t.HostPort = Path.Combine(t.Dir, "host");
            string dev = Path.Combine(t.Dir, "dev");
            t.socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + t.HostPort + " pty,raw,echo=0,link=" + dev) { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(dev) && File.Exists(t.HostPort)); i++) Thread.Sleep(100);
            if (!device) return t;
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
        if (seriale) psi.EnvironmentVariables["PANEL_FLASH_DIR"] = t.Dir;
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
        canale.IPAddress = seriale ? HostPort : "127.0.0.1";
        canale.SerialeLocale.NumPorta = seriale ? HostPort : Porta.ToString();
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

    /// <summary>The program's end of the serial line, opened as the sound uploads open it.</summary>
    public SerialPort Port()
    {
        SerialPort p = new SerialPort(HostPort, 115200, Parity.None, 8, StopBits.One);
        p.ReadTimeout = 500;
        p.Open();
        return p;
    }

    public byte[] Flash { get { return File.ReadAllBytes(Path.Combine(Dir, "flash.bin")); } }
    public byte[] Mcu { get { return File.ReadAllBytes(Path.Combine(Dir, "mcu.bin")); } }

    public void Dispose()
    {
        try { pannello.StandardInput.Close(); if (!pannello.WaitForExit(3000)) pannello.Kill(); } catch (Exception) { }
        try { if (socat != null && !socat.HasExited) socat.Kill(); } catch (Exception) { }
        try { if (Dir != null) Directory.Delete(Dir, true); } catch (Exception) { }
    }
}
