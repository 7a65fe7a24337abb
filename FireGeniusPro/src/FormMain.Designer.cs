namespace FireGeniusPro
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsButtonNew = new System.Windows.Forms.ToolStripButton();
            this.tsButtonApri = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsFileSystemDB = new System.Windows.Forms.ToolStripMenuItem();
            this.tsApriProgetto = new System.Windows.Forms.ToolStripMenuItem();
            this.tsButtonSalva = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsSaveSolution = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSaveName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsButtonLeggi = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnVerifcaETK = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLeggiOrdina = new System.Windows.Forms.ToolStripMenuItem();
            this.tsReadSirena = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLeggiLoop = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLeggiLista = new System.Windows.Forms.ToolStripMenuItem();
            this.tsButtonScrivi = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsWriteSirena = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOnOffTest = new System.Windows.Forms.ToolStripButton();
            this.tsButtonSetting = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsButtonPorteSeriali = new System.Windows.Forms.ToolStripMenuItem();
            this.tsButtonLogici = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUpdateWELLAVEX2000 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsLingua = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUsers = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPilotaggio = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsPilotaOUT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPilotaIN = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPilotaINOUT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsNoPilotaggio = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStampa = new System.Windows.Forms.ToolStripButton();
            this.tsButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.tsButtonEsci = new System.Windows.Forms.ToolStripButton();
            this.tsButtonInfo = new System.Windows.Forms.ToolStripButton();
            this.tsTab = new System.Windows.Forms.ToolStrip();
            this.tsMappa = new System.Windows.Forms.ToolStripButton();
            this.tsDispositivi = new System.Windows.Forms.ToolStripButton();
            this.tsSirena = new System.Windows.Forms.ToolStripButton();
            this.tsHush = new System.Windows.Forms.ToolStripButton();
            this.tsWELLAVEX = new System.Windows.Forms.ToolStripLabel();
            this.tsPB = new System.Windows.Forms.ToolStripProgressBar();
            this.tsInfo1 = new System.Windows.Forms.ToolStripLabel();
            this.tsSolution = new System.Windows.Forms.ToolStripLabel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timerTest = new System.Windows.Forms.Timer(this.components);
            this.imgToolBar = new System.Windows.Forms.ImageList(this.components);
            this.timer1Wellavex = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.tsMain.SuspendLayout();
            this.tsTab.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.BackColor = System.Drawing.Color.White;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsButtonNew,
            this.tsButtonApri,
            this.tsButtonSalva,
            this.tsButtonLeggi,
            this.tsButtonScrivi,
            this.tsOnOffTest,
            this.tsButtonSetting,
            this.tsPilotaggio,
            this.tsStampa,
            this.tsButtonHelp,
            this.tsButtonEsci,
            this.tsButtonInfo});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(984, 53);
            this.tsMain.TabIndex = 14;
            this.tsMain.Text = "tsMainMenu";
            // 
            // tsButtonNew
            // 
            this.tsButtonNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonNew.Image = global::FireGeniusPro.Properties.Resources.Nuovo1;
            this.tsButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonNew.Name = "tsButtonNew";
            this.tsButtonNew.Size = new System.Drawing.Size(56, 50);
            this.tsButtonNew.Text = "Nuovo";
            this.tsButtonNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsButtonNew.Click += new System.EventHandler(this.tsButtonNew_Click);
            // 
            // tsButtonApri
            // 
            this.tsButtonApri.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsFileSystemDB,
            this.tsApriProgetto});
            this.tsButtonApri.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonApri.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonApri.Image")));
            this.tsButtonApri.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonApri.Name = "tsButtonApri";
            this.tsButtonApri.Size = new System.Drawing.Size(46, 50);
            this.tsButtonApri.Text = "Apri";
            this.tsButtonApri.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsFileSystemDB
            // 
            this.tsFileSystemDB.Name = "tsFileSystemDB";
            this.tsFileSystemDB.Size = new System.Drawing.Size(225, 22);
            this.tsFileSystemDB.Text = "Carica File System DB";
            this.tsFileSystemDB.Visible = false;
            this.tsFileSystemDB.Click += new System.EventHandler(this.tsFileSystemDB_Click);
            // 
            // tsApriProgetto
            // 
            this.tsApriProgetto.Name = "tsApriProgetto";
            this.tsApriProgetto.Size = new System.Drawing.Size(225, 22);
            this.tsApriProgetto.Text = "Apri Progetto";
            this.tsApriProgetto.Click += new System.EventHandler(this.tsApriProgettoToolStripMenuItem_Click);
            // 
            // tsButtonSalva
            // 
            this.tsButtonSalva.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSaveSolution,
            this.tsSaveName});
            this.tsButtonSalva.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonSalva.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonSalva.Image")));
            this.tsButtonSalva.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonSalva.Name = "tsButtonSalva";
            this.tsButtonSalva.Size = new System.Drawing.Size(57, 50);
            this.tsButtonSalva.Text = "Salva";
            this.tsButtonSalva.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsSaveSolution
            // 
            this.tsSaveSolution.Name = "tsSaveSolution";
            this.tsSaveSolution.Size = new System.Drawing.Size(183, 22);
            this.tsSaveSolution.Text = "Salva Progetto";
            this.tsSaveSolution.Click += new System.EventHandler(this.tsSaveSirena_Click);
            // 
            // tsSaveName
            // 
            this.tsSaveName.Name = "tsSaveName";
            this.tsSaveName.Size = new System.Drawing.Size(183, 22);
            this.tsSaveName.Text = "Salva con nome";
            this.tsSaveName.Click += new System.EventHandler(this.tsSaveName_Click);
            // 
            // tsButtonLeggi
            // 
            this.tsButtonLeggi.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnVerifcaETK,
            this.btnLeggiOrdina,
            this.tsReadSirena,
            this.btnLeggiLoop,
            this.btnLeggiLista});
            this.tsButtonLeggi.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonLeggi.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonLeggi.Image")));
            this.tsButtonLeggi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonLeggi.Name = "tsButtonLeggi";
            this.tsButtonLeggi.Size = new System.Drawing.Size(56, 50);
            this.tsButtonLeggi.Text = "Leggi";
            this.tsButtonLeggi.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsButtonLeggi.Click += new System.EventHandler(this.tsButtonLeggi_Click);
            // 
            // btnVerifcaETK
            // 
            this.btnVerifcaETK.Name = "btnVerifcaETK";
            this.btnVerifcaETK.Size = new System.Drawing.Size(221, 22);
            this.btnVerifcaETK.Text = "Verifaca WELLAVEX2000";
            this.btnVerifcaETK.Visible = false;
            this.btnVerifcaETK.Click += new System.EventHandler(this.caricaLOOPDaLoopDriver_Click);
            // 
            // btnLeggiOrdina
            // 
            this.btnLeggiOrdina.Name = "btnLeggiOrdina";
            this.btnLeggiOrdina.Size = new System.Drawing.Size(221, 22);
            this.btnLeggiOrdina.Text = "Leggi  ed Ordina Loop";
            this.btnLeggiOrdina.Click += new System.EventHandler(this.leggiLoopDaLoopDriverEdOrdina_Click);
            // 
            // tsReadSirena
            // 
            this.tsReadSirena.Name = "tsReadSirena";
            this.tsReadSirena.Size = new System.Drawing.Size(221, 22);
            this.tsReadSirena.Text = "Leggi Sirena";
            this.tsReadSirena.Visible = false;
            this.tsReadSirena.Click += new System.EventHandler(this.tsReadSirena_Click);
            // 
            // btnLeggiLoop
            // 
            this.btnLeggiLoop.Name = "btnLeggiLoop";
            this.btnLeggiLoop.Size = new System.Drawing.Size(221, 22);
            this.btnLeggiLoop.Text = "Leggi Loop";
            this.btnLeggiLoop.Click += new System.EventHandler(this.btnLeggiLoop_Click);
            // 
            // btnLeggiLista
            // 
            this.btnLeggiLista.Name = "btnLeggiLista";
            this.btnLeggiLista.Size = new System.Drawing.Size(221, 22);
            this.btnLeggiLista.Text = "Solo Acquisiti";
            this.btnLeggiLista.Visible = false;
            this.btnLeggiLista.Click += new System.EventHandler(this.btnLeggiLista_Click);
            // 
            // tsButtonScrivi
            // 
            this.tsButtonScrivi.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsWriteSirena});
            this.tsButtonScrivi.Enabled = false;
            this.tsButtonScrivi.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonScrivi.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonScrivi.Image")));
            this.tsButtonScrivi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonScrivi.Name = "tsButtonScrivi";
            this.tsButtonScrivi.Size = new System.Drawing.Size(57, 50);
            this.tsButtonScrivi.Text = "Scrivi";
            this.tsButtonScrivi.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsButtonScrivi.Click += new System.EventHandler(this.tsScrivi_Click);
            // 
            // tsWriteSirena
            // 
            this.tsWriteSirena.Name = "tsWriteSirena";
            this.tsWriteSirena.Size = new System.Drawing.Size(158, 22);
            this.tsWriteSirena.Text = "Scrivi Sirena";
            this.tsWriteSirena.Click += new System.EventHandler(this.tsWriteSirena_Click);
            // 
            // tsOnOffTest
            // 
            this.tsOnOffTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsOnOffTest.Image = global::FireGeniusPro.Properties.Resources.Exit1;
            this.tsOnOffTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsOnOffTest.Name = "tsOnOffTest";
            this.tsOnOffTest.Size = new System.Drawing.Size(84, 50);
            this.tsOnOffTest.Tag = "0";
            this.tsOnOffTest.Text = "TEST OFF";
            this.tsOnOffTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsOnOffTest.Click += new System.EventHandler(this.tsOnOff_Click);
            // 
            // tsButtonSetting
            // 
            this.tsButtonSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsButtonPorteSeriali,
            this.tsButtonLogici,
            this.tsUpdateWELLAVEX2000,
            this.tsLingua,
            this.tsUsers});
            this.tsButtonSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonSetting.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonSetting.Image")));
            this.tsButtonSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonSetting.Name = "tsButtonSetting";
            this.tsButtonSetting.Size = new System.Drawing.Size(105, 50);
            this.tsButtonSetting.Text = "Impostazioni";
            this.tsButtonSetting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsButtonPorteSeriali
            // 
            this.tsButtonPorteSeriali.Name = "tsButtonPorteSeriali";
            this.tsButtonPorteSeriali.Size = new System.Drawing.Size(225, 22);
            this.tsButtonPorteSeriali.Text = "Porte Seriali";
            this.tsButtonPorteSeriali.Click += new System.EventHandler(this.tsSubButtonPorteSeriali_Click);
            // 
            // tsButtonLogici
            // 
            this.tsButtonLogici.Name = "tsButtonLogici";
            this.tsButtonLogici.Size = new System.Drawing.Size(225, 22);
            this.tsButtonLogici.Text = "Imposta indirizzi Logici";
            this.tsButtonLogici.Click += new System.EventHandler(this.setLogici_Click);
            // 
            // tsUpdateWELLAVEX2000
            // 
            this.tsUpdateWELLAVEX2000.Name = "tsUpdateWELLAVEX2000";
            this.tsUpdateWELLAVEX2000.Size = new System.Drawing.Size(225, 22);
            this.tsUpdateWELLAVEX2000.Text = "Aggiorna WELLAVEX2000";
            this.tsUpdateWELLAVEX2000.Click += new System.EventHandler(this.tsUpdateWELLAVEX2000_Click);
            // 
            // tsLingua
            // 
            this.tsLingua.Name = "tsLingua";
            this.tsLingua.Size = new System.Drawing.Size(225, 22);
            this.tsLingua.Text = "Imposta Lingua";
            this.tsLingua.Click += new System.EventHandler(this.tsLingua_Click);
            // 
            // tsUsers
            // 
            this.tsUsers.Name = "tsUsers";
            this.tsUsers.Size = new System.Drawing.Size(225, 22);
            this.tsUsers.Text = "Users";
            this.tsUsers.Click += new System.EventHandler(this.tsUsers_Click);
            // 
            // tsPilotaggio
            // 
            this.tsPilotaggio.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsPilotaOUT,
            this.tsPilotaIN,
            this.tsPilotaINOUT,
            this.tsNoPilotaggio});
            this.tsPilotaggio.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsPilotaggio.Image = ((System.Drawing.Image)(resources.GetObject("tsPilotaggio.Image")));
            this.tsPilotaggio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsPilotaggio.Name = "tsPilotaggio";
            this.tsPilotaggio.Size = new System.Drawing.Size(81, 50);
            this.tsPilotaggio.Text = "Pilota I/O";
            this.tsPilotaggio.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsPilotaOUT
            // 
            this.tsPilotaOUT.Name = "tsPilotaOUT";
            this.tsPilotaOUT.Size = new System.Drawing.Size(175, 22);
            this.tsPilotaOUT.Tag = "0";
            this.tsPilotaOUT.Text = "_Pilota OUT";
            this.tsPilotaOUT.Click += new System.EventHandler(this.tsPilotaggio_Click);
            // 
            // tsPilotaIN
            // 
            this.tsPilotaIN.Name = "tsPilotaIN";
            this.tsPilotaIN.Size = new System.Drawing.Size(175, 22);
            this.tsPilotaIN.Tag = "1";
            this.tsPilotaIN.Text = "_Pilota IN";
            this.tsPilotaIN.Click += new System.EventHandler(this.tsPilotaggio_Click);
            // 
            // tsPilotaINOUT
            // 
            this.tsPilotaINOUT.Name = "tsPilotaINOUT";
            this.tsPilotaINOUT.Size = new System.Drawing.Size(175, 22);
            this.tsPilotaINOUT.Tag = "2";
            this.tsPilotaINOUT.Text = "_Pilota IN OUT";
            this.tsPilotaINOUT.Click += new System.EventHandler(this.tsPilotaggio_Click);
            // 
            // tsNoPilotaggio
            // 
            this.tsNoPilotaggio.Name = "tsNoPilotaggio";
            this.tsNoPilotaggio.Size = new System.Drawing.Size(175, 22);
            this.tsNoPilotaggio.Tag = "3";
            this.tsNoPilotaggio.Text = "_No Pilotaggio";
            this.tsNoPilotaggio.Click += new System.EventHandler(this.tsPilotaggio_Click);
            // 
            // tsStampa
            // 
            this.tsStampa.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsStampa.Image = ((System.Drawing.Image)(resources.GetObject("tsStampa.Image")));
            this.tsStampa.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsStampa.Name = "tsStampa";
            this.tsStampa.Size = new System.Drawing.Size(63, 50);
            this.tsStampa.Text = "Stampa";
            this.tsStampa.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsStampa.Click += new System.EventHandler(this.tsStampa_Click);
            // 
            // tsButtonHelp
            // 
            this.tsButtonHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonHelp.Image = global::FireGeniusPro.Properties.Resources.Manuale;
            this.tsButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonHelp.Name = "tsButtonHelp";
            this.tsButtonHelp.Size = new System.Drawing.Size(68, 50);
            this.tsButtonHelp.Text = "Manuale";
            this.tsButtonHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsButtonHelp.ToolTipText = "Manuale";
            this.tsButtonHelp.Visible = false;
            // 
            // tsButtonEsci
            // 
            this.tsButtonEsci.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsButtonEsci.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonEsci.Image")));
            this.tsButtonEsci.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonEsci.Name = "tsButtonEsci";
            this.tsButtonEsci.Size = new System.Drawing.Size(41, 50);
            this.tsButtonEsci.Text = "Esci";
            this.tsButtonEsci.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsButtonEsci.Click += new System.EventHandler(this.tsButtonEsci_Click);
            // 
            // tsButtonInfo
            // 
            this.tsButtonInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsButtonInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsButtonInfo.Image")));
            this.tsButtonInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsButtonInfo.Name = "tsButtonInfo";
            this.tsButtonInfo.Size = new System.Drawing.Size(23, 50);
            this.tsButtonInfo.Text = "?";
            this.tsButtonInfo.ToolTipText = "Info";
            this.tsButtonInfo.Visible = false;
            // 
            // tsTab
            // 
            this.tsTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMappa,
            this.tsDispositivi,
            this.tsSirena,
            this.tsHush,
            this.tsWELLAVEX,
            this.tsPB,
            this.tsInfo1,
            this.tsSolution});
            this.tsTab.Location = new System.Drawing.Point(0, 53);
            this.tsTab.Name = "tsTab";
            this.tsTab.Size = new System.Drawing.Size(984, 25);
            this.tsTab.TabIndex = 15;
            this.tsTab.Text = "toolStrip2";
            // 
            // tsMappa
            // 
            this.tsMappa.CheckOnClick = true;
            this.tsMappa.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsMappa.Image = global::FireGeniusPro.Properties.Resources.LineV3;
            this.tsMappa.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsMappa.Name = "tsMappa";
            this.tsMappa.Size = new System.Drawing.Size(48, 22);
            this.tsMappa.Text = "Mappa";
            this.tsMappa.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.tsMappa.Click += new System.EventHandler(this.tsMappa_Click_1);
            // 
            // tsDispositivi
            // 
            this.tsDispositivi.CheckOnClick = true;
            this.tsDispositivi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsDispositivi.Image = ((System.Drawing.Image)(resources.GetObject("tsDispositivi.Image")));
            this.tsDispositivi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDispositivi.Name = "tsDispositivi";
            this.tsDispositivi.Size = new System.Drawing.Size(103, 22);
            this.tsDispositivi.Text = "Elenco Dispositivi";
            this.tsDispositivi.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // tsSirena
            // 
            this.tsSirena.CheckOnClick = true;
            this.tsSirena.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsSirena.Image = ((System.Drawing.Image)(resources.GetObject("tsSirena.Image")));
            this.tsSirena.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSirena.Name = "tsSirena";
            this.tsSirena.Size = new System.Drawing.Size(43, 22);
            this.tsSirena.Text = "Sirene";
            this.tsSirena.Visible = false;
            this.tsSirena.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // tsHush
            // 
            this.tsHush.CheckOnClick = true;
            this.tsHush.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsHush.Image = ((System.Drawing.Image)(resources.GetObject("tsHush.Image")));
            this.tsHush.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsHush.Name = "tsHush";
            this.tsHush.Size = new System.Drawing.Size(43, 22);
            this.tsHush.Text = "HUSH";
            this.tsHush.Visible = false;
            this.tsHush.Click += new System.EventHandler(this.tsHush_Click);
            // 
            // tsWELLAVEX
            // 
            this.tsWELLAVEX.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsWELLAVEX.ForeColor = System.Drawing.Color.Red;
            this.tsWELLAVEX.Image = global::FireGeniusPro.Properties.Resources.Exit;
            this.tsWELLAVEX.Name = "tsWELLAVEX";
            this.tsWELLAVEX.Size = new System.Drawing.Size(76, 22);
            this.tsWELLAVEX.Text = "WELLAVEX2000";
            // 
            // tsPB
            // 
            this.tsPB.Name = "tsPB";
            this.tsPB.Size = new System.Drawing.Size(200, 22);
            this.tsPB.Step = 1;
            this.tsPB.Value = 25;
            this.tsPB.Visible = false;
            this.tsPB.VisibleChanged += new System.EventHandler(this.tsPB_VisibleChanged);
            // 
            // tsInfo1
            // 
            this.tsInfo1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsInfo1.Name = "tsInfo1";
            this.tsInfo1.Size = new System.Drawing.Size(92, 22);
            this.tsInfo1.Text = "toolStripLabel1";
            this.tsInfo1.Visible = false;
            // 
            // tsSolution
            // 
            this.tsSolution.Name = "tsSolution";
            this.tsSolution.Size = new System.Drawing.Size(113, 22);
            this.tsSolution.Text = "NUOVA SOLUZIONE";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pictureBox2);
            this.pnlMain.Controls.Add(this.pictureBox1);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 78);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(984, 733);
            this.pnlMain.TabIndex = 16;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::FireGeniusPro.Properties.Resources.TalmenexLogo1;
            this.pictureBox2.InitialImage = global::FireGeniusPro.Properties.Resources.TestON1;
            this.pictureBox2.Location = new System.Drawing.Point(753, 162);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 200);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::FireGeniusPro.Properties.Resources.Exit1;
            this.pictureBox1.InitialImage = global::FireGeniusPro.Properties.Resources.TestON1;
            this.pictureBox1.Location = new System.Drawing.Point(772, -66);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(200, 200);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "PilotaOUT.gif");
            this.imageList1.Images.SetKeyName(1, "PilotaIN.gif");
            this.imageList1.Images.SetKeyName(2, "PilotaIO_OUT.gif");
            this.imageList1.Images.SetKeyName(3, "PilotaNO.gif");
            // 
            // timerTest
            // 
            this.timerTest.Interval = 500;
            this.timerTest.Tick += new System.EventHandler(this.timerTest_Tick);
            // 
            // imgToolBar
            // 
            this.imgToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolBar.ImageStream")));
            this.imgToolBar.TransparentColor = System.Drawing.Color.Transparent;
            this.imgToolBar.Images.SetKeyName(0, "Nuovo.gif");
            this.imgToolBar.Images.SetKeyName(1, "Apri.gif");
            this.imgToolBar.Images.SetKeyName(2, "Salva.gif");
            this.imgToolBar.Images.SetKeyName(3, "Leggi.gif");
            this.imgToolBar.Images.SetKeyName(4, "Scrivi.gif");
            this.imgToolBar.Images.SetKeyName(5, "Exit.gif");
            this.imgToolBar.Images.SetKeyName(6, "TestON.gif");
            this.imgToolBar.Images.SetKeyName(7, "Impostazioni.gif");
            this.imgToolBar.Images.SetKeyName(8, "TestOFF.gif");
            this.imgToolBar.Images.SetKeyName(9, "Stampa.gif");
            // 
            // timer1Wellavex
            // 
            this.timer1Wellavex.Tick += new System.EventHandler(this.timer1Wellavex_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(984, 811);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.tsTab);
            this.Controls.Add(this.tsMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FireGeniusPro";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tsTab.ResumeLayout(false);
            this.tsTab.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
