namespace DownloadManager
{
    partial class ProxyForm
    {
        private System.Windows.Forms.Label HttpAddressLabel;
        private System.Windows.Forms.Label HttpPortLabel;
        private System.Windows.Forms.Label HttpsAddressLabel;
        private System.Windows.Forms.Label HttpsPortLabel;
        private System.Windows.Forms.Label ExceptionsLabel;
        private System.Windows.Forms.Label AuthenticationLabel;
        private System.Windows.Forms.Label UserNameLabel;
        private System.Windows.Forms.Label DomainLabel;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Label VerifyPasswordLabel;
        private System.Windows.Forms.TextBox HttpAddressTextBox;
        private System.Windows.Forms.TextBox HttpPortTextBox;
        private System.Windows.Forms.TextBox HttpsAddressTextBox;
        private System.Windows.Forms.TextBox HttpsPortTextBox;
        private System.Windows.Forms.TextBox ExceptionsTextBox;
        private System.Windows.Forms.TextBox UserNameTextBox;
        private System.Windows.Forms.TextBox DomainTextBox;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.TextBox VerifyPasswordTextBox;
        private System.Windows.Forms.ComboBox AuthenticationComboBox;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelProxyButton;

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
            this.HttpAddressLabel = new System.Windows.Forms.Label();
            this.HttpPortLabel = new System.Windows.Forms.Label();
            this.HttpsAddressLabel = new System.Windows.Forms.Label();
            this.HttpsPortLabel = new System.Windows.Forms.Label();
            this.ExceptionsLabel = new System.Windows.Forms.Label();
            this.AuthenticationLabel = new System.Windows.Forms.Label();
            this.UserNameLabel = new System.Windows.Forms.Label();
            this.DomainLabel = new System.Windows.Forms.Label();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.VerifyPasswordLabel = new System.Windows.Forms.Label();
            this.HttpAddressTextBox = new System.Windows.Forms.TextBox();
            this.HttpPortTextBox = new System.Windows.Forms.TextBox();
            this.HttpsAddressTextBox = new System.Windows.Forms.TextBox();
            this.HttpsPortTextBox = new System.Windows.Forms.TextBox();
            this.ExceptionsTextBox = new System.Windows.Forms.TextBox();
            this.UserNameTextBox = new System.Windows.Forms.TextBox();
            this.DomainTextBox = new System.Windows.Forms.TextBox();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.VerifyPasswordTextBox = new System.Windows.Forms.TextBox();
            this.AuthenticationComboBox = new System.Windows.Forms.ComboBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelProxyButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // HttpAddressLabel
            // 
            this.HttpAddressLabel.AutoSize = true;
            this.HttpAddressLabel.Location = new System.Drawing.Point(12, 15);
            this.HttpAddressLabel.Name = "HttpAddressLabel";
            // 
            // HttpPortLabel
            // 
            this.HttpPortLabel.AutoSize = true;
            this.HttpPortLabel.Location = new System.Drawing.Point(300, 15);
            this.HttpPortLabel.Name = "HttpPortLabel";
            // 
            // HttpsAddressLabel
            // 
            this.HttpsAddressLabel.AutoSize = true;
            this.HttpsAddressLabel.Location = new System.Drawing.Point(12, 45);
            this.HttpsAddressLabel.Name = "HttpsAddressLabel";
            // 
            // HttpsPortLabel
            // 
            this.HttpsPortLabel.AutoSize = true;
            this.HttpsPortLabel.Location = new System.Drawing.Point(300, 45);
            this.HttpsPortLabel.Name = "HttpsPortLabel";
            // 
            // ExceptionsLabel
            // 
            this.ExceptionsLabel.AutoSize = true;
            this.ExceptionsLabel.Location = new System.Drawing.Point(12, 75);
            this.ExceptionsLabel.Name = "ExceptionsLabel";
            // 
            // AuthenticationLabel
            // 
            this.AuthenticationLabel.AutoSize = true;
            this.AuthenticationLabel.Location = new System.Drawing.Point(12, 105);
            this.AuthenticationLabel.Name = "AuthenticationLabel";
            // 
            // UserNameLabel
            // 
            this.UserNameLabel.AutoSize = true;
            this.UserNameLabel.Location = new System.Drawing.Point(12, 135);
            this.UserNameLabel.Name = "UserNameLabel";
            // 
            // DomainLabel
            // 
            this.DomainLabel.AutoSize = true;
            this.DomainLabel.Location = new System.Drawing.Point(12, 165);
            this.DomainLabel.Name = "DomainLabel";
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(12, 195);
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // VerifyPasswordLabel
            // 
            this.VerifyPasswordLabel.AutoSize = true;
            this.VerifyPasswordLabel.Location = new System.Drawing.Point(12, 225);
            this.VerifyPasswordLabel.Name = "VerifyPasswordLabel";
            // 
            // HttpAddressTextBox
            // 
            this.HttpAddressTextBox.Location = new System.Drawing.Point(130, 12);
            this.HttpAddressTextBox.Name = "HttpAddressTextBox";
            this.HttpAddressTextBox.Size = new System.Drawing.Size(160, 20);
            this.HttpAddressTextBox.TabIndex = 0;
            // 
            // HttpPortTextBox
            // 
            this.HttpPortTextBox.Location = new System.Drawing.Point(350, 12);
            this.HttpPortTextBox.Name = "HttpPortTextBox";
            this.HttpPortTextBox.Size = new System.Drawing.Size(60, 20);
            this.HttpPortTextBox.TabIndex = 1;
            // 
            // HttpsAddressTextBox
            // 
            this.HttpsAddressTextBox.Location = new System.Drawing.Point(130, 42);
            this.HttpsAddressTextBox.Name = "HttpsAddressTextBox";
            this.HttpsAddressTextBox.Size = new System.Drawing.Size(160, 20);
            this.HttpsAddressTextBox.TabIndex = 2;
            // 
            // HttpsPortTextBox
            // 
            this.HttpsPortTextBox.Location = new System.Drawing.Point(350, 42);
            this.HttpsPortTextBox.Name = "HttpsPortTextBox";
            this.HttpsPortTextBox.Size = new System.Drawing.Size(60, 20);
            this.HttpsPortTextBox.TabIndex = 3;
            // 
            // ExceptionsTextBox
            // 
            this.ExceptionsTextBox.Location = new System.Drawing.Point(130, 72);
            this.ExceptionsTextBox.Name = "ExceptionsTextBox";
            this.ExceptionsTextBox.Size = new System.Drawing.Size(280, 20);
            this.ExceptionsTextBox.TabIndex = 4;
            // 
            // UserNameTextBox
            // 
            this.UserNameTextBox.Location = new System.Drawing.Point(130, 132);
            this.UserNameTextBox.Name = "UserNameTextBox";
            this.UserNameTextBox.Size = new System.Drawing.Size(280, 20);
            this.UserNameTextBox.TabIndex = 5;
            // 
            // DomainTextBox
            // 
            this.DomainTextBox.Location = new System.Drawing.Point(130, 162);
            this.DomainTextBox.Name = "DomainTextBox";
            this.DomainTextBox.Size = new System.Drawing.Size(280, 20);
            this.DomainTextBox.TabIndex = 6;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(130, 192);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new System.Drawing.Size(280, 20);
            this.PasswordTextBox.TabIndex = 7;
            this.PasswordTextBox.PasswordChar = '*';
            // 
            // VerifyPasswordTextBox
            // 
            this.VerifyPasswordTextBox.Location = new System.Drawing.Point(130, 222);
            this.VerifyPasswordTextBox.Name = "VerifyPasswordTextBox";
            this.VerifyPasswordTextBox.Size = new System.Drawing.Size(280, 20);
            this.VerifyPasswordTextBox.TabIndex = 8;
            this.VerifyPasswordTextBox.PasswordChar = '*';
            // 
            // AuthenticationComboBox
            // 
            this.AuthenticationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AuthenticationComboBox.Location = new System.Drawing.Point(130, 102);
            this.AuthenticationComboBox.Name = "AuthenticationComboBox";
            this.AuthenticationComboBox.Size = new System.Drawing.Size(280, 21);
            this.AuthenticationComboBox.TabIndex = 9;
            // 
            // OkButton
            // 
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OkButton.Location = new System.Drawing.Point(254, 260);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 10;
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelProxyButton
            // 
            this.CancelProxyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelProxyButton.Location = new System.Drawing.Point(335, 260);
            this.CancelProxyButton.Name = "CancelProxyButton";
            this.CancelProxyButton.Size = new System.Drawing.Size(75, 23);
            this.CancelProxyButton.TabIndex = 11;
            this.CancelProxyButton.UseVisualStyleBackColor = true;
            this.CancelProxyButton.Click += new System.EventHandler(this.CancelProxyButton_Click);
            // 
            // ProxyForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(231, 239, 255);
            this.ClientSize = new System.Drawing.Size(424, 297);
            this.Controls.Add(this.HttpAddressLabel);
            this.Controls.Add(this.HttpPortLabel);
            this.Controls.Add(this.HttpsAddressLabel);
            this.Controls.Add(this.HttpsPortLabel);
            this.Controls.Add(this.ExceptionsLabel);
            this.Controls.Add(this.AuthenticationLabel);
            this.Controls.Add(this.UserNameLabel);
            this.Controls.Add(this.DomainLabel);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.VerifyPasswordLabel);
            this.Controls.Add(this.HttpAddressTextBox);
            this.Controls.Add(this.HttpPortTextBox);
            this.Controls.Add(this.HttpsAddressTextBox);
            this.Controls.Add(this.HttpsPortTextBox);
            this.Controls.Add(this.ExceptionsTextBox);
            this.Controls.Add(this.UserNameTextBox);
            this.Controls.Add(this.DomainTextBox);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.VerifyPasswordTextBox);
            this.Controls.Add(this.AuthenticationComboBox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelProxyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProxyForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
