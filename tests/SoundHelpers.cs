// Helpers for the sound tests (HushTests.cs, HushTabTests.cs): a fresh copy of the program's
// database, WAV files made on the fly.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using NAudio.Wave;

namespace Tests
{
    static class SoundFiles
    {
        static readonly List<string> made = new List<string>();

        /// <summary>A new temporary folder, removed when the test run ends.</summary>
        public static string TempDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "sound-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            lock (made)
            {
                if (made.Count == 0)
                    AppDomain.CurrentDomain.DomainUnload += (s, e) => { lock (made) foreach (string m in made) try { Directory.Delete(m, true); } catch (Exception) { } };
                made.Add(d);
            }
            return d;
        }

        /// <summary>A fresh copy of the shipped database (with HUSH file system 1).</summary>
        public static string Database(string dir)
        {
            string db = Path.Combine(dir, "DB_FPRO.mdb");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DB_FPRO.mdb"), db);
            return db;
        }

        /// <summary>
        /// T_HushFileSystem.Save_Filesystem into the database db, through an open connection of the
        /// program's OleDb (the stand-in compiled into FireGeniusPro, which the tests cannot name
        /// beside System.Data's).
        /// </summary>
        public static bool Save(FireGeniusPro.T_HushFileSystem fs, int id, string db)
        {
            return (bool)WithConnection(typeof(FireGeniusPro.T_HushFileSystem).GetMethod("Save_Filesystem"), fs, id, db);
        }

        /// <summary>Calls m(id, connection) on target with an open connection to db, closed after.</summary>
        public static object WithConnection(System.Reflection.MethodInfo m, object target, int id, string db)
        {
            Type t = m.GetParameters()[1].ParameterType;
            object conn = Activator.CreateInstance(t);
            t.GetProperty("ConnectionString").SetValue(conn, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db);
            t.GetMethod("Open").Invoke(conn, null);
            try { return m.Invoke(target, new object[] { id, conn }); }
            finally { t.GetMethod("Close").Invoke(conn, null); }
        }

        /// <summary>
        /// Starts a BackgroundWorker outside xunit's synchronization context, so that its progress
        /// and completion run on pool threads while the test waits for them.
        /// </summary>
        public static void OffTestContext(Action start)
        {
            SynchronizationContext c = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try { start(); }
            finally { SynchronizationContext.SetSynchronizationContext(c); }
        }

        /// <summary>A 16-bit stereo 44.1 kHz sine WAV of the given length, in the extensible format
        /// (as many recorders write; the plain format is read in WaveFileResamplesToMono8Bit22050).</summary>
        public static string Wav(string dir, string name, double seconds)
        {
            string f = Path.Combine(dir, name);
            WaveFormat fmt = new WaveFormatExtensible(44100, 16, 2);
            using (WaveFileWriter w = new WaveFileWriter(f, fmt))
            {
                int n = (int)(44100 * seconds);
                for (int i = 0; i < n; i++)
                {
                    short s = (short)(12000 * Math.Sin(2 * Math.PI * 440 * i / 44100.0));
                    w.WriteSample(s / 32768f);
                    w.WriteSample(s / 32768f);
                }
            }
            return f;
        }
    }

    /// <summary>
    /// Runs a scenario of the main window (MainWindowDriver.Esegui: its STA thread, the login, the
    /// message boxes it answers and records) with a Windows Forms timer on the same thread (it
    /// ticks inside modal loops too) that answers the program's file dialogs: each gets the next
    /// path of Files (Cancel when none is left).
    /// </summary>
    sealed class SoundUi
    {
        public readonly Queue<string> Files = new Queue<string>();
        public int FileDialogs;
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        SoundUi()
        {
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        public static void Run(Action<MainWindowDriver, SoundUi> scenario, int timeoutMs = 120000)
        {
            MainWindowDriver.Esegui(d =>
            {
                SoundUi ui = new SoundUi();
                try { scenario(d, ui); }
                finally { ui.timer.Stop(); }
            }, timeoutMs);
        }

        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        void Answer()
        {
            List<Form> open = new List<Form>();
            foreach (Form f in Application.OpenForms) open.Add(f);
            foreach (Form f in open)
            {
                // only the dialogs of this scenario's thread (other tests answer their own)
                if (!f.Visible || f.InvokeRequired) continue;
                FileDialog owner = Field(f, "owner") as FileDialog;
                if (owner != null)
                {
                    FileDialogs++;
                    if (Files.Count > 0)
                    {
                        ((ComboBox)Field(owner, "fileNameComboBox")).Text = Files.Dequeue();
                        ((Button)Field(owner, "openSaveButton")).PerformClick();
                    }
                    else
                        ((Button)Field(owner, "cancelButton")).PerformClick();
                    return;
                }
            }
        }
    }
}
