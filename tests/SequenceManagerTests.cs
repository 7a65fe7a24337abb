using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using FireGeniusPro;
using NAudio.Wave;
using SounderSequenceManager;
using Xunit;
using Zone = SounderSequenceManager.FlashMemory.FlashZoneInfo;

/// <summary>
/// SounderSequenceManager's logic that runs without WPF: the sounder file system and its 8 MiB
/// flash image, the tone PCM, the flash zone directory, WAV loading, and the WinForms flavour of
/// the WELLAVEX2000 upload.
/// </summary>
public class SequenceManagerTests
{
    /// <summary>
    /// The sounder file system DataSet as FormMain.createFileSystemDB shapes it (five tables,
    /// same columns and types), with one FILE row per zone, all Empty, as the archive holds them.
    /// </summary>
    static DataSet FileSystemDataSet()
    {
        DataSet ds = new DataSet();
        DataTable fs = ds.Tables.Add("FILESYSTEM");
        fs.Columns.Add("ID_PROGETTO", typeof(int)); fs.Columns.Add("FS_ID", typeof(int));
        fs.Columns.Add("FS_CODE", typeof(string)); fs.Columns.Add("FS_REV_MAJ", typeof(string));
        fs.Columns.Add("FS_REV_MIN", typeof(string)); fs.Columns.Add("TYPE", typeof(string));
        DataTable file = ds.Tables.Add("FILE");
        file.Columns.Add("ID_PROGETTO", typeof(int)); file.Columns.Add("FILE_ID", typeof(int));
        file.Columns.Add("FS_ID", typeof(int)); file.Columns.Add("START_ADDRESS", typeof(int));
        file.Columns.Add("END_ADDRESS", typeof(int)); file.Columns.Add("TYPE", typeof(string));
        file.Columns.Add("LABEL", typeof(string));
        DataTable tone = ds.Tables.Add("TONE_SLOT");
        tone.Columns.Add("ID_PROGETTO", typeof(int)); tone.Columns.Add("FILE_ID", typeof(int));
        tone.Columns.Add("FS_ID", typeof(int)); tone.Columns.Add("TONE_INDEX", typeof(int));
        tone.Columns.Add("TYPE", typeof(string)); tone.Columns.Add("DURATION", typeof(double));
        tone.Columns.Add("START_FREQ", typeof(double)); tone.Columns.Add("END_FREQ", typeof(double));
        DataTable seq = ds.Tables.Add("SEQUENCE_SLOT");
        seq.Columns.Add("ID_PROGETTO", typeof(int)); seq.Columns.Add("FILE_ID", typeof(int));
        seq.Columns.Add("FS_ID", typeof(int)); seq.Columns.Add("TYPE", typeof(string));
        seq.Columns.Add("SLOT_INDEX", typeof(int)); seq.Columns.Add("RESOURCE_ID", typeof(int));
        seq.Columns.Add("TICKS", typeof(int)); seq.Columns.Add("DURATION", typeof(double));
        seq.Columns.Add("REPETITIONS", typeof(int));
        DataTable bin = ds.Tables.Add("FILE_BIN");
        bin.Columns.Add("ID_PROGETTO", typeof(int)); bin.Columns.Add("FILE_ID", typeof(int));
        bin.Columns.Add("FS_ID", typeof(int)); bin.Columns.Add("FILE_BIN", typeof(byte[]));

        fs.Rows.Add(0, 2, "SIRT", "1", "10", null);
        for (int id = 0; id < 250; id++)
            file.Rows.Add(0, id, 2, 0, 0, "Empty", "");
        ds.AcceptChanges();
        return ds;
    }

    static Zone NewZone(FileSystem fs, byte id, Zone.ZoneType type, string label)
    {
        Zone zone = fs.GetFileSystemZone(id);
        zone.Type = type;
        zone.Label = label;
        return zone;
    }

