namespace FireGeniusPro
{
    partial class ucDispositivi
    {
        /// <summary> 
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle58 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle59 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle60 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnResetColunm = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.dgLoop = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtTensione = new System.Windows.Forms.TextBox();
            this.btnResistenza = new System.Windows.Forms.Button();
            this.txtResistenzaCavo = new System.Windows.Forms.TextBox();
            this.txtConsumo = new System.Windows.Forms.TextBox();
            this.lblResistenzaCavo = new System.Windows.Forms.Label();
            this.lblConsumo = new System.Windows.Forms.Label();
            this.lblTensioneLoop = new System.Windows.Forms.Label();
            this.timerTest = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgLoop)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btnResetColunm);
            this.splitContainer1.Panel1.Controls.Add(this.btnReset);
            this.splitContainer1.Panel1MinSize = 40;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 700);
            this.splitContainer1.SplitterDistance = 40;
            this.splitContainer1.TabIndex = 0;
            // 
            // btnResetColunm
            // 
            this.btnResetColunm.Location = new System.Drawing.Point(211, 7);
            this.btnResetColunm.Name = "btnResetColunm";
            this.btnResetColunm.Size = new System.Drawing.Size(191, 23);
            this.btnResetColunm.TabIndex = 8;
            this.btnResetColunm.Text = "_Reset";
            this.btnResetColunm.UseVisualStyleBackColor = true;
            this.btnResetColunm.Click += new System.EventHandler(this.btnResetColunm_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(14, 7);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(191, 23);
            this.btnReset.TabIndex = 7;
            this.btnReset.Text = "_Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dgLoop);
            this.splitContainer2.Panel1MinSize = 500;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
            this.splitContainer2.Panel2MinSize = 90;
            this.splitContainer2.Size = new System.Drawing.Size(1000, 656);
            this.splitContainer2.SplitterDistance = 550;
            this.splitContainer2.TabIndex = 2;
            // 
            // dgLoop
            // 
            this.dgLoop.AllowUserToAddRows = false;
            this.dgLoop.AllowUserToResizeRows = false;
            this.dgLoop.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle58.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle58.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle58.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle58.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle58.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle58.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle58.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgLoop.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle58;
            this.dgLoop.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle59.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle59.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle59.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle59.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle59.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle59.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle59.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgLoop.DefaultCellStyle = dataGridViewCellStyle59;
            this.dgLoop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgLoop.Location = new System.Drawing.Point(0, 0);
            this.dgLoop.Name = "dgLoop";
            dataGridViewCellStyle60.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle60.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle60.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle60.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle60.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle60.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle60.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgLoop.RowHeadersDefaultCellStyle = dataGridViewCellStyle60;
            this.dgLoop.RowHeadersVisible = false;
            this.dgLoop.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgLoop.Size = new System.Drawing.Size(1000, 550);
            this.dgLoop.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtTensione);
            this.panel1.Controls.Add(this.btnResistenza);
            this.panel1.Controls.Add(this.txtResistenzaCavo);
            this.panel1.Controls.Add(this.txtConsumo);
            this.panel1.Controls.Add(this.lblResistenzaCavo);
            this.panel1.Controls.Add(this.lblConsumo);
            this.panel1.Controls.Add(this.lblTensioneLoop);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1000, 102);
            this.panel1.TabIndex = 0;
            // 
            // txtTensione
            // 
            this.txtTensione.Location = new System.Drawing.Point(129, 13);
            this.txtTensione.Name = "txtTensione";
            this.txtTensione.ReadOnly = true;
            this.txtTensione.Size = new System.Drawing.Size(120, 20);
            this.txtTensione.TabIndex = 7;
            // 
            // btnResistenza
            // 
            this.btnResistenza.Location = new System.Drawing.Point(276, 65);
            this.btnResistenza.Name = "btnResistenza";
            this.btnResistenza.Size = new System.Drawing.Size(191, 23);
            this.btnResistenza.TabIndex = 6;
            this.btnResistenza.Text = "_LEGGI PARAMETRI ELETTRICI LOOP";
            this.btnResistenza.UseVisualStyleBackColor = true;
            this.btnResistenza.Click += new System.EventHandler(this.btnResistenza_Click);
            // 
            // txtResistenzaCavo
            // 
            this.txtResistenzaCavo.Location = new System.Drawing.Point(129, 67);
            this.txtResistenzaCavo.Name = "txtResistenzaCavo";
            this.txtResistenzaCavo.ReadOnly = true;
            this.txtResistenzaCavo.Size = new System.Drawing.Size(120, 20);
            this.txtResistenzaCavo.TabIndex = 5;
            // 
            // txtConsumo
            // 
            this.txtConsumo.Location = new System.Drawing.Point(129, 40);
            this.txtConsumo.Name = "txtConsumo";
            this.txtConsumo.ReadOnly = true;
            this.txtConsumo.Size = new System.Drawing.Size(120, 20);
            this.txtConsumo.TabIndex = 4;
            // 
            // lblResistenzaCavo
            // 
            this.lblResistenzaCavo.AutoSize = true;
            this.lblResistenzaCavo.Location = new System.Drawing.Point(11, 74);
            this.lblResistenzaCavo.Name = "lblResistenzaCavo";
            this.lblResistenzaCavo.Size = new System.Drawing.Size(113, 13);
            this.lblResistenzaCavo.TabIndex = 2;
            this.lblResistenzaCavo.Text = "_RESISTENZA CAVO";
            // 
            // lblConsumo
            // 
            this.lblConsumo.AutoSize = true;
            this.lblConsumo.Location = new System.Drawing.Point(11, 47);
            this.lblConsumo.Name = "lblConsumo";
            this.lblConsumo.Size = new System.Drawing.Size(100, 13);
            this.lblConsumo.TabIndex = 1;
            this.lblConsumo.Text = "_CONSUMO LOOP";
            // 
            // lblTensioneLoop
            // 
            this.lblTensioneLoop.AutoSize = true;
            this.lblTensioneLoop.Location = new System.Drawing.Point(11, 16);
            this.lblTensioneLoop.Name = "lblTensioneLoop";
            this.lblTensioneLoop.Size = new System.Drawing.Size(100, 13);
            this.lblTensioneLoop.TabIndex = 0;
            this.lblTensioneLoop.Text = "_TENSIONE LOOP";
            // 
            // timerTest
            // 
            this.timerTest.Interval = 5000;
            this.timerTest.Tick += new System.EventHandler(this.timerTest_Tick);
            // 
            // ucDispositivi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ucDispositivi";
            this.Size = new System.Drawing.Size(1000, 700);
            this.Load += new System.EventHandler(this.ucDispositivi_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgLoop)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Button btnResistenza;
        private System.Windows.Forms.TextBox txtResistenzaCavo;
        private System.Windows.Forms.TextBox txtConsumo;
        private System.Windows.Forms.Label lblResistenzaCavo;
        private System.Windows.Forms.Label lblConsumo;
        private System.Windows.Forms.Label lblTensioneLoop;
        public System.Windows.Forms.DataGridView dgLoop;
        private System.Windows.Forms.SplitContainer splitContainer2;
        public System.Windows.Forms.Timer timerTest;
        private System.Windows.Forms.TextBox txtTensione;
        public System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnResetColunm;
    }
}
