/*
 * Converts panel programming between in-memory structures and the flat little-endian byte layouts
 * the panel memory uses. The network writer builds a 736-byte record per panel and hands each one
 * to ScriviPacketStruct at consecutive addresses from MappaRam.NetWorkPrg. Before writing, it sets
 * the shared _myCanale panel and, optionally, the cluster. The two BuffToStruct overloads work the
 * other way: they read a buffer already received from the panel and copy each field from a fixed
 * offset into the ref structure. One overload handles the telephone dialer programming and the
 * other handles the LAN programming.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Media;
using NAudio.Wave;
using System.Net.Security;
using System.Security.Principal;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {
        #region Network

        /// <summary>
        /// Writes one 736-byte network record per panel index in [FromPanel, End) and returns true
        /// only if every ScriviPacketStruct call returned a positive value. Every record is filled
        /// from NetworkPrg[Panel] of the given cluster; the loop counter only moves the target
        /// address. The HornetGateway parameter is not read here.
        /// </summary>
        public bool ScriviNetwork(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, byte FromPanel, byte HowManyPanel, byte Cluster, byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, byte HornetGateway)
        {
            try
            {
                AssegnaLabel(1, 50);

                // The record holds 20 cluster entries of 36 bytes (720), then netmask, gateway and
                // IP of 4 bytes each (732), then port, cluster and gateway bytes, for 736 in all.
                // It is allocated once and reused across passes, so bytes that are never written
                // stay zero.
                byte[] _VectPacket = new byte[736];
                bool _Set = true;

                System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();

                int End = 0;

                // The value 255 means every panel from FromPanel up to index 47. Otherwise the end
                // is exclusive: FromPanel 3 and HowManyPanel 2 give End 5, so panels 3 and 4 are
                // written.
                if (HowManyPanel == 255)
                {
                    End = 48;
                }
                else
                {
                    // The sum is cast to byte, so it wraps above 255. For example, 200 + 100 gives
                    // 44, the loop body never runs, and the method returns true without writing.
                    End = (byte)((FromPanel + HowManyPanel));
                }

                // Through a gateway, the target is the gateway address stored for that node.
                // Otherwise the panel is 0, as the note below explains.
                if (DaHornetGateway)
                {
                    _myCanale.Panel = _SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
                }
                else
                {
                    //il pannello è posto a zero perchè il pacchetto viene inviato al pannello navigato
                    _myCanale.Panel = 0;
                }

                UInt32 _Add;
                int _Counter = 0;
                byte[] _Num;
                int _Idx = 0;
                // The channel cluster is left untouched unless the caller asks for it to change.
                if (CambiaClusterCanele) _myCanale.Cluster = Cluster;
                _Add = MappaRam.NetWorkPrg;
                // Each pass writes one full record at _Add and then advances _Add by 736. The
                // first panel therefore lands at NetWorkPrg and the next one at NetWorkPrg + 736.
                for (int i = FromPanel; i < End; i++)
                {
                    // The offset restarts at zero because each record is built from the start of
                    // the same buffer.
                    _Idx = 0;
                    int j = 0;
                    //scrittura cluster prg
                    for (; j < 20; j++)
                    {
                        //	char	Label[TAG_LABEL_LENGTH];
                        ScriviStringa(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].Label, ref _VectPacket, _Idx);
                        // The label takes a fixed 20-byte slot whatever ScriviStringa writes, so
                        // the IP always starts 20 bytes into the entry.
                        _Idx += 20;
                        //	unsigned long	IP;
                        _Num = System.BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].IP);
                        _VectPacket[_Idx] = _Num[0];
                        _VectPacket[_Idx + 1] = _Num[1];
                        _VectPacket[_Idx + 2] = _Num[2];
                        _VectPacket[_Idx + 3] = _Num[3];
                        //	unsigned short 	Port;
                        _VectPacket[_Idx + 4] = (byte)(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].Port % 256);
                        _VectPacket[_Idx + 5] = (byte)(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].Port / 256);
                        //	char Panels[5];
                        int k = 0;
                        for (; k < 5; k++)
                        {
                            _VectPacket[_Idx + 6 + k] = _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].Panels[k];
                        }
                        // The 11 bytes skipped here are the IP (4), the port (2) and the five
                        // Panels bytes written above.
                        _Idx += 11;
                        //	SimpleCluster RepeaterOf;
                        _VectPacket[_Idx] = _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].RepeaterOf.Cluster;
                        _VectPacket[_Idx + 1] = _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].ClusterPrg[j].RepeaterOf.Panels;
                        // Only two RepeaterOf bytes are written, but the offset moves by 5. The
                        // last three bytes of each 36-byte entry therefore stay zero.
                        _Idx += 5;
                    }
                    // After the 20 entries the offset is 720, where the netmask, gateway and own
                    // IP follow as 4 bytes each.
                    byte[] a1 = System.BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyNetMask);
                    _VectPacket[_Idx] = a1[0];
                    _VectPacket[_Idx + 1] = a1[1];
                    _VectPacket[_Idx + 2] = a1[2];
                    _VectPacket[_Idx + 3] = a1[3];
                    _Idx += 4;
                    a1 = System.BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyGateway);
                    _VectPacket[_Idx] = a1[0];
                    _VectPacket[_Idx + 1] = a1[1];
                    _VectPacket[_Idx + 2] = a1[2];
                    _VectPacket[_Idx + 3] = a1[3];
                    _Idx += 4;
                    a1 = System.BitConverter.GetBytes(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyIP);
                    _VectPacket[_Idx] = a1[0];
                    _VectPacket[_Idx + 1] = a1[1];
                    _VectPacket[_Idx + 2] = a1[2];
                    _VectPacket[_Idx + 3] = a1[3];
                    _Idx += 4;

                    // These four bytes fill offsets 732 to 735: port low, port high, MyCluster and
                    // HornetGateway.
                    _VectPacket[_Idx] = (byte)(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyPort % 256);
                    _VectPacket[_Idx + 1] = (byte)(_SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyPort / 256);
                    _VectPacket[_Idx + 2] = _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].MyCluster;
                    _VectPacket[_Idx + 3] = _SP_RAM.LanCluster[Cluster].NetworkPrg[Panel].HornetGateway;

                    // The results are combined with AND, and the method stops at the first failed
                    // write, so panels after a failure are never sent.
                    _Set &= ScriviPacketStruct(_VectPacket, _Add, 736) > 0;
                    if (!_Set) return _Set;

                    // The next panel's record goes directly after this one in panel memory.
                    _Add += 736;
                }

                return _Set;
            }
            catch (Exception ex)
            {
                // Any exception, including an index outside the LanCluster, Nodo or NetworkPrg
                // arrays, is reported as a failed write.
                return false;
            }
        }

        #endregion

        #region DATI PER STRUTTURE CON TELEFONO

        /// <summary>
        /// Decodes the dialer programming from a buffer whose first 12 bytes are skipped. It reads
        /// four areas at fixed offsets: phone numbers at 12, actions at 448, SMS commands at 3248,
        /// GSM settings at 3559 and options at 4060. The buffer needs at least 4069 bytes.
        /// </summary>
        public void BuffToStruct(byte[] FromPanel, ref AnchiseGeneral.T_RemoteDialPrg DialPrg)
        {
            // Any exception, such as a buffer that is too short, is swallowed. Fields assigned
            // before the failure keep their new values and the rest keep what DialPrg held before.
            try
            {
                int i = 0;
                int n;
                int j;

                // The decoded data starts after a 12-byte prefix, and every offset below is
                // measured from buffer index 0 with that prefix included.
                i += 12;

                // There are 15 phone records of 29 bytes: 20 number bytes, 6 customer code bytes,
                // then Tipo, ActionOnRecognized and Opzioni.
                for (n = 0; n < 15; n++)
                {
                    for (j = 0; j < 20; j++)
                    {
                        DialPrg.NumTel[n].Numero[j] = FromPanel[i + j];
                    }
                    for (j = 0; j < 6; j++)
                    {
                        DialPrg.NumTel[n].CodCliente[j] = FromPanel[20 + i + j];
                    }
                    DialPrg.NumTel[n].Tipo = FromPanel[26 + i];
                    DialPrg.NumTel[n].ActionOnRecognized = FromPanel[27 + i];
                    DialPrg.NumTel[n].Opzioni = FromPanel[28 + i];
                    i += 29;
                }

                // The phone records end at 12 + 435 = 447, and the action table starts one byte
                // later at 448.
                i = 12 + 436;

                for (n = 0; n < 100; n++)
                {
                    // The top byte is cast to uint so that a value of 128 or more in the high byte
                    // does not give a negative int after the shift. For example, bytes 01 00 00 80
                    // give 0x80000001.
                    DialPrg.Action[n].MaskNumeri = Convert.ToUInt32(FromPanel[i + 0] +
                        (FromPanel[i + 1] << 8) +
                        (FromPanel[i + 2] << 16) +
                        ((uint)FromPanel[i + 3] << 24)
                        );
                    DialPrg.Action[n].BodyAction.FromZone = Convert.ToUInt16(FromPanel[i + 4] +
                        (FromPanel[i + 5] << 8)
                        );
                    DialPrg.Action[n].BodyAction.ToZone = Convert.ToUInt16(FromPanel[i + 6] +
                        (FromPanel[i + 7] << 8)
                        );
                    DialPrg.Action[n].BodyAction.FromEvent = FromPanel[i + 8];
                    DialPrg.Action[n].BodyAction.ToEvent = FromPanel[i + 9];
                    DialPrg.Action[n].BodyAction.FromPoint = FromPanel[i + 10];
                    DialPrg.Action[n].BodyAction.ToPoint = FromPanel[i + 11];
                    DialPrg.Action[n].BodyAction.Block = FromPanel[i + 12];
                    DialPrg.Action[n].BodyAction.Cluster = FromPanel[i + 13];
                    DialPrg.Action[n].BodyAction.Panel = FromPanel[i + 14];
                    for (j = 0; j < 4; j++)
                    {
                        DialPrg.Action[n].BodyAction.CodiceEvento[j] = FromPanel[i + 15 + j];
                    }
                    for (j = 0; j < 4; j++)
                    {
                        DialPrg.Action[n].MessaggiVocali[j] = FromPanel[i + 19 + j];
                    }
                    DialPrg.Action[n].IdxSms = FromPanel[i + 23];
                    // Only bytes 0 to 24 of each 28-byte action are read; bytes 25 to 27 are
                    // skipped.
                    DialPrg.Action[n].BodyAction.Flags = FromPanel[i + 24];

                    i += 28;
                }
                // 100 actions of 28 bytes end at 3248, where 10 SMS commands of 21 bytes begin (20
                // text bytes and 1 action byte).
                i = 12 + 436 + 2800;
                for (n = 0; n < 10; n++)
                {
                    for (j = 0; j < 20; j++)
                    {
                        DialPrg.SmsCmdx[n].Text[j] = FromPanel[i + j];
                    }
                    DialPrg.SmsCmdx[n].Action = FromPanel[i + 20];
                    i += 21;
                }

                // The options block starts at 4060: a 2-byte delay, five single-byte settings,
                // then two flag bytes at 4067 and 4068.
                i = 12 + 4048;

                DialPrg.Options.DelayMissingPSTN = Convert.ToUInt16(FromPanel[i] + (FromPanel[i + 1] << 8));
                DialPrg.Options.CallAttempts = FromPanel[i + 2];
                DialPrg.Options.RepeatMessage = FromPanel[i + 3];
                DialPrg.Options.VolumeVoce = FromPanel[i + 4];
                DialPrg.Options.VolumeDTMF = FromPanel[i + 5];
                DialPrg.Options.VolumeToniIngPSTN = FromPanel[i + 6];
                // Flags is rebuilt from zero. Bits 0 to 7 of the first flag byte map to bits 0 to
                // 7, and bits 0 to 2 of the next byte map to bits 8 to 10.
                DialPrg.Options.Flags = 0x00;
                if ((FromPanel[i + 7] & (1 << 0)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 0);
                }
                if ((FromPanel[i + 7] & (1 << 1)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 1);
                }
                if ((FromPanel[i + 7] & (1 << 2)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 2);
                }
                if ((FromPanel[i + 7] & (1 << 3)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 3);
                }
                if ((FromPanel[i + 7] & (1 << 4)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 4);
                }
                if ((FromPanel[i + 7] & (1 << 5)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 5);
                }
                if ((FromPanel[i + 7] & (1 << 6)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 6);
                }
                if ((FromPanel[i + 7] & (1 << 7)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 7);
                }
                // Only the low three bits of the second flag byte are kept; bits 3 to 7 are
                // dropped.
                if ((FromPanel[i + 7 + 1] & (1 << 0)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 8);
                }
                if ((FromPanel[i + 7 + 1] & (1 << 1)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 9);
                }
                if ((FromPanel[i + 7 + 1] & (1 << 2)) != 0)
                {
                    DialPrg.Options.Flags |= (1 << 10);
                }

                // The GSM block sits at 3559, between the SMS table and the options, even though
                // it is read last.
                i = 12 + 3547;

                DialPrg.Gsm.VolumeIn = FromPanel[i];
                DialPrg.Gsm.VolumeOut = FromPanel[i + 1];
                DialPrg.Gsm.VolumeBalance = FromPanel[i + 2];
                DialPrg.Gsm.NumSmsRedirect = FromPanel[i + 3];
                DialPrg.Gsm.CreditThreshold = FromPanel[i + 4];
                DialPrg.Gsm.CreditCheckPeriod = FromPanel[i + 5];
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region DATI PER STRUTTURE SENZA TELEFONO

        /// <summary>
        /// Decodes the LAN programming from offset 0 with no header. It covers network settings,
        /// services, a 32-entry address book, 100 actions, time zone text, pager settings, the
        /// remote evacuation target and 256 evacuation zones. The buffer needs at least 9404 bytes.
        /// Only the zone loop catches exceptions, so a short buffer elsewhere throws to the caller.
        /// </summary>
        public void BuffToStruct(byte[] FromPanel, ref AnchiseGeneral.T_LanPrg LanPrg)
        {
            // Each 4-byte value is built little-endian by repeated multiply-by-256 from the top
            // byte down. For example, bytes 01 02 03 04 give 0x04030201.
            LanPrg.LanConfig.ip = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[3] * 256) + FromPanel[2]) * 256) + FromPanel[1]) * 256) + FromPanel[0]);
            LanPrg.LanConfig.subnet_mask = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[7] * 256) + FromPanel[6]) * 256) + FromPanel[5]) * 256) + FromPanel[4]);
            LanPrg.LanConfig.gateway = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[11] * 256) + FromPanel[10]) * 256) + FromPanel[9]) * 256) + FromPanel[8]);
            LanPrg.LanConfig.dns = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[15] * 256) + FromPanel[14]) * 256) + FromPanel[13]) * 256) + FromPanel[12]);
            //	unsigned short com_port		UNV_PACKED;
            //	unsigned short web_port		UNV_PACKED;
            //	unsigned short ssl_port		UNV_PACKED;
            //	byte MAC[6]					UNV_PACKED;
            LanPrg.LanConfig.com_port = Convert.ToUInt16(FromPanel[16] + (FromPanel[17] * 256));
            LanPrg.LanConfig.web_port = Convert.ToUInt16(FromPanel[18] + (FromPanel[19] * 256));
            LanPrg.LanConfig.ssl_port = Convert.ToUInt16(FromPanel[20] + (FromPanel[21] * 256));
            // The MAC is copied byte for byte in buffer order.
            LanPrg.LanConfig.MAC[0] = FromPanel[22];
            LanPrg.LanConfig.MAC[1] = FromPanel[23];
            LanPrg.LanConfig.MAC[2] = FromPanel[24];
            LanPrg.LanConfig.MAC[3] = FromPanel[25];
            LanPrg.LanConfig.MAC[4] = FromPanel[26];
            LanPrg.LanConfig.MAC[5] = FromPanel[27];
            //	unsigned int TBD UNV_PACKED;
            //  regulator
            //  flag
            LanPrg.LanConfig.TBD = FromPanel[28];
            LanPrg.LanConfig.Regulator = FromPanel[29];
            LanPrg.LanConfig.Flags = FromPanel[30];

            // Byte 31 is not read, and the authentication user starts at 32.
            int k = 0;
            //char	user[50]	UNV_PACKED;
            for (; k < 50; k++)
            {
                LanPrg.LanServices.auth.user[k] = FromPanel[k + 32];
            }
            k = 0;
            //char	pass[50]	UNV_PACKED;
            for (; k < 50; k++)
            {
                LanPrg.LanServices.auth.pass[k] = FromPanel[k + 82];
            }
            // The e-mail block starts at 132 with a little-endian port, followed by five text
            // fields that end at 533.
            LanPrg.LanServices.email.smtp_port = Convert.ToUInt16(FromPanel[132] + (FromPanel[133] * 256));
            k = 0;
            //char	smtp[100]	UNV_PACKED;
            for (; k < 100; k++)
            {
                LanPrg.LanServices.email.smtp[k] = FromPanel[k + 134];
            }
            k = 0;
            //char	user[100]	UNV_PACKED;	
            for (; k < 100; k++)
            {
                LanPrg.LanServices.email.user[k] = FromPanel[k + 234];
            }
            k = 0;
            //char	pass[50]	UNV_PACKED;
            for (; k < 50; k++)
            {
                LanPrg.LanServices.email.pass[k] = FromPanel[k + 334];
            }
            k = 0;
            //char	sender[100]	UNV_PACKED;
            for (; k < 100; k++)
            {
                LanPrg.LanServices.email.sender[k] = FromPanel[k + 384];
            }
            k = 0;
            //char	subject[50]	UNV_PACKED;
            for (; k < 50; k++)
            {
                LanPrg.LanServices.email.subject[k] = FromPanel[k + 484];
            }

            // Casting a byte to an enum does not check the range, so an unknown value is kept as
            // an unnamed enum value.
            LanPrg.LanServices.email.ssl = (AnchiseGeneral.T_SSL_Mode)FromPanel[534];

            LanPrg.LanServices.email.auth = (AnchiseGeneral.T_AutenticationMode)FromPanel[535];
            //	DDNS
            LanPrg.LanServices.ddns.refresh = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[539] * 256) + FromPanel[538]) * 256) + FromPanel[537]) * 256) + FromPanel[536]);

            // The DDNS refresh value occupies 536 to 539, and the domain, user and password fill
            // 540 to 739.
            k = 0;
            //char	domain[100]	UNV_PACKED;
            for (; k < 100; k++) LanPrg.LanServices.ddns.domain[k] = FromPanel[k + 540];
            k = 0;
            //char	user[50]	UNV_PACKED;
            for (; k < 50; k++) LanPrg.LanServices.ddns.user[k] = FromPanel[k + 640];
            k = 0;
            //char	pass[50]	UNV_PACKED;
            for (; k < 50; k++) LanPrg.LanServices.ddns.pass[k] = FromPanel[k + 690];
            // Bytes 741 to 743 are skipped, and the NTP refresh is read from 744 to 747.
            LanPrg.LanServices.ddns.proto = (AnchiseGeneral.ddns_proto_t)FromPanel[740];
            //	NTP 
            LanPrg.LanServices.ntp.refresh = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[747] * 256) + FromPanel[746]) * 256) + FromPanel[745]) * 256) + FromPanel[744]);
            k = 0;
            //char	server[100]	UNV_PACKED;
            for (; k < 100; k++) LanPrg.LanServices.ntp.server[k] = FromPanel[k + 748];
            //service Siaflag SIAFlag;
            LanPrg.LanServices.SIAFlag.SIAFlags = FromPanel[848];
            // Byte 849 is skipped, and the period is little-endian at 850 and 851.
            LanPrg.LanServices.SIAFlag.Period = Convert.ToUInt16((FromPanel[851] * 256) + FromPanel[850]);
            //	Address book 
            k = 0;
            // There are 32 recipients of 144 bytes from 852. Each has Tipo at +0, Address at +1 to
            // +100, CodCliente at +101 to +106, Port at +108, Encryption at +110 and Key at +111
            // to +142. Byte +107 and byte +143 are unread.
            for (; k < 32; k++)
            {
                LanPrg.AddressBook.Recipient[k].Tipo = FromPanel[852 + (k * 144)];
                int j = 0;
                for (; j < 100; j++)
                {
                    LanPrg.AddressBook.Recipient[k].Address[j] = FromPanel[j + (852 + 1) + (k * 144)];
                }

                // When Tipo is 0, the Address is still copied but Port, Key, CodCliente and
                // Encryption are zeroed instead of read.
                if (LanPrg.AddressBook.Recipient[k].Tipo == 0)
                {
                    LanPrg.AddressBook.Recipient[k].Port = 0;

                    //char	Key[32];
                    j = 0;
                    for (; j < 32; j++) LanPrg.AddressBook.Recipient[k].Key[j] = 0;
                    // char	CodCliente[6];	
                    j = 0;
                    for (; j < 6; j++) LanPrg.AddressBook.Recipient[k].CodCliente[j] = 0;
                    //unsigned char Encryption;
                    LanPrg.AddressBook.Recipient[k].Encryption = 0;

                }
                else
                {
                    //char	CodCliente[6];	
                    j = 0;
                    for (; j < 6; j++) LanPrg.AddressBook.Recipient[k].CodCliente[j] = FromPanel[(j + 953) + (k * 144)];

                    // For recipient 1, the port is read from 1104 (low byte) and 1105 (high byte).
                    LanPrg.AddressBook.Recipient[k].Port = Convert.ToUInt16((FromPanel[961 + (k * 144)] * 256) + FromPanel[960 + (k * 144)]);
                    LanPrg.AddressBook.Recipient[k].Encryption = FromPanel[962 + (k * 144)];
                    //char	Key[32];
                    j = 0;
                    for (; j < 32; j++) LanPrg.AddressBook.Recipient[k].Key[j] = FromPanel[j + 963 + (k * 144)];
                }
            }
            //	action
            k = 0;
            // The action table begins at 852 + 32 × 144 = 5460, with 100 records of 28 bytes. It
            // ends at 8260, and bytes 25 to 27 of each record are unread.
            for (; k < 100; k++)
            {
                LanPrg.LanActionPrg[k].MaskIP = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[5463 + (k * 28)] * 256) + FromPanel[5462 + (k * 28)]) * 256) + FromPanel[5461 + (k * 28)]) * 256) + FromPanel[5460 + (k * 28)]);

                LanPrg.LanActionPrg[k].BodyAction.FromZone = Convert.ToUInt16((FromPanel[5465 + (k * 28)] * 256) + FromPanel[5464 + (k * 28)]);
                LanPrg.LanActionPrg[k].BodyAction.ToZone = Convert.ToUInt16((FromPanel[5467 + (k * 28)] * 256) + FromPanel[5466 + (k * 28)]);
                LanPrg.LanActionPrg[k].BodyAction.FromEvent = FromPanel[5468 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.ToEvent = FromPanel[5469 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.FromPoint = FromPanel[5470 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.ToPoint = FromPanel[5471 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.Block = FromPanel[5472 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.Cluster = FromPanel[5473 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.Panel = FromPanel[5474 + (k * 28)];

                // Camera number and two presets sit at record bytes 15 to 17. This differs from
                // the dialer actions, where the event code starts at byte 15.
                LanPrg.LanActionPrg[k].Camera.camera = FromPanel[5475 + (k * 28)];
                LanPrg.LanActionPrg[k].Camera.preset1 = FromPanel[5476 + (k * 28)];
                LanPrg.LanActionPrg[k].Camera.preset2 = FromPanel[5477 + (k * 28)];

                LanPrg.LanActionPrg[k].Attach = FromPanel[5478 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyIdx = FromPanel[5479 + (k * 28)];

                LanPrg.LanActionPrg[k].BodyAction.CodiceEvento[0] = FromPanel[5480 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.CodiceEvento[1] = FromPanel[5481 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.CodiceEvento[2] = FromPanel[5482 + (k * 28)];
                LanPrg.LanActionPrg[k].BodyAction.CodiceEvento[3] = FromPanel[5483 + (k * 28)];

                LanPrg.LanActionPrg[k].BodyAction.Flags = FromPanel[5484 + (k * 28)];
            }
            k = 0;
            // ERRORE NELLA MAPPA CHE COMINCIAVA DA 8200 ORA è CORRETTO
            for (; k < 100; k++)
            {
                // 100 bytes at 8260 to 8359 are copied raw into TimeZone.
                LanPrg.TimeZone[k] = FromPanel[k + 8260];
            }

            System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();

            // Each address is a one-character string. ASCIIEncoding turns a byte above 127 into
            // '?'.
            string valore = asen.GetString(FromPanel, 8360, 1);
            LanPrg.Espa444.MyAddress = valore;

            valore = asen.GetString(FromPanel, 8361, 1);
            LanPrg.Espa444.PagerAddress = valore;

            LanPrg.Espa444.Port = Convert.ToByte(FromPanel[8362]);

            LanPrg.Espa444.BitRate = Convert.ToByte(FromPanel[8363]);
            // Byte 8364 packs the serial flags. Bits 0 to 3 are single flags, bits 4 and 5 form
            // the two-bit HandShake, and bits 6 and 7 form the two-bit Parity.
            LanPrg.Espa444.Flag.IsMaster = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 0)) LanPrg.Espa444.Flag.IsMaster = 1;
            LanPrg.Espa444.Flag.TBD = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 1)) LanPrg.Espa444.Flag.TBD = 1;
            LanPrg.Espa444.Flag.DataBit = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 2)) LanPrg.Espa444.Flag.DataBit = 1;
            LanPrg.Espa444.Flag.Stop = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 3)) LanPrg.Espa444.Flag.Stop = 1;
            LanPrg.Espa444.Flag.HandShake = 0;
            // Each field is cleared first and then bits are set one at a time. For example, bits 4
            // and 5 both set give HandShake 3.
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 4)) LanPrg.Espa444.Flag.HandShake = AnchiseFunction.SetBit(LanPrg.Espa444.Flag.HandShake, 0, true);
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 5)) LanPrg.Espa444.Flag.HandShake = AnchiseFunction.SetBit(LanPrg.Espa444.Flag.HandShake, 1, true);
            LanPrg.Espa444.Flag.Parity = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 6)) LanPrg.Espa444.Flag.Parity = AnchiseFunction.SetBit(LanPrg.Espa444.Flag.Parity, 0, true);
            if (AnchiseFunction.IsBitSet(FromPanel[8364], 7)) LanPrg.Espa444.Flag.Parity = AnchiseFunction.SetBit(LanPrg.Espa444.Flag.Parity, 1, true);

            // Only bits 0 to 2 of byte 8365 are used as options.
            LanPrg.Espa444.Option.AppendZoneLabel = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8365], 0)) LanPrg.Espa444.Option.AppendZoneLabel = 1;
            LanPrg.Espa444.Option.AppendPanelLabel = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8365], 1)) LanPrg.Espa444.Option.AppendPanelLabel = 1;
            LanPrg.Espa444.Option.DiscardEventLabel = 0;
            if (AnchiseFunction.IsBitSet(FromPanel[8365], 2)) LanPrg.Espa444.Option.DiscardEventLabel = 1;

            LanPrg.Espa444.Future = Convert.ToUInt16((FromPanel[8367] * 256) + FromPanel[8366]);

            // The remote evacuation target uses 8 bytes from 8368: IP, port, type and zone number.
            int offset = 8368;

            LanPrg.RemoteEvacPrg.IP = Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(Convert.ToUInt32(FromPanel[3 + offset] * 256) + FromPanel[2 + offset]) * 256) + FromPanel[1 + offset]) * 256) + FromPanel[0 + offset]);
            LanPrg.RemoteEvacPrg.Port = Convert.ToUInt16((FromPanel[offset + 5] * 256) + FromPanel[offset + 4]);
            LanPrg.RemoteEvacPrg.Type = Convert.ToByte(FromPanel[offset + 6]);
            LanPrg.RemoteEvacPrg.ZoneNumber = Convert.ToByte(FromPanel[offset + 7]);
            // The zone table begins at 8376.
            offset += 8;
            try
            {
                k = 0;
                // There are 256 zones of 4 bytes: the group mask, a message byte and the
                // silenceable byte. The table ends at 9400.
                for (; k < 256; k++)
                {
                    LanPrg.EvacPrg.EvacZonePrg[k].EvacGroups = Convert.ToUInt16((FromPanel[offset + 1] * 256) + FromPanel[offset]);
                    // The message byte holds four two-bit values: standby, alert, pre-active and
                    // active, from the low bits up. For example, 0x9C gives 0, 3, 1 and 2.
                    byte appoggio = 0;
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 0)) appoggio = AnchiseFunction.SetBit(appoggio, 0, true);
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 1)) appoggio = AnchiseFunction.SetBit(appoggio, 1, true);
                    LanPrg.EvacPrg.EvacZonePrg[k].Message.MsgForStdby = appoggio;

                    appoggio = 0;
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 2)) appoggio = AnchiseFunction.SetBit(appoggio, 0, true);
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 3)) appoggio = AnchiseFunction.SetBit(appoggio, 1, true);
                    LanPrg.EvacPrg.EvacZonePrg[k].Message.MsgForAlert = appoggio;

                    appoggio = 0;
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 4)) appoggio = AnchiseFunction.SetBit(appoggio, 0, true);
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 5)) appoggio = AnchiseFunction.SetBit(appoggio, 1, true);
                    LanPrg.EvacPrg.EvacZonePrg[k].Message.MsgForPreActive = appoggio;

                    appoggio = 0;
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 6)) appoggio = AnchiseFunction.SetBit(appoggio, 0, true);
                    if (AnchiseFunction.IsBitSet(FromPanel[offset + 2], 7)) appoggio = AnchiseFunction.SetBit(appoggio, 1, true);
                    LanPrg.EvacPrg.EvacZonePrg[k].Message.MsgForActive = appoggio;

                    LanPrg.EvacPrg.EvacZonePrg[k].Flag.Silenceble = Convert.ToByte(FromPanel[offset + 3]);
                    offset += 4;
                }
            }
            catch (Exception ex)
            {
            }
            // The trailing words are read from wherever offset stopped, which is 9400 after all
            // 256 zones. If the loop was cut short by an exception, they are read from the record
            // where it failed.
            LanPrg.EvacPrg.EndMsgGroups = Convert.ToUInt16((FromPanel[offset + 1] * 256) + FromPanel[offset]);
            LanPrg.EvacPrg.Dummy = Convert.ToUInt16((FromPanel[offset + 3] * 256) + FromPanel[offset + 2]);
        }

        #endregion
    }
}
