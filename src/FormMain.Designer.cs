namespace AM_LANVENOR_Config_Tool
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
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.buttonSuchen = new System.Windows.Forms.Button();
            this.listViewModules = new System.Windows.Forms.ListView();
            this.columnAdresse = new System.Windows.Forms.ColumnHeader();
            this.columnTyp = new System.Windows.Forms.ColumnHeader();
            this.columnFW = new System.Windows.Forms.ColumnHeader();
            this.buttonProfinet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Schnittstelle:";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.Location = new System.Drawing.Point(94, 12);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(150, 21);
            this.comboBoxPort.TabIndex = 1;
            // 
            // buttonSuchen
            // 
            this.buttonSuchen.Location = new System.Drawing.Point(250, 10);
            this.buttonSuchen.Name = "buttonSuchen";
            this.buttonSuchen.Size = new System.Drawing.Size(75, 23);
            this.buttonSuchen.TabIndex = 2;
            this.buttonSuchen.Text = "Suchen";
            this.buttonSuchen.UseVisualStyleBackColor = true;
            this.buttonSuchen.Click += new System.EventHandler(this.buttonSuchen_Click);
            // 
            // listViewModules
            // 
            this.listViewModules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnAdresse,
            this.columnTyp,
            this.columnFW});
            this.listViewModules.FullRowSelect = true;
            this.listViewModules.Location = new System.Drawing.Point(12, 39);
            this.listViewModules.MultiSelect = false;
            this.listViewModules.Name = "listViewModules";
            this.listViewModules.Size = new System.Drawing.Size(313, 250);
            this.listViewModules.TabIndex = 3;
            this.listViewModules.UseCompatibleStateImageBehavior = false;
            this.listViewModules.View = System.Windows.Forms.View.Details;
            this.listViewModules.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewModules_MouseDoubleClick);
            // 
            // columnAdresse
            // 
            this.columnAdresse.Text = "Adresse";
            // 
            // columnTyp
            // 
            this.columnTyp.Text = "Typ";
            this.columnTyp.Width = 120;
            // 
            // columnFW
            // 
            this.columnFW.Text = "FW";
            // 
            // buttonProfinet
            // 
            this.buttonProfinet.Location = new System.Drawing.Point(250, 295);
            this.buttonProfinet.Name = "buttonProfinet";
            this.buttonProfinet.Size = new System.Drawing.Size(75, 23);
            this.buttonProfinet.TabIndex = 4;
            this.buttonProfinet.Text = "Profinet";
            this.buttonProfinet.UseVisualStyleBackColor = true;
            this.buttonProfinet.Click += new System.EventHandler(this.buttonProfinet_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 330);
            this.Controls.Add(this.buttonProfinet);
            this.Controls.Add(this.listViewModules);
            this.Controls.Add(this.buttonSuchen);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.label1);
            this.Name = "FormMain";
            this.Text = "I/O-Module";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Button buttonSuchen;
        private System.Windows.Forms.ListView listViewModules;
        private System.Windows.Forms.ColumnHeader columnAdresse;
        private System.Windows.Forms.ColumnHeader columnTyp;
        private System.Windows.Forms.ColumnHeader columnFW;
        private System.Windows.Forms.Button buttonProfinet;
    }
}
