using System;
using System.Windows;
using System.Windows.Controls;

namespace SounderSequenceManager
{
    /// <summary>
    /// Transfer progress panel of the upload workers: the bar, "sent / total" bytes, the elapsed
    /// time and the last message of the worker.
    /// </summary>
    public class ProgressControl : UserControl
    {
        public ProgressBar StatusProgressBar = new ProgressBar() { Height = 18, Margin = new Thickness(2) };
        public Label PercentageLabel = new Label();
        public TextBox TimeDurationTextBox = new TextBox() { IsReadOnly = true, Width = 90, Margin = new Thickness(2) };
        public Label ProgressMessageLabel = new Label();

        public ProgressControl()
        {
            StackPanel line = new StackPanel() { Orientation = Orientation.Horizontal };
            line.Children.Add(TimeDurationTextBox);
            line.Children.Add(PercentageLabel);
            StackPanel panel = new StackPanel();
            panel.Children.Add(StatusProgressBar);
            panel.Children.Add(line);
            panel.Children.Add(ProgressMessageLabel);
            this.Content = panel;
        }

        // The VAD worker sets the range and value of the panel it is given as of a progress bar.
        public double Minimum
        {
            get { return StatusProgressBar.Minimum; }
            set { StatusProgressBar.Minimum = value; }
        }

        public double Maximum
        {
            get { return StatusProgressBar.Maximum; }
            set { StatusProgressBar.Maximum = value; }
        }

        public double Value
        {
            get { return StatusProgressBar.Value; }
            set { StatusProgressBar.Value = value; }
        }
    }
}
