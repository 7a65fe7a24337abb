// Stand-in for the fire panel / WELLAVEX2000 interface (a device, not rebuilt): one simulated
// detector loop of a loop module and the passing commands the program sends to it.
using System;
using System.Collections.Generic;

namespace PanelStandIn
{
    public class Dispositivo
    {
        public uint Seriale;
        public byte Tipo, Logico, Info, Stato0, Stato1, Sporco, Potenza, TempId;
        public ushort Allarmi;
        public uint Errori;            // communication errors the module counted for the device
        public readonly Dictionary<int, byte> Registri = new Dictionary<int, byte>();
    }

    /// <summary>
    /// A loop in wiring order. Passing-command block at 0xFE06 (266 bytes, header byte 3 =
    /// 0xA0 | module): the host writes [0]=0 [1]=options [2-3]=command [4-7]=address
    /// [8..]=memory address/count or one data byte; the stand-in runs the command on its devices
    /// and puts the reply in the same block: [0]=3 done / 2 error, [1..7] echoed, [8..263]
    /// payload, [264] error counter, [265] byte counter. Commands 2 (read loop) and 3 (read and
    /// sort) also fill the scan table at 10013 (240 x {serial BE, father, logical, type, info},
    /// address mask, doubles, phase, current, index, errors). The module's error counters are
    /// read at 0xC2E4 with loc 1 (2 x 241 x 4 bytes LE, at 0 and 1024, by logical address; the
    /// second group, the module's other loop, holds no devices here).
    /// </summary>
    public class Loop
    {
        public const uint IndComando = 0xFE06, IndValori = 0xFE00, IndScansione = 10013, IndErrori = 0xC2E4;
        public readonly List<Dispositivo> Dispositivi = new List<Dispositivo>();
        public ushort Tensione = 24000, Resistenza = 12;
        /// <summary>Logs an event (code, logical address, label) in the panel's logger.</summary>
        public Action<byte, ushort, string> Evento;
        byte contatore;

        public Loop(bool conDispositivi)
        {
            if (!conDispositivi) return;
            // wiring order; one device still without a logical address (0)
            Aggiungi(0x00A10001, 1, 3, 0, 4);
            Aggiungi(0x00A10002, 2, 1, 0, 10000);
            Aggiungi(0x00A10003, 3, 0, 0, 0);
            Aggiungi(0x00A10004, 5, 7, 0x0D, 70000);
            Aggiungi(0x00A10005, 1, 2, 0, 1);
        }

        void Aggiungi(uint s, byte tipo, byte logico, byte info, uint errori)
        {
            Dispositivi.Add(new Dispositivo { Seriale = s, Tipo = tipo, Logico = logico, Info = info, TempId = (byte)(s & 0xFF), Errori = errori });
        }

        /// <summary>The error-counter block (2048 bytes at 0xC2E4, loc 1) from the devices.</summary>
        public byte[] ContaErrori()
        {
            byte[] t = new byte[2048];
            foreach (Dispositivo d in Dispositivi)
                if (d.Logico != 0 && d.Logico <= 240)
                    for (int b = 0; b < 4; b++) t[d.Logico * 4 + b] = (byte)(d.Errori >> (8 * b));
            return t;
        }

        public ushort Corrente { get { return (ushort)(3 + 2 * Dispositivi.Count); } }

        public byte[] Valori()
        {
            return new byte[] { (byte)Tensione, (byte)(Tensione >> 8), (byte)Corrente, (byte)(Corrente >> 8), (byte)Resistenza, (byte)(Resistenza >> 8) };
        }

        Dispositivo PerLogico(int l) { return Dispositivi.Find(d => d.Logico == l && l != 0); }

