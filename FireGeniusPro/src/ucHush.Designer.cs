namespace FireGeniusPro
{
    partial class ucHush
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucHush));
            this.grbMain = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnDelete6 = new System.Windows.Forms.Button();
            this.btnDelete5 = new System.Windows.Forms.Button();
            this.btnDelete4 = new System.Windows.Forms.Button();
            this.btnDelete3 = new System.Windows.Forms.Button();
            this.btnDelete2 = new System.Windows.Forms.Button();
            this.btnDelete1 = new System.Windows.Forms.Button();
            this.btnDelete0 = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.lblDesc6 = new System.Windows.Forms.Label();
            this.btnCarica6 = new System.Windows.Forms.Button();
            this.btnTest6 = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.lblDesc5 = new System.Windows.Forms.Label();
            this.btnCarica5 = new System.Windows.Forms.Button();
            this.btnTest5 = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.lblDesc4 = new System.Windows.Forms.Label();
            this.btnCarica4 = new System.Windows.Forms.Button();
            this.btnTest4 = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.lblDesc3 = new System.Windows.Forms.Label();
            this.btnCarica3 = new System.Windows.Forms.Button();
            this.btnTest3 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lblDesc2 = new System.Windows.Forms.Label();
            this.btnCarica2 = new System.Windows.Forms.Button();
            this.btnTest2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDesc1 = new System.Windows.Forms.Label();
            this.btnCarica1 = new System.Windows.Forms.Button();
            this.btnTest1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDesc0 = new System.Windows.Forms.Label();
            this.btnCarica0 = new System.Windows.Forms.Button();
            this.btnTest0 = new System.Windows.Forms.Button();
            this.pcbStato3 = new System.Windows.Forms.PictureBox();
            this.pcbStato1 = new System.Windows.Forms.PictureBox();
            this.pcbStato5 = new System.Windows.Forms.PictureBox();
            this.pcbStato6 = new System.Windows.Forms.PictureBox();
            this.pcbStato0 = new System.Windows.Forms.PictureBox();
            this.pcbStato4 = new System.Windows.Forms.PictureBox();
            this.pcbStato2 = new System.Windows.Forms.PictureBox();
            this.lblCodiceLingua = new System.Windows.Forms.Label();
            this.txtCodiceLingua = new System.Windows.Forms.TextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.grbMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato2)).BeginInit();
            this.SuspendLayout();
            // 
            // grbMain
            // 
            this.grbMain.Controls.Add(this.tableLayoutPanel1);
            this.grbMain.Controls.Add(this.lblCodiceLingua);
            this.grbMain.Controls.Add(this.txtCodiceLingua);
            this.grbMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbMain.Location = new System.Drawing.Point(3, 3);
            this.grbMain.Name = "grbMain";
            this.grbMain.Size = new System.Drawing.Size(997, 600);
            this.grbMain.TabIndex = 0;
            this.grbMain.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 265F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 161F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 162F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 194F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.Controls.Add(this.btnDelete6, 4, 6);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete5, 4, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete4, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete3, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete2, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete1, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete0, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label13, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc6, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica6, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.btnTest6, 3, 6);
            this.tableLayoutPanel1.Controls.Add(this.label11, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc5, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica5, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnTest5, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc4, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica4, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnTest4, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc3, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica3, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnTest3, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica2, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnTest2, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica1, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnTest1, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblDesc0, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCarica0, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnTest0, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato3, 5, 3);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato1, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato5, 5, 5);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato6, 5, 6);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato0, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato4, 5, 4);
            this.tableLayoutPanel1.Controls.Add(this.pcbStato2, 5, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(37, 120);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(892, 355);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // btnDelete6
            // 
            this.btnDelete6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete6.Location = new System.Drawing.Point(641, 303);
            this.btnDelete6.Name = "btnDelete6";
            this.btnDelete6.Size = new System.Drawing.Size(149, 40);
            this.btnDelete6.TabIndex = 47;
            this.btnDelete6.Tag = "6";
            this.btnDelete6.Text = "_Elimina";
            this.btnDelete6.UseVisualStyleBackColor = true;
            this.btnDelete6.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // btnDelete5
            // 
            this.btnDelete5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete5.Location = new System.Drawing.Point(641, 253);
            this.btnDelete5.Name = "btnDelete5";
            this.btnDelete5.Size = new System.Drawing.Size(149, 40);
            this.btnDelete5.TabIndex = 46;
            this.btnDelete5.Tag = "5";
            this.btnDelete5.Text = "_Elimina";
            this.btnDelete5.UseVisualStyleBackColor = true;
            this.btnDelete5.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // btnDelete4
            // 
            this.btnDelete4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete4.Location = new System.Drawing.Point(641, 203);
            this.btnDelete4.Name = "btnDelete4";
            this.btnDelete4.Size = new System.Drawing.Size(149, 40);
            this.btnDelete4.TabIndex = 45;
            this.btnDelete4.Tag = "4";
            this.btnDelete4.Text = "_Elimina";
            this.btnDelete4.UseVisualStyleBackColor = true;
            this.btnDelete4.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // btnDelete3
            // 
            this.btnDelete3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete3.Location = new System.Drawing.Point(641, 153);
            this.btnDelete3.Name = "btnDelete3";
            this.btnDelete3.Size = new System.Drawing.Size(149, 40);
            this.btnDelete3.TabIndex = 44;
            this.btnDelete3.Tag = "3";
            this.btnDelete3.Text = "_Elimina";
            this.btnDelete3.UseVisualStyleBackColor = true;
            this.btnDelete3.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // btnDelete2
            // 
            this.btnDelete2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete2.Location = new System.Drawing.Point(641, 103);
            this.btnDelete2.Name = "btnDelete2";
            this.btnDelete2.Size = new System.Drawing.Size(149, 40);
            this.btnDelete2.TabIndex = 43;
            this.btnDelete2.Tag = "2";
            this.btnDelete2.Text = "_Elimina";
            this.btnDelete2.UseVisualStyleBackColor = true;
            this.btnDelete2.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // btnDelete1
            // 
            this.btnDelete1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete1.Location = new System.Drawing.Point(641, 53);
            this.btnDelete1.Name = "btnDelete1";
            this.btnDelete1.Size = new System.Drawing.Size(149, 40);
            this.btnDelete1.TabIndex = 42;
            this.btnDelete1.Tag = "1";
            this.btnDelete1.Text = "_Elimina";
            this.btnDelete1.UseVisualStyleBackColor = true;
            this.btnDelete1.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // btnDelete0
            // 
            this.btnDelete0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete0.Location = new System.Drawing.Point(641, 3);
            this.btnDelete0.Name = "btnDelete0";
            this.btnDelete0.Size = new System.Drawing.Size(149, 40);
            this.btnDelete0.TabIndex = 3;
            this.btnDelete0.Tag = "0";
            this.btnDelete0.Text = "_Elimina";
            this.btnDelete0.UseVisualStyleBackColor = true;
            this.btnDelete0.Click += new System.EventHandler(this.btnDelete0_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 300);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(15, 16);
            this.label13.TabIndex = 30;
            this.label13.Tag = "6";
            this.label13.Text = "7";
            // 
            // lblDesc6
            // 
            this.lblDesc6.AutoSize = true;
            this.lblDesc6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc6.Location = new System.Drawing.Point(53, 300);
            this.lblDesc6.Name = "lblDesc6";
            this.lblDesc6.Size = new System.Drawing.Size(48, 15);
            this.lblDesc6.TabIndex = 31;
            this.lblDesc6.Tag = "6";
            this.lblDesc6.Text = "label14";
            // 
            // btnCarica6
            // 
            this.btnCarica6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica6.Location = new System.Drawing.Point(318, 303);
            this.btnCarica6.Name = "btnCarica6";
            this.btnCarica6.Size = new System.Drawing.Size(149, 40);
            this.btnCarica6.TabIndex = 32;
            this.btnCarica6.Tag = "6";
            this.btnCarica6.Text = "_Carica";
            this.btnCarica6.UseVisualStyleBackColor = true;
            this.btnCarica6.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest6
            // 
            this.btnTest6.Enabled = false;
            this.btnTest6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest6.Location = new System.Drawing.Point(479, 303);
            this.btnTest6.Name = "btnTest6";
            this.btnTest6.Size = new System.Drawing.Size(149, 40);
            this.btnTest6.TabIndex = 33;
            this.btnTest6.Tag = "6";
            this.btnTest6.Text = "_Test";
            this.btnTest6.UseVisualStyleBackColor = true;
            this.btnTest6.Click += new System.EventHandler(this.button2_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 250);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(15, 16);
            this.label11.TabIndex = 25;
            this.label11.Tag = "5";
            this.label11.Text = "6";
            // 
            // lblDesc5
            // 
            this.lblDesc5.AutoSize = true;
            this.lblDesc5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc5.Location = new System.Drawing.Point(53, 250);
            this.lblDesc5.Name = "lblDesc5";
            this.lblDesc5.Size = new System.Drawing.Size(48, 15);
            this.lblDesc5.TabIndex = 26;
            this.lblDesc5.Tag = "5";
            this.lblDesc5.Text = "label12";
            // 
            // btnCarica5
            // 
            this.btnCarica5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica5.Location = new System.Drawing.Point(318, 253);
            this.btnCarica5.Name = "btnCarica5";
            this.btnCarica5.Size = new System.Drawing.Size(149, 40);
            this.btnCarica5.TabIndex = 27;
            this.btnCarica5.Tag = "5";
            this.btnCarica5.Text = "_Carica";
            this.btnCarica5.UseVisualStyleBackColor = true;
            this.btnCarica5.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest5
            // 
            this.btnTest5.Enabled = false;
            this.btnTest5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest5.Location = new System.Drawing.Point(479, 253);
            this.btnTest5.Name = "btnTest5";
            this.btnTest5.Size = new System.Drawing.Size(149, 40);
            this.btnTest5.TabIndex = 28;
            this.btnTest5.Tag = "5";
            this.btnTest5.Text = "_Test";
            this.btnTest5.UseVisualStyleBackColor = true;
            this.btnTest5.Click += new System.EventHandler(this.button2_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 200);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(15, 16);
            this.label9.TabIndex = 20;
            this.label9.Tag = "4";
            this.label9.Text = "5";
            // 
            // lblDesc4
            // 
            this.lblDesc4.AutoSize = true;
            this.lblDesc4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc4.Location = new System.Drawing.Point(53, 200);
            this.lblDesc4.Name = "lblDesc4";
            this.lblDesc4.Size = new System.Drawing.Size(48, 15);
            this.lblDesc4.TabIndex = 21;
            this.lblDesc4.Tag = "4";
            this.lblDesc4.Text = "label10";
            // 
            // btnCarica4
            // 
            this.btnCarica4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica4.Location = new System.Drawing.Point(318, 203);
            this.btnCarica4.Name = "btnCarica4";
            this.btnCarica4.Size = new System.Drawing.Size(149, 40);
            this.btnCarica4.TabIndex = 22;
            this.btnCarica4.Tag = "4";
            this.btnCarica4.Text = "_Carica";
            this.btnCarica4.UseVisualStyleBackColor = true;
            this.btnCarica4.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest4
            // 
            this.btnTest4.Enabled = false;
            this.btnTest4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest4.Location = new System.Drawing.Point(479, 203);
            this.btnTest4.Name = "btnTest4";
            this.btnTest4.Size = new System.Drawing.Size(149, 40);
            this.btnTest4.TabIndex = 23;
            this.btnTest4.Tag = "4";
            this.btnTest4.Text = "_Test";
            this.btnTest4.UseVisualStyleBackColor = true;
            this.btnTest4.Click += new System.EventHandler(this.button2_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 150);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(15, 16);
            this.label7.TabIndex = 15;
            this.label7.Tag = "3";
            this.label7.Text = "4";
            // 
            // lblDesc3
            // 
            this.lblDesc3.AutoSize = true;
            this.lblDesc3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc3.Location = new System.Drawing.Point(53, 150);
            this.lblDesc3.Name = "lblDesc3";
            this.lblDesc3.Size = new System.Drawing.Size(41, 15);
            this.lblDesc3.TabIndex = 16;
            this.lblDesc3.Tag = "3";
            this.lblDesc3.Text = "label8";
            // 
            // btnCarica3
            // 
            this.btnCarica3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica3.Location = new System.Drawing.Point(318, 153);
            this.btnCarica3.Name = "btnCarica3";
            this.btnCarica3.Size = new System.Drawing.Size(149, 40);
            this.btnCarica3.TabIndex = 17;
            this.btnCarica3.Tag = "3";
            this.btnCarica3.Text = "_Carica";
            this.btnCarica3.UseVisualStyleBackColor = true;
            this.btnCarica3.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest3
            // 
            this.btnTest3.Enabled = false;
            this.btnTest3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest3.Location = new System.Drawing.Point(479, 153);
            this.btnTest3.Name = "btnTest3";
            this.btnTest3.Size = new System.Drawing.Size(149, 40);
            this.btnTest3.TabIndex = 18;
            this.btnTest3.Tag = "3";
            this.btnTest3.Text = "_Test";
            this.btnTest3.UseVisualStyleBackColor = true;
            this.btnTest3.Click += new System.EventHandler(this.button2_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(15, 16);
            this.label5.TabIndex = 10;
            this.label5.Tag = "2";
            this.label5.Text = "3";
            // 
            // lblDesc2
            // 
            this.lblDesc2.AutoSize = true;
            this.lblDesc2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc2.Location = new System.Drawing.Point(53, 100);
            this.lblDesc2.Name = "lblDesc2";
            this.lblDesc2.Size = new System.Drawing.Size(41, 15);
            this.lblDesc2.TabIndex = 11;
            this.lblDesc2.Tag = "2";
            this.lblDesc2.Text = "label6";
            // 
            // btnCarica2
            // 
            this.btnCarica2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica2.Location = new System.Drawing.Point(318, 103);
            this.btnCarica2.Name = "btnCarica2";
            this.btnCarica2.Size = new System.Drawing.Size(149, 40);
            this.btnCarica2.TabIndex = 12;
            this.btnCarica2.Tag = "2";
            this.btnCarica2.Text = "_Carica";
            this.btnCarica2.UseVisualStyleBackColor = true;
            this.btnCarica2.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest2
            // 
            this.btnTest2.Enabled = false;
            this.btnTest2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest2.Location = new System.Drawing.Point(479, 103);
            this.btnTest2.Name = "btnTest2";
            this.btnTest2.Size = new System.Drawing.Size(149, 40);
            this.btnTest2.TabIndex = 13;
            this.btnTest2.Tag = "2";
            this.btnTest2.Text = "_Test";
            this.btnTest2.UseVisualStyleBackColor = true;
            this.btnTest2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 16);
            this.label3.TabIndex = 5;
            this.label3.Tag = "1";
            this.label3.Text = "2";
            // 
            // lblDesc1
            // 
            this.lblDesc1.AutoSize = true;
            this.lblDesc1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc1.Location = new System.Drawing.Point(53, 50);
            this.lblDesc1.Name = "lblDesc1";
            this.lblDesc1.Size = new System.Drawing.Size(41, 15);
            this.lblDesc1.TabIndex = 6;
            this.lblDesc1.Tag = "1";
            this.lblDesc1.Text = "label4";
            // 
            // btnCarica1
            // 
            this.btnCarica1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica1.Location = new System.Drawing.Point(318, 53);
            this.btnCarica1.Name = "btnCarica1";
            this.btnCarica1.Size = new System.Drawing.Size(149, 40);
            this.btnCarica1.TabIndex = 7;
            this.btnCarica1.Tag = "1";
            this.btnCarica1.Text = "_Carica";
            this.btnCarica1.UseVisualStyleBackColor = true;
            this.btnCarica1.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest1
            // 
            this.btnTest1.Enabled = false;
            this.btnTest1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest1.Location = new System.Drawing.Point(479, 53);
            this.btnTest1.Name = "btnTest1";
            this.btnTest1.Size = new System.Drawing.Size(149, 40);
            this.btnTest1.TabIndex = 8;
            this.btnTest1.Tag = "1";
            this.btnTest1.Text = "_Test";
            this.btnTest1.UseVisualStyleBackColor = true;
            this.btnTest1.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 16);
            this.label1.TabIndex = 0;
            this.label1.Tag = "0";
            this.label1.Text = "1";
            // 
            // lblDesc0
            // 
            this.lblDesc0.AutoSize = true;
            this.lblDesc0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesc0.Location = new System.Drawing.Point(53, 0);
            this.lblDesc0.Name = "lblDesc0";
            this.lblDesc0.Size = new System.Drawing.Size(41, 15);
            this.lblDesc0.TabIndex = 1;
            this.lblDesc0.Tag = "0";
            this.lblDesc0.Text = "label2";
            // 
            // btnCarica0
            // 
            this.btnCarica0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCarica0.Location = new System.Drawing.Point(318, 3);
            this.btnCarica0.Name = "btnCarica0";
            this.btnCarica0.Size = new System.Drawing.Size(149, 40);
            this.btnCarica0.TabIndex = 2;
            this.btnCarica0.Tag = "0";
            this.btnCarica0.Text = "_CARICA FILE AUDIO";
            this.btnCarica0.UseVisualStyleBackColor = true;
            this.btnCarica0.Click += new System.EventHandler(this.btnCarica1_Click);
            // 
            // btnTest0
            // 
            this.btnTest0.Enabled = false;
            this.btnTest0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest0.Location = new System.Drawing.Point(479, 3);
            this.btnTest0.Name = "btnTest0";
            this.btnTest0.Size = new System.Drawing.Size(149, 40);
            this.btnTest0.TabIndex = 3;
            this.btnTest0.Tag = "0";
            this.btnTest0.Text = "_Test";
            this.btnTest0.UseVisualStyleBackColor = true;
            this.btnTest0.Click += new System.EventHandler(this.button2_Click);
            // 
            // pcbStato3
            // 
            this.pcbStato3.Location = new System.Drawing.Point(835, 153);
            this.pcbStato3.Name = "pcbStato3";
            this.pcbStato3.Size = new System.Drawing.Size(40, 40);
            this.pcbStato3.TabIndex = 38;
            this.pcbStato3.TabStop = false;
            this.pcbStato3.Tag = "3";
            // 
            // pcbStato1
            // 
            this.pcbStato1.Location = new System.Drawing.Point(835, 53);
            this.pcbStato1.Name = "pcbStato1";
            this.pcbStato1.Size = new System.Drawing.Size(40, 40);
            this.pcbStato1.TabIndex = 36;
            this.pcbStato1.TabStop = false;
            this.pcbStato1.Tag = "1";
            // 
            // pcbStato5
            // 
            this.pcbStato5.Location = new System.Drawing.Point(835, 253);
            this.pcbStato5.Name = "pcbStato5";
            this.pcbStato5.Size = new System.Drawing.Size(40, 40);
            this.pcbStato5.TabIndex = 40;
            this.pcbStato5.TabStop = false;
            this.pcbStato5.Tag = "5";
            // 
            // pcbStato6
            // 
            this.pcbStato6.Location = new System.Drawing.Point(835, 303);
            this.pcbStato6.Name = "pcbStato6";
            this.pcbStato6.Size = new System.Drawing.Size(40, 40);
            this.pcbStato6.TabIndex = 41;
            this.pcbStato6.TabStop = false;
            this.pcbStato6.Tag = "6";
            // 
            // pcbStato0
            // 
            this.pcbStato0.Location = new System.Drawing.Point(835, 3);
            this.pcbStato0.Name = "pcbStato0";
            this.pcbStato0.Size = new System.Drawing.Size(40, 40);
            this.pcbStato0.TabIndex = 35;
            this.pcbStato0.TabStop = false;
            this.pcbStato0.Tag = "0";
            // 
            // pcbStato4
            // 
            this.pcbStato4.Location = new System.Drawing.Point(835, 203);
            this.pcbStato4.Name = "pcbStato4";
            this.pcbStato4.Size = new System.Drawing.Size(40, 40);
            this.pcbStato4.TabIndex = 39;
            this.pcbStato4.TabStop = false;
            this.pcbStato4.Tag = "4";
            // 
            // pcbStato2
            // 
            this.pcbStato2.Location = new System.Drawing.Point(835, 103);
            this.pcbStato2.Name = "pcbStato2";
            this.pcbStato2.Size = new System.Drawing.Size(40, 40);
            this.pcbStato2.TabIndex = 37;
            this.pcbStato2.TabStop = false;
            this.pcbStato2.Tag = "2";
            // 
            // lblCodiceLingua
            // 
            this.lblCodiceLingua.AutoSize = true;
            this.lblCodiceLingua.Location = new System.Drawing.Point(34, 39);
            this.lblCodiceLingua.Name = "lblCodiceLingua";
            this.lblCodiceLingua.Size = new System.Drawing.Size(101, 16);
            this.lblCodiceLingua.TabIndex = 1;
            this.lblCodiceLingua.Text = "_Codice Lingua";
            // 
            // txtCodiceLingua
            // 
            this.txtCodiceLingua.Location = new System.Drawing.Point(37, 58);
            this.txtCodiceLingua.MaxLength = 3;
            this.txtCodiceLingua.Name = "txtCodiceLingua";
            this.txtCodiceLingua.Size = new System.Drawing.Size(100, 22);
            this.txtCodiceLingua.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "wave.png");
            // 
            // ucHush
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.grbMain);
            this.Name = "ucHush";
            this.Size = new System.Drawing.Size(1003, 606);
            this.grbMain.ResumeLayout(false);
            this.grbMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStato2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grbMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblDesc6;
        private System.Windows.Forms.Button btnCarica6;
        private System.Windows.Forms.Button btnTest6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblDesc5;
        private System.Windows.Forms.Button btnCarica5;
        private System.Windows.Forms.Button btnTest5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblDesc4;
        private System.Windows.Forms.Button btnCarica4;
        private System.Windows.Forms.Button btnTest4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblDesc3;
        private System.Windows.Forms.Button btnCarica3;
        private System.Windows.Forms.Button btnTest3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblDesc2;
        private System.Windows.Forms.Button btnCarica2;
        private System.Windows.Forms.Button btnTest2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDesc1;
        private System.Windows.Forms.Button btnCarica1;
        private System.Windows.Forms.Button btnTest1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblDesc0;
        private System.Windows.Forms.Button btnCarica0;
        private System.Windows.Forms.Button btnTest0;
        private System.Windows.Forms.Label lblCodiceLingua;
        private System.Windows.Forms.TextBox txtCodiceLingua;
        private System.Windows.Forms.Button btnDelete6;
        private System.Windows.Forms.Button btnDelete5;
        private System.Windows.Forms.Button btnDelete4;
        private System.Windows.Forms.Button btnDelete3;
        private System.Windows.Forms.Button btnDelete2;
        private System.Windows.Forms.Button btnDelete1;
        private System.Windows.Forms.Button btnDelete0;
        private System.Windows.Forms.PictureBox pcbStato3;
        private System.Windows.Forms.PictureBox pcbStato1;
        private System.Windows.Forms.PictureBox pcbStato5;
        private System.Windows.Forms.PictureBox pcbStato6;
        private System.Windows.Forms.PictureBox pcbStato0;
        private System.Windows.Forms.PictureBox pcbStato4;
        private System.Windows.Forms.PictureBox pcbStato2;
        private System.Windows.Forms.ImageList imageList1;

    }
}
