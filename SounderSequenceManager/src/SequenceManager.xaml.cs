/*
 * Keeps an ordered pane of SequenceSlotItem controls that together describe one sound sequence
 * made of audio entries, each with a repetition count, and of silences. The pane can be filled
 * from a SequenceSlot list, or from a byte array made of a 4-byte header followed by 5-byte slots.
 * GetSequenceSlotRawData encodes the pane back into that byte layout, writing one slot per
 * repetition, and the byte-array reload folds runs of equal audio slots back into a single item.
 * The add buttons do nothing until ReloadResources supplies at least one zone. The constructor
 * reads a language file name through the Jet OLE DB provider, loads that string file and uses it
 * for button captions and an error message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using static SounderSequenceManager.FlashMemory;

using System.Data;
using System.Data.OleDb;
using System.IO;

namespace SounderSequenceManager
{
    /// <summary>
    /// Interaction logic for SequenceManager.xaml
    /// </summary>
    public partial class SequenceManager : UserControl
    {
        /// <summary>
        /// Set through Active; RefreshGUI copies it to the pane's IsEnabled.
        /// </summary>
        protected bool mActive;
        
        /// <summary>
        /// Slot model that owns its own 5-byte buffer; a new or cleared instance is a silence with
        /// every field at zero.
        /// </summary>
        public class SequenceSlot
        {
            // Constant size
            public static readonly int SLOT_SIZE = 5;

            // Audio slots...
            public byte ResourceID;
            /// <summary>
            /// Written as byte 0 of the raw slot; ToString shows a non-zero value plus one, so 2
            /// appears as "LED [3]".
            /// </summary>
            public byte LedPattern;
            public byte NumberRepetitions;
            /// <summary>
            /// Seconds, used only for display; GetRawByteSlot writes TickDuration instead.
            /// </summary>
            public double SilenceDuration;
            public bool IsSilence;
            public bool Updated;

            /// <summary>
            /// Must be non-null when IsSilence is false, because GetRawByteSlot reads its TypeByte
            /// and ID.
            /// </summary>
            public FlashZoneInfo Zone;

            public object UserData;

            public ushort TickDuration;

            /// <summary>
            /// Allocated once per instance and overwritten on every GetRawByteSlot call, so each
            /// call returns this same array.
            /// </summary>
            protected byte[] mSlotData;

            /// <summary>
            /// Example: an audio slot whose zone label is "Bell", with 2 repetitions and LedPattern
            /// 0, gives "Bell 2 rip. LED[OFF]"; a silence of 1.5 s with LedPattern 1 gives "Silence
            /// 1.50 sec. LED [2]".
            /// </summary>
            public override string ToString()
            {
                string info = "";

                if (!IsSilence)
                {
                    // The zone's label is used when present, then its Type, and ResourceID only
                    // when no zone is attached.
                    info += (Zone == null) ? (ResourceID.ToString()) : ((Zone.Label==""||Zone.Label==null) ? (Zone.Type.ToString()) : (Zone.Label)) ;
                    info += " ";
                    info += NumberRepetitions.ToString() + " rip.";
                }
                else
                {
                    info += "Silence";
                    info += " ";
                    info += SilenceDuration.ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + " sec.";
                }
                info += " ";
                info += (LedPattern != 0) ? ("LED ["+((LedPattern+1)).ToString() + "]"):("LED[OFF]");

                return info;
            }

            /// <summary>
            /// Layout: LED pattern, type byte, resource id, then the tick count in big-endian
            /// order; a silence writes zeros for type and id.
            /// </summary>
            public byte[] GetRawByteSlot()
            {
                mSlotData[0] = LedPattern;
                if (IsSilence)
                {
                    mSlotData[1] = 0;
                    mSlotData[2] = 0;
                    
                }
                else
                {
                    mSlotData[1] = Zone.TypeByte;
                    mSlotData[2] = Zone.ID;
                }

                // Example: TickDuration 0x0123 stores 0x01 in byte 3 and 0x23 in byte 4.
                mSlotData[3] = (byte)((this.TickDuration & 0xFF00) >> 8);
                mSlotData[4] = (byte)(this.TickDuration & 0x00FF);
                return mSlotData;
            }

            /// <summary>
            /// The buffer has to exist before Clear runs, because Clear zeroes it.
            /// </summary>
            public SequenceSlot()
            {
                mSlotData = new byte[SLOT_SIZE];
                Clear();
            }

            public void Clear()
            {
                ResourceID = 0;
                LedPattern = 0;
                IsSilence = true;
                SilenceDuration = 0;
                NumberRepetitions = 0;
                TickDuration = 0;
                Updated = false;
                Zone = null;
                Array.Clear(mSlotData, 0, SLOT_SIZE);
            }
        }

        /// <summary>
        /// GetSequenceSlotRawData rejects a total equal to this value, so a sequence holds at most
        /// 24 slots.
        /// </summary>
        public static readonly int MAX_SEQUENCE_SLOT_NUMBER = 25;
        /// <summary>
        /// Header bytes are zone id, total slot count, and total ticks split into a high byte and a
        /// low byte.
        /// </summary>
        public static readonly int SEQUENCE_HEADER_SIZE = 4;

        /// <summary>
        /// Only zones with ID above 127 are kept; the same list instance is handed to every audio
        /// item that is created here.
        /// </summary>
        protected List<FlashZoneInfo> mZones;

        /// <summary>
        /// c_d true opens the connection on DataName; an open failure shows the message and returns
        /// false. c_d false closes the connection and always returns true.
        /// </summary>
        public static bool ApriChiudiConnessione(ref OleDbConnection miaConn, string userId, string pwd, string DataName, bool c_d)
        {
            miaConn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataName;
            if (c_d)
            {
                try { miaConn.Open(); }
                catch (Exception erri) { System.Windows.MessageBox.Show(erri.Message); return false; }
                return true;
            }
            else
            {
                miaConn.Close();
                return true;
            }
        }

        /// <summary>
        /// Reads the LINGUA column of the first ApplicationSetting row. An empty table yields "",
        /// and any exception shows its message, sets "" and returns false.
        /// </summary>
        public static bool LoadLanguage(ref string Lingua, OleDbConnection miaConn)
        {
            OleDbCommand myCommand;
            OleDbDataAdapter myAdapter;

            DataSet myDataset = new DataSet();

            try
            {
                string szSql = "";
                szSql = szSql + "SELECT * FROM [ApplicationSetting] ";
                myCommand = new OleDbCommand(szSql, miaConn);

                myAdapter = new OleDbDataAdapter(myCommand);
                myAdapter.Fill(myDataset);

                if (myDataset.Tables[0].Rows.Count == 0)
                {
                    Lingua = "";
                }
                else
                {
                    Lingua = myDataset.Tables[0].Rows[0]["LINGUA"].ToString();
                }

                myCommand = null;
                myAdapter = null;
                return true;
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.Message);
                Lingua = "";
                return false;
            }
        }



        private globaldatatype _DatiGlobali = new globaldatatype();
        public string FileLingua = "italiano.str";
        /// <summary>
        /// If the database cannot be opened, FileLingua keeps its default value. A name that is
        /// empty, or that points to no file under Language, falls back to italiano.str. Any
        /// exception is swallowed, which leaves the string table empty.
        /// </summary>
        public void CaricaFileLingua()
        {
            try
            {
                _DatiGlobali = new globaldatatype();
                OleDbConnection myConnection = new OleDbConnection();

                if (ApriChiudiConnessione(ref myConnection, "", "", AppDomain.CurrentDomain.BaseDirectory + "\\Data\\DB_FPRO.mdb", true))
                {
                    LoadLanguage(ref FileLingua, myConnection);
                }

                myConnection.Close();

                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\Language\\" + FileLingua)) FileLingua = "";

                if (FileLingua != "")
                {
                    StringheFunct.LoadStringheInd(AppDomain.CurrentDomain.BaseDirectory + "\\Language\\" + FileLingua, 0, 9999999, ref _DatiGlobali.StringheGlobali);
                }
                else
                {
                    StringheFunct.LoadStringheInd(AppDomain.CurrentDomain.BaseDirectory + "\\Language\\italiano.str", 0, 9999999, ref _DatiGlobali.StringheGlobali);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Looks up captions in the table filled by CaricaFileLingua, so it has to run after that
        /// method.
        /// </summary>
        public void ImpostaLingua()
        {
            this.addSlotButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 112, true);
            this.addSilenceSlotButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 113, true);
            this.removeSlotButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 114, true);
        }


        /// <summary>
        /// COSTRUTTORE
        /// </summary>
        public SequenceManager()
        {
            // Must come first, because every later step uses controls declared in the XAML.
            InitializeComponent();

            // Legge il file della lingua
            CaricaFileLingua();
            // Imposta la lingua
            ImpostaLingua();


            // Starting inactive makes RefreshGUI disable the pane. mZones starts empty, so the add
            // buttons do nothing until ReloadResources runs.
            mActive = false;

            mZones = new List<FlashZoneInfo>();
            
            addSlotButton.Click += new RoutedEventHandler(AddSlotButton_Click);
            addSilenceSlotButton.Click += new RoutedEventHandler(AddSilenceSlotButton_Click);
            removeSlotButton.Click += new RoutedEventHandler(RemoveSlotButton_Click);
            RefreshGUI();
        }

        /// <summary>
        /// Selected items are gathered first and removed afterwards, because removing from Children
        /// while enumerating it would break the enumeration. Every child must be a SequenceSlotItem
        /// for the cast in the foreach.
        /// </summary>
        private void RemoveSlotButton_Click(object sender, RoutedEventArgs e)
        {
            if (sequenceSlotPane.Children.Count > 0)
            {
                List<UIElement> toRemove = new List<UIElement>();
                foreach (SequenceSlotItem el in sequenceSlotPane.Children)
                {
                    // Cancellare SOLO L'elemento selezionato
                    if(el.Selected)
                    {
                        toRemove.Add(el);
                    }
                }
                foreach (UIElement el in toRemove)
                {
                    sequenceSlotPane.Children.Remove(el);
                }

                toRemove.Clear();
                toRemove = null;
            }
        }

        /// <summary>
        /// def_item 0 matches no kept zone, since only IDs above 127 survive ReloadResources, so
        /// the new item selects the first zone.
        /// </summary>
        private void AddSlotButton_Click(object sender, RoutedEventArgs e)
        {
            if (mZones != null)
            {
                if (mZones.Count > 0)
                {
                    SequenceSlotItem slotItem = new SequenceSlotItem(SlotType.Audio, mZones, 0);
                    // Aggiunge un nuovo elemento alla lista
                    sequenceSlotPane.Children.Add(slotItem);
                }
            }
        }

        /// <summary>
        /// A silence item ignores the zone list, but this handler still requires at least one zone
        /// before it adds one.
        /// </summary>
        private void AddSilenceSlotButton_Click(object sender, RoutedEventArgs e)
        {
            if (mZones != null)
            {
                if (mZones.Count > 0)
                {
                    SequenceSlotItem slotItem = new SequenceSlotItem(SlotType.Silence, mZones, 0);
                    // Aggiunge un nuovo elemento alla lista
                    sequenceSlotPane.Children.Add(slotItem);
                }
            }
        }

        /// <summary>
        /// Only setting true calls RefreshGUI; setting false just stores the flag.
        /// </summary>
        public bool Active
        {
            get
            {
                return mActive;
            }
            set
            {
                mActive = value;

                if (mActive)
                    RefreshGUI();
            }
        }

        protected void RefreshGUI()
        {
            sequenceSlotPane.IsEnabled = mActive;
            if (mActive)
            {
                
             }
                        
        }

        /// <summary>
        /// A null or empty list leaves the pane as it was. Otherwise the pane is cleared, and each
        /// audio item preselects the zone whose ID equals ResourceID, or the first zone when none
        /// matches.
        /// </summary>
        public void ReloadSequence(List<SequenceSlot> slots)
        {
            if ( slots != null)
            {
                if (slots.Count > 0)
                {
                    sequenceSlotPane.Children.Clear();

                    for (int i = 0; i < slots.Count; i++)
                    {
                        SequenceSlot slot = slots[i];
                        SequenceSlotItem slotItem = null;

                        if (slot.IsSilence)
                        {
                            slotItem = new SequenceSlotItem(SlotType.Silence, null, 0);
                            slotItem.Silence = slot.SilenceDuration;
                        }
                        else
                        {
                            slotItem = new SequenceSlotItem(SlotType.Audio, mZones, slot.ResourceID);
                            slotItem.Repetitions = slot.NumberRepetitions;
                        }

                        // Aggiunge un nuovo elemento nella lista
                        this.sequenceSlotPane.Children.Add(slotItem);

                    }
                }
            }
        }

        public void ClearSequence()
        {
            sequenceSlotPane.Children.Clear();
        }

        /// <summary>
        /// Example: a 19-byte array holds 4 + 3×5 bytes and is accepted; 20 or 8 bytes is rejected.
        /// The slot count comes from the length alone, and the four header bytes are never read.
        /// data must not be null.
        /// </summary>
        public void ReloadSequence(byte[] data)
        {
            int i = SEQUENCE_HEADER_SIZE;

            // Prima di tutto, controlliamo i parametri generali della sequenza:

            // Se la dimensione non e' corretta o meno ad un singolo slot, restituiamo errore

            if ( (data.Length < (SEQUENCE_HEADER_SIZE + SequenceSlot.SLOT_SIZE)) || (((data.Length - SEQUENCE_HEADER_SIZE)%(SequenceSlot.SLOT_SIZE))!=0))
            {
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 129, true));
                return;
            }

            // Prima di tutto cancelliamo la lista degli elementi

            sequenceSlotPane.Children.Clear();

            int numberOfSlots = (data.Length - SEQUENCE_HEADER_SIZE )/ SequenceSlot.SLOT_SIZE;

            // Starts at -1 so that the first slot can never match and always creates an item.
            int currentID = -1;

            SequenceSlotItem slotItem = null;

            int countResource = 0;

            // Leggiamo i singoli
            for (int x = 0; x < numberOfSlots; x++)
            {
                // Byte 1 is the type byte, where zero means silence, and byte 2 is the resource
                // id.
                byte resource_id = data[i + 2];

                // Consecutive audio slots with the same resource byte are folded into one item instead
                // of one item per slot, reversing the expansion done when writing.
                if (currentID == resource_id && data[i + 1] != 0)
                {
                    // Example: three consecutive audio slots with id 0x85 produce one item with
                    // Repetitions 3. slotItem is always set here, because an earlier iteration
                    // created it.
                    countResource++;
                    slotItem.Repetitions = countResource;
                }
                else
                {
                    byte rip = data[i + 1];
                    ushort tick = (ushort)(data[i + 3] * 0x100 + data[i + 4]);

                    bool isSilence = (rip == 0);

                    if (isSilence)
                    {
                        slotItem = new SequenceSlotItem(SlotType.Silence, null, 0);
                        // Ticks are 0.025 s each, so 40 ticks gives a silence of 1.0 s.
                        slotItem.Silence = ((double)tick) * 0.025;
                    }
                    else
                    {
                        // Crea il nuovo elemento di sequenza e lo aggiunge alla lista
                        slotItem = new SequenceSlotItem(SlotType.Audio, mZones, resource_id);
                        slotItem.Repetitions = 1;
                    }

                    countResource = 1;

                    this.sequenceSlotPane.Children.Add(slotItem);
                }

                i += SequenceSlot.SLOT_SIZE;
                // Silences update currentID too, so an audio run broken by a silence starts a new
                // item.
                currentID = resource_id;
            }
        }

        /// <summary>
        /// The pane is emptied before the zone list changes, because existing audio items hold this
        /// same list. Null entries are skipped, and zones must not be null.
        /// </summary>
        public void ReloadResources(List<FlashZoneInfo> zones)
        {
            sequenceSlotPane.Children.Clear();

            // Reload the resource list
            mZones.Clear();
            for (int i = 0; i < zones.Count; i++)
            {
                if (zones[i]!=null)
                {
                    // Filter the user data
                    if (zones[i].ID > 127)
                    {
                        mZones.Add(zones[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Counts items, not encoded slots; an item with three repetitions counts once.
        /// </summary>
        public int ElementCount
        {
            get
            {
                return sequenceSlotPane.Children.Count;
            }
        }

        /// <summary>
        /// Returns the items in pane order; the list is new, but the items are the live controls.
        /// </summary>
        public List<SequenceSlotItem> GetSequenceSlot()
        {
            int childrenCount = sequenceSlotPane.Children.Count; 

            List<SequenceSlotItem> slotList = new List<SequenceSlotItem>();

            for (int i = 0; i < childrenCount; i++)
            {
                SequenceSlotItem slotItem = (SequenceSlotItem) sequenceSlotPane.Children[i];
                slotList.Add(slotItem);
            }

            return slotList;
        }

        /// <summary>
        /// Example: an audio item with 3 repetitions plus a silence gives total_rip 4 and a 24-byte
        /// array. An empty pane returns null without writing anything.
        /// </summary>
        public byte[] GetSequenceSlotRawData(byte zone_id)
        {
            byte[] data = null;

            int childrenCount = sequenceSlotPane.Children.Count;

            int j = 0;

            int total_rip = 0;

            ushort tick_cnt = 0;

            // Calcola il numero massimo di slot
            for (int i = 0; i < childrenCount; i++)
            {
                SequenceSlotItem slotItem = (SequenceSlotItem)sequenceSlotPane.Children[i];

                // Repetitions parses the item's text box on every read, so unparsable text falls
                // back to the item's last stored value.
                if (slotItem.Type != SlotType.Silence)
                    total_rip += slotItem.Repetitions;
                else
                    total_rip += 1;
            }

            if (total_rip >= MAX_SEQUENCE_SLOT_NUMBER)
            {
                MessageBox.Show("Numero totale di slot maggiore del consentito!");
                return null;
            }

            if (childrenCount > 0)
            {
                // Header and slots are sized from total_rip, matching the number of slots the loop
                // below writes.
                data = new byte[SEQUENCE_HEADER_SIZE + (SequenceSlot.SLOT_SIZE) * total_rip];

                data[0] = zone_id;
                // Fits in a byte because totals of 25 or more were rejected above.
                data[1] = (byte)total_rip; // Numero di slot ripetizioni totali
                data[2] = 0;
                data[3] = 0;

                j = SEQUENCE_HEADER_SIZE; // Offset in array

                // Per ogni elemento della lista
                for (int i = 0; i < sequenceSlotPane.Children.Count; i++)
                {
                    SequenceSlotItem slotItem = (SequenceSlotItem)sequenceSlotPane.Children[i];

                    if (slotItem.Type == SlotType.Audio)
                    {
                        // Each repetition becomes its own identical slot, which is the expansion
                        // that the byte-array ReloadSequence folds back.
                        for (int k = 0; k < slotItem.Repetitions; k++)
                        {
                            byte[] rawByteSlot = slotItem.GetRawByteSlot();
                            
                            // Ticks are summed per written slot, so a repeated sound counts once
                            // per repetition. tick_cnt is a ushort, so the sum is kept modulo
                            // 65536.
                            tick_cnt += (ushort)slotItem.TickDuration;

                            Array.Copy(rawByteSlot, 0, data, j, SequenceSlot.SLOT_SIZE);

                            j += SequenceSlot.SLOT_SIZE;
                        }
                    }
                    else
                    {
                        byte[] rawByteSlot = slotItem.GetRawByteSlot();

                        tick_cnt += (ushort)slotItem.TickDuration;

                        // Solo una ripetizione di silenzio !!!
                        Array.Copy(rawByteSlot, 0, data, j, SequenceSlot.SLOT_SIZE);

                        j += SequenceSlot.SLOT_SIZE;
                    }

                }
            }
            
            // Aggiorna la dimensione della sequenza
            if (data != null)
            {
                // The header's tick total is filled in only after every slot has been added to it.
                data[2] = (byte)((tick_cnt & 0xFF00) >> 8);
                data[3] = (byte)((tick_cnt & 0x00FF));
            }

            return data;
        }
    }
}
