namespace FireGeniusPro
{
    partial class FormDevice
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

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblIndirizzo = new System.Windows.Forms.Label();
            this.txtIndirizzo = new System.Windows.Forms.TextBox();
            this.lblSeriale = new System.Windows.Forms.Label();
            this.txtSeriale = new System.Windows.Forms.TextBox();
            this.lblTipo = new System.Windows.Forms.Label();
            this.txtTipo = new System.Windows.Forms.TextBox();
            this.lblPadre = new System.Windows.Forms.Label();
            this.txtPadre = new System.Windows.Forms.TextBox();
            this.lblEtichetta = new System.Windows.Forms.Label();
            this.txtEtichetta = new System.Windows.Forms.TextBox();
            this.lblZona = new System.Windows.Forms.Label();
            this.numZona = new System.Windows.Forms.NumericUpDown();
            this.lblStato = new System.Windows.Forms.Label();
            this.txtStato = new System.Windows.Forms.TextBox();
            this.btnLeggi = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numZona)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblIndirizzo
            // 
            this.lblIndirizzo.AutoSize = true;
            this.lblIndirizzo.Location = new System.Drawing.Point(19, 15);
            this.lblIndirizzo.Name = "lblIndirizzo";
            this.lblIndirizzo.Size = new System.Drawing.Size(100, 13);
            this.lblIndirizzo.TabIndex = 0;
            this.lblIndirizzo.Text = "Indirizzo logico:";
            // 
            // txtIndirizzo
            // 
            this.txtIndirizzo.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtIndirizzo.ReadOnly = true;
            this.txtIndirizzo.Location = new System.Drawing.Point(140, 12);
            this.txtIndirizzo.Name = "txtIndirizzo";
            this.txtIndirizzo.Size = new System.Drawing.Size(260, 20);
            this.txtIndirizzo.TabIndex = 1;
            // 
            // lblSeriale
            // 
            this.lblSeriale.AutoSize = true;
            this.lblSeriale.Location = new System.Drawing.Point(19, 43);
            this.lblSeriale.Name = "lblSeriale";
            this.lblSeriale.Size = new System.Drawing.Size(100, 13);
            this.lblSeriale.TabIndex = 2;
            this.lblSeriale.Text = "Numero di serie:";
            // 
            // txtSeriale
            // 
            this.txtSeriale.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtSeriale.ReadOnly = true;
            this.txtSeriale.Location = new System.Drawing.Point(140, 40);
            this.txtSeriale.Name = "txtSeriale";
            this.txtSeriale.Size = new System.Drawing.Size(260, 20);
            this.txtSeriale.TabIndex = 3;
            // 
            // lblTipo
            // 
            this.lblTipo.AutoSize = true;
            this.lblTipo.Location = new System.Drawing.Point(19, 71);
            this.lblTipo.Name = "lblTipo";
            this.lblTipo.Size = new System.Drawing.Size(100, 13);
            this.lblTipo.TabIndex = 4;
            this.lblTipo.Text = "Tipo:";
            // 
            // txtTipo
            // 
            this.txtTipo.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtTipo.ReadOnly = true;
            this.txtTipo.Location = new System.Drawing.Point(140, 68);
            this.txtTipo.Name = "txtTipo";
            this.txtTipo.Size = new System.Drawing.Size(260, 20);
            this.txtTipo.TabIndex = 5;
            // 
            // lblPadre
            // 
            this.lblPadre.AutoSize = true;
            this.lblPadre.Location = new System.Drawing.Point(19, 99);
            this.lblPadre.Name = "lblPadre";
            this.lblPadre.Size = new System.Drawing.Size(100, 13);
            this.lblPadre.TabIndex = 6;
            this.lblPadre.Text = "Padre:";
            // 
            // txtPadre
            // 
            this.txtPadre.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtPadre.ReadOnly = true;
            this.txtPadre.Location = new System.Drawing.Point(140, 96);
            this.txtPadre.Name = "txtPadre";
            this.txtPadre.Size = new System.Drawing.Size(260, 20);
            this.txtPadre.TabIndex = 7;
            // 
            // lblEtichetta
            // 
            this.lblEtichetta.AutoSize = true;
            this.lblEtichetta.Location = new System.Drawing.Point(19, 127);
            this.lblEtichetta.Name = "lblEtichetta";
            this.lblEtichetta.Size = new System.Drawing.Size(100, 13);
            this.lblEtichetta.TabIndex = 8;
            this.lblEtichetta.Text = "Etichetta:";
            // 
            // txtEtichetta
            // 
            this.txtEtichetta.Location = new System.Drawing.Point(140, 124);
            this.txtEtichetta.Name = "txtEtichetta";
            this.txtEtichetta.Size = new System.Drawing.Size(260, 20);
            this.txtEtichetta.TabIndex = 9;
            // 
            // lblZona
            // 
            this.lblZona.AutoSize = true;
            this.lblZona.Location = new System.Drawing.Point(19, 155);
            this.lblZona.Name = "lblZona";
            this.lblZona.Size = new System.Drawing.Size(100, 13);
            this.lblZona.TabIndex = 10;
            this.lblZona.Text = "Zona:";
            // 
            // numZona
            // 
            this.numZona.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numZona.Location = new System.Drawing.Point(140, 152);
            this.numZona.Name = "numZona";
            this.numZona.Size = new System.Drawing.Size(260, 20);
            this.numZona.TabIndex = 11;
            // 
            // lblStato
            // 
            this.lblStato.AutoSize = true;
            this.lblStato.Location = new System.Drawing.Point(19, 183);
            this.lblStato.Name = "lblStato";
            this.lblStato.Size = new System.Drawing.Size(100, 13);
            this.lblStato.TabIndex = 12;
            this.lblStato.Text = "Stato (Byte0 Byte1):";
            // 
            // txtStato
            // 
            this.txtStato.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtStato.ReadOnly = true;
            this.txtStato.Location = new System.Drawing.Point(140, 180);
            this.txtStato.Name = "txtStato";
            this.txtStato.Size = new System.Drawing.Size(260, 20);
            this.txtStato.TabIndex = 13;
            // 
            // btnLeggi
            // 
            this.btnLeggi.BackColor = System.Drawing.SystemColors.Control;
            this.btnLeggi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLeggi.Location = new System.Drawing.Point(140, 208);
            this.btnLeggi.Name = "btnLeggi";
            this.btnLeggi.Size = new System.Drawing.Size(84, 29);
            this.btnLeggi.TabIndex = 14;
            this.btnLeggi.Text = "Leggi stato";
            this.btnLeggi.UseVisualStyleBackColor = false;
            this.btnLeggi.Click += new System.EventHandler(this.btnLeggi_Click);
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.SystemColors.Control;
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReset.Location = new System.Drawing.Point(230, 208);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(84, 29);
            this.btnReset.TabIndex = 15;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.BackColor = System.Drawing.SystemColors.Control;
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAnnulla.Location = new System.Drawing.Point(226, 258);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(84, 29);
            this.btnAnnulla.TabIndex = 16;
            this.btnAnnulla.Text = "_Annulla";
            this.btnAnnulla.UseVisualStyleBackColor = false;
            this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.SystemColors.Control;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(316, 258);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(84, 29);
            this.btnOk.TabIndex = 17;
            this.btnOk.Text = "_Ok";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblIndirizzo);
            this.panel1.Controls.Add(this.txtIndirizzo);
            this.panel1.Controls.Add(this.lblSeriale);
            this.panel1.Controls.Add(this.txtSeriale);
            this.panel1.Controls.Add(this.lblTipo);
            this.panel1.Controls.Add(this.txtTipo);
            this.panel1.Controls.Add(this.lblPadre);
            this.panel1.Controls.Add(this.txtPadre);
            this.panel1.Controls.Add(this.lblEtichetta);
            this.panel1.Controls.Add(this.txtEtichetta);
            this.panel1.Controls.Add(this.lblZona);
            this.panel1.Controls.Add(this.numZona);
            this.panel1.Controls.Add(this.lblStato);
            this.panel1.Controls.Add(this.txtStato);
            this.panel1.Controls.Add(this.btnLeggi);
            this.panel1.Controls.Add(this.btnReset);
            this.panel1.Controls.Add(this.btnAnnulla);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(423, 299);
            this.panel1.TabIndex = 0;
            // 
            // FormDevice
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(447, 323);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDevice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.FormDevice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numZona)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblIndirizzo;
        public System.Windows.Forms.TextBox txtIndirizzo;
        private System.Windows.Forms.Label lblSeriale;
        public System.Windows.Forms.TextBox txtSeriale;
        private System.Windows.Forms.Label lblTipo;
        public System.Windows.Forms.TextBox txtTipo;
        private System.Windows.Forms.Label lblPadre;
        public System.Windows.Forms.TextBox txtPadre;
        private System.Windows.Forms.Label lblEtichetta;
        public System.Windows.Forms.TextBox txtEtichetta;
        private System.Windows.Forms.Label lblZona;
        public System.Windows.Forms.NumericUpDown numZona;
        private System.Windows.Forms.Label lblStato;
        public System.Windows.Forms.TextBox txtStato;
        private System.Windows.Forms.Button btnLeggi;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnAnnulla;
        private System.Windows.Forms.Button btnOk;
    }
}
