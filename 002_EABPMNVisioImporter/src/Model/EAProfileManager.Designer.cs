namespace EABPMNVisioImporter.Model
{
    partial class EAProfileManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.DataGridView ProfileManagerGridView;
        private System.Windows.Forms.Button Create_profile;
        private System.Windows.Forms.Button save_as;
        private System.Windows.Forms.Button Edit_Profile;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Button Delete_profile;
        private System.Windows.Forms.Button Import_profile;
        private System.Windows.Forms.Button Export_profile;
        private System.Windows.Forms.Button btnClose;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EAProfileManager));
            this.ProfileManagerGridView = new System.Windows.Forms.DataGridView();
            this.Create_profile = new System.Windows.Forms.Button();
            this.save_as = new System.Windows.Forms.Button();
            this.Edit_Profile = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.Delete_profile = new System.Windows.Forms.Button();
            this.Import_profile = new System.Windows.Forms.Button();
            this.Export_profile = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ProfileManagerGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ProfileManagerGridView
            // 
            this.ProfileManagerGridView.AllowUserToAddRows = false;
            this.ProfileManagerGridView.AllowUserToResizeRows = false;
            this.ProfileManagerGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.ProfileManagerGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ProfileManagerGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ProfileManagerGridView.Location = new System.Drawing.Point(11, 11);
            this.ProfileManagerGridView.Margin = new System.Windows.Forms.Padding(2);
            this.ProfileManagerGridView.MultiSelect = false;
            this.ProfileManagerGridView.Name = "ProfileManagerGridView";
            this.ProfileManagerGridView.ReadOnly = true;
            this.ProfileManagerGridView.RowHeadersVisible = false;
            this.ProfileManagerGridView.RowHeadersWidth = 51;
            this.ProfileManagerGridView.RowTemplate.Height = 24;
            this.ProfileManagerGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ProfileManagerGridView.Size = new System.Drawing.Size(534, 360);
            this.ProfileManagerGridView.TabIndex = 0;
            this.ProfileManagerGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ProfileManagerGridView_CellDoubleClick);
            // 
            // Create_profile
            // 
            this.Create_profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Create_profile.Location = new System.Drawing.Point(558, 12);
            this.Create_profile.Margin = new System.Windows.Forms.Padding(2);
            this.Create_profile.Name = "Create_profile";
            this.Create_profile.Size = new System.Drawing.Size(90, 28);
            this.Create_profile.TabIndex = 1;
            this.Create_profile.Text = "&Add New";
            this.Create_profile.UseVisualStyleBackColor = true;
            this.Create_profile.Click += new System.EventHandler(this.Create_profile_Click);
            // 
            // save_as
            // 
            this.save_as.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.save_as.Location = new System.Drawing.Point(558, 45);
            this.save_as.Margin = new System.Windows.Forms.Padding(2);
            this.save_as.Name = "save_as";
            this.save_as.Size = new System.Drawing.Size(90, 28);
            this.save_as.TabIndex = 2;
            this.save_as.Text = "&Save As";
            this.save_as.UseVisualStyleBackColor = true;
            this.save_as.Click += new System.EventHandler(this.save_as_Click);
            // 
            // Edit_Profile
            // 
            this.Edit_Profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Edit_Profile.Location = new System.Drawing.Point(558, 78);
            this.Edit_Profile.Margin = new System.Windows.Forms.Padding(2);
            this.Edit_Profile.Name = "Edit_Profile";
            this.Edit_Profile.Size = new System.Drawing.Size(90, 28);
            this.Edit_Profile.TabIndex = 3;
            this.Edit_Profile.Text = "&Edit";
            this.Edit_Profile.UseVisualStyleBackColor = true;
            this.Edit_Profile.Click += new System.EventHandler(this.Edit_Profile_Click);
            // 
            // btnView
            // 
            this.btnView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnView.Location = new System.Drawing.Point(558, 110);
            this.btnView.Margin = new System.Windows.Forms.Padding(2);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(90, 28);
            this.btnView.TabIndex = 4;
            this.btnView.Text = "&View";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // Delete_profile
            // 
            this.Delete_profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Delete_profile.Location = new System.Drawing.Point(558, 142);
            this.Delete_profile.Margin = new System.Windows.Forms.Padding(2);
            this.Delete_profile.Name = "Delete_profile";
            this.Delete_profile.Size = new System.Drawing.Size(90, 28);
            this.Delete_profile.TabIndex = 5;
            this.Delete_profile.Text = "&Delete";
            this.Delete_profile.UseVisualStyleBackColor = true;
            this.Delete_profile.Click += new System.EventHandler(this.Delete_profile_Click);
            // 
            // Import_profile
            // 
            this.Import_profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Import_profile.Location = new System.Drawing.Point(558, 175);
            this.Import_profile.Margin = new System.Windows.Forms.Padding(2);
            this.Import_profile.Name = "Import_profile";
            this.Import_profile.Size = new System.Drawing.Size(90, 28);
            this.Import_profile.TabIndex = 6;
            this.Import_profile.Text = "&Import";
            this.Import_profile.UseVisualStyleBackColor = true;
            this.Import_profile.Click += new System.EventHandler(this.Import_profile_Click);
            // 
            // Export_profile
            // 
            this.Export_profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Export_profile.Location = new System.Drawing.Point(558, 208);
            this.Export_profile.Margin = new System.Windows.Forms.Padding(2);
            this.Export_profile.Name = "Export_profile";
            this.Export_profile.Size = new System.Drawing.Size(90, 28);
            this.Export_profile.TabIndex = 7;
            this.Export_profile.Text = "E&xport";
            this.Export_profile.UseVisualStyleBackColor = true;
            this.Export_profile.Click += new System.EventHandler(this.Export_profile_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnClose.Location = new System.Drawing.Point(558, 344);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.Close_Click);
            // 
            // EAProfileManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(659, 385);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.Export_profile);
            this.Controls.Add(this.Import_profile);
            this.Controls.Add(this.Delete_profile);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.Edit_Profile);
            this.Controls.Add(this.save_as);
            this.Controls.Add(this.Create_profile);
            this.Controls.Add(this.ProfileManagerGridView);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EAProfileManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Profile Manager";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.EAProfileManager_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.ProfileManagerGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
