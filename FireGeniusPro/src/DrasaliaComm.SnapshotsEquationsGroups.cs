using System;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using FireGeniusPro;
using System.Security.Cryptography;


namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        //***************************SNAPSHOT*****************************************
        public bool LeggiSnapshot(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills SnapshotInfo[FromPanel] onward for the given node from 16-byte snapshot
            // records. It returns true only when the block transfer reported a positive result.
            // HowManyPanel 255 selects the whole table of 1000 records, HornetGateway is not read,
            // and records outside the range keep their current values in the model.
            try
            {
                // Read methods pass 0 as the first argument to AssegnaLabel and write methods pass
                // 1. The second argument is the table's own value, here 52.
                AssegnaLabel(0, 52);
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 becomes 1, so FromPanel 5 with HowManyPanel 0 decodes record 5
                // only.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // 16000 bytes hold the full table: 1000 records of 16 bytes.
                byte[] _b = new byte[16000];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The module address is taken from this same node in the model, so its Hornet
                    // entry must be filled before a gateway transfer is attempted.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    // Without the gateway, the channel's panel address is set to 0. Nothing here
                    // restores the earlier value, so later transfers through _myCanale see it too.
                    _myCanale.Panel = 0;
                }
                // The cluster changes only on request. Otherwise the transfer uses whatever
                // cluster _myCanale already holds.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ushort _i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 means all 1000 records; the end index is exclusive, so the last decoded
                    // record is 999.
                    _i = 1000;
                }
                else
                {
                    // Exclusive end: FromPanel 3 with 2 records gives 5, so records 3 and 4 are
                    // decoded.
                    _i = (byte)(FromPanel + HowManyPanel);
                }
                uint _SP_Addr = 0;
                int _errore = 0;
                // The block is always read from the start of the table, so decoding starts at
                // record FromPanel's own byte offset; FromPanel 3 starts at byte 48.
                int _buffIndex = FromPanel * 16;
                _SP_Addr = MappaRam.SnapShotInfo;
                    // A LongBuffer of length 1 means no preloaded memory image, so the table is
                    // read from the panel. Otherwise LongBuffer holds an image of panel memory
                    // that starts at LoopModulePrg.
                    if (LongBuffer.Length == 1)
                    {
                        _errore = LeggiPacketStruct(ref _b, _SP_Addr, 16000);
                    }
                    else
                    {
                        // The table's position inside the image is its panel address minus the
                        // image's base address LoopModulePrg.
                        UInt32 _address = MappaRam.SnapShotInfo - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, _address, _b, 0, _b.Length);
                        // The copy counts as a successful transfer, so the check inside the loop
                        // passes.
                        _errore = 1;
                    }
                    for (int K = FromPanel; K < _i; K++)
                    {
                        // The transfer result is the same for every record. A non-positive result
                        // therefore stops at the first record and returns false before anything in
                        // the model is changed.
                        _bError &= (_errore > 0);
                        if (_bError)
                        {
                            // The four IP bytes are stored low byte first; bytes 1, 0, 0, 10 give
                            // 10 * 16777216 + 1 = 167772161.
                            UInt32 _ip =
                            Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(_b[_buffIndex + 3] * 256) + _b[_buffIndex + 2]) * 256) + _b[_buffIndex + 1]) * 256) + _b[_buffIndex]);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].IP = _ip;
                            _buffIndex += 4;
                            // Port and Zone are 16-bit values, low byte first; bytes 0x50 and 0x00
                            // give port 80.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Port = (ushort)(_b[_buffIndex] + _b[_buffIndex + 1] * 256);
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Zone = (ushort)(_b[_buffIndex + 2] + _b[_buffIndex + 3] * 256);
                            // The six single-byte fields follow at record offsets 8 to 13.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Cluster = _b[_buffIndex + 4];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Panel = _b[_buffIndex + 5];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Block = _b[_buffIndex + 6];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Point = _b[_buffIndex + 7];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Camera = _b[_buffIndex + 8];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Preset = _b[_buffIndex + 9];
                            // Skips the 12 bytes after the IP field, which keeps the 16-byte
                            // stride. Record bytes 14 and 15 are not decoded.
                            _buffIndex += 12;
                        }
                        else
                        {
                            return false;
                        }
                    }
                return _bError;
            }
            catch (Exception e)
            {
                // Any exception during setup, transfer or decoding is shown to the user and
                // reported as failure. Records decoded before the exception keep their new values.
                MessageBox.Show(e.Message);
                return false;
            }
        }
        public bool ScriviSnapshot(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Encodes SnapshotInfo records from FromPanel up to the exclusive end index and writes
            // them to the panel at their own place in the table. It returns true when
            // ScriviPacketStruct reports a positive result.
            try
            {
                AssegnaLabel(1, 52);    //assegna label frame principale
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 writes a single record.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // The array starts zero-filled, so record bytes 14 and 15, which nothing below
                // sets, are sent as 0.
                byte[] _b = new byte[16000];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The channel setup is the same as in the read and must happen before
                    // ScriviPacketStruct runs.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                ushort _i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 writes every record from FromPanel up to 999, which fits the 16000-byte
                    // buffer.
                    _i = 1000;
                }
                else
                {
                    // Exclusive end: FromPanel 3 with 2 records writes records 3 and 4.
                    _i = (ushort)(FromPanel + HowManyPanel);
                }
                uint _SP_Addr = 0;
                int _errore = 0;
                // The buffer holds only the records being written and starts at 0, so FromPanel's
                // offset goes into the address instead of the buffer index.
                int _buffIndex = 0;
                // FromPanel 3 gives an address of SnapShotInfo + 48.
                _SP_Addr = MappaRam.SnapShotInfo + (uint)(FromPanel * 16);

                //Scrivo la struttura
                for (int K = FromPanel; K < _i; K++)
                {
                    //Assegno il valore dell'Ip
                    byte[] _ip = BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].IP);
                    // BitConverter returns the host byte order. On a little-endian machine the low
                    // IP byte comes first, which is the order LeggiSnapshot decodes.
                    _b[_buffIndex] = (byte)(_ip[0]);
                    _b[_buffIndex + 1] = (byte)(_ip[1]);
                    _b[_buffIndex + 2] = (byte)(_ip[2]);
                    _b[_buffIndex + 3] = (byte)(_ip[3]);
                    _buffIndex += 4;
                    // Low byte, then high byte; port 8080 is written as 144 and 31.
                    _b[_buffIndex] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Port % 256);
                    _b[_buffIndex+1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Port / 256);
                    _b[_buffIndex + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Zone % 256);
                    _b[_buffIndex + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Zone / 256);
                    // The six single-byte fields go to record offsets 8 to 13, mirroring the read.
                    _b[_buffIndex + 4] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Cluster;
                    _b[_buffIndex + 5] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Panel;
                    _b[_buffIndex + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Block;
                    _b[_buffIndex + 7] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Point;
                    _b[_buffIndex + 8] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Camera;
                    _b[_buffIndex + 9] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].SnapshotInfo[K].Preset;
                    // Skips the 12-byte tail after the IP field, so each record takes 16 bytes and
                    // its last two bytes stay zero.
                    _buffIndex += 12;
                }
                // The records in the loop range go out in one call, starting at the address of
                // the first one.
                _errore = ScriviPacketStruct(_b, _SP_Addr, (ushort)((_i - FromPanel) * 16));
                // A non-positive result from the write is reported as failure.
                _bError &= (_errore > 0);
                return _bError;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        //****************************EQUATION******************************************
        public bool LeggiEquation(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills Equation[FromPanel] onward for the node from 432-byte records: a 20-byte
            // label, 100 four-byte items, and 12 bytes of parameters. HowManyPanel 255 selects all
            // 64 equations.
            try
            {
                AssegnaLabel(0, 42);
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel==0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 still decodes one equation.
                HowManyPanel = ( HowManyPanel==0?(byte)1: HowManyPanel);
                // 27648 bytes cover the whole table: 64 equations of 432 bytes.
                byte[] _b = new byte[27648];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The gateway address comes from the same node's Hornet entry in the model.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // Leaves the channel's cluster unchanged unless a change is requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255)
                {
                    // All 64 equations; the last index decoded is 63.
                    _i = 64;
                }
                else
                {
                    // Exclusive end: FromPanel 2 with 3 equations decodes 2, 3 and 4.
                    _i = (byte)(FromPanel + HowManyPanel); 
                }
                uint _SP_Addr = 0;
                int _errore = 0;
                // The offset of equation FromPanel inside the full block; FromPanel 2 starts at
                // byte 864.
                int _buffIndex = FromPanel * 432;
                _SP_Addr = MappaRam.EquationPrg;
                // A one-byte LongBuffer means the table is read from the panel. Otherwise it is
                // taken from the preloaded image.
                if (LongBuffer.Length == 1)
                {
                    _errore = LeggiPacketStruct(ref _b, _SP_Addr, 27648);
                }
                else
                {
                    // The table's offset inside the image, which starts at LoopModulePrg.
                    UInt32 _address = MappaRam.EquationPrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, _address, _b, 0, _b.Length);
                    _errore = 1;
                }
                for (int K = FromPanel; K < _i; K++)
                {
                    // The single transfer result decides every record; on failure the method
                    // returns false before decoding anything.
                    _bError &= (_errore > 0);
                    if (_bError)
                    {
                        //Leggo la Label
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].Label, _b, _buffIndex);
                        // The index moves a fixed 20 bytes past the label field, whatever
                        // LeggiStringa reads from it.
                        _buffIndex += 20;
                        //Leggo i valori
                        for (int L = 0; L < 100; L++)
                        {
                            // Byte 0 of each item is its type and bytes 2 and 3 are its value, low
                            // byte first; byte 1 is not decoded. Bytes 3, 255, 10, 0 give itype 3
                            // and ivalue 10.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].EquationItem[L].itype = _b[_buffIndex];
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].EquationItem[L].ivalue = (ushort)(_b[_buffIndex + 2] + _b[_buffIndex + 3] * 256);
                            // 100 items of 4 bytes take 400 bytes, which brings the index to
                            // record offset 420.
                            _buffIndex += 4;
                        }
                        //Leggo i restanti parametri della Equation
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].InputGroups = (ushort)(_b[_buffIndex] + _b[_buffIndex + 1] * 256);
                        // The 16-bit parameters sit at record offsets 420 to 429, in this order,
                        // each low byte first.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].OnActionId = (ushort)(_b[_buffIndex + 2] + _b[_buffIndex + 3] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].OffActionId = (ushort)(_b[_buffIndex + 4] + _b[_buffIndex + 5] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].ValidationTime = (ushort)(_b[_buffIndex + 6] + _b[_buffIndex + 7] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].SustainTime = (ushort)(_b[_buffIndex + 8] + _b[_buffIndex + 9] * 256);
                        // StatusToGroup is the single byte at record offset 430. Offset 431 is not
                        // decoded, and the index then moves 12 bytes to the next record.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].StatusToGroup = _b[_buffIndex + 10];
                        //Incremento i contatori
                        _buffIndex += 12;
                    }
                    else
                    {
                        return false;
                    }
                }
                return _bError;
            }
            catch (Exception e)
            {
                // An exception is shown and reported as failure; equations decoded before it keep
                // their new values.
                MessageBox.Show(e.Message);
                return false;
            }
        }
        public bool ScriviEquation(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Encodes Equation records from FromPanel up to the exclusive end index into a zeroed
            // buffer. It writes them in one transfer at EquationPrg plus FromPanel times 432, and
            // returns true on a positive result.
            try
            {
                AssegnaLabel(1, 42);    //assegna label frame principale
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 writes a single equation.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // Large enough for all 64 equations of 432 bytes.
                byte[] _b = new byte[27648];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The channel must point at the node's Hornet module before ScriviPacketStruct
                    // runs.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // The cluster changes only when requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 writes equations from FromPanel up to 63.
                    _i = 64;
                }
                else
                {
                    // Exclusive end: FromPanel 2 with 3 equations writes 2, 3 and 4.
                    _i = FromPanel + HowManyPanel;
                }
                // Sets the progress bar maximum to the end index; this method does not advance the
                // bar itself.
                pb.Maximum = _i;
                uint _SP_Addr = 0;
                int _errore = 0;
                int _buffIndex = 0;
                // FromPanel 2 gives an address of EquationPrg + 864.
                _SP_Addr = MappaRam.EquationPrg + (uint)(FromPanel * 432);
                //Scrivo la struttura
                for (int K = FromPanel; K < _i; K++)
                {
                    //Scrivo la struttura
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].Label, ref _b, _buffIndex);
                    // The label field takes a fixed 20 bytes in every record.
                    _buffIndex += 20;
                    for (int L = 0; L < 100; L++)
                    {
                        _b[_buffIndex] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].EquationItem[L].itype;
                        // Byte 1 of every item is written as 255; the read does not decode this
                        // byte.
                        _b[_buffIndex + 1] = 255;
                        // ivalue goes out low byte first; 300 is written as 44 and 1.
                        _b[_buffIndex + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].EquationItem[L].ivalue % 256);
                        _b[_buffIndex + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].EquationItem[L].ivalue / 256);
                        _buffIndex += 4;
                    }
                    // The parameter block mirrors the read layout: five 16-bit fields, low byte
                    // first, at offsets 0 to 9, then StatusToGroup at 10. Offset 11 stays 0.
                    _b[_buffIndex] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].InputGroups % 256);
                    _b[_buffIndex + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].InputGroups / 256);
                    _b[_buffIndex + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].OnActionId % 256);
                    _b[_buffIndex + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].OnActionId / 256);
                    _b[_buffIndex + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].OffActionId % 256);
                    _b[_buffIndex + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].OffActionId / 256);
                    _b[_buffIndex + 6] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].ValidationTime % 256);
                    _b[_buffIndex + 7] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].ValidationTime / 256);
                    _b[_buffIndex + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].SustainTime % 256);
                    _b[_buffIndex + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].SustainTime / 256);
                    _b[_buffIndex + 10] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Equation[K].StatusToGroup;
                    // 20 + 400 + 12 = 432 bytes per equation.
                    _buffIndex += 12;
                }
                // The equations in the loop range are written in a single call.
                _errore = ScriviPacketStruct(_b, _SP_Addr, (ushort)((_i - FromPanel) * 432));
                // A non-positive result from ScriviPacketStruct is reported as failure.
                _bError &= (_errore > 0);
                return _bError;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        //****************************GRUPPI******************************************
        public bool LeggiGruppi(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {

            // Fills Gruppi[FromPanel] onward from 28-byte group records: a 20-byte label, three
            // 16-bit times, a flag byte, and a dimming byte. HowManyPanel 255 selects all 240
            // groups.
            try
            {
                AssegnaLabel(0, 40);
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 still decodes one group.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // 6720 bytes is the whole table: 240 groups of 28 bytes.
                byte[] _b = new byte[6720];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The gateway address comes from this node's own Hornet entry in the model.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // The cluster changes only when requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255)
                {
                    _i = 240;
                }
                else
                {
                    // Exclusive end: FromPanel 10 with 5 groups decodes 10 to 14.
                    _i = (byte)(FromPanel + HowManyPanel);
                }
                uint _SP_Addr = 0;
                int _errore = 0;
                // The offset of group FromPanel inside the full block; FromPanel 10 starts at byte
                // 280.
                int _buffIndex = FromPanel * 28;
                _SP_Addr = MappaRam.GroupsPrg;
                // The table is read from the panel unless LongBuffer holds an image, in which case
                // it is copied from there.
                if (LongBuffer.Length == 1)
                {
                    _errore = LeggiPacketStruct(ref _b, _SP_Addr, 6720);
                }
                else
                {
                    // The table's offset inside the image, which starts at LoopModulePrg.
                    UInt32 _address = MappaRam.GroupsPrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, _address, _b, 0, _b.Length);
                    _errore = 1;
                }
                pb.Value = 0; pb.Maximum = _i;   // the block read above rescaled the bar to its bytes
                for (int K = FromPanel; K < _i; K++)
                {
                    // On a failed transfer this returns false at the first group, leaving the
                    // model unchanged.
                    _bError &= (_errore > 0);
                    if (_bError)
                    {
                        //Leggo la Label
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Label, _b, _buffIndex);
                        // A fixed 20 bytes for the label field.
                        _buffIndex += 20;
                        // activation_time, deactivation_time and AutoAlarmDelay are 16-bit values
                        // at record offsets 20 to 25, low byte first.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].activation_time = (ushort)(_b[_buffIndex] + _b[_buffIndex + 1] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].deactivation_time = (ushort)(_b[_buffIndex + 2] + _b[_buffIndex + 3] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].AutoAlarmDelay = (ushort)(_b[_buffIndex + 4] + _b[_buffIndex + 5] * 256);                        
                        // Each flag field gets its own byte, built from one bit of the flag byte
                        // at record offset 26. Bits 0 to 4 keep their position, so a set bit 3
                        // stores 8 in force_deactivation.
                        byte _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 0)) _Flag = DrasaliaFunction.SetBit(_Flag, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.HornetGroup = _Flag;
                        _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 1)) _Flag = DrasaliaFunction.SetBit(_Flag, 1, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.ClusterGroup = _Flag;
                        _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 2)) _Flag = DrasaliaFunction.SetBit(_Flag, 2, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampDimmer = _Flag;
                        _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 3)) _Flag = DrasaliaFunction.SetBit(_Flag, 3, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.force_deactivation = _Flag;
                        _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 4)) _Flag = DrasaliaFunction.SetBit(_Flag, 4, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.Protected = _Flag;
                        _Flag = 0;
                        // Bits 5 to 7 are stored at bit 0 instead, so a set bit 5 stores 1 in
                        // LampFuncTest. ScriviGruppi tests these three fields at bit 0 to match.
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 5)) _Flag = DrasaliaFunction.SetBit(_Flag, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampFuncTest = _Flag;
                        _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 6)) _Flag = DrasaliaFunction.SetBit(_Flag, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampBattTest = _Flag;
                        _Flag = 0;
                        if (DrasaliaFunction.IsBitSet(_b[_buffIndex + 6], 7)) _Flag = DrasaliaFunction.SetBit(_Flag, 0, true);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampRestMode = _Flag;
                        // Dimming is the raw byte at offset 27, the last of the 28.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Dimming = _b[_buffIndex + 7];
                        _buffIndex += 8;
                    }
                    else
                    {
                        return false;
                    }
                    // The bar moves once per decoded group, up to the end index set after the
                    // block read.
                    pb.Value += 1;
                }
                return _bError;
            }
            catch (Exception e)
            {
                // An exception is shown and reported as failure; groups decoded before it keep
                // their new values.
                MessageBox.Show(e.Message);
                return false;
            }
        }
        public bool ScriviGruppi(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel,bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Encodes groups from FromPanel up to the end index and writes them in one transfer at
            // GroupsPrg plus FromPanel times 28. It returns true on a positive result.
            try
            {
                AssegnaLabel(1, 40);    //assegna label frame principale
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 writes a single group.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // Large enough for all 240 groups of 28 bytes.
                byte[] _b = new byte[6720];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The channel must point at the node's Hornet module before the write.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0; 
                }
                // The cluster changes only when requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255)
                {
                    _i = 240;
                }
                else
                {
                    // The end is capped at 240, the table size; FromPanel 230 with 20 groups
                    // writes groups 230 to 239.
                    _i = Math.Min(FromPanel + HowManyPanel, 240);
                }
                // Sets the bar maximum to the end index; nothing in this method advances the bar.
                pb.Maximum = _i;
                uint _SP_Addr = 0;
                int _errore = 0;
                int _buffIndex = 0;
                // FromPanel 10 gives an address of GroupsPrg + 280.
                _SP_Addr = MappaRam.GroupsPrg + (uint)(FromPanel * 28);
                //Scrivo la struttura
                for (int K = FromPanel; K < _i; K++)
                {
                    //Scrivo la struttura
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Label, ref _b, _buffIndex);
                    // The label field takes a fixed 20 bytes.
                    _buffIndex += 20;
                    // The three 16-bit times go out low byte first; activation_time 300 is written
                    // as 44 and 1.
                    _b[_buffIndex] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].activation_time % 256);
                    _b[_buffIndex + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].activation_time / 256); ;
                    _b[_buffIndex + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].deactivation_time % 256);
                    _b[_buffIndex + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].deactivation_time / 256); ;
                    _b[_buffIndex + 4] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].AutoAlarmDelay % 256);
                    _b[_buffIndex + 5] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].AutoAlarmDelay / 256); ;
                    // Each flag field is tested at the bit the read stores it at and packed into
                    // bits 0..7 of one byte, in the same bit order the read uses for bits 0..4.
                    byte _Flag=0;
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.HornetGroup, 0)) _Flag = DrasaliaFunction.SetBit(_Flag, 0, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.ClusterGroup, 1)) _Flag = DrasaliaFunction.SetBit(_Flag, 1, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampDimmer, 2)) _Flag = DrasaliaFunction.SetBit(_Flag, 2, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.force_deactivation, 3)) _Flag = DrasaliaFunction.SetBit(_Flag, 3, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.Protected, 4)) _Flag = DrasaliaFunction.SetBit(_Flag, 4, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampFuncTest, 0)) _Flag = DrasaliaFunction.SetBit(_Flag, 5, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampBattTest, 0)) _Flag = DrasaliaFunction.SetBit(_Flag, 6, true);
                    if (DrasaliaFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Flags.LampRestMode, 0)) _Flag = DrasaliaFunction.SetBit(_Flag, 7, true);
                    // For example, HornetGroup 1 and LampFuncTest 1 give a flag byte of 0x21.
                    _b[_buffIndex + 6] = _Flag; 
                    // Dimming fills offset 27, completing the 28-byte record.
                    _b[_buffIndex + 7] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Gruppi[K].Dimming;
                    _buffIndex += 8;
                }
                // The groups in the loop range are sent in one call.
                _errore = ScriviPacketStruct(_b, _SP_Addr, (ushort)((_i - FromPanel) * 28));
                // A non-positive result from the write is reported as failure.
                _bError &= (_errore > 0);
                return _bError;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        //*******************************GRUPPI LIST***********************************
        public bool LeggiGruppiList(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills GrupList[FromPanel] onward from 4-byte entries, each holding GroupId and
            // NextGroup as 16-bit values, low byte first. HowManyPanel 255 selects all 1000
            // entries.
            try
            {
                AssegnaLabel(0, 41);
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 still decodes one entry.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // 4000 bytes is the whole list: 1000 entries of 4 bytes.
                byte[] _b = new byte[4000];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The gateway address comes from this node's own Hornet entry in the model.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // The cluster changes only when requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255)
                {
                    // All 1000 entries; the last index decoded is 999.
                    _i = 1000;
                }
                else
                {
                    _i = (byte)(FromPanel + HowManyPanel);
                }
                uint _SP_Addr = 0;
                int _errore = 0;
                // The offset of entry FromPanel inside the full block; FromPanel 5 starts at byte
                // 20.
                int _buffIndex = FromPanel * 4;
                _SP_Addr = MappaRam.GroupsList;
                // The list is read from the panel unless LongBuffer holds an image, in which case
                // it is copied from there.
                if (LongBuffer.Length == 1)
                {
                    _errore = LeggiPacketStruct(ref _b, _SP_Addr, 4000);
                }
                else
                {
                    // The list's offset inside the image, which starts at LoopModulePrg.
                    UInt32 _address = MappaRam.GroupsList - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, _address, _b, 0, _b.Length);
                    _errore = 1;
                }
                pb.Value = 0; pb.Maximum = _i;   // the block read above rescaled the bar to its bytes
                for (int K = FromPanel; K < _i; K++)
                {
                    // On a failed transfer this returns false before any entry is changed.
                    _bError &= (_errore > 0);
                    if (_bError)
                    {
                        // Bytes 7, 0, 2, 1 give GroupId 7 and NextGroup 258.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupList[K].GroupId = (ushort)(_b[_buffIndex] + _b[_buffIndex + 1] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupList[K].NextGroup = (ushort)(_b[_buffIndex + 2] + _b[_buffIndex + 3] * 256);
                        _buffIndex += 4;
                    }
                    else
                    {
                        return false;
                    }
                    // The bar moves once per decoded entry.
                    pb.Value += 1;
                }
                return _bError;
            }
            catch (Exception e)
            {
                // An exception is shown and reported as failure; entries decoded before it keep
                // their new values.
                MessageBox.Show(e.Message);
                return false;
            }
        }
        public bool ScriviGruppiList(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Encodes list entries from FromPanel up to the end index and writes them in one
            // transfer at GroupsList plus FromPanel times 4. It returns true on a positive result.
            try
            {
                AssegnaLabel(1, 41);    //assegna label frame principale
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 writes a single entry.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                byte[] _b = new byte[4000];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The channel must point at the node's Hornet module before the write.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // The cluster changes only when requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255)
                {
                    // 255 writes entries from FromPanel up to 999.
                    _i = 1000;
                }
                else
                {
                    _i = FromPanel + HowManyPanel;
                }
                // Sets the bar maximum to the end index; the bar is not advanced here.
                pb.Maximum = _i;
                uint _SP_Addr = 0;
                int _errore = 0;
                int _buffIndex = 0;
                // FromPanel 5 gives an address of GroupsList + 20.
                _SP_Addr = MappaRam.GroupsList + (uint)(FromPanel * 4);
                //Scrivo la struttura
                for (int K = FromPanel; K < _i; K++)
                {
                    //Scrivo la struttura
                    _b[_buffIndex] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupList[K].GroupId % 256);
                    _b[_buffIndex + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupList[K].GroupId / 256);
                    // NextGroup follows GroupId, each low byte first, matching the layout
                    // LeggiGruppiList decodes.
                    _b[_buffIndex + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupList[K].NextGroup % 256);
                    _b[_buffIndex + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupList[K].NextGroup / 256);
                    _buffIndex += 4;
                }
                // The list entries in the loop range are written in one call.
                _errore = ScriviPacketStruct(_b, _SP_Addr, (ushort)((_i - FromPanel) * 4));
                // A non-positive result from the write is reported as failure.
                _bError &= (_errore > 0);
                return _bError;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        //********************************GRUPPI MATRIX*******************************
        public bool LeggiGruppiMatrix(ref Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Fills GrupMatrix[FromPanel].Row onward from a 240 by 240 byte table, one 240-byte
            // row per index K. HowManyPanel 255 selects all 240 rows, and no progress bar is
            // updated here.
            try
            {
                AssegnaLabel(0, 44);
                bool _bError = true;
                bool _PackageComplete = (HowManyPanel == 0);                              //Se passo 0 alla fine leggo tutto il pack!!
                // A count of 0 still decodes one row.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                // 57600 bytes is the whole matrix: 240 rows of 240 bytes.
                byte[] _b = new byte[57600];
                //setto il setting
                if (DaHornetGateway)
                {
                    // The gateway address comes from this node's own Hornet entry in the model.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;    //Assegno il modulo hornet al mio canale
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                // The cluster changes only when requested.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                System.Text.ASCIIEncoding asciiUm = new System.Text.ASCIIEncoding();
                int _i = 0;
                if (HowManyPanel == 255 )
                {
                    _i = 240;
                }
                else
                {
                    // Exclusive end: FromPanel 2 with 3 rows decodes rows 2, 3 and 4.
                    _i = (byte)(FromPanel + HowManyPanel);
                }
                uint _SP_Addr = 0;
                int _errore = 0;
                // The offset of row FromPanel inside the full block; FromPanel 2 starts at byte
                // 480.
                int _buffIndex = FromPanel * 240;
                _SP_Addr = MappaRam.GroupsMatrix;
                // The matrix is read from the panel unless LongBuffer holds an image, in which
                // case it is copied from there.
                if (LongBuffer.Length == 1)
                {
                    _errore = LeggiPacketStruct(ref _b, _SP_Addr, 57600);
                }
                else
                {
                    // The matrix's offset inside the image, which starts at LoopModulePrg.
                    UInt32 _address = MappaRam.GroupsMatrix - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, _address, _b, 0, _b.Length);
                    _errore = 1;
                }
                
                for (int K = FromPanel; K < _i; K++)
                {
                    // On a failed transfer this returns false before any row is changed.
                    _bError &= (_errore > 0);
                    if (_bError)
                    {
                        // Each row takes 240 raw bytes in order, so row K, cell J comes from byte
                        // K * 240 + J of the table.
                        for (int J = 0; J < 240; J++)
                        {
                            // An exception while storing a cell is ignored and the loop goes on to
                            // the next cell. _buffIndex advances only after a successful store.
                            try
                            {
                                _SP_RAM.LanCluster[Cluster].Nodo[Panel].GrupMatrix[K].Row[J] = _b[_buffIndex];
                                _buffIndex++;
                            }
                            catch (Exception )
                            {
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return _bError;
            }
            catch (Exception e)
            {
                // An exception outside the cell loop is shown and reported as failure; rows
                // decoded before it keep their new values.
                MessageBox.Show(e.Message);
                return false;
            }
        }
    }
}
