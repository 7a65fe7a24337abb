/*
 * Drives the HUSH tab of the real main window through its buttons and checks the outcome in the
 * control's hush file system (hush.ush): the slot recipes, stored samples and resources of
 * messages 0 to 6 (resource ids 190 to 196), the language code, and what reaches the audio stub, a
 * saved database and the test panel's flash. Each test runs inside SoundUi.Run, which hands over
 * the driver d and a ui whose Files queue supplies, in order, the files the load buttons open.
 * Hush must run first in every test, since it logs in, picks archive 1 and returns the view the
 * other helpers search by control name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FireGeniusPro;
using SounderSequenceManager;
using Xunit;
using HSlot = FireGeniusPro.T_HushFileSystem.T_Slot_Types;

namespace Tests
{
    /// <summary>
    /// The HUSH tab (ucHush) as the main window builds it: load, play and delete a message, the
    /// space limit, save, write to the device.
    /// </summary>
    /// <remarks>Each test starts the main window through the login (MainWindowDriver) and opens
    /// the view with the HUSH tab. In the main window's collection: no other test runs beside them (Windows Forms on
    /// several threads under Mono, modal dialogs, the shared HUSH_FILE_SYSTEM.bin).</remarks>
    [Collection("MainWindow")]
    public class HushTabTests
    {
        /// <summary>
        /// Index of the user sequences and the user language in the hush file system; the language
        /// code written to the device is read back at 11 * 256 + 1 in the image.
        /// </summary>
        const byte USR = 11;

        /// <summary>
        /// The HUSH view as a user opens it: the main window started behind the login, the HUSH
        /// tab, archive 1 chosen in the archive dialog; the ucHush the tab put into pnlMain.
        /// </summary>
        static ucHush Hush(MainWindowDriver d, out FormMain main)
        {
            main = d.Avvia();
            // Registered ahead of the tab click so the handler is already waiting when the archive
            // dialog shows.
            d.Quando<FormArchivio>(f =>
            {
                DataGridView g = MainWindowDriver.Campo<DataGridView>(f, "dgArchivio");
                // shown: the archive's name and version
                Assert.Equal(new[] { 0, 2 }, g.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Index));
                // Choosing the row whose value is "1" is what makes FILESYSTEM_Id equal 1 below.
                MainWindowTests.Seleziona(g, 1, "1");
                MainWindowDriver.Clicca(f, "btnOk");
            });
            d.Clicca("tsHush");
            Assert.Equal(1, main._Ram_Globale.Soluzione.FILESYSTEM_Id);
            Assert.Equal("ucHush", main.pnlMain.Tag);
            // The tab leaves exactly the one view in pnlMain, tagged with its type name.
            return (ucHush)main.pnlMain.Controls[0];
        }

        /// <summary>
        /// Find searches all nested controls; a wrong name fails on the [0] index rather than
        /// returning null.
        /// </summary>
        static void Click(ucHush hush, string name)
        {
            ((Button)hush.Controls.Find(name, true)[0]).PerformClick();
        }

        static bool Enabled(ucHush hush, string name)
        {
            return hush.Controls.Find(name, true)[0].Enabled;
        }

        /// <summary>
        /// One letter per slot of sequence id: A for audio, S for silence, T for any other type; a
        /// sequence with no slots gives "". For example, message 4 after loading gives "ASASAT".
        /// </summary>
        static string Recipe(ucHush hush, int id)
        {
            return string.Concat(hush.ush.Get_Sequence_Slots((byte)id, USR)
                .Select(s => s.Type == HSlot.Audio ? "A" : s.Type == HSlot.Silence ? "S" : "T"));
        }

        [Fact]
        public void LoadedMessagesGetTheirSlotRecipesAndDeleteClearsThem()
        {
            // Expected recipe for each message id, in load order 0 to 6.
            string[] recipes = { "AS", "AT", "AT", "AT", "ASASAT", "AS", "AS" };
            SoundUi.Run((d, ui) =>
            {
                string wav = SoundFiles.Wav(SoundFiles.TempDir(), "msg.wav", 0.2);
                ucHush hush = Hush(d, out FormMain main);
                for (int id = 0; id < 7; id++)
                {
                    ui.Files.Enqueue(wav);
                    Click(hush, "btnCarica" + id);
                    // 0.2 s of 44.1 kHz stereo 16-bit becomes 4410 bytes of 22050 Hz 8-bit mono
                    Assert.Equal(4410, hush.ush.Get_File((byte)(190 + id)).Length);
                    I_Resource r = hush.ush.Get_Resource((byte)(190 + id));
                    Assert.Equal(T_HushFileSystem.T_Resource_Types.Audio, r.Resource_Type);
                    Assert.Equal("USR_" + (190 + id), r.Label);
                    Assert.Equal(recipes[id], Recipe(hush, id));
                    Assert.True(Enabled(hush, "btnTest" + id));
                }
                // In message 4's "ASASAT", slot 2 is the second audio slot and points at resource
                // 194 (190 + 4), and slot 3 is a silence with counter 0x14.
                I_Slot audio = hush.ush.Get_Sequence_Slots(4, USR)[2], silence = hush.ush.Get_Sequence_Slots(4, USR)[3];
                Assert.Equal(194, audio.Resource_ID);
                Assert.Equal(0x14, silence.Counter);
                Assert.Empty(d.Messaggi);

                // Deleting must undo all three effects of loading: the recipe empties, the sample
                // file goes and the play button is disabled.
                for (int id = 0; id < 7; id++)
                {
                    Click(hush, "btnDelete" + id);
                    Assert.Equal("", Recipe(hush, id));
                    Assert.Null(hush.ush.Get_File((byte)(190 + id)));
                    Assert.False(Enabled(hush, "btnTest" + id));
                }
            });
        }

        [Fact]
        public void UnreadableWaveIsReportedAndKeepsTheMessageSlots()
        {
            SoundUi.Run((d, ui) =>
            {
                string dir = SoundFiles.TempDir();
                string bad = Path.Combine(dir, "rotto.wav");
                File.WriteAllText(bad, "not a wave file");
                ucHush hush = Hush(d, out FormMain main);
                // Queue order matters: the first click loads the good wave, the second gets the
                // broken file, so the recipe checked below is the one left by the first load.
                ui.Files.Enqueue(SoundFiles.Wav(dir, "msg.wav", 0.1));
                ui.Files.Enqueue(bad);
                Click(hush, "btnCarica2");
                Click(hush, "btnCarica2");

                // Exactly one error box, and only for the broken file.
                Assert.Equal(new[] { "Errore durante l'apertura del file!" }, d.Messaggi);
                Assert.Equal("AT", Recipe(hush, 2));
            });
        }

        [Fact]
        public void PlayedMessageReachesTheAudioDevice()
        {
            SoundUi.Run((d, ui) =>
            {
                string dir = SoundFiles.TempDir();
                string output = Path.Combine(dir, "played.raw");
                // Names the file the audio stub writes played samples into; cleared at the end so
                // later tests play nowhere.
                Environment.SetEnvironmentVariable("WINMM_STUB_OUT", output);
                ucHush hush = Hush(d, out FormMain main);
                ui.Files.Enqueue(SoundFiles.Wav(dir, "msg.wav", 0.5));
                Click(hush, "btnCarica3");
                byte[] samples = hush.ush.Get_File(193);

                Click(hush, "btnTest3");

                // Playback is asynchronous, so wait until at least the whole sample has been
                // written; the failure text reports how far it got.
                Assert.True(d.Attendi(() => File.Exists(output) && new FileInfo(output).Length >= samples.Length), File.Exists(output) ? "played " + new FileInfo(output).Length : "nothing played");
                Assert.Equal(samples, File.ReadAllBytes(output).Take(samples.Length));
                Environment.SetEnvironmentVariable("WINMM_STUB_OUT", null);
            });
        }

        [Fact]
        public void LoadIsRefusedWhenTheUserMessagesExceedTheUserArea()
        {
            SoundUi.Run((d, ui) =>
            {
                ucHush hush = Hush(d, out FormMain main);
                // With 2228223 + 1 bytes in the user messages the space check still passes;
                // growing the second file to 2 bytes adds one byte and tips it over.
                hush.ush.Update_File(190, new byte[2228223]);
                hush.ush.Update_File(196, new byte[1]);
                Assert.True(hush.CalcolaSpace());
                Assert.Empty(d.Messaggi);

                hush.ush.Update_File(196, new byte[2]);
                // A refused load shows one message and never opens a file dialog, which
                // FileDialogs = 0 confirms.
                Click(hush, "btnCarica1");
                Assert.Single(d.Messaggi);
                Assert.Equal(0, ui.FileDialogs);
            });
        }

        [Fact]
        public void SavedProjectKeepsTheMessagesAndTheUserLanguage()
        {
            SoundUi.Run((d, ui) =>
            {
                string dir = SoundFiles.TempDir();
                string db = SoundFiles.Database(dir);
                ucHush hush = Hush(d, out FormMain main);
                // Backs the view with the temporary database so the save and the reload below use
                // a copy instead of the shared one.
                hush.ush = new T_HushFileSystem(db, 1);
                ui.Files.Enqueue(SoundFiles.Wav(dir, "msg.wav", 0.1));
                Click(hush, "btnCarica5");
                hush.Controls.Find("txtCodiceLingua", true)[0].Text = "ABC";

                // Runs SalvaProgetto of the view for project 1 against the temporary database.
                SoundFiles.WithConnection(typeof(ucHush).GetMethod("SalvaProgetto"), hush, 1, db);

                // A fresh file system read from the saved database, so every check below sees only
                // what was persisted.
                T_HushFileSystem again = new T_HushFileSystem(db, 1);
                Assert.Equal(hush.ush.Get_File(195), again.Get_File(195));
                Assert.Equal("AS", string.Concat(again.Get_Sequence_Slots(5, USR).Select(s => s.Type == HSlot.Audio ? "A" : "S")));
                Assert.Equal("ABC", again.Get_Language(USR).Language_Code);
                // Entering a code and saving also leaves the user language marked active.
                Assert.Equal(1, again.Get_Language(USR).Language_Active);
            });
        }

        [Fact]
        public void WrittenHushGoesToBlockOneOfTheDevice()
        {
            // over the serial line: Mono's SerialPort needs the pty shim, preloaded in a child run
            if (MainWindowDriver.RieseguiNellaCartella(conShim: true, classe: "Tests.HushTabTests")) return;
            SoundUi.Run((d, ui) =>
            {
                using (PannelloDiProva panel = PannelloDiProva.Avvia(seriale: true))
                {
                    string dir = SoundFiles.TempDir();
                    ucHush hush = Hush(d, out FormMain main);
                    ui.Files.Enqueue(SoundFiles.Wav(dir, "msg.wav", 0.3));
                    Click(hush, "btnCarica0");
                    hush.Controls.Find("txtCodiceLingua", true)[0].Text = "HSH";
                    // Write > File System: the port dialog (no port yet), then "Write the data to the device?" Yes
                    d.Quando<FormSeriali>(f => { MainWindowDriver.Campo<ComboBox>(f, "cmbScelta").Text = panel.HostPort; MainWindowDriver.Clicca(f, "btnOk"); });
                    d.Clicca("tsWriteSirena");

                    string mcu = Path.Combine(panel.Dir, "mcu.bin");
                    // Byte 16 of mcu.bin turning 0xAA marks the end of the write; a second message
                    // box also ends the wait early so a failure doesn't run to the 100-second
                    // limit.
                    Assert.True(d.Attendi(() => File.Exists(mcu) && File.ReadAllBytes(mcu)[16] == 0xAA || d.Messaggi.Count > 1, 100000));
                    // The single message is the "write to the device?" question answered Yes.
                    Assert.Single(d.Messaggi);
                    byte[] image = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HUSH_FILE_SYSTEM.bin"));
                    // The whole generated image must sit in flash from 0x800000 on.
                    Assert.True(panel.Flash.Skip(0x800000).SequenceEqual(image));
                    Assert.Equal("HSH", System.Text.Encoding.ASCII.GetString(image, 11 * 256 + 1, 3));
                    // Bytes 4 to 7 of the panel's MCU area must read "HUSH".
                    Assert.Equal("HUSH", System.Text.Encoding.ASCII.GetString(panel.Mcu, 4, 4));
                }
            });
        }
    }
}
