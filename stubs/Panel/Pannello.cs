// Stand-in for the fire panel / WELLAVEX2000 interface (a device, not rebuilt): its memory,
// the frame dispatch and the interface's own replies (label, pilot commands, reboot).
using System;
using System.Collections.Generic;
using System.Text;
using FireGeniusPro;

namespace PanelStandIn
{
    /// <summary>
    /// Sparse, zero-filled memory in 4 KiB pages keyed by (cluster, panel, header byte 3 =
    /// 0xA0|address command, loc, address). Pages not yet written come from the template
    /// (cluster/panel -1), which holds what the device shows from power-up.
    /// </summary>
    public class Memoria
    {
        readonly Dictionary<(int, int, int, int, uint), byte[]> pagine = new Dictionary<(int, int, int, int, uint), byte[]>();

        byte[] Pagina(int cl, int pn, int cmd, int loc, uint pagina, bool crea)
        {
            byte[] p;
            if (pagine.TryGetValue((cl, pn, cmd, loc, pagina), out p)) return p;
            byte[] modello;
            bool c = pagine.TryGetValue((-1, -1, cmd, loc, pagina), out modello);
            if (!crea) return modello;
            p = c ? (byte[])modello.Clone() : new byte[4096];
            pagine[(cl, pn, cmd, loc, pagina)] = p;
            return p;
        }

        public byte[] Leggi(int cl, int pn, int cmd, int loc, uint addr, int n)
        {
            byte[] r = new byte[n];
            for (int i = 0; i < n; i++)
            {
                uint a = addr + (uint)i;
                byte[] p = Pagina(cl, pn, cmd, loc, a >> 12, false);
                if (p != null) r[i] = p[a & 0xFFF];
            }
            return r;
        }

        public void Scrivi(int cl, int pn, int cmd, int loc, uint addr, byte[] d, int off, int n)
        {
            for (int i = 0; i < n; i++)
            {
                uint a = addr + (uint)i;
                Pagina(cl, pn, cmd, loc, a >> 12, true)[a & 0xFFF] = d[off + i];
            }
        }

        /// <summary>Power-up contents, seen by every cluster/panel until written.</summary>
        public void Modello(int cmd, int loc, uint addr, byte[] d)
        {
            Scrivi(-1, -1, cmd, loc, addr, d, 0, d.Length);
        }
    }

    public class Pannello
    {
        // header byte 3 values
        public const int Interfaccia = 0xFE;         // the device's own area
        public const int Principale = 0xA0;          // main board / repeater 0 / loop module 0

        public const uint IndLabel = 0xFFFF7FC8;     // 16-byte label + PrgMap, RtMap, Struct
        public const uint IndPilotaggio = 0x101000;  // pilot commands (and CHECKCODE)
        public const uint IndMarcaReboot = 0x103420; // 16 '?' ask for a reboot
        public const uint IndBoot1 = 0x10304A, IndBoot2 = 0x10304C; // 120 / 560 once booted
        public const uint IndFirmaRom = 232;         // 62-byte signature per repeater
        public const uint IndRete = 0xA0D15A10;      // NetWorkPrg of firmware map 1.00
        public const uint IndCanStatus = 0xA0DB1250; // CanStatus of firmware map 1.00
        public const uint IndLogger = 0xA0F4D860;    // EventLogger: 2000 x 76 + flags, last, first
        public const byte EvAvvio = 1, EvResetDispositivo = 2; // the stand-in's own event codes

        public readonly Memoria Mem = new Memoria();
        public readonly Loop[] Moduli = new Loop[8];
        public byte Modo;                  // last pilot command
        public bool Programmazione;        // between Command 0 (enter) and Command 1 (leave)
        public int Riavvii;                // reboots done
        DateTime finoA = DateTime.MinValue; // silent while rebooting

