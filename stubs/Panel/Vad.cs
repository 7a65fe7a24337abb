// Stand-in for the WELLAVEX2000 interface's own firmware flash (a device, not rebuilt), written by
// FireGeniusPro's firmware update (FormUpdate, VADBackgroundWorker): an SPI NOR of 16 MiB (24-bit
// addresses), apart from the sounder/HUSH flash of Flash.cs. It answers the VAD frames, which
// are COBS-encoded and sent without the 0x00 delimiter (Program.Sessione ends them on an idle gap):
//   0x23 WREN          sets the write-enable latch
//   0x22 RDSR          status: bit 0 WIP (busy for BusyPolls polls after an erase or a page
//                      program), bit 1 WEL
//   0x34 BULK ERASE    all 0xFF (with the latch set; clears it)
//   0x25 PAGE PROGRAM  25 00 A2 A1 A0 00 <256 bytes>, 24-bit big-endian address; bits only go
//                      1 -> 0, wrapping within the page (with the latch set; clears it)
// Reply: 20 00 <command> <status>. While busy, erase and program are ignored, as on the chip.
// When the environment variable PANEL_FLASH_DIR names a folder, every page program leaves there
// firmware.bin (the memory up to the highest byte programmed), so a test can check an update.
using System;
using System.IO;

namespace PanelStandIn
{
    public class Vad
    {
        public const int Size = 16 * 1024 * 1024;
        public readonly byte[] Data = new byte[Size];
        public int BusyPolls = 2;
        bool wel;
        int busy, fine;

        public Vad()
        {
            for (int i = 0; i < Size; i++) Data[i] = 0xFF;
        }

        public void Register(Pannello p)
        {
            foreach (byte c in new byte[] { 0x22, 0x23, 0x25, 0x34 })
                p.ComandiVad[c] = Gestisci;
        }

        byte[] Gestisci(byte[] f, int len)
        {
            switch (f[0])
            {
                case 0x23:
                    if (busy == 0) wel = true;
                    break;
                case 0x22:
                    byte stato = (byte)((busy > 0 ? 1 : 0) | (wel ? 2 : 0));
                    if (busy > 0) busy--;
                    return new byte[] { 0x20, 0, 0x22, stato };
                case 0x34:
                    if (!wel || busy > 0) break;
                    for (int i = 0; i < Size; i++) Data[i] = 0xFF;
                    fine = 0;
                    wel = false;
                    busy = BusyPolls;
                    break;
                case 0x25:
                    if (len < 6 + 256) return null;
                    if (!wel || busy > 0) break;
                    int addr = (f[2] << 16) | (f[3] << 8) | f[4];
                    for (int i = 0; i < 256; i++) Data[(addr & 0xFFFF00) | ((addr + i) & 0xFF)] &= f[6 + i];
                    fine = Math.Max(fine, (addr & 0xFFFF00) + 256);
                    wel = false;
                    busy = BusyPolls;
                    string dir = Environment.GetEnvironmentVariable("PANEL_FLASH_DIR");
                    if (!string.IsNullOrEmpty(dir))
                        using (FileStream s = File.Create(Path.Combine(dir, "firmware.bin"))) s.Write(Data, 0, fine);
                    break;
            }
            return new byte[] { 0x20, 0, f[0], 0 };
        }
    }
}
