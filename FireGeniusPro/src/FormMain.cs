/*
 * Hosts one view at a time in pnlMain (loop map, device list, siren or hush editor), swaps views
 * from the tab buttons, and records the active one as a name string in pnlMain.Tag, which later
 * handlers switch on. The shared configuration _Ram_Globale and the link _Comm are built once in
 * the constructor, and the array A picks the cluster (A[0]) and node (A[1]) that most channel and
 * panel lookups read. Each exchange with a panel copies that node's channel settings into
 * _Comm._myCanale, opens, reads and closes; the port probe repeats this over serial port names
 * until a reply carries the expected label. A test toggle starts a BackgroundWorker that calls
 * Polla until cancelled, and the map and siren tabs stop it before replacing the view. Writing to
 * a panel first resolves the port and firmware version, then locks both toolbars and hands the
 * work to the active view.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;
using System.IO.Ports;

namespace FireGeniusPro
{
	public partial class FormMain : System.Windows.Forms.Form
	{
		#region Dichiarazioni
		public globaldatatype _DatiGlobali = new globaldatatype();
		public DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
		public DrasaliaComm _Comm;

		public String FileLingua = "italiano.str";

		public DrasaliaSerialTcpSetting _Canale = new DrasaliaSerialTcpSetting();
		public double _zoom = 0.25;
		/// <summary>
		/// Set to 0 when the test toggle starts polling and back to -1 when it stops or when the
		/// map or siren tab is opened.
		/// </summary>
		public Int32 TipoPolling = -1;
		public Int32 LogicAdd = -1;
		/// <summary>
		/// Selection indices into _Ram_Globale: A[0] indexes LanCluster and A[1] indexes CanaleNodo
		/// and Nodo; the constructor leaves A[0] at 0 and sets A[1] to 1, and the same array is
		/// passed to each view it builds.
		/// </summary>
		public int[] A = null;
		private BackgroundWorker bgw;
		/// <summary>
		/// Set true when the polling worker is started and cleared by the completion handlers only
		/// when the worker reports it was cancelled.
		/// </summary>
		public bool backWorker = false;
		/// <summary>
		/// Cached siren data set, built the first time the siren tab loads and reused on later
		/// visits so the archive is not rebuilt each time.
		/// </summary>
		public DataSet dsLoadFileSystemSirene = null;
		/// <summary>
		/// -1 until the siren data set has been built, then 0; the siren tab uses it to decide
		/// whether to ask for an archive.
		/// </summary>
		public Int32 LoadFileSystemSirene = -1;
		public Int32 LoadFileSystemHUSH = -1;
		public bool LoginOk = false;
		public byte cmd = (byte)0x80;

		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripButton tsButtonNew;
		private System.Windows.Forms.ToolStripDropDownButton tsButtonApri;
		private System.Windows.Forms.ToolStripDropDownButton tsButtonSalva;
		private System.Windows.Forms.ToolStripDropDownButton tsButtonLeggi;
		private System.Windows.Forms.ToolStripMenuItem btnVerifcaETK;
		private System.Windows.Forms.ToolStripMenuItem btnLeggiOrdina;
		private System.Windows.Forms.ToolStripDropDownButton tsButtonSetting;
		private System.Windows.Forms.ToolStripMenuItem tsButtonPorteSeriali;
		private System.Windows.Forms.ToolStripButton tsStampa;
		private System.Windows.Forms.ToolStripButton tsButtonHelp;
		private System.Windows.Forms.ToolStripButton tsButtonEsci;
		private System.Windows.Forms.ToolStripButton tsButtonInfo;
		private System.Windows.Forms.ToolStripDropDownButton tsButtonScrivi;
		private System.Windows.Forms.ToolStrip tsTab;
		public System.Windows.Forms.Panel pnlMain;
		public System.Windows.Forms.ToolStripButton tsMappa;
		public System.Windows.Forms.ToolStripButton tsDispositivi;
		public System.Windows.Forms.ToolStripButton tsSirena;
		private System.Windows.Forms.ToolStripButton tsOnOffTest;
		private System.Windows.Forms.PictureBox pictureBox1;
		public System.Windows.Forms.ToolStripProgressBar tsPB;
		private System.Windows.Forms.ToolStripMenuItem tsWriteSirena;
		public System.Windows.Forms.ToolStripLabel tsInfo1;
		private System.Windows.Forms.ToolStripMenuItem tsReadSirena;
		private System.Windows.Forms.ToolStripMenuItem tsSaveSolution;
		private System.Windows.Forms.ToolStripMenuItem tsFileSystemDB;
		private System.Windows.Forms.ToolStripMenuItem tsApriProgetto;
		private System.Windows.Forms.ImageList imageList1;
		public System.Windows.Forms.Timer timerTest;
		private System.Windows.Forms.ToolStripMenuItem btnLeggiLoop;
		private System.Windows.Forms.ToolStripMenuItem btnLeggiLista;
		private System.Windows.Forms.ToolStripDropDownButton tsPilotaggio;
		private System.Windows.Forms.ToolStripMenuItem tsPilotaOUT;
		private System.Windows.Forms.ToolStripMenuItem tsPilotaIN;
		private System.Windows.Forms.ToolStripMenuItem tsPilotaINOUT;
		private System.Windows.Forms.ToolStripMenuItem tsNoPilotaggio;
		private System.Windows.Forms.ImageList imgToolBar;
		private System.Windows.Forms.ToolStripMenuItem tsButtonLogici;
		public System.Windows.Forms.ToolStripLabel tsWELLAVEX;
		private System.Windows.Forms.Timer timer1Wellavex;
		private System.Windows.Forms.ToolStripMenuItem tsUpdateWELLAVEX2000;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.ToolStripMenuItem tsLingua;
		private System.Windows.Forms.ToolStripMenuItem tsUsers;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.ToolStripMenuItem tsSaveName;
		private System.Windows.Forms.ToolStripLabel tsSolution;
		public System.Windows.Forms.ToolStripButton tsHush;
		#endregion
		#region Header
		/// <summary>
		/// Init routine
		/// </summary>
		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//------------
			A = new int[10];
			// Points the default selection at node 1 of cluster 0, the same slot the serial dialog
			// handlers read directly.
			A[1] = 1;

			//----
			_Ram_Globale = new DrasaliaGeneral.Tag_RAM_Globale(_DatiGlobali); // va inizializzata DOPO la classe Tag_DatiGlobali !!!
			// Must follow _Ram_Globale; the channel inside _Comm is the object that handlers later
			// fill from the selected node before each open.
			_Comm = new DrasaliaComm(_Canale);

			string VERSION = Application.ProductVersion;
			// The title below indexes vList[0] to vList[3], so ProductVersion must have four
			// dot-separated parts or this throws IndexOutOfRangeException.
			string[] vList = VERSION.Split('.');

			//------------
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(asm.Location);
			string strAsm = fvi.LegalTrademarks;
			string strAssemblyProduktName = fvi.ProductName;
			string strAssemblyProduktVersion = fvi.ProductVersion;
			//------------
            this.Text = this.Text + " " + vList[0].ToString() + "." + vList[1] + "." + vList[2] + "." + vList[3] + " " + RetrieveLinkerTimestamp().ToShortDateString().ToString() + " " + RetrieveLinkerTimestamp().ToShortTimeString().ToString();

        }
		#endregion

		#region Codice Vario
		/// <summary>
		/// Reads the build time from the PE header of the executable so it can be shown in the
		/// window title.
		/// </summary>
		private DateTime RetrieveLinkerTimestamp()
		{
			string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;
			// In the DOS header, offset 60 holds the file offset of the PE header.
			const int c_PeHeaderOffset = 60;
			// The timestamp sits 8 bytes into the PE header, after the 4-byte signature, the
			// 2-byte machine field and the 2-byte section count.
			const int c_LinkerTimestampOffset = 8;
			// Only the first 2048 bytes are read, so the PE header offset plus 12 must fall inside
			// this buffer or BitConverter throws.
			byte[] b = new byte[2048];
			System.IO.Stream s = null;

			try
			{
				s = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				s.Read(b, 0, 2048);
			}
			finally
			{
				if (s != null)
				{
					s.Close();
				}
			}

			// Example: if the DOS header stores 128 here, the timestamp is read from bytes 136 to
			// 139.
			int i = System.BitConverter.ToInt32(b, c_PeHeaderOffset);
			// The stored value counts seconds since 1970-01-01 UTC.
			int secondsSince1970 = System.BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
			dt = dt.AddSeconds(System.Convert.ToDouble(secondsSince1970));
			// Moves the UTC time to local time using only the whole-hour part of the offset for
			// that date; an offset of +02:00 adds 2 hours, and +05:30 adds 5.
			dt = dt.AddHours(Convert.ToDouble(TimeZone.CurrentTimeZone.GetUtcOffset(dt).Hours));
			return dt;
		}
		private void tsButtonEsci_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void tsMappa_Click_1(object sender, EventArgs e)
		{
			// Stops any running test before the view changes; cancelling is cooperative, so the
			// worker ends after its current Polla call returns.
			TipoPolling = -1;
			if (bgw != null) bgw.CancelAsync();
			tsOnOffTest.Tag = "0";
			tsOnOffTest.Image = pictureBox1.Image;
			timerTest.Enabled = false;
			timerTest.Stop();
			// Must run before SvuotaPannello, because AvviaStopTest finds the current view in
			// pnlMain through the tag and would not find it once the panel is cleared.
			AvviaStopTest(0);

			tsMappa.Checked = true;
			tsDispositivi.Checked = false;
			tsSirena.Checked = false;

			// A local copy is needed because the view constructors take the form by ref, and this
			// cannot be passed by ref in a class.
			FormMain FF = this;
			SvuotaPannello();
			ucLoopMap uc = new ucLoopMap(ref FF, ref _Ram_Globale, A);
			uc.Dock = DockStyle.Fill;
			uc.Height = pnlMain.Height;
			uc.Width = pnlMain.Width;
			uc.Refresh();
			pnlMain.Controls.Add(uc);
			// The tag must match the view's Name, since AvviaStopTest and the write handlers look
			// the view up with Controls.Find on this string and index the first hit.
			pnlMain.Tag = "ucLoopMap";
			AbilitaToolbar("ucLoopMap");
		}
		private void tsSubButtonPorteSeriali_Click(object sender, EventArgs e)
		{
			FormMain FF = this;
			// Mode 0 of the serial dialog; the port chosen there is read back from the fixed slot
			// cluster 0, node 1 after the dialog closes.
			FormSeriali ff = new FormSeriali(ref _Ram_Globale, 0, FF);
			ff.ShowDialog();

			// For the serial channel, CanaleNodo.IPAddress carries a port name, which is the field
			// the probe writes a matching port into.
			_Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress;

			// With tipo 0 the probe tries only this one port, and reports progress on the closed
			// dialog's bar and label.
			CheckWELLAVEX2000(_Comm._myCanale.SerialeLocale.NumPorta, 0, ref ff.pbSeriali, ref ff.lblSeriali);
		}
		private void caricaLOOPDaLoopDriver_Click(object sender, EventArgs e)
		{
			// Copies the selected node's channel settings into the shared link before opening,
			// because open works from _myCanale.
			_Comm._myCanale.IPAddress = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
			_Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
			_Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
			_Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
			_Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
			_Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
			// Allows 3 attempts here, unlike the port probe, which sets 0 to move quickly between
			// candidate ports.
			_Comm._myCanale.MaxTent = 3;

			if (_Comm.open() >= 0)
			{
				if (_Comm.LeggiWELLAVEX200(ref _Ram_Globale, 0, 255, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0))
					MessageBox.Show(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label);
			}
			// Runs whether or not open succeeded.
			_Comm.close();
		}
		/// <summary>
		/// Probes ports for the interface until one answers with a panel label containing
		/// "WELLAVEX2000". It scans every port only when porta is empty and tipo is 1; otherwise it
		/// tries the single port given. The matching port is saved in CanaleNodo.IPAddress. If
		/// nothing matches, the label is left empty or holds whatever the last reply was. Because
		/// of this, callers must test the label rather than a return value.
		/// </summary>
		public void CheckWELLAVEX2000(string porta, int tipo)
		{
			string[] baudRate = new string[1];
			// An empty port with tipo 1 means scan; if the system reports no ports the array is
			// empty and the loop below never runs.
			if (porta == "" && tipo == 1)
			{
				baudRate = SerialPort.GetPortNames();
			}
			else
			{
				baudRate[0] = porta;
			}

			bool WELLAVEX200_TROVATO = false;
			foreach (String BaudRate in baudRate)
			{
				// The candidate port name goes into IPAddress, the field the link reads it from
				// for a serial channel.
				_Comm._myCanale.IPAddress = BaudRate;
				_Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
				_Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
				_Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
				_Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
				_Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
				_Comm._myCanale.MaxTent = 0;

				if (_Comm.open() >= 0)
				{
					// Cleared before each read so a label left by an earlier port or session
					// cannot produce a false match.
					_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label = "";
					if (_Comm.LeggiWELLAVEX200(ref _Ram_Globale, 0, 255, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0))
					{
						if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label.Contains("WELLAVEX2000"))
						{
							// On a match the time is stamped and the port stored on the node, so
							// later handlers and the completion handler can read it back.
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = System.DateTime.Now;
							_Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress = BaudRate;
							_Comm.close();
							WELLAVEX200_TROVATO = true;
							break;
						}
					}
				}
				// Runs after every attempt, including a failed open; on a match the loop has
				// already closed the link and left.
				_Comm.close();
			}


		}
		/// <summary>
		/// Same probe as the overload above, but it also updates the status label on the toolbar
		/// and, while scanning, a progress bar and label, so it must run on the UI thread.
		/// </summary>
		public void CheckWELLAVEX2000(string porta, int tipo, ref ProgressBar pb, ref Label lbl)
		{
			string[] baudRate = new string[1];
			if (porta == "" && tipo == 1)
			{
				baudRate = SerialPort.GetPortNames();
			}
			else
			{
				baudRate[0] = porta;
			}

			bool WELLAVEX200_TROVATO = false;
			foreach (String BaudRate in baudRate)
			{
				_Comm._myCanale.IPAddress = BaudRate;
				_Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
				_Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
				_Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
				_Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
				_Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
				_Comm._myCanale.MaxTent = 0;
				// Shows the not-found text in red at the start of each attempt; only a match turns
				// it green.
				tsWELLAVEX.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 124, true);
				tsWELLAVEX.ForeColor = Color.Red;

				if (_Comm.open() >= 0)
				{
					_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label = "";
					if (_Comm.LeggiWELLAVEX200(ref _Ram_Globale, 0, 255, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0))
					{
						if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label.Contains("WELLAVEX2000"))
						{
							_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = System.DateTime.Now;
							_Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress = BaudRate;
							tsWELLAVEX.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 123, true);
							// Example: after a match on COM3 the status reads the found text
							// followed by " COM3".
							tsWELLAVEX.Text = tsWELLAVEX.Text + " " + _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
							tsWELLAVEX.ForeColor = Color.LimeGreen;
							_Comm.close();
							WELLAVEX200_TROVATO = true;
							break;
						}
					}
				}
				if (porta == "" && tipo == 1)
				{
					// Setting Value above the bar's Maximum throws ArgumentOutOfRangeException, so
					// overflow is swallowed and the bar stays full.
					try
					{
						pb.Value += 1;
					}
					catch (Exception)
					{
					}
					// Example: after the third of eight ports the label reads "3/8"; a match
					// leaves the loop before this update.
					lbl.Text = "Ricerca WELLAVEX2000 operation " + pb.Value + "/" + baudRate.Length;
					// The loop runs on the UI thread and blocks message processing, so Refresh
					// forces an immediate repaint of the progress.
					pb.Refresh();
					lbl.Refresh();
					pb.Refresh();
					lbl.Refresh();
				}
				_Comm.close();
			}
			// Nothing matched: the status stays red with the not-found text set during the last
			// attempt.
			if (!WELLAVEX200_TROVATO)
			{
				tsWELLAVEX.ForeColor = Color.Red;
			}


		}

		private void tsOnOff_Click(object sender, EventArgs e)
		{
			// Works only while the map or device view is shown; other views ignore the toggle.
			if (pnlMain.Controls.Count > 0)
			{
				String FN = pnlMain.Tag.ToString();
				if (FN == "ucDispositivi" || FN == "ucLoopMap")
				{
					ClearBYte();
					// The button's Tag holds the state as a string: "0" means stopped and "1"
					// means polling.
					if (tsOnOffTest.Tag.ToString() == "0")
					{
						TipoPolling = 0;
						tsOnOffTest.Tag = "1";
						// The two images of pictureBox1 serve as the on and off icons, which is
						// why SvuotaPannello keeps the picture boxes.
						tsOnOffTest.Image = pictureBox1.InitialImage;
						backWorker = true;
						// A new worker is created on every start, and its DoWork loops over Polla
						// until cancelled.
						this.bgw = new BackgroundWorker();
						this.bgw.WorkerSupportsCancellation = true;
						this.bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_DoWork);
						this.bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_Complete);
						this.bgw.RunWorkerAsync();
						AvviaStopTest(1);
						AbilitaToolbar(pnlMain.Tag.ToString());
						tsOnOffTest.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 109, true);
					}
					else if (tsOnOffTest.Tag.ToString() == "1")
					{
						TipoPolling = -1;
						tsOnOffTest.Tag = "0";
						tsOnOffTest.Image = pictureBox1.Image;
						// Only requests cancellation; the worker ends after the Polla call in
						// progress.
						this.bgw.CancelAsync();
						AvviaStopTest(0);
						AbilitaToolbar(pnlMain.Tag.ToString());
						tsOnOffTest.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 108, true);
					}
				}
			}
		}
		/// <summary>
		/// Runs the scanning probe off the UI thread, so it uses the overload that touches no
		/// controls.
		/// </summary>
		public void bgw_DoWorkWellavex(object sender, DoWorkEventArgs e)
		{
			CheckWELLAVEX2000("", 1);
			if (((BackgroundWorker)sender).CancellationPending) e.Cancel = true;
		}
		/// <summary>
		/// Reached on the UI thread; whether the port was found is judged from the panel label
		/// rather than from the worker's result.
		/// </summary>
		public void bgw_CompleteWellavex(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled) backWorker = false;
			if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label.Contains("WELLAVEX2000"))
			{
				tsWELLAVEX.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 123, true);
				tsWELLAVEX.Text = tsWELLAVEX.Text + " " + _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
				tsWELLAVEX.ForeColor = Color.LimeGreen;
				// The write button is enabled only here, after a panel has answered with the
				// expected label.
				tsButtonScrivi.Enabled = true;
			}
			else
			{
				tsWELLAVEX.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 124, true);
				tsWELLAVEX.ForeColor = Color.Red;
			}
		}


		#endregion


		/// <summary>
		/// Calls Polla back to back until cancellation is requested; marking the result cancelled
		/// is what lets bgw_Complete clear backWorker.
		/// </summary>
		public void bgw_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)sender;
			while (!worker.CancellationPending)
			{
				Polla();
			}
			if (worker.CancellationPending) e.Cancel = true;
		}

		public void bgw_Complete(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled) backWorker = false;
		}

		private void SvuotaPannello()
		{
			// Copies the controls first because Clear and Dispose both change the live collection,
			// so looping over it directly would skip controls.
			Control[] vecchi = new Control[pnlMain.Controls.Count];
			pnlMain.Controls.CopyTo(vecchi, 0);
			pnlMain.Controls.Clear();
			// Only the views go: the picture boxes the designer put on the panel hold images
			// that the code reads later.
			foreach (Control c in vecchi)
				if (c is UserControl) c.Dispose();
		}
		/// <summary>
		/// Starts (testOn 1) or stops (any other value) the active view's own test timer; views
		/// other than the map and device list are ignored.
		/// </summary>
		public void AvviaStopTest(int testOn)
		{
			if (pnlMain.Controls.Count > 0)
			{
				if (pnlMain.Tag != null)
				{
                    switch (pnlMain.Tag.ToString())
                    {
                        case "ucLoopMap":
                            {
                                // Controls.Find searches by control name, so the first hit must
                                // exist and be the view; otherwise the indexer throws.
                                ucLoopMap ff = (ucLoopMap)this.pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                                if (testOn == 1)
                                {
                                    ff.testOn = 1;
                                    ff.timerTest.Enabled = true;
                                    ff.timerTest.Start();
                                }
                                else
                                {
                                    // StopTest runs before the timer is stopped, so the map view
                                    // can end its test while it is still flagged as running.
                                    ff.StopTest();
                                    ff.testOn = 0;
                                    ff.timerTest.Enabled = false;
                                    ff.timerTest.Stop();
                                }
                                break;
                            }
                        case "ucDispositivi":
                            {
                                ucDispositivi ff = (ucDispositivi)this.pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                                if (testOn == 1)
                                {

                                    // Reset and resistance commands are locked while the device
                                    // test runs and unlocked again when it stops.
                                    ff.btnReset.Enabled = false;
                                    ff.btnResistenza.Enabled = false;
                                    ff.testOn = 1;
                                    ff.timerTest.Enabled = true;
                                    ff.timerTest.Start();
                                }
                                else
                                {
                                    ff.btnReset.Enabled = true;
                                    ff.btnResistenza.Enabled = true;
                                    ff.testOn = 0;
                                    ff.timerTest.Enabled = false;
                                    ff.timerTest.Stop();
                                }
                                break;
                            }
                    }
				}
			}
		}


		/// <summary>
		/// Opens the device list; unlike the map and siren tabs it does not stop a running test or
		/// polling worker first.
		/// </summary>
		private void toolStripButton2_Click(object sender, EventArgs e)
		{
			tsMappa.Checked = false;
			tsDispositivi.Checked = true;
			tsSirena.Checked = false;

			FormMain FF = this;
			SvuotaPannello();
			// Forces collection and finalizers for the disposed view before the new one is built.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			ucDispositivi uc = new ucDispositivi(ref FF, ref _Ram_Globale, A);
			uc.Dock = DockStyle.Fill;
			uc.Height = pnlMain.Height;
			uc.Width = pnlMain.Width;
			uc.Refresh();
			pnlMain.Controls.Add(uc);
			pnlMain.Tag = "ucDispositivi";
			AbilitaToolbar("ucDispositivi");
		}

		private void toolStripButton3_Click(object sender, EventArgs e)
		{
			tsMappa.Checked = false;
			tsDispositivi.Checked = false;
			tsSirena.Checked = true;
			// Siren and hush editors are exclusive, so the hush tab is unchecked as well.
			tsHush.Checked = false;

			TipoPolling = -1;
			if (bgw != null) bgw.CancelAsync();
			tsOnOffTest.Tag = "0";
			tsOnOffTest.Image = pictureBox1.Image;
			timerTest.Enabled = false;
			timerTest.Stop();
			AvviaStopTest(0);

			FormMain FF = this;
			SvuotaPannello();

			// First visit only: an archive must be chosen before the siren data set can be built.
			if (LoadFileSystemSirene == -1)
			{
				FormArchivio FA = new FormArchivio(FF, 1);
				FA.ShowDialog();
				if (FA._ID >= 0)
				{
					_Ram_Globale.Soluzione.FILESYSTEM_Id = FA._ID;
				}
				else
					return;
				FA.Dispose();
			}

			ucSirene uc = new ucSirene(ref FF, ref _Ram_Globale, A);
			uc.Dock = DockStyle.Fill;
			uc.Height = pnlMain.Height;
			uc.Width = pnlMain.Width;
			uc.Refresh();
			pnlMain.Controls.Add(uc);
			if (LoadFileSystemSirene == -1)
			{

				LoadFileSystemSirene = 0;
				// Builds the data set once and caches it for later visits; the new-project handler
				// replaces this cache.
				dsLoadFileSystemSirene = createFileSystemDB(0, _Ram_Globale.Soluzione.FILESYSTEM_Id);
				uc.NewFileSystem(dsLoadFileSystemSirene);
				uc.Refresh();
			}
			else
			{
				uc.NewFileSystem(dsLoadFileSystemSirene);
			}
			pnlMain.Tag = "ucSirene";
			AbilitaToolbar("ucSirene");
		}



		private void tsButtonNew_Click(object sender, EventArgs e)
		{
			tsSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 135, true);

			// The project fields are reset before any view-specific step, so they stay cleared
			// even if the user answers No below.
			_Ram_Globale.Soluzione.ID_SOLUZIONE = -1;
			_Ram_Globale.Soluzione.DESCRIZIONE = "";
			_Ram_Globale.Soluzione.NUM_SOLUZIONE = "";
			_Ram_Globale.Soluzione.NOTE = "";
			if (pnlMain.Controls.Count > 0)
			{
				switch (pnlMain.Tag.ToString())
                {
                    case "ucLoopMap":
                        // Map and device views reinitialize their data and rebuild the view
                        // through the same handlers the tabs use.
                        initVarius();
                        VariusToDevice();
                        tsMappa_Click_1(sender, EventArgs.Empty);
                        break;
                    case "ucDispositivi":
                        initVarius();
                        VariusToDevice();
                        toolStripButton2_Click(sender, EventArgs.Empty);
                        break;
                    case "ucSirene":
                        {
                            // Asks for confirmation before replacing the siren data with a newly
                            // chosen archive.
                            DialogResult res = MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 127, true), "", MessageBoxButtons.YesNo);
                            if (res == DialogResult.Yes)
                            {
                                FormMain FF = this;
                                this.Cursor = Cursors.WaitCursor;
                                FormArchivio FA = new FormArchivio(FF, 1);
                                FA.ShowDialog();
                                if (FA._ID >= 0)
                                {
                                    _Ram_Globale.Soluzione.FILESYSTEM_Id = FA._ID;
                                    FA.Dispose();


                                    DataSet dsNew = createFileSystemDB(0, _Ram_Globale.Soluzione.FILESYSTEM_Id);
                                    // Updates the cache too, so returning to the siren tab shows
                                    // the new archive instead of the old one.
                                    dsLoadFileSystemSirene = dsNew;
                                    this.Cursor = Cursors.Default;
                                    ucSirene ff = (ucSirene)this.pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];

                                    ff.NewFileSystem(dsNew);
                                }
                                else
                                    this.Cursor = Cursors.Default;
                            }
                        }
                        break;
                    case "ucHush":
                        {
                            DialogResult res = MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 127, true), "", MessageBoxButtons.YesNo);
                            if (res == DialogResult.Yes)
                            {
                                FormMain FF = this;
                                this.Cursor = Cursors.WaitCursor;
                                // Mode 2 of the archive dialog selects the hush archive, stored in
                                // FILESYSTEM_HUSH rather than FILESYSTEM_Id.
                                FormArchivio FA = new FormArchivio(FF, 2);
                                FA.ShowDialog();
                                if (FA._ID >= 0)
                                {
                                    _Ram_Globale.Soluzione.FILESYSTEM_HUSH = FA._ID;
                                    FA.Dispose();
                                    this.Cursor = Cursors.Default;
                                    ucHush ff = (ucHush)this.pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                                    ff.CaricaFILE_SYSTEM_DB(1);
                                }
                                else
                                    this.Cursor = Cursors.Default;
                            }
                        }
                        break;
                }
			}
		}
		/// <summary>
		/// Makes sure the link has a port and that the panel firmware is recent enough; a failed
		/// version check clears the port, and the write handlers use that empty port as the signal
		/// to skip writing.
		/// </summary>
		public void AssegnaSeriale()
		{
			//SE NON HO IL NOME DELLA PORTA SERIALE FACCIO IL CHECK SULLE PORTE
			if (_Comm._myCanale.SerialeLocale.NumPorta == "" || _Comm._myCanale.SerialeLocale.NumPorta == null)
			{
				FormMain FF = this;
				// With no port known, the serial dialog is shown and only the port saved in
				// cluster 0, node 1 is probed.
				FormSeriali fs = new FormSeriali(ref _Ram_Globale, 0, FF);
				fs.ShowDialog();
				_Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress;
				CheckWELLAVEX2000(_Comm._myCanale.SerialeLocale.NumPorta, 0, ref fs.pbSeriali, ref fs.lblSeriali);

				// Joins the three version fields as decimal text and parses the result: 1, 0 and 5
				// give "105", which passes; 1, 0 and 4 give 104, which fails; 1, 10 and 0 give
				// 1100.
				Int32 ffff = Convert.ToInt32(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.FirmaRom.PrgMapVersion.ToString() + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.FirmaRom.RtMapVersion.ToString() + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.FirmaRom.StructVersion.ToString());
				if (ffff < 105)
				{
					MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 139, true),
									"",
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning);
					_Comm._myCanale.SerialeLocale.NumPorta = "";
				}
			}
			else
			{
				// With a port already set, the version is checked only when the last reply carried
				// the expected label.
				if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.Label.Contains("WELLAVEX2000"))
				{
					Int32 ffff = Convert.ToInt32(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.FirmaRom.PrgMapVersion.ToString() + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.FirmaRom.RtMapVersion.ToString() + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.FirmaRom.StructVersion.ToString());
					if (ffff < 105)
					{
						MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 139, true),
										"",
										MessageBoxButtons.OK,
										MessageBoxIcon.Warning);
						_Comm._myCanale.SerialeLocale.NumPorta = "";
					}

				}
			}
		}
		private void tsWriteSirena_Click(object sender, EventArgs e)
		{
			// Resolves the port first; the writes below go ahead only if it left a non-empty port.
			AssegnaSeriale();
			if (pnlMain.Controls.Count > 0)
			{
				switch (pnlMain.Tag.ToString())
                {
                    // Map and device views have no write action here.
                    case "ucLoopMap":
                        break;
                    case "ucDispositivi":
                        break;
                    case "ucSirene":
                        {
                            if (_Comm._myCanale.SerialeLocale.NumPorta != "")
                            {
                                DialogResult res = MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 128, true), "", MessageBoxButtons.YesNo);
                                if (res == DialogResult.Yes)
                                {
                                    // Both toolbars are disabled and repainted at once, so the
                                    // locked state shows before the blocking write starts.
                                    tsButtonNew.Enabled = false;
                                    tsButtonApri.Enabled = false;
                                    tsButtonSalva.Enabled = false;
                                    tsButtonLeggi.Enabled = false;
                                    tsButtonScrivi.Enabled = false;
                                    tsOnOffTest.Enabled = false;
                                    tsButtonSetting.Enabled = false;
                                    tsPilotaggio.Enabled = false;
                                    tsMain.Refresh();

                                    tsMappa.Enabled = false;
                                    tsDispositivi.Enabled = false;
                                    tsSirena.Enabled = false;
                                    tsHush.Enabled = false;
                                    tsTab.Refresh();
                                    // The write runs only if CHECKCODE(0) returns true.
                                    if (CHECKCODE(0))
                                    {
                                        ucSirene ff = (ucSirene)this.pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                                        ff.SriviSirena();
                                    }
                                }
                            }
                            break;
                        }
                    // Same sequence as the siren case, but the hush view performs the write.
                    case "ucHush":
                        {
                            if (_Comm._myCanale.SerialeLocale.NumPorta != "")
                            {
                                DialogResult res = MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 128, true), "", MessageBoxButtons.YesNo);
                                if (res == DialogResult.Yes)
                                {
                                    tsButtonNew.Enabled = false;
                                    tsButtonApri.Enabled = false;
                                    tsButtonSalva.Enabled = false;
                                    tsButtonLeggi.Enabled = false;
                                    tsButtonScrivi.Enabled = false;
                                    tsOnOffTest.Enabled = false;
                                    tsButtonSetting.Enabled = false;
                                    tsPilotaggio.Enabled = false;
                                    tsMain.Refresh();

                                    tsMappa.Enabled = false;
                                    tsDispositivi.Enabled = false;
                                    tsSirena.Enabled = false;
                                    tsHush.Enabled = false;
                                    tsTab.Refresh();
                                    if (CHECKCODE(0))
                                    {
                                        ucHush ff = (ucHush)this.pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                                        ff.ScriviHush();
                                    }
                                }
                            }
                            break;
                        }
				}

			}
		}
	}
}
