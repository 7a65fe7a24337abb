/*
 * Converts LAN module settings between the in-memory model and the byte layout stored in panel
 * memory, and writes BACnet object lists and device identity to or from local files. StructToBuff
 * flattens a T_LanPrg into a 9404-byte image. ScriviLan puts an 8-byte header (serial number and
 * enrolled flag) in front of that image and sends the 9412-byte block to LanModulePrg. LeggiLan
 * gets a block either from the panel or from the preloaded LongBuffer, decodes the header, and
 * passes the remaining bytes to BuffToStruct. Both transfer methods set the shared _myCanale
 * Panel, and Cluster when asked, before touching memory, so any transfer they make uses that
 * channel state.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;



 




namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        /// <summary>
        /// Fills a caller-supplied buffer with the flat image of a T_LanPrg, copying byte arrays
        /// and splitting numbers into bytes at fixed offsets. Indices run up to 9403, so the buffer
        /// must hold at least 9404 bytes, and each source array must be at least as long as the
        /// count copied from it. Offset 31, offsets 741 to 743, offset 849, bytes 107 and 143 of
        /// each address-book slot and the last three bytes of each action slot are never written,
        /// so they keep whatever the buffer already held.
        /// </summary>
        public void StructToBuff(ref byte[] FromPanel, AnchiseGeneral.T_LanPrg LanPrg)
        {
            //IP
            FromPanel[0] = Convert.ToByte(LanPrg.LanConfig.ip % 0x100);
            // The four address bytes go out low byte first, so ip 0x11223344 gives 44, 33, 22, 11
            // at offsets 0 to 3. The subnet mask, gateway, DNS and the refresh counters below use
            // the same order.
            FromPanel[1] = Convert.ToByte((LanPrg.LanConfig.ip >> 8) % 0x100);
            FromPanel[2] = Convert.ToByte((LanPrg.LanConfig.ip >> 16) % 0x100);
            FromPanel[3] = Convert.ToByte((LanPrg.LanConfig.ip >> 24) % 0x100);
            //SUBNT
            FromPanel[4] = Convert.ToByte((LanPrg.LanConfig.subnet_mask) % 0x100);
            FromPanel[5] = Convert.ToByte((LanPrg.LanConfig.subnet_mask >> 8) % 0x100);
            FromPanel[6] = Convert.ToByte((LanPrg.LanConfig.subnet_mask >> 16) % 0x100);
            FromPanel[7] = Convert.ToByte((LanPrg.LanConfig.subnet_mask >> 24) % 0x100);
            //GATEWAY
            FromPanel[8] = Convert.ToByte((LanPrg.LanConfig.gateway) % 0x100);
            FromPanel[9] = Convert.ToByte((LanPrg.LanConfig.gateway >> 8) % 0x100);
            FromPanel[10] = Convert.ToByte((LanPrg.LanConfig.gateway >> 16) % 0x100);
            FromPanel[11] = Convert.ToByte((LanPrg.LanConfig.gateway >> 24) % 0x100);
            //DNS
            FromPanel[12] = Convert.ToByte((LanPrg.LanConfig.dns) % 0x100);
            FromPanel[13] = Convert.ToByte((LanPrg.LanConfig.dns >> 8) % 0x100);
            FromPanel[14] = Convert.ToByte((LanPrg.LanConfig.dns >> 16) % 0x100);
            FromPanel[15] = Convert.ToByte((LanPrg.LanConfig.dns >> 24) % 0x100);
            //COM				
            FromPanel[17] = Convert.ToByte((LanPrg.LanConfig.com_port / 0x100));
            // Ports are split the same way, with the low byte at the even offset: com_port 502
            // (0x01F6) puts F6 at 16 and 01 at 17. Convert.ToByte throws OverflowException for any
            // result outside 0 to 255, which would abort the whole conversion.
            FromPanel[16] = Convert.ToByte((LanPrg.LanConfig.com_port % 0x100));
            //WEB
            FromPanel[19] = Convert.ToByte((LanPrg.LanConfig.web_port / 0x100));
            FromPanel[18] = Convert.ToByte((LanPrg.LanConfig.web_port % 0x100));
            //SSL
            FromPanel[21] = Convert.ToByte((LanPrg.LanConfig.ssl_port / 0x100));
            FromPanel[20] = Convert.ToByte((LanPrg.LanConfig.ssl_port % 0x100));
            //MAC
            FromPanel[22] = LanPrg.LanConfig.MAC[0];
            FromPanel[23] = LanPrg.LanConfig.MAC[1];
            FromPanel[24] = LanPrg.LanConfig.MAC[2];
            FromPanel[25] = LanPrg.LanConfig.MAC[3];
            FromPanel[26] = LanPrg.LanConfig.MAC[4];
            FromPanel[27] = LanPrg.LanConfig.MAC[5];
            //TBD
            FromPanel[28] = LanPrg.LanConfig.TBD;
            FromPanel[29] = LanPrg.LanConfig.Regulator;
            FromPanel[30] = LanPrg.LanConfig.Flags;

            // Text fields are copied byte for byte with no length check and no terminator added,
            // so the source arrays define both content and padding. The two credential fields fill
            // 32 to 131.
            for (int i = 0; i < 50; i++)
                FromPanel[i + 32] = LanPrg.LanServices.auth.user[i];
            for (int i = 0; i < 50; i++)
                FromPanel[i + 82] = LanPrg.LanServices.auth.pass[i];
            //SMTP
            FromPanel[133] = Convert.ToByte((LanPrg.LanServices.email.smtp_port / 0x100));
            // SMTP block: port at 132 and 133, then server 134 to 233, user 234 to 333, password
            // 334 to 383, sender 384 to 483 and subject 484 to 533, followed by the ssl and auth
            // bytes at 534 and 535.
            FromPanel[132] = Convert.ToByte((LanPrg.LanServices.email.smtp_port % 0x100));
            for (int i = 0; i < 100; i++)
                FromPanel[i + 134] = LanPrg.LanServices.email.smtp[i];
            for (int i = 0; i < 100; i++)
                FromPanel[i + 234] = LanPrg.LanServices.email.user[i];
            for (int i = 0; i < 50; i++)
                FromPanel[i + 334] = LanPrg.LanServices.email.pass[i];
            for (int i = 0; i < 100; i++)
                FromPanel[i + 384] = LanPrg.LanServices.email.sender[i];
            for (int i = 0; i < 50; i++)
                FromPanel[i + 484] = LanPrg.LanServices.email.subject[i];


            FromPanel[534] = Convert.ToByte(LanPrg.LanServices.email.ssl);
            FromPanel[535] = Convert.ToByte(LanPrg.LanServices.email.auth);
            //DDNS
            FromPanel[536] = Convert.ToByte((LanPrg.LanServices.ddns.refresh % 0x100));
            // DDNS block: refresh at 536 to 539 (low byte first), domain 540 to 639, user 640 to
            // 689, password 690 to 739 and protocol at 740.
            FromPanel[537] = Convert.ToByte(((LanPrg.LanServices.ddns.refresh >> 8) % 0x100));
            FromPanel[538] = Convert.ToByte(((LanPrg.LanServices.ddns.refresh >> 16) % 0x100));
            FromPanel[539] = Convert.ToByte(((LanPrg.LanServices.ddns.refresh >> 24) % 0x100));
            for (int i = 0; i < 100; i++)
                FromPanel[i + 540] = LanPrg.LanServices.ddns.domain[i];
            for (int i = 0; i < 50; i++)
                FromPanel[i + 640] = LanPrg.LanServices.ddns.user[i];
            for (int i = 0; i < 50; i++)
                FromPanel[i + 690] = LanPrg.LanServices.ddns.pass[i];



            FromPanel[740] = Convert.ToByte(LanPrg.LanServices.ddns.proto);

            //NTP
            FromPanel[744] = Convert.ToByte((LanPrg.LanServices.ntp.refresh % 0x100));
            // NTP block: refresh at 744 to 747, then the 100-byte server name at 748 to 847.
            FromPanel[745] = Convert.ToByte(((LanPrg.LanServices.ntp.refresh >> 8) % 0x100));
            FromPanel[746] = Convert.ToByte(((LanPrg.LanServices.ntp.refresh >> 16) % 0x100));
            FromPanel[747] = Convert.ToByte(((LanPrg.LanServices.ntp.refresh >> 24) % 0x100));
            for (int i = 0; i < 100; i++)
                FromPanel[i + 748] = LanPrg.LanServices.ntp.server[i];

            //SIA
            FromPanel[848] = LanPrg.LanServices.SIAFlag.SIAFlags;
            // Period is a 16-bit value at 850 and 851, stored low byte first after the flags byte
            // at 848.
            FromPanel[851] = Convert.ToByte((LanPrg.LanServices.SIAFlag.Period / 0x100));
            FromPanel[850] = Convert.ToByte((LanPrg.LanServices.SIAFlag.Period % 0x100));
            //SIA ADDRESS BOOK
            for (int i = 0; i < 32; i++)
            {
                // Each of the 32 recipients takes a 144-byte slot at 852 + i*144, so the book ends
                // at 852 + 32*144 = 5460, where the action table starts. Within a slot: type at
                // +0, address +1 to +100, client code +101 to +106, port +108 and +109, encryption
                // +110, key +111 to +142. For recipient 2 the port low byte lands at 960 + 288 =
                // 1248.
                FromPanel[852 + i * 144] = LanPrg.AddressBook.Recipient[i].Tipo;
                for (int t = 0; t < 100; t++)
                    FromPanel[t + 853 + i * 144] = LanPrg.AddressBook.Recipient[i].Address[t];
                for (int t = 0; t < 6; t++)
                    FromPanel[t + 953 + i * 144] = LanPrg.AddressBook.Recipient[i].CodCliente[t];
                FromPanel[961 + i * 144] = Convert.ToByte((LanPrg.AddressBook.Recipient[i].Port / 0x100));
                FromPanel[960 + i * 144] = Convert.ToByte((LanPrg.AddressBook.Recipient[i].Port % 0x100));

                FromPanel[962 + i * 144] = LanPrg.AddressBook.Recipient[i].Encryption;
                for (int t = 0; t < 32; t++)
                    FromPanel[t + 963 + i * 144] = LanPrg.AddressBook.Recipient[i].Key[t];

            }

            //LANACTIONPRG
            for (int i = 0; i < 100; i++)
            {
                // The 100 action entries use 28-byte slots from 5460, ending at 5460 + 2800 =
                // 8260, where the time zone text begins. MaskIP fills the first four bytes of a
                // slot, low byte first.
                FromPanel[5460 + i * 28] = Convert.ToByte((LanPrg.LanActionPrg[i].MaskIP % 0x100));
                FromPanel[5461 + i * 28] = Convert.ToByte(((LanPrg.LanActionPrg[i].MaskIP >> 8) % 0x100));
                FromPanel[5462 + i * 28] = Convert.ToByte(((LanPrg.LanActionPrg[i].MaskIP >> 16) % 0x100));
                FromPanel[5463 + i * 28] = Convert.ToByte(((LanPrg.LanActionPrg[i].MaskIP >> 24) % 0x100));

                // Zone bounds are 16-bit values written low byte first at slot offsets 4 to 7. The
                // one-byte fields follow in order, with the event code at +20 to +23 and the flags
                // at +24.
                FromPanel[5464 + i * 28] = Convert.ToByte(LanPrg.LanActionPrg[i].BodyAction.FromZone % 0x100);
                FromPanel[5465 + i * 28] = Convert.ToByte(LanPrg.LanActionPrg[i].BodyAction.FromZone / 0x100);
                FromPanel[5466 + i * 28] = Convert.ToByte(LanPrg.LanActionPrg[i].BodyAction.ToZone % 0x100);
                FromPanel[5467 + i * 28] = Convert.ToByte(LanPrg.LanActionPrg[i].BodyAction.ToZone / 0x100);
                FromPanel[5468 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.FromEvent;
                FromPanel[5469 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.ToEvent;
                FromPanel[5470 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.FromPoint;
                FromPanel[5471 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.ToPoint;
                FromPanel[5472 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.Block;
                FromPanel[5473 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.Cluster;
                FromPanel[5474 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.Panel;
                FromPanel[5475 + i * 28] = LanPrg.LanActionPrg[i].Camera.camera;

                FromPanel[5476 + i * 28] = LanPrg.LanActionPrg[i].Camera.preset1;
                FromPanel[5477 + i * 28] = LanPrg.LanActionPrg[i].Camera.preset2;
                FromPanel[5478 + i * 28] = LanPrg.LanActionPrg[i].Attach;
                FromPanel[5479 + i * 28] = LanPrg.LanActionPrg[i].BodyIdx;

                FromPanel[5480 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.CodiceEvento[0];
                FromPanel[5481 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.CodiceEvento[1];
                FromPanel[5482 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.CodiceEvento[2];
                FromPanel[5483 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.CodiceEvento[3];
                FromPanel[5484 + i * 28] = LanPrg.LanActionPrg[i].BodyAction.Flags;

            }
            // The time zone is a 100-byte field at 8260 to 8359, and the serial-protocol settings
            // follow at 8360.
            for (int i = 0; i < 100; i++)
                FromPanel[i + 8260] = LanPrg.TimeZone[i];
            //444PRG
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();


            byte[] Dummy = new byte[1];
            // Only the first character of MyAddress and PagerAddress is stored, encoded as ASCII
            // through a one-byte scratch array. An empty string makes GetBytes throw, and a
            // non-ASCII character is stored as the encoder's replacement '?'.
            asciiEncoding.GetBytes(LanPrg.Espa444.MyAddress, 0, 1, Dummy, 0);
            FromPanel[8360] = Convert.ToByte(Dummy[0]);
            asciiEncoding.GetBytes(LanPrg.Espa444.PagerAddress, 0, 1, Dummy, 0);
            FromPanel[8361] = Convert.ToByte(Dummy[0]);
            FromPanel[8362] = Convert.ToByte(LanPrg.Espa444.Port);
            FromPanel[8363] = Convert.ToByte(LanPrg.Espa444.BitRate);
            //flag
            byte unir = 0x00;
            // The Flag sub-fields are packed into one byte: IsMaster to bit 0, TBD to bit 1,
            // DataBit to bit 2, Stop to bit 3, HandShake's two low bits to bits 4 and 5, and
            // Parity's to bits 6 and 7. If IsBitSet tests the numbered bit, HandShake 2 and Parity
            // 1 with the rest clear set bits 5 and 6, giving 0x60.
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.IsMaster, 0)) unir = AnchiseFunction.SetBit(unir, 0, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.TBD, 0)) unir = AnchiseFunction.SetBit(unir, 1, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.DataBit, 0)) unir = AnchiseFunction.SetBit(unir, 2, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.Stop, 0)) unir = AnchiseFunction.SetBit(unir, 3, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.HandShake, 0)) unir = AnchiseFunction.SetBit(unir, 4, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.HandShake, 1)) unir = AnchiseFunction.SetBit(unir, 5, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.Parity, 0)) unir = AnchiseFunction.SetBit(unir, 6, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Flag.Parity, 1)) unir = AnchiseFunction.SetBit(unir, 7, true);
            FromPanel[8364] = Convert.ToByte(unir);
            //option
            unir = 0x00;
            // The options byte uses only bits 0 to 2, and bits 3 to 7 stay zero.
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Option.AppendZoneLabel, 0)) unir = AnchiseFunction.SetBit(unir, 0, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Option.AppendPanelLabel, 0)) unir = AnchiseFunction.SetBit(unir, 1, true);
            if (AnchiseFunction.IsBitSet(LanPrg.Espa444.Option.DiscardEventLabel, 0)) unir = AnchiseFunction.SetBit(unir, 2, true);

            FromPanel[8365] = Convert.ToByte(unir);
            // Future is written low byte first, which completes the 8-byte block at 8360 to 8367.
            FromPanel[8366] = Convert.ToByte(LanPrg.Espa444.Future % 0x100);
            FromPanel[8367] = Convert.ToByte(LanPrg.Espa444.Future / 0x100);


            //EVAC
            //REMOTE EVAC PRG
            int PosizioneStruttura = 8368;
            // PosizioneStruttura is a running offset from here on. The remote block takes 8368 to
            // 8375: IP low byte first, port low byte first, then type and zone number.
            FromPanel[PosizioneStruttura] = Convert.ToByte(LanPrg.RemoteEvacPrg.IP % 0x100);
            FromPanel[1 + PosizioneStruttura] = Convert.ToByte((LanPrg.RemoteEvacPrg.IP >> 8) % 0x100);
            FromPanel[2 + PosizioneStruttura] = Convert.ToByte((LanPrg.RemoteEvacPrg.IP >> 16) % 0x100);
            FromPanel[3 + PosizioneStruttura] = Convert.ToByte((LanPrg.RemoteEvacPrg.IP >> 24) % 0x100);
            FromPanel[4 + PosizioneStruttura] = Convert.ToByte(LanPrg.RemoteEvacPrg.Port % 0x100);
            FromPanel[5 + PosizioneStruttura] = Convert.ToByte(LanPrg.RemoteEvacPrg.Port / 0x100);
            FromPanel[6 + PosizioneStruttura] = Convert.ToByte(LanPrg.RemoteEvacPrg.Type);
            FromPanel[7 + PosizioneStruttura] = Convert.ToByte(LanPrg.RemoteEvacPrg.ZoneNumber);

            PosizioneStruttura += 8;
            // 256 zone records of 4 bytes each start at 8376 and fill up to 9399, and each pass
            // moves the offset on by 4.
            for (int i = 0; i < 256; i++)
            {
                FromPanel[PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.EvacZonePrg[i].EvacGroups % 0x100);
                FromPanel[1 + PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.EvacZonePrg[i].EvacGroups / 0x100);
                byte unir1 = 0x00;
                // The message byte holds two bits per state: standby in bits 0 and 1, alert in 2
                // and 3, pre-active in 4 and 5, active in 6 and 7.
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForStdby, 0)) unir1 = AnchiseFunction.SetBit(unir1, 0, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForStdby, 1)) unir1 = AnchiseFunction.SetBit(unir1, 1, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForAlert, 0)) unir1 = AnchiseFunction.SetBit(unir1, 2, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForAlert, 1)) unir1 = AnchiseFunction.SetBit(unir1, 3, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForPreActive, 0)) unir1 = AnchiseFunction.SetBit(unir1, 4, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForPreActive, 1)) unir1 = AnchiseFunction.SetBit(unir1, 5, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForActive, 0)) unir1 = AnchiseFunction.SetBit(unir1, 6, true);
                if (AnchiseFunction.IsBitSet(LanPrg.EvacPrg.EvacZonePrg[i].Message.MsgForActive, 1)) unir1 = AnchiseFunction.SetBit(unir1, 7, true);

                FromPanel[2 + PosizioneStruttura] = Convert.ToByte(unir1);
                FromPanel[3 + PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.EvacZonePrg[i].Flag.Silenceble);
                PosizioneStruttura += 4;
            }

            // After the loop the offset is 9400, so these four bytes fill 9400 to 9403. That is
            // the last index written, which is why ScriviLan sizes its buffer at 9404.
            FromPanel[PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.EndMsgGroups % 0x100);
            FromPanel[1 + PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.EndMsgGroups / 0x100);
            FromPanel[2 + PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.Dummy % 0x100);
            FromPanel[3 + PosizioneStruttura] = Convert.ToByte(LanPrg.EvacPrg.Dummy / 0x100);
            //fine
        }





        /// <summary>
        /// Reads the LAN settings block of panel memory and decodes it into
        /// _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan. The block comes from the panel through
        /// LeggiPacketStruct, or from the preloaded LongBuffer when one is present. Returns false
        /// as soon as a read reports no data, or when any exception occurs, in which case the
        /// exception message is shown in a message box.
        /// </summary>
        public bool LeggiLan(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 49);


                bool Risultato = true;
                // A count of 0 is treated as 1.
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);
                byte[] DesStruttura = new byte[9412];
                byte MaxCount = 0;


                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }

                // HowManyPanel 255 forces MaxCount to 1, so the loop runs once only when FromPanel
                // is 0. Otherwise the byte cast wraps the sum: FromPanel 200 with HowManyPanel 100
                // gives 300, cast to 44, so no pass runs and the method returns true without
                // reading anything.
                if (HowManyPanel == 255)
                    MaxCount = 1;
                else
                    MaxCount = (byte)(FromPanel + HowManyPanel);
                uint Indirizzo = 0;
                for (int j = 0, SerialQueryPosition = 0, i = FromPanel; i < MaxCount; i++)
                {
                    // The panel address and the cached copy below both use a stride of 9412.
                    Indirizzo = (uint)(MappaRam.LanModulePrg + (i * 9412));
                    // A one-element LongBuffer means no cached image, so the block is requested
                    // from the panel. A return of 0 or less is treated as a failed read.
                    if (LongBuffer.Length == 1)
                    {
                        j = LeggiPacketStruct(ref DesStruttura, Indirizzo, 9412);
                    }
                    else
                    {
                        // LongBuffer holds memory starting at LoopModulePrg, so the block's offset
                        // in it is the distance from LoopModulePrg to LanModulePrg plus i*9412. A
                        // buffer that is too short makes Array.Copy throw, and the catch returns
                        // false. Setting j to 1 marks the copy as a successful read.
                        uint DummyIndirizzo = (MappaRam.LanModulePrg - MappaRam.LoopModulePrg);
                        Array.Copy(LongBuffer, DummyIndirizzo + (i * 9412), DesStruttura, 0, DesStruttura.Length);
                        j = 1;
                    }
                    if (j > 0)
                    {
                        // The serial number is stored big-endian in bytes 0 to 3, unlike the
                        // settings image. For example, bytes 00 01 02 03 give 0x00010203.
                        // SerialQueryPosition stays at 0, so every pass reads the header from the
                        // start of its own image.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.SerialNumber = Convert.ToUInt32(((Convert.ToUInt32(DesStruttura[SerialQueryPosition]) * 0x100 + DesStruttura[SerialQueryPosition + 1]) * 0x100 + DesStruttura[SerialQueryPosition + 2]) * 0x100) + DesStruttura[SerialQueryPosition + 3];
                        // Bit 0 of header byte 6 sets Enrolled to 1, and a cleared bit sets it
                        // to 0.
                        if (AnchiseFunction.IsBitSet(DesStruttura[SerialQueryPosition + 6], 0)) _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled = 1;
                        else _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled = 0;
                        
                        SerialQueryPosition = 0;
                        // The settings image starts after the 8-byte header. Bytes 8 to 9411 are
                        // shifted to the front of a second 9412-byte array, leaving its last eight
                        // bytes zero, and BuffToStruct decodes that into the node's Lan entry.
                        // Every pass targets the same Nodo[Panel], so when several passes run, the
                        // last block read is the one kept.
                        byte[] SecondaStruttura = new byte[9412];
                        for (int i1 = 8; i1 < SecondaStruttura.Length; i1++)
                            SecondaStruttura[i1 - 8] = DesStruttura[i1];
                        BuffToStruct(SecondaStruttura, ref _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan);
                    }
                    else
                    {
                        // A failed read ends the method at once, and values decoded in earlier
                        // passes stay in _SP_RAM.
                        return false;
                    }
                }
                return Risultato;
            }
            catch (Exception ex)
            {
                // Any exception, including an index outside the LanCluster or Nodo collections, is
                // shown to the user and turned into false.
                MessageBox.Show(ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Builds the 8-byte header plus the settings image and writes one 9412-byte block to
        /// LanModulePrg. The loop rebuilds the same array from the same node each time, so at most one
        /// block is sent, and none (returning false) if the range is empty. Any exception produces a plain false.
        /// </summary>
        public bool ScriviLan(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {

            try
            {
                AssegnaLabel(1, 49);
                HowManyPanel = (HowManyPanel == 0 ? (byte)1 : HowManyPanel);



                byte[] LanPrgArray = new byte[9412];
                bool Risposta = true;

                int MaxCount = 0;

                if (DaHornetGateway)
                {
                    // Channel setup matches LeggiLan. Panel is taken from the node's Hornet
                    // address only for gateway access and is reset to 0 otherwise, and the cluster
                    // changes only on request.
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    _myCanale.Panel = 0;
                }
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;


                // Same range rule as LeggiLan, including the byte wrap of FromPanel +
                // HowManyPanel.
                if (HowManyPanel == 255)
                    MaxCount = 1;
                else
                    MaxCount = (byte)(FromPanel + HowManyPanel);

                int SerialQueryPosition = 0;

                for (int t = FromPanel; t < MaxCount; t++)
                {
                    byte[] Dummy = new byte[4];

                    // AddressUiToByte splits the serial number into four bytes, which go into
                    // header bytes 0 to 3. LeggiLan reads those bytes as big-endian, so the two
                    // byte orders must agree for a read-back to return the same number.
                    AnchiseFunction.AddressUiToByte(ref Dummy, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.SerialNumber);
                    for (int i = 0; i < Dummy.Length; i++)
                        LanPrgArray[(int)i] = Dummy[(int)i];

                    // The whole Enrolled byte goes into header byte 6, while LeggiLan looks only
                    // at its bit 0. Header bytes 4, 5 and 7 stay zero.
                    LanPrgArray[SerialQueryPosition + 6] = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan.BoardCfg.BoardCfg_Flags.Enrolled;

                    // 9404 is the size StructToBuff fills (indices 0 to 9403), and 8 + 9404 = 9412
                    // is the block length, so the copy below fills LanPrgArray exactly.
                    Byte[] ExTemp = new byte[9404];
                    StructToBuff(ref ExTemp, _SP_RAM.LanCluster[Cluster].Nodo[Panel].Lan);
                    for (int i = 8; i < LanPrgArray.Length; i++)
                        LanPrgArray[i] = ExTemp[i - 8];


                }
                uint Indirizzo = MappaRam.LanModulePrg;
                // Evaluation order matters: when the range is empty, ScriviPacketStruct is never
                // called. The 9412-byte length fits the ushort parameter, and only a positive
                // result counts as success.
                Risposta = Risposta && MaxCount > FromPanel && ScriviPacketStruct(LanPrgArray, Indirizzo,(ushort)LanPrgArray.Length) > 0;


                return Risposta;
            }
            catch (Exception)
            {
                return false;
            }
        }




        /// <summary>
        /// Writes the node's Bacnet_lsp list to FileName as back-to-back 26-byte records. Each
        /// record holds the index (low byte, then high byte), Type, Counter and Panel, followed by
        /// the bytes ScriviStringa puts into an array one byte longer than the label. An empty list
        /// produces an empty file. Any exception returns false without being reported.
        /// </summary>
        private bool CreaBacnetLSP(AnchiseGeneral.Tag_RAM_Globale _Ram_Globale, string FileName, byte Cluster, byte Panel)
        {


            try
            {
                // FileMode.Create truncates an existing file before the buffer is built, so a
                // failure while filling it leaves a zero-length file.
                using (BinaryWriter bw = new BinaryWriter(File.Open(FileName, FileMode.Create)))
                {

                    byte[] Buffer = new byte[26 * _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp.Count];//Bacnet Bacnet_lsp



                    int j = 0;
                    for (int i = 0; i < _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp.Count; i++)
                    {
                        // Each record starts at i*26, however far the previous label reached. The
                        // label area is bytes 5 to 25, so a label must be at most 20 characters
                        // for it and its extra byte to stay inside the slot. Unused bytes stay
                        // zero from allocation.
                        j = i * 26;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].index % 256);
                        j += 1;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].index / 256);
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].Type;
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].Counter;
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].Panel;
                        j += 1;


                        Byte[] asciiBytes = new byte[_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].Label.Length + 1];
                        ScriviStringa(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp[i].Label, ref asciiBytes, 0, asciiBytes.Length);
                        foreach (byte x in asciiBytes)
                        {
                            Buffer[j] = x;
                            j += 1;
                        }

                    }
                    // The whole buffer is written in one call, and disposing the writer closes the
                    // file.
                    bw.Write(Buffer, 0, Buffer.Length);
                }

                return true;
            }
            catch
            {
                return false;
            }


        }





        /// <summary>
        /// Uses the same record size, label rule and file handling as CreaBacnetLSP for the
        /// Bacnet_lsz list. The difference is that bytes 2 and 3 hold the 16-bit Zona, low byte
        /// first, instead of Type and Counter. For example, index 300 and Zona 5 start a record
        /// with 2C 01 05 00.
        /// </summary>
        private bool CreaBacnetLSZ(AnchiseGeneral.Tag_RAM_Globale _Ram_Globale, string FileName, byte Cluster, byte Panel)
        {

            try
            {
                using (BinaryWriter bw = new BinaryWriter(File.Open(FileName, FileMode.Create)))
                {

                    byte[] Buffer = new byte[26 * _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz.Count];

                    int j = 0;
                    for (int i = 0; i < _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz.Count; i++)
                    {
                        j = i * 26;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].index % 256);
                        j += 1;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].index / 256);
                        j += 1;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].Zona % 256);
                        j += 1;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].Zona / 256);
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].Panel;
                        j += 1;


                        // The label plus one extra byte starts at record offset 5, so labels
                        // longer than 20 characters do not fit the 26-byte slot.
                        Byte[] asciiBytes = new byte[_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].Label.Length + 1];
                        ScriviStringa(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz[i].Label, ref asciiBytes, 0, asciiBytes.Length);
                        foreach (byte x in asciiBytes)
                        {
                            Buffer[j] = x;
                            j += 1;
                        }



                    }
                    bw.Write(Buffer, 0, Buffer.Length);
                }

                return true;
            }
            catch
            {
                return false;
            }



        }



        /// <summary>
        /// Writes the Bacnet_bo list with the same 26-byte layout as CreaBacnetLSP: index, Type,
        /// Counter, Panel and label. An empty list yields an empty file, and any exception returns
        /// false.
        /// </summary>
        private bool CreaBacnetBO(AnchiseGeneral.Tag_RAM_Globale _Ram_Globale, string FileName, byte Cluster, byte Panel)
        {

            try
            {
                using (BinaryWriter bw = new BinaryWriter(File.Open(FileName, FileMode.Create)))
                {

                    byte[] Buffer = new byte[26 * _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo.Count];



                    int j = 0;
                    for (int i = 0; i < _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo.Count; i++)
                    {
                        j = i * 26;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].index % 256);
                        j += 1;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].index / 256);
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].Type;
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].Counter;
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].Panel;
                        j += 1;


                        Byte[] asciiBytes = new byte[_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].Label.Length + 1];
                        ScriviStringa(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo[i].Label, ref asciiBytes, 0, asciiBytes.Length);
                        foreach (byte x in asciiBytes)
                        {
                            Buffer[j] = x;
                            j += 1;
                        }



                    }
                    bw.Write(Buffer, 0, Buffer.Length);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Writes the Bacnet_bi list in the same 26-byte record layout as CreaBacnetLSP and
        /// CreaBacnetBO, with the same file handling and false on any exception.
        /// </summary>
        private bool CreaBacnetBI(AnchiseGeneral.Tag_RAM_Globale _Ram_Globale, string FileName, byte Cluster, byte Panel)
        {

            try
            {
                using (BinaryWriter bw = new BinaryWriter(File.Open(FileName, FileMode.Create)))
                {

                    byte[] Buffer = new byte[26 * _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi.Count];




                    int j = 0;
                    for (int i = 0; i < _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi.Count; i++)
                    {
                        j = i * 26;
                        // The index is split low byte first, so index 300 (0x012C) is written as
                        // 2C and then 01.
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].index % 256);
                        j += 1;
                        Buffer[j] = (byte)(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].index / 256);
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].Type;
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].Counter;
                        j += 1;
                        Buffer[j] = _Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].Panel;
                        j += 1;


                        Byte[] asciiBytes = new byte[_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].Label.Length + 1];
                        ScriviStringa(_Ram_Globale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi[i].Label, ref asciiBytes, 0, asciiBytes.Length);
                        foreach (byte x in asciiBytes)
                        {
                            Buffer[j] = x;
                            j += 1;
                        }


                    }
                    bw.Write(Buffer, 0, Buffer.Length);
                }

                return true;
            }
            catch
            {
                return false;
            }


        }





        /// <summary>
        /// Reads a text identity file: the first line is parsed as the integer device_id, the
        /// second becomes device_name, and later lines are ignored. Both values are cleared first
        /// and any exception is swallowed. A missing file therefore leaves id 0 and an empty name,
        /// and an unparsable first line leaves both at those values. For example, the lines "1200"
        /// and "Main" give device_id 1200 and device_name "Main".
        /// </summary>
        private void CaricaFilebacnet_identity(ref AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string filename, globaldatatype DatiGlobali, byte Cluster, byte Panel)
        {

            try
            {
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.device_id = 0;
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.device_name = "";
                string line;
                int i = 0;
                System.IO.StreamReader file = new System.IO.StreamReader(filename);

                while ((line = file.ReadLine()) != null)
                {
                    // i counts the lines read so far. ReadLine has already removed the line
                    // terminator before the value is parsed.
                    if (i == 0)
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.device_id = Convert.ToInt32(line.ToString().Replace("\r\n", ""));
                    else if (i == 1)
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.device_name = Convert.ToString((line.ToString().Replace("\r\n", "")));

                    i++;

                }
                file.Close();

            }
            catch (Exception)
            {

            }
        }
    }




}
