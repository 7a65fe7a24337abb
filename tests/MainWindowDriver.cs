using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using FireGeniusPro;

/// <summary>
/// Test helper for the main window: runs FormMain on its own STA thread under the X display and
/// answers the modal dialogs it opens (a WinForms timer, ticking inside every modal loop, finds
/// the open form of the awaited type and acts on it).
/// </summary>
public sealed class MainWindowDriver : IDisposable
{
    public FormMain Main;
    /// <summary>Texts of the message boxes closed by the driver, in order.</summary>
    public readonly List<string> Messaggi = new List<string>();

    readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> passi = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
    readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    bool rispondiMessaggi = true;
    /// <summary>The answer given to every message box (Yes also stands for OK).</summary>
    public DialogResult RispostaMessaggi = DialogResult.Yes;

    /// <summary>
    /// The driver's timer on this thread: it answers (and records) the message boxes shown here,
    /// also for a test that runs the program's code on its own thread, so a failing job can't hang.
    /// </summary>
    public MainWindowDriver()
    {
        timer.Tick += (s, e) => Passo();
        timer.Start();
    }

    public void Dispose() { timer.Dispose(); }

    /// <summary>
    /// The program reads its language files from Application.StartupPath (the folder of the
    /// running exe). When that is not the tests' folder (the runner lives elsewhere), the test
    /// method is run again in a child run of a runner copied beside the tests, and true is
    /// returned (the caller returns: the child did the test). conShim: the child runs with the
    /// pty shim preloaded, for the panel stand-in on a serial line.
    /// </summary>
    public static bool RieseguiNellaCartella(bool conShim = false, [CallerMemberName] string metodo = null, string classe = "MainWindowTests")
    {
        string bin = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd('/');
        if (Path.GetFullPath(Application.StartupPath).TrimEnd('/') == bin && (!conShim || PannelloDiProva.ShimAttivo)) return false;
        // the pty shim (Mono reads LD_PRELOAD only at start) for the serial line
        string[] envs = conShim ? new[] { "LD_PRELOAD", PannelloDiProva.Shim } : new string[0];
        if (conShim) PannelloDiProva.Costruisci();
        // the runner's folder, given by tests/run
        string runner = Environment.GetEnvironmentVariable("XUNIT_CONSOLE_DIR");
        foreach (string f in Directory.GetFiles(runner))
        {
            string dest = Path.Combine(bin, Path.GetFileName(f));
            if (!File.Exists(dest)) File.Copy(f, dest);
        }
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "xunit.console.exe") + "\" \"" + typeof(MainWindowDriver).Assembly.Location
            + "\" -noshadow -method \"" + classe + "." + metodo + "\"")
        { UseShellExecute = false, WorkingDirectory = bin };
        for (int i = 0; i + 1 < envs.Length; i += 2) psi.EnvironmentVariables[envs[i]] = envs[i + 1];
        System.Text.StringBuilder output = new System.Text.StringBuilder();
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardError = true;
        using (Process p = new Process { StartInfo = psi })
        {
            // read as it comes: a process the child left behind may keep the pipes open
            p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            bool finito = p.WaitForExit(300000);
            if (!finito) p.Kill();
            Thread.Sleep(200);
            string testo;
            lock (output) testo = output.ToString();
            if (!finito || p.ExitCode != 0 || !testo.Contains("Total: 1, Errors: 0, Failed: 0")) throw new Exception("child run failed:\n" + testo);
        }
        return true;
    }

    /// <summary>Runs a scenario on an STA thread; rethrows its failure. Every window it left open is closed.</summary>
    public static void Esegui(Action<MainWindowDriver> scenario, int timeoutMs = 120000)
    {
        Exception errore = null;
        Thread t = new Thread(() =>
        {
            // Mono's WindowsFormsSynchronizationContext posts to one control made on the first
            // UI thread of the process; each scenario thread gets its own, so BackgroundWorker
            // completions come back to it.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new ContestoUi());
            MainWindowDriver d = new MainWindowDriver();
            try { scenario(d); }
            catch (Exception e) { errore = e; }
            finally
            {
                d.timer.Stop();
                foreach (Form f in ApriFinestre()) { try { f.Dispose(); } catch (Exception) { } }
            }
            if (d.erroreInPasso != null) errore = d.erroreInPasso;
        });
        t.SetApartmentState(ApartmentState.STA);
        t.IsBackground = true;
        t.Start();
        if (!t.Join(timeoutMs)) throw new TimeoutException("scenario still running");
        if (errore != null) throw new Exception("scenario failed: " + errore.Message, errore);
    }

    /// <summary>The open forms of this thread (other tests may have theirs open meanwhile).</summary>
    static List<Form> ApriFinestre()
    {
        List<Form> l = new List<Form>();
        Form[] tutte;
        try { tutte = new Form[Application.OpenForms.Count]; ((System.Collections.ICollection)Application.OpenForms).CopyTo(tutte, 0); }
        catch (Exception) { return l; }   // changed meanwhile by another thread: next tick
        foreach (Form f in tutte)
            if (f != null && f.IsHandleCreated && !f.InvokeRequired) l.Add(f);
        return l;
    }

    /// <summary>When a form of type T opens, act on it (steps run in the order given).</summary>
    public MainWindowDriver Quando<T>(Action<T> azione) where T : Form { return Quando<T>(() => true, azione); }

    /// <summary>
    /// As above, once the condition holds too: a form that stays open under a message box (e.g.
    /// FormLogin after a refusal) is visible before the box is, so its next step waits on the box.
    /// </summary>
    public MainWindowDriver Quando<T>(Func<bool> pronto, Action<T> azione) where T : Form
    {
        passi.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && f.Visible && pronto(), f => azione((T)f)));
        return this;
    }

    /// <summary>
    /// Starts the program's main window and logs in through FormLogin with the given user.
    /// Returns when FormMain_Load has finished.
    /// </summary>
    public FormMain Avvia(string utente = "admin", string password = "admin", Action<FormMain> primaDelLoad = null)
    {
        Main = new FormMain();
        if (primaDelLoad != null) primaDelLoad(Main);
        Quando<FormLogin>(f =>
        {
            f.txtUtente.Text = utente;
            f.txtPassword.Text = password;
            Clicca(f, "btnOk");
        });
        Mostra();
        AttendiScansione();
        return Main;
    }

    // Mono's timer does not tick again while its handler runs, so the handler only posts the
    // action: a dialog the action opens then runs its modal loop outside the tick.
    /// <summary>
    /// Shows the main window (FormMain_Load runs, login included). A Load that ends the program
    /// posts the window's Close, which runs here.
    /// </summary>
    public void Mostra()
    {
        Main.Show();
        Application.DoEvents();
    }

    /// <summary>
    /// Waits for the start-up scan of the serial ports (a BackgroundWorker started by
    /// FormMain_Load) to end, as a user waits for the interface label.
    /// </summary>
    public void AttendiScansione()
    {
        if (Main.IsDisposed) return;
        BackgroundWorker scan = Campo<BackgroundWorker>(Main, "bgw");
        if (scan != null && !Attendi(() => !scan.IsBusy, 60000)) throw new TimeoutException("start-up scan still running");
    }

    /// <summary>
    /// Points the main window's node channel at the panel stand-in on 127.0.0.1 over TCP (the
    /// channel setting TipoComm 2), after the start-up port scan has finished, as the port
    /// choice leaves it: port known (NumPorta) and handed to the comm object.
    /// </summary>
    public void CollegaTcp(int porta)
    {
        var canale = Main._Ram_Globale.LanCluster[0].CanaleNodo[1];
        canale.TipoComm = 2;
        canale.IPAddress = "127.0.0.1";
        canale.SerialeLocale.NumPorta = porta.ToString();
        Main._Comm._myCanale.SerialeLocale = canale.SerialeLocale;
    }

    void Passo()
    {
        foreach (Form f in ApriFinestre())
        {
            // Message boxes first: record the text, answer with the default button.
            if (rispondiMessaggi && f.GetType().Name == "MessageBoxForm" && f.Visible)
            {
                Messaggi.Add(TestoMessaggio(f));
                f.BeginInvoke((Action)(() => { f.DialogResult = RispostaMessaggi; f.Close(); }));
                return;
            }
        }
        foreach (Form f in ApriFinestre())
        {
            if (passi.Count > 0 && passi.Peek().Key(f))
            {
                var p = passi.Dequeue();
                attese = 0;
                f.BeginInvoke((Action)(() =>
                {
                    // a failing step is reported by Esegui, and its dialog closed
                    try { p.Value(f); }
                    catch (Exception e) { if (erroreInPasso == null) erroreInPasso = e; f.Close(); }
                }));
                return;
            }
        }
        // A dialog nobody waits for (a step that did not match) is closed after 10 s, so a
        // failing scenario ends instead of hanging in its modal loop.
        foreach (Form f in ApriFinestre())
        {
            if (f.Modal && f.Visible && ++attese > 200)
            {
                attese = 0;
                Messaggi.Add("closed unanswered: " + f.GetType().Name);
                f.BeginInvoke((Action)(() => f.Close()));
                return;
            }
        }
    }
    int attese;
    Exception erroreInPasso;

    internal static string TestoMessaggio(Form f)
    {
        FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        return fi != null ? (string)fi.GetValue(f) : f.Text;
    }

    /// <summary>Pumps messages until the condition holds (or the time runs out).</summary>
    public bool Attendi(Func<bool> condizione, int ms = 20000)
    {
        DateTime fine = DateTime.Now.AddMilliseconds(ms);
        while (!condizione())
        {
            if (DateTime.Now > fine) return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    /// <summary>A field of an object (private ones included), e.g. a control of a form.</summary>
    public static T Campo<T>(object o, string nome)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo fi = t.GetField(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (fi != null) return (T)fi.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, nome);
    }

    /// <summary>Clicks a toolbar item or a button of the main window, or a button of another form.</summary>
    public void Clicca(string nome) { Clicca(Main, nome); }

    public static void Clicca(object form, string nome)
    {
        object c = Campo<object>(form, nome);
        if (c is ToolStripItem) ((ToolStripItem)c).PerformClick();
        else ((Button)c).PerformClick();
    }

    public ToolStripItem Voce(string nome) { return Campo<ToolStripItem>(Main, nome); }
}

/// <summary>Posts to a control made on the thread that creates it.</summary>
sealed class ContestoUi : SynchronizationContext
{
    readonly Control c = new Control();
    public ContestoUi() { c.CreateControl(); }
    public override void Post(SendOrPostCallback d, object stato) { c.BeginInvoke(d, stato); }
    public override void Send(SendOrPostCallback d, object stato) { c.Invoke(d, stato); }
    public override SynchronizationContext CreateCopy() { return this; }
}
