/*
 * Shows how full the factory and user areas of the flash memory are, and lists the zones that hold
 * data. The constructor stacks two labelled progress bars above the zone list. UpdateInformations
 * is called with the current zones; it sums each non-empty zone's Size into the user or the
 * factory total, as FileSystem.IsUserFile decides from its ID, then refills the list and sets the
 * bars and labels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static SounderSequenceManager.FlashMemory;

namespace SounderSequenceManager
{
    /// <summary>
    /// "Memoria" tab: how much of the factory area (0x2000 .. FACTORY_TOTAL_SIZE) and of the user
    /// area (USER_START_ADDRESS .. 8 MiB) the zones take, and the list of the non-empty zones.
    /// </summary>
    public class MemoryOccupation : UserControl
    {
        protected ProgressBar mFactoryBar = new ProgressBar() { Height = 18, Margin = new Thickness(2) };
        protected ProgressBar mUserBar = new ProgressBar() { Height = 18, Margin = new Thickness(2) };
        protected Label mFactoryLabel = new Label();
        protected Label mUserLabel = new Label();
        protected ListBox mZoneList = new ListBox() { MinHeight = 100 };

        public MemoryOccupation()
        {
            DockPanel panel = new DockPanel();
            StackPanel bars = new StackPanel();
            bars.Children.Add(mFactoryLabel);
            bars.Children.Add(mFactoryBar);
            bars.Children.Add(mUserLabel);
            bars.Children.Add(mUserBar);
            DockPanel.SetDock(bars, Dock.Top);
            panel.Children.Add(bars);
            panel.Children.Add(mZoneList);
            this.Content = panel;
        }

        public void UpdateInformations(List<FlashZoneInfo> zones)
        {
            int factorySize = FileSystem.FACTORY_TOTAL_SIZE - 2 * SUBSECTOR_SIZE;
            int userSize = MEMSIZE - FileSystem.USER_START_ADDRESS;
            int factoryUsed = 0;
            int userUsed = 0;

            // Cleared first, so each call replaces the shown zones instead of appending to them.
            mZoneList.Items.Clear();
            foreach (FlashZoneInfo zone in zones)
            {
                // Null entries and zones of size 0 count toward neither total and are left out of
                // the list.
                if (zone == null || zone.Size == 0)
                    continue;
                if (FileSystem.IsUserFile(zone.ID))
                    userUsed += zone.Size;
                else
                    factoryUsed += zone.Size;
                mZoneList.Items.Add(zone.ToString());
            }

            // Maximum is set before Value because a WPF ProgressBar coerces Value into 0..Maximum.
            // A use larger than the capacity fills the bar, while the label still shows the real
            // byte count.
            mFactoryBar.Maximum = factorySize;
            mFactoryBar.Value = factoryUsed;
            mFactoryLabel.Content = "Factory: " + factoryUsed + "B / " + factorySize + "B";
            mUserBar.Maximum = userSize;
            mUserBar.Value = userUsed;
            mUserLabel.Content = "User: " + userUsed + "B / " + userSize + "B";
        }
    }
}
