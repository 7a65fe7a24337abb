/*
 * A WPF tree node that shows a flash memory zone as a 20×20 icon beside "ID: Label" text.
 * IconCaching loads four bitmaps from the embedded resource set into shared static images. It
 * should run before any Zone is set, or the icons stay null. Setting Zone builds the header panel
 * on the first assignment only, then refreshes text and icon.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using static SounderSequenceManager.FlashMemory;

namespace SounderSequenceManager
{
	public class FileSystemTreeItem : TreeViewItem
	{
		protected FlashZoneInfo mZone;
		protected TextBlock mZoneLabel;
		protected StackPanel mZonePanel;
		protected Image mZoneImage;

		public static BitmapImage ToneIcon;
		public static BitmapImage WaveIcon;
		public static BitmapImage SequenceIcon;
		public static BitmapImage EmptyIcon;
		/// <summary>
		/// Each resource bitmap is re-encoded as PNG into its own MemoryStream and decoded into a
		/// WPF BitmapImage between BeginInit and EndInit.
		/// </summary>
		public static void IconCaching()
		{
			System.Drawing.Bitmap image;
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager("SounderSequenceManager.icone", System.Reflection.Assembly.GetExecutingAssembly());
			image = (System.Drawing.Bitmap)rm.GetObject("NuovoPieno");
			MemoryStream ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			EmptyIcon = new BitmapImage();
			EmptyIcon.BeginInit();
			// Save leaves the stream position at its end, so it is rewound before decoding;
			// otherwise the decoder would find no data.
			ms.Seek(0, SeekOrigin.Begin);
			EmptyIcon.StreamSource = ms;
			EmptyIcon.EndInit();

			image = (System.Drawing.Bitmap)rm.GetObject("tone");
			ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			ToneIcon = new BitmapImage();
			ToneIcon.BeginInit();
			ms.Seek(0, SeekOrigin.Begin);
			ToneIcon.StreamSource = ms;
			ToneIcon.EndInit();

			image = (System.Drawing.Bitmap)rm.GetObject("wave");
			ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			WaveIcon = new BitmapImage();
			WaveIcon.BeginInit();
			ms.Seek(0, SeekOrigin.Begin);
			WaveIcon.StreamSource = ms;
			WaveIcon.EndInit();

			image = (System.Drawing.Bitmap)rm.GetObject("sound-iconON");
			ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			SequenceIcon = new BitmapImage();
			SequenceIcon.BeginInit();
			ms.Seek(0, SeekOrigin.Begin);
			SequenceIcon.StreamSource = ms;
			SequenceIcon.EndInit();
		}

		public FlashZoneInfo Zone
		{
			get { return mZone; }
			set
			{
				// Any exception is caught and ignored. A null value, for example, is stored and
				// then throws at the label line, leaving the previous text and icon on screen.
				try
				{
					if (!mCreated)
					{
						mZonePanel = new StackPanel();
						mZonePanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
						mZoneImage = new Image();
						mZoneLabel = new TextBlock();
						mZoneLabel.Margin = new System.Windows.Thickness(5, 0, 0, 0);
						mZonePanel.Children.Add(mZoneImage);
						mZonePanel.Children.Add(mZoneLabel);
						mCreated = true;
						this.Header = mZonePanel;
					}
					mZone = value;
					mZoneLabel.Text = mZone.ID + ": " + mZone.Label;
					// A zone type that matches none of the four checks leaves icon null, which
					// clears the image.
					BitmapImage icon = null;
					if (mZone.Type == FlashZoneInfo.ZoneType.Empty) icon = EmptyIcon;
					if (mZone.Type == FlashZoneInfo.ZoneType.Wave) icon = WaveIcon;
					if (mZone.Type == FlashZoneInfo.ZoneType.Sequence) icon = SequenceIcon;
					if (mZone.Type == FlashZoneInfo.ZoneType.Tone) icon = ToneIcon;
					
					mZoneImage.Source = icon;
					mZoneImage.Width = 20;
					mZoneImage.Height = 20;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Stays false until the first Zone assignment builds the header controls.
		/// </summary>
		protected bool mCreated = false;

	}
}
