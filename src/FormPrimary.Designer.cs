namespace VelroRel
{
    partial class FormPrimary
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
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.textLog = new System.Windows.Forms.TextBox();
            this.labelReceipt = new System.Windows.Forms.Label();
            this.comboReceipt = new System.Windows.Forms.ComboBox();
            this.labelInvoice = new System.Windows.Forms.Label();
            this.comboInvoice = new System.Windows.Forms.ComboBox();
            this.checkAutoStartup = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureLogo
            // 
            this.pictureLogo.Image = global::VelroRel.Properties.Resources.bradetix_logo;
            this.pictureLogo.Location = new System.Drawing.Point(12, 12);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(200, 60);
            this.pictureLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureLogo.TabIndex = 0;
            this.pictureLogo.TabStop = false;
            // 
            // textLog
            // 
            this.textLog.Location = new System.Drawing.Point(12, 150);
            this.textLog.Multiline = true;
            this.textLog.Name = "textLog";
            this.textLog.ReadOnly = true;
            this.textLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textLog.Size = new System.Drawing.Size(460, 200);
            this.textLog.TabIndex = 1;
            // 
            // labelReceipt
            // 
            this.labelReceipt.AutoSize = true;
            this.labelReceipt.Location = new System.Drawing.Point(230, 15);
            this.labelReceipt.Name = "labelReceipt";
            this.labelReceipt.Text = "Receipt printer";
            // 
            // comboReceipt
            // 
            this.comboReceipt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboReceipt.Location = new System.Drawing.Point(320, 12);
            this.comboReceipt.Name = "comboReceipt";
            this.comboReceipt.Size = new System.Drawing.Size(152, 21);
            this.comboReceipt.TabIndex = 2;
            this.comboReceipt.SelectedIndexChanged += new System.EventHandler(this.comboReceipt_SelectedIndexChanged);
            // 
            // labelInvoice
            // 
            this.labelInvoice.AutoSize = true;
            this.labelInvoice.Location = new System.Drawing.Point(230, 48);
            this.labelInvoice.Name = "labelInvoice";
            this.labelInvoice.Text = "Invoice printer";
            // 
            // comboInvoice
            // 
            this.comboInvoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboInvoice.Location = new System.Drawing.Point(320, 45);
            this.comboInvoice.Name = "comboInvoice";
            this.comboInvoice.Size = new System.Drawing.Size(152, 21);
            this.comboInvoice.TabIndex = 3;
            this.comboInvoice.SelectedIndexChanged += new System.EventHandler(this.comboInvoice_SelectedIndexChanged);
            // 
            // checkAutoStartup
            // 
            this.checkAutoStartup.AutoSize = true;
            this.checkAutoStartup.Location = new System.Drawing.Point(12, 100);
            this.checkAutoStartup.Name = "checkAutoStartup";
            this.checkAutoStartup.TabIndex = 4;
            this.checkAutoStartup.Text = "Run at startup";
            this.checkAutoStartup.CheckedChanged += new System.EventHandler(this.checkAutoStartup_CheckedChanged);
            // 
            // FormPrimary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 362);
            this.Controls.Add(this.checkAutoStartup);
            this.Controls.Add(this.comboInvoice);
            this.Controls.Add(this.labelInvoice);
            this.Controls.Add(this.comboReceipt);
            this.Controls.Add(this.labelReceipt);
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.pictureLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormPrimary";
            this.Text = "VelroRel Print Client";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPrimary_FormClosing);
            this.Load += new System.EventHandler(this.FormPrimary_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.PictureBox pictureLogo;
        internal System.Windows.Forms.TextBox textLog;
        private System.Windows.Forms.Label labelReceipt;
        internal System.Windows.Forms.ComboBox comboReceipt;
        private System.Windows.Forms.Label labelInvoice;
        internal System.Windows.Forms.ComboBox comboInvoice;
        internal System.Windows.Forms.CheckBox checkAutoStartup;
    }
}