        /// <summary>Extra handlers for frames that are not channel frames (byte 3 without 0xA0),
        /// keyed by byte 0: the WELLAVEX2000 worker's memory and flash-block commands
        /// (0x01/0x02, 0x20/0x21) go here.</summary>
        public readonly Dictionary<byte, Func<byte[], int, byte[]>> AltriComandi = new Dictionary<byte, Func<byte[], int, byte[]>>();

        /// <summary>Frames told apart by byte 0 alone, whatever their length: the VAD firmware
        /// flash commands (Vad.cs).</summary>
        public readonly Dictionary<byte, Func<byte[], int, byte[]>> ComandiVad = new Dictionary<byte, Func<byte[], int, byte[]>>();

        public Pannello()
        {
            byte[] label = new byte[22];
            Encoding.ASCII.GetBytes("WELLAVEX2000").CopyTo(label, 0);
            label[16] = 1; label[17] = 0; label[18] = 5; // "1"+"0"+"5" = 105
            Mem.Modello(Interfaccia, 0, IndLabel, label);

            byte[] firma = new byte[62];
            Encoding.ASCII.GetBytes("FIRE PANEL STAND-IN").CopyTo(firma, 0);
            firma[50] = 0x03;                 // languages
            firma[52] = 1;                    // brand
            firma[53] = 8;                    // loops
            firma[54] = 1; firma[56] = 1; firma[58] = 1; firma[60] = 1; // map versions 1
            Mem.Modello(Principale, 0, IndFirmaRom, firma);

            // network block of this panel (NetWorkPrg, 736 bytes): cluster 1 entry named, this
            // node is cluster 1 and its Hornet gateway
            byte[] rete = new byte[736];
            Encoding.ASCII.GetBytes("CLUSTER STAND-IN").CopyTo(rete, 0);
            rete[734] = 1;
            rete[735] = 1;
            Mem.Modello(Principale, 0, IndRete, rete);

            // CAN status (39 x 16 at CanStatus): which boards this panel has
            byte[] can = new byte[624];
            Modulo(can, 0, 0x4C000001, 1, 1);   // loop module, address 1
            Modulo(can, 1, 0x45000002, 2, 11);  // extinguish module, address 2
            Mem.Modello(Principale, 0, IndCanStatus, can);

            byte[] logger = new byte[152054];
            for (int i = 0; i < 2000; i++) logger[i * 76] = 0xFF;   // empty records
            logger[152050] = 0xFF; logger[152051] = 0xFF;          // no last event yet
            Mem.Modello(Principale, 0, IndLogger, logger);

            for (int m = 0; m < Moduli.Length; m++)
            {
                Moduli[m] = new Loop(m == 0);
                int modulo = m;
                Moduli[m].Evento = (ev, punto, etichetta) => Registra(ev, (byte)modulo, punto, etichetta);
            }
            Avvio();
        }

        /// <summary>One CAN status record: serial BE, address, type, cabinet, position, present.</summary>
        static void Modulo(byte[] t, int k, uint seriale, byte indirizzo, byte tipo)
        {
            int i = k * 16;
            t[i] = (byte)(seriale >> 24); t[i + 1] = (byte)(seriale >> 16); t[i + 2] = (byte)(seriale >> 8); t[i + 3] = (byte)seriale;
            t[i + 4] = indirizzo; t[i + 5] = tipo; t[i + 6] = 1; t[i + 7] = (byte)(k + 1); t[i + 8] = 1;
            t[i + 13] = 1;
        }

