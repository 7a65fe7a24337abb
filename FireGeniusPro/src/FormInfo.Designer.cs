namespace FireGeniusPro
{
    partial class FormInfo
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
            this.lblModels = new System.Windows.Forms.Label();
            this.txtModels = new System.Windows.Forms.TextBox();
            this.lblDescrption = new System.Windows.Forms.Label();
            this.txtDescrption = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblModels
            // 
            this.lblModels.AutoSize = true;
            this.lblModels.Location = new System.Drawing.Point(19, 12);
            this.lblModels.Name = "lblModels";
            this.lblModels.Size = new System.Drawing.Size(47, 13);
            this.lblModels.TabIndex = 0;
            this.lblModels.Text = "Modelli:";
            // 
            // txtModels
            // 
            this.txtModels.BackColor = System.Drawing.Color.White;
            this.txtModels.Location = new System.Drawing.Point(22, 28);
            this.txtModels.Multiline = true;
            this.txtModels.Name = "txtModels";
            this.txtModels.ReadOnly = true;
            this.txtModels.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtModels.Size = new System.Drawing.Size(380, 60);
            this.txtModels.TabIndex = 1;
            // 
            // lblDescrption
            // 
            this.lblDescrption.AutoSize = true;
            this.lblDescrption.Location = new System.Drawing.Point(19, 98);
            this.lblDescrption.Name = "lblDescrption";
            this.lblDescrption.Size = new System.Drawing.Size(65, 13);
            this.lblDescrption.TabIndex = 2;
            this.lblDescrption.Text = "Descrizione:";
            // 
            // txtDescrption
            // 
            this.txtDescrption.BackColor = System.Drawing.Color.White;
            this.txtDescrption.Location = new System.Drawing.Point(22, 114);
            this.txtDescrption.Multiline = true;
            this.txtDescrption.Name = "txtDescrption";
            this.txtDescrption.ReadOnly = true;
            this.txtDescrption.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescrption.Size = new System.Drawing.Size(380, 140);
            this.txtDescrption.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.SystemColors.Control;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(318, 264);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(84, 29);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "_Ok";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblModels);
            this.panel1.Controls.Add(this.txtModels);
            this.panel1.Controls.Add(this.lblDescrption);
            this.panel1.Controls.Add(this.txtDescrption);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(423, 305);
            this.panel1.TabIndex = 0;
            // 
            // FormInfo
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(447, 329);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Info";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblModels;
        public System.Windows.Forms.TextBox txtModels;
        private System.Windows.Forms.Label lblDescrption;
        public System.Windows.Forms.TextBox txtDescrption;
        private System.Windows.Forms.Button btnOk;
    }
}
