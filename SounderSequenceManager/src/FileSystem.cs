/*
 * Keeps a sounder's flash file system as ADO.NET tables in a DataSet and builds the flash image
 * from them. LoadFileSystem must run first, since the other members read that DataSet and the
 * project and file-system ids it captures. AddFile, SetTone, SetSequence and RemoveResource edit
 * the FILE, FILE_BIN, TONE_SLOT and SEQUENCE_SLOT tables. UpdateFileSystem then packs every stored
 * binary into a factory area or a user area and writes the resulting addresses back to the FILE
 * rows. UpdateFileSystemPhysical runs that layout, lays each zone's 25-byte descriptor and binary
 * into an 8 MiB buffer, and saves the buffer as a .BIN file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;

using System.IO;

using System.Windows.Forms;

namespace SounderSequenceManager
{
    public class FileSystem
    {
        /// <summary>
        /// Matches the 250 descriptor slots that UpdateFileSystemPhysical writes, one for each id
        /// from 0 to 249.
        /// </summary>
        public static int FILESYSTEM_NUM_FILES = 250;

        /// <summary>
        /// Shared store for every method here. Its tables are FILESYSTEM, FILE, FILE_BIN, TONE_SLOT
        /// and SEQUENCE_SLOT. AcceptChanges and RejectChanges act on the whole set, so one method's
        /// commit or rollback also covers edits left pending by another.
        /// </summary>
        public DataSet   mFileSystemDB;

        /// <summary>
        /// Both ids are copied from the first FILESYSTEM row by LoadFileSystem and are stamped on
        /// every row that SetTone, SetSequence and AddFile add.
        /// </summary>
        protected int mFileSystemID;
        protected int mProjectID;

        /// <summary>
        /// User ids are 120 to 127 and 164 to 255; every other id is a factory id. For example, 119
        /// and 128 are factory ids and 200 is a user id.
        /// </summary>
        public static bool IsUserFile(Byte id)
        {
            if (id >= 120 && id <= 127)
                return true;

            if (id >= 164)
                return true;

            return false;
        }

        /// <summary>
        /// Upper bound on where the factory area may end. UpdateFileSystem fails once the next
        /// factory start reaches this value.
        /// </summary>
        public static int FACTORY_TOTAL_SIZE = 6160384;

        public static int MAX_USER_WAVE_SIZE = 330750; // 15 secondi
        public static int MAX_USER_TONE_SIZE = 110250; // 5 secondi

        /// <summary>
        /// User files are packed upward from this address. The factory area grows upward from two
        /// subsectors and is capped separately.
        /// </summary>
        public static int USER_START_ADDRESS = FlashMemory.SUBSECTOR_SIZE * 1504;

        public FileSystem()
        {
            mFileSystemDB = null;
        }

        /// <summary>
        /// A null DataSet is refused and leaves the previous state untouched. Otherwise the
        /// reference is kept, not copied, and the ids are read from the first FILESYSTEM row, so
        /// that table must hold at least one row.
        /// </summary>
        public bool LoadFileSystem(DataSet fs_db)
        {
            if (fs_db == null)
                return false;

            mFileSystemDB = fs_db;

            mFileSystemID = (int)mFileSystemDB.Tables["FILESYSTEM"].Rows[0]["FS_ID"];
            mProjectID    = (int)mFileSystemDB.Tables["FILESYSTEM"].Rows[0]["ID_PROGETTO"];

            return true;
        }

        public string UpdateFileSystemPhysical(ref UInt32 len)
        {
            string  file_path = "";
            byte    index = 0;

            try
            {
                // Dry run first, which rejects every pending change in the DataSet. Only if the
                // layout fits is it run again and kept. Any failure gives null, which the callers
                // (Window1, UserControl1.ScriviWellavex) test for.
                if (UpdateFileSystem(false, ref len) == true)
                {
                    UpdateFileSystem(true, ref len);
                }
                else
                {
                    return null;
                }

                // One buffer the size of the whole 8 MiB image. Any byte that no descriptor,
                // binary or header covers stays zero.
                byte[] ram = new byte[8388608];

                byte[] info_data = new byte[25];

                byte[] zone_addr = new byte[3];

                // Every id gets a descriptor. An id with no FILE row is written as a default
                // FlashZoneInfo that carries only its id.
                for (index = 0; index < 250; ++index)
                {
                    FlashMemory.FlashZoneInfo zone_info = GetFileSystemZone(index) ?? new FlashMemory.FlashZoneInfo { ID = index };

                    // The buffer is reused for every zone, so it is cleared so that no bytes from
                    // the previous zone remain.
                    System.Array.Clear(info_data, 0, 25);

                    zone_info.ZoneRawData(info_data);

                    zone_addr[0] = 0;
                    // The descriptor address is a page number plus a byte offset, both derived
                    // from the zone id. Id 0 lands at byte 4 of page 0, and each later id in the
                    // same page sits 25 bytes further on. AddressIndex turns these three bytes
                    // into the buffer index.
                    zone_addr[1] = (byte)(zone_info.ID / FlashMemory.ZONES_PER_PAGE);
                    zone_addr[2] = (byte)(4 + 25 * (zone_info.ID % FlashMemory.ZONES_PER_PAGE));

                    int offset = FlashMemory.AddressIndex(zone_addr);

                    System.Array.Copy(info_data, 0, ram, offset, 25);

                    // Only non-empty zones get their binary copied, at the start address that the
                    // committed layout just assigned. The copy length comes from the zone's Size.
                    if (zone_info.Type != FlashMemory.FlashZoneInfo.ZoneType.Empty)
                    {
                        long zone_start_index = FlashMemory.AddressIndex(zone_info.StartAddress);
                        long file_len = zone_info.Size;

                        byte[] file = GetFile(zone_info);
                        System.Array.Copy(file, 0, ram, zone_start_index, file_len);
                        file = null;
                    }
                }

                string code = "";
                byte maj = 0;
                byte min = 0;

                // Header values come from the FILESYSTEM row. The revisions are stored as text and
                // parsed as decimal, so "12" becomes the byte 12.
                code = mFileSystemDB.Tables["FILESYSTEM"].Rows[0]["FS_CODE"] as string;
                maj =  Convert.ToByte (mFileSystemDB.Tables["FILESYSTEM"].Rows[0]["FS_REV_MAJ"] as string);
                min =  Convert.ToByte (mFileSystemDB.Tables["FILESYSTEM"].Rows[0]["FS_REV_MIN"] as string);

                byte[] revision = new byte[4] ;
                byte[] code_bytes = System.Text.Encoding.ASCII.GetBytes(code);

                // The first four ASCII bytes of the code go at offset 0, and the major and minor
                // revision go at 256 and 257.
                System.Array.Copy(code_bytes, 0, ram, 0, 4);
                ram[256] = maj;
                ram[257] = min;

                // The file name is the code followed by each revision as two hex digits. For
                // example, code "ABCD" with revisions 1 and 12 gives "ABCD010C.BIN".
                string file_name = code + maj.ToString("X2") + min.ToString("X2") + ".BIN";
                file_path = System.AppDomain.CurrentDomain.BaseDirectory +  "\\" + file_name;

                // An earlier image with the same name, in the application's base directory, is
                // replaced.
                if (File.Exists(file_path))
                {
                    File.Delete(file_path);
                }

                FileStream stream = File.OpenWrite(file_path);

                stream.Write(ram, 0, 8388608);

                stream.Close();
            }
            catch(Exception )
            {
                // Any exception in layout, copying or writing turns the result into null, the same
                // as a layout that does not fit.
                file_path = null;
            
            }

            return file_path;

        }

        /// <summary>
        /// Returns null when no DataSet is loaded or when the FILE table does not hold exactly one
        /// row for this id. Otherwise it builds a fresh FlashZoneInfo from that row.
        /// </summary>
        public FlashMemory.FlashZoneInfo GetFileSystemZone(byte id)
        {
            FlashMemory.FlashZoneInfo zone_info = null;

            if (mFileSystemDB == null)
                return zone_info;

            DataRow[] file_rows = mFileSystemDB.Tables["FILE"].Select("FILE_ID=" + id);
            FlashMemory.FlashZoneInfo.ZoneType type = FlashMemory.FlashZoneInfo.ZoneType.Empty;
            string type_str = "";

            if (file_rows.Count() != 1)
                return zone_info;

            if ((int)file_rows[0]["FILE_ID"] != id)
                return zone_info;

            zone_info = new FlashMemory.FlashZoneInfo();

            zone_info.ID = Convert.ToByte( file_rows[0]["FILE_ID"]);

            // select case 
            type_str = file_rows[0]["TYPE"] as string;
            // Any TYPE text other than the four known names maps to Empty, so that zone is treated
            // as holding no binary.
            if (type_str.CompareTo("Empty") == 0)
                type = FlashMemory.FlashZoneInfo.ZoneType.Empty;
            else if (type_str.CompareTo("Tone") == 0)
                type = FlashMemory.FlashZoneInfo.ZoneType.Tone;
            else if (type_str.CompareTo("Wave") == 0)
                type = FlashMemory.FlashZoneInfo.ZoneType.Wave;
            else if (type_str.CompareTo("Sequence") == 0)
                type = FlashMemory.FlashZoneInfo.ZoneType.Sequence;
            else
                type = FlashMemory.FlashZoneInfo.ZoneType.Empty;

            zone_info.Type  = type;
            zone_info.Label = file_rows   [0]["LABEL"] as string;

            // The stored integer addresses are turned back into the three-byte form that the
            // descriptors use.
            zone_info.StartAddress = FlashMemory.AddressBytes((int)file_rows[0]["START_ADDRESS"]);
            zone_info.StopAddress = FlashMemory.AddressBytes((int)file_rows[0]["END_ADDRESS"]);


            zone_info.Type = type;

            return zone_info;
        }

        /// <summary>
        /// Replaces the tone recipe of one zone. Old TONE_SLOT rows for the id are deleted and
        /// committed before the new rows are added, so ids never mix old and new slots.
        /// </summary>
        public bool SetTone(FlashMemory.FlashZoneInfo zone, List<Slot> slotlist)
        {
            DataTable ts_table = mFileSystemDB.Tables["TONE_SLOT"];

            foreach (DataRow ts_row in ts_table.Rows)
            {
                Byte id = Convert.ToByte(ts_row["FILE_ID"]);
                if (id == zone.ID)
                    ts_row.Delete();
            }

            ts_table.AcceptChanges();

            for (int i = 0; i < slotlist.Count; i++)
            {
                Slot ts = slotlist[i];

                DataRow ts_row = ts_table.NewRow();

                ts_row["ID_PROGETTO"] = mProjectID;
                ts_row["FS_ID"]       = mFileSystemID;
                ts_row["FILE_ID"]     = zone.ID;

                // TONE_INDEX records list order. GetToneInfo sorts on it to rebuild the same
                // sequence.
                ts_row["TONE_INDEX"] = i;
                ts_row["TYPE"] = Slot.SlotTypeString(ts.Type);

                double startFrequency = 0.0;
                double stopFrequency = 0.0;
                // Only sinusoid and sweep slots store frequencies, read here through SweepSlot.
                // Any other slot type stores 0 for both.
                if ((ts.Type == Slot.SlotType.Sinusoid) || (ts.Type == Slot.SlotType.Sweep))
                {
                    SweepSlot swp_slot = ts as SweepSlot;
                    startFrequency = swp_slot.SweepStartFrequency;
                    stopFrequency = swp_slot.SweepStopFrequency;
                }
                ts_row["START_FREQ"] = startFrequency;
                ts_row["END_FREQ"] = stopFrequency;

                ts_row["DURATION"] = ts.Duration;

                ts_table.Rows.Add(ts_row);
            }

            ts_table.AcceptChanges();

            DataTable file_table = mFileSystemDB.Tables["FILE"];
            DataRow[] file_rows = file_table.Select("FILE_ID=" + zone.ID);

            // The FILE row must already exist for this id. The addresses are zeroed here because
            // only UpdateFileSystem assigns them.
            file_rows[0]["TYPE"] = zone.Type.ToString();
            file_rows[0]["START_ADDRESS"] = 0;
            file_rows[0]["END_ADDRESS"] = 0;
            file_rows[0]["LABEL"] = zone.Label;

            file_table.AcceptChanges();

            // Everything is accepted at once. A later dry-run RejectChanges in
            // UpdateFileSystemPhysical therefore cannot undo these slot rows.
            mFileSystemDB.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Same replace-then-commit pattern as SetTone, applied to the SEQUENCE_SLOT rows of one
        /// zone.
        /// </summary>
        public bool SetSequence(FlashMemory.FlashZoneInfo zone, List<SequenceSlotItem> slotlist)
        {
            DataTable ss_table = mFileSystemDB.Tables["SEQUENCE_SLOT"];

            foreach (DataRow ss_row in ss_table.Rows)
            {
                Byte id = Convert.ToByte(ss_row["FILE_ID"]);
                if (id == zone.ID)
                    ss_row.Delete();
            }

            ss_table.AcceptChanges();

            for (int i = 0; i < slotlist.Count; i++)
            {
                SequenceSlotItem ss = slotlist[i];

                DataRow ss_row = ss_table.NewRow();

                ss_row["ID_PROGETTO"] = mProjectID;
                ss_row["FS_ID"]       = mFileSystemID;
                ss_row["FILE_ID"]     = zone.ID;

                ss_row["SLOT_INDEX"] = i;

                // A silence slot stores its length in DURATION with RESOURCE_ID and REPETITIONS
                // set to 0. An audio slot stores the referenced slot's id and its repetitions with
                // DURATION 0. SafeRemove relies on RESOURCE_ID to find references.
                if (ss.Type == SlotType.Silence)
                {
                    ss_row["TYPE"] = "Silence";
                    ss_row["RESOURCE_ID"] = 0;
                    ss_row["DURATION"] = ss.Silence;
                    ss_row["TICKS"] = ss.TickDuration; 
                    ss_row["REPETITIONS"] = 0; 
                }
                else
                {
                    ss_row["TYPE"] = "Audio";
                    ss_row["RESOURCE_ID"] = ss.Slot.ID;
                    ss_row["DURATION"] = 0;
                    ss_row["TICKS"] = ss.TickDuration;
                    ss_row["REPETITIONS"] = ss.Repetitions; 
                }

                ss_table.Rows.Add(ss_row);
             }

            ss_table.AcceptChanges();

            DataTable file_table = mFileSystemDB.Tables["FILE"];
            DataRow[] file_rows = file_table.Select("FILE_ID=" + zone.ID);

            file_rows[0]["TYPE"] = zone.Type.ToString();
            file_rows[0]["START_ADDRESS"] = 0;
            file_rows[0]["END_ADDRESS"] = 0;
            file_rows[0]["LABEL"] = zone.Label;

            file_table.AcceptChanges();

            mFileSystemDB.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Rebuilds slots in SLOT_INDEX order. A zone that is null or has no rows yields an empty
        /// list, not null.
        /// </summary>
        public List<SequenceManager.SequenceSlot> GetSequenceInfo(FlashMemory.FlashZoneInfo zone)
        {
            List<SequenceManager.SequenceSlot> slots = new List<SequenceManager.SequenceSlot>();

            if (zone == null)
                return slots;

            DataTable ss_table = mFileSystemDB.Tables["SEQUENCE_SLOT"];
            DataRow[] ss_rows = ss_table.Select("FILE_ID=" + zone.ID, "SLOT_INDEX ASC");

            if (ss_rows.Any() == false)
                return slots;

            int count = ss_rows.Count();

            for (int i = 0; i < count; i++)
            {
                DataRow ss_row = ss_rows[i];

                SequenceManager.SequenceSlot ss_item = new SequenceManager.SequenceSlot();

                SlotType slot_type = SlotType.Silence;
                double   sil_dur   = 0;
                int      slot_rep  = 0;

                // A TYPE other than "Silence" or "Audio" keeps the defaults, so it comes back as a
                // silence slot of zero length.
                if ((ss_row["TYPE"] as string) == "Silence")
                {
                    slot_type = SlotType.Silence;
                    sil_dur   = Convert.ToDouble(ss_row["DURATION"]);
                }
                else if ((ss_row["TYPE"] as string) == "Audio")
                {
                    slot_type = SlotType.Audio;
                    slot_rep  = Convert.ToInt32(ss_row["REPETITIONS"]);
                }

                ss_item.IsSilence = (slot_type == SlotType.Silence);

                ss_item.SilenceDuration = sil_dur;
                // The repetition count is narrowed to a byte.
                ss_item.NumberRepetitions = (byte) slot_rep;

                if (slot_type == SlotType.Silence)
                    ss_item.ResourceID = 0;
                else 
                    ss_item.ResourceID = Convert.ToByte(ss_row["RESOURCE_ID"]);

                slots.Add(ss_item);
            }

            return slots;
        }

        /// <summary>
        /// Rebuilds Slot objects in TONE_INDEX order. Each one is attached to the given manager and
        /// gets its duration from the row.
        /// </summary>
        public List<Slot> GetToneInfo(FlashMemory.FlashZoneInfo zone, ToneManager manager)
        {
            List<Slot> slots = new List<Slot>();

            if (zone == null)
                return slots;

            if (mFileSystemDB == null)
                return slots;

            DataTable ts_table = mFileSystemDB.Tables["TONE_SLOT"];
            DataRow[] ts_rows = ts_table.Select("FILE_ID=" + zone.ID, "TONE_INDEX ASC");

            if (ts_rows.Any() == false)
                return slots;

            int count = ts_rows.Count();

            for (int i = 0; i < count; i++)
            {
                DataRow ts_row = ts_rows[i];

                Slot slot_item = null;

                // Sinusoid rows use only START_FREQ, and silence rows use no frequency at all. The
                // direct casts need these columns to hold doubles.
                if ((ts_row["TYPE"] as string) == Slot.SlotTypeString(Slot.SlotType.Sinusoid))
                {
                    SinusoidSlot newSinSlot = new SinusoidSlot();

                    newSinSlot.Frequency = (double)ts_row["START_FREQ"];

                    slot_item = newSinSlot;
                }
                else if ((ts_row["TYPE"] as string) == Slot.SlotTypeString(Slot.SlotType.Sweep))
                {
                    SweepSlot newSwpSlot = new SweepSlot();

                    newSwpSlot.SweepStartFrequency = (double)ts_row["START_FREQ"];
                    newSwpSlot.SweepStopFrequency = (double)ts_row["END_FREQ"];

                    slot_item = newSwpSlot;
                }
                else if ((ts_row["TYPE"] as string) == Slot.SlotTypeString(Slot.SlotType.Silence))
                {
                    SilenceSlot newSilSlot = new SilenceSlot();

                    slot_item = newSilSlot;
                }

                // Rows with an unrecognised TYPE are skipped, so the list can be shorter than the
                // number of rows.
                if (slot_item != null)
                {
                    slot_item.Manager = manager;
                    slot_item.Duration = (double)ts_row["DURATION"];
                    slots.Add(slot_item);
                }
            }

            return slots;
        }

        /// <summary>
        /// Lays out every stored binary and writes start and stop addresses into the FILE rows.
        /// With commit_db false, it undoes all pending DataSet changes, including those addresses.
        /// On a false return it neither accepts nor rejects, so the caller must choose.
        /// </summary>
        public bool UpdateFileSystem(bool commit_db, ref UInt32 len)
        {
            // Total budget is the 8 MiB image minus the first two subsectors. The factory area
            // starts right after those two subsectors.
            Int64 free_size  = 8388608 - 2 * FlashMemory.SUBSECTOR_SIZE;

            Int64 fact_start = 2 * FlashMemory.SUBSECTOR_SIZE;
            Int64 user_start = USER_START_ADDRESS;

            DataTable f_table = mFileSystemDB.Tables["FILE"];
            DataTable fb_table = mFileSystemDB.Tables["FILE_BIN"];

            // Files are placed in FILE table row order, back to back, with no gaps or alignment.
            // Empty rows and rows with no binary are skipped and keep the addresses they had.
            foreach (DataRow f_row in f_table.Rows)
            {
                Byte id = Convert.ToByte(f_row["FILE_ID"]);

                if ( (f_row["TYPE"] as string).CompareTo("Empty") == 0)
                {
                    continue;
                }

                DataRow[] fb_rows = fb_table.Select("FILE_ID=" + id);
                if (fb_rows.Any() == false)
                {
                    continue;
                }

                DataRow fb_row = fb_rows[0];

                Int64 start = 0;
                Int64 stop = 0;

                byte[] fb_data = (fb_row["FILE_BIN"] as byte[]);
                Int64 fb_size = fb_data.Length;

                // User wave and tone binaries are size-checked. A user sequence has no size limit
                // here.
                if (IsUserFile(id) == true)
                {
                    if ((f_row["TYPE"] as string).CompareTo("Wave") == 0)
                    {
                        if (fb_size > MAX_USER_WAVE_SIZE)
                        {
                            MessageBox.Show("File WAVE user > 15s");
                            return false;
                        }
                    }
                    else
                    if ((f_row["TYPE"] as string).CompareTo("Tone") == 0)
                    {
                        if (fb_size > MAX_USER_TONE_SIZE)
                        {
                            MessageBox.Show("File TONO user > 5s");
                            return false;
                        }
                    }

                    start = user_start;
                    // The stop address is inclusive. For example, a 1000-byte binary placed at
                    // start S gets stop S+999, and the next file starts at S+1000.
                    stop = user_start + fb_size - 1;

                    user_start = user_start + fb_size;

                    // The user area ends with the 8 MiB image.
                    if (user_start > 8388608)
                    {
                        MessageBox.Show("Out of Memory!");
                        return false;
                    }
                }
                else
                {
                    start = fact_start;
                    stop = fact_start + fb_size - 1;

                    fact_start = fact_start + fb_size;

                    // The test is >=, so the factory area must end strictly below
                    // FACTORY_TOTAL_SIZE. The user check above allows ending exactly at the image
                    // end.
                    if (fact_start >= FACTORY_TOTAL_SIZE)
                    {
                        MessageBox.Show("Area factory > delle spazio disponbile!");
                        return false;
                    }
                }

                f_row["START_ADDRESS"] = start;
                f_row["END_ADDRESS"] = stop;

                free_size -= fb_size;

                if (free_size <= 0)
                {
                    MessageBox.Show("Out of Memory!");
                    return false;
                }
            }

            // len is the end of the used data. It is the factory end when no user file was placed,
            // and the user end otherwise.
            if (user_start == USER_START_ADDRESS)
                len = Convert.ToUInt32(fact_start);
            else
                len = Convert.ToUInt32(user_start);

            if (commit_db)
                mFileSystemDB.AcceptChanges();
            else
                mFileSystemDB.RejectChanges();

            return true;
        }

        public String Name
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the first FILE_BIN blob for the zone's id. It returns null for a null zone or
        /// when no blob is stored.
        /// </summary>
        public byte[] GetFile(FlashMemory.FlashZoneInfo zone)
        {
            byte[] fb = null;
            if (zone == null)
                return fb;
            DataTable fb_table = mFileSystemDB.Tables["FILE_BIN"];
            DataRow[] fb_rows = fb_table.Select("FILE_ID=" + zone.ID);

            if (fb_rows.Any() == false)
                return fb;

            fb = (fb_rows[0]["FILE_BIN"] as byte[]);

            return fb;
        }

        /// <summary>
        /// Stores a binary under a zone after checking that its type suits the id range. A user
        /// Sequence must be 120 to 127, and a user Tone or Wave must be 164 or above. A factory
        /// Sequence must be below 127, which leaves only ids below 120, while a factory Tone or
        /// Wave is accepted at any factory id. For example, a Wave at 130 passes and a Sequence at
        /// 130 fails. Empty is never accepted.
        /// </summary>
        public bool AddFile(FlashMemory.FlashZoneInfo zone, byte[] samples)
        {
            if (samples == null)
                return false;

            if (zone == null)
                return false;

            bool add_file_ok = false;

            bool user_file = IsUserFile(zone.ID);
            if (user_file)
            {
                if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Sequence)
                {
                    if (zone.ID >= 120
                     && zone.ID <= 127)
                        add_file_ok = true;
                }
                else
                if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Tone)
                {
                    if (zone.ID >= 164)
                        add_file_ok = true;
                }
                else
                if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Wave)
                {
                    if (zone.ID >= 164)
                        add_file_ok = true;
                }
            }
            else
            {
                if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Sequence)
                {
                    if (zone.ID < 127)
                        add_file_ok = true;
                }
                else
                if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Tone)
                {
                    if (zone.ID < 164)
                        add_file_ok = true;
                }
                else
                if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Wave)
                {
                    if (zone.ID < 164)
                        add_file_ok = true;
                }
            }

            if (!add_file_ok)
                return false;

            DataTable file_table = mFileSystemDB.Tables["FILE"];
            DataRow[] file_rows = file_table.Select("FILE_Id=" + zone.ID);


            // When there is not exactly one FILE row, only a message is shown. The binary is still
            // replaced and the layout still runs.
            if (file_rows.Length != 1)
            {
                MessageBox.Show("Error add file!");
            }
            else
            {
                file_rows[0]["TYPE"] = zone.Type.ToString();
                file_rows[0]["LABEL"] = zone.Label;
            }

            // Any earlier binary for this id is replaced. The new type, label and binary are
            // accepted only with a layout that fits; else they are rejected and the zone keeps
            // what it had.
            DataTable fb_table = mFileSystemDB.Tables["FILE_BIN"];
            DataRow[] fb_rows = fb_table.Select("FILE_ID=" + zone.ID);
            if (fb_rows.Any() == true)
            {
                foreach (DataRow fb_row in fb_rows)
                {
                    fb_row.Delete();
                }
            }

            DataRow new_fb_row = fb_table.NewRow();

            new_fb_row["ID_PROGETTO"] = mProjectID;
            new_fb_row["FS_ID"] = mFileSystemID;
            new_fb_row["FILE_ID"] = zone.ID;
            new_fb_row["FILE_BIN"] = samples;

            fb_table.Rows.Add(new_fb_row);

            UInt32 len = 0;
            // A successful commit also accepts any other edits pending in the DataSet. On failure,
            // RejectChanges drops them together with this file's changes.
            if (UpdateFileSystem(true, ref len) == true)
                return true;
            mFileSystemDB.RejectChanges();
            return false;
        }

        /// <summary>
        /// Reports whether a zone can be removed without breaking a sequence. It is false for a
        /// null zone, true for Empty and Sequence zones, and false for any other zone whose id is
        /// named as RESOURCE_ID in some sequence slot.
        /// </summary>
        public bool SafeRemove (FlashMemory.FlashZoneInfo zone)
        {
            if (zone == null)
                return false;

            if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Empty)
                return true;

            if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Sequence)
                return true;

            DataTable ss_table = mFileSystemDB.Tables["SEQUENCE_SLOT"];
            DataRow[] ss_rows = ss_table.Select("RESOURCE_ID=" + zone.ID);

            if (ss_rows.Any() == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empties a zone after SafeRemove allows it. It returns false when SafeRemove refuses or
        /// when no FILE row exists for the id.
        /// </summary>
        public bool RemoveResource(FlashMemory.FlashZoneInfo zone)
        {
            if (SafeRemove(zone) == false)
                return false;

            DataTable file_table = mFileSystemDB.Tables["FILE"];
            DataTable fb_table = mFileSystemDB.Tables["FILE_BIN"];

            DataRow[] file_rows = file_table.Select("FILE_ID=" + zone.ID);
            DataRow[] fb_rows = fb_table.Select("FILE_ID=" + zone.ID);

            if (file_rows.Any() == false)
                return false;

            DataRow file_row = file_rows[0];

            file_row["TYPE"] = "Empty";
            file_row["LABEL"] = "";
            file_row["START_ADDRESS"] = 0;
            file_row["END_ADDRESS"] = 0;

            if (fb_rows.Any() == true)
            {
                foreach (DataRow fb_row in fb_rows)
                    fb_row.Delete();
            }

            // Commits the emptied FILE row and the deleted binaries before the sequence's own slot
            // rows are removed.
            mFileSystemDB.AcceptChanges();

            if (zone.Type == FlashMemory.FlashZoneInfo.ZoneType.Sequence)
            {
                DataTable ss_table = mFileSystemDB.Tables["SEQUENCE_SLOT"];
                DataRow[] ss_rows = ss_table.Select("FILE_ID=" + zone.ID);

                // Those slot deletions stay pending until the UpdateFileSystem commit below. The
                // layout's result is not checked.
                foreach (DataRow ss_row in ss_rows)
                    ss_row.Delete();
            }

            UInt32 len = 0;
            UpdateFileSystem(true, ref len);

            // occhio ... devo updatere anche il file system in memoria

            zone.Type = FlashMemory.FlashZoneInfo.ZoneType.Empty;
            // The caller's zone object is reset to match the emptied row, so it need not be
            // reloaded.
            zone.Label = "";
            zone.StartAddress = FlashMemory.AddressBytes(0); ;
            zone.StopAddress = FlashMemory.AddressBytes(0); ;

            return true;
        }

        /// <summary>
        /// Reports the factory area limit, not the amount of data actually stored.
        /// </summary>
        public int TotalData
        {
            get { return FACTORY_TOTAL_SIZE; }
        }
    }
}