        /// <summary>
        /// Appends one event to the event logger (ring of 2000 records of 76 bytes: id, panel,
        /// cluster, block, point, zone, panel/zone/point labels, time, control), then moves
        /// LastEvent (and FirstEvent on the first one).
        /// </summary>
        public void Registra(byte evento, byte blocco, ushort punto, string etichetta)
        {
            byte[] coda = Mem.Leggi(-1, -1, Principale, 0, IndLogger + 152048, 6);
            int ultimo = coda[2] | (coda[3] << 8);
            int nuovo = ultimo == 0xFFFF ? 0 : (ultimo + 1) % 2000;
            if (ultimo != 0xFFFF && nuovo == 0) coda[0] |= 1;            // rolled
            if (ultimo == 0xFFFF) { coda[4] = 0; coda[5] = 0; }
            coda[2] = (byte)nuovo; coda[3] = (byte)(nuovo >> 8);
            byte[] r = new byte[76];
            r[0] = evento; r[3] = blocco; r[4] = (byte)punto; r[5] = (byte)(punto >> 8);
            Encoding.ASCII.GetBytes("STAND-IN").CopyTo(r, 8);
            byte[] et = Encoding.ASCII.GetBytes(etichetta);
            Array.Copy(et, 0, r, 48, Math.Min(19, et.Length));
            uint t = (uint)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalSeconds;
            r[68] = (byte)t; r[69] = (byte)(t >> 8); r[70] = (byte)(t >> 16); r[71] = (byte)(t >> 24);
            Mem.Modello(Principale, 0, IndLogger + (uint)(nuovo * 76), r);
            Mem.Modello(Principale, 0, IndLogger + 152048, coda);
        }

        /// <summary>What a (re)boot sets: the boot markers, the loop values.</summary>
        void Avvio()
        {
            Mem.Modello(Interfaccia, 0, IndBoot1, new byte[] { 120, 0 });
            Mem.Modello(Interfaccia, 0, IndBoot2, new byte[] { 0x30, 0x02 }); // 560
            Mem.Modello(Interfaccia, 0, IndMarcaReboot, new byte[16]);
            for (int m = 0; m < Moduli.Length; m++)
                Mem.Modello(Principale | m, 0, Loop.IndValori, Moduli[m].Valori());
        }

        static byte Crc(byte[] b, int off, int len) { return SerialUtils.CalculateCrc(b, off, len); }

        /// <summary>Answers one decoded frame; null = no reply (bad frame, or rebooting).</summary>
        public byte[] Gestisci(byte[] f, int len)
        {
            lock (this)
            {
                if (DateTime.Now < finoA) return null;
                Func<byte[], int, byte[]> v;
                if (len >= 2 && ComandiVad.TryGetValue(f[0], out v)) return v(f, len);
                if (len < 15) return null;
                if ((f[3] & 0xA0) != 0xA0)
                {
                    Func<byte[], int, byte[]> h;
                    return AltriComandi.TryGetValue(f[0], out h) ? h(f, len) : null;
                }
                if (Crc(f, 0, 13) != f[13] || Crc(f, 14, len - 15) != f[len - 1]) return null;
                return GestisciCanale(f, len);
            }
        }

        byte[] GestisciCanale(byte[] f, int len)
        {
            int op = f[4] >> 5, loc = f[4] & 0x1F;
            int cl = f[1], pn = f[2], cmd = f[3];
            int n = f[7] | (f[8] << 8);
            uint addr = (uint)(f[9] | (f[10] << 8) | (f[11] << 16) | (f[12] << 24));
            int nDati = len - 15;
            int nArgs = op == 3 ? 1 : loc == 12 || loc == 17 ? 2 : loc == 16 ? 4 : loc == 15 ? 7 : 0;
            if (nDati < nArgs) return Risposta(f, 2, null);
            int dati = 14 + nArgs;
            switch (op)
            {
                case 0: // read
                    if (loc == 1 && cmd >= Principale && cmd <= (Principale | 7) && addr < Loop.IndErrori + 2048 && addr + n > Loop.IndErrori)
                        Mem.Scrivi(cl, pn, cmd, loc, Loop.IndErrori, Moduli[cmd & 7].ContaErrori(), 0, 2048);
                    return Risposta(f, 0, Mem.Leggi(cl, pn, cmd, loc, addr, n));
                case 1: // write
                    Mem.Scrivi(cl, pn, cmd, loc, addr, f, dati, nDati - nArgs);
                    if (loc == 0 && cmd >= Principale && cmd <= (Principale | 7) && addr == Loop.IndComando)
                        Moduli[cmd & 7].Esegui(Mem, cl, pn, cmd);
                    return Risposta(f, 0, null);
                case 2: // write, reply into the host's buffer
                    if (loc == 0 && addr == IndPilotaggio)
                        return Risposta(f, 0, Pilota(cl, pn, f, dati, nDati));
                    Mem.Scrivi(cl, pn, cmd, loc, addr, f, dati, nDati - nArgs);
                    byte[] eco = new byte[nDati - nArgs];
                    Array.Copy(f, dati, eco, 0, eco.Length);
                    return Risposta(f, 0, eco);
                case 3: // programming command: 0 enter, 1 leave
                    if (f[14] == 0) Programmazione = true;
                    else if (f[14] == 1) Programmazione = false;
                    return Risposta(f, 0, null);
            }
            return Risposta(f, 2, null);
        }

