/*
 * Moves configuration between the in-memory model in a Tag_RAM_Globale and a panel's memory. The
 * data covered is voice message headers and bodies, SMS texts, panel bitmaps, the dialer programme
 * and the zone descriptions. Each public Leggi/Scrivi method follows the same pattern: it points
 * the shared _myCanale at the target (the node's Hornet address or 0, and the cluster if asked),
 * turns FromPanel and HowManyPanel into an index range, then packs or unpacks fixed-size records
 * at fixed or MappaRam addresses through the LeggiPacketStruct/ScriviPacketStruct family. The
 * dialer and zone reads can take their bytes from LongBuffer instead of the device, treating it as
 * a copy of memory that starts at MappaRam.LoopModulePrg. StructToBuff lays out the dialer
 * programme for ScriviDialer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        /// <summary>
        /// Writes the voice message table: a 1000-byte header block at 0xF0000 with one 10-byte
        /// entry per message (start address, end address, codifica), followed by the message bodies
        /// packed back to back. Returns false if a transfer returns zero or less, or if an
        /// exception is thrown.
        /// </summary>
        public bool ScriviMessaggiVocaliHeader(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                // Write methods call AssegnaLabel with 1 and read methods with 0, paired with a
                // number shared by the read and write of the same data kind (29 here, 53 for
                // zones).
                AssegnaLabel(1, 29);
                byte[] WrBuffer = new byte[1000];
                bool ok = true;
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                int Hpanel; // quanti pannelli ho

                // The channel target is set before any transfer in the method. Through a Hornet
                // gateway the node's Hornet address is used; otherwise panel 0 is used.
                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // The cluster on the channel changes only on request. Otherwise the channel keeps
                // the cluster it already had.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                // 255 makes the exclusive bound 1, so only entry 0 is covered, and no entry at all
                // if FromPanel is above 0.
                if (HowManyPanel == 255)
                {
                    Hpanel = 1;
                }
                else
                {
                    // Exclusive upper bound, truncated to a byte. FromPanel 10 with HowManyPanel 5
                    // covers entries 10..14. A sum of 200 + 100 wraps to 44, so the loop does not
                    // run.
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }


                int WrIndex = 0;
                // Entries are packed from offset 0 whatever FromPanel is, so entry FromPanel lands
                // in the first 10 bytes of the block.
                for (int i = FromPanel; i < Hpanel; i++)
                {
                    byte[] WrAddressToBytes = new byte[4];
                    AnchiseFunction.AddressUiToByte(ref WrAddressToBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_inizio);
                    // Both addresses are stored with their four bytes in the reverse of the order
                    // AddressUiToByte returns them.
                    WrBuffer[WrIndex] = WrAddressToBytes[3];
                    WrBuffer[WrIndex + 1] = WrAddressToBytes[2];
                    WrBuffer[WrIndex + 2] = WrAddressToBytes[1];
                    WrBuffer[WrIndex + 3] = WrAddressToBytes[0];

                    AnchiseFunction.AddressUiToByte(ref WrAddressToBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_fine);
                    WrBuffer[WrIndex + 4] = WrAddressToBytes[3];
                    WrBuffer[WrIndex + 5] = WrAddressToBytes[2];
                    WrBuffer[WrIndex + 6] = WrAddressToBytes[1];
                    WrBuffer[WrIndex + 7] = WrAddressToBytes[0];
                    // codifica is split low byte first: 770 (0x0302) gives 0x02 at byte 8 and 0x03
                    // at byte 9.
                    WrBuffer[WrIndex + 8] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].codifica % 256);
                    WrBuffer[WrIndex + 9] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].codifica / 256);

                    WrIndex += 10;
                }

                uint WrLocation = 0xF0000;

                // The whole 1000-byte block (room for 100 entries) is sent even when fewer entries
                // were filled, so unfilled entries go out as zeros. A failure here only clears ok.
                // The body loop still runs, and the first body write then makes the method return
                // false.
                ok &= ScriviPacketStructMessaggiVocali(WrBuffer, WrLocation, 1000) > 0 ? true : false;
                // Bodies start right after the header block, at 0xF0000 + 1000.
                WrLocation = WrLocation + 1000;

                // The body loop walks every entry from index 0 up to the bound, independently of
                // where the header loop started.
                for (int i = 0; i < Hpanel; i++)
                {
                    // quanti byte ci sono da scrivere
                    int WrLen = 0;
                    // The length is end minus start only when end is above start. Equal or
                    // reversed addresses give 0, and that entry is skipped. Example: start 0x1000
                    // and end 0x1400 give 1024 bytes.
                    if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_inizio < _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_fine)
                        WrLen = System.Convert.ToInt32(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_fine - _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_inizio);

                    // A fresh buffer of exactly the body length is used for each message, so no
                    // bytes from the previous message are carried over.
                    WrBuffer = new byte[WrLen];

                    if (WrLen > 0)
                    {
                        // copio il messaggio del buffer di RAM (ed in seguito quello su PC su WrBuffer)
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Body[i].body.CopyTo(WrBuffer, 0);

                        // Convert.ToUInt16 throws OverflowException for lengths above 65535, which
                        // also ends in the catch.
                        ok &= ScriviPacketStructMessaggiVocali(WrBuffer, WrLocation, System.Convert.ToUInt16(WrLen)) > 0 ? true : false;
                        // Because ok accumulates with &=, an earlier failure, including the header
                        // write, makes this branch return false.
                        if (ok)
                        {
                            // aggiorno dopo che sono stati spediti tanti bytes
                            WrLocation = WrLocation + System.Convert.ToUInt32(WrBuffer.Length);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return ok;
            }
            catch (Exception Ex)
            {
                // Any exception, such as an index outside the RAM arrays, is reported only as
                // false, with no message.
                return false;
            }
        }

        // SMS  ---------------------------------------
        public bool LeggiMessaggiSms(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {

            // Reads the SMS texts. One 14000-byte block at 0x1B000 (100 slots of 140 bytes) is
            // fetched with LeggiPacketStructMessaggiVocali, then each selected slot is decoded
            // into Dialer.Sms[i].body.
            try
            {
                AssegnaLabel(0, 33);
                bool ok = true;

                bool AllPanels = (HowManyPanel == 0 ? false : true);
                // A count of 0 is treated as 1.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);

                byte[] RdBuffer = new byte[14000];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                byte Hpanel;

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (HowManyPanel == 255)
                {
                    Hpanel = 1;
                }
                else
                {
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }


                uint RdLocation = 0;
                int RdLen = 0;
                int index = 0;

                // sms è 140 * 100
                RdLocation = 0x1B000;
                // The whole block is read once, before the loop, and the result is checked inside
                // the loop. A failed read therefore returns false only when at least one entry is
                // in range; an empty range returns true.
                RdLen = LeggiPacketStructMessaggiVocali(ref RdBuffer, RdLocation, 14000);

                // Slots are taken from offset 0 upward whatever FromPanel is. With FromPanel 2,
                // entry 2 is read from offset 0 and entry 3 from offset 140.
                for (int i = FromPanel; i < Hpanel; i++)
                {
                    if (RdLen > 0)
                    {
                        // Each body is filled from the 140-byte field starting at index.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Sms[i].body, RdBuffer, index, 140);

                        index += 140;
                    }
                    else
                    {
                        return false;
                    }
                }

                return ok;
            }
            catch (Exception ex)
            {
                // An exception is shown to the user in a message box, then false is returned.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public bool ScriviMessaggiSms(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Writes the SMS texts as one 14000-byte block at 0x1B000, with each body in its own
            // 140-byte slot.
            try
            {
                AssegnaLabel(1, 33);
                byte[] WrBuffer = new byte[14000]; // sms: 100 messaggi * 140
                bool ok = true;
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                int Hpanel;

                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (HowManyPanel == 255)
                {
                    Hpanel = 1;
                }
                else
                {
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }

                int WrIndex = 0;
                // Slots are filled from offset 0 in range order. Slots past the range stay zero
                // and are still sent, since the whole block is written.
                for (int i = FromPanel; i < Hpanel; i++)
                {
                    ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Sms[i].body, ref WrBuffer, WrIndex, 140);
                    WrIndex += 140;

                }

                uint WrLocation = 0x1B000;
                // The result depends only on this single write returning more than 0.
                ok &= ScriviPacketStructMessaggiVocali(WrBuffer, WrLocation, 14000) > 0 ? true : false;


                return ok;
            }
            catch (Exception Ex)
            {
                return false;
            }
        }

        // Messaggi sul panel
        public bool LeggiIMGPANEL(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {

            // Reads the bitmaps for repeater IndexRepeater. First comes an 800-byte descriptor
            // table at 0x600000 (100 entries of 8 bytes: start address and length), then the image
            // data stored back to back after it. Both reads pass 1 and the repeater index to
            // LeggiPacketStruct.
            try
            {
                AssegnaLabel(0, 51);
                bool ok = true;

                bool AllPanels = (HowManyPanel == 0 ? false : true);
                // A count of 0 is treated as 1.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);

                byte[] RdBuffer = new byte[800]; // 100 gruppi di 8 bytes
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                byte Hpanel;

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (HowManyPanel == 255)
                {
                    Hpanel = 1;
                }
                else
                {
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }


                uint RdLocation = 0;
                int RdLen = 0;
                int index = 0;

                RdLocation = 0x600000;
                // Convert.ToByte throws if IndexRepeater is outside 0..255. The catch then shows
                // the message and returns false.
                RdLen = LeggiPacketStruct(ref RdBuffer, RdLocation, 800, 1, Convert.ToByte(IndexRepeater));

                // Descriptors are read from table offset 0 whatever FromPanel is, so entry
                // FromPanel comes from the first 8 bytes.
                for (int i = FromPanel; i < Hpanel; i++)
                {
                    // Both descriptor fields are little-endian 32-bit values. Bytes 00 10 00 00 at
                    // offsets 0..3 give addr_inizio 0x1000 (4096), and offsets 4..7 give lenImg
                    // the same way.
                    if (RdLen > 0)
                    {
                        // 8 bytes su 8

                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].addr_inizio = Convert.ToUInt32(((Convert.ToUInt32(RdBuffer[3 + index]) * 256 + RdBuffer[2 + index]) * 256 + RdBuffer[1 + index]) * 256 + RdBuffer[0 + index]);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg = Convert.ToUInt32(((Convert.ToUInt32(RdBuffer[7 + index]) * 256 + RdBuffer[6 + index]) * 256 + RdBuffer[5 + index]) * 256 + RdBuffer[4 + index]);
                        // The extension is always set to bmp, since the table carries only an
                        // address and a length.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].ext = "bmp";

                        index += 8;
                    }
                    else
                    {
                        return false;
                    }
                }


                // Image data begins right after the descriptor table, at 0x600000 + 800.
                RdLocation = RdLocation + 800;


                // The image loop walks every descriptor from index 0 up to the bound,
                // independently of where the table loop started.
                for (int i = 0; i < Hpanel; i++)
                {
                    // quanti byte ci sono da leggere
                    UInt32 ImgLen = 0;
                    // An image is read only when lenImg is nonzero and differs from addr_inizio.
                    // Otherwise its file is set to null and the read position does not move.
                    if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg != 0)
                        if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg != _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].addr_inizio)
                            ImgLen = Convert.ToUInt32(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg);

                    RdBuffer = new byte[ImgLen];
                    if (ImgLen > 0)
                    {
                        // The buffer is sized to lenImg, so exactly that many bytes are requested
                        // from the current position.
                        RdLen = LeggiPacketStruct(ref RdBuffer, RdLocation, Convert.ToUInt32(RdBuffer.Length), 1, Convert.ToByte(IndexRepeater));

                        if (RdLen > 0)
                        {
                            // A separate array is stored so the file does not share RdBuffer,
                            // which is replaced on the next pass.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].File[i].file = new byte[RdBuffer.Length];
                            RdBuffer.CopyTo(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].File[i].file, 0);
                        }
                        else
                        {
                            return false;
                        }

                        // The position advances by this image's length, so images are laid out
                        // contiguously in descriptor order. For example, two images of 100 and 50
                        // bytes sit at 0x600000 + 800 and 0x600000 + 900.
                        RdLocation = RdLocation + Convert.ToUInt32(RdBuffer.Length);

                    }
                    else
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].File[i].file = null;
                }


                return ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public bool ScriviIMGPANEL(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway, int IndexRepeater)
        {
            // Writes the descriptor table and image data for repeater IndexRepeater in the layout
            // LeggiIMGPANEL reads: 800 bytes of 8-byte descriptors at 0x600000, then each image's
            // bytes packed back to back.
            try
            {
                AssegnaLabel(1, 51);
                byte[] WrBuffer = new byte[800]; // 100 bitmap, 8 bytes = 800 bytes
                bool ok = true;
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                int Hpanel;

                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (HowManyPanel == 255)
                {
                    Hpanel = 1;
                }
                else
                {
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }


                // prima di tutto scrivo le mappe di ingresso dell'immagine
                int WrIndex = 0;
                // Descriptors are written from offset 0 in range order. Entries past the range
                // stay zero in the 800-byte block sent below.
                for (int i = FromPanel; i < Hpanel; i++)
                {
                    byte[] WrAddressToBytes = new byte[4];

                    AnchiseFunction.AddressUiToByte(ref WrAddressToBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].addr_inizio);
                    // Start address and length are each stored in the reverse of the order
                    // AddressUiToByte returns them.
                    WrBuffer[WrIndex] = WrAddressToBytes[3];
                    WrBuffer[WrIndex + 1] = WrAddressToBytes[2];
                    WrBuffer[WrIndex + 2] = WrAddressToBytes[1];
                    WrBuffer[WrIndex + 3] = WrAddressToBytes[0];

                    AnchiseFunction.AddressUiToByte(ref WrAddressToBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg);
                    WrBuffer[WrIndex + 4] = WrAddressToBytes[3];
                    WrBuffer[WrIndex + 5] = WrAddressToBytes[2];
                    WrBuffer[WrIndex + 6] = WrAddressToBytes[1];
                    WrBuffer[WrIndex + 7] = WrAddressToBytes[0];
                    WrIndex += 8;
                }


                uint WrLocation = 0x600000;

                // scrivo le mappe
                ok &= ScriviPacketStruct(WrBuffer, WrLocation, 800, 1, Convert.ToByte(IndexRepeater)) > 0 ? true : false;
                // A failed table write only clears ok. The first image write after it then returns
                // false.
                WrLocation = WrLocation + 800;

                // scrivo il contenuto dell'immagine
                for (int i = 0; i < Hpanel; i++)
                {
                    // quanti byte ci sono da scrivere
                    int WrLen = 0;
                    // The length comes straight from lenImg. Zero-length entries write nothing and
                    // leave the position unchanged.
                    if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg != 0)
                        WrLen = Convert.ToInt32(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].Descrittore[i].lenImg);

                    WrBuffer = new byte[WrLen];

                    // File[i].file must be set and be no longer than lenImg. A null file or a
                    // longer one throws, and the catch returns false. A shorter file is padded
                    // with zeros up to lenImg.
                    if (WrLen > 0)
                    {
                        // copio il messaggio del buffer di RAM (ed in seguito quello su PC su WrBuffer)
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Img[IndexRepeater].File[i].file.CopyTo(WrBuffer, 0);

                        // The repeater index must fit in a byte, or Convert.ToByte throws into the
                        // catch.
                        ok &= ScriviPacketStruct(WrBuffer, WrLocation, Convert.ToInt32(WrLen), 1, Convert.ToByte(IndexRepeater)) > 0 ? true : false;
                        // Moving the position only after a successful write keeps the images
                        // contiguous, in the same order LeggiIMGPANEL reads them back.
                        if (ok)
                        {
                            // aggiorno dopo che sono stati spediti tanti bytes
                            WrLocation = WrLocation + Convert.ToUInt32(WrBuffer.Length);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                return ok;
            }
            catch (Exception Ex)
            {
                return false;
            }
        }


        // dialer
        public bool LeggiDialer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {

            // Reads the dialer programme as one 4072-byte block per selected panel at
            // MappaRam.DialModulePrg + panel × 4072; panel 2, for example, is at DialModulePrg +
            // 8144. The board header (serial number and enrolled flag) is decoded here, and the
            // full buffer is handed to BuffToStruct.
            try
            {
                AssegnaLabel(0, 30);
                bool ok = true;

                bool AllPanels = (HowManyPanel == 0 ? false : true);
                // A count of 0 is treated as 1.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);

                byte[] RdBuffer = new byte[4072];
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                byte Hpanel;

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (HowManyPanel == 255)
                {
                    Hpanel = 1;
                }
                else
                {
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }


                uint RdLocation = 0;
                for (int i = 0, index = 0, panel = FromPanel; panel < Hpanel; panel++)
                {
                    RdLocation = (uint)((long)MappaRam.DialModulePrg + panel * 4072);
                    int RdLen;
                    // A one-byte LongBuffer means no bulk copy is loaded, so the block is read
                    // from the device. Otherwise it is copied out of LongBuffer.
                    if (LongBuffer.Length == 1)
                        RdLen = LeggiPacketStruct(ref RdBuffer, RdLocation, 4072);
                    else
                    {
                        // LongBuffer is indexed as device memory starting at LoopModulePrg, so the
                        // dialer area sits DialModulePrg − LoopModulePrg bytes into it, plus the
                        // per-panel offset.
                        uint offset = MappaRam.DialModulePrg - MappaRam.LoopModulePrg;
                        Array.Copy(LongBuffer, offset + panel * 4072, RdBuffer, 0, RdBuffer.Length);
                        // A copy from LongBuffer always counts as a successful read.
                        RdLen = 1;
                    }

                    if (RdLen > 0)
                    {
                        // The serial number is big-endian from index: bytes 00 00 01 02 give 258.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.SerialNumber = Convert.ToUInt32(((Convert.ToUInt32(RdBuffer[index]) * 256 + RdBuffer[index + 1]) * 256 + RdBuffer[index + 2]) * 256 + RdBuffer[index + 3]);
                        // Only a set bit 0 at index + 6 changes Enrolled, setting it to 1. A clear
                        // bit leaves the existing value untouched.
                        if (AnchiseFunction.IsBitSet(RdBuffer[index + 6], 0))
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.BoardCfg_Flags.Enrolled = 1;
                        // index moves past the 8-byte board header.
                        index += 8;

                        // It then skips 2 more bytes for the receiver protocol. BuffToStruct is
                        // given the whole buffer, not this offset.
                        index += 2;// jump resiever protocol

                        BuffToStruct(RdBuffer, ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer);
                    }

                    else
                    {
                        return false;
                    }
                }

                return ok;
            }
            catch (Exception ex)
            {
                // An exception is shown in a message box, then false is returned.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public bool ScriviDialer(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Builds one 4072-byte dialer block and writes it at MappaRam.DialModulePrg. There is
            // no try/catch here, so exceptions reach the caller.
            AssegnaLabel(1, 30);
            byte[] WrBuffer = new byte[4072];
            bool ok = true;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            int Hpanel;

            if (DaHornetGateway)
            {
                // controllo indirizzo hornet
                _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
            }
            else
            {
                _myCanale.Panel = 0;
            }

            if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

            if (HowManyPanel == 255)
            {
                Hpanel = 1;
            }
            else
            {
                Hpanel = (byte)(FromPanel + HowManyPanel);
            }

            byte[] WrAddressToBytes = new byte[4];
            // The serial number bytes are copied in the order AddressUiToByte returns them, not
            // reversed as in the message and image headers. Bytes 4, 5 and 7 stay zero.
            AnchiseFunction.AddressUiToByte(ref WrAddressToBytes, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.SerialNumber);
            for (byte i = 0; i < WrAddressToBytes.Length; i++)
                WrBuffer[i] = WrAddressToBytes[i];
            // Enrolled is written as a whole byte at offset 6, where LeggiDialer tests only bit 0.
            WrBuffer[6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.BoardCfg.BoardCfg_Flags.Enrolled;

            int index = 0 + 8;// jump resiever protocol


            // StructToBuff writes only from offset 12 upward and leaves bytes 0..11 alone, so the
            // header written above survives every pass of this loop.
            for (int panel = FromPanel; panel < Hpanel; panel++)
            {
                StructToBuff(ref WrBuffer, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer);

            }

            // A single block is sent at the base address, without the per-panel offset that
            // LeggiDialer uses.
            UInt32 RdLocation = MappaRam.DialModulePrg;
            ok &= ScriviPacketStruct(WrBuffer, RdLocation, 4072) > 0 ? true : false;

            return ok;
        }

        public void StructToBuff(ref byte[] FromPanel, AnchiseGeneral.T_RemoteDialPrg DialPrg)
        {
            // Serialises a T_RemoteDialPrg into the buffer passed as FromPanel at fixed offsets,
            // each section starting 12 bytes after its base. Phone entries sit at 12..446, actions
            // start at 448, SMS commands at 3248..3457, GSM at 3559..3564 and options at
            // 4060..4068, so the buffer needs at least 4069 bytes. Any exception is swallowed,
            // which leaves the buffer partly filled.
            try
            {
                int indexOffset = 0;
                indexOffset += 12;//Jump CRC
                // There are 15 phone entries of 29 bytes each: a 20-byte number, a 6-byte customer
                // code, then the type, action and options bytes.
                for (int i = 0; i < 15; i++)
                {
                    for (int j = 0; j < 20; j++)
                    {
                        FromPanel[indexOffset + j] = DialPrg.NumTel[i].Numero[j];
                    } // primi 20 byte numero
                    for (int j = 0; j < 6; j++)
                    {
                        FromPanel[20 + indexOffset + j] = DialPrg.NumTel[i].CodCliente[j];
                    } // ultimi 6 byte cod cliente
                    FromPanel[26 + indexOffset] = DialPrg.NumTel[i].Tipo;
                    FromPanel[27 + indexOffset] = DialPrg.NumTel[i].ActionOnRecognized;//0-> nessuna azione, > 6 -> comando utente > 8 -> stampa
                    FromPanel[28 + indexOffset] = DialPrg.NumTel[i].Opzioni;

                    indexOffset += 29;
                }

                // The offset is reset to an absolute base rather than continuing from the phone
                // loop, so the action table starts at 436 + 12 = 448.
                indexOffset = 436;

                indexOffset += 12;//Jump CRC
                // There are 100 actions in 28-byte slots. Only bytes 0..24 of each slot are
                // written; bytes 25..27 keep whatever the buffer already held.
                for (int i = 0; i < 100; i++)
                {
                    // MaskNumeri is stored little-endian: 0x00000105 gives 05 01 00 00.
                    FromPanel[indexOffset + 0] = Convert.ToByte((DialPrg.Action[i].MaskNumeri >> 0) & 0xFF);
                    FromPanel[indexOffset + 1] = Convert.ToByte((DialPrg.Action[i].MaskNumeri >> 8) & 0xFF);
                    FromPanel[indexOffset + 2] = Convert.ToByte((DialPrg.Action[i].MaskNumeri >> 16) & 0xFF);
                    FromPanel[indexOffset + 3] = Convert.ToByte((DialPrg.Action[i].MaskNumeri >> 24) & 0xFF);
                    // Zone numbers are split low byte first. Convert.ToByte throws on a high part
                    // above 255, and that exception is swallowed by the empty catch.
                    FromPanel[indexOffset + 4] = Convert.ToByte((DialPrg.Action[i].BodyAction.FromZone % 256));
                    FromPanel[indexOffset + 5] = Convert.ToByte((DialPrg.Action[i].BodyAction.FromZone / 256));
                    FromPanel[indexOffset + 6] = Convert.ToByte((DialPrg.Action[i].BodyAction.ToZone % 256));
                    FromPanel[indexOffset + 7] = Convert.ToByte((DialPrg.Action[i].BodyAction.ToZone / 256));
                    FromPanel[indexOffset + 8] = DialPrg.Action[i].BodyAction.FromEvent;
                    FromPanel[indexOffset + 9] = DialPrg.Action[i].BodyAction.ToEvent;
                    FromPanel[indexOffset + 10] = DialPrg.Action[i].BodyAction.FromPoint;
                    FromPanel[indexOffset + 11] = DialPrg.Action[i].BodyAction.ToPoint;
                    FromPanel[indexOffset + 12] = DialPrg.Action[i].BodyAction.Block;
                    FromPanel[indexOffset + 13] = DialPrg.Action[i].BodyAction.Cluster;
                    FromPanel[indexOffset + 14] = DialPrg.Action[i].BodyAction.Panel;
                    for (int j = 0; j < 4; j++)
                    {
                        FromPanel[indexOffset + 15 + j] = DialPrg.Action[i].BodyAction.CodiceEvento[j];
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        FromPanel[indexOffset + 19 + j] = DialPrg.Action[i].MessaggiVocali[j];
                    }
                    FromPanel[indexOffset + 23] = DialPrg.Action[i].IdxSms;
                    FromPanel[indexOffset + 24] = DialPrg.Action[i].BodyAction.Flags;

                    indexOffset += 28;
                }
                indexOffset = 3236;

                indexOffset += 12;//Jump CRC
                // There are 10 SMS commands of 21 bytes each: 20 text bytes and 1 action byte.
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 20; j++)
                    {
                        FromPanel[indexOffset + j] = DialPrg.SmsCmdx[i].Text[j];
                    } // primi 20 byte numero
                    FromPanel[indexOffset + 20] = DialPrg.SmsCmdx[i].Action;//0-> nessuna azione, > 6 -> comando utente > 8 -> stampa

                    indexOffset += 21;
                }

                indexOffset = 4048;
                indexOffset += 12;//Jump CRC
                // The options block starts at 4048 + 12 = 4060. The missing-PSTN delay is stored
                // low byte first.
                FromPanel[indexOffset + 0] = Convert.ToByte((DialPrg.Options.DelayMissingPSTN % 256));
                FromPanel[indexOffset + 1] = Convert.ToByte((DialPrg.Options.DelayMissingPSTN / 256));
                FromPanel[indexOffset + 2] = DialPrg.Options.CallAttempts;
                FromPanel[indexOffset + 3] = DialPrg.Options.RepeatMessage;
                FromPanel[indexOffset + 4] = DialPrg.Options.VolumeVoce;
                FromPanel[indexOffset + 5] = DialPrg.Options.VolumeDTMF;
                FromPanel[indexOffset + 6] = DialPrg.Options.VolumeToniIngPSTN;
                // Both flag bytes are cleared first, so only the bits set in Options.Flags end up
                // set.
                FromPanel[indexOffset + 7] = 0;
                FromPanel[indexOffset + 8] = 0;
                // Flags bits 0..7 map to byte +7, and bits 8..10 map to bits 0..2 of byte +8;
                // higher bits are dropped. Example: 0x0105 gives 0x05 and 0x01.
                if ((DialPrg.Options.Flags & 0x0001) != 0) FromPanel[indexOffset + 7] |= 0x01;
                if ((DialPrg.Options.Flags & 0x0002) != 0) FromPanel[indexOffset + 7] |= 0x02;
                if ((DialPrg.Options.Flags & 0x0004) != 0) FromPanel[indexOffset + 7] |= 0x04;
                if ((DialPrg.Options.Flags & 0x0008) != 0) FromPanel[indexOffset + 7] |= 0x08;
                if ((DialPrg.Options.Flags & 0x0010) != 0) FromPanel[indexOffset + 7] |= 0x10;
                if ((DialPrg.Options.Flags & 0x0020) != 0) FromPanel[indexOffset + 7] |= 0x20;
                if ((DialPrg.Options.Flags & 0x0040) != 0) FromPanel[indexOffset + 7] |= 0x40;
                if ((DialPrg.Options.Flags & 0x0080) != 0) FromPanel[indexOffset + 7] |= 0x80;
                if ((DialPrg.Options.Flags & 0x0100) != 0) FromPanel[indexOffset + 8] |= 0x01;
                if ((DialPrg.Options.Flags & 0x0200) != 0) FromPanel[indexOffset + 8] |= 0x02;
                if ((DialPrg.Options.Flags & 0x0400) != 0) FromPanel[indexOffset + 8] |= 0x04;

                // The GSM block at 3547 + 12 = 3559 is written after the options even though it
                // lies before them. All offsets are absolute, so the order of these sections does
                // not matter.
                indexOffset = 3547;
                indexOffset += 12;//Jump CRC
                FromPanel[indexOffset + 0] = DialPrg.Gsm.VolumeIn;
                FromPanel[indexOffset + 1] = DialPrg.Gsm.VolumeOut;
                FromPanel[indexOffset + 2] = DialPrg.Gsm.VolumeBalance;
                FromPanel[indexOffset + 3] = DialPrg.Gsm.NumSmsRedirect;
                FromPanel[indexOffset + 4] = DialPrg.Gsm.CreditThreshold;
                FromPanel[indexOffset + 5] = DialPrg.Gsm.CreditCheckPeriod;



            }
            catch (Exception ex)
            {

            }

        }

        // mappa delle zone
        public bool ScriviZona(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            // Writes zone descriptions as one 26000-byte block at MappaRam.ZonePrg, using 26 bytes
            // per zone: a 20-byte label, pre-alarm and recognize times as little-endian 16-bit
            // values, a flag byte and one byte left at zero. There is no try/catch, so exceptions
            // reach the caller.
            AssegnaLabel(1, 53);
            byte[] WrBuffer = new byte[26000]; // 1000 zone e 26 bytes di descrizione per zona
            bool ok = true;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            int Hpanel;

            if (DaHornetGateway)
            {
                // controllo indirizzo hornet
                _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
            }
            else
            {
                _myCanale.Panel = 0;
            }

            if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

            if (HowManyPanel == 255)
            {
                // 255 selects zone slots from FromPanel up to 999.
                Hpanel = 1000;
            }
            else
            {
                // Other counts are still truncated to a byte, so the range stops at zone 254 at
                // most.
                Hpanel = (byte)(FromPanel + HowManyPanel);
            }

            int WrIndex = 0;
            // Records are packed from offset 0 whatever FromPanel is, so zone FromPanel occupies
            // the first 26 bytes.
            for (int i = FromPanel; i < Hpanel; i++)
            {
                // The label fills the first 20 bytes of the record, and the index is advanced by
                // hand after the call.
                ScriviStringa(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].Label, ref WrBuffer, WrIndex);
                WrIndex += 20;
                // Times are split low byte first: a PreAlarmTime of 300 gives 0x2C then 0x01.
                WrBuffer[WrIndex] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].PreAlarmTime % 256);
                WrBuffer[WrIndex + 1] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].PreAlarmTime / 256);
                WrBuffer[WrIndex + 2] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].RecognizeTime % 256);
                WrBuffer[WrIndex + 3] = (byte)(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].RecognizeTime / 256);

                // Only bit 0 of each flag value is tested. It sets bit 0 (TwoPrealarmForceAlarm)
                // or bit 1 (CorrelationTypeB) of record byte 24, which starts at zero, so a clear
                // flag leaves its bit clear.
                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].Flags.TwoPrealarmForceAlarm, 0))
                    WrBuffer[WrIndex + 4] = AnchiseFunction.SetBit(WrBuffer[WrIndex + 4], 0, true);

                if (AnchiseFunction.IsBitSet(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[i].Flags.CorrelationTypeB, 0))
                    WrBuffer[WrIndex + 4] = AnchiseFunction.SetBit(WrBuffer[WrIndex + 4], 1, true);

                // 20 + 6 gives 26 bytes per zone; record byte 25 is never set.
                WrIndex += 6;

            }

            uint WrLocation = MappaRam.ZonePrg;
            // The whole block is written, so record slots past the range go out as zeros.
            ok &= ScriviPacketStruct(WrBuffer, WrLocation, 26000) > 0 ? true : false;

            return ok;
        }

        public bool LeggiZona(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {

            // Reads zone descriptions from the 26000-byte block at MappaRam.ZonePrg, or from
            // LongBuffer, and decodes one 26-byte record per zone in the range.
            try
            {
                AssegnaLabel(0, 53);
                bool ok = true;

                bool AllPanels = (HowManyPanel == 0 ? false : true);
                // A count of 0 is treated as 1.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);

                byte[] RdBuffer = new byte[26000];

                if (DaHornetGateway)
                {
                    // controllo indirizzo hornet
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;

                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                int Hpanel;

                if (HowManyPanel == 255)
                {
                    // 255 covers zone slots from FromPanel up to 999. Other counts are truncated
                    // to a byte.
                    Hpanel = 1000;
                }
                else
                {
                    Hpanel = (byte)(FromPanel + HowManyPanel);
                }


                uint RdLocation = 0;
                int RdLen = 0;

                int index = 0;

                RdLocation = this.MappaRam.ZonePrg;

                // As in LeggiDialer, a one-byte LongBuffer means a device read. Otherwise the zone
                // area is copied from LongBuffer at ZonePrg − LoopModulePrg, and the copy counts
                // as a successful read.
                if (LongBuffer.Length == 1)
                    RdLen = LeggiPacketStruct(ref RdBuffer, RdLocation, 26000);
                else
                {
                    uint offset = this.MappaRam.ZonePrg - MappaRam.LoopModulePrg;
                    Array.Copy(LongBuffer, offset, RdBuffer, 0, RdBuffer.Length);
                    RdLen = 1;
                }

                // Records are read from offset 0 whatever FromPanel is, mirroring ScriviZona's
                // packing.
                for (int panel = FromPanel; panel < Hpanel; panel++)
                {
                    // ok accumulates the single read result, so a failed read returns false at the
                    // first zone in range. An empty range returns true.
                    ok &= RdLen > 0 ? true : false;
                    if (ok)
                    {

                        // The label is read from the first 20 bytes of the record.
                        LeggiStringa(ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].Label, RdBuffer, index);

                        index += 20;
                        // Little-endian 16-bit times: bytes 2C 01 give 300.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].PreAlarmTime = (UInt16)(RdBuffer[index] + RdBuffer[index + 1] * 256);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].RecognizeTime = (UInt16)(RdBuffer[index + 2] + RdBuffer[index + 3] * 256);
                        // Unlike the dialer's Enrolled flag, both zone flags are set to 1 or 0, so
                        // stale values are overwritten.
                        if (AnchiseFunction.IsBitSet(RdBuffer[index + 4], 0))
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].Flags.TwoPrealarmForceAlarm = 1;
                        else
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].Flags.TwoPrealarmForceAlarm = 0;
                        if (AnchiseFunction.IsBitSet(RdBuffer[index + 4], 1))
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].Flags.CorrelationTypeB = 1;
                        else
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Zone[panel].Flags.CorrelationTypeB = 0;

                        // 20 + 6 keeps the index on 26-byte record boundaries.
                        index += 6;


                    }
                    else
                    {
                        return false;
                    }
                }

                return ok;
            }
            catch (Exception ex)
            {
                // An exception is shown in a message box, then false is returned.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
