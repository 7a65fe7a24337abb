/*
 * Keeps an in-memory image of a serial flash chip: a directory area of 25 pages holding 250 fixed
 * 25-byte zone records, and a separate buffer for the data region that follows it.
 * FlashMemoryFactory creates or reuses the single shared instance and loads a directory image
 * through InitializeMemory, which parses each record into a FlashZoneInfo. CreateDirectoryInfos
 * does the reverse, building such an image from zone objects. WriteRawZone and WriteRawData then
 * change the directory image and data buffer in place, and the free-space helpers scan the parsed
 * zones to find where new data can start. Addresses travel as 3-byte big-endian arrays, converted
 * by the static helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SounderSequenceManager
{
    public class FlashMemory
    {
        public static readonly int PAGESIZE        = 256;
        public static readonly int NUM_SECTOR      = 128;
        public static readonly int PAGE_SUBSECTOR  = 16;
        public static readonly int SECTOR_SUBSECTOR= 16;
        /// <summary>
        /// 16 subsectors of 16 pages give 256 pages per sector.
        /// </summary>
        public static readonly int PAGE_SECTOR     = SECTOR_SUBSECTOR * PAGE_SUBSECTOR; 
        /// <summary>
        /// Each directory page holds a 4-byte identifier, ZONES_PER_PAGE 25-byte zone records and 2
        /// padding bytes (4 + 250 + 2 = 256), so the 25 directory pages describe 250 zones in 6400
        /// bytes.
        /// </summary>
        public static readonly int NUM_PAGES_DIRECTORY = 25;
        public static readonly int ZONES_PER_PAGE = 10;
        /// <summary>
        /// Two subsectors, 8192 bytes, is the directory image size that InitializeMemory requires
        /// and CreateDirectoryInfos produces, more than the 6400 bytes the records use.
        /// </summary>
        public static readonly int SUBSECTOR_SIZE = 4096;
        /// <summary>
        /// 128 sectors of 256 pages give 32768 pages, so MEMSIZE is 32768 × 256 = 8388608 bytes.
        /// </summary>
        public static readonly int NUM_PAGES = NUM_SECTOR * PAGE_SECTOR;
        public static readonly int MEMSIZE = NUM_PAGES * PAGESIZE;

        protected bool mIsVirtual;
        /// <summary>
        /// Single shared instance, set by FlashMemoryFactory and returned by CurrentMemory.
        /// </summary>
        protected static FlashMemory mInstance = null;
        protected byte[] mFlashIdentifier;
        /// <summary>
        /// Directory image; InitializeMemory stores the caller's array here without copying, so
        /// WriteRawZone changes show through that array and through Page0Data.
        /// </summary>
        protected byte[] mMemoryData;
        /// <summary>
        /// Data region only: index 0 stands for linear address 6400, the first byte after the
        /// directory pages.
        /// </summary>
        protected byte[] mSampleData;
        protected bool mWriteEnable;
        protected bool mWriteInProgress;
        /// <summary>
        /// Zone records parsed from the directory, in the order they sit in the image.
        /// </summary>
        protected List<FlashZoneInfo> mZones;
        protected bool           mInit;

        public List<FlashZoneInfo> Zones
        {
            get
            {
                return mZones;
            }
        }

        /// <summary>
        /// Protected, so instances come from FlashMemoryFactory. The data buffer stays null until
        /// InitializeMemory gets at least 8192 bytes, and the directory image stays null until it
        /// also sees a positive identifier.
        /// </summary>
        protected FlashMemory()
        {
            mWriteEnable     = false;
            mWriteInProgress = false;
            mFlashIdentifier = new byte[4];
            mZones           = new List<FlashZoneInfo>();
            mIsVirtual       = false;
            mInit            = false;
        }

        public bool IsVirtual 
        { 
            get 
            { 
                return mIsVirtual; 
            } 
            set 
            { 
                mIsVirtual = value; 
            } 
        }
        public byte[] IdentifierRaw
        {
            get
            {
                return mFlashIdentifier;
            }
        }
        /// <summary>
        /// Reads the 4 identifier bytes as an Int32 in platform byte order; InitializeMemory treats
        /// zero or below as no valid directory.
        /// </summary>
        public Int32 Identifier
        {
            get
            {
                return BitConverter.ToInt32(mFlashIdentifier, 0);
            }
        }
        public byte[] Page0Data
        {
            get
            {
                return  mMemoryData;
            }
        }
        public byte[] FilesData
        {
            get
            {
                return mSampleData;
            }
        }

        /// <summary>
        /// Copies the whole of data to the start of the data buffer. Any exception from the copy,
        /// such as data longer than the buffer or a buffer InitializeMemory has not yet allocated,
        /// is swallowed.
        /// </summary>
        public bool CopyFilesData(byte[] data)
        {
            bool retval = false;
            try
            {
                Array.Copy(data, 0, mSampleData, 0, data.Length);
            }
            catch
            {

            }
            return retval;
        }

        public bool WriteEnable
        { 
            get 
            { 
                return mWriteEnable; 
            } 
            set 
            { 
                mWriteEnable = value; 
            } 
        }
        public bool WriteInProgress
        { 
            get 
            { 
                return mWriteInProgress; 
            } 
            set 
            { 
                mWriteInProgress = value; 
            }
        }

        /// <summary>
        /// Builds a 3-byte big-endian address for the start of a page. The page number modulo
        /// NUM_PAGES goes into bytes 0 and 1, and offset byte 2 stays zero. Example: page 0x0123
        /// gives {0x01, 0x23, 0x00}, linear address 0x012300.
        /// </summary>
        public static byte[] PageAddressBytes(Int32 address)
        {
            byte[] retval = new byte[3];
            address %= NUM_PAGES;
            byte[] addr_bytes = BitConverter.GetBytes(address);
            retval[1] = addr_bytes[0];
            retval[0] = addr_bytes[1];
            return retval;
        }
        /// <summary>
        /// Encodes a linear byte address, reduced modulo MEMSIZE, as 3 big-endian bytes, so
        /// 0x012345 becomes {0x01, 0x23, 0x45}. AddressIndex is the inverse.
        /// </summary>
        public static byte[] AddressBytes(Int32 address)
        {
            byte[] retval = new byte[3];
            address %= (NUM_PAGES * PAGESIZE);
            byte[] addr_bytes = BitConverter.GetBytes(address);
            retval[2] = addr_bytes[0];
            retval[1] = addr_bytes[1];
            retval[0] = addr_bytes[2];
            return retval;
        }
        /// <summary>
        /// Decodes base_addr as big-endian and adds offset. It then reverses the little-endian
        /// Int32 bytes to big-endian and keeps the low three. Example: {0x00, 0x1A, 0xFF} plus 1 is
        /// 0x001B00, giving {0x00, 0x1B, 0x00}. A sum past 0xFFFFFF loses its top byte.
        /// </summary>
        public static byte[] GetAddress(byte[] base_addr, Int32 offset)
        {
            Int32 base_ = base_addr[2] + base_addr[1] * 256 + base_addr[0] * 256 * 256;
            byte[] bytes = BitConverter.GetBytes(base_ + offset);
            Array.Reverse(bytes);
            byte[] addr  = new byte[3];
            Array.Copy(bytes, 1, addr, 0, 3);
            bytes = null;
            return addr;
        }
        /// <summary>
        /// Uses only the two high bytes, so it returns the page number, the linear address divided
        /// by 256; {0x00, 0x1A, 0x40} gives 26.
        /// </summary>
        public static int PageNumberIndex(byte[] address)
        {
            int idx = 0;
            idx = address[1] + address[0] * 256;
            return idx;
        }
        public static int AddressIndex(byte[] address)
        {
            return address[2] + address[1] * 256 + address[0] * 256 * 256;
        }

        /// <summary>
        /// Resets parsed state only after a successful InitializeMemory; the directory image and
        /// data buffer are left as they are.
        /// </summary>
        public void Clear()
        {
            if (mInit)
            {
                mInit = false;
                mZones.Clear();
                mFlashIdentifier[0] = 0;
                mFlashIdentifier[1] = 0;
                mFlashIdentifier[2] = 0;
                mFlashIdentifier[3] = 0;
                mWriteEnable = false;
                mWriteInProgress = false;
            }
        }

        public bool Initialized
        {
            get
            {
                return mInit;
            }
        }

        /// <summary>
        /// Null or short input returns with nothing changed. Past that check the data buffer is
        /// reallocated before the identifier check. An image whose identifier is zero or below
        /// therefore still discards earlier file data and leaves Initialized false.
        /// </summary>
        public void InitializeMemory(byte[] page0infos)
        {
            if (page0infos==null || page0infos.Length < 2*SUBSECTOR_SIZE)
                return;
            mSampleData = null;
            mSampleData = new byte[MEMSIZE - (PAGESIZE * NUM_PAGES_DIRECTORY)];
            mInit = false;
            Int32 local_index = 0;
            int id = BitConverter.ToInt32(page0infos, 0);
            if (id <= 0)
                return;
            mMemoryData = page0infos;
            Array.Copy(page0infos, 0, mFlashIdentifier, 0, 4);
            mZones.Clear();
            byte[] zoneinfo = new byte[25];
            // Record k sits at 256 × (k / 10) + 4 + 25 × (k % 10). Zone 0 is at 4 and zone 9 at
            // 229. Padding bytes 254–255 and the next page's identifier then push zone 10 to 260.
            for (int n_zone = 0; n_zone < NUM_PAGES_DIRECTORY * ZONES_PER_PAGE; n_zone++)
            {
                if (n_zone % ZONES_PER_PAGE == 0)
                    local_index += 4; //skip id of sequence
                Array.Clear(zoneinfo, 0, 25);
                Array.Copy(page0infos, local_index, zoneinfo, 0, 25);
                // ParseBytes cannot return null here, since zoneinfo is always 25 bytes. The
                // zone's ID comes from the record's first byte, not from n_zone.
                FlashMemory.FlashZoneInfo zone = 
                    FlashMemory.FlashZoneInfo.ParseBytes(zoneinfo);
                zone.Memory = this;
                mZones.Add(zone);
                local_index += 25; //skip zone info
                if (n_zone % ZONES_PER_PAGE == ZONES_PER_PAGE - 1)
                    local_index += 2; //skip padding
            }
            mInit = true;
        }
        /// <summary>
        /// Copies the inclusive range start..stop, read as linear addresses, from the start of
        /// rawdata into the data buffer. The range is shifted down by 6400 so the first byte after
        /// the directory lands at index 0. Example: start 0x001A00 (6656) to 0x001AFF writes 256
        /// bytes at index 256. Array.Copy throws if rawdata is shorter than the range or the range
        /// runs past the buffer.
        /// </summary>
        public void WriteRawData(byte[] rawdata, byte[] start_addr, byte[] stop_addr)
        {
            if (rawdata == null || rawdata.Length <= 0)
                return;
            int start = AddressIndex(start_addr);
            int stop = AddressIndex(stop_addr);
            int size = stop - start + 1;
            Array.Copy(rawdata, 0, mSampleData, 
                start - (PAGESIZE * NUM_PAGES_DIRECTORY), size);
        }
        /// <summary>
        /// Writes the zone's 25-byte record into the directory image at the slot given by its ID,
        /// in the layout InitializeMemory reads. ID 23 is page 2, slot 3: address {0, 2, 79}, index
        /// 512 + 4 + 75 = 591. The write goes into the array that was passed to InitializeMemory.
        /// </summary>
        public void WriteRawZone(FlashZoneInfo zone)
        {
            byte[] addr = new byte[3];
            byte[] rawdata = new byte[25];
            zone.ZoneRawData(rawdata);
            addr[0] = 0; addr[1] = 0; addr[2] = 0;
            addr[1] = (byte)(zone.ID / ZONES_PER_PAGE);
            addr[2] = (byte)(4 + 25 * (zone.ID % ZONES_PER_PAGE));
            int index = AddressIndex(addr);
            Array.Copy(rawdata, 0, mMemoryData, index, 25);
        }
        /// <summary>
        /// Creates the shared instance on first use and reloads it from page0infos on every call,
        /// so callers already holding the instance see the new contents. Invalid input is handled
        /// as in InitializeMemory.
        /// </summary>
        public static FlashMemory  FlashMemoryFactory(byte[] page0infos)
        {
            FlashMemory retval = null;
            if (FlashMemory.mInstance != null)
                retval = FlashMemory.mInstance;
            else
                retval = FlashMemory.mInstance = new FlashMemory();
            if (FlashMemory.mInstance != null)
                FlashMemory.mInstance.InitializeMemory(page0infos);
            return retval;
        }
        /// <summary>
        /// Null until FlashMemoryFactory has been called once.
        /// </summary>
        public static FlashMemory CurrentMemory()
        { 
            return mInstance; 
        }
        /// <summary>
        /// Builds an 8192-byte directory image in the format InitializeMemory parses, writing id at
        /// the start of each directory page. Position n takes zones[n]. A missing entry, a null
        /// entry or a null zones array is written as an empty record with ID n, zero addresses,
        /// type 0 and a zero label. Bytes after the first 6400 stay zero.
        /// </summary>
        public static byte[] CreateDirectoryInfos(Int32 id, FlashZoneInfo[] zones)
        {
            byte[] bytes = new byte[2 * SUBSECTOR_SIZE];
            byte[] intbytes = BitConverter.GetBytes(id);
            int zones_count = NUM_PAGES_DIRECTORY * ZONES_PER_PAGE;
            byte[] addr_start = new byte[3];
            byte[] addr_stop = new byte[3];
            byte[] rd_addr_start = addr_start;
            byte[] rd_addr_stop = addr_stop;
            byte zn_id = 0;
            byte zn_type = 0;
            byte[] zn_label = new byte[17];
            int index = 0;
            for (int n_zone = 0; n_zone < zones_count; n_zone++)
            {
                FlashZoneInfo curr_zone = null;
                try
                {
                    curr_zone = zones[n_zone];
                }
                catch(Exception)
                {
                }
                if (curr_zone != null)
                {
                    rd_addr_start = curr_zone.StartAddress;
                    rd_addr_stop = curr_zone.StopAddress;
                    zn_id = curr_zone.ID;
                    zn_type = curr_zone.TypeByte;
                    zn_label = curr_zone.LabelByte;
                }
                else
                {
                    zn_id = (byte)n_zone;
                    rd_addr_start = addr_start;
                    rd_addr_stop = addr_stop;
                    zn_type = 0;
                    zn_label = new byte[17];
                }

                // Page boundaries follow the record's ID, not its position. The identifier and
                // padding therefore land where InitializeMemory expects them only while
                // zones[n].ID % 10 equals n % 10.
                byte page_num = (byte)(zn_id % ZONES_PER_PAGE);
                //if start of page, write sequence id
                if (page_num == 0)
                {
                    Array.Copy(intbytes, 0, bytes, index, 4);
                    index += 4;
                }

                //zone id usually equals n_zone
                bytes[index] = zn_id;
                index += 1;
                //start address
                Array.Copy(rd_addr_start, 0, bytes, index, 3);
                index += 3;
                //stop address
                Array.Copy(rd_addr_stop, 0, bytes, index, 3);
                index += 3;
                //zone type
                bytes[index] = zn_type;
                index += 1;
                //zone label
                Array.Copy(zn_label, 0, bytes, index, Math.Min(zn_label.Length, 17));
                index += 17;

                if (page_num == ZONES_PER_PAGE - 1)
                {
                    //skip paddings
                    index += 2;
                }
            }

            return bytes;
        }
        /// <summary>
        /// Picks the non-empty zone with the highest start page and returns the page after its stop
        /// page. Ties keep the earlier zone, and zones starting at page 0 are never picked.
        /// Example: zones on pages 26–30 and 31–40 give 41. With no such zone it returns 26,
        /// NUM_PAGES_DIRECTORY + 1. If the picked zone ends at or beyond page 32767, it returns -1.
        /// </summary>
        public int GetFirstFreePage()
        {
            int scan_start = 0x0000;
            int scan_stop = 0x0000;
            for (int n_zone = 0; n_zone < mZones.Count; n_zone++)
            {
                if (mZones[n_zone].Size == 0)//skip empty
                    continue;
                
                Int32 start_page_index =
                    FlashMemory.PageNumberIndex(this.Zones[n_zone].StartAddress);
                Int32 stop_page_index =
                    FlashMemory.PageNumberIndex(this.Zones[n_zone].StopAddress);
                if (start_page_index > scan_start)
                {
                    scan_start = start_page_index;
                    scan_stop = stop_page_index;
                }
            }
            if (scan_stop == 0 && scan_start == 0)
                return NUM_PAGES_DIRECTORY + 1;
            else if (scan_stop < NUM_PAGES - 1)
                return scan_stop + 1;
            else
                return -1;
        }
        /// <summary>
        /// Chooses the zone as GetFirstFreePage does, but returns the byte address just after that
        /// zone's stop address. With no used zone this is the start of page 26, {0x00, 26, 0x00}.
        /// It returns null when the zone ends at or beyond page 32767.
        /// </summary>
        public byte[] GetFirstFreeAddress()
        {
            int scan_start = 0x0000;
            int scan_stop = 0x0000;
            int last_index = 0;
            byte[] addr = new byte[3];
            for (int n_zone = 0; n_zone < mZones.Count; n_zone++)
            {
                if (mZones[n_zone].Size == 0)//skip empty
                    continue;
                int start_page_index =
                    FlashMemory.PageNumberIndex(this.Zones[n_zone].StartAddress);
                int stop_page_index =
                    FlashMemory.PageNumberIndex(this.Zones[n_zone].StopAddress);
                if (start_page_index > scan_start)
                {
                    last_index = n_zone;
                    scan_start = start_page_index;
                    scan_stop = stop_page_index;
                }
            }
            if (scan_stop == 0 && scan_start == 0)
            {
                addr[1] = (byte)(NUM_PAGES_DIRECTORY + 1);
                return addr;
            }
            else if (scan_stop < NUM_PAGES - 1)
            {
                // Cloned so that incrementing does not change the zone's own StopAddress. The
                // increment carries: {0x00, 0x2A, 0xFF} becomes {0x00, 0x2B, 0x00}, and {0x00,
                // 0xFF, 0xFF} becomes {0x01, 0x00, 0x00}.
                byte[] addr_last = (byte[])mZones[last_index].StopAddress.Clone();
                if (addr_last[2] >= 0xFF)
                {
                    byte tmp1 = addr_last[1];
                    addr_last[2] = 0;
                    addr_last[1] = (tmp1 == 255) ? (byte)0 : (byte)(tmp1 + 1);
                    addr_last[0] += (byte)((tmp1 == 255) ? 1 : 0);
                }
                else
                    addr_last[2]++;
                return addr_last;
            }
            else
                return null;
        }
        /// <summary>
        /// Counts pages from start to the end of memory, so 26 gives 32742. A negative start, such
        /// as -1 from GetFirstFreePage, returns -1.
        /// </summary>
        public int AvailablePages(Int32 start)
        {
            if (start < 0)
                return -1;
            return (NUM_PAGES - start);
        }
        /// <summary>
        /// Counts bytes from a big-endian address to MEMSIZE: {0x00, 0x1A, 0x00} is 6656, leaving
        /// 8381952.
        /// </summary>
        public int AvailableSpace(byte[] base_addr)
        {
            int retval = 0;
            int start = base_addr[2] + base_addr[1] * 256 + base_addr[0] * 256 * 256;
            int total = NUM_PAGES * PAGESIZE;
            retval = total - start;
            return retval;
        }

        /// <summary>
        /// One 25-byte directory record. Byte 0 is the ID, bytes 1–3 and 4–6 are the big-endian
        /// start and stop addresses, byte 7 is the type, and bytes 8–24 hold a zero-padded ASCII
        /// label.
        /// </summary>
        public class FlashZoneInfo
        {
            public byte ID;
            public byte[] StartAddress;
            public byte[] StopAddress;
            public string Label;
            protected ZoneType mType;
            /// <summary>
            /// Back-reference set by InitializeMemory for the zones it parses; null on zones
            /// created any other way.
            /// </summary>
            protected FlashMemory mMemory;

            public FlashMemory Memory
            {
                get
                {
                    return mMemory;
                }
                set
                {
                    mMemory = value;
                }
            }

            /// <summary>
            /// Needs at least 25 bytes, else returns null. NUL characters are trimmed from both
            /// ends of the label, and an unknown type byte leaves Type null.
            /// </summary>
            public static FlashZoneInfo ParseBytes(byte[] data)
            {
                if (data==null || data.Length < 25)
                    return null;
                FlashZoneInfo retval = new FlashZoneInfo();
                retval.ID = data[0];
                retval.StartAddress[0] = data[1];
                retval.StartAddress[1] = data[2];
                retval.StartAddress[2] = data[3];
                retval.StopAddress[0] = data[4];
                retval.StopAddress[1] = data[5];
                retval.StopAddress[2] = data[6];
                retval.Type = ZoneType.TypeByByte(data[7]);
                char[] c = new char[1];c[0] = (char)0;
                retval.Label = System.Text.Encoding.ASCII.GetString(data, 8, 17).Trim(c);
                return retval;
            }
            /// <summary>
            /// Fills the first 25 bytes of raw with this record. Label positions past the label's
            /// length are not written, so raw should start zeroed, as WriteRawZone's fresh array
            /// is.
            /// </summary>
            public bool ZoneRawData(byte[] raw)
            {
                if (raw == null || raw.Length < 25)
                    return false;
                byte[] addr_bytes = new byte[3];
                raw[0] = ID;
                Array.Copy(StartAddress, 0, raw, 1, 3);
                Array.Copy(StopAddress, 0, raw, 4, 3);
                raw[7] = TypeByte;
                Array.Copy(LabelByte, 0, raw, 8, Math.Min(LabelByte.Length, 17));
                return true;
            }

            public ZoneType Type
            {
                get
                {
                    return mType;
                }
                set
                {
                    mType = value;
                }
            }
            public byte TypeByte
            {
                get
                {
                    return mType.TypeByte;
                }
            }
            /// <summary>
            /// A null Label makes GetBytes throw, and 17 zero bytes are returned instead. Otherwise
            /// the length follows the label, and characters outside ASCII become '?'.
            /// </summary>
            public byte[] LabelByte
            {
                get
                {
                    try
                    {
                        return Encoding.ASCII.GetBytes(Label);
                    }
                    catch
                    {
                        return new byte[17];
                    }
                }
            }
            public FlashZoneInfo()
            {
                ID = 0;
                StartAddress = new byte[3];
                StopAddress = new byte[3];
                Type = ZoneType.Empty;
                Label = "";
            }

            /// <summary>
            /// Example: a Wave zone labelled Alarm with ID 3 and Size 1000 gives "W: Alarm[3]:
            /// 1000B", and an empty, unlabelled zone 5 gives "E: [5]: Empty". TTS and null types
            /// get no prefix.
            /// </summary>
            public override string ToString()
            {
                string str = "";
                if (Type == ZoneType.Wave)
                    str = "W:";
                else if (Type == ZoneType.Tone)
                    str = "T:";
                else if (Type == ZoneType.Sequence)
                    str = "S:";
                else if (Type == ZoneType.Empty)
                    str = "E: ";
                if (Label != null && Label.Length > 0 && Label[0] != 0x00)
                    str += " " + Label;
                return str + "[" + ID + "]" + (Size == 0 ? ": Empty" : ": " + Size + "B");
            }
            /// <summary>
            /// Inclusive byte count of the zone, and 0 for Empty. Start 0x001A00 (6656) and stop
            /// 0x001DFF (7679) give 1024.
            /// </summary>
            public int Size
            {
                get
                {
                    if (mType == ZoneType.Empty)
                        return 0;
                    int start =
                        StartAddress[0] * 256 * 256 + StartAddress[1] * 256 + StartAddress[2];
                    int stop =
                        StopAddress[0] * 256 * 256 + StopAddress[1] * 256 + StopAddress[2];
                    return (stop - start + 1);
                }
            }

            /// <summary>
            /// Types are compared by reference against the shared instances below, so a new
            /// ZoneType() carries byte 0 but is not equal to Empty.
            /// </summary>
            public class ZoneType
            {
                public static readonly byte EmptyByte = 0x00;
                public static readonly byte WaveByte = 0x01;
                public static readonly byte ToneByte = 0x02;
                public static readonly byte SequenceByte = 0x03;
                public static readonly byte TTSByte = 0x04;
                public static readonly ZoneType Empty = new ZoneType() { mType = EmptyByte };
                public static readonly ZoneType Wave = new ZoneType() { mType = WaveByte };
                public static readonly ZoneType Tone = new ZoneType() { mType = ToneByte };
                public static readonly ZoneType Sequence = new ZoneType() { mType = SequenceByte };
                public static readonly ZoneType TTS = new ZoneType() { mType = TTSByte };
                private byte mType;
                /// <summary>
                /// Returns null for a byte outside the five listed ones.
                /// </summary>
                public override string ToString()
                {
                    if (mType == EmptyByte)
                        return "Empty";
                    else if (mType == WaveByte)
                        return "Wave";
                    else if (mType == ToneByte)
                        return "Tone";
                    else if (mType == TTSByte)
                        return "TTS";
                    else if (mType == SequenceByte)
                        return "Sequence";
                    else
                        return null;
                }
                public byte TypeByte
                {
                    get
                    {
                        return mType;
                    }
                }
                /// <summary>
                /// Returns the shared static instances, so == comparisons elsewhere work by
                /// reference. Any unlisted byte gives null.
                /// </summary>
                public static ZoneType TypeByByte(byte b)
                {
                    if (b == EmptyByte)
                    {
                        return Empty;
                    }
                    else if (b == SequenceByte)
                    {
                        return Sequence;
                    }
                    else if (b == WaveByte)
                    {
                        return Wave;
                    }
                    else if (b == ToneByte)
                    {
                        return Tone;
                    }
                    else if (b == TTSByte)
                    {
                        return TTS;
                    }
                    return null;
                }
            };
        }
        public class FlashPlaylistInfo
        {
            public class SequenceInfo { public byte IDZone; public byte Repetitions; };
            public byte ID;
            public Int32 NumberOfSequences;
            public SequenceInfo[] Sequences;

            /// <summary>
            /// Reads byte 0 as ID and byte 1 as a count of (zone ID, repetitions) pairs starting at
            /// byte 2. {5, 2, 10, 1, 11, 3, 0, 0} gives ID 5 with pairs (10, 1) and (11, 3). Input
            /// shorter than 8 bytes returns null, and NumberOfSequences is not set here.
            /// </summary>
            public static FlashPlaylistInfo ParseBytes(byte[] data)
            {
                if (data == null || data.Length < 8)
                    return null;
                FlashPlaylistInfo retval = new FlashPlaylistInfo();
                retval.ID = data[0];
                byte items = data[1];
                retval.Sequences = new SequenceInfo[items];
                int next = 2;
                for(byte nn=0;nn<(byte)items;nn++)
                {
                    retval.Sequences[nn] = new SequenceInfo();
                    retval.Sequences[nn].IDZone = data[next];
                    retval.Sequences[nn].Repetitions = data[next + 1];
                    next += 2;
                }

                return retval;
            }
        };
    }
}