        public void Esegui(Memoria mem, int cl, int pn, int cmd)
        {
            byte[] b = mem.Leggi(cl, pn, cmd, 0, IndComando, 266);
            int comando = b[2] | (b[3] << 8);
            byte opzioni = b[1];
            byte a0 = b[4];
            byte stato = 3;
            byte[] p = new byte[256];
            Dispositivo d;
            switch (comando)
            {
                case 1: // set logical address: address = serial (BE), [8] = new address
                    uint s = (uint)((b[4] << 24) | (b[5] << 16) | (b[6] << 8) | b[7]);
                    d = Dispositivi.Find(x => x.Seriale == s);
                    if (d == null || b[8] == 0 || b[8] > 240) stato = 2;
                    else { d.Logico = b[8]; p[0] = b[8]; }
                    break;
                case 2: // read loop
                case 3: // read and sort: logical addresses 1..n in wiring order
                    if (comando == 3)
                        for (int i = 0; i < Dispositivi.Count; i++) Dispositivi[i].Logico = (byte)(i + 1);
                    mem.Scrivi(cl, pn, cmd, 0, IndScansione, Scansione(), 0, 1958);
                    for (int i = 0; i < 128; i++)
                    {
                        d = PerLogico(a0 + i);
                        if (d != null) { p[2 * i] = d.Stato0; p[2 * i + 1] = d.Stato1; }
                    }
                    break;
                case 7: // values: ILP option = the device's temporary id, else loop values at 0xFE00
                    d = PerLogico(a0);
                    if ((opzioni & 2) != 0) { if (d == null) stato = 2; else p[0] = d.TempId; }
                    break;
                case 8: // device reset: alarm state and counter cleared; dirty words from a0
                    d = PerLogico(a0);
                    if (d == null) stato = 2;
                    else
                    {
                        d.Stato0 = 0; d.Stato1 = 0; d.Allarmi = 0;
                        if (Evento != null) Evento(Pannello.EvResetDispositivo, d.Logico, "DEVICE " + d.Logico.ToString("000"));
                    }
                    for (int i = 0; i < 128; i++)
                    {
                        d = PerLogico(a0 + i);
                        if (d != null) p[2 * i] = d.Sporco;
                    }
                    break;
                case 100: // device memory: address, count, 128 bytes
                    p[0] = b[8]; p[1] = b[9]; p[2] = b[10]; p[3] = b[11];
                    break;
                case 101: // dirtiness per logical address
                case 102: // supply level per logical address
                    for (int i = 0; i < 241; i++)
                    {
                        d = PerLogico(i);
                        if (d != null) p[i] = comando == 101 ? d.Sporco : d.Potenza;
                    }
                    break;
                case 103: // alarm counters from a0
                    for (int i = 0; i < 128; i++)
                    {
                        d = PerLogico(a0 + i);
                        if (d != null) { p[2 * i] = (byte)d.Allarmi; p[2 * i + 1] = (byte)(d.Allarmi >> 8); }
                    }
                    break;
                default: // status (0x80) and single registers: [0..1] status, or the register value
                    d = PerLogico(a0);
                    if (d == null) { stato = a0 == 0xFF ? (byte)3 : (byte)2; break; }
                    if (comando == 0x80) { p[0] = d.Stato0; p[1] = d.Stato1; }
                    else
                    {
                        if ((opzioni & 2) != 0 && comando != 17) d.Registri[comando] = b[8];
                        byte v;
                        p[0] = d.Registri.TryGetValue(comando, out v) ? v : (byte)0;
                    }
                    break;
            }
            byte[] r = new byte[266];
            Array.Copy(b, r, 8);
            r[0] = stato;
            Array.Copy(p, 0, r, 8, 256);
            r[264] = 0;
            r[265] = ++contatore == 0 ? ++contatore : contatore;
            mem.Scrivi(cl, pn, cmd, 0, IndComando, r, 0, 266);
            mem.Scrivi(cl, pn, cmd, 0, IndValori, Valori(), 0, 6);
        }

        byte[] Scansione()
        {
            byte[] t = new byte[1958];
            int[] usati = new int[256];
            byte padre = 0;
            for (int k = 0; k < 240; k++)
            {
                int i = k * 8;
                if (k >= Dispositivi.Count) { t[i] = t[i + 1] = t[i + 2] = t[i + 3] = 0xFF; continue; }
                Dispositivo d = Dispositivi[k];
                t[i] = (byte)(d.Seriale >> 24); t[i + 1] = (byte)(d.Seriale >> 16);
                t[i + 2] = (byte)(d.Seriale >> 8); t[i + 3] = (byte)d.Seriale;
                t[i + 4] = padre; t[i + 5] = d.Logico; t[i + 6] = d.Tipo; t[i + 7] = d.Info;
                padre = d.Logico;
                usati[d.Logico]++;
                if (d.Logico > 0 && d.Logico <= 32) t[1920 + (d.Logico - 1) / 8] |= (byte)(1 << ((d.Logico - 1) % 8));
            }
            int dop = 0;
            for (int l = 1; l < 256 && dop < 30; l++) if (usati[l] > 1) t[1924 + dop++] = (byte)l;
            t[1954] = 0; t[1955] = (byte)Corrente; t[1956] = (byte)Dispositivi.Count; t[1957] = 0;
            return t;
        }
    }
}
