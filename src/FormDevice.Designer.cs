namespace AM_LANVENOR_Config_Tool
{
    partial class FormDevice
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
            // Only the component container is disposed; the serial port opened by the read methods
            // is not part of it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal releases the controls added to this form.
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
            this.groupBoxInput = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxReadInputs = new System.Windows.Forms.CheckBox();
            this.buttonReadInputs = new System.Windows.Forms.Button();
            this.checkedListBoxIn = new System.Windows.Forms.CheckedListBox();
            this.groupBoxConf = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonReadConf = new System.Windows.Forms.Button();
            this.listBoxConf = new System.Windows.Forms.ListBox();
            this.groupBoxOutput = new System.Windows.Forms.GroupBox();
            this.checkBoxReadOutput = new System.Windows.Forms.CheckBox();
            this.buttonReadOutput = new System.Windows.Forms.Button();
            this.checkedListBoxOut = new System.Windows.Forms.CheckedListBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.button6 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.checkedListLogging = new System.Windows.Forms.CheckedListBox();
            this.pictureBoxLog = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBoxStatus = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxReadStatus = new System.Windows.Forms.CheckBox();
            this.buttonReadStatus = new System.Windows.Forms.Button();
            this.checkedListBoxStatus = new System.Windows.Forms.CheckedListBox();
            this.groupBoxError = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxReadError = new System.Windows.Forms.CheckBox();
            this.buttonReadErrors = new System.Windows.Forms.Button();
            this.checkedListBoxError = new System.Windows.Forms.CheckedListBox();
            this.groupBoxInput.SuspendLayout();
            this.groupBoxConf.SuspendLayout();
            this.groupBoxOutput.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLog)).BeginInit();
            this.groupBoxStatus.SuspendLayout();
            this.groupBoxError.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxInput.Controls.Add(this.label4);
            this.groupBoxInput.Controls.Add(this.checkBoxReadInputs);
            this.groupBoxInput.Controls.Add(this.buttonReadInputs);
            this.groupBoxInput.Controls.Add(this.checkedListBoxIn);
            this.groupBoxInput.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxInput.Location = new System.Drawing.Point(12, 7);
            this.groupBoxInput.Name = "groupBoxInput";
            this.groupBoxInput.Size = new System.Drawing.Size(133, 422);
            this.groupBoxInput.TabIndex = 1;
            this.groupBoxInput.TabStop = false;
            this.groupBoxInput.Text = "Eingänge";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(87, 394);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "zyklisch";
            // 
            // checkBoxReadInputs
            // 
            this.checkBoxReadInputs.AutoSize = true;
            this.checkBoxReadInputs.Location = new System.Drawing.Point(69, 394);
            this.checkBoxReadInputs.Name = "checkBoxReadInputs";
            this.checkBoxReadInputs.Size = new System.Drawing.Size(15, 14);
            this.checkBoxReadInputs.TabIndex = 9;
            this.checkBoxReadInputs.UseVisualStyleBackColor = true;
            this.checkBoxReadInputs.CheckedChanged += new System.EventHandler(this.checkBoxReadInputs_CheckedChanged);
            // 
            // buttonReadInputs
            // 
            this.buttonReadInputs.ForeColor = System.Drawing.Color.Black;
            this.buttonReadInputs.Location = new System.Drawing.Point(6, 390);
            this.buttonReadInputs.Name = "buttonReadInputs";
            this.buttonReadInputs.Size = new System.Drawing.Size(57, 23);
            this.buttonReadInputs.TabIndex = 8;
            this.buttonReadInputs.Text = "Einlesen";
            this.buttonReadInputs.UseVisualStyleBackColor = true;
            this.buttonReadInputs.Click += new System.EventHandler(this.buttonReadInputs_Click);
            // 
            // checkedListBoxIn
            // 
            this.checkedListBoxIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListBoxIn.FormattingEnabled = true;
            this.checkedListBoxIn.Location = new System.Drawing.Point(6, 19);
            this.checkedListBoxIn.Name = "checkedListBoxIn";
            this.checkedListBoxIn.Size = new System.Drawing.Size(121, 334);
            this.checkedListBoxIn.TabIndex = 3;
            this.checkedListBoxIn.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxIn_ItemCheck);
            this.checkedListBoxIn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxIn_MouseClick);
            this.checkedListBoxIn.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxIn_SelectedIndexChanged);
            this.checkedListBoxIn.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxIn_MouseDoubleClick);
            // 
            // groupBoxConf
            // 
            this.groupBoxConf.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxConf.Controls.Add(this.label5);
            this.groupBoxConf.Controls.Add(this.label2);
            this.groupBoxConf.Controls.Add(this.buttonReadConf);
            this.groupBoxConf.Controls.Add(this.listBoxConf);
            this.groupBoxConf.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxConf.Location = new System.Drawing.Point(254, 7);
            this.groupBoxConf.Name = "groupBoxConf";
            this.groupBoxConf.Size = new System.Drawing.Size(94, 422);
            this.groupBoxConf.TabIndex = 2;
            this.groupBoxConf.TabStop = false;
            this.groupBoxConf.Text = "Konfiguration";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(56, 225);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(28, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "       ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(6, 250);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(25, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Info";
            // 
            // buttonReadConf
            // 
            this.buttonReadConf.ForeColor = System.Drawing.Color.Black;
            this.buttonReadConf.Location = new System.Drawing.Point(6, 389);
            this.buttonReadConf.Name = "buttonReadConf";
            this.buttonReadConf.Size = new System.Drawing.Size(57, 23);
            this.buttonReadConf.TabIndex = 12;
            this.buttonReadConf.Text = "Einlesen";
            this.buttonReadConf.UseVisualStyleBackColor = true;
            this.buttonReadConf.Click += new System.EventHandler(this.buttonReadConf_Click);
            // 
            // listBoxConf
            // 
            this.listBoxConf.FormattingEnabled = true;
            this.listBoxConf.Location = new System.Drawing.Point(9, 19);
            this.listBoxConf.Name = "listBoxConf";
            this.listBoxConf.Size = new System.Drawing.Size(79, 225);
            this.listBoxConf.TabIndex = 1;
            this.listBoxConf.SelectedIndexChanged += new System.EventHandler(this.listBoxConf_SelectedIndexChanged);
            this.listBoxConf.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxConf_MouseDoubleClick);
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxOutput.Controls.Add(this.checkBoxReadOutput);
            this.groupBoxOutput.Controls.Add(this.buttonReadOutput);
            this.groupBoxOutput.Controls.Add(this.checkedListBoxOut);
            this.groupBoxOutput.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxOutput.Location = new System.Drawing.Point(454, 7);
            this.groupBoxOutput.Name = "groupBoxOutput";
            this.groupBoxOutput.Size = new System.Drawing.Size(97, 422);
            this.groupBoxOutput.TabIndex = 4;
            this.groupBoxOutput.TabStop = false;
            this.groupBoxOutput.Text = "Ausgänge";
            // 
            // checkBoxReadOutput
            // 
            this.checkBoxReadOutput.AutoSize = true;
            this.checkBoxReadOutput.Location = new System.Drawing.Point(71, 393);
            this.checkBoxReadOutput.Name = "checkBoxReadOutput";
            this.checkBoxReadOutput.Size = new System.Drawing.Size(15, 14);
            this.checkBoxReadOutput.TabIndex = 17;
            this.checkBoxReadOutput.UseVisualStyleBackColor = true;
            this.checkBoxReadOutput.CheckedChanged += new System.EventHandler(this.checkBoxReadOutput_CheckedChanged);
            // 
            // buttonReadOutput
            // 
            this.buttonReadOutput.ForeColor = System.Drawing.Color.Black;
            this.buttonReadOutput.Location = new System.Drawing.Point(8, 389);
            this.buttonReadOutput.Name = "buttonReadOutput";
            this.buttonReadOutput.Size = new System.Drawing.Size(57, 23);
            this.buttonReadOutput.TabIndex = 16;
            this.buttonReadOutput.Text = "Einlesen";
            this.buttonReadOutput.UseVisualStyleBackColor = true;
            this.buttonReadOutput.Click += new System.EventHandler(this.buttonReadOutput_Click);
            // 
            // checkedListBoxOut
            // 
            this.checkedListBoxOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListBoxOut.FormattingEnabled = true;
            this.checkedListBoxOut.Location = new System.Drawing.Point(8, 19);
            this.checkedListBoxOut.Name = "checkedListBoxOut";
            this.checkedListBoxOut.Size = new System.Drawing.Size(80, 334);
            this.checkedListBoxOut.TabIndex = 4;
            this.checkedListBoxOut.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxOut_SelectedIndexChanged);
            this.checkedListBoxOut.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxOut_MouseDoubleClick);
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = System.Drawing.Color.Transparent;
            this.groupBox5.Controls.Add(this.button6);
            this.groupBox5.Controls.Add(this.button5);
            this.groupBox5.Controls.Add(this.button4);
            this.groupBox5.Controls.Add(this.checkedListLogging);
            this.groupBox5.Controls.Add(this.pictureBoxLog);
            this.groupBox5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox5.Location = new System.Drawing.Point(566, 7);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(395, 422);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Logging";
            this.groupBox5.Enter += new System.EventHandler(this.groupBox5_Enter);
            // 
            // button6
            // 
            this.button6.ForeColor = System.Drawing.Color.Black;
            this.button6.Location = new System.Drawing.Point(276, 388);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(112, 23);
            this.button6.TabIndex = 7;
            this.button6.Text = "Neu";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button5
            // 
            this.button5.ForeColor = System.Drawing.Color.Black;
            this.button5.Location = new System.Drawing.Point(276, 330);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(112, 23);
            this.button5.TabIndex = 6;
            this.button5.Text = "Export";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.ForeColor = System.Drawing.Color.Black;
            this.button4.Location = new System.Drawing.Point(276, 359);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(112, 23);
            this.button4.TabIndex = 5;
            this.button4.Text = "Löschen";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // checkedListLogging
            // 
            this.checkedListLogging.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListLogging.FormattingEnabled = true;
            this.checkedListLogging.Location = new System.Drawing.Point(17, 330);
            this.checkedListLogging.Name = "checkedListLogging";
            this.checkedListLogging.Size = new System.Drawing.Size(253, 82);
            this.checkedListLogging.TabIndex = 4;
            // 
            // pictureBoxLog
            // 
            this.pictureBoxLog.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.pictureBoxLog.Location = new System.Drawing.Point(17, 19);
            this.pictureBoxLog.Name = "pictureBoxLog";
            this.pictureBoxLog.Size = new System.Drawing.Size(371, 287);
            this.pictureBoxLog.TabIndex = 0;
            this.pictureBoxLog.TabStop = false;
            // 
            // groupBoxStatus
            // 
            this.groupBoxStatus.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxStatus.Controls.Add(this.label1);
            this.groupBoxStatus.Controls.Add(this.checkBoxReadStatus);
            this.groupBoxStatus.Controls.Add(this.buttonReadStatus);
            this.groupBoxStatus.Controls.Add(this.checkedListBoxStatus);
            this.groupBoxStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxStatus.Location = new System.Drawing.Point(151, 7);
            this.groupBoxStatus.Name = "groupBoxStatus";
            this.groupBoxStatus.Size = new System.Drawing.Size(97, 422);
            this.groupBoxStatus.TabIndex = 4;
            this.groupBoxStatus.TabStop = false;
            this.groupBoxStatus.Text = "Status";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(6, 250);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(25, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Info";
            // 
            // checkBoxReadStatus
            // 
            this.checkBoxReadStatus.AutoSize = true;
            this.checkBoxReadStatus.Location = new System.Drawing.Point(72, 394);
            this.checkBoxReadStatus.Name = "checkBoxReadStatus";
            this.checkBoxReadStatus.Size = new System.Drawing.Size(15, 14);
            this.checkBoxReadStatus.TabIndex = 11;
            this.checkBoxReadStatus.UseVisualStyleBackColor = true;
            this.checkBoxReadStatus.CheckedChanged += new System.EventHandler(this.checkBoxReadStatus_CheckedChanged);
            // 
            // buttonReadStatus
            // 
            this.buttonReadStatus.ForeColor = System.Drawing.Color.Black;
            this.buttonReadStatus.Location = new System.Drawing.Point(9, 389);
            this.buttonReadStatus.Name = "buttonReadStatus";
            this.buttonReadStatus.Size = new System.Drawing.Size(57, 23);
            this.buttonReadStatus.TabIndex = 10;
            this.buttonReadStatus.Text = "Einlesen";
            this.buttonReadStatus.UseVisualStyleBackColor = true;
            this.buttonReadStatus.Click += new System.EventHandler(this.buttonReadStatus_Click_1);
            // 
            // checkedListBoxStatus
            // 
            this.checkedListBoxStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListBoxStatus.FormattingEnabled = true;
            this.checkedListBoxStatus.Location = new System.Drawing.Point(9, 19);
            this.checkedListBoxStatus.Name = "checkedListBoxStatus";
            this.checkedListBoxStatus.Size = new System.Drawing.Size(80, 229);
            this.checkedListBoxStatus.TabIndex = 3;
            this.checkedListBoxStatus.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxStatus_ItemCheck);
            this.checkedListBoxStatus.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxStatus_SelectedIndexChanged_1);
            // 
            // groupBoxError
            // 
            this.groupBoxError.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxError.Controls.Add(this.label3);
            this.groupBoxError.Controls.Add(this.checkBoxReadError);
            this.groupBoxError.Controls.Add(this.buttonReadErrors);
            this.groupBoxError.Controls.Add(this.checkedListBoxError);
            this.groupBoxError.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxError.Location = new System.Drawing.Point(354, 7);
            this.groupBoxError.Name = "groupBoxError";
            this.groupBoxError.Size = new System.Drawing.Size(94, 422);
            this.groupBoxError.TabIndex = 7;
            this.groupBoxError.TabStop = false;
            this.groupBoxError.Text = "Fehler";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(6, 250);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Info";
            // 
            // checkBoxReadError
            // 
            this.checkBoxReadError.AutoSize = true;
            this.checkBoxReadError.Location = new System.Drawing.Point(69, 394);
            this.checkBoxReadError.Name = "checkBoxReadError";
            this.checkBoxReadError.Size = new System.Drawing.Size(15, 14);
            this.checkBoxReadError.TabIndex = 15;
            this.checkBoxReadError.UseVisualStyleBackColor = true;
            this.checkBoxReadError.CheckedChanged += new System.EventHandler(this.checkBoxReadError_CheckedChanged);
            // 
            // buttonReadErrors
            // 
            this.buttonReadErrors.ForeColor = System.Drawing.Color.Black;
            this.buttonReadErrors.Location = new System.Drawing.Point(6, 389);
            this.buttonReadErrors.Name = "buttonReadErrors";
            this.buttonReadErrors.Size = new System.Drawing.Size(57, 23);
            this.buttonReadErrors.TabIndex = 14;
            this.buttonReadErrors.Text = "Einlesen";
            this.buttonReadErrors.UseVisualStyleBackColor = true;
            this.buttonReadErrors.Click += new System.EventHandler(this.buttonReadErrors_Click);
            // 
            // checkedListBoxError
            // 
            this.checkedListBoxError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListBoxError.FormattingEnabled = true;
            this.checkedListBoxError.Location = new System.Drawing.Point(7, 18);
            this.checkedListBoxError.Name = "checkedListBoxError";
            this.checkedListBoxError.Size = new System.Drawing.Size(80, 229);
            this.checkedListBoxError.TabIndex = 3;
            // 
            // FormDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(973, 441);
            this.Controls.Add(this.groupBoxError);
            this.Controls.Add(this.groupBoxStatus);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBoxOutput);
            this.Controls.Add(this.groupBoxConf);
            this.Controls.Add(this.groupBoxInput);
            this.DoubleBuffered = true;
            this.Name = "FormDevice";
            this.Text = "I/O";
            this.Load += new System.EventHandler(this.FormDevice_Load);
            this.groupBoxInput.ResumeLayout(false);
            this.groupBoxInput.PerformLayout();
            this.groupBoxConf.ResumeLayout(false);
            this.groupBoxConf.PerformLayout();
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxOutput.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLog)).EndInit();
            this.groupBoxStatus.ResumeLayout(false);
            this.groupBoxStatus.PerformLayout();
            this.groupBoxError.ResumeLayout(false);
            this.groupBoxError.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
