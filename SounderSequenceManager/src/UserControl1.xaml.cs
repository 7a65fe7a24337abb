/*
 * A WPF control that edits the 250 zones of a flash file system loaded from a DataSet. The zones
 * appear in a four-group tree, and selecting one loads its tone slots, sequence or wave into the
 * editors. Edits go back through FileSystem.AddFile, and then ReloadResources refreshes the
 * sequence and memory panels. Audio is played as raw 8-bit mono 22050 Hz PCM through NAudio
 * WaveOut, and all UI text comes from a string table read in the constructor. A BackgroundWorker
 * sends a raw image over a serial port in verified 256-byte blocks, and WELLAVEX2000Worker must
 * run before StartTransfer or StopTransfer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Microsoft.Win32;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;


using System.Data;
using System.Collections.Generic;
using System.IO.Ports;

using System.Drawing;
using System.Drawing.Imaging;

using static SounderSequenceManager.FlashMemory;
using System.ComponentModel;

using System.Windows.Threading;

using System.Diagnostics;

using NAudio.Wave;



namespace SounderSequenceManager
{
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        /// <summary>
        /// Stays null until loadFileSystemDB runs; most handlers below dereference it without
        /// checking, so the DataSet must be loaded before the tree or the buttons are used.
        /// </summary>
        private FileSystem mCurrentFileSystem = null;
        /// <summary>
        /// A wave read from disk by openWaveFileButton_Click and waiting to be stored.
        /// item_Selected clears it on every selection change, and addToneButton_Click gives it
        /// priority over the tone slots.
        /// </summary>
        private WaveFile mActualWaveFile = null;

        /// <summary>
        /// The default language file name. CaricaFileLingua overwrites it with the database setting
        /// and sets it to empty when the named file does not exist.
        /// </summary>
        public string FileLingua = "italiano.str";
        /// <summary>
        /// Holds StringheGlobali, the table that every StringheFunct.CercaStringa call below reads.
        /// CaricaFileLingua replaces the instance before filling it.
        /// </summary>
        private globaldatatype _DatiGlobali = new globaldatatype();
        private BitmapImage WaveIcon;
         

        protected FlashZoneInfo mCopiedZone = null;

        /// <summary>
        /// Created by ConfigureFileSystemZones and refilled each time a context menu opens, so it
        /// holds a single delete entry.
        /// </summary>
        protected ContextMenu mSlotMenu = null;

        /// <summary>
        /// mEncodedBuffer and mPlainBuffer are scratch buffers shared by Write_Data and Read_Data.
        /// Each request is built in the plain buffer and encoded into the other, and the reply is
        /// decoded back into the plain buffer, overwriting the request. Both run on the worker
        /// thread, one call at a time.
        /// </summary>
        protected byte[] mEncodedBuffer = new byte[2048];
        protected byte[] mPlainBuffer = new byte[2048];

        /// <summary>
        /// Null until WELLAVEX2000Worker runs.
        /// </summary>
        public StatusProgressData mProgressData = null;

        /// <summary>
        /// Replaced by a new WaveOut on each playback. The Stop handlers act on whichever instance
        /// was created last.
        /// </summary>
        private IWavePlayer waveOutDevice = new WaveOut();

        public UserControl1()
        {
            InitializeComponent();
            // The string table must be loaded before ImpostaLingua reads captions from it.
            CaricaFileLingua();
            ImpostaLingua();
            FileSystemTreeItem.IconCaching();

            // Loads the "wave" bitmap from the embedded resource set and re-encodes it as PNG in
            // memory, so that WPF can show it as a BitmapImage when a wave is loaded or selected.
            System.Resources.ResourceManager pcIconaWave = new System.Resources.ResourceManager("SounderSequenceManager.icone", System.Reflection.Assembly.GetExecutingAssembly());
            System.Drawing.Bitmap pcBitmap = (System.Drawing.Bitmap)pcIconaWave.GetObject("wave");
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            pcBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            WaveIcon = new BitmapImage();
            WaveIcon.BeginInit();
            // The stream is at its end after Save, so it is rewound so that BitmapImage decodes
            // from byte 0. The stream is not disposed, so it stays readable by the image.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            WaveIcon.StreamSource = ms;
            WaveIcon.EndInit();
        }

        /// <summary>
        /// Returns the DataSet of the current file system
        /// </summary>
        /// <returns>Returns a DataSet</returns>
        public DataSet DataSetGet()
        {
            // Requires loadFileSystemDB to have run first, because otherwise mCurrentFileSystem is
            // null.
            return mCurrentFileSystem.mFileSystemDB;
        }

        private void rescanComButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void clearToneButton_Click(object sender, RoutedEventArgs e)
        {
            toneManager.RemoveAll();
        }

        //Aggiunta di un elemento ad uno dei Tool (Rampa, Seno, Silenzio)
        private void addSlot_Click(object sender, RoutedEventArgs e)
        {
            Slot slot = null;

            if (sender == this.addSilenceSlot)
                slot = new SilenceSlot();
            else if (sender == this.addSinSlot)
                slot = new SinusoidSlot();
            else if (sender == this.addSweepSlot)
                slot = new SweepSlot();

            //Only if a slot has been created it'll be added to the manager
            if (slot != null)
            {
                // The manager is assigned before AddSlot so the slot is already linked to its
                // owner when it is added to the tone list.
                slot.Manager = this.toneManager;
                toneManager.AddSlot(slot);
            }
            else return;
        }

        /// <summary>
        /// Collects zones 0–249 in ID order, so list index equals zone ID, and passes the same list
        /// to the sequence editor and to the memory occupation panel. It does nothing when no file
        /// system is loaded.
        /// </summary>
        private void ReloadResources()
        {
            if (mCurrentFileSystem != null)
            {
                List<FlashZoneInfo> zones = new List<FlashZoneInfo>();
                // The index is a byte because GetFileSystemZone takes one; the bound of 250 stays
                // below byte overflow.
                for (byte i = 0; i < 250; i++)
                    zones.Add(mCurrentFileSystem.GetFileSystemZone(i));

                this.sequenceManager.Active = true;
                this.sequenceManager.ReloadResources(zones);
                this.memoryOccupationPanel.UpdateInformations(zones);
            }
        }

        /// <summary>
        /// Stores the selected zone either as a wave, when a file is pending in mActualWaveFile, or
        /// as a tone built from the slot editor. The tone's slot description is saved with SetTone,
        /// and the rendered PCM is saved with AddFile. Group nodes (items with children) are
        /// ignored, and an empty name stops with a message.
        /// </summary>
        private void addToneButton_Click(object sender, RoutedEventArgs e)
        {
            
            //Verifico se l'oggetto selezionato in albero 
            //ha dei sottoelementi
            TreeViewItem item = (TreeViewItem)fileSystemResourceTree.SelectedItem;
            if (item == null) return;
            if (item.HasItems)
                return;
            
            #region --- Condizioni di Errore
            if (fileSystemResourceTree.SelectedItem == null)
            {
                //Nessun elemento selezionato...
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 120, true));
                return;
            }
            #endregion

            FileSystemTreeItem selectedItem = (FileSystemTreeItem)(fileSystemResourceTree.SelectedItem);
            if (selectedItem == null) return;

            if (this.toneNameText.Text == "")
            {
                //Devi assegnare una descrizione alla risorsa
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 131, true));
                return;
            }

            // tmp refers to the same zone object the tree item holds, so the label and type set
            // here change the item's zone directly.
            FlashZoneInfo tmp = selectedItem.Zone;
            tmp.Label = this.toneNameText.Text;

            //Verifico se è in corso l'assegnazione di un tono o di una WAVE.
            if (this.mActualWaveFile != null)
            {
                tmp.Type = FlashZoneInfo.ZoneType.Wave;
                Byte[] buf = this.mActualWaveFile.AudioSamples;

                mCurrentFileSystem.AddFile(tmp, buf);
                // Clearing the pending wave ensures the next store goes back to tone mode unless
                // another file is opened.
                mActualWaveFile = null;
            }
            else
            {
                tmp.Type = FlashZoneInfo.ZoneType.Tone;
                // SetTone records the slot layout first; when it fails, nothing is written and
                // string 132 is shown.
                if (!mCurrentFileSystem.SetTone(tmp, this.toneManager.Slots))
                {
                    System.Windows.MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 132, true));
                    return;
                }

                // Renders the slots as 8-bit PCM at 22050 Hz, the same rate the play methods use.
                // A null result means nothing could be rendered, and the same message as a failed
                // SetTone is shown.
                Byte[] buf = toneManager.CalculateTimingPCM(22050, true);
                if (buf == null)
                {
                    System.Windows.MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 132, true));
                    return;
                }
                mCurrentFileSystem.AddFile(selectedItem.Zone, buf);
            }
            // Writes the edited zone back through the tree item's Zone property before the panels
            // are rebuilt.
            selectedItem.Zone = tmp;
            ReloadResources();
        }

        //Gestione aggiunta WAVE
        private void addWaveButton_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)fileSystemResourceTree.SelectedItem;
            if (item == null) return;
            if (item.HasItems)
                return;

            #region --- Condizioni di Errore
            if (fileSystemResourceTree.SelectedItem == null)
            {
                //Nessun elemento selezionato...
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 120, true));
                return;
            }
            #endregion

            FileSystemTreeItem selectedItem = (FileSystemTreeItem)(fileSystemResourceTree.SelectedItem);
            if (selectedItem == null) return;

            // IDs 0–127 are the sequence zones in ConfigureFileSystemZones, so this keeps waves
            // out of them.
            if (selectedItem.Zone.ID < 128)
            {
                //Impossibile aggiungere un suono del sistema
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 121, true));
                return;
            }

            if (mActualWaveFile == null)
            {
                //Nessuna WAVE assegnata.
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 123, true));
                return;
            }

            if (this.toneNameText.Text == "")
            {
                //Devi assegnare una descrizione alla risorsa
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 131, true));
                return;
            }

            FlashZoneInfo tmp = selectedItem.Zone;
            tmp.Label = this.toneNameText.Text;

            tmp.Type = FlashZoneInfo.ZoneType.Wave;
            Byte[] buf = this.mActualWaveFile.AudioSamples;

            mCurrentFileSystem.AddFile(tmp, buf);
            selectedItem.Zone = tmp;
            ReloadResources();
        }

        /// <summary>
        /// Aggiunge una sequenza all'elenco delle sequenze in deposito
        /// </summary>
        /// <param name="sender">Evento</param>
        /// <param name="e">Parametri</param>
        private void addSequenceButton_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)fileSystemResourceTree.SelectedItem;
            if (item == null) return;
            if (item.HasItems)
                return;

            #region --- Condizioni di Errore
            if (fileSystemResourceTree.SelectedItem == null)
            {
                //Nessun elemento selezionato...
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 120, true));
                return;
            }
            #endregion

            FileSystemTreeItem selectedItem = (FileSystemTreeItem)(fileSystemResourceTree.SelectedItem);

            if (selectedItem == null) return;

            if (selectedItem.Zone.ID < 0 || selectedItem.Zone.ID > 127)
            {
                //Non puoi modificare una zona di sistema...
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 121, true));
                return;
            }

            if (this.sequenceManager.ElementCount <= 0)
            {
                //Nessun item è stato caricato nella sequenza da salvare.
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 123, true));
                return;
            }

            if (this.sequenceNameText.Text == "")
            {
                //Devi assegnare una descrizione alla risorsa
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 131, true));
                return;
            }

            //Ottengo tutto l'elenco degli elementi da salvare sulla scheda.
            List<SequenceSlotItem> slotItems = this.sequenceManager.GetSequenceSlot();

            FlashZoneInfo tmp = selectedItem.Zone;
            tmp.Label = this.sequenceNameText.Text;

            tmp.Type = FlashZoneInfo.ZoneType.Sequence;
            // SetSequence stores the slot list in the zone description. GetSequenceSlotRawData
            // then serialises the same sequence for this zone ID, and those bytes become the
            // zone's file contents.
            mCurrentFileSystem.SetSequence(tmp, slotItems);

            byte[] buf = this.sequenceManager.GetSequenceSlotRawData(tmp.ID);
            mCurrentFileSystem.AddFile(selectedItem.Zone, buf);

            selectedItem.Zone = tmp;
            ReloadResources();

            //Zona visibile, quindi aggiorno la visualizzazione...
            foreach (TreeViewItem itemtree in this.fileSystemResourceTree.Items)
            {
                if (selectedItem.IsVisible)
                {
                    foreach (TreeViewItem i in itemtree.Items)
                    {
                        FileSystemTreeItem index = (FileSystemTreeItem)i;
                        if (index.Zone == selectedItem.Zone)
                        {
                            i.IsSelected = true;
                            item_Selected(selectedItem);
                            break;
                        }
                    }
                }
            }
        }

        private void openWaveFileButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();

            // Only the .wav pattern takes effect, since both patterns after the bar are the same.
            ofd.Filter = "Wave files (*.wave;*.wav)|*.wav;*.wav";
            bool? res = ofd.ShowDialog();

            if (res == true)
            {

                String file = ofd.FileName;
                // The file is read with a target rate of 22050, matching the WaveFormat used for
                // playback and for tone rendering.
                this.mActualWaveFile = new WaveFile(file, 22050);

                // 330750 = 22050 samples/s × 15 s at one byte per sample, so any longer wave is
                // dropped and the loaded icon is hidden.
                if (this.mActualWaveFile.AudioSamples.Length > 330750)
                {
                    //Le wave devono durare al massimo 15 secondi
                    MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 134, true));
                    mActualWaveFile = null;
                    waveLoadedImage.Visibility = Visibility.Hidden;
                }
                else if (mActualWaveFile != null)
                {
                    this.waveLoadedImage.Source = WaveIcon;
                }
            }
        }

        /// <summary>
        /// Same flow as addWaveButton_Click without the zone-ID check, but it reports AddFile
        /// failure with string 136. It requires mActualWaveFile to be set, and the label comes from
        /// toneNameText rather than from the argument.
        /// </summary>
        public void aggiungiWave(string Desc)
        {
            TreeViewItem item = (TreeViewItem)fileSystemResourceTree.SelectedItem;
            if (item == null) return;
            if (item.HasItems)
                return;

            #region --- Condizioni di Errore
            if (fileSystemResourceTree.SelectedItem == null)
            {
                //Nessun elemento selezionato...
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 120, true));
                return;
            }
            #endregion

            FileSystemTreeItem selectedItem = (FileSystemTreeItem)(fileSystemResourceTree.SelectedItem);
            if (selectedItem == null) return;

            if (this.toneNameText.Text == "")
            {
                //Devi assegnare una descrizione alla risorsa
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 131, true));
                return;
            }

            FlashZoneInfo tmp = selectedItem.Zone;
            tmp.Label = this.toneNameText.Text;

            tmp.Type = FlashZoneInfo.ZoneType.Wave;
            Byte[] buf = this.mActualWaveFile.AudioSamples;

            if (!mCurrentFileSystem.AddFile(selectedItem.Zone, buf))
            {
                //Impossibile elaborare la zona desiderata!!!
                MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 136, true));
                return;
            }
            selectedItem.Zone = tmp;
            ReloadResources();
        }

        //Seleziona la prima zona dell'Eprom
        public void selectRoot()
        {
            //SEQUENZE
            for (int i = 0; i < fileSystemResourceTree.Items.Count; i++)
            {
                if (i == 1)
                {
                    //il primo sono le sequenze
                    TreeViewItem item = (TreeViewItem)fileSystemResourceTree.Items[i];
                    for (int j = 0; j < item.Items.Count; j++)
                    {
                        FileSystemTreeItem tmp = (FileSystemTreeItem)item.Items[j];
                        tmp.IsSelected = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from scratch, with one FileSystemTreeItem per zone 0–249 placed by ID
        /// range. It needs mCurrentFileSystem to be loaded. Each item gets double-click, selection
        /// and Delete-key handlers, and the tree gets a context menu.
        /// </summary>
        public void ConfigureFileSystemZones()
        {
            fileSystemResourceTree.Items.Clear();

            /* Crea il nodo delle sequenze di sistema non visibili */
            TreeViewItem nodeSequenceSystem = new TreeViewItem();
            Label headerSequenceSystem = new Label();
            headerSequenceSystem.Content = "Sequenze DEFAULT";
            nodeSequenceSystem.Header = headerSequenceSystem;
            nodeSequenceSystem.IsExpanded = true;

            /* Crea il nodo delle sequenze utenti */
            TreeViewItem nodeSequence = new TreeViewItem();
            Label headerSequence = new Label();
            headerSequence.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 115, true);
            nodeSequence.Header = headerSequence;
            nodeSequence.IsExpanded = true;

            /* Crea il nodo dei suoni (bip) di default non visibli */
            TreeViewItem nodeResourceSystem = new TreeViewItem();
            Label headerResourceSystem = new Label();
            headerResourceSystem.Content = "Risorse DEFAULT";
            nodeResourceSystem.Header = headerResourceSystem;
            nodeResourceSystem.IsExpanded = true;

            /* Crea il nodo dei suoni (bip) e WAVE che vengono caricati dall'utente */
            TreeViewItem nodeResource = new TreeViewItem();
            Label headerResource = new Label();
            headerResource.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 116, true);
            nodeResource.Header = headerResource;
            nodeResource.IsExpanded = true;

            for (int i = 0; i < 250; ++i)
            {
                //Inizializza il TreeView delle risorse
                TreeViewItem itemParent = null;
                FileSystemTreeItem item = new FileSystemTreeItem();
                item.Zone = mCurrentFileSystem.GetFileSystemZone((byte)i);

                // ID ranges: 0–119 are system sequences, 120–127 are user sequences, 128–163 are
                // system resources and 164–249 are user resources. The two system groups are
                // collapsed, so only IDs 120–127 and 164–249 can be clicked.
                if (i < 120)
                {
                    //Sequenze dell'EPROM di sistema
                    itemParent = nodeSequenceSystem;
                    itemParent.Visibility = Visibility.Collapsed;
                }
                else if (i >= 120 && i < 128)
                {
                    //Sequenze sul Device
                    itemParent = nodeSequence;
                }
                else if (i >= 128 && i < 164)
                {
                    //Risorse dell'eprom di sistema
                    itemParent = nodeResourceSystem;
                    itemParent.Visibility = Visibility.Collapsed;
                }
                else
                {
                    //Risorse generali
                    itemParent = nodeResource;
                }

                //Una volta determinato il gruppo di inserimento inserisce...
                itemParent.Items.Add(item);

                //Associo al menu click
                item.MouseDoubleClick += new MouseButtonEventHandler(Item_MouseDoubleClick);
                item.Selected += new RoutedEventHandler(item_Selected);
                item.KeyDown += new System.Windows.Input.KeyEventHandler(item_KeyDown);
            }

            fileSystemResourceTree.Items.Add(nodeSequenceSystem);
            fileSystemResourceTree.Items.Add(nodeSequence);
            fileSystemResourceTree.Items.Add(nodeResourceSystem);
            fileSystemResourceTree.Items.Add(nodeResource);

            // Each call adds another ContextMenuOpening handler to the control; the handler clears
            // the menu first, so the menu still ends up with one item.
            mSlotMenu = new ContextMenu();
            this.fileSystemResourceTree.ContextMenu = mSlotMenu;
            this.ContextMenuOpening += new ContextMenuEventHandler(Slot_ContextMenuOpening);
        }

        private void item_Selected(object sender, RoutedEventArgs e)
        {
            item_Selected(sender);
        }

        /// <summary>
        /// The Delete key uses the same path as the remove buttons. The key only gates through the
        /// item, and the zone removed is the tree's current selection.
        /// </summary>
        private void item_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                TreeViewItem index = sender as TreeViewItem;
                RemoveResource(index);
            }
        }
        /// <summary>
        /// Resets both name boxes, the wave icon and any pending wave, then picks the editor tab by
        /// ID. For example, ID 125 opens tab 2 with an empty sequence, and ID 170 opens tab 0 with
        /// no slots. It then fills that editor from the zone's stored type. IDs 0–119 and 128–163
        /// change no tab.
        /// </summary>
        private void item_Selected(object sender)
        {
            FileSystemTreeItem index = (FileSystemTreeItem)sender;

            this.sequenceNameText.Text = "";
            this.toneNameText.Text = "";
            this.waveLoadedImage.Source = null;

            this.mActualWaveFile = null;

            if (index.Zone.ID >= 120 && index.Zone.ID < 128)
            {
                //Sequenza nuova
                this.tbControl.SelectedIndex = 2;
                this.sequenceManager.ClearSequence();
            }
            else if (index.Zone.ID >= 164)
            {
                //Suono nuovo
                this.tbControl.SelectedIndex = 0;
                this.toneManager.RemoveAll();
            }

            if (index.Zone != null && index.Zone.Type == FlashZoneInfo.ZoneType.Tone)
            {
                //Tono Alert
                List<Slot>slots = mCurrentFileSystem.GetToneInfo(index.Zone, toneManager);

                this.toneManager.RemoveAll();
                if (slots != null && slots.Count > 0)
                {
                    for (int i = 0; i < slots.Count; ++i)
                        this.toneManager.AddSlot(slots[i]);
                }
                this.toneNameText.Text = index.Zone.Label;
            }
            else if (index.Zone != null && index.Zone.Type == FlashZoneInfo.ZoneType.Sequence)
            {
                //Sequenza
                List<SequenceManager.SequenceSlot> slots = mCurrentFileSystem.GetSequenceInfo(index.Zone);

                this.sequenceManager.ReloadSequence(slots);
                this.sequenceNameText.Text = index.Zone.Label;
            }
            else if (index.Zone != null && index.Zone.Type == FlashZoneInfo.ZoneType.Wave)
            {
                //Wave
                this.toneNameText.Text = index.Zone.Label;
                // A stored wave has no editor view, so only its label and the icon are shown.
                // Playing it reads the bytes again from the file system.
                this.waveLoadedImage.Source = WaveIcon;
            }
        }

        /// <summary>
        /// Reloads tone or sequence contents like item_Selected, but without clearing other fields,
        /// switching tabs or touching wave zones.
        /// </summary>
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            FileSystemTreeItem index = (FileSystemTreeItem)sender;
            
            //Tono
            if (index.Zone != null && index.Zone.Type == FlashZoneInfo.ZoneType.Tone)
            {
                List<Slot> slots = mCurrentFileSystem.GetToneInfo(index.Zone, this.toneManager);

                this.toneManager.RemoveAll();
                if (slots != null && slots.Count > 0)
                {
                    for (int i = 0; i < slots.Count; ++i)
                        this.toneManager.AddSlot(slots[i]);
                }
                this.toneNameText.Text = index.Zone.Label;
            }
            else if (index.Zone != null && index.Zone.Type == FlashZoneInfo.ZoneType.Sequence)
            {
                //Sequenza
                List<SequenceManager.SequenceSlot> slots = mCurrentFileSystem.GetSequenceInfo(index.Zone);

                this.sequenceManager.ReloadSequence(slots);
                this.sequenceNameText.Text = index.Zone.Label;
            }
        }
 
        /// <summary>
        /// Builds the physical image and discards both the returned path and the size.
        /// </summary>
        private void createRawImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (mCurrentFileSystem != null)
            {
                UInt32 totalSize = 0;
                mCurrentFileSystem.UpdateFileSystemPhysical(ref totalSize);
            }
        }

        /// <summary>
        /// RemoveResource only acts when sender is a TreeViewItem. RemoveElement then removes the
        /// tree's selected zone directly.
        /// </summary>
        private void removeToneButton_Click(object sender, RoutedEventArgs e)
        {
            this.RemoveResource(sender as TreeViewItem);
            this.RemoveElement();
        }

        private void removeWaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.RemoveResource(sender as TreeViewItem);
            this.RemoveElement();
        }

        /// <summary>
        /// itemT only gates the call: null or a group node stops it. The zone removed comes from
        /// fileSystemResourceTree.SelectedItem. A failed removal shows string 135 and skips the
        /// refresh loop.
        /// </summary>
        private void RemoveResource(TreeViewItem itemT)
        {
            if (itemT == null) return;
            if (itemT.HasItems)
                return;

            FileSystemTreeItem selectedItem = (FileSystemTreeItem)fileSystemResourceTree.SelectedItem;
            if (selectedItem!= null && selectedItem.Zone != null && mCurrentFileSystem != null)
            {
                if (!mCurrentFileSystem.RemoveResource(selectedItem.Zone))
                {
                    //Impossibile eliminare la risorsa
                    MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 135, true));
                    return;
                }
                FlashZoneInfo tmp = selectedItem.Zone;
                selectedItem.Zone = tmp;
            }

            //Zona visibile, quindi aggiorno la visualizzazione...
            foreach (TreeViewItem i in fileSystemResourceTree.Items)
            {
                if (selectedItem.IsVisible)
                {
                    foreach (TreeViewItem j in i.Items)
                    {
                        FileSystemTreeItem index = (FileSystemTreeItem)j;
                        if (index.Zone == selectedItem.Zone)
                        {
                            j.IsSelected = true;
                            item_Selected(selectedItem);
                            break;
                        }
                    }
                }
            }
        }

        private void dumpWellavexFSButton_Click(object sender, RoutedEventArgs e)
        {
        }




        #region Routine caricamento lingua
        /// <summary>
        /// Reads the language file name from the LINGUA column of the first ApplicationSetting row
        /// in Data\DB_FPRO.mdb, then loads that file from the Language folder into the string
        /// table. A missing file or an empty setting falls back to italiano.str. Any exception is
        /// swallowed, so construction goes on with whatever table was loaded.
        /// </summary>
        public void CaricaFileLingua()
        {
            try
            {
                _DatiGlobali = new globaldatatype();

                System.Data.OleDb.OleDbConnection wellavexDb = new System.Data.OleDb.OleDbConnection();

                // If opening fails, FileLingua keeps its previous value, "italiano.str" on first
                // use, and the connection is still closed below.
                if (ApriChiudiConnessione(ref wellavexDb, "", "", System.AppDomain.CurrentDomain.BaseDirectory + "\\Data\\DB_FPRO.mdb", true))
                {
                    //LEGGO LA LINGUA
                    LoadLanguage(ref FileLingua, wellavexDb);
                }
                wellavexDb.Close();

                // An empty FileLingua makes the path the Language folder itself, for which
                // File.Exists is false, so FileLingua stays empty and the default file is used.
                if (System.IO.File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + "\\Language\\" + FileLingua) == false) FileLingua = "";

                if (FileLingua != "")
                {
                    //LINGUA SCELTA
                    StringheFunct.LoadStringheInd(System.AppDomain.CurrentDomain.BaseDirectory + "\\Language\\" + FileLingua, 0, 9999999, ref _DatiGlobali.StringheGlobali);
                }
                else
                {
                    //LINGUA ITALIANA DI DEFAULT
                    StringheFunct.LoadStringheInd(System.AppDomain.CurrentDomain.BaseDirectory + "\\Language\\italiano.str", 0, 9999999, ref _DatiGlobali.StringheGlobali);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets a Jet OLE DB 4.0 connection string for the given file. If c_d is true it opens the
        /// connection, showing the error and returning false on failure; if false it closes it and
        /// returns true.
        /// </summary>
        public static bool ApriChiudiConnessione(ref System.Data.OleDb.OleDbConnection miaConn, string userId, string pwd, string DataName, bool c_d)
        {
            miaConn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataName;
            if (c_d)
            {
                try
                {
                    miaConn.Open();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
                return true;
            }
            else
            {
                miaConn.Close();
                return true;
            }
        }

        /// <summary>
        /// Fills a DataSet with every ApplicationSetting row and takes LINGUA from row 0. No rows
        /// gives an empty string with a result of true. A query failure shows the message, empties
        /// Lingua and returns false.
        /// </summary>
        public static bool LoadLanguage(ref string Lingua, System.Data.OleDb.OleDbConnection miaConn)
        {
            System.Data.OleDb.OleDbCommand miocomando;
            System.Data.OleDb.OleDbDataAdapter miodataAdapter;
            System.Data.DataSet miods = new System.Data.DataSet();
            try
            {
                string miaquery = "";

                miaquery += "SELECT * FROM [ApplicationSetting] ";

                miocomando = new System.Data.OleDb.OleDbCommand(miaquery, miaConn);
                miodataAdapter = new System.Data.OleDb.OleDbDataAdapter(miocomando);
                miodataAdapter.Fill(miods);

                if (miods.Tables[0].Rows.Count == 0)
                {
                    Lingua = "";
                }
                else
                {
                    Lingua = miods.Tables[0].Rows[0]["LINGUA"].ToString();
                }

                miocomando = null;
                miodataAdapter = null;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Lingua = "";
                return false;
            }

        }
        #endregion


        #region Routine cambio lingua
        /// <summary>
        /// Sets every caption from the string table, so it must run after CaricaFileLingua. Numbers
        /// 100–111 and 138–140 each map to one control, and 106 and 130 are reused for two buttons
        /// each.
        /// </summary>
        public void ImpostaLingua()
        {

            addSinSlot.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 100, true);
            addSweepSlot.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 101, true);
            addSilenceSlot.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 102, true);

            loadWaveButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 103, true);
            clearToneButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 104, true);

            label8.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 105, true);

            addToneButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 106, true);
            removeToneButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 107, true);

            clearSqButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 108, true);
            lblNomeTono.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 109, true);
            addSequenceButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 110, true);

            btnEliminaRisorsa.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 111, true);

            playWaveButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 130, true);       //"Ascolta"         

            addWaveButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 106, true);
            lblTone.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 138, true);
            lblWave.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 139, true);

            playSequenceButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 130, true);    //"Ascolta"      
            stopSequenceButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 140, true);               //"Ferma"
            stopWaveButton.Content = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 140, true);                   //"Ferma"
        }
        #endregion



        //Funzione che permette di caricare un file system da DataSet
        public void loadFileSystemDB(DataSet fs_ds)
        {
            // A new FileSystem replaces any previous one. The tree is not rebuilt here, so
            // ConfigureFileSystemZones has to run separately to show the new zones.
            mCurrentFileSystem = new FileSystem();
            mCurrentFileSystem.LoadFileSystem(fs_ds);

            //Ricaricamento delle risorse
            ReloadResources();

        }

        #region ContextMenu


        /// <summary>
        /// Rebuilt on every opening so that the menu holds one fresh delete item with the
        /// current-language caption.
        /// </summary>
        private void Slot_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            mSlotMenu.Items.Clear();

            MenuItem deleteSlot = new MenuItem();

            deleteSlot.Header = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 125, true); //"Elimina";
            deleteSlot.Click += new RoutedEventHandler(DeleteSlot_Click);

            this.mSlotMenu.Items.Add(deleteSlot);
        }

        //Menu di routine per il delete dello Slot selezionato
        private void DeleteSlot_Click(object sender, RoutedEventArgs e)
        {
            // Removal happens only on an explicit Yes.
            MessageBoxResult confermaCancellazione = MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 117, true), "", MessageBoxButton.YesNo);

            if (confermaCancellazione == MessageBoxResult.Yes)
            {
                RemoveElement();
            }
        }

        /// <summary>
        /// Removes the zone of the selected tree item, ignoring group nodes. On success it writes
        /// the zone back to the item and re-selects the matching child, so item_Selected redraws
        /// the editors. A failed RemoveResource shows string 135 and returns before the refresh.
        /// </summary>
        private void RemoveElement()
        {
            if (fileSystemResourceTree.SelectedItem != null)
            {
                TreeViewItem item = (TreeViewItem)fileSystemResourceTree.SelectedItem;
                if (item.HasItems)
                    return;

                FileSystemTreeItem selectedItem = (FileSystemTreeItem)fileSystemResourceTree.SelectedItem;
                if (selectedItem != null && selectedItem.Zone != null && mCurrentFileSystem != null)
                {
                    if (!mCurrentFileSystem.RemoveResource(selectedItem.Zone))
                    {
                        //Impossibile eliminare la risorsa
                        MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 135, true));
                        return;
                    }
                    FlashZoneInfo tmp = selectedItem.Zone;
                    selectedItem.Zone = tmp;
                }

                //Zona visibile, quindi aggiorno la visualizzazione...
                foreach (TreeViewItem i in fileSystemResourceTree.Items)
                {
                    if (selectedItem.IsVisible)
                    {
                        foreach (TreeViewItem j in i.Items)
                        {
                            FileSystemTreeItem index = (FileSystemTreeItem)j;
                            if (index.Zone == selectedItem.Zone)
                            {
                                j.IsSelected = true;
                                item_Selected(selectedItem);
                                break;
                            }
                        }
                    }
                }
            }
        }



        #endregion

        /// <summary>
        /// Clears the sequence editor only when the selected zone is a user sequence (120–127).
        /// Other zones leave it as it is.
        /// </summary>
        private void clearSqButton_Click(object sender, RoutedEventArgs e)
        {
            FileSystemTreeItem index = fileSystemResourceTree.SelectedItem as FileSystemTreeItem;

            if (index != null && index.Zone != null && mCurrentFileSystem != null)
            {
                if (index.Zone.ID >= 120 && index.Zone.ID < 128)
                {
                    //Sequenza nuova
                    this.sequenceManager.ClearSequence();
                }
            }
        }

        //Scrittura del file .WELLAVEX
        public void ScriviWellavex(string PortName, ref string fileName, ref UInt32 lenRaw)
        {

            UInt32 totalSize = 0;
            String newFileFullPath = mCurrentFileSystem.UpdateFileSystemPhysical(ref totalSize);
            lenRaw = totalSize;
            if (newFileFullPath == null)
            {
                System.Windows.MessageBox.Show(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 115, true));
                fileName = "";
                return;
            }
            else fileName = newFileFullPath;
        }

        /// <summary>
        /// Returns 0 here, and DoWork treats -1 as an erase failure.
        /// </summary>
        protected int Bulk_Erase(StatusProgressData progress)
        {
            return 0;
        }


        /// <summary>
        /// Prepares the state shared by StartTransfer, StopTransfer and the three worker handlers.
        /// This includes a cancellable worker that reports progress, a stopwatch and a zero byte
        /// counter, together with the raw file, panel and port. The port is expected to be open
        /// already, since Write_Data and Read_Data write to it directly.
        /// </summary>
        public void WELLAVEX2000Worker(ProgressControl panel, SerialPort port, String filename)
        {
            this.mProgressData = new StatusProgressData();

            this.mProgressData.Worker = new BackgroundWorker();
            this.mProgressData.Worker.WorkerReportsProgress = true;
            this.mProgressData.Worker.DoWork += new DoWorkEventHandler(Wellavex2000Task_DoWork);
            this.mProgressData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Wellavex2000Task_RunWorkerCompleted);
            this.mProgressData.Worker.ProgressChanged += new ProgressChangedEventHandler(Wellavex2000Task_ProgressChanged);
            this.mProgressData.Worker.WorkerSupportsCancellation = true;
            this.mProgressData.Watch = new Stopwatch();
            this.mProgressData.DataSent = 0;
            this.mProgressData.RawFileName = filename;

            this.mProgressData.ProgressPanel = panel;
            this.mProgressData.Port = port;
        }

        public void StartTransfer()
        {
            this.mProgressData.ProgressPanel.StatusProgressBar.Minimum = 0;
            // 8388608 = 8 × 1024 × 1024 bytes, the same total DoWork counts down and
            // ProgressChanged prints, so the three values must change together.
            this.mProgressData.ProgressPanel.StatusProgressBar.Maximum = 8388608;
            this.mProgressData.ProgressPanel.StatusProgressBar.Value = 0;
            this.mProgressData.ProgressPanel.PercentageLabel.Content = "0B / 0B";

            this.mProgressData.Watch.Start();
            // The stopwatch starts before the worker, so the elapsed time includes the handshake
            // loop.
            this.mProgressData.Worker.RunWorkerAsync(this.mProgressData);
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending. DoWork checks it before the erase and before
        /// each 256-byte block, not inside the polling loops, so a stop takes effect at the next
        /// block boundary.
        /// </summary>
        public void StopTransfer()
        {
            //Se è in corso il download della TASK di background viene mandata
            //la sequenza di interruzzione...
            if (this.mProgressData.Worker.IsBusy)
            {
                this.mProgressData.Worker.CancelAsync();
            }
        }

        /// <summary>
        /// Runs on the UI thread with mProgressData as user state, and formats the elapsed time.
        /// For example, 3725000 ms is 3725 s, which gives h = 3725/60/60 = 1, m = 62 % 60 = 2 and s
        /// = 3725 % 60 = 5, shown as "1h:02m:05s".
        /// </summary>
        private void Wellavex2000Task_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            double millis = 0;

            StatusProgressData tmp = e.UserState as StatusProgressData;

            millis = tmp.Watch.ElapsedMilliseconds;

            int h = (int)(millis / 1000.0) / 60 / 60;
            int m = (int)((millis / 1000.0 / 60.0) % 60);
            int s = ((int)(millis / 1000.0)) % 60;

            tmp.ProgressPanel.TimeDurationTextBox.Text = h + "h:" + m.ToString("D2") + "m:" + s.ToString("D2") + "s";
            tmp.ProgressPanel.ProgressMessageLabel.Content = tmp.Message;

            int FSSize = 8388608;

            tmp.ProgressPanel.StatusProgressBar.Value = tmp.DataSent;
            tmp.ProgressPanel.PercentageLabel.Content = tmp.DataSent + "B / " + FSSize + "B";
        }

        /// <summary>
        /// Runs for completion, cancellation and errors alike. It stops the clock, resets the bar,
        /// closes the raw file DoWork opened and returns to tab 0.
        /// </summary>
        private void Wellavex2000Task_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.mProgressData.Watch.Stop();
            this.mProgressData.ProgressPanel.StatusProgressBar.Value = 0;

            if (this.mProgressData.DataSource != null)
                this.mProgressData.DataSource.Close();

            this.tbControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Sends the raw file block by block. First it polls a zero-length read at address 0 until
        /// the device answers 1. Then, for each 256-byte block, it writes the block, polls a read
        /// of the same address until it returns 1, compares both copies and advances. After 8388608
        /// / 256 = 32768 blocks it sets the final message and returns.
        /// </summary>
        private void Wellavex2000Task_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            StatusProgressData progress = this.mProgressData;
            Int32 retl = 0;
            Int32 countSize = 8388608;

            Int32 proAddress = 0;
            Byte[] buffer;
            Byte[] readBuf = new byte[400];

            buffer = new Byte[2048];
            // The file is opened outside the try, so an open failure is not turned into a progress
            // message. RunWorkerCompleted closes the stream.
            progress.DataSource = File.OpenRead(progress.RawFileName);

            try
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                retl = Bulk_Erase(progress);

                if (retl == -1)
                    throw new Exception(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 126, true) + " 1!");

                #region --- Ricerca inizio file system ---
                Byte[] engineAck = new Byte[10];
                while (true)
                {
                    bw.ReportProgress(0, this.mProgressData);
                    // A len of 0 sends a header-only read. A result of 0 means the device reported
                    // it is busy, so the loop asks again; only -1 or another value aborts.
                    retl = Read_Data(engineAck, 0, 0, progress);
                    if (retl == 0)
                    {
                        //Dispositivo in attesa...
                    }
                    else if (retl == 1)
                        break;
                    else
                        throw new Exception(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 126, true) + " 2!");
                }
                #endregion

                #region --- Inizio invio dati FS ---
                while (true)
                {
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Always sends 256 bytes, even when the file is shorter. Bytes past the end of
                    // the file keep their earlier contents in buffer.
                    progress.DataSource.Read(buffer, 0, 256);
                    retl = Write_Data(buffer, 256, proAddress, 1, progress);
                    // Write_Data returns 0 for a reply with status byte 13 ≥ 1 and 1 otherwise;
                    // both are accepted here, and the read-back confirms the data.
                    if (retl >= 0)
                    {
                        while (true)
                        {
                            retl = Read_Data(readBuf, 256, proAddress, progress);
                            if (retl == -1)
                                throw new Exception(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 126, true) + " 3!");
                            else if (retl == 1)
                            {
                                // Any mismatch between the device copy and the sent block aborts
                                // the whole transfer with string 127.
                                for (Int32 i = 0; i < 256; i++)
                                {
                                    if (readBuf[i] != buffer[i])
                                    {
                                        throw new Exception(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 127, true));
                                    }
                                }

                                // The address, the remaining count and the progress counter all
                                // advance only after a verified block. For example, the third
                                // block is written at proAddress 512.
                                proAddress += 256;
                                countSize -= 256;
                                progress.DataSent += 256;

                                bw.ReportProgress(0, this.mProgressData);
                                break;
                            }
                            else if (retl == 0)
                            {
                                //Dispositivo in attesa...
                                System.Diagnostics.Debug.WriteLine("Attendo per il ritorno dall'engine del pacchetto 2048");
                            }
                            else
                            {
                                System.Diagnostics.Debug.WriteLine("The response of the engine cannot be recognized");
                            }
                        }
                    }
                    else if (retl == -1)
                        throw new Exception(StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 126, true) + " 4!");

                    if (countSize <= 0)
                    {
                        progress.Message = StringheFunct.CercaStringa(124, _DatiGlobali.StringheGlobali, 127, true);
                        e.Result = this.mProgressData;
                        return;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On failure the counter is reset and the error text is shown through one last
                // progress report, and the result is marked cancelled.
                progress.DataSent = 0;
                progress.Message = ex.Message;
                bw.ReportProgress(0, this.mProgressData);
                e.Cancel = true;
            }
        }

        //this function is not for big data block!
        protected int Write_Data(Byte[] data, Int32 len, Int32 address, Byte kind, StatusProgressData progress)
        {
            Int32 plainLen = 0;
            Int32 encodeLen = 0;
            Int32 calAddress = address;
            Int32 calLen = len;

            mPlainBuffer[0] = 33;
            mPlainBuffer[1] = 0;
            mPlainBuffer[2] = 0;
            mPlainBuffer[3] = 0;
            mPlainBuffer[4] = 0xFF;
            mPlainBuffer[5] = 0xFF;
            mPlainBuffer[6] = 0xFF;
            mPlainBuffer[7] = (Byte)(calLen & 0xFF);
            mPlainBuffer[8] = (Byte)((calLen & 0xFF00) >> 8);
            mPlainBuffer[9] = (Byte)(calAddress & 0xFF);
            mPlainBuffer[10] = (Byte)((calAddress & 0xFF00) >> 8);
            mPlainBuffer[11] = (Byte)((calAddress & 0xFF0000) >> 16);
            mPlainBuffer[12] = (Byte)((calAddress & 0xFF000000) >> 24);
            mPlainBuffer[13] = kind;
            mPlainBuffer[14] = SerialUtils.CalculateCrc(mPlainBuffer, 0, 14);

            for (Int32 i = 0; i < calLen; i++)
            {
                mPlainBuffer[15 + i] = data[i];
            }

            mPlainBuffer[15 + calLen] = SerialUtils.CalculateCrc(mPlainBuffer, 15, calLen);
            plainLen = 15 + calLen + 1;

            // The frame is encoded by SerialUtils.COBS_Encode into mEncodedBuffer before sending.
            // The reply is read until a zero byte, which ends each encoded frame.
            encodeLen = SerialUtils.COBS_Encode(mPlainBuffer, plainLen, mEncodedBuffer);

            mEncodedBuffer[encodeLen + 1] = 0;
            try
            {
                mProgressData.Port.Write(mEncodedBuffer, 0, encodeLen + 1);
            }
            catch
            {
                return -1;
            }

            Int32 offset = 0;
            Int32 retl = 0;

            try
            {
                while (true)
                {
                    // Reads one byte at a time until a zero arrives. retl counts bytes including
                    // the zero, and a read error or timeout returns -1.
                    mProgressData.Port.Read(mEncodedBuffer, offset, 1);
                    retl++;

                    if (mEncodedBuffer[offset] == 0)
                    {
                        break;
                    }
                    offset++;
                }
            }
            catch
            {
                return -1;
            }

            int plain_size = SerialUtils.COBS_Decode(mEncodedBuffer, retl, mPlainBuffer);

            // Only the reply header CRC is checked. A status byte 13 of 1 or more gives 0, which
            // callers treat as busy or retry, and 0 gives 1. A bad CRC gives -1.
            if (mPlainBuffer[14] == SerialUtils.CalculateCrc(mPlainBuffer, 0, 14))
            {
                if (mPlainBuffer[13] >= 1)
                    return 0;
                else
                    return 1;
            }
            else
                return -1;
        }

        /// <summary>
        /// Sends a 15-byte header with command byte 32 and kind 0, laid out like Write_Data's
        /// header. It then decodes the reply into mPlainBuffer. It returns 0 when the reply status
        /// is 1 or more, and 1 after copying len payload bytes into data. It returns -1 on an I/O
        /// error or on a bad header or payload CRC.
        /// </summary>
        protected Int32 Read_Data(Byte[] data, Int32 len, Int32 address, StatusProgressData progress)
        {
            Int32 plainLen = 0;
            Int32 encodeLen = 0;
            Int32 calAddress = address;
            Int32 calLen = len;

            mPlainBuffer[0] = 32;
            mPlainBuffer[1] = 0;
            mPlainBuffer[2] = 0;
            mPlainBuffer[3] = 0;
            mPlainBuffer[4] = 0xFF;
            mPlainBuffer[5] = 0xFF;
            mPlainBuffer[6] = 0xFF;
            mPlainBuffer[7] = (Byte)(calLen & 0xFF);
            mPlainBuffer[8] = (Byte)((calLen & 0xFF00) >> 8);
            mPlainBuffer[9] = (Byte)(calAddress & 0xFF);
            mPlainBuffer[10] = (Byte)((calAddress & 0xFF00) >> 8);
            mPlainBuffer[11] = (Byte)((calAddress & 0xFF0000) >> 16);
            mPlainBuffer[12] = (Byte)((calAddress & 0xFF000000) >> 24);
            mPlainBuffer[13] = 0;
            mPlainBuffer[14] = SerialUtils.CalculateCrc(mPlainBuffer, 0, 14);

            plainLen = 15;

            encodeLen = SerialUtils.COBS_Encode(mPlainBuffer, plainLen, mEncodedBuffer);

            mEncodedBuffer[encodeLen + 1] = 0;

            try
            {
                progress.Port.Write(mEncodedBuffer, 0, encodeLen + 1);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return -1;
            }

            Int32 offset = 0;
            Int32 retl = 0;

            try
            {
                while (true)
                {
                    progress.Port.Read(mEncodedBuffer, offset, 1);
                    retl++;

                    if (mEncodedBuffer[offset] == 0)
                    {
                        break;
                    }
                    offset++;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return -1;
            }

            int plain_size = SerialUtils.COBS_Decode(mEncodedBuffer, retl, mPlainBuffer);

            if (mPlainBuffer[14] == SerialUtils.CalculateCrc(mPlainBuffer, 0, 14))
            {
                if (mPlainBuffer[13] >= 1)
                    return 0;

                // The payload CRC sits right after the payload, at 15 + len. For a 256-byte read
                // it is byte 271, and for len 0 it is byte 15, covering no data.
                if (mPlainBuffer[15 + len] == SerialUtils.CalculateCrc(mPlainBuffer, 15, len))
                {
					System.Array.Copy(mPlainBuffer, 15, data, 0, len);
                    return 1;
                }
            }
            return -1;
        }

        private void btnEliminaRisorsa_Click(object sender, RoutedEventArgs e)
        {
            RemoveElement();
        }

        /// <summary>
        /// Plays a stored wave or tone zone straight from its file bytes as 8-bit mono 22050 Hz
        /// PCM. This button does not disable the tree or itself, but player_End re-enables both
        /// anyway.
        /// </summary>
        private void playResourceButton_Click(object sender, RoutedEventArgs e)
        {            
            FileSystemTreeItem selectedItem = this.fileSystemResourceTree.SelectedItem as FileSystemTreeItem;
            if (selectedItem == null) return;
            FlashZoneInfo zone = selectedItem.Zone;

            if (zone != null)
            {
                if (zone.Type == FlashZoneInfo.ZoneType.Wave ||
                    zone.Type == FlashZoneInfo.ZoneType.Tone)
                {
                    byte[] wave = mCurrentFileSystem.GetFile(zone);

                    this.waveOutDevice = new WaveOut();
                    IWaveProvider p = new RawSourceWaveStream(
                                            new System.IO.MemoryStream(wave),
                                            new WaveFormat(22050, 8, 1));
                    waveOutDevice.PlaybackStopped += new EventHandler<NAudio.Wave.StoppedEventArgs>(player_End);
                    waveOutDevice.Init(p);
                    waveOutDevice.Play();
                }
            }
        }

        /// <summary>
        /// Chooses the audio source in priority order: a wave just opened from disk, then the
        /// selected zone's stored wave, then the tone editor rendered at 22050 Hz. The Play button
        /// and the tree stay disabled until player_End or stopWaveButton_Click re-enables them.
        /// </summary>
        private void playWaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileSystemTreeItem selectedItem = this.fileSystemResourceTree.SelectedItem as FileSystemTreeItem;
                byte[] buffer = null;

                if (this.mActualWaveFile != null)
                {
                    buffer = this.mActualWaveFile.AudioSamples;
                }
                else if (selectedItem.Zone != null && selectedItem.Zone.Type == FlashZoneInfo.ZoneType.Wave)
                {
                    buffer = mCurrentFileSystem.GetFile(selectedItem.Zone);
                }
                else if(this.toneManager.Slots != null && this.toneManager.Slots.Count > 0)
                {
                    buffer = toneManager.CalculateTimingPCM(22050, true);
                }
                if (buffer == null) return;

                this.waveOutDevice = new WaveOut();
                IWaveProvider p = new RawSourceWaveStream(
                                        new System.IO.MemoryStream(buffer),
                                        new WaveFormat(22050, 8, 1));

                // The WaveOut created just above is replaced here, and only this second instance
                // is initialised, played and later stopped.
                this.waveOutDevice = new WaveOut();
                waveOutDevice.PlaybackStopped += new EventHandler<NAudio.Wave.StoppedEventArgs>(player_End);
                waveOutDevice.Init(p);
                waveOutDevice.Play();
                this.playWaveButton.IsEnabled = false;

                this.fileSystemResourceTree.IsEnabled = false;
            }
            catch (Exception) 
            {
                this.fileSystemResourceTree.IsEnabled = true;
            }
        }

        /// <summary>
        /// Renders and plays the tone editor's slots without storing them. An empty editor returns
        /// before anything is created.
        /// </summary>
        private void playToneButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.toneManager.Slots == null || this.toneManager.Slots.Count <= 0) return;

            byte[] buffer= toneManager.CalculateTimingPCM(22050, true);

            this.waveOutDevice = new WaveOut();
            IWaveProvider p = new RawSourceWaveStream(
                                    new System.IO.MemoryStream(buffer),
                                    new WaveFormat(22050, 8, 1));
            waveOutDevice.PlaybackStopped += new EventHandler<NAudio.Wave.StoppedEventArgs>(player_End);
            waveOutDevice.Init(p);
            waveOutDevice.Play();
        }
        
        /// <summary>
        /// Raised by NAudio when playback ends or is stopped. It restores the tree and the wave
        /// Play button, and any exception still re-enables the tree.
        /// </summary>
        private void player_End(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            try 
            {
                this.fileSystemResourceTree.IsEnabled = true;
                this.waveOutDevice.Stop();
                this.playWaveButton.IsEnabled = true;
            }
            catch (Exception) 
            {
                this.fileSystemResourceTree.IsEnabled = true;
            }           
        }

        /// <summary>
        /// UpdateFileSystem is called with true and its total size is discarded. The sequence and
        /// memory panels are then rebuilt from the updated zones.
        /// </summary>
        private void refreshAddressButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mCurrentFileSystem == null) return;

            uint totalSize = 0;

            this.mCurrentFileSystem.UpdateFileSystem(true, ref totalSize);
            this.ReloadResources();
        }

        /// <summary>
        /// Builds one PCM buffer for the whole sequence. A silence slot adds Silence × 22050 zero
        /// bytes, so 0.5 s adds 11025 bytes. Every other slot adds its stored file Repetitions
        /// times. The buffer is played as 8-bit mono 22050 Hz, and a second press while playing is
        /// ignored.
        /// </summary>
        private void playSequenceButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.waveOutDevice != null && this.waveOutDevice.PlaybackState == PlaybackState.Playing) return;

                List<byte[]> _project = new List<byte[]>();
                List<SequenceSlotItem> slots = this.sequenceManager.GetSequenceSlot();

                byte[] buffer = null;
                if (slots.Count <= 0) return;

                int elementSize = 0;
                // The count passes through a byte cast, so counts up to 255 are used as they are.
                // A count of 300 would use only the first 44 slots.
                int slotsLen = (Byte)slots.Count;
                for (int i = 0; i < slotsLen; ++i)
                {
                    SequenceSlotItem si = slots[i];
                    if (si.Type == SlotType.Silence)
                    {
                        //Creo pacchetto vuoto da inserire nella lista di playback
                        int samples = (int)(si.Silence * 22050);
                        _project.Add(new byte[samples]);
                        elementSize += samples;
                    }
                    else
                    {
                        byte[] buf = mCurrentFileSystem.GetFile(si.Slot);
                        int reps = si.Repetitions;

                        for (int j = 0; j < reps; ++j)
                            _project.Add(buf);

                        // The total size uses si.Slot.Size, while the copy below uses each array's
                        // own length. The two must be equal, or BlockCopy overruns the buffer or
                        // leaves a zero tail.
                        elementSize += reps * si.Slot.Size;                        
                    }
                }

                buffer = new byte[elementSize];
                int offset = 0;
                foreach (byte[] array in _project)
                {
                    // Arrays are copied in list order, so repeated files and silences play in the
                    // sequence's slot order.
                    System.Buffer.BlockCopy(array, 0, buffer, offset, array.Length);
                    offset += array.Length;
                }
                _project.Clear();
                _project = null;

                this.waveOutDevice = new WaveOut();
                this.fileSystemResourceTree.IsEnabled = false;
                IWaveProvider p = new RawSourceWaveStream(
                                        new System.IO.MemoryStream(buffer),
                                        new WaveFormat(22050, 8, 1));
                
                this.playSequenceButton.IsEnabled = false;
                // The sequence has its own end handler so that the sequence Play button, not the
                // wave one, is re-enabled.
                waveOutDevice.PlaybackStopped += new EventHandler<NAudio.Wave.StoppedEventArgs>(player_End_Seq);
                waveOutDevice.Init(p);
                waveOutDevice.Play();
            }
            catch (Exception) 
            {
                this.fileSystemResourceTree.IsEnabled = true;
            }
        }

        private void player_End_Seq(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            try 
            {
                this.fileSystemResourceTree.IsEnabled = true;
                this.waveOutDevice.Stop();
                this.playSequenceButton.IsEnabled = true;
            }
            catch (Exception) 
            {
                this.fileSystemResourceTree.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stopping raises PlaybackStopped, so player_End_Seq also runs. Both only re-enable
        /// controls, so running them twice has no further effect.
        /// </summary>
        private void stopSequenceButton_Click(object sender, RoutedEventArgs e)
        {
            try 
            {
                this.fileSystemResourceTree.IsEnabled = true;
                this.waveOutDevice.Stop();
                this.playSequenceButton.IsEnabled = true; 
            }
            catch (Exception) 
            {
                this.fileSystemResourceTree.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stops whichever WaveOut was created last, even when that playback came from the tone or
        /// resource buttons.
        /// </summary>
        private void stopWaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.fileSystemResourceTree.IsEnabled = true;
                this.waveOutDevice.Stop();
                this.playWaveButton.IsEnabled = true;
            }
            catch (Exception) 
            {
                this.fileSystemResourceTree.IsEnabled = true;
            }
        }
    }
}
