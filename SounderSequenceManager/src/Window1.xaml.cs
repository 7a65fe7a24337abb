/*
 * Edits a 250-zone flash file system for a sounder device and sends its raw image over a serial
 * port. Zones 0–127 hold sequences and zones 128 and up hold resources. Resources are either tones
 * built from slots in toneManager or wave files loaded from disk. Each add handler writes into the
 * selected tree item's zone through mCurrentFileSystem, then refreshes the sequence editor's
 * resource list. Editing and dumping need mCurrentFileSystem to be set, and the dump buttons also
 * need the port opened through connectButton_Click. InitFileSystemZones must fill mFileSystemZones
 * before ConfigureFileSystemZones builds the tree from it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO.Ports;

using static SounderSequenceManager.FlashMemory;

namespace SounderSequenceManager
{
    //--------------------------------------------------------------------------
    public partial class Window1 : Window
    {
        //--------------------------------------------------------------------------
        private FileSystem      mCurrentFileSystem;
        /// <summary>
        /// Cache of the 250 zone descriptors, indexed by the id passed to GetFileSystemZone;
        /// InitFileSystemZones fills it and ConfigureFileSystemZones reads it to build the tree.
        /// </summary>
        private FlashZoneInfo[] mFileSystemZones;
        private WaveFile        mActualWaveFile;

        /// <summary>
        /// One port object shared by connect/disconnect and both transfer workers; mConnected
        /// records whether the last open succeeded, and the dump buttons check it together with
        /// IsOpen.
        /// </summary>
        protected SerialPort    mSerialPort;
        protected bool          mConnected;

        /// <summary>
        /// The most recently started workers, kept so stopDumpButton_Click can stop them; each dump
        /// replaces the matching reference with a new worker.
        /// </summary>
        private VADBackgroundWorker mVadTask;
        private WELLAVEX2000BackgroundWorker mWellavex2000Task;

        /// <summary>
        /// Image name returned by UpdateFileSystemPhysical; a null return means generation failed
        /// and no transfer is started.
        /// </summary>
        private string mRawFileName;
        //--------------------------------------------------------------------------
        public Window1()
        {
            InitializeComponent();

            // Sized to the 250 zones that every loop in this class walks.
            mFileSystemZones = new FlashZoneInfo[250];

            // Runs before any FileSystemTreeItem is created in ConfigureFileSystemZones.
            FileSystemTreeItem.IconCaching();

            mConnected = false;
            connectButton.Content   = "Connetti Micro UART";

            // The port is created once and reused; its name and line settings are applied in
            // connectButton_Click each time it is opened.
            mSerialPort = new SerialPort();
            ConfigureComPorts();
        }
        //--------------------------------------------------------------------------
        private void rescanComButton_Click(object sender, RoutedEventArgs e)
        {
            ConfigureComPorts();
        }
        //--------------------------------------------------------------------------
        public void ConfigureComPorts()
        {
            // Clearing first keeps a rescan from listing the same port twice; with no ports found
            // nothing is selected.
            comPortCombo.Items.Clear();

            string[] serialPortsList = SerialPort.GetPortNames();
        
            // Inserisco la lista delle porte
            foreach(string serialPort in serialPortsList)
            {
                comPortCombo.Items.Add(serialPort);
            }
        
            if(serialPortsList.Length > 0)
            {
                comPortCombo.SelectedIndex = 0;
            }
        }
        //--------------------------------------------------------------------------
        private void dumpFSFlashButton_Click(object sender, RoutedEventArgs e)
        {
            // A dump needs an open port and a file system; any one missing shows the error and
            // sends nothing.
            if(mConnected == false || mSerialPort.IsOpen == false || mCurrentFileSystem == null)
            {
                MessageBox.Show("VAD non connesso oppure file system non selezionato!");
            }
            else
            {
                uint outDummy = 0;
                // Writes the physical image and returns its file name; the value coming back
                // through the ref argument is not used here.
                mRawFileName = mCurrentFileSystem.UpdateFileSystemPhysical(ref outDummy);

                if(mRawFileName == null)
                {
                    MessageBox.Show("Errore su generazione del file system!");
                }
                else
                {
                    // Only the VAD worker gets TotalData. The WELLAVEX2000 worker is built from the
                    // file name alone.
                    mVadTask = new VADBackgroundWorker(progressPanel, mSerialPort, mRawFileName, mCurrentFileSystem.TotalData);
                    mVadTask.StartTransfer();
                }
            }
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Rimozione di tutti i passaggi del tono pr
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearToneButton_Click(object sender, RoutedEventArgs e)
        {
            // Empties only the tone being edited; zones already stored in the file system keep
            // their data.
            toneManager.RemoveAll();
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Aggiunta di uno slots di tono
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addSlot_Click(object sender, RoutedEventArgs e)
        {
            // The three add buttons share this handler; the sender picks the slot type, and an
            // unknown sender returns before newSlot is used.
            Slot newSlot = null;

            if(sender == addSilenceSlot)
            {
                newSlot = new SilenceSlot();
            }
            else if(sender == addSinSlot)
            {
                newSlot = new SinusoidSlot();
            }
            else if(sender == addSweepSlot)
            {
                newSlot = new SweepSlot();
            }
            else
            {
                return;
            }

            // The slot gets its back-reference to toneManager before it is added.
            newSlot.Manager = toneManager;
            toneManager.AddSlot(newSlot);
        }
        //--------------------------------------------------------------------------
        private void ReloadResources()
        {
            if(mCurrentFileSystem != null)
            {
                // Reads all 250 zones fresh from the file system rather than from
                // mFileSystemZones, so the sequence editor sees labels and types written by the
                // add handlers.
                List<FlashZoneInfo> flashZonesInfo = new List<FlashZoneInfo>();

                // A byte counter works here because it stops at 249, below the 256 where it would
                // wrap.
                for(byte i = 0; i < 250; i++)
                    flashZonesInfo.Add(mCurrentFileSystem.GetFileSystemZone(i));

                // The sequence editor is marked active before its resource list is reloaded.
                sequenceManager.Active = true;
                sequenceManager.ReloadResources(flashZonesInfo);
            }
        }
        //--------------------------------------------------------------------------
        private void addToneResourceButton_Click(object sender, RoutedEventArgs e)
        {
            if(fileSystemResourceTree.SelectedItem == null)
            {
                MessageBox.Show("Nessuno slot di risorsa selezionato!");
            }
            else
            {
                // The selection can be a group header, which is a plain TreeViewItem; then the
                // cast gives null and the handler returns without a message.
                FileSystemTreeItem fsItemSelected = fileSystemResourceTree.SelectedItem as FileSystemTreeItem;

                if(fsItemSelected == null)
                    return;

                // Tones go only into resource zones: for example, ID 130 is accepted, and ID 5, a
                // sequence zone, is rejected.
                if(fsItemSelected.Zone.ID < 128)
                {
                    MessageBox.Show("Tipo di slot non valido!");
                }
                else if(toneManager.Slots.Count <= 0)
                {
                    MessageBox.Show("Tono vuoto!");
                }
                else
                {
                    // flashZone refers to the same object as fsItemSelected.Zone, so the label and
                    // type set below are also seen by SetTone and AddFile.
                    FlashZoneInfo flashZone = fsItemSelected.Zone;

                    flashZone.Label = toneLabelText.Text;
                    flashZone.Type  = FlashZoneInfo.ZoneType.Tone;

                    // The slot description is stored first, then the PCM rendered from the same
                    // slots at 22050 Hz becomes the zone's file data.
                    mCurrentFileSystem.SetTone(flashZone, toneManager.Slots);
                    // Passo adesso il tone manager in 
                    byte[] pcmData = toneManager.CalculateTimingPCM(22050, true);
                    mCurrentFileSystem.AddFile(fsItemSelected.Zone, pcmData);

                    // Gives the edited zone back to the tree item through its Zone setter.
                    fsItemSelected.Zone = flashZone;

                    // Refreshes the sequence editor so the new tone can be used in sequences.
                    ReloadResources();
                }
            }
        }
        //--------------------------------------------------------------------------
        private void addWaveResourceButton_Click(object sender, RoutedEventArgs e)
        {
            if(fileSystemResourceTree.SelectedItem == null)
            {
                MessageBox.Show("Nessuno slot di risorsa selezionato!");
            }
            else
            {
                FileSystemTreeItem fsItemSelected = fileSystemResourceTree.SelectedItem as FileSystemTreeItem;

                if(fsItemSelected == null)
                    return;

                // Wave data also goes only into resource zones, 128 and up.
                if(fsItemSelected.Zone.ID < 128)
                {
                    MessageBox.Show("Tipo di slot non valido!");
                }
                else if(mActualWaveFile == null)
                {
                    MessageBox.Show("Nessun file audio selezionato!");
                }
                else
                {
                    FlashZoneInfo flashZone = fsItemSelected.Zone;

                    flashZone.Label = waveLabelText.Text;
                    flashZone.Type = FlashZoneInfo.ZoneType.Wave;

                    // The samples are stored as loaded; openWaveFileButton_Click creates the
                    // WaveFile with 22050, the same rate used for tones.
                    byte[] pcmData = mActualWaveFile.AudioSamples;
                    mCurrentFileSystem.AddFile(fsItemSelected.Zone, pcmData);

                    fsItemSelected.Zone = flashZone;                   

                    ReloadResources();
                }
            }
        }
        //--------------------------------------------------------------------------
        private void addSequenceButton_Click(object sender, RoutedEventArgs e)
        {
            if(fileSystemResourceTree.SelectedItem == null)
            {
                MessageBox.Show("Nessuno slot di risorsa selezionato!");
            }
            else
            {
                FileSystemTreeItem fsItemSelected = fileSystemResourceTree.SelectedItem as FileSystemTreeItem;

                if(fsItemSelected == null)
                    return;

                // Sequences belong only in zones 0–127; any resource zone is rejected.
                if(fsItemSelected.Zone.ID < 0 || fsItemSelected.Zone.ID > 127)
                {
                    MessageBox.Show("Tipo di slot non valido!");
                }
                else if(sequenceManager.ElementCount <= 0)
                {
                    MessageBox.Show("Nessun file audio selezionato!");
                }
                else
                {
                    // The sequence is stored twice: its slot structure through SetSequence, then
                    // the raw bytes built for this zone's ID through AddFile.
                    List<SequenceSlotItem> processedSequence = sequenceManager.GetSequenceSlot();

                    FlashZoneInfo flashZone = fsItemSelected.Zone;

                    flashZone.Label = sequenceNameText.Text;
                    flashZone.Type  = FlashZoneInfo.ZoneType.Sequence;

                    mCurrentFileSystem.SetSequence(flashZone, processedSequence);

                    byte[] rawSequenceData = sequenceManager.GetSequenceSlotRawData(flashZone.ID);
                    mCurrentFileSystem.AddFile(fsItemSelected.Zone, rawSequenceData); ;

                    fsItemSelected.Zone = flashZone;

                    ReloadResources();
                }
            }
        }
        //--------------------------------------------------------------------------
        private void openWaveFileButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Filter = "Wave files (*.wave;*.wav)|*.wav;*.wav";

            if(dlg.ShowDialog() == true)
            {
                string filename  = dlg.FileName;
                // Same sample rate as tone rendering, so waves and tones share one rate in the
                // image.
                int    frequency = 22050;

                mActualWaveFile = new WaveFile(filename, frequency);
                pathWaveText.Text = filename;
            }
        }
        //--------------------------------------------------------------------------
        protected void InitFileSystemZones()
        {
            // With no file system, the cached zones are left unchanged.
            if(mCurrentFileSystem != null)
            {
                for(byte i = 0; i < 250; i++)
                {
                    mFileSystemZones[i] = mCurrentFileSystem.GetFileSystemZone(i);
                }
            }
        }
        //--------------------------------------------------------------------------
        protected void ConfigureFileSystemZones(byte id = 0)
        {
            // Rebuilds the whole tree; old items and their double-click handlers are dropped with
            // it.
            fileSystemResourceTree.Items.Clear();

            TreeViewItem    sequenceDefaultItem  = new TreeViewItem();
            TreeViewItem    sequenceUserItem     = new TreeViewItem();

            TreeViewItem    resourceDefaultlItem = new TreeViewItem();
            TreeViewItem    resourceUserItem     = new TreeViewItem();

            Label    sequenceDefaultLabelItem   = new Label();
            Label    sequenceUserLabelItem      = new Label();

            Label    resourceDefaultLabelItem   = new Label();
            Label    resourceUserLabelItem      = new Label();

            sequenceDefaultLabelItem.Content = "Sequenze DEFAULT";
            sequenceDefaultItem.Header = sequenceDefaultLabelItem;
            sequenceDefaultItem.IsExpanded = true;

            sequenceUserLabelItem.Content = "Sequenze UTENTE";
            sequenceUserItem.Header = sequenceUserLabelItem;
            sequenceUserItem.IsExpanded = true;

            resourceDefaultLabelItem.Content = "Risorse DEFAULT";
            resourceDefaultlItem.Header = resourceDefaultLabelItem;
            resourceDefaultlItem.IsExpanded = true;

            resourceUserLabelItem.Content = "Risorse UTENTE";
            resourceUserItem.Header = resourceUserLabelItem;
            resourceUserItem.IsExpanded = true;

            for(int i = 0; i < 250; i++)
            {
                TreeViewItem treeItem = null;
                FileSystemTreeItem fsTreeItem = new FileSystemTreeItem();

                fsTreeItem.Zone = mFileSystemZones[i];

                // Zone ranges map to groups: 0–119 default sequences, 120–127 user sequences,
                // 128–163 default resources, 164–249 user resources; for example, i = 150 lands
                // under Risorse DEFAULT.
                if(i < 120)
                   treeItem = sequenceDefaultItem;
                else if(i >= 120 && i < 128)
                    treeItem = sequenceUserItem;
                else if(i >= 128 && i < 164)
                    treeItem = resourceDefaultlItem;
                else
                    treeItem = resourceUserItem;

                // Each zone item gets its own double-click handler, which loads the zone into the
                // matching editor.
                treeItem.Items.Add(fsTreeItem);
                // Registrazione dell'evento della doppia pressione
                fsTreeItem.MouseDoubleClick += new MouseButtonEventHandler(Item_MouseDoubleClick);

            }

            fileSystemResourceTree.Items.Add(sequenceDefaultItem);
            fileSystemResourceTree.Items.Add(sequenceUserItem);

            fileSystemResourceTree.Items.Add(resourceDefaultlItem);
            fileSystemResourceTree.Items.Add(resourceUserItem);
        }
        //--------------------------------------------------------------------------
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The handler is attached only to FileSystemTreeItem objects, so this cast holds.
            FileSystemTreeItem item = (FileSystemTreeItem)sender;

            // A tone zone replaces the tone editor's slots with those read from the file system; a
            // null or empty list leaves the editor empty, and wave zones are ignored.
            if(item.Zone != null && item.Zone.Type == FlashZoneInfo.ZoneType.Tone)
            {
                List<Slot> slotList = mCurrentFileSystem.GetToneInfo(item.Zone, toneManager);

                toneManager.RemoveAll();

                if(slotList != null && slotList.Count > 0)
                {
                    for(int i = 0; i < slotList.Count; i++)
                        toneManager.AddSlot(slotList[i]);
                }

                toneLabelText.Text = item.Zone.Label;
            }
            else if(item.Zone != null && item.Zone.Type == FlashZoneInfo.ZoneType.Sequence)
            {
                // A sequence zone reloads the sequence editor from the stored slot list and shows
                // its label.
                List<SequenceManager.SequenceSlot> slotList = mCurrentFileSystem.GetSequenceInfo(item.Zone);

                sequenceManager.ReloadSequence(slotList);

                sequenceNameText.Text = item.Zone.Label;
            }

        }
        //--------------------------------------------------------------------------
        private void createRawImageButton_Click(object sender, RoutedEventArgs e)
        {
            if(mCurrentFileSystem != null)
            {
                uint outDummy = 0;
                // Regenerates the raw image without sending it; the returned name is discarded and
                // mRawFileName keeps its previous value.
                mCurrentFileSystem.UpdateFileSystemPhysical(ref outDummy);
            }
        }
        //--------------------------------------------------------------------------
        private void connectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button toggles: when connected it closes the port, otherwise it configures
                // and opens it.
                if(mConnected == true)
                {
                    mSerialPort.Close();
                    connectButton.Content = "Connetti Micro UART";
                    mConnected = false;
                }
                else
                {
                    // If no port is selected the name is null, so this assignment throws and the
                    // catch block reports the error.
                    mSerialPort.PortName = comPortCombo.SelectedItem as string;
        
                    // Line settings are 8 data bits, no parity, one stop bit, at 115200 baud,
                    // applied before every open.
                    mSerialPort.Parity = Parity.None;
                    mSerialPort.StopBits = StopBits.One;
                    mSerialPort.DataBits = 8;
                    mSerialPort.BaudRate = 115200;
                    mSerialPort.Open();

                    connectButton.Content = "Disconnetti";
                    mConnected = true;
                }
            }
            catch
            {
                // Any failure while opening or closing leaves the window in the disconnected
                // state, with the button offering to connect again.
                mConnected = false;
                connectButton.Content = "Connetti Micro UART";
                MessageBox.Show("Errore della COM");
            }
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Pressione del pulsante di stop. Se il task in corso è quello del VAD viene rilasciato,
        /// stessa cosa con quello della scrittura dell'WELLAVEX2000
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stopDumpButton_Click(object sender, RoutedEventArgs e)
        {
            // Stops whichever workers have been started; a worker never started is still null and
            // is skipped.
            if(mVadTask != null)
            {
                mVadTask.StopTransfer();
            }

            if(mWellavex2000Task != null)
            {
                mWellavex2000Task.StopTransfer();
            }
        }
        //--------------------------------------------------------------------------
        private void removeResourceButton_Click(object sender, RoutedEventArgs e)
        {
            FileSystemTreeItem item = fileSystemResourceTree.SelectedItem as FileSystemTreeItem;

            if(item != null && item.Zone != null && mCurrentFileSystem != null)
            {
                // RemoveResource returns false when deletion fails, and the message also covers a
                // resource still used by an active sequence.
                if(mCurrentFileSystem.RemoveResource(item.Zone) == false)
                {
                    MessageBox.Show("Problema durante la cancellazione della risorsa oppure risorsa utilizzata in una sequenza attiva!");
                }
                else
                {
                    // Hands the same zone back to the tree item through its Zone setter after
                    // removal.
                    FlashZoneInfo zone = item.Zone;
                    item.Zone = zone;
                }

            }

        }
        //--------------------------------------------------------------------------
        private void dumpWellavexFSButton_Click(object sender, RoutedEventArgs e)
        {
            // Same checks and image generation as the VAD dump, but the transfer goes to the
            // WELLAVEX2000 worker, kept in its own field so stop can reach both.
            if(mConnected == false || mSerialPort.IsOpen == false || mCurrentFileSystem == null)
            {
                MessageBox.Show("VAD non connesso oppure file system non selezionato!");
            }
            else
            {
                uint outDummy = 0;
                mRawFileName = mCurrentFileSystem.UpdateFileSystemPhysical(ref outDummy);

                if(mRawFileName == null)
                {
                    MessageBox.Show("Errore su generazione del file system!");
                }
                else
                {
                    mWellavex2000Task = new WELLAVEX2000BackgroundWorker(progressPanel, mSerialPort, mRawFileName);
                    mWellavex2000Task.StartTransfer();
                }
            }
        }
    }
}
