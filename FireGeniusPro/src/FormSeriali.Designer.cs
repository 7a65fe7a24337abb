namespace FireGeniusPro
{
    partial class FormSeriali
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
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTitolo = new System.Windows.Forms.Label();
            this.cmbScelta = new System.Windows.Forms.ComboBox();
            this.btnCerca = new System.Windows.Forms.Button();
            this.pbSeriali = new System.Windows.Forms.ProgressBar();
            this.lblSeriali = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.timerAttesa = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitolo
            // 
            this.lblTitolo.AutoSize = true;
            this.lblTitolo.Location = new System.Drawing.Point(19, 12);
            this.lblTitolo.Name = "lblTitolo";
            this.lblTitolo.Size = new System.Drawing.Size(0, 13);
            this.lblTitolo.TabIndex = 0;
            // 
            // cmbScelta
            // 
            this.cmbScelta.FormattingEnabled = true;
            this.cmbScelta.Location = new System.Drawing.Point(22, 32);
            this.cmbScelta.Name = "cmbScelta";
            this.cmbScelta.Size = new System.Drawing.Size(212, 21);
            this.cmbScelta.TabIndex = 1;
            // 
            // btnCerca
            // 
            this.btnCerca.BackColor = System.Drawing.SystemColors.Control;
            this.btnCerca.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCerca.Location = new System.Drawing.Point(240, 28);
            this.btnCerca.Name = "btnCerca";
            this.btnCerca.Size = new System.Drawing.Size(84, 29);
            this.btnCerca.TabIndex = 2;
            this.btnCerca.Text = "Ricerca";
            this.btnCerca.UseVisualStyleBackColor = false;
            this.btnCerca.Visible = false;
            this.btnCerca.Click += new System.EventHandler(this.btnCerca_Click);
            // 
            // pbSeriali
            // 
            this.pbSeriali.Location = new System.Drawing.Point(22, 68);
            this.pbSeriali.Name = "pbSeriali";
            this.pbSeriali.Size = new System.Drawing.Size(302, 18);
            this.pbSeriali.TabIndex = 3;
            // 
            // lblSeriali
            // 
            this.lblSeriali.Location = new System.Drawing.Point(19, 92);
            this.lblSeriali.Name = "lblSeriali";
            this.lblSeriali.Size = new System.Drawing.Size(305, 18);
            this.lblSeriali.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.SystemColors.Control;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(240, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(84, 29);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "_Ok";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.BackColor = System.Drawing.SystemColors.Control;
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAnnulla.Location = new System.Drawing.Point(150, 120);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(84, 29);
            this.btnAnnulla.TabIndex = 6;
            this.btnAnnulla.Text = "_Annulla";
            this.btnAnnulla.UseVisualStyleBackColor = false;
            this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
            // 
            // timerAttesa
            // 
            this.timerAttesa.Interval = 1000;
            this.timerAttesa.Tick += new System.EventHandler(this.timerAttesa_Tick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblTitolo);
            this.panel1.Controls.Add(this.cmbScelta);
            this.panel1.Controls.Add(this.btnCerca);
            this.panel1.Controls.Add(this.pbSeriali);
            this.panel1.Controls.Add(this.lblSeriali);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnAnnulla);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(340, 162);
            this.panel1.TabIndex = 0;
            // 
            // FormSeriali
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(364, 186);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSeriali";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.FormSeriali_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTitolo;
        public System.Windows.Forms.ComboBox cmbScelta;
        private System.Windows.Forms.Button btnCerca;
        public System.Windows.Forms.ProgressBar pbSeriali;
        public System.Windows.Forms.Label lblSeriali;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnAnnulla;
        private System.Windows.Forms.Timer timerAttesa;
    }
}
