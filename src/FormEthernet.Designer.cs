using System;
using System.Windows.Forms;

namespace AM_LANVENOR_Config_Tool{
    partial class FormEthernet : Form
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
            this.buttonSearch = new System.Windows.Forms.Button();
            this.m_DeviceTree = new System.Windows.Forms.TreeView();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonBlink = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonSearch
            // 
            this.buttonSearch.Location = new System.Drawing.Point(12, 222);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(75, 23);
            this.buttonSearch.TabIndex = 1;
            this.buttonSearch.Text = "Suche";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // m_DeviceTree
            // 
            this.m_DeviceTree.Location = new System.Drawing.Point(12, 12);
            this.m_DeviceTree.Name = "m_DeviceTree";
            this.m_DeviceTree.Size = new System.Drawing.Size(437, 204);
            this.m_DeviceTree.TabIndex = 3;
            this.m_DeviceTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_DeviceTree_AfterSelect);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(157, 222);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(87, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Name ändern";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(250, 224);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(117, 20);
            this.textBox1.TabIndex = 7;
            // 
            // buttonBlink
            // 
            this.buttonBlink.Location = new System.Drawing.Point(93, 222);
            this.buttonBlink.Name = "buttonBlink";
            this.buttonBlink.Size = new System.Drawing.Size(58, 23);
            this.buttonBlink.TabIndex = 8;
            this.buttonBlink.Text = "Blinken";
            this.buttonBlink.UseVisualStyleBackColor = true;
            this.buttonBlink.Click += new System.EventHandler(this.buttonBlink_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(374, 222);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // FormEthernet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 256);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.buttonBlink);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_DeviceTree);
            this.Controls.Add(this.buttonSearch);
            this.Name = "FormEthernet";
            this.Text = "Profinet-Geräte ( Schnittstellen werden eingelesen...  )";
            this.Shown += new System.EventHandler(this.FormEthernet_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button buttonSearch;
        private TreeView m_DeviceTree;
        private Button button1;
        private TextBox textBox1;
        private Button buttonBlink;
        private Button button2;
    }
}
