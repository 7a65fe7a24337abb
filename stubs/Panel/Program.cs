// Stand-in for the fire panel / WELLAVEX2000 interface (a device, not rebuilt): a plain
// program answering FireGeniusPro's channel frames (DrasaliaChannel) from a simulated state.
//   mono Panel.exe [tcp PORT] [serial PATH]
// PORT 0 picks a free port. When it listens it prints "PANEL TCP <port>" (and
// "PANEL SERIAL <path>") on stdout. SERIAL PATH is one end of a pty pair, e.g. made with
//   socat pty,raw,echo=0,link=$dir/host pty,raw,echo=0,link=$dir/dev
// (then the program's port name is $dir/host, run with LD_PRELOAD=ptyshim.so).
// It stops when its standard input closes or on Ctrl-C. Flash.cs keeps the flash blocks the
// sounder/HUSH uploads write (PANEL_FLASH_DIR: where it leaves them for a test); Vad.cs the
// interface's firmware flash the firmware update writes.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PanelStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            Pannello pannello = new Pannello();
            new Flash().Register(pannello);
            new Vad().Register(pannello);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "tcp")
                {
                    TcpListener l = new TcpListener(IPAddress.Loopback, int.Parse(args[i + 1]));
                    l.Start();
                    Console.WriteLine("PANEL TCP " + ((IPEndPoint)l.LocalEndpoint).Port);
                    new Thread(() => Accetta(l, pannello)) { IsBackground = true }.Start();
                }
                else if (args[i] == "serial")
                {
                    FileStream fs = new FileStream(args[i + 1], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                    Console.WriteLine("PANEL SERIAL " + args[i + 1]);
                    new Thread(() => Sessione(fs, pannello)) { IsBackground = true }.Start();
                }
            }
            Console.Out.Flush();
            // runs until stdin closes (the test helper keeps it open) or the process is killed
            while (Console.In.ReadLine() != null) { }
            return 0;
        }

        static void Accetta(TcpListener l, Pannello p)
        {
            while (true)
            {
                TcpClient c = l.AcceptTcpClient();
                c.NoDelay = true;
                new Thread(() => { Sessione(c.GetStream(), p); c.Close(); }) { IsBackground = true }.Start();
            }
        }

        /// <summary>Frames end with 0x00, or after 20 ms with no byte (the VAD requests carry
        /// no 0x00); each decoded frame gets at most one reply.</summary>
        static void Sessione(Stream s, Pannello p)
        {
            MemoryStream frame = new MemoryStream();
            BlockingCollection<byte[]> arrivi = new BlockingCollection<byte[]>();
            new Thread(() =>
            {
                byte[] b = new byte[4096];
                int n;
                try { while ((n = s.Read(b, 0, b.Length)) > 0) arrivi.Add(b.Take(n).ToArray()); }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                arrivi.CompleteAdding();
            }) { IsBackground = true }.Start();
            try
            {
                while (true)
                {
                    byte[] buf;
                    if (!arrivi.TryTake(out buf, frame.Length > 0 ? 20 : -1))
                    {
                        if (arrivi.IsCompleted) return;
                        if (PaginaVadIncompleta(frame)) continue;   // a pause inside a page program
                        buf = new byte[1];   // idle gap: the frame ends as on a 0x00
                    }
                    for (int i = 0; i < buf.Length; i++)
                    {
                        if (buf[i] != 0) { frame.WriteByte(buf[i]); continue; }
                        if (frame.Length == 0) continue;
                        byte[] enc = frame.ToArray();
                        frame.SetLength(0);
                        byte[] plain = new byte[enc.Length];
                        int len = FireGeniusPro.SerialUtils.COBS_Decode(enc, enc.Length, plain);
                        byte[] risposta = p.Gestisci(plain, len);
                        if (risposta == null) continue;
                        byte[] outb = new byte[risposta.Length + risposta.Length / 254 + 2];
                        int el = FireGeniusPro.SerialUtils.COBS_Encode(risposta, risposta.Length, outb);
                        s.Write(outb, 0, el + 1);
                        s.Flush();
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>True while the bytes so far decode to the start of a VAD page program (0x25,
        /// 262 bytes): a line that pauses inside it doesn't end the frame.</summary>
        static bool PaginaVadIncompleta(MemoryStream frame)
        {
            byte[] enc = frame.ToArray();
            byte[] plain = new byte[enc.Length];
            int len = FireGeniusPro.SerialUtils.COBS_Decode(enc, enc.Length, plain);
            return len > 0 && plain[0] == 0x25 && len < 262;
        }
    }
}
