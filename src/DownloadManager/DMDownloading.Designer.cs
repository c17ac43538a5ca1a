namespace DownloadManager
{
    partial class DMDownloading
    {
        private System.Windows.Forms.Panel DownloadingPanel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label Downloading;
        private System.Windows.Forms.Button CancelDownloadButton;
        private System.Windows.Forms.Label Copyright;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.PictureBox LogoPictureBox;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMDownloading));
            this.DownloadingPanel = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.Downloading = new System.Windows.Forms.Label();
            this.CancelDownloadButton = new System.Windows.Forms.Button();
            this.Copyright = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.DownloadingPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // DownloadingPanel
            // 
            this.DownloadingPanel.BackColor = System.Drawing.SystemColors.Window;
            this.DownloadingPanel.Controls.Add(this.progressBar);
            this.DownloadingPanel.Controls.Add(this.Downloading);
            this.DownloadingPanel.Controls.Add(this.CancelDownloadButton);
            this.DownloadingPanel.Location = new System.Drawing.Point(0, 80);
            this.DownloadingPanel.Name = "DownloadingPanel";
            this.DownloadingPanel.Size = new System.Drawing.Size(575, 220);
            this.DownloadingPanel.TabIndex = 22;
            // 
            // progressBar
            // 
            this.progressBar.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.progressBar.Location = new System.Drawing.Point(28, 81);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(507, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 8;
            // 
            // Downloading
            // 
            this.Downloading.AutoSize = true;
            this.Downloading.Location = new System.Drawing.Point(25, 123);
            this.Downloading.Name = "Downloading";
            this.Downloading.Size = new System.Drawing.Size(81, 13);
            this.Downloading.TabIndex = 9;
            this.Downloading.Text = "Downloading....";
            // 
            // CancelDownloadButton
            // 
            this.CancelDownloadButton.Enabled = false;
            this.CancelDownloadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelDownloadButton.Location = new System.Drawing.Point(460, 170);
            this.CancelDownloadButton.Name = "CancelDownloadButton";
            this.CancelDownloadButton.Size = new System.Drawing.Size(75, 23);
            this.CancelDownloadButton.TabIndex = 7;
            this.CancelDownloadButton.Text = "CancelButton";
            this.CancelDownloadButton.UseVisualStyleBackColor = true;
            this.CancelDownloadButton.Click += new System.EventHandler(this.CancelDownloadButton_Click);
            // 
            // Copyright
            // 
            this.Copyright.AutoEllipsis = true;
            this.Copyright.Location = new System.Drawing.Point(163, 327);
            this.Copyright.Name = "Copyright";
            this.Copyright.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Copyright.Size = new System.Drawing.Size(389, 13);
            this.Copyright.TabIndex = 21;
            this.Copyright.Text = "Copyright © 2009  Obrefen Corporation. All rights reserved.";
            this.Copyright.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(25, 327);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(130, 13);
            this.VersionLabel.TabIndex = 20;
            this.VersionLabel.Text = "Version 88.88.88";
            // 
            // LogoPictureBox
            // 
            this.LogoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.LogoPictureBox.Image = global::DownloadManager.Properties.Resources.logo;
            this.LogoPictureBox.Location = new System.Drawing.Point(25, 10);
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.Size = new System.Drawing.Size(527, 60);
            this.LogoPictureBox.TabIndex = 23;
            this.LogoPictureBox.TabStop = false;
            // 
            // DMDownloading
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(231, 239, 255);
            this.ClientSize = new System.Drawing.Size(569, 361);
            this.Controls.Add(this.LogoPictureBox);
            this.Controls.Add(this.Copyright);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.DownloadingPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DMDownloading";
            this.Text = "DMDownloading";
            this.Shown += new System.EventHandler(this.DMDownloading_Shown);
            this.DownloadingPanel.ResumeLayout(false);
            this.DownloadingPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
