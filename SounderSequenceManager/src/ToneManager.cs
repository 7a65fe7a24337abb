using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SounderSequenceManager
{
    /// <summary>
    /// Tone editor: the list of the tone's slots, one row each, with the slot's values in text
    /// boxes bound to the slot (duration in seconds, frequencies in Hz).
    /// </summary>
    public class ToneManager : UserControl
    {
        protected List<Slot> mSlots = new List<Slot>();
        protected StackPanel mSlotPane = new StackPanel();

        public ToneManager()
        {
            ScrollViewer scroll = new ScrollViewer();
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroll.Content = mSlotPane;
            this.Content = scroll;
        }

        public List<Slot> Slots
        {
            get { return mSlots; }
        }

        public void AddSlot(Slot slot)
        {
            mSlots.Add(slot);

            StackPanel row = new StackPanel();
            row.Orientation = Orientation.Horizontal;
            row.Margin = new Thickness(2);
            row.Children.Add(new Label() { Content = (mSlots.Count) + ". " + Slot.SlotTypeString(slot.Type), Width = 110 });
            AddValueBox(row, "Durata [s]", slot, "Duration");
            if (slot.Type == Slot.SlotType.Sinusoid)
                AddValueBox(row, "Frequenza [Hz]", slot, "Frequency");
            else if (slot.Type == Slot.SlotType.Sweep)
            {
                AddValueBox(row, "Da [Hz]", slot, "SweepStartFrequency");
                AddValueBox(row, "A [Hz]", slot, "SweepStopFrequency");
            }
            mSlotPane.Children.Add(row);
        }

        protected void AddValueBox(StackPanel row, string caption, Slot slot, string property)
        {
            TextBox box = new TextBox();
            box.Width = 70;
            box.VerticalAlignment = VerticalAlignment.Center;
            box.SetBinding(TextBox.TextProperty, new Binding(property) { Source = slot, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            row.Children.Add(new Label() { Content = caption });
            row.Children.Add(box);
        }

        public void RemoveAll()
        {
            mSlots.Clear();
            mSlotPane.Children.Clear();
        }

        /// <summary>
        /// The tone as 8-bit mono PCM at sampleRate (see Slot.CalculateTimingPCM); null when the
        /// tone has no slots.
        /// </summary>
        public byte[] CalculateTimingPCM(int sampleRate, bool unsignedSamples)
        {
            return Slot.CalculateTimingPCM(mSlots, sampleRate, unsignedSamples);
        }
    }
}
