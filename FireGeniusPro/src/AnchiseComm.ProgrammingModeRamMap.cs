/*
 * Sends programming-mode write or read requests to a device over `channel`, and holds the memory
 * addresses used when accessing a device's RAM. Both `inOutProgrammazione` overloads build a
 * five-byte payload and pass it with a command byte and an address byte to `channel.Command`. On a
 * write, a return code of 0, 1, 2 or 254 shows a message box, with the text taken from
 * `StringheFunct.CercaStringa` over `_DatiGlobali.StringheGlobali`. `RamMap` keeps one `uint`
 * address per area, and `InitRamMap` can reload them by release string.
 */
using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
// CLASSE PER LA COMUNICAZIONE CON LE MINILOGICHE
    //----------------------------------------

    public partial class AnchiseComm
    {

        /// <summary>
        /// Returns the `channel.Command` result. If `inOut` is neither 1 nor 0, it returns 0
        /// without touching the channel, so the caller cannot tell that case from a command that
        /// returned 0.
        /// </summary>
        public int inOutProgrammazione(int inOut, byte AdrressCommand, byte[] code, byte command)
        {
            // The payload is a fresh copy of the first five bytes of `code`, so `code` must have
            // at least five elements, or this throws. Bytes past index 4 are ignored.
            byte[] mydata = new byte[5];
            int ret = 0;

            mydata[0] = code[0];
            mydata[1] = code[1];
            mydata[2] = code[2];
            mydata[3] = code[3];
            mydata[4] = code[4];


            if (inOut == 1)//scrittura
            {
                // The caller-supplied `command` and `AdrressCommand` go straight through, with
                // `mydata` as the payload.
                ret = channel.Command( 0, 0, command, mydata, 0, 0, AdrressCommand);


                // Codes map to string entries as follows: 0 and 255 share entry 104, 1 gives 105,
                // 2 gives 106 and 254 gives 107. Any other code shows nothing and is only
                // returned.
                if (ret == 0)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 104, true));
                }
                else if (ret == 1)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 105, true));
                }
                else if (ret == 2)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 106, true));
                }
                else if (ret == 254)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 107, true));
                }
                else if (ret == 255)
                {
                    // For code 255, a message appears only when the write used a nonzero command.
                    // For example, `command` 0 with `ret` 255 returns silently.
                    if (command != 0)
                        MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 104, true));

                }







            }
            else if (inOut == 0)//lettura
            {
                // A read always sends command 1, whatever `command` holds. It shows no message,
                // leaving the code for the caller to check.
                ret = channel.Command( 0, 0, 1, mydata, 0, 0, AdrressCommand);
            }

            return ret;
        }

        /// <summary>
        /// Fixed-payload variant with a `void` return. The `channel.Command` result is used only to
        /// pick a message during a write and is otherwise discarded. A value of `inOut` other than
        /// 0 or 1 does nothing.
        /// </summary>
        public void inOutProgrammazione(int inOut, byte AdrressCommand)
        {
            byte[] mydata = new byte[5];
            int ret;

            mydata[0] =  0;
            mydata[1] =  0;
            mydata[2] =  0;
            mydata[3] =  0;
            // The payload is always 0, 0, 0, 0, 4, unlike the overload above, which copies it from
            // the caller.
            mydata[4] = 4;

            if (inOut == 1)//scrittura
            {
                // A write here always uses command 0.
                ret = channel.Command( 0, 0, 0, mydata, 0, 0, AdrressCommand);


                // Same code-to-message mapping as the first overload, except that there is no
                // branch for 255, so 255 passes silently.
                if (ret == 0)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 104, true));
                }
                else if (ret == 1)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 105, true));
                }
                else if (ret == 2)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 106, true));
                }
                else if (ret == 254)
                {
                    MessageBox.Show(StringheFunct.CercaStringa(243, _DatiGlobali.StringheGlobali, 107, true));
                }
                


            }
            else if (inOut == 0)//lettura
            {
                // Read with command 1 and the same fixed payload. The result lands in `ret` but is
                // never used or returned.
                ret = channel.Command( 0, 0, 1, mydata, 0, 0, AdrressCommand);
            }
        }


 // -------------------------------------------------
        // THIS CLASS MIRRORS THE ADDRESS OF THE MEMORY BANK IN THE MIRO MCUs
        public class RamMap
        {
            /// <summary>
            /// `_20msTimer` and `_Pc_Programming` have no initializer, so they start at 0, and
            /// `InitRamMap` never assigns them.
            /// </summary>
            public uint _20msTimer;
            public uint LoopModulePrg = 0xA0CBB800;
            public uint Codes = 0xA0CF2800;
            public uint ZonePrg = 0xA0CF2904;
             public uint TimerPrg = 0xA0CF8E94;
             public uint FestivePrg = 0xA0CF9314;
             public uint NacModulePrg = 0xA0CF948C;
             public uint PSUModulePrg = 0xA0CFA34C;
             public uint GroupsPrg = 0xA0CFA62C;
             public uint GroupsMatrix = 0xA0CFC06C;
             public uint EquationPrg = 0xA0D0A16C;
           public uint FilterAcceptEvent =0xA0D23264;
            public uint _Pc_Programming;
            public uint LanModulePrg = 0xA0D26694;
            public uint ExtinguishModulePrg = 0xA0D266A0;
            public uint SnapShotInfo = 0xA0D2ED90;
            public uint FaultDatePrg = 0xA0D32C10;
            public uint PeriodicActionPrg = 0xA0D32C10;
            public uint DaylightSavingItem = 0xA0D33C20;
            public uint TriggerPrg = 0xA0D10BEC;
            public uint ActionList = 0xA0D14E54;
            public uint PanelPrg = 0xA0D1587C;
            public uint PanelRt = 0xA0D1587C;
            public uint CustomButtonPrg = 0xA0D158AC;
            public uint HornetModulePrg = 0xA0D15A00;
            public uint NetWorkPrg = 0xA0D15A10;
            public uint BMSPrg = 0xA0D15C9C;
            public uint LedModulePrg = 0xA0D15CCC;
             public uint ReleModulePrg = 0xA0D16ACC;
             public uint RepeaterPrg = 0xA0D1780C;
             public uint CustomBmpPrg = 0xA0D17948;
             public uint CustomLabelPrg = 0xA0D179FC;
             public uint GroupsList = 0xA0D17C7C;
             public uint IOModulePrg = 0xA0D218BC;
             public uint DialModulePrg = 0xA0D224AC;
             public uint ComUart = 0xA0D224B8;
             public uint UpdateCanModule = 0xA0D2411C;
             public uint CustomButtonRt = 0xA0D24144;
             public uint LoopModuleRt = 0xA0D2416C;
             public uint NacModuleRt = 0xA0D5E98C;
             public uint PsuModuleRt = 0xA0D9F04C;
             public uint HornetModuleRt = 0xA0D9F194;
             public uint LedModuleRt = 0xA0DA31D4;
             public uint TimerRt = 0xA0DA3260;
             public uint GroupsRt = 0xA0DA32E0;
             public uint EquationRt = 0xA0DA9460;
             public uint ZoneRt = 0xA0DA9550;
             public uint CanStatus = 0xA0DB1250;
             public uint TcpCom = 0xA0DB544C;
             public uint ModbusTcpCom = 0xA0DB6054;
             public uint UsbCom = 0xA0DB6C5C;
             public uint BMS_Image = 0xA0DB7864;
             public uint working_modbus_map = 0xA0DFC024;
             public uint MODBUS = 0xA0DFC030;
             public uint working_modbusTCPIP_map = 0xA0DFC038;
             public uint MODBUS_TCPIP = 0xA0DFC044;
             public uint RepeaterRt = 0xA0DFC04C;
             public uint ReleModuleRt = 0xA0DFC0A8;
             public uint IOModuleRt = 0xA0E3C768;
             /// <summary>
             /// The `_Loop_*` fields hold small values, far below the other addresses. `InitRamMap`
             /// does not assign them, so they always keep these initializer values.
             /// </summary>
             public uint _Loop_Owner = 0x000004A8;   // RT variables
             public uint _Loop_Address = 0x00000427;
             public uint _Loop_Command = 0x0000042C;
             public uint _Loop_Data = 0x0000042D;
             public uint _Loop_SchedulerFlags = 0x00000420;
             public uint _Loop_StatusBusy = 0x00000419;
             public uint _Loop_StatusError = 0x0000041A;
             public uint _Loop_ByProtocolliInput = 0x00000414;
             public uint MemDescriptor = 0xA0E4CC78;
             public uint MemMirror = 0xA0E4D860;
             public uint EventLogger = 0xA0F4D860;
             public uint GuiRawData = 0xA0F72A5C;
             public uint StrOraData = 0xA0F80B5C;


            public RamMap() { }

            /// <summary>
            /// `release` is matched against the case labels by exact string comparison, and only
            /// "1.00" is handled. Any other string, including null, matches no case and leaves
            /// every field unchanged. The "1.00" values equal the field initializers, so on a new
            /// instance this call changes nothing. It does restore those values if the fields were
            /// reassigned earlier.
            /// </summary>
            public void InitRamMap(String release)
            {
                switch (release)
                {
                    case "1.00":
            LoopModulePrg = 0xA0CBB800;
			Codes = 0xA0CF2800;
            ZonePrg = 0xA0CF2904;
             TimerPrg = 0xA0CF8E94;
             FestivePrg = 0xA0CF9314;
             NacModulePrg = 0xA0CF948C;
             PSUModulePrg = 0xA0CFA34C;
             GroupsPrg = 0xA0CFA62C;
             GroupsMatrix = 0xA0CFC06C;
             EquationPrg = 0xA0D0A16C;
           FilterAcceptEvent = 0xA0D23264;
             TriggerPrg = 0xA0D10BEC;
             ActionList = 0xA0D14E54;
             PanelPrg = 0xA0D1587C;
             CustomButtonPrg = 0xA0D158AC;
             HornetModulePrg = 0xA0D15A00;
             NetWorkPrg = 0xA0D15A10;
             BMSPrg = 0xA0D15C9C;
             LedModulePrg = 0xA0D15CCC;
             ReleModulePrg = 0xA0D16ACC;
             RepeaterPrg = 0xA0D1780C;
             CustomBmpPrg = 0xA0D17948;
             CustomLabelPrg = 0xA0D179FC;
             GroupsList = 0xA0D17C7C;
             IOModulePrg = 0xA0D218BC;
             DialModulePrg = 0xA0D224AC;
             ComUart = 0xA0D224B8;
             UpdateCanModule = 0xA0D2411C;
             CustomButtonRt = 0xA0D24144;
             LoopModuleRt = 0xA0D2416C;
             NacModuleRt = 0xA0D5E98C;
             PsuModuleRt = 0xA0D9F04C;
             HornetModuleRt = 0xA0D9F194;
             LedModuleRt = 0xA0DA31D4;
             TimerRt = 0xA0DA3260;
             GroupsRt = 0xA0DA32E0;
             EquationRt = 0xA0DA9460;
             ZoneRt = 0xA0DA9550;
             CanStatus = 0xA0DB1250;
             TcpCom = 0xA0DB544C;
             ModbusTcpCom = 0xA0DB6054;
             UsbCom = 0xA0DB6C5C;
             BMS_Image = 0xA0DB7864;
             working_modbus_map = 0xA0DFC024;
             MODBUS = 0xA0DFC030;
             working_modbusTCPIP_map = 0xA0DFC038;
             MODBUS_TCPIP = 0xA0DFC044;
             RepeaterRt = 0xA0DFC04C;
             ReleModuleRt = 0xA0DFC0A8;
             IOModuleRt = 0xA0E3C768;
             MemDescriptor = 0xA0E4CC78;
             MemMirror = 0xA0E4D860;
             EventLogger = 0xA0F4D860;
             GuiRawData = 0xA0F72A5C;
             StrOraData = 0xA0F80B5C;
            // Fields that this case does not list, such as `_Pc_Programming`, `_20msTimer`,
            // `SnapShotInfo`, `LanModulePrg` and the `_Loop_*` entries, keep whatever value they
            // already have.
            break;

                }
            }

            }
        }
    }
