/*
 * Defines the installation image as nested records: Tag_RAM_Globale holds 20 clusters of 48 nodes
 * and 1000 users, and each T_Nodo carries every table of one panel. Nearly all records are
 * structs, so they are edited in place through array indexes or ref parameters, and an array
 * inside a struct stays null until a method allocates it. The Tag_RAM_Globale constructor
 * allocates the cluster-level arrays and prepares one node, while inizailizzaNodo allocates and
 * fills a node's tables, calling inizializzaDeviceLoop for each loop device. inizailizzaNodoForDB
 * wraps inizailizzaNodo while keeping the panel record. DeterminaClasseTipo and DeterminaClasse
 * map a device type to a class and a map icon, and DrasaliaSerialTcpSetting holds one link's
 * settings as a shared reference object.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace FireGeniusPro
{
    /// <summary>
    /// The data model of the program (also reached as AnchiseGeneral): the installation image
    /// Tag_RAM_Globale with its records, the constants and enums the code names, and the static
    /// helpers that initialise the records. Field names, types and array sizes follow their users.
    /// </summary>
    public class DrasaliaGeneral
    {
        /// <summary>Block numbers of DrasaliaComm.Read/Write for the loop passing commands.</summary>
        public static class RW
        {
            public const int read = 29;         // passing-command status
            public const int write = 30;        // send a passing command
            public const int read_Varius = 31;  // loop scan table
        }

        /// <summary>String ids of group 244 (loop and device captions).</summary>
        public static class STRINGA_DEVICE
        {
            /// <summary>
            /// inizailizzaNodo labels every loop device with this text, a space and the device
            /// index, so Device[0] to Device[240] are numbered from 0.
            /// </summary>
            public const int MSG_Punto = 108;
            /// <summary>
            /// inizailizzaNodo labels each loop with this text, a space and the loop number, so the
            /// two loops of a module are numbered 1 and 2.
            /// </summary>
            public const int MSG_Loop = 117;
        }

        /// <summary>Width of the fixed UTF-8, 0-terminated labels in the panel images.</summary>
        public const int cMaxPatLenght = 20;

        /// <summary>
        /// The explicit values keep Read at 0 and Write at 1 even if members are added or moved.
        /// </summary>
        public enum OperationMode { Read = 0, Write = 1 }

        /// <summary>Index of the progress caption (string 100+index of group 100) of a memory area.</summary>
        public enum RamArea { Extinguish = 54 }

        /// <summary>
        /// No values are given, so the members take 0 to 18 in declaration order, from
        /// Input_Multiplo at 0 to Remota_Out at 18. Inserting or moving a member renumbers every
        /// member after it.
        /// </summary>
        public enum virtualINusc
        {
            Input_Multiplo, Rivelatore_Incendio, Input_Tecnico, Input_Pre_Allarme, IN_Free_Attiva,
            Input_Free_Allarme, Input_Free_Inibizione, Input_Free_Fault, Input_Free_Sorveglianza,
            Input_Technical_Fault, Input_AllLarme, Funzioni_Booleane, Output_Multiplo,
            Sirena_Elettronica, ST_SIRENA, Output_AllLarme, Output_Fault, Output_Technical_Fault,
            Remota_Out
        }

        // Settings of the LAN board, stored as one byte on the panel.
        public enum ddns_proto_t { Nessuno = 0 }
        /// <summary>
        /// Only Nessuno (0) is named here and in the next enum. A byte cast to these enums can
        /// still hold any other value, since an enum is not limited to its named members.
        /// </summary>
        public enum T_SSL_Mode { Nessuno = 0 }
        public enum T_AutenticationMode { Nessuno = 0 }

        /// <summary>
        /// These three structs carry no fields, so in T_TpPoint.T_Info only byByte holds a value.
        /// </summary>
        public struct T_by_gas_detector { }
        public struct T_by_multimodule { }
        public struct T_by_generic { }

        /// <summary>
        /// A default camera record has every string and ListaPreset null, every number 0 and isSSL
        /// false, so code reading a field must not assume an empty string.
        /// </summary>
        public struct t_telecamere_onvif
        {
            public string descrizione;
            public int freq;
            public int id;
            public string ip;
            public bool isSSL;
            public string[] ListaPreset; // length set by its reader
            public string password;
            public int porta;
            public int post;
            public int pre;
            public string profile_name;
            public string profile_token;
            public string ptz;
            public string snapshot_uri;
            public string sProfiliLetti;
            public string stream_uri;
            public byte Tipo;
            public string username;
        }

        /// <summary>
        /// This is a class, so every method that takes it, by value or by ref, works on the same
        /// image. Its struct fields, such as Report_Int, can be changed in place as
        /// _Ram_Globale.Report_Int.Int1 = value, because a field of a class instance is a variable.
        /// </summary>
        public class Tag_RAM_Globale
        {
            /// <summary>
            /// This is a struct, so assigning a User entry here copies its fields. Later changes to
            /// that User slot are not seen through CurrentUser, and changes to CurrentUser do not
            /// reach the slot.
            /// </summary>
            public T_User CurrentUser;
            public T_LanCluster[] LanCluster; // [20]
            /// <summary>
            /// All five strings and File are null in a default record.
            /// </summary>
            public struct T_Report_Int
            {
                public byte[] File; // length set by its reader
                public string Int1;
                public string Int2;
                public string Int3;
                public string Int4;
                public string Int5;
            }
            public T_Report_Int Report_Int;
            /// <summary>
            /// Numeric fields start at 0 and strings at null until the record is filled.
            /// </summary>
            public struct T_Soluzione
            {
                public string DESCRIZIONE;
                public int FILESYSTEM_HUSH;
                public int FILESYSTEM_Id;
                public int ID_SOLUZIONE;
                public int ID_TIPO;
                public string NOTE;
                public string NUM_SOLUZIONE;
            }
            public T_Soluzione Soluzione;
            /// <summary>
            /// Slots start as default structs: isPresent false, IDUser 0 and every string null,
            /// Level_SW included.
            /// </summary>
            public T_User[] User; // [1000]

            /// <summary>
            /// Builds the whole installation: 20 clusters of 48 nodes, each cluster with its 48
            /// network records and 48 link settings (channel 1 current, as the network read sets it
            /// for a cluster it finds), 1000 user slots. Only node 1 of cluster 0,
            /// the panel the main window works on, is initialised here; the other nodes are
            /// initialised by inizailizzaNodo when a read or a load finds them.
            /// </summary>
            public Tag_RAM_Globale(globaldatatype DatiGlobali)
            {
                // T_LanCluster is a struct, so each cluster's arrays are set through the index
                // LanCluster[c]. A foreach variable or a local copy would receive them and leave
                // the array element unchanged.
                LanCluster = new T_LanCluster[20];
                for (int c = 0; c < 20; c++)
                {
                    // The 48 nodes are allocated but keep null tables; only Nodo[1] of cluster 0
                    // is filled below.
                    LanCluster[c].Nodo = new T_Nodo[48];
                    LanCluster[c].NetworkPrg = new T_LanCluster.T_NetworkPrg[48];
                    LanCluster[c].CanaleNodo = new DrasaliaSerialTcpSetting[48];
                    LanCluster[c].indexCanaleNodo = 1;
                    for (int n = 0; n < 48; n++)
                    {
                        // Each network record gets 20 cluster entries, each with a 5-byte Panels
                        // array: 20 × 48 × 20 = 19,200 ClusterPrg entries in the whole image.
                        LanCluster[c].NetworkPrg[n].ClusterPrg = new T_ClusterPrg[20];
                        for (int p = 0; p < 20; p++)
                            LanCluster[c].NetworkPrg[n].ClusterPrg[p].Panels = new byte[5];
                        // Each node gets a new object. DrasaliaSerialTcpSetting is a class, so
                        // storing one instance in all 48 slots would make every link change
                        // together.
                        LanCluster[c].CanaleNodo[n] = new DrasaliaSerialTcpSetting();
                    }
                }
                // Only the array is allocated; the 1000 slots keep their default values until
                // filled.
                User = new T_User[1000];
                // Passed by ref, so the tables are allocated into the array element itself rather
                // than into a copy of the node.
                inizailizzaNodo(ref LanCluster[0].Nodo[1], DatiGlobali);
            }
        }

        /// <summary>
        /// Copying a cluster copies its references, so the copy and the original share the same
        /// Nodo, NetworkPrg and CanaleNodo arrays.
        /// </summary>
        public struct T_LanCluster
        {
            public DrasaliaSerialTcpSetting[] CanaleNodo; // [48]
            public byte indexCanaleNodo;
            /// <summary>
            /// IsPresente, IsRepeater and RW_Totale start false for every cluster, since the
            /// constructor leaves them at their defaults.
            /// </summary>
            public bool IsPresente;
            public bool IsRepeater;
            public string Label;
            /// <summary>
            /// Allocated 48 per cluster, the same count as Nodo and CanaleNodo, with 20 ClusterPrg
            /// entries in each record.
            /// </summary>
            public struct T_NetworkPrg
            {
                public T_ClusterPrg[] ClusterPrg; // [20]
                public byte HornetGateway;
                public byte MyCluster;
                /// <summary>
                /// Gateway, IP and netmask are held as int, and MyPort as ushort, so a port runs
                /// from 0 to 65535.
                /// </summary>
                public int MyGateway;
                public int MyIP;
                public int MyNetMask;
                public ushort MyPort;
                public byte Stato;
            }
            public T_NetworkPrg[] NetworkPrg; // [48]
            public T_Nodo[] Nodo; // [48]
            public bool RW_Totale;
            public string WarningCluster;
        }

        /// <summary>
        /// T_Nodo is a struct whose tables are arrays and lists, so copying a node duplicates only
        /// its scalar fields. The copy and the original share every table, and a write into a table
        /// through either one is seen by both. The tables stay null until inizailizzaNodo allocates
        /// them.
        /// </summary>
        public struct T_Nodo
        {
            /// <summary>
            /// Allocated as 15 lists of 100 actions, which is 1,500 action slots per node.
            /// </summary>
            public struct T_ActionList
            {
                public struct T_ActionOfAction
                {
                    public struct T_Action
                    {
                        /// <summary>
                        /// Each action holds one element: For, How and What, plus a Where made of a
                        /// block byte and a ushort index.
                        /// </summary>
                        public struct T_ActionElement
                        {
                            public ushort For;
                            public byte How;
                            public byte What;
                            public struct T_Where
                            {
                                public byte Block;
                                public ushort Idx;
                            }
                            public T_Where Where;
                        }
                        public T_ActionElement ActionElement;
                        public byte Cluster;
                        public string Label;
                        public ushort NextAction;
                        public byte Panel;
                    }
                    public T_Action[] Action; // [100]
                }
                public T_ActionOfAction[] ActionOfAction; // [15]
            }
            public T_ActionList ActionList;
            /// <summary>
            /// These are lists, not fixed arrays. inizailizzaNodo creates them empty, so their
            /// length is the number of items added.
            /// </summary>
            public List<T_Bacnet_bi> Bacnet_bi;
            public List<T_Bacnet_bo> Bacnet_bo;
            public List<T_Bacnet_lsp> Bacnet_lsp;
            public List<T_Bacnet_lsz> Bacnet_lsz;
            /// <summary>
            /// 48 bytes per node, allocated by inizailizzaNodo.
            /// </summary>
            public byte[] BmsPrg; // [48]
            /// <summary>
            /// CAN status record: 39 module records plus flag and multi-packet bytes, all plain
            /// data.
            /// </summary>
            public struct T_CanStatus
            {
                public struct T_Flags
                {
                    public byte Changed;
                }
                public T_Flags Flags;
                public struct T_Modules
                {
                    public byte Address;
                    public byte Cabinet;
                    /// <summary>
                    /// FirmwareRelease and SerialNumber are uint, 32 bits each.
                    /// </summary>
                    public uint FirmwareRelease;
                    public byte Future;
                    public byte InterfaceCode;
                    public struct T_ModuleFlag
                    {
                        public byte Channel;
                        public byte Ignore;
                        public byte Presence;
                    }
                    public T_ModuleFlag ModuleFlag;
                    public byte Position;
                    public uint SerialNumber;
                    public byte Timeout;
                    public byte Tipo;
                }
                public T_Modules[] Modules; // [39]
                public struct T_MultiPacketCommand
                {
                    public struct T_ByBit
                    {
                        public byte DoubleAddress;
                        public byte InvalidAddress;
                        public byte MissingModule;
                        public byte notConfiguredAddress;
                    }
                    public T_ByBit ByBit;
                }
                public T_MultiPacketCommand MultiPacketCommand;
            }
            public T_CanStatus CanStatus;
            /// <summary>
            /// 15 lists of 100 codes, which is 1,500 per node. Each code has a 5-byte Digit array
            /// that inizailizzaNodo allocates one by one.
            /// </summary>
            public struct T_CodiciList
            {
                public struct T_CodeOfCode
                {
                    public struct T_Codici
                    {
                        public byte[] Digit; // [5]
                        public string Label;
                        public byte Level;
                    }
                    public T_Codici[] Codici; // [100]
                }
                public T_CodeOfCode[] CodeOfCode; // [15]
            }
            public T_CodiciList CodiciList;
            public struct T_cpuBck
            {
                public DrasaliaSerialTcpSetting CanaleBck;
            }
            public T_cpuBck cpuBck;
            public struct T_DaylightSavingItem
            {
                public uint DateTime;
                /// <summary>
                /// Offset is a signed short, so unlike most counters of the node it can be
                /// negative.
                /// </summary>
                public short Offset;
            }
            public T_DaylightSavingItem[] DaylightSavingItem; // [10]
            /// <summary>
            /// The dialer record is embedded in the node, not referenced. Its scalar settings are
            /// therefore copied with the node, while its arrays are shared.
            /// </summary>
            public T_RemoteDialPrg Dialer;
            /// <summary>
            /// Each of the 15 displays has 10 bitmaps, 10 buttons and 10 labels, which is 450 items
            /// per node. isPresente starts false in each item.
            /// </summary>
            public struct T_Display
            {
                public struct T_Bitmap
                {
                    public ushort BmsPanel;
                    public ushort BmsRegister;
                    public struct T_Flags
                    {
                        public byte Enabled;
                    }
                    public T_Flags Flags;
                    public byte IdBmpSet;
                    public byte IdBmpUnset;
                    /// <summary>
                    /// xPos, yPos, xSize and ySize are ushort, so coordinates and sizes run from 0
                    /// to 65535.
                    /// </summary>
                    public bool isPresente;
                    public ushort Mask;
                    public ushort xPos;
                    public ushort xSize;
                    public ushort yPos;
                    public ushort ySize;
                }
                public T_Bitmap[] Bitmap; // [10]
                public struct T_Button
                {
                    public ushort ActionId;
                    public ushort BitMapNumber;
                    public struct T_Flags
                    {
                        public byte Enabled;
                        public byte Level;
                    }
                    public T_Flags Flags;
                    public bool isPresente;
                    public string Label;
                    public ushort xPos;
                    public ushort xSize;
                    public ushort yPos;
                    public ushort ySize;
                }
                public T_Button[] Button; // [10]
                public struct T_Label
                {
                    public uint Color;
                    public bool isPresente;
                    public string Label;
                    public struct T_Stile
                    {
                        public byte Enabled;
                        public byte Font;
                    }
                    public T_Stile Stile;
                    public ushort xPos;
                    public ushort yPos;
                }
                public T_Label[] Label; // [10]
            }
            public T_Display[] Display; // [15]
            /// <summary>
            /// 64 equations with 100 items each, which is 6,400 items per node, each a type byte
            /// and a ushort value.
            /// </summary>
            public struct T_Equation
            {
                public struct T_EquationItem
                {
                    public byte itype;
                    public ushort ivalue;
                }
                public T_EquationItem[] EquationItem; // [100]
                public ushort InputGroups;
                public string Label;
                public ushort OffActionId;
                public ushort OnActionId;
                public byte StatusToGroup;
                public ushort SustainTime;
                public ushort ValidationTime;
            }
            public T_Equation[] Equation; // [64]
            /// <summary>
            /// 24 extinguish records per node. Each carries its own OutPattern (4), PointToZoneExt
            /// (200), PrgExtIn (3), PrgExtOut (4), PointToExt (20) and ZoneToExt (10) arrays, all
            /// allocated by inizailizzaNodo.
            /// </summary>
            public struct T_Extinguish
            {
                /// <summary>
                /// Each module record declares its own nested T_BoardCfg. They have the same fields
                /// but are separate types, so one cannot be assigned to another without copying
                /// field by field.
                /// </summary>
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public string Label;
                public struct T_ModuleOnly
                {
                    public ushort AfterCheckWaitTime;
                    public ushort AfterExtWaitTime;
                    public ushort AutoPreExtinguishTime;
                    public struct T_Flag
                    {
                        public byte LocalStopMode;
                        public byte PressostateAsFlowswitch;
                        public byte UseConfirm;
                    }
                    public T_Flag Flag;
                    public ushort ManualPreExtinguishTime;
                    public struct T_OutPattern
                    {
                        public ushort NacPattern;
                        public byte Length;
                    }
                    public T_OutPattern[] OutPattern; // [4]
                    public struct T_PointToZoneExt
                    {
                        public byte Block;
                        public byte Point;
                        public ushort Zona;
                    }
                    /// <summary>
                    /// 200 entries per extinguish record, which is 4,800 per node.
                    /// </summary>
                    public T_PointToZoneExt[] PointToZoneExt; // [200]
                    public struct T_PrgExtIn
                    {
                        public ushort Alarm;
                        public ushort Open;
                        public ushort Short;
                    }
                    public T_PrgExtIn[] PrgExtIn; // [3]
                    public struct T_PrgExtOut
                    {
                        public ushort Delay;
                        public ushort Endurance;
                        public struct T_Parameters
                        {
                            public byte Inverted;
                            public byte NoSupervision;
                        }
                        public T_Parameters Parameters;
                        public struct T_Threshold
                        {
                            public ushort Open;
                            public ushort Short;
                        }
                        public T_Threshold Threshold;
                    }
                    /// <summary>
                    /// Each output has a delay, an endurance, two parameter bytes, and open and
                    /// short thresholds as ushort.
                    /// </summary>
                    public T_PrgExtOut[] PrgExtOut; // [4]
                    public ushort ValveTime;
                }
                public T_ModuleOnly ModuleOnly;
                public struct T_PanelModule
                {
                    public struct T_PointToExt
                    {
                        public byte Block;
                        public byte Function;
                        public byte Point;
                    }
                    public T_PointToExt[] PointToExt; // [20]
                    public struct T_ZoneToExt
                    {
                        public byte Number;
                        public ushort Zona;
                    }
                    public T_ZoneToExt[] ZoneToExt; // [10]
                }
                public T_PanelModule PanelModule;
                public struct T_PanelOnly
                {
                    public ushort ActionOnAutoExt;
                    public ushort ActionOnExt;
                    public ushort ActionOnManualExt;
                    public ushort ActionOnPreExt;
                    public ushort GroupByAutoExt;
                    public ushort GroupByExt;
                    public ushort GroupByExternalStop;
                    public ushort GroupByFault;
                    public ushort GroupByManualExt;
                    public ushort GroupByManualStop;
                    public ushort GroupByPreExt;
                    public ushort GroupToExt;
                    public byte LevelByAutoExt;
                    public byte LevelByExt;
                    public byte LevelByExternalStop;
                    public byte LevelByFault;
                    public byte LevelByManualExt;
                    public byte LevelByManualStop;
                    public byte LevelByPreExt;
                }
                public T_PanelOnly PanelOnly;
            }
            public T_Extinguish[] Extinguish; // [24]
            public uint FaultDataPrg;
            /// <summary>
            /// 15 entries per node, each with day, month and year bytes, an endurance byte and one
            /// byte per weekday.
            /// </summary>
            public struct T_Festivita
            {
                public byte Day;
                public struct T_DayOfWeek
                {
                    public byte Domenica;
                    public byte Giovedi;
                    public byte Lunedi;
                    public byte Martedi;
                    public byte Mercoledi;
                    public byte Sabato;
                    public byte Venerdi;
                }
                public T_DayOfWeek DayOfWeek;
                public byte Endurance;
                public string Label;
                public byte Month;
                public byte Year;
            }
            public T_Festivita[] Festivita; // [15]
            /// <summary>
            /// Five filters per node, each with four masks of 3, 32, 6 and 125 bytes, that is 24,
            /// 256, 48 and 1000 bits.
            /// </summary>
            public struct T_FilterAcceptEvent
            {
                public byte[] MskCluster; // [3]
                public byte[] MskEvent; // [32]
                public byte[] MskPanel; // [6]
                public byte[] MskZone; // [125]
            }
            public T_FilterAcceptEvent[] FilterAcceptEvent; // [5]
            /// <summary>
            /// A slot of the group chain that GruppiConnessi walks. inizailizzaNodo sets both
            /// fields of all 1000 slots to 65535.
            /// </summary>
            public struct T_GrupList
            {
                /// <summary>
                /// The value GruppiConnessi adds to its result for this slot; it need not equal the
                /// slot's index.
                /// </summary>
                public ushort GroupId;
                /// <summary>
                /// Index of the next slot on the chain. 65535 ends it, and any other value must be
                /// below 1000 to index GrupList.
                /// </summary>
                public ushort NextGroup;
            }
            public T_GrupList[] GrupList; // [1000]
            /// <summary>
            /// 240 rows of 240 bytes, which is 57,600 bytes per node, with each row allocated
            /// separately by inizailizzaNodo.
            /// </summary>
            public struct T_GrupMatrix
            {
                public byte[] Row; // [240]
            }
            public T_GrupMatrix[] GrupMatrix; // [240]
            /// <summary>
            /// 1000 group records per node; Label starts null and every flag byte starts at 0.
            /// </summary>
            public struct T_Gruppi
            {
                public ushort activation_time;
                public ushort AutoAlarmDelay;
                public ushort deactivation_time;
                public byte Dimming;
                public struct T_Flags
                {
                    public byte ClusterGroup;
                    public byte enabled;
                    public byte force_deactivation;
                    public byte HornetGroup;
                    public byte LampBattTest;
                    public byte LampDimmer;
                    public byte LampFuncTest;
                    public byte LampRestMode;
                    public byte Protected;
                }
                public T_Flags Flags;
                public string Label;
            }
            public T_Gruppi[] Gruppi; // [1000]
            /// <summary>
            /// One record per node, not an array; only PanelConfig (6 bytes) needs allocating.
            /// </summary>
            public struct T_Hornet
            {
                public byte Address;
                public uint BitRate;
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public byte[] PanelConfig; // [6]
            }
            public T_Hornet Hornet;
            /// <summary>
            /// 15 image sets of 100 descriptors and 100 files each; each file's byte array stays
            /// null until something is stored in it.
            /// </summary>
            public struct T_Img
            {
                public struct T_Descrittore
                {
                    public uint addr_inizio;
                    public string ext;
                    public uint lenImg;
                }
                public T_Descrittore[] Descrittore; // [100]
                public struct T_File
                {
                    public byte[] file; // length set by its reader
                }
                public T_File[] File; // [100]
            }
            public T_Img[] Img; // [15]
            /// <summary>
            /// 4 modules of 16 lines each, which is 64 T_CommonLinePrg records per node, plus 4
            /// patterns per module.
            /// </summary>
            public struct T_IOModule16
            {
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public T_CommonLinePrg[] LinePrg; // [16]
                public struct T_Pattern
                {
                    public ushort NacPattern;
                    public byte Length;
                }
                public T_Pattern[] Pattern; // [4]
            }
            public T_IOModule16[] IOModule16; // [4]
            /// <summary>
            /// Starts false, and inizailizzaNodo leaves it unset.
            /// </summary>
            public bool IsPresente;
            /// <summary>
            /// Embedded LAN record; inizailizzaNodo allocates its address book, evacuation, action
            /// and service buffers.
            /// </summary>
            public T_LanPrg Lan;
            /// <summary>
            /// 7 LED modules of 50 entries each, which is 350 per node. Each module has its own
            /// printer filter masks.
            /// </summary>
            public struct T_LedModule
            {
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public byte HasPrinter;
                public struct T_LedPrg
                {
                    public ushort BmsPanel;
                    public ushort BmsRegister;
                    public ushort GreenMask;
                    public ushort RedMask;
                    public ushort YellowMask;
                }
                public T_LedPrg[] LedPrg; // [50]
                public struct T_PrinterFilter
                {
                    public byte[] MskCluster; // [3]
                    public byte[] MskEvent; // [32]
                    public byte[] MskPanel; // [6]
                    public byte[] MskZone; // [125]
                }
                /// <summary>
                /// Same four mask sizes as FilterAcceptEvent: 3, 32, 6 and 125 bytes.
                /// </summary>
                public T_PrinterFilter PrinterFilter;
            }
            public T_LedModule[] LedModule; // [7]
            /// <summary>
            /// A flat record of check bytes, note strings and three uint values; every string
            /// starts null and every byte at 0. It has fewer A2 entries than
            /// T_ListaControlloInizialePrg and no A3 entries.
            /// </summary>
            public struct T_ListaControlloInizialeBPrg
            {
                public byte A2Check1;
                public byte A2Check10;
                public byte A2Check11;
                public byte A2Check12;
                public byte A2Check13;
                public byte A2Check2;
                public byte A2Check3;
                public byte A2Check4;
                public byte A2Check5;
                public byte A2Check6;
                public byte A2Check7;
                public byte A2Check8;
                public byte A2Check9;
                public string A2Note;
                public string A2NoteAzioni1;
                public string A2NoteAzioni11;
                public string A2NoteAzioni12;
                public string A2NoteAzioni13;
                public string A2NoteAzioni2;
                public string A2NoteAzioni3;
                public string A2NoteAzioni4;
                public string A2NoteAzioni9;
                public byte A4AsdTime;
                public byte A4Check1;
                public byte A4Check10;
                public byte A4Check11;
                public byte A4Check12;
                public byte A4Check13;
                public byte A4Check14;
                public byte A4Check15;
                public byte A4Check2;
                public byte A4Check3;
                public byte A4Check4;
                public byte A4Check5;
                public byte A4Check6;
                public byte A4Check7;
                public byte A4Check8;
                public byte A4Check9;
                public string A4Note;
                public string A4NoteAzioni1;
                public string A4NoteAzioni10;
                public string A4NoteAzioni11;
                public string A4NoteAzioni12;
                public string A4NoteAzioni2;
                public string A4NoteAzioni3;
                public string A4NoteAzioni4;
                public string A4NoteAzioni7;
                public string A4NoteAzioni8;
                public string A4NoteAzioni9;
                public byte Asd;
                public byte Civile;
                public byte Collettiva;
                public string CommIndirizzo;
                public string CommRag;
                public string CommUbicazione;
                public uint DataA;
                public uint DataDa;
                public uint DataIntervento;
                public byte Difformita;
                public byte doc1;
                public byte doc2;
                public byte doc3;
                public byte doc4;
                public byte doc5;
                public byte doc6;
                public byte Estinzione;
                public string GruppoVerificaFunz1;
                public string GruppoVerificaFunz2;
                public string GruppoVerificaFunz3;
                public string GruppoVerificaFunz4;
                public string GruppoVerificaNome1;
                public string GruppoVerificaNome2;
                public string GruppoVerificaNome3;
                public string GruppoVerificaNome4;
                public byte Indirizzata;
                public byte Industriale;
                public byte InfoComm;
                public string Nomedoc1;
                public string Nomedoc2;
                public string Nomedoc3;
                public string Nomedoc4;
                public string Nomedoc5;
                public string Nomedoc6;
                public string Note1;
                public byte PaginaA2;
                public byte PaginaA3;
                public byte PaginaA4;
                public byte presente;
                public byte Rischio;
                public byte SoluzioneDiff;
                public byte TipoVerifica;
            }
            public T_ListaControlloInizialeBPrg ListaControlloInizialeBPrg;
            /// <summary>
            /// Same shape as T_ListaControlloInizialeBPrg, plus the A3 checks and notes, A2 checks
            /// up to 18 and an Allegati byte. The two records are separate types and cannot be
            /// assigned to each other.
            /// </summary>
            public struct T_ListaControlloInizialePrg
            {
                public byte A2Check1;
                public byte A2Check10;
                public byte A2Check11;
                public byte A2Check12;
                public byte A2Check13;
                public byte A2Check14;
                public byte A2Check15;
                public byte A2Check16;
                public byte A2Check17;
                public byte A2Check18;
                public byte A2Check2;
                public byte A2Check3;
                public byte A2Check4;
                public byte A2Check5;
                public byte A2Check6;
                public byte A2Check7;
                public byte A2Check8;
                public byte A2Check9;
                public string A2Note;
                public string A2NoteAzioni1;
                public string A2NoteAzioni10;
                public string A2NoteAzioni11;
                public string A2NoteAzioni12;
                public string A2NoteAzioni13;
                public string A2NoteAzioni14;
                public string A2NoteAzioni15;
                public string A2NoteAzioni16;
                public string A2NoteAzioni17;
                public string A2NoteAzioni18;
                public string A2NoteAzioni2;
                public string A2NoteAzioni3;
                public string A2NoteAzioni4;
                public string A2NoteAzioni5;
                public string A2NoteAzioni6;
                public string A2NoteAzioni7;
                public string A2NoteAzioni8;
                public string A2NoteAzioni9;
                public byte A3Check1;
                public byte A3Check10;
                public byte A3Check11;
                public byte A3Check12;
                public byte A3Check13;
                public byte A3Check14;
                public byte A3Check15;
                public byte A3Check16;
                public byte A3Check17;
                public byte A3Check2;
                public byte A3Check3;
                public byte A3Check4;
                public byte A3Check5;
                public byte A3Check6;
                public byte A3Check7;
                public byte A3Check8;
                public byte A3Check9;
                public string A3Note;
                public string A3NoteAzioni1;
                public string A3NoteAzioni10;
                public string A3NoteAzioni11;
                public string A3NoteAzioni12;
                public string A3NoteAzioni13;
                public string A3NoteAzioni15;
                public string A3NoteAzioni16;
                public string A3NoteAzioni17;
                public string A3NoteAzioni2;
                public string A3NoteAzioni3;
                public string A3NoteAzioni4;
                public string A3NoteAzioni5;
                public string A3NoteAzioni9;
                public byte A4AsdTime;
                public byte A4Check1;
                public byte A4Check10;
                public byte A4Check11;
                public byte A4Check12;
                public byte A4Check13;
                public byte A4Check14;
                public byte A4Check15;
                public byte A4Check2;
                public byte A4Check3;
                public byte A4Check4;
                public byte A4Check5;
                public byte A4Check6;
                public byte A4Check7;
                public byte A4Check8;
                public byte A4Check9;
                public string A4Note;
                public string A4NoteAzioni1;
                public string A4NoteAzioni10;
                public string A4NoteAzioni11;
                public string A4NoteAzioni12;
                public string A4NoteAzioni2;
                public string A4NoteAzioni3;
                public string A4NoteAzioni4;
                public string A4NoteAzioni7;
                public string A4NoteAzioni8;
                public string A4NoteAzioni9;
                public byte Allegati;
                public byte Asd;
                public byte Civile;
                public byte Collettiva;
                public string CommIndirizzo;
                public string CommRag;
                public string CommUbicazione;
                public uint DataA;
                public uint DataDa;
                public uint DataIntervento;
                public byte Difformita;
                public byte doc1;
                public byte doc2;
                public byte doc3;
                public byte doc4;
                public byte doc5;
                public byte doc6;
                public byte Estinzione;
                public string GruppoVerificaFunz1;
                public string GruppoVerificaFunz2;
                public string GruppoVerificaFunz3;
                public string GruppoVerificaFunz4;
                public string GruppoVerificaNome1;
                public string GruppoVerificaNome2;
                public string GruppoVerificaNome3;
                public string GruppoVerificaNome4;
                public byte Indirizzata;
                public byte Industriale;
                public byte InfoComm;
                public string Nomedoc1;
                public string Nomedoc2;
                public string Nomedoc3;
                public string Nomedoc4;
                public string Nomedoc5;
                public string Nomedoc6;
                public string Note1;
                public byte PaginaA2;
                public byte PaginaA3;
                public byte PaginaA4;
                public byte presente;
                public byte Rischio;
                public byte SoluzioneDiff;
                public byte TipoVerifica;
            }
            public T_ListaControlloInizialePrg ListaControlloInizialePrg;
            /// <summary>
            /// 20,000 elements per node, each marked empty by inizailizzaNodo. FirstEvent and
            /// LastEvent are ushort, which holds any value up to 65,535.
            /// </summary>
            public struct T_Logger
            {
                public T_LogElement[] Elements; // [20000]
                public ushort FirstEvent;
                public struct T_Flags
                {
                    public byte Rolled;
                    public byte Sequence;
                }
                public T_Flags Flags;
                public ushort LastEvent;
            }
            public T_Logger Logger;
            /// <summary>
            /// 8 loop modules per node, each with 2 loops, 2 device backups, 2 passing-command
            /// records and 2 scan tables. A node therefore has 16 loops and 16 × 241 = 3,856 device
            /// slots.
            /// </summary>
            public struct T_LoopModulePrg
            {
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public ushort Current;
                /// <summary>
                /// Same count as LoopPrg: 2 per module, each with 241 lamps.
                /// </summary>
                public T_DeviceInfoBackup[] DeviceInfoBackup; // [2]
                public T_LoopPrg[] LoopPrg; // [2]
                /// <summary>
                /// One passing-command record per loop of the module. Each holds three 256-ushort
                /// tables, a 128-byte memory buffer, and 4-byte address and loop-command buffers.
                /// </summary>
                public T_PassingCmd[] PassingCmd; // [2]
                public ushort Resistence;
                public byte TempID_ED300;
                /// <summary>
                /// One scan table per loop of the module, each with 241 TpPoint entries.
                /// </summary>
                public T_Various[] Various; // [2]
                public ushort Voltage;
            }
            public T_LoopModulePrg[] LoopModulePrg; // [8]
            /// <summary>
            /// 9,192 rows per node; FileData and FileName start null in every row.
            /// </summary>
            public struct T_Map
            {
                public struct T_Row
                {
                    public byte Color;
                    public byte Enrolled;
                    public byte[] FileData; // length set by its reader
                    public string FileName;
                    public ushort xPos;
                    public ushort yPos;
                }
                public T_Row[] Row; // [9192]
            }
            public T_Map Map;
            /// <summary>
            /// Member lists of one group. CaricaUsciteInGruppoZero adds to GroupOUT and keeps it
            /// free of equal entries.
            /// </summary>
            public struct T_MyGrupList
            {
                /// <summary>
                /// Starts at 0; inizailizzaNodo does not set it, unlike the GroupId of GrupList.
                /// </summary>
                public ushort GroupId;
                public List<T_GroupList_IN> GroupIN;
                /// <summary>
                /// These are lists of structs, so an item read with list[i] is a copy. To change a
                /// stored entry, assign a whole new T_GroupList_OUT back to list[i].
                /// </summary>
                public List<T_GroupList_OUT> GroupOUT;
            }
            public T_MyGrupList[] MyGrupList; // [1000]
            /// <summary>
            /// 16 modules, each with 4 NAC lines of 5 ushort thresholds and 4 patterns.
            /// </summary>
            public struct T_NacsModule
            {
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public struct T_NacPrg
                {
                    public T_CommonLinePrg CommonLinePrg;
                    public ushort[] Threshold; // [5]
                }
                public T_NacPrg[] NacPrg; // [4]
                public struct T_Pattern
                {
                    public ushort NacPattern;
                    public byte Length;
                }
                public T_Pattern[] Pattern; // [4]
            }
            public T_NacsModule[] NacsModule; // [16]
            /// <summary>
            /// The node's own panel record; inizailizzaNodoForDB saves this field and restores it
            /// around inizailizzaNodo.
            /// </summary>
            public T_PanelPrg Panel;
            public struct T_PeriodicAction
            {
                public ushort ActionIdx;
                public ushort Delay;
                public struct T_Flag
                {
                    public byte Enabled;
                    public byte Now;
                }
                public T_Flag Flag;
                public ushort Period;
            }
            /// <summary>
            /// 5 periodic actions per node, each with a ushort action index, delay and period.
            /// </summary>
            public T_PeriodicAction[] PeriodicAction; // [5]
            public string Pin_Panel;
            /// <summary>
            /// 4 supply modules, each with 3 NAC lines of 5 thresholds and 4 patterns.
            /// MainsFaultDelay is an int, unlike the ushort delays elsewhere in the node.
            /// </summary>
            public struct T_PSUModule
            {
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public int MainsFaultDelay;
                public struct T_NacPrg
                {
                    public T_CommonLinePrg CommonLinePrg;
                    public ushort[] Threshold; // [5]
                }
                public T_NacPrg[] NacPrg; // [3]
                public struct T_Pattern
                {
                    public ushort NacPattern;
                    public byte Length;
                }
                public T_Pattern[] Pattern; // [4]
            }
            public T_PSUModule[] PSUModule; // [4]
            /// <summary>
            /// 16 relay modules, each with 4 relay lines and 4 patterns.
            /// </summary>
            public struct T_RelayModule
            {
                public struct T_BoardCfg
                {
                    public struct T_BoardCfg_Flags
                    {
                        public byte Enrolled;
                    }
                    public T_BoardCfg_Flags BoardCfg_Flags;
                    public byte Position;
                    public uint SerialNumber;
                    public byte SLot;
                }
                public T_BoardCfg BoardCfg;
                public byte CanChannel;
                public struct T_Pattern
                {
                    public ushort NacPattern;
                    public byte Length;
                }
                public T_Pattern[] Pattern; // [4]
                public T_CommonLinePrg[] RelePrg; // [4]
            }
            public T_RelayModule[] RelayModule; // [16]
            /// <summary>
            /// 15 repeaters per node, each with 5 event filters and its own T_PanelPrg.
            /// inizailizzaNodo allocates the two byte arrays of each repeater's panel separately
            /// from the node's.
            /// </summary>
            public struct T_Repeater
            {
                public struct T_FilterAcceptEvent
                {
                    public byte[] MskCluster; // [3]
                    public byte[] MskEvent; // [32]
                    public byte[] MskPanel; // [6]
                    public byte[] MskZone; // [125]
                }
                public T_FilterAcceptEvent[] FilterAcceptEvent; // [5]
                public struct T_Flag
                {
                    public byte Enrolled;
                }
                public T_Flag Flag;
                public string Label;
                public T_PanelPrg Panel;
            }
            public T_Repeater[] Repeater; // [15]
            public struct T_SnapshotInfo
            {
                public byte Block;
                public byte Camera;
                public byte Cluster;
                public uint IP;
                public byte Panel;
                public byte Point;
                public ushort Port;
                public byte Preset;
                public ushort Zone;
            }
            /// <summary>
            /// 1000 snapshot entries; IP is a uint and Port a ushort.
            /// </summary>
            public T_SnapshotInfo[] SnapshotInfo; // [1000]
            public t_telecamere_onvif[] TelecamereOnvif; // [200]
            /// <summary>
            /// 32 timers per node, each with two time bands of hour and minute bytes and a start
            /// and a stop action id.
            /// </summary>
            public struct T_Timers
            {
                public byte Day;
                public struct T_DayOfWeek
                {
                    public byte Domenica;
                    public byte Enabled;
                    public byte Festivi;
                    public byte Giovedi;
                    public byte Lunedi;
                    public byte Martedi;
                    public byte Mercoledi;
                    public byte NoFestivo;
                    public byte Sabato;
                    public byte Venerdi;
                }
                public T_DayOfWeek DayOfWeek;
                /// <summary>
                /// Fascia1 and Fascia2 have the same fields but are separate types, so one band
                /// cannot be assigned from the other without copying each field.
                /// </summary>
                public struct T_Fascia1
                {
                    public byte MinStart;
                    public byte MinStop;
                    public byte OraStart;
                    public byte OraStop;
                }
                public T_Fascia1 Fascia1;
                public struct T_Fascia2
                {
                    public byte MinStart;
                    public byte MinStop;
                    public byte OraStart;
                    public byte OraStop;
                }
                public T_Fascia2 Fascia2;
                public string Label;
                public byte Month;
                public ushort StartActionId;
                public ushort StopActionId;
                public byte Year;
            }
            public T_Timers[] Timers; // [32]
            /// <summary>
            /// 500 triggers per node. Punto holds a block plus a start and an end address byte,
            /// Zona a start and end ushort, and Uscita a block and an address byte.
            /// </summary>
            public struct T_Triggers
            {
                public byte Cluster;
                public byte Event_start;
                public byte Event_stop;
                public string Label;
                public struct T_Option
                {
                    public byte ActivationEvt;
                    public byte Mode;
                    public byte Signal;
                }
                public T_Option Option;
                public byte Panel;
                public struct T_Punto
                {
                    public struct T_Address
                    {
                        public byte End;
                        public byte Start;
                    }
                    public T_Address Address;
                    public byte Block;
                }
                public T_Punto Punto;
                public struct T_Uscita
                {
                    public byte address;
                    public byte block;
                }
                public T_Uscita Uscita;
                public struct T_Zona
                {
                    public ushort End;
                    public ushort Start;
                }
                public T_Zona Zona;
            }
            public T_Triggers[] Triggers; // [500]
            /// <summary>
            /// Each zone has two flag bytes, a label and two ushort times. The array has 1001
            /// slots, so indexes 0 to 1000 are valid.
            /// </summary>
            public struct T_Zone
            {
                public struct T_Flags
                {
                    public byte CorrelationTypeB;
                    public byte TwoPrealarmForceAlarm;
                }
                public T_Flags Flags;
                public string Label;
                public ushort PreAlarmTime;
                public ushort RecognizeTime;
            }
            public T_Zone[] Zone; // [1001]
        }

        /// <summary>
        /// Used in two places: the node's own Panel and each Repeater[].Panel. inizailizzaNodo
        /// allocates ActiveEvtPriority (11) and CustomerCodes (5) for all 16 of them per node.
        /// </summary>
        public struct T_PanelPrg
        {
            public byte[] ActiveEvtPriority; // [11]
            public byte AfterExtinguishLockTime;
            public ushort ClearSilenceTime;
            public byte[] CustomerCodes; // [5]
            public struct T_EvacuateMode
            {
                public ushort InputGroups;
                public byte Mode;
            }
            public T_EvacuateMode EvacuateMode;
            /// <summary>
            /// Embedded signature record; a default T_PanelPrg has FirmaHardware null and every
            /// version field 0.
            /// </summary>
            public T_FirmaRom FirmaRom;
            public struct T_Flag
            {
                public byte BackupPanel;
                public byte BuzzerMute;
                public byte DimLCDOnMainFault;
                public byte IsPanel;
                public byte LockSilence;
                public byte ModBusTcpDisabled;
                public byte TwoAlarmSkipPrealarm;
            }
            public T_Flag Flag;
            public struct T_GasFlag
            {
                public byte Byte;
                public byte MuteGasAlarm;
                public byte MuteGasAlert;
                public byte MuteGasPrealarm;
                public byte PopGasAlarm;
                public byte PopGasAlert;
                public byte PopGasPrelarm;
            }
            public T_GasFlag GasFlag;
            public struct T_Info
            {
                public byte Cabinet;
                public byte Slot;
            }
            public T_Info Info;
            public string Label;
            /// <summary>
            /// A default record holds DateTime.MinValue here.
            /// </summary>
            public DateTime LastCommand;
            public byte Ready;
            public ushort RepeaterAddress;
        }

        /// <summary>
        /// Plain version data: Brand and LoopsAvailable bytes, four ushort version numbers, a
        /// ushort LanguageAvailable and a FirmaHardware string.
        /// </summary>
        public struct T_FirmaRom
        {
            public byte Brand;
            public ushort CmdVersion;
            public string FirmaHardware;
            public ushort LanguageAvailable;
            public byte LoopsAvailable;
            public ushort PrgMapVersion;
            public ushort RtMapVersion;
            public ushort StructVersion;
        }

        /// <summary>
        /// The LAN record of a node. inizailizzaNodo allocates all its byte buffers at the fixed
        /// lengths noted on each field, and its enum fields start at Nessuno (0).
        /// </summary>
        public struct T_LanPrg
        {
            public struct T_AddressBook
            {
                public struct T_Recipient
                {
                    public byte[] Address; // [100]
                    public byte[] CodCliente; // [6]
                    public byte Encryption;
                    public byte[] Key; // [32]
                    public string Label;
                    public ushort Port;
                    public byte Tipo;
                }
                /// <summary>
                /// 32 recipients, each with a 100-byte Address, a 6-byte CodCliente and a 32-byte
                /// Key.
                /// </summary>
                public T_Recipient[] Recipient; // [32]
            }
            public T_AddressBook AddressBook;
            public string bacnet_pass;
            public struct T_BoardCfg
            {
                public struct T_BoardCfg_Flags
                {
                    public byte Enrolled;
                }
                public T_BoardCfg_Flags BoardCfg_Flags;
                public byte Position;
                public uint SerialNumber;
                public byte SLot;
            }
            public T_BoardCfg BoardCfg;
            public int device_id;
            public string device_name;
            /// <summary>
            /// MyAddress and PagerAddress start as "\0" after inizailizzaNodo; the flag and option
            /// fields are single bytes.
            /// </summary>
            public struct T_Espa444
            {
                public byte BitRate;
                public struct T_Flag
                {
                    public byte DataBit;
                    public byte HandShake;
                    public byte IsMaster;
                    public byte Parity;
                    public byte Stop;
                    public byte TBD;
                }
                public T_Flag Flag;
                public ushort Future;
                public string MyAddress;
                public struct T_Option
                {
                    public byte AppendPanelLabel;
                    public byte AppendZoneLabel;
                    public byte DiscardEventLabel;
                }
                public T_Option Option;
                public string PagerAddress;
                public byte Port;
            }
            public T_Espa444 Espa444;
            public struct T_EvacPrg
            {
                public ushort Dummy;
                public ushort EndMsgGroups;
                /// <summary>
                /// 256 zone entries per node, each with a ushort group value, two flag bytes and
                /// four message bytes.
                /// </summary>
                public struct T_EvacZonePrg
                {
                    public ushort EvacGroups;
                    public struct T_Flag
                    {
                        public byte ByByte;
                        public byte Silenceble;
                    }
                    public T_Flag Flag;
                    public struct T_Message
                    {
                        public byte MsgForActive;
                        public byte MsgForAlert;
                        public byte MsgForPreActive;
                        public byte MsgForStdby;
                    }
                    public T_Message Message;
                }
                public T_EvacZonePrg[] EvacZonePrg; // [256]
            }
            public T_EvacPrg EvacPrg;
            /// <summary>
            /// 100 LAN actions per node. Each BodyAction has a 4-byte CodiceEvento that
            /// inizailizzaNodo allocates one by one.
            /// </summary>
            public struct T_LanActionPrg
            {
                public byte Attach;
                public struct T_BodyAction
                {
                    public byte Block;
                    public byte Cluster;
                    public byte[] CodiceEvento; // [4]
                    public byte Flags;
                    public byte FromEvent;
                    public byte FromPoint;
                    public ushort FromZone;
                    public byte Panel;
                    public byte ToEvent;
                    public byte ToPoint;
                    public ushort ToZone;
                }
                public T_BodyAction BodyAction;
                public byte BodyIdx;
                public struct T_Camera
                {
                    public byte camera;
                    public byte preset1;
                    public byte preset2;
                }
                public T_Camera Camera;
                public uint MaskIP;
            }
            public T_LanActionPrg[] LanActionPrg; // [100]
            /// <summary>
            /// Addresses are held as uint (ip, gateway, subnet_mask, dns) and ports as ushort; MAC
            /// is 6 bytes.
            /// </summary>
            public struct T_LanConfig
            {
                public ushort com_port;
                public uint dns;
                public byte Flags;
                public uint gateway;
                public uint ip;
                public byte[] MAC; // [6]
                public byte Regulator;
                public ushort ssl_port;
                public uint subnet_mask;
                public byte TBD;
                public ushort web_port;
            }
            public T_LanConfig LanConfig;
            /// <summary>
            /// Credentials, server names and subjects are fixed byte buffers, not strings.
            /// inizailizzaNodo sets their lengths: 50 for the auth, ddns and email passwords, and
            /// 100 for the ddns domain, the ntp server, and the email sender, smtp and user.
            /// </summary>
            public struct T_LanServices
            {
                public struct T_auth
                {
                    public byte[] pass; // [50]
                    public byte[] user; // [50]
                }
                public T_auth auth;
                public struct T_ddns
                {
                    public byte[] domain; // [100]
                    public byte[] pass; // [50]
                    public ddns_proto_t proto;
                    public uint refresh;
                    public byte[] user; // [50]
                }
                public T_ddns ddns;
                public struct T_email
                {
                    public T_AutenticationMode auth;
                    public byte[] pass; // [50]
                    public byte[] sender; // [100]
                    public byte[] smtp; // [100]
                    public ushort smtp_port;
                    public T_SSL_Mode ssl;
                    public byte[] subject; // [50]
                    public byte[] user; // [100]
                }
                public T_email email;
                public struct T_ntp
                {
                    public uint refresh;
                    public byte[] server; // [100]
                }
                public T_ntp ntp;
                public struct T_SIAFlag
                {
                    public ushort Period;
                    public byte SIAFlags;
                }
                public T_SIAFlag SIAFlag;
            }
            public T_LanServices LanServices;
            /// <summary>
            /// IP as uint and Port as ushort, like the other address fields of this record.
            /// </summary>
            public struct T_RemoteEvacPrg
            {
                public uint IP;
                public ushort Port;
                public byte Type;
                public byte ZoneNumber;
            }
            public T_RemoteEvacPrg RemoteEvacPrg;
            /// <summary>
            /// 100 bytes, allocated by inizailizzaNodo.
            /// </summary>
            public byte[] TimeZone; // [100]
        }

        /// <summary>
        /// The dialer record of a node: 100 actions, 100 message heads and bodies, 15 phone
        /// entries, 100 SMS texts and 10 SMS commands. inizailizzaNodo allocates all of them except
        /// each Message_Body's body.
        /// </summary>
        public struct T_RemoteDialPrg
        {
            public struct T_Action
            {
                public struct T_BodyAction
                {
                    public byte Block;
                    public byte Cluster;
                    public byte[] CodiceEvento; // [4]
                    public byte Flags;
                    public byte FromEvent;
                    public byte FromPoint;
                    public ushort FromZone;
                    public byte Panel;
                    public byte ToEvent;
                    public byte ToPoint;
                    public ushort ToZone;
                }
                public T_BodyAction BodyAction;
                public byte IdxSms;
                public uint MaskNumeri;
                public byte[] MessaggiVocali; // [4]
            }
            public T_Action[] Action; // [100]
            public struct T_BoardCfg
            {
                public struct T_BoardCfg_Flags
                {
                    public byte Enrolled;
                }
                public T_BoardCfg_Flags BoardCfg_Flags;
                public byte Position;
                public uint SerialNumber;
                public byte SLot;
            }
            public T_BoardCfg BoardCfg;
            public struct T_CreditCheck
            {
                public byte Flags;
                public byte[] MessRisposta; // [30]
                public byte[] NumMessRichiesta; // [50]
                public byte[] NumRisposta; // [20]
            }
            public T_CreditCheck CreditCheck;
            /// <summary>
            /// Fixed byte buffers of 30, 100, 30, 30, 6, 32, 220, 30 and 16 bytes in field order;
            /// SIA_ModeAES is the only single byte.
            /// </summary>
            public struct T_GPRS
            {
                public byte[] APN_Name; // [30]
                public byte[] DomainName; // [100]
                public byte[] Greeting; // [30]
                public byte[] Pass_APN; // [30]
                public byte[] Port; // [6]
                public byte[] SIA_Key; // [32]
                public byte SIA_ModeAES;
                public byte[] URLs_Cloud; // [220]
                public byte[] User_APN; // [30]
                public byte[] UserName; // [16]
            }
            public T_GPRS GPRS;
            public struct T_Gsm
            {
                public byte CreditCheckPeriod;
                public byte CreditThreshold;
                public byte NumSmsRedirect;
                public byte VolumeBalance;
                public byte VolumeIn;
                public byte VolumeOut;
            }
            public T_Gsm Gsm;
            /// <summary>
            /// body has no fixed length and stays null until a message is stored in it.
            /// </summary>
            public struct T_Message_Body
            {
                public byte[] body; // length set by its reader
            }
            public T_Message_Body[] Message_Body; // [100]
            /// <summary>
            /// addr_inizio and addr_fine are uint and codifica is ushort; the label starts null.
            /// </summary>
            public struct T_Message_Head
            {
                public uint addr_fine;
                public uint addr_inizio;
                public ushort codifica;
                public string Label;
            }
            public T_Message_Head[] Message_Head; // [100]
            /// <summary>
            /// 15 entries, each with a 6-byte CodCliente and a 20-byte Numero.
            /// </summary>
            public struct T_NumTel
            {
                public byte ActionOnRecognized;
                public byte[] CodCliente; // [6]
                public string Label;
                public byte[] Numero; // [20]
                public byte Opzioni;
                public byte Tipo;
            }
            public T_NumTel[] NumTel; // [15]
            public struct T_Options
            {
                public byte CallAttempts;
                public ushort DelayMissingPSTN;
                public ushort Flags;
                public byte RepeatMessage;
                public byte VolumeDTMF;
                public byte VolumeToniIngPSTN;
                public byte VolumeVoce;
            }
            public T_Options Options;
            public struct T_Sms
            {
                public string body;
                public string Label;
            }
            /// <summary>
            /// These are strings, unlike the byte buffers in the rest of the dialer record; both
            /// start null.
            /// </summary>
            public T_Sms[] Sms; // [100]
            public struct T_SmsCmdx
            {
                public byte Action;
                public byte[] Text; // [20]
            }
            /// <summary>
            /// 10 SMS commands, each an action byte and a 20-byte Text.
            /// </summary>
            public T_SmsCmdx[] SmsCmdx; // [10]
        }

        /// <summary>
        /// One loop: three sets of timing values, 241 device records, loop flags, two limit bytes
        /// and a Type byte.
        /// </summary>
        public struct T_LoopPrg
        {
            public struct T_ApolloPhy
            {
                public ushort T0;
                public ushort T1;
                public ushort TEX;
                public ushort TI;
                public ushort TN;
                public ushort TP;
                public ushort TR;
                public ushort TW;
                public ushort V2p;
                public byte VHigh;
                public byte VLow;
                public ushort Vp;
            }
            public T_ApolloPhy ApolloPhy;
            public struct T_ArgusPhy
            {
                public ushort TD;
                public ushort TH0;
                public ushort TH1;
                public ushort THI;
                public ushort TL0;
                public ushort TL1;
                public ushort TM;
                public ushort TRES;
                public ushort TRESH;
                public ushort TS;
                public byte VHighAlarm;
                public byte VHighQuiet;
                public byte VLow;
                public ushort Vp;
            }
            public T_ArgusPhy ArgusPhy;
            /// <summary>
            /// 241 devices, indexes 0 to 240; inizailizzaNodo labels each one and resets it with
            /// inizializzaDeviceLoop.
            /// </summary>
            public T_LoopDevPrg[] Device; // [241]
            public struct T_InimPhy
            {
                public ushort TA;
                public ushort TD;
                public ushort TH0;
                public ushort TH1;
                public ushort THI;
                public ushort TL0;
                public ushort TL1;
                public ushort TP;
                public ushort TR;
                public byte VHighAlarm;
                public byte VHighQuiet;
                public byte VLow;
                public ushort Vp;
            }
            public T_InimPhy InimPhy;
            /// <summary>
            /// inizailizzaNodo sets this to the loop caption followed by loop number 1 or 2.
            /// </summary>
            public string Label;
            public struct T_LoopFlags
            {
                public byte DoppioDriving;
                public byte Enrolled;
                public byte EvalDirty;
                public byte ReCheckLoop;
                public byte SkipNotEnrolled;
                public byte Wires;
            }
            public T_LoopFlags LoopFlags;
            public byte MaxNumLedOn;
            public byte MaxNumRemoteOn;
            public byte Type;
        }

        /// <summary>
        /// The record that inizializzaDeviceLoop resets. Afterwards only CommonLinePrg.Label,
        /// InputGroups, OutputGroup and Allarme differ from the default.
        /// </summary>
        public struct T_LoopDevPrg
        {
            public ushort ALARM_COUNTER;
            public string Allarme;
            public byte Byte0;
            public byte Byte1;
            /// <summary>
            /// An embedded line record of the same type that I/O, relay and NAC lines use; its Type
            /// feeds DeterminaClasse.
            /// </summary>
            public T_CommonLinePrg CommonLinePrg;
            public ushort Dirty;
            public bool Disegnato;
            public byte Father;
            public byte Group;
            /// <summary>
            /// MainSensitivity, Options and SecondSensitivity are embedded records, all zero after
            /// inizializzaDeviceLoop.
            /// </summary>
            public T_MainSensitivity MainSensitivity;
            public T_OptionsLoopDevPrg Options;
            public T_SecondSensitivity SecondSensitivity;
            /// <summary>
            /// inizializzaDeviceLoop sets this back to 0 when it resets the device.
            /// </summary>
            public uint SerialNumber;
            public ushort Tensione;
            public byte TimerIdx;
            public byte X;
            public byte Y;
        }

        /// <summary>
        /// Common record for a line, used by loop devices, I/O module lines, relays and NAC
        /// outputs.
        /// </summary>
        public struct T_CommonLinePrg
        {
            public ushort Delay;
            public byte DETECTING_MODE;
            public ushort Endurance;
            public byte EW2Sensitivity;
            public byte EWSensitivity;
            public byte FilterTime;
            public struct T_Flags
            {
                public byte Enrolled;
                public byte EvaluateAlert;
                public byte Filtered;
                public byte IndicateSilenced;
                public byte Inverted;
                public byte IsMultiModule;
                public byte LogOutActivation;
                public byte LowLight;
                public byte LowVolume;
                public byte MoreInfo;
                public byte NoSupervision;
                public byte NotSynchronized;
                public byte OutDisableMode;
                public byte OutIgnoreReset;
                public byte OutNoSupervision;
                public byte OutputLatched;
                public byte PostResetFiltered;
                public byte PreactiveMode;
                public byte Tacitabile;
                public byte UndisabledByZone;
                public byte Unlatching;
                public byte UseVerify;
            }
            public T_Flags Flags;
            /// <summary>
            /// inizializzaDeviceLoop sets InputGroups and OutputGroup to 65535; a default record
            /// has 0 here instead.
            /// </summary>
            public ushort InputGroups;
            public byte IsConventional;
            public string Label;
            public byte Mode;
            public ushort OffActionID;
            public ushort OnActionID;
            public byte OPERATING_MODE;
            public struct T_Output
            {
                public struct T_OutputSignals
                {
                    public struct T_ByBit
                    {
                        public byte SigForAll;
                        public byte SigForEW;
                        public byte SigForPreal;
                        public byte SigForStdby;
                    }
                    public T_ByBit ByBit;
                }
                public T_OutputSignals OutputSignals;
            }
            public T_Output Output;
            public ushort OutputGroup;
            public byte OutputType;
            public byte padding1;
            public byte SWAP_LOGICO;
            /// <summary>
            /// DeterminaClasse reads this as the type of a loop device. On loop type 4, values 1 to
            /// 11 map to a class, and 0 or 12 and above map to class 0.
            /// </summary>
            public byte Type;
            public ushort Verification_Check_time;
            public byte Verification_OFF_Time;
            /// <summary>
            /// A ushort that inizializzaDeviceLoop leaves at 0.
            /// </summary>
            public ushort Zona;
        }

        /// <summary>
        /// The main and second sensitivity records have the same fields but separate nested types,
        /// so one cannot be assigned to the other directly.
        /// </summary>
        public struct T_MainSensitivity
        {
            public struct T_MainSensitivityByBit
            {
                public byte HeatSensitivity;
                public byte Mode;
                public byte SmokeSensitivity;
            }
            public T_MainSensitivityByBit MainSensitivityByBit;
        }

        public struct T_SecondSensitivity
        {
            public struct T_SecondSensitivityByBit
            {
                public byte HeatSensitivity;
                public byte Mode;
                public byte SmokeSensitivity;
            }
            public T_SecondSensitivityByBit SecondSensitivityByBit;
        }

        /// <summary>
        /// Seven option bytes per device, all 0 after inizializzaDeviceLoop.
        /// </summary>
        public struct T_OptionsLoopDevPrg
        {
            public byte FollowGuarded;
            public byte FollowTimer;
            public byte LedAutoDrived;
            public byte LedBlink;
            public byte NoIncRemoteNum;
            public byte RemoteBlink;
            public byte RepeatitionOutput;
        }

        /// <summary>
        /// Same length, 241, as a loop's Device array.
        /// </summary>
        public struct T_DeviceInfoBackup
        {
            public T_Lamp[] Lamp; // [241]
        }

        /// <summary>
        /// The three date-time fields and ErrorCounter are uint; Status and Autonomy are bytes.
        /// </summary>
        public struct T_Lamp
        {
            public byte Autonomy;
            public uint AutonomyDateTime;
            public uint DeployDateTime;
            public uint ErrorCounter;
            public uint FunctionalDateTime;
            public ushort Future;
            public byte Status;
        }

        /// <summary>
        /// Passing-command record of one loop. inizailizzaNodo allocates its three 256-ushort
        /// tables, its 128-byte memory buffer and its two 4-byte buffers.
        /// </summary>
        public struct T_PassingCmd
        {
            public byte[] Address; // [4]
            public byte ByteCounter;
            public struct T_Bytes
            {
                public struct T_ByALARM_COUNTER
                {
                    public ushort[] Data; // [256]
                }
                public T_ByALARM_COUNTER ByALARM_COUNTER;
                public struct T_ByDirty
                {
                    public ushort[] Data; // [256]
                }
                public T_ByDirty ByDirty;
                public struct T_ByLoopCmd
                {
                    public byte[] Data; // [4]
                }
                public T_ByLoopCmd ByLoopCmd;
                public struct T_ByMemory
                {
                    public ushort Address;
                    /// <summary>
                    /// ByMemory has its own ushort Address and NumByte, separate from the command's
                    /// 4-byte Address.
                    /// </summary>
                    public byte[] Data; // [128]
                    public ushort NumByte;
                }
                public T_ByMemory ByMemory;
                public struct T_ByPower
                {
                    public ushort[] Data; // [256]
                }
                public T_ByPower ByPower;
            }
            public T_Bytes Bytes;
            public ushort Command;
            public byte ErrorCounter;
            public T_PassingOptions PassingOptions;
            public byte Status;
        }

        public struct T_PassingOptions
        {
            public byte Loop;
        }

        /// <summary>
        /// Scan table of one loop: a 4-byte AddrMask, a 30-byte Double and 241 TpPoint entries,
        /// each TpPoint with its own 4-byte Address.
        /// </summary>
        public struct T_Various
        {
            public byte[] AddrMask; // [4]
            public byte Current;
            public byte[] Double; // [30]
            public byte ErrorCounter;
            public byte Idx;
            public byte Phase;
            public T_TpPoint[] TpPoint; // [241]
        }

        /// <summary>
        /// inizailizzaNodo allocates the 4-byte Address for each entry; the serial number is the
        /// uint SerialNumeber.
        /// </summary>
        public struct T_TpPoint
        {
            public byte[] Address; // [4]
            public byte Father;
            public struct T_Info
            {
                public T_by_gas_detector by_gas_detector;
                public T_by_generic by_generic;
                public T_by_multimodule by_multimodule;
                public byte byByte;
            }
            public T_Info Info;
            public byte Logical;
            public uint SerialNumeber;
            public byte Type;
        }

        /// <summary>
        /// One of the 1000 user slots in Tag_RAM_Globale.User.
        /// </summary>
        public struct T_User
        {
            public int IDUser;
            public bool isPresent;
            /// <summary>
            /// ControllaLivelloUser reads one character of this string at the section's position,
            /// and the section is allowed only when that character is '1'.
            /// </summary>
            public string Level_SW;
            public string LVLUSER;
            public string Password;
            public string Pin_Panel;
            public string RQP;
            public string Username;
        }

        /// <summary>
        /// A slot is free while EventId is 0xFF; every other field of a free slot is 0 or null.
        /// </summary>
        public struct T_LogElement
        {
            public byte Block;
            public byte Cluster;
            public struct T_Control
            {
                public byte Acked;
                public byte Empty;
                public byte Restored;
                public byte Sequence;
            }
            public T_Control Control;
            public byte EventId;
            public int IDbyPanel;
            public byte Panel;
            public string PanelLabel;
            public ushort Point;
            public string PointLabel;
            public uint TimeDate;
            public ushort Zone;
            public string ZoneLabel;
        }

        /// <summary>
        /// Input counterpart of T_GroupList_OUT, with the same seven int fields ending in _IN.
        /// </summary>
        public struct T_GroupList_IN
        {
            public int A_panel_IN;
            public int A_tipo_IN;
            public int commontype_IN;
            public int indice_IN;
            public int Loop_IN;
            public int Modulo_IN;
            public int protocollo_IN;
        }

        /// <summary>
        /// The output entry that CaricaUsciteInGruppoZero builds. Its duplicate check uses this
        /// struct's default Equals, which compares every field, so any field added here also
        /// becomes part of what makes two entries equal.
        /// </summary>
        public struct T_GroupList_OUT
        {
            public int A_panel_OUT;
            public int A_tipo_OUT;
            public int commontype_OUT;
            public int indice_OUT;
            public int Loop_OUT;
            public int Modulo_OUT;
            public int protocollo_OUT;
        }

        /// <summary>
        /// 20 per network record; Panels is 5 bytes, allocated by the Tag_RAM_Globale constructor.
        /// </summary>
        public struct T_ClusterPrg
        {
            public int IP;
            public string Label;
            public byte[] Panels; // [5]
            public ushort Port;
            public struct T_RepeaterOf
            {
                public byte Cluster;
                public byte Panels;
            }
            public T_RepeaterOf RepeaterOf;
        }

        /// <summary>
        /// Three strings, all null in a default value.
        /// </summary>
        public struct T_SIAIP_CODE
        {
            public string CODE;
            public string INFO;
            public string LABEL;
        }

        public struct T_TIMES_ZONES
        {
            public int ID_TIMES_ZONES;
            public string LOCATION;
            public string TZ_STRING;
        }

        /// <summary>
        /// Item of a node's Bacnet_lsp list: a ushort index, a panel byte, a type and a counter
        /// byte, and a label.
        /// </summary>
        public struct T_Bacnet_lsp
        {
            public byte Counter;
            public ushort index;
            public string Label;
            public byte Panel;
            public byte Type;
        }

        /// <summary>
        /// Item of Bacnet_lsz; unlike the other three item types it has a ushort Zona and no type
        /// or counter.
        /// </summary>
        public struct T_Bacnet_lsz
        {
            public ushort index;
            public string Label;
            public byte Panel;
            public ushort Zona;
        }

        /// <summary>
        /// Same fields as T_Bacnet_bi and T_Bacnet_lsp but a separate type; items of Bacnet_bo.
        /// </summary>
        public struct T_Bacnet_bo
        {
            public byte Counter;
            public ushort index;
            public string Label;
            public byte Panel;
            public byte Type;
        }

        /// <summary>
        /// Item of Bacnet_bi, with the same fields as the bo and lsp items.
        /// </summary>
        public struct T_Bacnet_bi
        {
            public byte Counter;
            public ushort index;
            public string Label;
            public byte Panel;
            public byte Type;
        }


        /// <summary>The program's database, Data\DB_FPRO.mdb beside the program.</summary>
        public static string PathDataDB()
        {
            // Built from the application's base directory, so the path does not depend on the
            // current working directory.
            return AppDomain.CurrentDomain.BaseDirectory + "\\Data\\DB_FPRO.mdb";
        }

        /// <summary>
        /// The program's data: its callers open it as the database (users), so it is the same
        /// file as PathDataDB().
        /// </summary>
        public static string PathData()
        {
            return PathDataDB();
        }

        /// <summary>
        /// Sets a loop device to its defaults: not enrolled, type 0, zone 0, no input or output
        /// group (65535). The label set by the caller is kept. protocol is the loop type (4).
        /// </summary>
        public static void inizializzaDeviceLoop(ref T_LoopDevPrg device, int protocol)
        {
            // Read before the reset, because new T_LoopDevPrg() clears every field, the label
            // included.
            string label = device.CommonLinePrg.Label;
            // Every number, flag, serial number and nested record goes back to 0, and every string
            // to null.
            device = new T_LoopDevPrg();
            device.CommonLinePrg.Label = label;
            // InputGroups and OutputGroup take 65535 instead of the default 0.
            device.CommonLinePrg.InputGroups = 65535;
            device.CommonLinePrg.OutputGroup = 65535;
            // Allarme comes back as an empty string, not null; the record's other strings stay
            // null.
            device.Allarme = "";
        }

        /// <summary>
        /// Class of a device type on a loop of the given protocol: 0 unknown, 1 detector,
        /// 2 call point, 3 output module, 4 input module, 5 sounder, 6 input/output module.
        /// The types are those of the protocol 4 loops (the icon order of the loop map); other
        /// protocols have no table here and give 0.
        /// </summary>
        public static int DeterminaClasseTipo(byte commonType, byte protocol)
        {
            // Any protocol other than 4 gives 0, whatever the type. Example: type 7 gives 5 on
            // protocol 4 and 0 on protocol 3.
            if (protocol != 4) return 0;
            switch (commonType)
            {
                case 1: case 2: case 3: case 11: return 1;   // ottico, termico, ottico-termico, gas
                case 4: return 2;                            // pulsante
                case 6: return 3;                            // modulo uscita
                case 5: case 9: case 10: return 4;           // modulo ingresso, micro, ingresso convenzionale
                case 7: return 5;                            // sirena
                case 8: return 6;                            // modulo ingresso/uscita
                // Types 1 to 11 are all listed above, so only 0 and 12 to 255 reach this case.
                default: return 0;
            }
        }

        /// <summary>1-based icon of a device on the loop map: its class (DeterminaClasseTipo) + 1.</summary>
        public static int DeterminaClasse(T_LoopDevPrg device, byte loopType)
        {
            // Example: Type 8 on loop type 4 gives class 6 and icon 7, while any type on another
            // loop type gives icon 1.
            return DeterminaClasseTipo(device.CommonLinePrg.Type, loopType) + 1;
        }

        /// <summary>
        /// Allocates every table of a node to the sizes its readers and writers use and sets the
        /// empty values: loop labels and device labels from the strings, devices with no group,
        /// group lists ended (65535), logger slots empty (EventId 0xFF).
        /// </summary>
        public static void inizailizzaNodo(ref T_Nodo nodo, globaldatatype DatiGlobali)
        {
            // new T[n] of a struct gives n default elements whose inner arrays are null. Every
            // nested array is therefore allocated in its own loop, as here for the 15 × 100 =
            // 1,500 actions.
            nodo.ActionList.ActionOfAction = new T_Nodo.T_ActionList.T_ActionOfAction[15];
            for (int i3 = 0; i3 < 15; i3++)
            {
                nodo.ActionList.ActionOfAction[i3].Action = new T_Nodo.T_ActionList.T_ActionOfAction.T_Action[100];
            }
            // Empty lists, which code fills by adding items rather than by indexing fixed slots.
            nodo.Bacnet_bi = new List<T_Bacnet_bi>();
            nodo.Bacnet_bo = new List<T_Bacnet_bo>();
            nodo.Bacnet_lsp = new List<T_Bacnet_lsp>();
            nodo.Bacnet_lsz = new List<T_Bacnet_lsz>();
            nodo.BmsPrg = new byte[48];
            nodo.CanStatus.Modules = new T_Nodo.T_CanStatus.T_Modules[39];
            // 15 × 100 = 1,500 code entries, each needing its own 5-byte Digit array.
            nodo.CodiciList.CodeOfCode = new T_Nodo.T_CodiciList.T_CodeOfCode[15];
            for (int i3 = 0; i3 < 15; i3++)
            {
                nodo.CodiciList.CodeOfCode[i3].Codici = new T_Nodo.T_CodiciList.T_CodeOfCode.T_Codici[100];
                for (int i4 = 0; i4 < 100; i4++)
                {
                    nodo.CodiciList.CodeOfCode[i3].Codici[i4].Digit = new byte[5];
                }
            }
            nodo.DaylightSavingItem = new T_Nodo.T_DaylightSavingItem[10];
            // 100 actions, each with a 4-byte CodiceEvento and a 4-byte MessaggiVocali.
            nodo.Dialer.Action = new T_RemoteDialPrg.T_Action[100];
            for (int i3 = 0; i3 < 100; i3++)
            {
                nodo.Dialer.Action[i3].BodyAction.CodiceEvento = new byte[4];
                nodo.Dialer.Action[i3].MessaggiVocali = new byte[4];
            }
            nodo.Dialer.CreditCheck.MessRisposta = new byte[30];
            nodo.Dialer.CreditCheck.NumMessRichiesta = new byte[50];
            nodo.Dialer.CreditCheck.NumRisposta = new byte[20];
            // Fixed sizes of the GPRS buffers; any text copied into them must stay within these
            // lengths.
            nodo.Dialer.GPRS.APN_Name = new byte[30];
            nodo.Dialer.GPRS.DomainName = new byte[100];
            nodo.Dialer.GPRS.Greeting = new byte[30];
            nodo.Dialer.GPRS.Pass_APN = new byte[30];
            nodo.Dialer.GPRS.Port = new byte[6];
            nodo.Dialer.GPRS.SIA_Key = new byte[32];
            nodo.Dialer.GPRS.URLs_Cloud = new byte[220];
            nodo.Dialer.GPRS.User_APN = new byte[30];
            nodo.Dialer.GPRS.UserName = new byte[16];
            // Message_Body elements get no body array here; it stays null.
            nodo.Dialer.Message_Body = new T_RemoteDialPrg.T_Message_Body[100];
            nodo.Dialer.Message_Head = new T_RemoteDialPrg.T_Message_Head[100];
            nodo.Dialer.NumTel = new T_RemoteDialPrg.T_NumTel[15];
            for (int i3 = 0; i3 < 15; i3++)
            {
                nodo.Dialer.NumTel[i3].CodCliente = new byte[6];
                nodo.Dialer.NumTel[i3].Numero = new byte[20];
            }
            nodo.Dialer.Sms = new T_RemoteDialPrg.T_Sms[100];
            nodo.Dialer.SmsCmdx = new T_RemoteDialPrg.T_SmsCmdx[10];
            for (int i3 = 0; i3 < 10; i3++)
            {
                nodo.Dialer.SmsCmdx[i3].Text = new byte[20];
            }
            // 15 displays × (10 bitmaps + 10 buttons + 10 labels).
            nodo.Display = new T_Nodo.T_Display[15];
            for (int i3 = 0; i3 < 15; i3++)
            {
                nodo.Display[i3].Bitmap = new T_Nodo.T_Display.T_Bitmap[10];
                nodo.Display[i3].Button = new T_Nodo.T_Display.T_Button[10];
                nodo.Display[i3].Label = new T_Nodo.T_Display.T_Label[10];
            }
            // 64 × 100 = 6,400 equation items.
            nodo.Equation = new T_Nodo.T_Equation[64];
            for (int i3 = 0; i3 < 64; i3++)
            {
                nodo.Equation[i3].EquationItem = new T_Nodo.T_Equation.T_EquationItem[100];
            }
            nodo.Extinguish = new T_Nodo.T_Extinguish[24];
            for (int i3 = 0; i3 < 24; i3++)
            {
                nodo.Extinguish[i3].ModuleOnly.OutPattern = new T_Nodo.T_Extinguish.T_ModuleOnly.T_OutPattern[4];
                // 200 per record × 24 records = 4,800 point-to-zone entries.
                nodo.Extinguish[i3].ModuleOnly.PointToZoneExt = new T_Nodo.T_Extinguish.T_ModuleOnly.T_PointToZoneExt[200];
                nodo.Extinguish[i3].ModuleOnly.PrgExtIn = new T_Nodo.T_Extinguish.T_ModuleOnly.T_PrgExtIn[3];
                nodo.Extinguish[i3].ModuleOnly.PrgExtOut = new T_Nodo.T_Extinguish.T_ModuleOnly.T_PrgExtOut[4];
                nodo.Extinguish[i3].PanelModule.PointToExt = new T_Nodo.T_Extinguish.T_PanelModule.T_PointToExt[20];
                nodo.Extinguish[i3].PanelModule.ZoneToExt = new T_Nodo.T_Extinguish.T_PanelModule.T_ZoneToExt[10];
            }
            nodo.Festivita = new T_Nodo.T_Festivita[15];
            // Each of the 5 filters gets 3 + 32 + 6 + 125 = 166 bytes of masks.
            nodo.FilterAcceptEvent = new T_Nodo.T_FilterAcceptEvent[5];
            for (int i3 = 0; i3 < 5; i3++)
            {
                nodo.FilterAcceptEvent[i3].MskCluster = new byte[3];
                nodo.FilterAcceptEvent[i3].MskEvent = new byte[32];
                nodo.FilterAcceptEvent[i3].MskPanel = new byte[6];
                nodo.FilterAcceptEvent[i3].MskZone = new byte[125];
            }
            // Allocated as 1000 zeroed slots; the loop near the end of this method sets both
            // fields of each slot to 65535.
            nodo.GrupList = new T_Nodo.T_GrupList[1000];
            // 240 rows × 240 bytes = 57,600 bytes.
            nodo.GrupMatrix = new T_Nodo.T_GrupMatrix[240];
            for (int i3 = 0; i3 < 240; i3++)
            {
                nodo.GrupMatrix[i3].Row = new byte[240];
            }
            // The group records stay default: Label null and flags 0.
            nodo.Gruppi = new T_Nodo.T_Gruppi[1000];
            nodo.Hornet.PanelConfig = new byte[6];
            // 15 × 100 descriptors and file slots; the file byte arrays stay null.
            nodo.Img = new T_Nodo.T_Img[15];
            for (int i3 = 0; i3 < 15; i3++)
            {
                nodo.Img[i3].Descrittore = new T_Nodo.T_Img.T_Descrittore[100];
                nodo.Img[i3].File = new T_Nodo.T_Img.T_File[100];
            }
            // 4 × 16 = 64 line records and 4 × 4 patterns.
            nodo.IOModule16 = new T_Nodo.T_IOModule16[4];
            for (int i3 = 0; i3 < 4; i3++)
            {
                nodo.IOModule16[i3].LinePrg = new T_CommonLinePrg[16];
                nodo.IOModule16[i3].Pattern = new T_Nodo.T_IOModule16.T_Pattern[4];
            }
            // 32 recipients × (100 + 6 + 32) bytes = 4,416 bytes of buffers.
            nodo.Lan.AddressBook.Recipient = new T_LanPrg.T_AddressBook.T_Recipient[32];
            for (int i3 = 0; i3 < 32; i3++)
            {
                nodo.Lan.AddressBook.Recipient[i3].Address = new byte[100];
                nodo.Lan.AddressBook.Recipient[i3].CodCliente = new byte[6];
                nodo.Lan.AddressBook.Recipient[i3].Key = new byte[32];
            }
            // The 256 zone entries have no inner arrays, so no allocation loop is needed.
            nodo.Lan.EvacPrg.EvacZonePrg = new T_LanPrg.T_EvacPrg.T_EvacZonePrg[256];
            nodo.Lan.LanActionPrg = new T_LanPrg.T_LanActionPrg[100];
            for (int i3 = 0; i3 < 100; i3++)
            {
                nodo.Lan.LanActionPrg[i3].BodyAction.CodiceEvento = new byte[4];
            }
            // The LAN buffers below have fixed lengths, and any text written into them must fit.
            nodo.Lan.LanConfig.MAC = new byte[6];
            nodo.Lan.LanServices.auth.pass = new byte[50];
            nodo.Lan.LanServices.auth.user = new byte[50];
            nodo.Lan.LanServices.ddns.domain = new byte[100];
            nodo.Lan.LanServices.ddns.pass = new byte[50];
            nodo.Lan.LanServices.ddns.user = new byte[50];
            nodo.Lan.LanServices.email.pass = new byte[50];
            nodo.Lan.LanServices.email.sender = new byte[100];
            nodo.Lan.LanServices.email.smtp = new byte[100];
            nodo.Lan.LanServices.email.subject = new byte[50];
            nodo.Lan.LanServices.email.user = new byte[100];
            nodo.Lan.LanServices.ntp.server = new byte[100];
            nodo.Lan.TimeZone = new byte[100];
            nodo.Lan.Espa444.MyAddress = "\0";   // as a fresh panel reads back (one NUL byte)
            nodo.Lan.Espa444.PagerAddress = "\0";
            // 7 modules × 50 LED entries, each module with its own 166 bytes of printer masks.
            nodo.LedModule = new T_Nodo.T_LedModule[7];
            for (int i3 = 0; i3 < 7; i3++)
            {
                nodo.LedModule[i3].LedPrg = new T_Nodo.T_LedModule.T_LedPrg[50];
                nodo.LedModule[i3].PrinterFilter.MskCluster = new byte[3];
                nodo.LedModule[i3].PrinterFilter.MskEvent = new byte[32];
                nodo.LedModule[i3].PrinterFilter.MskPanel = new byte[6];
                nodo.LedModule[i3].PrinterFilter.MskZone = new byte[125];
            }
            // 20,000 default elements; the last loop of this method sets their EventId to 0xFF.
            nodo.Logger.Elements = new T_LogElement[20000];
            // 8 modules; each gets 2 of every per-loop table below.
            nodo.LoopModulePrg = new T_Nodo.T_LoopModulePrg[8];
            for (int i3 = 0; i3 < 8; i3++)
            {
                nodo.LoopModulePrg[i3].DeviceInfoBackup = new T_DeviceInfoBackup[2];
                for (int i4 = 0; i4 < 2; i4++)
                {
                    // 8 × 2 × 241 = 3,856 lamp records.
                    nodo.LoopModulePrg[i3].DeviceInfoBackup[i4].Lamp = new T_Lamp[241];
                }
                nodo.LoopModulePrg[i3].LoopPrg = new T_LoopPrg[2];
                for (int i4 = 0; i4 < 2; i4++)
                {
                    // 8 × 2 × 241 = 3,856 device records, labelled and reset below.
                    nodo.LoopModulePrg[i3].LoopPrg[i4].Device = new T_LoopDevPrg[241];
                }
                nodo.LoopModulePrg[i3].PassingCmd = new T_PassingCmd[2];
                for (int i4 = 0; i4 < 2; i4++)
                {
                    nodo.LoopModulePrg[i3].PassingCmd[i4].Address = new byte[4];
                    // Each passing command gets 3 × 256 ushorts, and there are 16 commands per
                    // node.
                    nodo.LoopModulePrg[i3].PassingCmd[i4].Bytes.ByALARM_COUNTER.Data = new ushort[256];
                    nodo.LoopModulePrg[i3].PassingCmd[i4].Bytes.ByDirty.Data = new ushort[256];
                    nodo.LoopModulePrg[i3].PassingCmd[i4].Bytes.ByLoopCmd.Data = new byte[4];
                    nodo.LoopModulePrg[i3].PassingCmd[i4].Bytes.ByMemory.Data = new byte[128];
                    nodo.LoopModulePrg[i3].PassingCmd[i4].Bytes.ByPower.Data = new ushort[256];
                }
                nodo.LoopModulePrg[i3].Various = new T_Various[2];
                for (int i4 = 0; i4 < 2; i4++)
                {
                    nodo.LoopModulePrg[i3].Various[i4].AddrMask = new byte[4];
                    nodo.LoopModulePrg[i3].Various[i4].Double = new byte[30];
                    // 8 × 2 × 241 = 3,856 TpPoint entries, each with its own 4-byte Address.
                    nodo.LoopModulePrg[i3].Various[i4].TpPoint = new T_TpPoint[241];
                    for (int i5 = 0; i5 < 241; i5++)
                    {
                        nodo.LoopModulePrg[i3].Various[i4].TpPoint[i5].Address = new byte[4];
                    }
                }
            }
            // 9,192 rows; FileData stays null here.
            nodo.Map.Row = new T_Nodo.T_Map.T_Row[9192];
            // The GroupIN and GroupOUT lists of all 1000 groups must exist before
            // CaricaUsciteInGruppoZero enumerates them or adds to them, which makes 2,000 empty
            // lists per node.
            nodo.MyGrupList = new T_Nodo.T_MyGrupList[1000];
            for (int i3 = 0; i3 < 1000; i3++)
            {
                nodo.MyGrupList[i3].GroupIN = new List<T_GroupList_IN>();
                nodo.MyGrupList[i3].GroupOUT = new List<T_GroupList_OUT>();
            }
            // 16 × 4 NAC lines, each with 5 thresholds.
            nodo.NacsModule = new T_Nodo.T_NacsModule[16];
            for (int i3 = 0; i3 < 16; i3++)
            {
                nodo.NacsModule[i3].NacPrg = new T_Nodo.T_NacsModule.T_NacPrg[4];
                for (int i4 = 0; i4 < 4; i4++)
                {
                    nodo.NacsModule[i3].NacPrg[i4].Threshold = new ushort[5];
                }
                nodo.NacsModule[i3].Pattern = new T_Nodo.T_NacsModule.T_Pattern[4];
            }
            // The node panel's arrays. inizailizzaNodoForDB afterwards puts back the saved panel,
            // which replaces these with the arrays the panel had before.
            nodo.Panel.ActiveEvtPriority = new byte[11];
            nodo.Panel.CustomerCodes = new byte[5];
            nodo.PeriodicAction = new T_Nodo.T_PeriodicAction[5];
            // 4 × 3 NAC lines, each with 5 thresholds.
            nodo.PSUModule = new T_Nodo.T_PSUModule[4];
            for (int i3 = 0; i3 < 4; i3++)
            {
                nodo.PSUModule[i3].NacPrg = new T_Nodo.T_PSUModule.T_NacPrg[3];
                for (int i4 = 0; i4 < 3; i4++)
                {
                    nodo.PSUModule[i3].NacPrg[i4].Threshold = new ushort[5];
                }
                nodo.PSUModule[i3].Pattern = new T_Nodo.T_PSUModule.T_Pattern[4];
            }
            // 16 × 4 relay lines.
            nodo.RelayModule = new T_Nodo.T_RelayModule[16];
            for (int i3 = 0; i3 < 16; i3++)
            {
                nodo.RelayModule[i3].Pattern = new T_Nodo.T_RelayModule.T_Pattern[4];
                nodo.RelayModule[i3].RelePrg = new T_CommonLinePrg[4];
            }
            // Each repeater's filters and panel arrays are separate objects from the node's own.
            nodo.Repeater = new T_Nodo.T_Repeater[15];
            for (int i3 = 0; i3 < 15; i3++)
            {
                nodo.Repeater[i3].FilterAcceptEvent = new T_Nodo.T_Repeater.T_FilterAcceptEvent[5];
                for (int i4 = 0; i4 < 5; i4++)
                {
                    nodo.Repeater[i3].FilterAcceptEvent[i4].MskCluster = new byte[3];
                    nodo.Repeater[i3].FilterAcceptEvent[i4].MskEvent = new byte[32];
                    nodo.Repeater[i3].FilterAcceptEvent[i4].MskPanel = new byte[6];
                    nodo.Repeater[i3].FilterAcceptEvent[i4].MskZone = new byte[125];
                }
                // Same sizes as the node panel's arrays: 11 and 5 bytes.
                nodo.Repeater[i3].Panel.ActiveEvtPriority = new byte[11];
                nodo.Repeater[i3].Panel.CustomerCodes = new byte[5];
            }
            nodo.SnapshotInfo = new T_Nodo.T_SnapshotInfo[1000];
            nodo.Timers = new T_Nodo.T_Timers[32];
            nodo.Triggers = new T_Nodo.T_Triggers[500];
            // 1001 zone slots, indexes 0 to 1000.
            nodo.Zone = new T_Nodo.T_Zone[1001];
            // The node's panel label starts empty rather than null.
            nodo.Panel.Label = "";
            // A new settings object per node, so the backup channel is never shared with another
            // node's.
            nodo.cpuBck.CanaleBck = new DrasaliaSerialTcpSetting();
            // 16 loops per node: each gets a label, and its 241 devices are prepared.
            for (int m = 0; m < 8; m++)
                for (int l = 0; l < 2; l++)
                {
                    // Loops are numbered from 1: LoopPrg[0] gets the caption plus " 1", and
                    // LoopPrg[1] gets it plus " 2".
                    nodo.LoopModulePrg[m].LoopPrg[l].Label = StringheFunct.CercaStringa(244, DatiGlobali.StringheGlobali, STRINGA_DEVICE.MSG_Loop, true) + " " + (l + 1).ToString();
                    for (int d = 0; d < 241; d++)
                    {
                        // Devices keep their 0-based index: Device[0] ends in " 0" and Device[240]
                        // in " 240". inizializzaDeviceLoop carries this label across its reset, so
                        // the order of these two calls does not change the result.
                        nodo.LoopModulePrg[m].LoopPrg[l].Device[d].CommonLinePrg.Label = StringheFunct.CercaStringa(244, DatiGlobali.StringheGlobali, STRINGA_DEVICE.MSG_Punto, true) + " " + d.ToString();
                        // 4 is passed as the protocol for every device.
                        inizializzaDeviceLoop(ref nodo.LoopModulePrg[m].LoopPrg[l].Device[d], 4);
                    }
                }
            for (int g = 0; g < nodo.GrupList.Length; g++)
            {
                // Every slot now ends the chain and holds 65535, so GruppiConnessi started from
                // any slot of a fresh node returns the single entry 65535.
                nodo.GrupList[g].GroupId = 65535;
                nodo.GrupList[g].NextGroup = 65535;
            }
            // 0xFF in EventId marks the slot free; the rest of the element stays default.
            for (int e = 0; e < nodo.Logger.Elements.Length; e++)
                nodo.Logger.Elements[e].EventId = 0xFF;
        }

        /// <summary>
        /// The same start for a node loaded from the database: the rows found overwrite these
        /// values, slots with no rows keep them. The panel record, read by LoadPanelPrg before
        /// the node is found present, is kept.
        /// </summary>
        public static void inizailizzaNodoForDB(ref T_Nodo nodo, globaldatatype DatiGlobali)
        {
            // T_PanelPrg is a struct, so this keeps a full copy of the panel's fields together
            // with the references to its two arrays.
            T_PanelPrg panel = nodo.Panel;
            // Among all the other tables, this replaces Panel.Label with "" and gives Panel two
            // new arrays.
            inizailizzaNodo(ref nodo, DatiGlobali);
            // Writing the copy back restores the label, the flags, the firmware record and the
            // original ActiveEvtPriority and CustomerCodes arrays.
            nodo.Panel = panel;
        }
    }

    /// <summary>
    /// Settings of one link to a panel (also reached as AnchiseSerialTcpSetting): kept by reference by
    /// the comm class and its channel; SerialeLocale exists from construction.
    /// </summary>
    public class DrasaliaSerialTcpSetting
    {
        public bool allOrSignle;
        public int Cluster;
        public bool Convertitore;
        /// <summary>
        /// FirmwareVer starts as "1.00" and IPAddress as ""; PasswordTCP and UserNameTCP start
        /// null.
        /// </summary>
        public string FirmwareVer = "1.00";
        public bool hornetGateway;
        public string IPAddress = "";  // TCP: the IP; serial: the port name
        public int LenFrame;
        public short Livello;
        /// <summary>
        /// MaxTent starts at 3; TimeOut, LenFrame, Cluster and Panel start at 0.
        /// </summary>
        public int MaxTent = 3;
        public int Panel;
        public string PasswordTCP;
        public byte SecureSI;
        public class T_SerialeLocale
        {
            /// <summary>
            /// Defaults are 115200 baud, 8 data bits, no parity, one stop bit and no handshake;
            /// NumPorta starts empty.
            /// </summary>
            public int BaudRate = 115200;
            public int DataBits = 8;
            public Handshake HandShake = Handshake.None;
            public string NumPorta = "";  // COM port name, or the TCP port as text
            public Parity Parity = Parity.None;
            public StopBits StopBit = StopBits.One;
        }
        public T_SerialeLocale SerialeLocale = new T_SerialeLocale();
        public int TimeOut;
        public int TipoComm = 1;       // 1 serial, 2 TCP
        public string UserNameTCP;
    }
}
