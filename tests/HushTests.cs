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
    /// The HUSH voice unit: its file system in the project database (T_HushFileSystem), the
    /// binary image (written to the device through the HUSH tab: HushTabTests), an upload nobody answers.
    /// </summary>
    [Collection("HUSH image")]
    public class HushTests
    {
        /// <summary>
        /// Language id 11: the image test expects its page at 11 * 256, holding the code "USR".
        /// </summary>
        const byte USR = 11;

        /// <summary>
        /// A reproducible byte pattern of length n, wrapping through the byte cast; with seed 3 it
        /// gives 1, 4, 7, ..., and i = 85 gives 256, which becomes 0.
        /// </summary>
        static byte[] Samples(int n, int seed)
        {
            return Enumerable.Range(0, n).Select(i => (byte)(i * seed + 1)).ToArray();
        }

        /// <summary>Message 0 as ucHush.caricaFile loads it: file 190, Audio + Silence.</summary>
        static void LoadMessage0(T_HushFileSystem fs, byte[] audio)
        {
            // The samples are stored first; the resource fetched next is then marked Audio and
            // labelled, and the save test reads both back.
            fs.Update_File(190, audio);
            I_Resource r = fs.Get_Resource(190);
            r.Resource_Type = T_HushFileSystem.T_Resource_Types.Audio;
            r.Label = "USR_190";
            // Slot 0 plays file 190 with counter 1; slot 1 is silence with counter 0x14, which the
            // save test reads back and the image test finds as the sequence's last byte.
            fs.Insert_Sequence_Slot(0, USR, 0, HSlot.Audio, 190, 1);
            fs.Insert_Sequence_Slot(0, USR, 1, HSlot.Silence, 190, 0x14);
        }

        /// <summary>
        /// Reads a 3-byte big-endian address: bytes DE 00 00 give 0xDE0000.
        /// </summary>
        static uint Addr(byte[] b, int at) { return (uint)(b[at] << 16 | b[at + 1] << 8 | b[at + 2]); }

        [Fact]
        public void FileSystemSavedToTheProjectDatabaseOpensAgain()
        {
            string dir = SoundFiles.TempDir();
            string db = SoundFiles.Database(dir);
            T_HushFileSystem fs = new T_HushFileSystem(db, 1);
            byte[] audio = Samples(5000, 3);
            LoadMessage0(fs, audio);
            I_Language l = fs.Get_Language(USR);
            l.Language_Active = 1;
            l.Language_Code = "XYZ";

            // Saved under project id 1, the same id the reopening constructor reads, so every
            // assertion below checks the round trip through the database.
            Assert.True(SoundFiles.Save(fs, 1, db));

            T_HushFileSystem again = new T_HushFileSystem(db, 1);
            Assert.Equal(audio, again.Get_File(190));
            // File 191 was never loaded, so it comes back as null.
            Assert.Null(again.Get_File(191));
            Assert.Equal(T_HushFileSystem.T_Resource_Types.Audio, again.Get_Resource(190).Resource_Type);
            Assert.Equal("USR_190", again.Get_Resource(190).Label);
            Assert.Equal(new[] { HSlot.Audio, HSlot.Silence }, again.Get_Sequence_Slots(0, USR).Select(s => s.Type).ToArray());
            Assert.Equal(0x14, again.Get_Sequence_Slots(0, USR)[1].Counter);
            Assert.Equal("XYZ", again.Get_Language(USR).Language_Code);
            Assert.Equal(1, again.Get_Language(USR).Language_Active);
            // The reopened resource table holds 191 rows, the count a new file system has in
            // FILE_HS.
            Assert.Equal(191, again._FS.Tables["RESOURCE_HS"].Rows.Count);
        }

        [Fact]
        public void ImageHoldsLanguagePagesSequencesAndUserResources()
        {
            string dir = SoundFiles.TempDir();
            T_HushFileSystem fs = new T_HushFileSystem(SoundFiles.Database(dir), 1);
            byte[] audio = Samples(3000, 5);
            LoadMessage0(fs, audio);
            fs.Get_Language(USR).Language_Active = 1;

            string file = "";
            uint len = 0;
            // Besides the image, the refs return the path of the file it was written to and the
            // length checked at the end.
            byte[] image = fs.Create_Binary_FileSystem(ref file, ref len);

            Assert.Equal(image, File.ReadAllBytes(file));
            // 0x800000 bytes is 8 MiB.
            Assert.Equal(0x800000, image.Length);
            // page per language: [langset or FF][code], active ITA (0) and USR (11), not FRA (2)
            Assert.Equal(1, image[0]);
            // Language 0 (ITA) is active with langset byte 1; inactive language 2 gets 0xFF in its
            // first byte.
            Assert.Equal("ITA", System.Text.Encoding.ASCII.GetString(image, 1, 3));
            Assert.Equal(0xFF, image[2 * 256]);
            Assert.Equal(1, image[11 * 256]);
            Assert.Equal("USR", System.Text.Encoding.ASCII.GetString(image, 11 * 256 + 1, 3));

            // user sequence 0 in the user zone (0x5E0000, recorded + 0x800000), stop exclusive
            int rec = 11 * 256 + 4;
            // The expected 14 bytes of user sequence 0: they contain file id 190 and end with the
            // silence counter 0x14.
            byte[] seq = { 1, 2, 0, 0, 0, 1, 190, 0, 0, 0, 0, 0, 0, 0x14 };
            Assert.Equal(new byte[] { 1 }, image.Skip(rec).Take(1));
            // Each sequence record is an id byte, a 3-byte start, a 3-byte stop, a byte and a
            // label from offset 8, and the next record starts 25 bytes on. Recorded addresses add
            // 0x800000 to the image offset 0x5E0000, and the stop 0xDE000E is one past the last
            // byte.
            Assert.Equal(0xDE0000u, Addr(image, rec + 1));
            Assert.Equal(0xDE0000u + (uint)seq.Length, Addr(image, rec + 4));
            Assert.Equal(3, image[rec + 7]);
            Assert.Equal("PREALARM", System.Text.Encoding.ASCII.GetString(image, rec + 8, 8));
            Assert.Equal(seq, image.Skip(0x5E0000).Take(seq.Length));
            // a sequence without slots has no addresses
            Assert.Equal(0u, Addr(image, rec + 25 + 1));

            // resource 190: page 12 + 18, entry 0, its samples after the sequence
            int res = (12 + 18) * 256 + 4;
            // res = 30 * 256 + 4 = 7684. Resource 190 starts where the sequence stops, 0xDE000E,
            // and stops at 0xDE000E + 3000 = 0xDE0BC6.
            Assert.Equal(190, image[res]);
            Assert.Equal(0xDE0000u + (uint)seq.Length, Addr(image, res + 1));
            Assert.Equal(0xDE0000u + (uint)(seq.Length + audio.Length), Addr(image, res + 4));
            Assert.Equal(1, image[res + 7]);
            Assert.Equal(audio, image.Skip(0x5E0000 + seq.Length).Take(audio.Length));
            // an unused resource (191) has a record with zero addresses
            Assert.Equal(191, image[res + 25]);
            Assert.Equal(0u, Addr(image, res + 25 + 1));

            // len is the image offset where user data ends, without the 0x800000: 0x5E0000 + 14 +
            // 3000 = 0x5E0BC6.
            Assert.Equal(0x5E0000u + (uint)(seq.Length + audio.Length), len);
        }

        [Fact]
        public void UploadToADeviceThatDoesNotAnswerStopsWithThePortClosed()
        {
            // over the serial line: Mono's SerialPort needs the pty shim, preloaded in a child run
            if (MainWindowDriver.RieseguiNellaCartella(conShim: true, classe: "Tests.HushTests")) return;
            string dir = SoundFiles.TempDir();
            string file = Path.Combine(dir, "image.bin");
            // An all-zero 8 MiB image; its content does not matter because nothing answers the
            // upload.
            File.WriteAllBytes(file, new byte[0x800000]);
            using (PannelloDiProva line = PannelloDiProva.Avvia(seriale: true, device: false))
            {
                ToolStripProgressBar bar = new ToolStripProgressBar();
                System.IO.Ports.SerialPort port = line.Port();
                bool cancelled = false;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    WELLAVEX2000BackgroundWorker w = new WELLAVEX2000BackgroundWorker(port, file, bar);
                    // The handler keeps the Cancelled flag and releases the wait, which is bounded
                    // to 20 s so a stuck worker fails the test.
                    w.RunWorkerCompleted += (s, e) => { cancelled = e.Cancelled; done.Set(); };
                    SoundFiles.OffTestContext(() => w.StartTransfer(1, 0));
                    Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
                }
                // With no answer the worker reports the run as cancelled and leaves the port
                // closed.
                Assert.True(cancelled);
                Assert.False(port.IsOpen);
            }
        }
    }

    /// <summary>
    /// HushNewFileSystemTests changes Environment.CurrentDirectory, which is process-wide, so this
    /// collection runs without parallelism.
    /// </summary>
    [CollectionDefinition("Working directory", DisableParallelization = true)]
    public class WorkingDirectoryCollection { }

    /// <summary>A new HUSH file system is made from the template in the working directory.</summary>
    [Collection("Working directory")]
    public class HushNewFileSystemTests
    {
        [Fact]
        public void NewFileSystemHasTheDefaultLanguagesAndSavesUnderItsName()
        {
            string dir = SoundFiles.TempDir();
            // The template is copied from the test binaries folder into the temporary folder that
            // becomes the working directory.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HUSH_FS.mdb"), Path.Combine(dir, "HUSH_FS.mdb"));
            string cwd = Environment.CurrentDirectory;
            try
            {
                // the template and the new file are taken from the working directory
                Environment.CurrentDirectory = dir;
                // Project 7, langset 2 and label NUOVO; the reopened copy below must report the
                // last two.
                T_HushFileSystem fs = new T_HushFileSystem(7, 2, "NUOVO");

                Assert.Equal(Enumerable.Range(0, 12), fs.Get_Languages().Select(l => l.Language_ID));
                Assert.All(fs.Get_Languages(), l => Assert.Equal(3, l.Language_Code.Length));
                Assert.Equal("ALARM", fs.Get_Sequence(5, 3).Label);
                Assert.Equal(191, fs._FS.Tables["FILE_HS"].Rows.Count);
                // Creating a file system with the same label again in this folder throws.
                Assert.Throws<Exception>(() => new T_HushFileSystem(7, 2, "NUOVO"));

                // saved into the project database it is given, not into its own file
                string db = SoundFiles.Database(dir);
                Assert.True(SoundFiles.Save(fs, 7, db));
                T_HushFileSystem again = new T_HushFileSystem(db, 7);
                Assert.Equal("NUOVO", again.Filesystem_Label);
                Assert.Equal(2, again.Filesystem_LangSet);
                Assert.Equal(120, again._FS.Tables["SEQUENCE_HS"].Rows.Count);
            }
            finally
            {
                // Restored in finally, so a failing assertion still leaves the process's working
                // directory as it was.
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}

namespace Tests
{
    /// <summary>The sounder file system's image written to flash block 0 of the panel stand-in.</summary>
    public class SounderTests
    {
        /// <summary>
        /// Columns are given as "name:type" separated by single spaces: s is string, d double, b
        /// byte[], and any other letter int. For example "FS_ID:i" gives an int column, while a
        /// column without a colon throws at nt[1].
        /// </summary>
        static DataTable Table(DataSet ds, string name, string columns)
        {
            DataTable t = ds.Tables.Add(name);
            foreach (string c in columns.Split(' '))
            {
                string[] nt = c.Split(':');
                t.Columns.Add(nt[0], nt[1] == "s" ? typeof(string) : nt[1] == "d" ? typeof(double) : nt[1] == "b" ? typeof(byte[]) : typeof(int));
            }
            return t;
        }

        /// <summary>A sounder archive as FormMain.createFileSystemDB shapes it, with one wave (130).</summary>
        public static string SounderImage(out uint len, out byte[] wave)
        {
            DataSet ds = new DataSet();
            DataTable fs = Table(ds, "FILESYSTEM", "ID_PROGETTO:i FS_ID:i FS_CODE:s FS_REV_MAJ:s FS_REV_MIN:s TYPE:s");
            DataTable file = Table(ds, "FILE", "ID_PROGETTO:i FILE_ID:i FS_ID:i START_ADDRESS:i END_ADDRESS:i TYPE:s LABEL:s");
            Table(ds, "TONE_SLOT", "ID_PROGETTO:i FILE_ID:i FS_ID:i TONE_INDEX:i TYPE:s DURATION:d START_FREQ:d END_FREQ:d");
            Table(ds, "SEQUENCE_SLOT", "ID_PROGETTO:i FILE_ID:i FS_ID:i TYPE:s SLOT_INDEX:i RESOURCE_ID:i TICKS:i DURATION:d REPETITIONS:i");
            Table(ds, "FILE_BIN", "ID_PROGETTO:i FILE_ID:i FS_ID:i FILE_BIN:b");
            fs.Rows.Add(0, 3, "SNDR", "2", "1", null);
            // File ids 0 to 249 start as empty entries; AcceptChanges then marks every added row
            // unchanged before the load.
            for (int id = 0; id < 250; id++) file.Rows.Add(0, id, 3, 0, 0, "Empty", "");
            ds.AcceptChanges();

            FileSystem sounder = new FileSystem();
            Assert.True(sounder.LoadFileSystem(ds));
            // Zone 130 becomes a wave of 30000 bytes; the physical update then writes the image
            // and returns its path, with its length through len.
            FlashMemory.FlashZoneInfo zone = sounder.GetFileSystemZone(130);
            zone.Type = FlashMemory.FlashZoneInfo.ZoneType.Wave;
            zone.Label = "Onda";
            wave = Enumerable.Range(0, 30000).Select(i => (byte)(i * 11)).ToArray();
            Assert.True(sounder.AddFile(zone, wave));
            len = 0;
            return sounder.UpdateFileSystemPhysical(ref len);
        }

        /// <summary>ManageSiren as ucSirene.LeggiSirena drives it; its result and tsInfo1's text.</summary>
        static int ReadSounder(PannelloDiProva panel, string file, out string message)
        {
            FormMain main = null;
            ManageSiren reader = new ManageSiren(ref main);
            reader.myPort = panel.Port();
            // Both counters start at 5, and the assertion below requires their sum to be 0 after
            // the worker is set up.
            int dataSent = 5, finish = 5;
            reader.WELLAVEX2000Worker(file, ref dataSent, ref finish, 0);
            Assert.Equal(0, dataSent + finish);
            ToolStripProgressBar bar = new ToolStripProgressBar();
            ToolStripLabel info = new ToolStripLabel();
            SoundFiles.OffTestContext(() => reader.StartTransfer(ref bar, ref info));
            DateTime end = DateTime.Now.AddMinutes(2);
            while (string.IsNullOrEmpty(info.Text) && DateTime.Now < end) Thread.Sleep(100);
            Assert.False(bar.Visible);
            Assert.False(reader.myPort.IsOpen);
            message = info.Text;
            // Finish is 1 when block 0 matches the file and -1 when it differs.
            return reader.Finish;
        }

        [Fact]
        public void SounderImageWrittenToBlockZeroAndReadBack()
        {
            // over the serial line: Mono's SerialPort needs the pty shim, preloaded in a child run
            if (MainWindowDriver.RieseguiNellaCartella(conShim: true, classe: "Tests.SounderTests")) return;
            string file = SounderImage(out uint len, out byte[] wave);
            byte[] image = File.ReadAllBytes(file);
            using (PannelloDiProva panel = PannelloDiProva.Avvia(seriale: true))
            {
                ToolStripProgressBar bar = new ToolStripProgressBar();
                // Starts true, so the check below passes only if the completion handler ran and
                // reported no cancellation.
                bool cancelled = true;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    WELLAVEX2000BackgroundWorker w = new WELLAVEX2000BackgroundWorker(panel.Port(), file, bar);
                    w.RunWorkerCompleted += (s, e) => { cancelled = e.Cancelled; done.Set(); };
                    SoundFiles.OffTestContext(() => w.StartTransfer(0, len));
                    Assert.True(done.WaitOne(TimeSpan.FromMinutes(4)));
                }
                Assert.False(cancelled);
                byte[] flash = panel.Flash;
                // The first 8 MiB of flash must equal the image, and every byte past it must still
                // read 0xFF.
                Assert.True(flash.Take(0x800000).SequenceEqual(image));
                Assert.All(flash.Skip(0x800000), b => Assert.Equal(0xFF, b));
                byte[] mcu = panel.Mcu;
                Assert.Equal("FSOK", System.Text.Encoding.ASCII.GetString(mcu, 0, 4));
                Assert.Equal(new byte[4], mcu.Skip(4).Take(4));
                // Bytes 16 to 23 of the MCU area are 0xAA, three zeros, then len in BitConverter's
                // byte order.
                Assert.Equal(new byte[] { 0xAA, 0, 0, 0 }.Concat(BitConverter.GetBytes(len)), mcu.Skip(16).Take(8));

                // read sounder (ManageSiren): block 0 read back equals the image...
                Assert.Equal(1, ReadSounder(panel, file, out string message));
                Assert.Equal("Reading completed!", message);
                // ...and a project whose image differs is reported at the first differing byte
                image[0x2000 + 5] ^= 0xFF;
                File.WriteAllBytes(file, image);
                Assert.Equal(-1, ReadSounder(panel, file, out message));
                Assert.Equal("Data error! 0x002005", message);
            }
            File.Delete(file);
        }
    }
}
