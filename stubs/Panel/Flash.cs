// Stand-in for the flash memory behind the WELLAVEX2000 interface's "Micro UART" (a device, not
// rebuilt): 16 MiB of SPI NOR in two 8 MiB blocks (block 0 the sounder file system, block 1 the
// HUSH file system, 0x800000 up) and the small MCU memory where an upload leaves its markers.
// It answers the frames of the WELLAVEX2000 upload worker (WELLAVEX2000BackgroundWorker):
//   0x21 WRITE DATA  kind 1 page write (bits can only go 1 -> 0, as on NOR), kind 2 bulk erase,
//                    kind 4 64 KiB sector erase; reply status [13] 0 = done
//   0x20 READ DATA   len bytes at the address (len 0 = status poll); [13] >= 1 = busy, for
//                    BusyPolls polls after each erase
//   0x02 WRITE MEMORY the "FSOK" (0x100000) / "HUSH" (0x100004) markers and the length record
//                    AA 00 00 00 <len LE32> (0x100010)
// Replies echo the request header with [7..8] = payload length, [13] = status, [14] = CRC of
// 0..13, then the payload and its CRC. A frame with a bad CRC gets no reply; Silent = true makes
// the device stop answering. Flash.Register(pannello) hooks it into the frame dispatcher.
// When the environment variable PANEL_FLASH_DIR names a folder, every WRITE MEMORY (the end of an
// upload) leaves there flash.bin (the 16 MiB) and mcu.bin (the 32 bytes from 0x100000), so a
// test can check an upload byte for byte.
using System;
using System.Collections.Generic;
using System.IO;
using FireGeniusPro;

namespace PanelStandIn
{
    public class Flash
    {
        public const int Size = 16 * 1024 * 1024;
        public const int SectorSize = 64 * 1024;

        public readonly byte[] Data = new byte[Size];
        public readonly Dictionary<uint, byte> McuMemory = new Dictionary<uint, byte>();
        public int BusyPolls = 2;      // READ DATA answers busy this many times after an erase
        public bool Silent;            // true: no reply to any frame (a device that stopped)
        public int PagesWritten, SectorsErased, BulkErases;
        int busy;

        public Flash()
        {
            for (int i = 0; i < Size; i++) Data[i] = 0xFF;
        }

        public void Register(Pannello p)
        {
            p.AltriComandi[0x20] = ReadData;
            p.AltriComandi[0x21] = WriteData;
            p.AltriComandi[0x02] = WriteMemory;
        }

        static byte Crc(byte[] b, int off, int len) { return SerialUtils.CalculateCrc(b, off, len); }

        static uint Address(byte[] f, int at) { return (uint)(f[at] | (f[at + 1] << 8) | (f[at + 2] << 16) | (f[at + 3] << 24)); }

        /// <summary>Request header 0..13 echoed with the reply's length, status and CRCs.</summary>
        static byte[] Reply(byte[] f, byte status, byte[] payload, int off, int n)
        {
            byte[] r = new byte[15 + n + 1];
            Array.Copy(f, r, 13);
            r[7] = (byte)n;
            r[8] = (byte)(n >> 8);
            r[13] = status;
            r[14] = Crc(r, 0, 14);
            if (n > 0) Array.Copy(payload, off, r, 15, n);
            r[15 + n] = Crc(r, 15, n);
            return r;
        }

        byte[] WriteData(byte[] f, int len)
        {
            if (Silent || f[14] != Crc(f, 0, 14)) return null;
            int n = f[7] | (f[8] << 8);
            uint addr = Address(f, 9);
            switch (f[13])
            {
                case 1: // page write
                    if (len < 16 + n || f[15 + n] != Crc(f, 15, n) || addr + n > Size) return null;
                    for (int i = 0; i < n; i++) Data[addr + i] &= f[15 + i];
                    PagesWritten++;
                    break;
                case 2: // bulk erase
                    for (int i = 0; i < Size; i++) Data[i] = 0xFF;
                    BulkErases++;
                    busy = BusyPolls;
                    break;
                case 4: // sector erase
                    if (addr >= Size) return null;
                    uint start = addr & ~(uint)(SectorSize - 1);
                    for (int i = 0; i < SectorSize; i++) Data[start + i] = 0xFF;
                    SectorsErased++;
                    busy = BusyPolls;
                    break;
                default:
                    return null;
            }
            return Reply(f, 0, null, 0, 0);
        }

        byte[] ReadData(byte[] f, int len)
        {
            if (Silent || f[14] != Crc(f, 0, 14)) return null;
            if (busy > 0)
            {
                busy--;
                return Reply(f, 1, null, 0, 0);
            }
            int n = f[7] | (f[8] << 8);
            uint addr = Address(f, 9);
            if (addr + n > Size) return null;
            return Reply(f, 0, Data, (int)addr, n);
        }

        byte[] WriteMemory(byte[] f, int len)
        {
            if (Silent || f[13] != Crc(f, 0, 13)) return null;
            int n = f[7] | (f[8] << 8);
            if (len < 15 + n || f[14 + n] != Crc(f, 14, n)) return null;
            uint addr = Address(f, 9);
            for (int i = 0; i < n; i++) McuMemory[addr + (uint)i] = f[14 + i];
            string dir = Environment.GetEnvironmentVariable("PANEL_FLASH_DIR");
            if (!string.IsNullOrEmpty(dir))
            {
                File.WriteAllBytes(Path.Combine(dir, "flash.bin"), Data);
                File.WriteAllBytes(Path.Combine(dir, "mcu.bin"), ReadMcu(0x100000, 32));
            }
            return Reply(f, 0, null, 0, 0);
        }

        /// <summary>Bytes of the MCU memory (0 where never written).</summary>
        public byte[] ReadMcu(uint addr, int n)
        {
            byte[] r = new byte[n];
            for (int i = 0; i < n; i++)
            {
                byte b;
                if (McuMemory.TryGetValue(addr + (uint)i, out b)) r[i] = b;
            }
            return r;
        }
    }
}
