/*
 * Reads a panel's event logger over a communication channel and decodes it into records of 76
 * bytes each. `_myCanale` holds the link settings. `AssegnaCanale` fills them from the global RAM
 * table, and `open`/`openSenzaClose` build a `DrasaliaChannel` from them. Each read method first
 * points `_myCanale.Panel`, and optionally `Cluster`, at the target, then calls
 * `LeggiPacketStruct` at an address offset from `MappaRam.EventLogger`. `DecodificaLogger` turns
 * raw bytes into `T_LogElement` entries, and `LeggiLogger` merges a full read into the node's
 * `Elements` table. Failed reads and caught exceptions give a `false` return; exceptions are also
 * shown in a message box.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        public const string Separatore1 = "###";
        public const string Separatore2 = "#@#";


        /// <summary>
        /// Assigned only by `open` and `openSenzaClose`, so `close` needs one of them to have run
        /// first.
        /// </summary>
        public DrasaliaChannel channel;
        /// <summary>
        /// _myCanale is the link target: LeggiPanel overwrites its Panel on every call, and its Cluster
        /// only when asked.
        /// </summary>
        public DrasaliaSerialTcpSetting _myCanale;
        /// <summary>
        /// `LeggiLogger` sets and advances this bar, so it must be assigned before that method is
        /// called.
        /// </summary>
        public ToolStripProgressBar pb;
        public ToolStripLabel lblRW;

        /// <summary>
        /// Opens a fresh channel and closes it at once, so the returned code only reports whether
        /// opening succeeded and no channel is left open. Use `openSenzaClose` when reads are to
        /// follow.
        /// </summary>
        public int open()
        {
            this.channel = new DrasaliaChannel(_myCanale.TipoComm, _myCanale);
            int esito;
            esito = this.channel.open(_myCanale.TipoComm,  _myCanale.IPAddress, _myCanale.MaxTent,
                         Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
            // Runs after `open` has returned its result, so even a successful open leaves the link
            // closed.
            this.close();
            return esito;
        }
        /// <summary>
        /// Same channel build and open as `open`, but the channel stays open for the read methods;
        /// the caller must call `close` afterwards.
        /// </summary>
        public int openSenzaClose()
        {
            this.channel = new DrasaliaChannel(_myCanale.TipoComm, _myCanale);
            int esito;
            esito = this.channel.open(_myCanale.TipoComm, _myCanale.IPAddress, _myCanale.MaxTent,
                         Convert.ToByte(_myCanale.LenFrame), _myCanale.SerialeLocale.BaudRate);
            return esito;
        }
        
        /// <summary>
        /// MappaRam supplies the PanelPrg base address for the read of LeggiPanel.
        /// </summary>
        public DrasaliaComm.RamMap MappaRam = new DrasaliaComm.RamMap();
        public globaldatatype _DatiGlobali = new globaldatatype();
        public byte[] LongBuffer = new byte[1];

        /// <summary>
        /// The RAM map is built from `FirmwareVer` here only, so the logger addresses follow the
        /// firmware version known at construction.
        /// </summary>
        public AnchiseComm(DrasaliaSerialTcpSetting Canale)
        {
            _myCanale = Canale;
            // Forces even parity on the serial settings whatever the caller supplied; a later
            // `AssegnaCanale` call overwrites it with the table's value.
            _myCanale.SerialeLocale.Parity = Parity.Even;
            MappaRam.InitRamMap(Canale.FirmwareVer);
        }
        /// <summary>
        /// Leaves `_myCanale` unset and never calls `InitRamMap`; both must be supplied before any
        /// open or read.
        /// </summary>
        public AnchiseComm()
        {

        }


        public void close()
        {
            this.channel.close();
        }



        /// <summary>
        /// Decodes records `start` up to `Quanti`-1, each 76 bytes long, into `Logger[i + Offset]`.
        /// The source offset is `i*76`, so the buffer must hold at least `Quanti*76` bytes and
        /// `Logger` at least `Quanti+Offset` entries. Bytes 73–75 of each record are not read.
        /// </summary>
        void DecodificaLogger(ref DrasaliaGeneral.T_LogElement[] Logger, int Quanti, byte[] buffer, int Offset, int start)
        {
            for (int i = start; i < Quanti ; i++)
            {
                // Record layout: byte 0 `EventId`, 1 `Panel`, 2 `Cluster`, 3 `Block`, 4–5 `Point`,
                // 6–7 `Zone`, labels at 8, 28 and 48, 68–71 `TimeDate`, 72 control bits.
                Logger[i + Offset].EventId = buffer[i * 76];
                Logger[i + Offset].Panel = buffer[1 + i * 76];
                Logger[i + Offset].Cluster = buffer[2 + i * 76];
                Logger[i + Offset].Block = buffer[3 + i * 76];
                // Multi-byte fields are little-endian: bytes 4=0x34 and 5=0x12 give `Point`
                // 0x1234.
                Logger[i + Offset].Point = (ushort)(buffer[5 + i * 76] << 8 | buffer[4 + i * 76]);
                Logger[i + Offset].Zone = (ushort)(buffer[7 + i * 76] << 8 | buffer[6 + i * 76]);
                // The three labels start 20 bytes apart; how many bytes each takes is left to
                // `LeggiStringa`.
                LeggiStringa(ref Logger[i + Offset].PanelLabel, buffer, 8 + i * 76);
                LeggiStringa(ref Logger[i + Offset].ZoneLabel, buffer, 28 + i * 76);
                LeggiStringa(ref Logger[i + Offset].PointLabel, buffer, 48 + i * 76);
                // Four bytes, least significant first: bytes 68..71 = 01 00 00 00 give `TimeDate`
                // 1.
                Logger[i + Offset].TimeDate = (uint)buffer[71 + i * 76] << 24 | (uint)buffer[70 + i * 76] << 16 | (uint)buffer[69 + i * 76] << 8 | buffer[68 + i * 76];


                // Bits 0–3 of byte 72 map in turn to `Restored`, `Acked`, `Empty` and `Sequence`.
                // Each field is cleared first, then has its own bit 0 set when the source bit is
                // set.
                Logger[i + Offset].Control.Restored = 0;
                if (DrasaliaFunction.IsBitSet(buffer[72 + i * 76], 0))
                    Logger[i + Offset].Control.Restored = DrasaliaFunction.SetBit(Logger[i + Offset].Control.Restored, 0, true);
                Logger[i + Offset].Control.Acked = 0;
                if (DrasaliaFunction.IsBitSet(buffer[72 + i * 76], 1))
                    Logger[i + Offset].Control.Acked = DrasaliaFunction.SetBit(Logger[i + Offset].Control.Acked, 0, true);
                Logger[i + Offset].Control.Empty = 0;
                if (DrasaliaFunction.IsBitSet(buffer[72 + i * 76], 2))
                    Logger[i + Offset].Control.Empty = DrasaliaFunction.SetBit(Logger[i + Offset].Control.Empty, 0, true);
                Logger[i + Offset].Control.Sequence = 0;
                if (DrasaliaFunction.IsBitSet(buffer[72 + i * 76], 3))
                    Logger[i + Offset].Control.Sequence = DrasaliaFunction.SetBit(Logger[i + Offset].Control.Sequence, 0, true);

            }
        }



        /// <summary>
        /// Reads 10 bytes at `EventLogger`+152050. The first two bytes go back to the caller in
        /// `bufferRet`, which needs at least two entries, and the node's `LastEvent`/`FirstEvent`
        /// are updated. `FromPanel`, `HowManyPanel` and `HornetGateway` do not change the address
        /// read.
        /// </summary>
        public bool LeggiLoggerLastEventFirstEvent(ref DrasaliaGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, ref byte[] bufferRet)
        {
            try
            {
                bool esito = true;
                bool LeggoLoggerHornet = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] buffer = new byte[10];
                System.Text.ASCIIEncoding Lettore = new System.Text.ASCIIEncoding();
                int parziale = 0;
                // Via a gateway the link targets the node's Hornet address; otherwise panel 0 is
                // addressed directly.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    parziale = 676;
                }
                else
                {
                    // The cast wraps modulo 256: `FromPanel` 200 plus `HowManyPanel` 100 gives 44.
                    parziale = (byte)(FromPanel + HowManyPanel);
                }

                uint add = 0;
                int lungh = 0;
                // Without this flag the link keeps whatever cluster the previous call left in
                // `_myCanale`.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // These are the same offsets `LeggiLogger` uses inside its full block: bytes 0–1
                // here are `LastEvent`, bytes 2–3 `FirstEvent`.
                int Aggiunta = 152050;
                add = (uint)(MappaRam.EventLogger + Aggiunta);
                lungh = LeggiPacketStruct(ref buffer, add, 10);

                if (lungh > 0)
                {
                    bufferRet[0] = buffer[0];
                    bufferRet[1] = buffer[1];
                    // Little-endian: bytes 0x10, 0x02 give 0x0210 = 528.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.LastEvent = (ushort)(buffer[0] + buffer[1] * 256);
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.FirstEvent = (ushort)(buffer[2] + buffer[3] * 256);

                }
                else
                {
                    return false;
                }
                return esito;
            }
            catch (Exception Ex)
            {
                // Any exception, including an index outside the `LanCluster` or `Nodo` tables, is
                // shown to the user and reported as `false`.
                MessageBox.Show(Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Same read as `LeggiLoggerLastEventFirstEvent`, but it only returns the two `LastEvent`
        /// bytes in `bufferRet` and leaves `_SP_RAM` unchanged.
        /// </summary>
        public bool LeggiLoggerLastEvent(ref DrasaliaGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, ref byte[] bufferRet)
        {
            try
            {
                bool esito = true;
                bool LeggoLoggerHornet = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                byte[] buffer = new byte[10];
                System.Text.ASCIIEncoding Lettore = new System.Text.ASCIIEncoding();
                int parziale = 0;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                    FromPanel = 0;
                }

                if (HowManyPanel == 255)
                {
                    parziale = 676;
                }
                else
                {
                    parziale = (byte)(FromPanel + HowManyPanel);
                }

                uint add = 0;
                int lungh = 0;
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                int Aggiunta = 152050;
                add = (uint)(MappaRam.EventLogger + Aggiunta);
                lungh = LeggiPacketStruct(ref buffer, add, 10);

                if (lungh > 0)
                {
                    bufferRet[0] = buffer[0];
                    bufferRet[1] = buffer[1];

                }
                else
                {
                    return false;
                }
                return esito;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Reads the whole logger block in one request, decodes 2000 records plus the trailing
        /// flags and event indexes, then adds to the node's `Elements` table each record not
        /// already stored there.
        /// </summary>
        public bool LeggiLogger(ref DrasaliaGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 56);// relativi al logger
                bool esito = true;
                bool LeggoLoggerHornet = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                // Block size: the flags byte sits at 152048, and `LastEvent` and `FirstEvent` end
                // at byte 152053, which is the last index of this buffer.
                uint total = 152054;
                byte[] buffer = new byte[total];
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                System.Text.ASCIIEncoding Lettore = new System.Text.ASCIIEncoding();
                int parziale = 0;
                // `parziale` becomes the progress bar's maximum below: 1000 for 255, otherwise the
                // wrapped byte sum.
                if (HowManyPanel == 255)
                {
                    parziale = 1000;
                }
                else
                {
                    parziale = (byte)(FromPanel + HowManyPanel);
                }
                uint add = 0;
                int lungh = 0;
                int lunghezzaComplessiva = 0;
                // The read starts at the logger base, so buffer offsets below match those used
                // with the +152050 address in the two `LastEvent` readers.
                add = MappaRam.EventLogger;
                lungh = LeggiPacketStruct(ref buffer, add, total);
                pb.Value = 0; pb.Maximum = parziale;   // the block read above rescaled the bar to its bytes

                esito &= lungh > 0;
                if (esito)
                {

                    // 2000 matches the `Quanti` passed below, so every decoded index is in range.
                    DrasaliaGeneral.T_LogElement[] Logger = new DrasaliaGeneral.T_LogElement[2000];

                    DecodificaLogger(ref Logger, 2000, buffer, 0, 0);

                    lunghezzaComplessiva = 152048;
                    // Bit 0 of the flags byte sets `Rolled` and bit 1 sets `Sequence`, each stored
                    // as 0 or 1.
                    if (DrasaliaFunction.IsBitSet(buffer[lunghezzaComplessiva], 0))
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Flags.Rolled = 1;
                    else
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Flags.Rolled = 0;

                    if (DrasaliaFunction.IsBitSet(buffer[lunghezzaComplessiva], 1))
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Flags.Sequence = 1;
                    else
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Flags.Sequence = 0;
                    // Skips the flags byte and the byte after it, reaching offset 152050 for
                    // `LastEvent`.
                    lunghezzaComplessiva++;
                    lunghezzaComplessiva++;


                    // `LastEvent` from bytes 152050–152051 and `FirstEvent` from 152052–152053,
                    // both little-endian; the two forms of the expression give the same value.
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.LastEvent = (ushort)(buffer[lunghezzaComplessiva] + buffer[lunghezzaComplessiva + 1] * 256);

                    lunghezzaComplessiva += 2;
                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.FirstEvent = (ushort)(buffer[lunghezzaComplessiva + 1] << 8 | buffer[lunghezzaComplessiva]);

                    //riconoscimento nuovi eventi
                    for (int elementLog = 0; elementLog < Logger.Length; elementLog++)
                    {
                        // Slots whose `EventId` is 0xFF count as free and are skipped when
                        // searching for a match.
                        bool find = false;
                        // Up to 2000 × 20000 comparisons per call, since each decoded record scans
                        // the whole `Elements` table.
                        for (int elemento = 0; elemento < 20000; elemento++)
                        {
                            if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].EventId != 0xff)
                            {
                                // Clears `Sequence` on each occupied slot visited before a match;
                                // slots after the match point are not reached on this pass.
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Control.Sequence = 0;
                                // Identity key is time, event id, cluster, panel, block and point.
                                // A record that differs only in labels, zone or control bits
                                // counts as already present and is not updated.
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].TimeDate == Logger[elementLog].TimeDate &&
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].EventId == Logger[elementLog].EventId &&
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Cluster == Logger[elementLog].Cluster &&
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Panel == Logger[elementLog].Panel &&
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Block == Logger[elementLog].Block &&
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Point == Logger[elementLog].Point)
                                {
                                    find = true;
                                    break;
                                }
                            }
                        }

                        // When no slot is free the record is dropped without notice.
                        if (!find)
                        {
                            //cerco libero e lo assegno
                            for (int elemento = 0; elemento < 20000; elemento++)
                            {
                                // A decoded record whose own `EventId` is 0xFF is copied into a
                                // free slot but leaves that slot still looking free.
                                if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].EventId == 0xff)
                                {
                                    // `IDbyPanel` keeps the record's position in the panel's log
                                    // (0–1999). `Zone` is not among the copied fields.
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].IDbyPanel = elementLog;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].EventId = Logger[elementLog].EventId;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Panel = Logger[elementLog].Panel;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Cluster = Logger[elementLog].Cluster;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Block = Logger[elementLog].Block;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Point = Logger[elementLog].Point;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].PanelLabel = Logger[elementLog].PanelLabel;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].PointLabel = Logger[elementLog].PointLabel;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].ZoneLabel = Logger[elementLog].ZoneLabel;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].TimeDate = Logger[elementLog].TimeDate;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Control.Restored = Logger[elementLog].Control.Restored;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Control.Acked = Logger[elementLog].Control.Acked;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Control.Empty = Logger[elementLog].Control.Empty;
                                    _SP_RAM.LanCluster[Cluster].Nodo[Panel].Logger.Elements[elemento].Control.Sequence = Logger[elementLog].Control.Sequence;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }

                // Advances the bar by one step per successful call, capped at its maximum.
                if (pb.Value < pb.Maximum) pb.Value += 1;

                return esito;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Reads `HowManyPanel` consecutive records starting at record number `index` and decodes
        /// them into `LoggerElem[0]` onward, which must hold that many entries. For `index` 5 and a
        /// count of 3, it reads 228 bytes from `EventLogger`+380.
        /// </summary>
        public bool LeggiNLoggerElement(ref DrasaliaGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, ushort HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, ref DrasaliaGeneral.T_LogElement[] LoggerElem, ushort index)
        {
            try
            {
                bool esito = true;
                bool LeggoLoggerHornet = HowManyPanel != 0;
                // A count of 0 gives an empty buffer and a zero-length request.
                byte[] buffer = new byte[76 * HowManyPanel];

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                System.Text.ASCIIEncoding Lettore = new System.Text.ASCIIEncoding();
                int parziale = 0;
                if (HowManyPanel == 255)
                {
                    parziale = 1000;
                }
                else
                {
                    parziale = (byte)(FromPanel + HowManyPanel);
                }
                uint add = 0;
                int lungh = 0;
                int lunghezzaComplessiva = 0;

                // `index*76` is computed as `int`, so indexes above 862 do not wrap before the
                // addition.
                add = (uint)(MappaRam.EventLogger + index * 76);
                lungh = LeggiPacketStruct(ref buffer, add, (uint)(76 * HowManyPanel));

                esito &= lungh > 0;
                if (esito)
                {
                    // Record `i` lands in `LoggerElem[i]` whatever `index` was; the caller keeps
                    // the mapping back to record numbers.
                    DecodificaLogger(ref LoggerElem, HowManyPanel, buffer, 0, 0);


                }
                else
                {
                    return false;
                }

                return esito;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Single-record form: reads 76 bytes at record `index` and decodes them into
        /// `LoggerElem[0]`.
        /// </summary>
        public bool LeggiUnLoggerElement(ref DrasaliaGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, ref DrasaliaGeneral.T_LogElement[] LoggerElem, ushort index)
        {
            try
            {
                bool esito = true;
                bool LeggoLoggerHornet = HowManyPanel != 0;
                HowManyPanel = HowManyPanel == 0 ? (byte)1 : HowManyPanel;
                // The read always covers one record; `HowManyPanel` only affects the
                // unused-by-the-read `parziale` value.
                byte[] buffer = new byte[76];

                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                System.Text.ASCIIEncoding Lettore = new System.Text.ASCIIEncoding();
                int parziale = 0;
                if (HowManyPanel == 255)
                {
                    parziale = 1000;
                }
                else
                {
                    parziale = (byte)(FromPanel + HowManyPanel);
                }
                uint add = 0;
                int lungh = 0;
                int lunghezzaComplessiva = 0;

                // For `index` 10 the record starts at `EventLogger`+760.
                add = (uint)(MappaRam.EventLogger + index * 76);
                lungh = LeggiPacketStruct(ref buffer, add, 76);

                esito &= lungh > 0;
                if (esito)
                {
                    // `LoggerElem` needs at least one entry.
                    DecodificaLogger(ref LoggerElem, 1, buffer, 0, 0);
                }
                else
                {
                    return false;
                }

                return esito;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies the connection parameters stored for one cluster/node in the global table into
        /// `_myCanale`. Call it before `open` so the new channel uses them; `_myCanale.Panel` and
        /// `Cluster` are not changed here.
        /// </summary>
        public void AssegnaCanale(int Cluster, int Panel, DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale)
        {
            // Panel 0 is mapped to entry 1, so `CanaleNodo[0]` is never read through this method.
            if (Panel == 0) Panel = 1;
            // `Tag_RAM_Globale` is passed by value, but the settings read here come from its
            // `LanCluster` table.
            _myCanale.IPAddress = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].IPAddress;
            _myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.NumPorta;
            _myCanale.hornetGateway = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].hornetGateway;
            _myCanale.TipoComm = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].TipoComm;
            _myCanale.SerialeLocale.BaudRate = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.BaudRate;
            _myCanale.SerialeLocale.DataBits = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.DataBits;
            _myCanale.SerialeLocale.HandShake = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.HandShake;
            _myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.NumPorta;
            _myCanale.SerialeLocale.Parity = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.Parity;
            _myCanale.SerialeLocale.StopBit = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].SerialeLocale.StopBit;
            // `MappaRam` is not rebuilt here, so the logger addresses keep following the firmware
            // version given to the constructor.
            _myCanale.FirmwareVer = _Ram_Globale.LanCluster[Cluster].CanaleNodo[Panel].FirmwareVer;

        }

    }
}