        /// <summary>
        /// The 13-byte pilot frame: [7] command (0 wake, 16..19 drive modes, 250 reboot
        /// timeout). The reply is the frame with [7] = mode now in force and [9] = ready bits
        /// (bit 1 = ready). 250 with the reboot marker armed reboots the interface.
        /// </summary>
        byte[] Pilota(int cl, int pn, byte[] f, int off, int n)
        {
            byte[] r = new byte[n];
            Array.Copy(f, off, r, 0, n);
            if (n < 13) return r;
            Modo = r[7];
            r[9] = 0x03;
            if (Modo == 250)
            {
                byte[] marca = Mem.Leggi(cl, pn, Interfaccia, 0, IndMarcaReboot, 16);
                if (Encoding.ASCII.GetString(marca) == new string('?', 16))
                {
                    Riavvii++;
                    Mem.Scrivi(cl, pn, Interfaccia, 0, IndMarcaReboot, new byte[16], 0, 16);
                    Mem.Scrivi(cl, pn, Interfaccia, 0, IndBoot1, new byte[2], 0, 2);
                    Mem.Scrivi(cl, pn, Interfaccia, 0, IndBoot2, new byte[2], 0, 2);
                    RiavviaDopo(cl, pn);
                }
            }
            return r;
        }

        /// <summary>Silent for RebootMs, then booted again (markers back).</summary>
        void RiavviaDopo(int cl, int pn)
        {
            int ms = int.TryParse(Environment.GetEnvironmentVariable("PANEL_REBOOT_MS"), out ms) ? ms : 1000;
            DateTime fine = DateTime.Now.AddMilliseconds(ms);
            new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(50); // the pilot reply goes out first
                lock (this) finoA = fine;
                System.Threading.Thread.Sleep(ms);
                lock (this)
                {
                    Mem.Scrivi(cl, pn, Interfaccia, 0, IndBoot1, new byte[] { 120, 0 }, 0, 2);
                    Mem.Scrivi(cl, pn, Interfaccia, 0, IndBoot2, new byte[] { 0x30, 0x02 }, 0, 2);
                    Registra(EvAvvio, 0, 0, "RIAVVIO");
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Reply: the request header with [0] = 0x02, [4] = status, [7..8] = data
        /// length, CRCs recomputed, then the data and its CRC.</summary>
        static byte[] Risposta(byte[] f, byte status, byte[] dati)
        {
            int n = dati == null ? 0 : dati.Length;
            byte[] r = new byte[15 + n];
            Array.Copy(f, r, 14);
            r[0] = 0x02;
            r[4] = status;
            r[7] = (byte)(n & 0xFF);
            r[8] = (byte)(n >> 8);
            r[13] = Crc(r, 0, 13);
            if (n > 0) Array.Copy(dati, 0, r, 14, n);
            r[14 + n] = Crc(r, 14, n);
            return r;
        }
    }
}