    /// <summary>
    /// The editor's jobs on a file system: a factory wave (130), a user tone (164, SetTone then
    /// its rendered PCM) and a user sequence (120) playing the tone twice.
    /// </summary>
    static FileSystem EditedFileSystem(out byte[] wave, out byte[] pcm, out byte[] sequence)
    {
        FileSystem fs = new FileSystem();
        Assert.True(fs.LoadFileSystem(FileSystemDataSet()));

        wave = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
        Assert.True(fs.AddFile(NewZone(fs, 130, Zone.ZoneType.Wave, "Onda"), wave));

        List<Slot> slots = new List<Slot> { new SinusoidSlot { Frequency = 1000, Duration = 0.1 }, new SilenceSlot { Duration = 0.02 } };
        Zone tone = NewZone(fs, 164, Zone.ZoneType.Tone, "Tono utente");
        Assert.True(fs.SetTone(tone, slots));
        pcm = Slot.CalculateTimingPCM(slots, 22050, true);
        Assert.True(fs.AddFile(tone, pcm));

        // [zone][slots][ticks hi][ticks lo], then [LED][type][resource][dur hi][dur lo] per slot.
        sequence = new byte[] { 120, 2, 0, 8, 0, 2, 164, 0, 4, 0, 2, 164, 0, 4 };
        Assert.True(fs.AddFile(NewZone(fs, 120, Zone.ZoneType.Sequence, "Seq utente"), sequence));
        return fs;
    }

    static byte[] BuildImage(FileSystem fs, out uint len)
    {
        len = 0;
        string path = fs.UpdateFileSystemPhysical(ref len);
        Assert.EndsWith("SIRT010A.BIN", path);
        byte[] image = File.ReadAllBytes(path);
        File.Delete(path);
        return image;
    }

    [Fact]
    public void SounderImageHoldsDirectoryAndFilesAtTheirAreas()
    {
        FileSystem fs = EditedFileSystem(out byte[] wave, out byte[] pcm, out byte[] sequence);
        // a zone with no FILE row gets its empty record
        fs.mFileSystemDB.Tables["FILE"].Select("FILE_ID=200")[0].Delete();
        fs.mFileSystemDB.AcceptChanges();
        byte[] image = BuildImage(fs, out uint len);

        Assert.Equal(8388608, image.Length);
        Assert.Equal(200, image[20 * 256 + 4]);
        Assert.Equal("SIRT", System.Text.Encoding.ASCII.GetString(image, 0, 4));
        Assert.Equal(new byte[] { 1, 10 }, image.Skip(256).Take(2).ToArray());

        // Zone records sit at (ID / 10) * 256 + 4 + 25 * (ID % 10): [ID][start][stop][type][label].
        int rec = 16 * 256 + 4 + 25 * 4;
        int userStart = FileSystem.USER_START_ADDRESS;
        Assert.Equal(164, image[rec]);
        Assert.Equal(2, image[rec + 7]);
        Assert.Equal("Tono utente", System.Text.Encoding.ASCII.GetString(image, rec + 8, 11));
        // User files go upward from 0x5E0000 in FILE row order (120 before 164), factory files
        // from 0x2000; the stop address is inclusive.
        int toneStart = userStart + sequence.Length;
        Assert.Equal(FlashMemory.AddressBytes(toneStart), image.Skip(rec + 1).Take(3).ToArray());
        Assert.Equal(FlashMemory.AddressBytes(toneStart + pcm.Length - 1), image.Skip(rec + 4).Take(3).ToArray());
        Assert.Equal(pcm, image.Skip(toneStart).Take(pcm.Length).ToArray());
        Assert.Equal(sequence, image.Skip(userStart).Take(sequence.Length).ToArray());
        Assert.Equal(wave, image.Skip(0x2000).Take(wave.Length).ToArray());
        Assert.Equal(0, image[13 * 256 + 4 + 25 + 7]); // zone 130's neighbour 131 stays Empty
        // The length recorded after the upload is the end of the user area.
        Assert.Equal((uint)(toneStart + pcm.Length), len);

        DataRow[] toneRows = fs.mFileSystemDB.Tables["TONE_SLOT"].Select("FILE_ID=164", "TONE_INDEX ASC");
        Assert.Equal(new[] { "Sinusoid", "Silence" }, toneRows.Select(r => (string)r["TYPE"]).ToArray());
        Assert.Equal(1000.0, toneRows[0]["START_FREQ"]);
    }

    [Fact]
    public void FlashDirectoryOfTheImageGivesZonesAndFirstFreeAddress()
    {
        FileSystem fs = EditedFileSystem(out byte[] wave, out byte[] pcm, out byte[] sequence);
        byte[] image = BuildImage(fs, out uint len);

        FlashMemory memory = FlashMemory.FlashMemoryFactory(image.Take(2 * FlashMemory.SUBSECTOR_SIZE).ToArray());
        Assert.True(memory.Initialized);
        Assert.Equal(250, memory.Zones.Count);
        Assert.Same(Zone.ZoneType.Tone, memory.Zones[164].Type);
        Assert.Equal(pcm.Length, memory.Zones[164].Size);
        Assert.Equal("Tono utente", memory.Zones[164].Label);
        Assert.Equal("W: Onda[130]: 3000B", memory.Zones[130].ToString());
        Assert.Equal(FileSystem.USER_START_ADDRESS, FlashMemory.AddressIndex(memory.Zones[120].StartAddress));
        Assert.Equal(0, memory.Zones[200].Size);
    }

