using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace FireGeniusPro
{
    /// <summary>
    /// CANALE DI COMUNICAZIONE CON LA CENTRALE / INTERFACCIA WELLAVEX2000
    /// (alias AnchiseChannel). One request, one reply, over TCP (TipoComm 2: IPAddress and
    /// SerialeLocale.NumPorta of the settings) or over a serial line (TipoComm 1: IPAddress holds
    /// the port name).
    ///
    /// Frame (the layout DrasaliaComm.DebugConsoleCommand prints):
    ///   [0]      0x04 if loc == 0, else 0x02 (reply: 0x02)
    ///   [1] Cluster  [2] Panel   (of the settings instance, read at every frame)
    ///   [3]      0xA0 | AdrressCommand (0xFE = the device's own area)
    ///   [4]      operation (bits 7-5) | loc (bits 4-0); in a reply: the status, 0 = done
    ///            operations: 0 read, 1 write, 2 write and read back the reply into the buffer
    ///            (WritePilotaggio, SaveElement, SetobjectStatus), 3 command
    ///   [5..6]   0xFF 0xFF
    ///   [7..8]   NumByte LE (in a reply: the length of the reply data)
    ///   [9..12]  Address LE
    ///   [13]     crc8_calc over bytes 0..12
    ///   [14..]   data: the extra arguments first (block, point for loc 12/17; numLow, numHigh,
    ///            cluster, panel for loc 16; block, point, item, operation, value, option LE for
    ///            loc 15; the command byte for a command), then the bytes written
    ///   [last]   crc8_calc over the data (0x00 when there is none)
    /// The frame is COBS-encoded and ends with 0x00, on both links. A reply must echo [3] and the
    /// address; a bad CRC, a wrong echo, a status other than 0 or no reply in time is a failed
    /// try; after MaxTent tries (at least one) the call returns 0. Frame calls return the byte
    /// count (at least 1) on success; Command returns the device status, 255 when nothing answers.
    /// </summary>
    public class DrasaliaChannel
    {
        public class Opzioni
        {
            public string addr = "";
        }

        public Opzioni opt = new Opzioni();
        public SerialPort port = new SerialPort();

        const byte OpRead = 0, OpWrite = 1, OpWriteRead = 2, OpCommand = 3;
        const int HeaderLen = 14;

        DrasaliaSerialTcpSetting _setting;
        int _tipoComm;
        string _ipOrComPort = "";
        int _maxTent = 1;
        int _baudRate = 115200;
        TcpClient _tcp;
        Stream _stream;
        string _connesso = "";

        public DrasaliaChannel(int TipoComm, DrasaliaSerialTcpSetting setting)
        {
            _tipoComm = TipoComm;
            _setting = setting;
        }

        /// <summary>CRC-8 of buf[offset .. offset+len-1] (SerialUtils.CalculateCrc).</summary>
        public static byte crc8_calc(byte[] buf, int len, int offset)
        {
            return SerialUtils.CalculateCrc(buf, offset, len);
        }

        /// <summary>
        /// Keeps the link parameters and connects; calling it again on an open link to the same
        /// place does nothing. 0 = connected, -1 = failure.
        /// </summary>
        public int open(int tipoComm, string ipOrComPort, int maxTent, byte lenFrame, int baudRate)
        {
            _tipoComm = tipoComm;
            _ipOrComPort = ipOrComPort ?? "";
            _maxTent = Math.Max(1, maxTent);
            if (baudRate > 0) _baudRate = baudRate;
            opt.addr = _ipOrComPort;
            return Connetti() ? 0 : -1;
        }

        public void close()
        {
            try { if (_stream != null && _tipoComm != 1) _stream.Close(); } catch (Exception) { }
            try { if (_tcp != null) _tcp.Close(); } catch (Exception) { }
            try { if (port.IsOpen) port.Close(); } catch (Exception) { }
            _stream = null;
            _tcp = null;
            _connesso = "";
        }

        int TimeoutMs
        {
            get { return _setting != null && _setting.TimeOut > 0 ? _setting.TimeOut : 1000; }
        }

        bool Connetti()
        {
            string addr = string.IsNullOrEmpty(opt.addr) ? _ipOrComPort : opt.addr;
            try
            {
                if (_tipoComm == 1)
                {
                    string chiave = "S:" + addr + ":" + _baudRate;
                    if (_connesso == chiave && port.IsOpen) return true;
                    close();
                    port = new SerialPort(addr, _baudRate);
                    if (_setting != null && _setting.SerialeLocale != null)
                    {
                        port.Parity = _setting.SerialeLocale.Parity;
                        if (_setting.SerialeLocale.DataBits >= 5 && _setting.SerialeLocale.DataBits <= 8)
                            port.DataBits = _setting.SerialeLocale.DataBits;
                        if (_setting.SerialeLocale.StopBit != StopBits.None)
                            port.StopBits = _setting.SerialeLocale.StopBit;
                        port.Handshake = _setting.SerialeLocale.HandShake;
                    }
                    port.ReadTimeout = TimeoutMs;
                    port.WriteTimeout = TimeoutMs;
                    port.Open();
                    _stream = port.BaseStream;
                    _connesso = chiave;
                }
                else
                {
                    int porta = int.Parse(_setting.SerialeLocale.NumPorta);
                    string chiave = "T:" + addr + ":" + porta;
                    if (_connesso == chiave && _tcp != null && _tcp.Connected) return true;
                    close();
                    _tcp = new TcpClient();
                    IAsyncResult ar = _tcp.BeginConnect(addr, porta, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(TimeoutMs) || !_tcp.Connected)
                    {
                        close();
                        return false;
                    }
                    _tcp.EndConnect(ar);
                    _tcp.NoDelay = true;
                    _stream = _tcp.GetStream();
                    _stream.ReadTimeout = TimeoutMs;
                    _connesso = chiave;
                }
                return true;
            }
            catch (Exception)
            {
                close();
                return false;
            }
        }

        /// <summary>Builds the plain (not yet COBS-encoded) request frame.</summary>
        static byte[] CostruisciFrame(byte op, byte loc, byte cluster, byte panel, byte AdrressCommand,
                                      uint Address, ushort NumByte, byte[] data, int dataLen)
        {
            byte[] f = new byte[HeaderLen + dataLen + 1];
            f[0] = (byte)(loc == 0 ? 0x04 : 0x02);
            f[1] = cluster;
            f[2] = panel;
            f[3] = (byte)(0xA0 | AdrressCommand);
            f[4] = (byte)((op << 5) | (loc & 0x1F));
            f[5] = 0xFF;
            f[6] = 0xFF;
            f[7] = (byte)(NumByte & 0xFF);
            f[8] = (byte)(NumByte >> 8);
            f[9] = (byte)(Address & 0xFF);
            f[10] = (byte)((Address >> 8) & 0xFF);
            f[11] = (byte)((Address >> 16) & 0xFF);
            f[12] = (byte)(Address >> 24);
            f[13] = crc8_calc(f, 13, 0);
            if (dataLen > 0) Array.Copy(data, 0, f, HeaderLen, dataLen);
            f[HeaderLen + dataLen] = crc8_calc(f, dataLen, HeaderLen);
            return f;
        }

        /// <summary>
        /// Checks a plain reply against its request frame: both CRCs, the echoed address command
        /// and address, the length. Returns the reply data (status in [4]) or null.
        /// </summary>
        static byte[] LeggiRisposta(byte[] richiesta, byte[] r, int len, out byte status)
        {
            status = 0xFF;
            if (len < HeaderLen + 1 || crc8_calc(r, 13, 0) != r[13]) return null;
            if (r[3] != richiesta[3] || r[9] != richiesta[9] || r[10] != richiesta[10] ||
                r[11] != richiesta[11] || r[12] != richiesta[12]) return null;
            int n = r[7] | (r[8] << 8);
            if (len != HeaderLen + n + 1 || crc8_calc(r, n, HeaderLen) != r[HeaderLen + n]) return null;
            status = r[4];
            byte[] dati = new byte[n];
            Array.Copy(r, HeaderLen, dati, 0, n);
            return dati;
        }

        /// <summary>Sends one request and waits for its reply; retries up to MaxTent times.</summary>
        byte[] Scambia(byte op, byte loc, byte AdrressCommand, uint Address, ushort NumByte, byte[] dati, int datiLen, out byte status)
        {
            status = 0xFF;
            byte cluster = Convert.ToByte(_setting.Cluster);
            byte panel = Convert.ToByte(_setting.Panel);
            byte[] frame = CostruisciFrame(op, loc, cluster, panel, AdrressCommand, Address, NumByte, dati, datiLen);
            byte[] cobs = new byte[frame.Length + frame.Length / 254 + 2];
            int enc = SerialUtils.COBS_Encode(frame, frame.Length, cobs);
            for (int tent = 0; tent < _maxTent; tent++)
            {
                try
                {
                    if (!Connetti()) continue;
                    if (_tipoComm == 1) port.DiscardInBuffer();
                    _stream.Write(cobs, 0, enc + 1);
                    _stream.Flush();
                    byte[] ricevuto = RiceviFrame();
                    if (ricevuto == null) continue;
                    byte[] plain = new byte[ricevuto.Length];
                    int len = SerialUtils.COBS_Decode(ricevuto, ricevuto.Length, plain);
                    byte[] risposta = LeggiRisposta(frame, plain, len, out status);
                    if (risposta == null) continue;
                    if (op == OpCommand || status == 0) return risposta;
                }
                catch (Exception)
                {
                    // timeout or broken link: the next try reconnects
                    close();
                }
            }
            return null;
        }

        /// <summary>Reads bytes up to the 0x00 frame end; null if the link stays silent.</summary>
        byte[] RiceviFrame()
        {
            MemoryStream ms = new MemoryStream();
            DateTime limite = DateTime.Now.AddMilliseconds(TimeoutMs);
            byte[] b = new byte[1];
            while (true)
            {
                int letti = _stream.Read(b, 0, 1);
                if (letti <= 0)
                {
                    if (DateTime.Now > limite) throw new TimeoutException();
                    continue;
                }
                if (b[0] == 0) break;
                ms.WriteByte(b[0]);
                if (ms.Length > 8192) return null;
            }
            return ms.ToArray();
        }

        int Leggi(byte loc, byte AdrressCommand, uint Address, ushort NumByte, ref byte[] buf, uint idx, byte[] args)
        {
            byte status;
            byte[] r = Scambia(OpRead, loc, AdrressCommand, Address, NumByte, args, args == null ? 0 : args.Length, out status);
            if (r == null || r.Length < NumByte) return 0;
            Array.Copy(r, 0, buf, idx, NumByte);
            return Math.Max(1, (int)NumByte);
        }

        int Scrivi(byte op, byte loc, byte AdrressCommand, uint Address, ushort NumByte, byte[] buf, uint idx, byte[] args, int quanti)
        {
            int nArgs = args == null ? 0 : args.Length;
            byte[] dati = new byte[nArgs + quanti];
            if (nArgs > 0) Array.Copy(args, dati, nArgs);
            Array.Copy(buf, idx, dati, nArgs, quanti);
            byte status;
            byte[] r = Scambia(op, loc, AdrressCommand, Address, NumByte, dati, dati.Length, out status);
            if (r == null) return 0;
            if (op == OpWriteRead) Array.Copy(r, 0, buf, idx, Math.Min(r.Length, buf.Length - (int)idx));
            return Math.Max(1, quanti);
        }

        public int ReadFrameNew(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand)
        {
            return Leggi(loc, AdrressCommand, Address, NumByte, ref buf, idx, null);
        }

        public int WriteFrameNew(uint Address, ushort NumByte, byte[] buf, uint idx, byte loc, byte AdrressCommand)
        {
            return Scrivi(OpWrite, loc, AdrressCommand, Address, NumByte, buf, idx, null, NumByte);
        }

        /// <summary>One 800-byte piece of the 500000-byte programming image (a plain read).</summary>
        public int ReadLongBuffer(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand)
        {
            return Leggi(loc, AdrressCommand, Address, NumByte, ref buf, idx, null);
        }

        /// <summary>Loop-module memory: AdrressCommand is the module (port) index.</summary>
        public int ReadFrameNewModuleLoop(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand)
        {
            return Leggi(loc, AdrressCommand, Address, NumByte, ref buf, idx, null);
        }

        public int WriteFrameNewModuleLoop(uint Address, ushort NumByte, byte[] buf, uint idx, byte loc, byte AdrressCommand)
        {
            return Scrivi(OpWrite, loc, AdrressCommand, Address, NumByte, buf, idx, null, NumByte);
        }

        /// <summary>Dialer-board memory (voice, SMS, panel images), loc 1.</summary>
        public int ReadFrameOnBardDialer(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc)
        {
            return Leggi(loc, 0, Address, NumByte, ref buf, idx, null);
        }

        public int WriteFrameOnBardDialer(uint Address, ushort NumByte, byte[] buf, uint idx, byte loc)
        {
            return Scrivi(OpWrite, loc, 0, Address, NumByte, buf, idx, null, NumByte);
        }

        /// <summary>
        /// Pilot command: sends the buffer (all of it when NumByte is 0) and overwrites it with the
        /// device's reply.
        /// </summary>
        public int WritePilotaggio(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand)
        {
            int quanti = NumByte == 0 ? buf.Length - (int)idx : NumByte;
            return Scrivi(OpWriteRead, loc, AdrressCommand, Address, NumByte, buf, idx, null, quanti);
        }

        public int SaveElement(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand, byte block, byte point)
        {
            return Scrivi(OpWriteRead, loc, AdrressCommand, Address, NumByte, buf, idx, new byte[] { block, point }, NumByte);
        }

        public int ReadFrameGetPointRealTime(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand, byte block, byte point)
        {
            return Leggi(loc, AdrressCommand, Address, NumByte, ref buf, idx, new byte[] { block, point });
        }

        public int ReadRegisterObject(uint Address, ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand, byte numLow, byte numHigh, byte cluster, byte panel)
        {
            return Leggi(loc, AdrressCommand, Address, NumByte, ref buf, idx, new byte[] { numLow, numHigh, cluster, panel });
        }

        public int SetobjectStatus(ushort NumByte, ref byte[] buf, uint idx, byte loc, byte AdrressCommand, byte block, byte point, byte item, byte operation, byte value, ushort option)
        {
            byte[] args = { block, point, item, operation, value, (byte)(option & 0xFF), (byte)(option >> 8) };
            return Scrivi(OpWriteRead, loc, AdrressCommand, 0, NumByte, buf, idx, args, NumByte);
        }

        /// <summary>
        /// Programming command (enter 0 / leave 1 …) with its 5 data bytes; returns the device's
        /// status byte, 255 when nothing answers.
        /// </summary>
        public int Command(uint Address, ushort NumByte, byte command, byte[] data, uint idx, byte loc, byte AdrressCommand)
        {
            int quanti = data == null ? 0 : data.Length - (int)idx;
            byte[] dati = new byte[1 + quanti];
            dati[0] = command;
            if (quanti > 0) Array.Copy(data, idx, dati, 1, quanti);
            byte status;
            byte[] r = Scambia(OpCommand, loc, AdrressCommand, Address, NumByte, dati, dati.Length, out status);
            return r == null ? 255 : status;
        }
    }
}
