/*
 * SequenceSlotItem is one editable entry of a sequence: either an audio entry, whose combo box
 * lists the zones wrapped in SlotDataItem, or a silence, whose combo box is disabled. One text box
 * holds the repetition count or the silence in seconds, and the Repetitions and Silence getters
 * parse it back each time they are read. Double-clicking toggles Selected, which the manager's
 * remove button checks. GetRawByteSlot and TickDuration turn the entry into the same 5-byte slot
 * and 0.025 s tick units that the manager writes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using static SounderSequenceManager.FlashMemory;

namespace SounderSequenceManager
{
    /// <summary>
    /// Lets the combo box show each zone through the zone's own ToString; Item must be set before
    /// the item is displayed.
    /// </summary>
    public class SlotDataItem
    {
        public FlashZoneInfo Item;
        public override string ToString()
        {
            return Item.ToString();    
        }
    }
    /// <summary>
    /// Interaction logic for SequenceSlotItem.xaml
    /// </summary>
    public partial class SequenceSlotItem : UserControl
    {
        public static readonly int SLOT_SIZE = 5;
        private SlotType mType;
        private double mSilence;
        private int mRepetitions;
        private bool mSelected;
        SolidColorBrush mSelectedBrush;
        SolidColorBrush mUnselectedBrush;
        List<FlashZoneInfo> mElements;

        /// <summary>
        /// Defaults are 1 repetition and 1.0 s of silence. For audio, elements must be non-null;
        /// the zone whose ID equals def_item is preselected, and index 0 is used when none matches.
        /// For silence, elements is not read and may be null.
        /// </summary>
        public SequenceSlotItem( SlotType type, List<FlashZoneInfo> elements, int def_item)
        {
            InitializeComponent();
            mType = type;
            mRepetitions = 1;
            mSilence = 1.0;
            mSelectedBrush = new SolidColorBrush(Colors.DodgerBlue);
            mUnselectedBrush = new SolidColorBrush(Colors.LightGray);
            mElements = elements;

            if (mType == SlotType.Audio)
            {
                SlotDataItem defItem = null;
                
                for (int i = 0; i < mElements.Count; i++)
                {
                    SlotDataItem item = new SlotDataItem();
                    item.Item = mElements[i];
                    slotItemCombo.Items.Add(item);
                    if (mElements[i].ID == def_item) defItem = item;
                }

                if (defItem != null)
                    slotItemCombo.SelectedItem = defItem;
                else
                    slotItemCombo.SelectedIndex = 0;
            }
            else
            {
                slotItemCombo.Items.Clear();
                slotItemCombo.IsEnabled = false;
            }

            UpdateSlotArea();

            mSelected = false;
           
            this.MouseDoubleClick += new MouseButtonEventHandler(SequenceSlotItem_MouseDoubleClick);
        }

        /// <summary>
        /// Each double-click flips the selection and repaints the background.
        /// </summary>
        private void SequenceSlotItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (mSelected)
                mSelected = false;
            else
                mSelected = true;

            UpdateSlotArea();
        }

        /// <summary>
        /// A new array is built on every call. Byte 0 is always 0, so no LED pattern is written
        /// from an item. Silence converts seconds to ticks with truncation: 1.0 s gives 40 and 0.03
        /// s gives 1. An audio item needs a combo selection.
        /// </summary>
        public byte[] GetRawByteSlot()
        {
            byte[] data = new byte[SLOT_SIZE];
            
            int dur = 0;

            data[0] = 0;

            if (mType == SlotType.Silence)
            {
                data[1] = 0;
                data[2] = 0;
                dur = (int)(mSilence / 0.025);
            }
            else
            {
                SlotDataItem slotItem = slotItemCombo.SelectedItem as SlotDataItem;
                FlashZoneInfo res = slotItem.Item;
                data[1] =  res.TypeByte; // Audio
                data[2] = res.ID;   // Indice della risorsa
                dur = CalculateTickDuration(res, 22099, 0.025); // Durata della risorsa in tick
            }

            data[3] = (byte)((dur & 0xFF00) >> 8);
            data[4] = (byte)((dur & 0x00FF));

            return data;
        }
        /// <summary>
        /// Example: an address-index span of 4420 with sample_freq 22099 and dt 0.025 gives 4420 /
        /// 552.475 ≈ 8.0, which truncates to 8 ticks.
        /// </summary>
        protected static int CalculateTickDuration(FlashZoneInfo zone, double sample_freq, double dt)
        {
            int len = (int)FlashMemory.AddressIndex(zone.StopAddress) - (int)FlashMemory.AddressIndex(zone.StartAddress);

            double nTicks = len / (sample_freq * dt);

            return (int) (nTicks);
        }

        /// <summary>
        /// Same tick value that GetRawByteSlot writes, but as an int before it is cut to 16 bits.
        /// </summary>
        public int TickDuration
        {
            get
            {
                if (mType == SlotType.Silence)
                {
                    return (int)(mSilence/0.025);
                }
                else
                {
                    SlotDataItem slotItem = slotItemCombo.SelectedItem as SlotDataItem;
                    FlashZoneInfo res = slotItem.Item;
                    return CalculateTickDuration(res, 22099, 0.025); // Durata della risorsa in tick
                }
            }
        }

        /// <summary>
        /// The selected zone for audio, and null for silence.
        /// </summary>
        public FlashZoneInfo Slot
        {
            get
            {
                if (mType == SlotType.Audio)
                {
                    SlotDataItem slotItem = slotItemCombo.SelectedItem as SlotDataItem;
                    return slotItem.Item;
                }
                else
                    return null;
            }
        }

        public bool Selected
        {
            get
            {
                return mSelected;
            }
            set
            {
                mSelected = value;
                UpdateSlotArea();
            }
        }

        /// <summary>
        /// Return slot type
        /// </summary>
        public SlotType Type
        {
            get
            {
                return mType;
            }
        }

        /// <summary>
        /// Rewrites the text from the stored field, so any unparsed edit in the box is replaced.
        /// </summary>
        private void UpdateSlotArea()
        {
            if (mType == SlotType.Silence)
            {
                valueTitle.Content = "SILENZIO [s]:";
                valueText.Text = mSilence.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                valueTitle.Content = "RIPETIZIONI:";
                valueText.Text = mRepetitions.ToString();
            }

            if (mSelected)
                this.Background = mSelectedBrush;
            else
                this.Background = mUnselectedBrush;

        }

        /// <summary>
        /// Reads the current text: "3" stores and returns 3, while text that does not parse, such
        /// as "3x", restores the box and returns the last stored count.
        /// </summary>
        public int Repetitions
        {
            get
            {
                int number = 0;
                if (Int32.TryParse(valueText.Text, out number))
                {
                    mRepetitions = number;
                }
                else
                {
                    // Ripristina il vecchio valore
                    UpdateSlotArea();
                }

                return mRepetitions;
            }
            set
            {
                mRepetitions = value;
                UpdateSlotArea();
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" gives 1.5 on any locale; text that does not
        /// parse restores the box and returns the last stored value.
        /// </summary>
        public double Silence
        {
            get
            {
                double number = 0;
                if (Double.TryParse(valueText.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number))
                {
                    mSilence = number;
                }
                else
                {
                    // Ripristina il vecchio valore
                    UpdateSlotArea();
                }

                return mSilence;
            }
            set
            {
                mSilence = value;
                UpdateSlotArea();
            }
        }
    }
}