    [Fact]
    public void ImageThatCannotBeBuiltGivesNoFileName()
    {
        FileSystem fs = EditedFileSystem(out byte[] wave, out byte[] pcm, out byte[] sequence);
        // The code fills the first four bytes of the image: a shorter FS_CODE cannot be written.
        fs.mFileSystemDB.Tables["FILESYSTEM"].Rows[0]["FS_CODE"] = "AB";
        fs.mFileSystemDB.AcceptChanges();
        uint len = 0;
        Assert.Null(fs.UpdateFileSystemPhysical(ref len));
    }

    [Fact]
    public void AddFileKeepsEachKindToItsZones()
    {
        FileSystem fs = new FileSystem();
        fs.LoadFileSystem(FileSystemDataSet());
        byte[] data = new byte[10];

        Assert.False(fs.AddFile(NewZone(fs, 121, Zone.ZoneType.Tone, "t"), data));       // user sequence zone
        Assert.False(fs.AddFile(NewZone(fs, 170, Zone.ZoneType.Sequence, "s"), data));   // user resource zone
        Assert.False(fs.AddFile(NewZone(fs, 127, Zone.ZoneType.Wave, "w"), data));
        Assert.False(fs.AddFile(NewZone(fs, 171, Zone.ZoneType.Empty, "e"), data));
        Assert.False(fs.AddFile(NewZone(fs, 172, Zone.ZoneType.Wave, "w"), null));
        Assert.True(fs.AddFile(NewZone(fs, 100, Zone.ZoneType.Tone, "f"), data));        // factory tone
        Assert.True(fs.AddFile(NewZone(fs, 10, Zone.ZoneType.Sequence, "f"), data));     // factory sequence
        Assert.Equal(2, fs.mFileSystemDB.Tables["FILE_BIN"].Rows.Count);

        using (MainWindowDriver closer = new MainWindowDriver())
        {
            // a user wave over 15 s is refused and its zone stays as it was
            Assert.False(fs.AddFile(NewZone(fs, 172, Zone.ZoneType.Wave, "lunga"), new byte[FileSystem.MAX_USER_WAVE_SIZE + 1]));
            Assert.Equal("Empty", fs.mFileSystemDB.Tables["FILE"].Select("FILE_ID=172")[0]["TYPE"]);
            // six 15 s waves fill the user area; a seventh would end past the 8 MiB image
            for (byte id = 180; id < 186; id++)
                Assert.True(fs.AddFile(NewZone(fs, id, Zone.ZoneType.Wave, "w"), new byte[FileSystem.MAX_USER_WAVE_SIZE]));
            Assert.False(fs.AddFile(NewZone(fs, 186, Zone.ZoneType.Wave, "w"), new byte[FileSystem.MAX_USER_WAVE_SIZE]));
            Assert.Equal(new[] { "File WAVE user > 15s", "Out of Memory!" }, closer.Messaggi);
            uint len = 0;
            File.Delete(fs.UpdateFileSystemPhysical(ref len));
        }
    }

    [Fact]
    public void RemoveResourceRefusesOneInUseAndPacksTheRest()
    {
        FileSystem fs = EditedFileSystem(out byte[] wave, out byte[] pcm, out byte[] sequence);
        DataTable slots = fs.mFileSystemDB.Tables["SEQUENCE_SLOT"];
        slots.Rows.Add(0, 120, 2, "Audio", 0, 164, 4, 0.0, 2);
        slots.AcceptChanges();

        Assert.False(fs.RemoveResource(fs.GetFileSystemZone(164)));

        Zone seq = fs.GetFileSystemZone(120);
        Assert.True(fs.RemoveResource(seq));
        Assert.Same(Zone.ZoneType.Empty, seq.Type);
        Assert.Empty(slots.Select("FILE_ID=120"));
        Assert.Same(Zone.ZoneType.Empty, fs.GetFileSystemZone(120).Type);
        // The tone moves down to the start of the user area.
        Assert.Equal(FileSystem.USER_START_ADDRESS, FlashMemory.AddressIndex(fs.GetFileSystemZone(164).StartAddress));
        Assert.True(fs.RemoveResource(fs.GetFileSystemZone(164)));
        Assert.Null(fs.GetFile(fs.GetFileSystemZone(164)));
    }

