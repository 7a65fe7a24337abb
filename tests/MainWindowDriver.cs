using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FireGeniusPro;

/// <summary>
/// Test helper for the main window: runs FormMain on its own STA thread under the X display and
/// answers the modal dialogs it opens (a WinForms timer, ticking inside every modal loop, finds
/// the open form of the awaited type and acts on it).
/// </summary>
public sealed class MainWindowDriver
{
    public FormMain Main;
    /// <summary>Texts of the message boxes closed by the driver, in order.</summary>
    public readonly List<string> Messaggi = new List<string>();

    readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> passi = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
    readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    bool rispondiMessaggi = true;

    MainWindowDriver()
    {
        timer.Tick += (s, e) => Passo();
        timer.Start();
    }

    /// <summary>Runs a scenario on an STA thread; rethrows its failure. Every window it left open is closed.</summary>
    public static void Esegui(Action<MainWindowDriver> scenario, int timeoutMs = 120000)
    {
        Exception errore = null;
        Thread t = new Thread(() =>
        {
            MainWindowDriver d = new MainWindowDriver();
            try { scenario(d); }
            catch (Exception e) { errore = e; }
            finally
            {
                d.timer.Stop();
                foreach (Form f in ApriFinestre()) { try { f.Dispose(); } catch (Exception) { } }
            }
        });
        t.SetApartmentState(ApartmentState.STA);
        t.IsBackground = true;
        t.Start();
        if (!t.Join(timeoutMs)) throw new TimeoutException("scenario still running");
        if (errore != null) throw new Exception("scenario failed: " + errore.Message, errore);
    }

    static List<Form> ApriFinestre()
    {
        List<Form> l = new List<Form>();
        foreach (Form f in Application.OpenForms) l.Add(f);
        return l;
    }

    /// <summary>When a form of type T opens, act on it (steps run in the order given).</summary>
    public MainWindowDriver Quando<T>(Action<T> azione) where T : Form
    {
        passi.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && f.Visible, f => azione((T)f)));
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
        return Main;
    }

    // Mono's timer does not tick again while its handler runs, so the handler only posts the
    // action: a dialog the action opens then runs its modal loop outside the tick.
    /// <summary>
    /// Shows the main window (FormMain_Load runs, login included). A Load that closes the window
    /// leaves it disposed, which Mono's Show reports by throwing.
    /// </summary>
    public void Mostra()
    {
        try { Main.Show(); }
        catch (ObjectDisposedException) { if (!Main.IsDisposed) throw; }
    }

    void Passo()
    {
        foreach (Form f in ApriFinestre())
        {
            // Message boxes first: record the text, answer with the default button.
            if (rispondiMessaggi && f.GetType().Name == "MessageBoxForm" && f.Visible)
            {
                Messaggi.Add(TestoMessaggio(f));
                f.BeginInvoke((Action)(() => { f.DialogResult = DialogResult.OK; f.Close(); }));
                return;
            }
        }
        foreach (Form f in ApriFinestre())
        {
            if (passi.Count > 0 && passi.Peek().Key(f))
            {
                var p = passi.Dequeue();
                attese = 0;
                f.BeginInvoke((Action)(() => p.Value(f)));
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

    static string TestoMessaggio(Form f)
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
