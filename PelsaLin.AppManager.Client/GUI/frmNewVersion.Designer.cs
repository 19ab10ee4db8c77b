namespace PelsaLin.AppManager.Client.GUI {
    partial class frmNewVersion {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.txtChangeLog = new System.Windows.Forms.RichTextBox();
            this.lblYourVersion = new System.Windows.Forms.Label();
            this.lblLatestVersion = new System.Windows.Forms.Label();
            this.lblNewVersionDetected = new System.Windows.Forms.Label();
            this.txtYourVersion = new System.Windows.Forms.Label();
            this.txtLatestVersion = new System.Windows.Forms.Label();
            this.lblChangeLog = new System.Windows.Forms.Label();
            this.lblShoudlDownload = new System.Windows.Forms.Label();
            this.butClose = new System.Windows.Forms.Button();
            this.lnkDownload = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // txtChangeLog
            // 
            this.txtChangeLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChangeLog.Location = new System.Drawing.Point(21, 235);
            this.txtChangeLog.Name = "txtChangeLog";
            this.txtChangeLog.ReadOnly = true;
            this.txtChangeLog.Size = new System.Drawing.Size(490, 132);
            this.txtChangeLog.TabIndex = 0;
            this.txtChangeLog.Text = "";
            // 
            // lblYourVersion
            // 
            this.lblYourVersion.AutoSize = true;
            this.lblYourVersion.Location = new System.Drawing.Point(18, 63);
            this.lblYourVersion.Name = "lblYourVersion";
            this.lblYourVersion.Size = new System.Drawing.Size(70, 13);
            this.lblYourVersion.TabIndex = 1;
            this.lblYourVersion.Text = "Your Version:";
            // 
            // lblLatestVersion
            // 
            this.lblLatestVersion.AutoSize = true;
            this.lblLatestVersion.Location = new System.Drawing.Point(18, 104);
            this.lblLatestVersion.Name = "lblLatestVersion";
            this.lblLatestVersion.Size = new System.Drawing.Size(77, 13);
            this.lblLatestVersion.TabIndex = 2;
            this.lblLatestVersion.Text = "Latest Version:";
            // 
            // lblNewVersionDetected
            // 
            this.lblNewVersionDetected.AutoSize = true;
            this.lblNewVersionDetected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNewVersionDetected.Location = new System.Drawing.Point(176, 9);
            this.lblNewVersionDetected.Name = "lblNewVersionDetected";
            this.lblNewVersionDetected.Size = new System.Drawing.Size(179, 16);
            this.lblNewVersionDetected.TabIndex = 3;
            this.lblNewVersionDetected.Text = "New version available of";
            // 
            // txtYourVersion
            // 
            this.txtYourVersion.AutoSize = true;
            this.txtYourVersion.Location = new System.Drawing.Point(99, 63);
            this.txtYourVersion.Name = "txtYourVersion";
            this.txtYourVersion.Size = new System.Drawing.Size(70, 13);
            this.txtYourVersion.TabIndex = 4;
            this.txtYourVersion.Text = "(your version)";
            // 
            // txtLatestVersion
            // 
            this.txtLatestVersion.AutoSize = true;
            this.txtLatestVersion.Location = new System.Drawing.Point(99, 104);
            this.txtLatestVersion.Name = "txtLatestVersion";
            this.txtLatestVersion.Size = new System.Drawing.Size(75, 13);
            this.txtLatestVersion.TabIndex = 5;
            this.txtLatestVersion.Text = "(latest version)";
            // 
            // lblChangeLog
            // 
            this.lblChangeLog.AutoSize = true;
            this.lblChangeLog.Location = new System.Drawing.Point(18, 196);
            this.lblChangeLog.Name = "lblChangeLog";
            this.lblChangeLog.Size = new System.Drawing.Size(188, 13);
            this.lblChangeLog.TabIndex = 6;
            this.lblChangeLog.Text = "Change log since your current version:";
            // 
            // lblShoudlDownload
            // 
            this.lblShoudlDownload.AutoSize = true;
            this.lblShoudlDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShoudlDownload.Location = new System.Drawing.Point(15, 138);
            this.lblShoudlDownload.Name = "lblShoudlDownload";
            this.lblShoudlDownload.Size = new System.Drawing.Size(456, 13);
            this.lblShoudlDownload.TabIndex = 7;
            this.lblShoudlDownload.Text = "You are strongly encouraged to download the latest version from the link below";
            // 
            // butClose
            // 
            this.butClose.Location = new System.Drawing.Point(21, 387);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(119, 23);
            this.butClose.TabIndex = 8;
            this.butClose.Text = "Close this message";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // lnkDownload
            // 
            this.lnkDownload.AutoSize = true;
            this.lnkDownload.Location = new System.Drawing.Point(18, 170);
            this.lnkDownload.Name = "lnkDownload";
            this.lnkDownload.Size = new System.Drawing.Size(69, 13);
            this.lnkDownload.TabIndex = 9;
            this.lnkDownload.TabStop = true;
            this.lnkDownload.Text = "lnkDownload";
            this.lnkDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownload_LinkClicked);
            // 
            // frmNewVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 422);
            this.Controls.Add(this.lnkDownload);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.lblShoudlDownload);
            this.Controls.Add(this.lblChangeLog);
            this.Controls.Add(this.txtLatestVersion);
            this.Controls.Add(this.txtYourVersion);
            this.Controls.Add(this.lblNewVersionDetected);
            this.Controls.Add(this.lblLatestVersion);
            this.Controls.Add(this.lblYourVersion);
            this.Controls.Add(this.txtChangeLog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewVersion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmNewVersion_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RichTextBox txtChangeLog;
        private System.Windows.Forms.Label lblYourVersion;
        private System.Windows.Forms.Label lblLatestVersion;
        private System.Windows.Forms.Label lblNewVersionDetected;
        private System.Windows.Forms.Label txtYourVersion;
        private System.Windows.Forms.Label txtLatestVersion;
        private System.Windows.Forms.Label lblChangeLog;
        private System.Windows.Forms.Label lblShoudlDownload;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.LinkLabel lnkDownload;
    }
}