    static int RisingCrossings(byte[] pcm, int from, int count)
    {
        int n = 0;
        for (int i = from + 1; i < from + count; i++)
            if (pcm[i - 1] < 128 && pcm[i] >= 128) n++;
        return n;
    }

    [Fact]
    public void TonePcmRendersSlotsAt8Bit()
    {
        List<Slot> slots = new List<Slot>
        {
            new SinusoidSlot { Frequency = 1000, Duration = 0.2 },
            new SilenceSlot { Duration = 0.1 },
            new SweepSlot { SweepStartFrequency = 500, SweepStopFrequency = 1500, Duration = 0.2 },
        };
        byte[] pcm = Slot.CalculateTimingPCM(slots, 22050, true);

        Assert.Equal(4410 + 2205 + 4410, pcm.Length);
        Assert.InRange(RisingCrossings(pcm, 0, 4410), 199, 201);
        Assert.Equal(255, pcm.Take(4410).Max());
        Assert.Equal(1, pcm.Take(4410).Min());
        Assert.All(pcm.Skip(4410).Take(2205), b => Assert.Equal(128, b));
        // A 500 -> 1500 Hz sweep over 0.2 s averages 1000 Hz: 200 cycles, 75 in the first half.
        Assert.InRange(RisingCrossings(pcm, 6615, 4410), 199, 201);
        Assert.InRange(RisingCrossings(pcm, 6615, 2205), 74, 76);

        Assert.Equal(0, Slot.CalculateTimingPCM(new List<Slot> { new SilenceSlot { Duration = 0.01 } }, 22050, false)[0]);
        Assert.Null(Slot.CalculateTimingPCM(new List<Slot>(), 22050, true));
    }

    [Fact]
    public void WaveFileResamplesToMono8Bit22050()
    {
        string path = Path.Combine(Path.GetTempPath(), "ssm_test_" + Guid.NewGuid().ToString("N") + ".wav");
        try
        {
            // 0.5 s of a 441 Hz sine at half scale, 44.1 kHz 16-bit stereo.
            using (WaveFileWriter w = new WaveFileWriter(path, new WaveFormat(44100, 16, 2)))
                for (int i = 0; i < 22050; i++)
                {
                    short s = (short)(16383 * Math.Sin(2 * Math.PI * 441 * i / 44100.0));
                    w.WriteSample(s / 32768f);
                    w.WriteSample(s / 32768f);
                }

            WaveFile wf = new WaveFile(path, 22050);
            byte[] pcm = wf.AudioSamples;
            Assert.Equal(11025, pcm.Length);
            Assert.InRange(RisingCrossings(pcm, 0, pcm.Length), 219, 221);
            Assert.InRange((int)pcm.Skip(100).Max(), 186, 196);
            Assert.InRange((int)pcm.Skip(100).Min(), 60, 70);

            File.WriteAllText(path, "not a wave");
            Assert.Throws<Exception>(() => new WaveFile(path, 22050));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void WinFormsUploadShowsTheBarAndHidesItWhenTheTransferEnds()
    {
        string image = Path.GetTempFileName();
        File.WriteAllBytes(image, new byte[512]);
        using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
        using (System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort())
        {
            System.Windows.Forms.StatusStrip strip = new System.Windows.Forms.StatusStrip();
            System.Windows.Forms.ToolStripProgressBar bar = new System.Windows.Forms.ToolStripProgressBar() { Visible = false };
            strip.Items.Add(bar);
            form.Controls.Add(strip);
            form.Show();
            int hidden = 0;
            bar.VisibleChanged += (s, e) => { if (!bar.Visible) hidden++; };

            // The worker's completion comes back through the context current at RunWorkerAsync,
            // as the program's UI thread has it. Mono's own WindowsFormsSynchronizationContext posts
            // to a control of whichever thread first made one (maybe an earlier test's thread, not
            // pumped here), so this thread's own context is set, after the controls are made
            // (each Control constructor may install Mono's).
            System.Threading.SynchronizationContext prima = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new ContestoUi());
            // A port that is not open: the first sector erase fails and the transfer ends.
            WELLAVEX2000BackgroundWorker worker = new WELLAVEX2000BackgroundWorker(port, image, bar);
            try { worker.StartTransfer(0, 1234); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(prima); }
            Assert.True(bar.Visible);
            Assert.Equal(8388608, bar.Maximum);

            DateTime limit = DateTime.Now.AddSeconds(10);
            while ((worker.IsBusy || bar.Visible) && DateTime.Now < limit)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.False(bar.Visible);
            Assert.True(hidden > 0);
        }
        File.Delete(image);
    }
}
