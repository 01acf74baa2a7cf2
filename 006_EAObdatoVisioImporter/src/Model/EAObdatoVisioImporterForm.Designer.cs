namespace EAObdatoVisioImporter.Model
{
    partial class EAObdatoVisioImporterForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EAObdatoVisioImporterForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.ddlProfile = new System.Windows.Forms.ComboBox();
            this.lblProfile = new System.Windows.Forms.Label();
            this.chkskipUnmappedObjects = new System.Windows.Forms.CheckBox();
            this.chkEnableSync = new System.Windows.Forms.CheckBox();
            this.lblPackage = new System.Windows.Forms.Label();
            this.lblDiagram = new System.Windows.Forms.Label();
            this.lblDocument = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.MultiSelectCombo = new System.Windows.Forms.ComboBox();
            this.txtPackName = new System.Windows.Forms.TextBox();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.chkWriteLog = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.PreviewtreeView = new System.Windows.Forms.TreeView();
            this.Previewbtn = new System.Windows.Forms.Button();
            this.Imrtbtn = new System.Windows.Forms.Button();
            this.Clsbtn = new System.Windows.Forms.Button();
            this.ElementIconimagelist = new System.Windows.Forms.ImageList(this.components);
            this.Profilebtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnAddNew);
            this.groupBox1.Controls.Add(this.ddlProfile);
            this.groupBox1.Controls.Add(this.lblProfile);
            this.groupBox1.Controls.Add(this.chkskipUnmappedObjects);
            this.groupBox1.Controls.Add(this.chkEnableSync);
            this.groupBox1.Controls.Add(this.lblPackage);
            this.groupBox1.Controls.Add(this.lblDiagram);
            this.groupBox1.Controls.Add(this.lblDocument);
            this.groupBox1.Controls.Add(this.browsebutton);
            this.groupBox1.Controls.Add(this.MultiSelectCombo);
            this.groupBox1.Controls.Add(this.txtPackName);
            this.groupBox1.Controls.Add(this.txtFileName);
            this.groupBox1.Controls.Add(this.chkWriteLog);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(619, 231);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(530, 62);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(73, 27);
            this.btnAddNew.TabIndex = 15;
            this.btnAddNew.Text = "&Add New";
            this.btnAddNew.UseVisualStyleBackColor = true;
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // ddlProfile
            // 
            this.ddlProfile.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ddlProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlProfile.FormattingEnabled = true;
            this.ddlProfile.Location = new System.Drawing.Point(153, 62);
            this.ddlProfile.Name = "ddlProfile";
            this.ddlProfile.Size = new System.Drawing.Size(360, 24);
            this.ddlProfile.TabIndex = 14;
            this.ddlProfile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ddlProfile_DrawItem);
            this.ddlProfile.DropDown += new System.EventHandler(this.ddlProfile_DropDown);
            this.ddlProfile.SelectedIndexChanged += new System.EventHandler(this.ddlProfile_SelectedIndexChanged);
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(18, 66);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(48, 17);
            this.lblProfile.TabIndex = 13;
            this.lblProfile.Text = "Profile";
            // 
            // chkskipUnmappedObjects
            // 
            this.chkskipUnmappedObjects.AutoSize = true;
            this.chkskipUnmappedObjects.Location = new System.Drawing.Point(19, 201);
            this.chkskipUnmappedObjects.Name = "chkskipUnmappedObjects";
            this.chkskipUnmappedObjects.Size = new System.Drawing.Size(271, 21);
            this.chkskipUnmappedObjects.TabIndex = 12;
            this.chkskipUnmappedObjects.Text = "Skip Unmapped Objects During Import";
            this.chkskipUnmappedObjects.UseVisualStyleBackColor = true;
            this.chkskipUnmappedObjects.CheckedChanged += new System.EventHandler(this.chkskipUnmappedObjects_CheckedChanged);
            // 
            // chkEnableSync
            // 
            this.chkEnableSync.AutoSize = true;
            this.chkEnableSync.Location = new System.Drawing.Point(357, 172);
            this.chkEnableSync.Name = "chkEnableSync";
            this.chkEnableSync.Size = new System.Drawing.Size(179, 21);
            this.chkEnableSync.TabIndex = 11;
            this.chkEnableSync.Text = "Enable Synchronization";
            this.chkEnableSync.UseVisualStyleBackColor = false;
            this.chkEnableSync.CheckedChanged += new System.EventHandler(this.chkEnableSync_CheckedChanged);
            // 
            // lblPackage
            // 
            this.lblPackage.AutoSize = true;
            this.lblPackage.Location = new System.Drawing.Point(18, 140);
            this.lblPackage.Name = "lblPackage";
            this.lblPackage.Size = new System.Drawing.Size(67, 17);
            this.lblPackage.TabIndex = 10;
            this.lblPackage.Text = "Package ";
            // 
            // lblDiagram
            // 
            this.lblDiagram.AutoSize = true;
            this.lblDiagram.Location = new System.Drawing.Point(18, 101);
            this.lblDiagram.Name = "lblDiagram";
            this.lblDiagram.Size = new System.Drawing.Size(61, 17);
            this.lblDiagram.TabIndex = 9;
            this.lblDiagram.Text = "Diagram";
            // 
            // lblDocument
            // 
            this.lblDocument.AutoSize = true;
            this.lblDocument.Location = new System.Drawing.Point(16, 22);
            this.lblDocument.Name = "lblDocument";
            this.lblDocument.Size = new System.Drawing.Size(131, 17);
            this.lblDocument.TabIndex = 8;
            this.lblDocument.Text = "Document to Import";
            // 
            // browsebutton
            // 
            this.browsebutton.Location = new System.Drawing.Point(528, 16);
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.Size = new System.Drawing.Size(75, 30);
            this.browsebutton.TabIndex = 7;
            this.browsebutton.Text = "&Browse";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += new System.EventHandler(this.browsebutton_Click);
            // 
            // MultiSelectCombo
            // 
            this.MultiSelectCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.MultiSelectCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MultiSelectCombo.FormattingEnabled = true;
            this.MultiSelectCombo.Location = new System.Drawing.Point(153, 98);
            this.MultiSelectCombo.Name = "MultiSelectCombo";
            this.MultiSelectCombo.Size = new System.Drawing.Size(360, 24);
            this.MultiSelectCombo.TabIndex = 6;
            this.MultiSelectCombo.TextChanged += new System.EventHandler(this.MultiSelectCombo_TextChanged);
            this.MultiSelectCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MultiSelectCombo_KeyPress);
            this.MultiSelectCombo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MultiSelectCombo_MouseDown);
            // 
            // txtPackName
            // 
            this.txtPackName.Location = new System.Drawing.Point(153, 137);
            this.txtPackName.Name = "txtPackName";
            this.txtPackName.Size = new System.Drawing.Size(360, 23);
            this.txtPackName.TabIndex = 5;
            this.txtPackName.Text = " New Package";
            this.txtPackName.TextChanged += new System.EventHandler(this.txtPackName_TextChanged);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(153, 22);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(360, 23);
            this.txtFileName.TabIndex = 4;
            // 
            // chkWriteLog
            // 
            this.chkWriteLog.AutoSize = true;
            this.chkWriteLog.Location = new System.Drawing.Point(19, 172);
            this.chkWriteLog.Name = "chkWriteLog";
            this.chkWriteLog.Size = new System.Drawing.Size(117, 21);
            this.chkWriteLog.TabIndex = 3;
            this.chkWriteLog.Text = "Write Log File";
            this.chkWriteLog.UseVisualStyleBackColor = true;
            this.chkWriteLog.CheckedChanged += new System.EventHandler(this.chkWriteLog_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelStatus);
            this.groupBox2.Controls.Add(this.PreviewtreeView);
            this.groupBox2.Location = new System.Drawing.Point(7, 249);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(624, 257);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Preview Document Content";
            // 
            // labelStatus
            // 
            this.labelStatus.BackColor = System.Drawing.Color.Lavender;
            this.labelStatus.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelStatus.Location = new System.Drawing.Point(24, 109);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(545, 44);
            this.labelStatus.TabIndex = 1;
            this.labelStatus.Text = "...";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelStatus.Visible = false;
            // 
            // PreviewtreeView
            // 
            this.PreviewtreeView.Location = new System.Drawing.Point(12, 22);
            this.PreviewtreeView.Name = "PreviewtreeView";
            this.PreviewtreeView.ShowNodeToolTips = true;
            this.PreviewtreeView.Size = new System.Drawing.Size(599, 221);
            this.PreviewtreeView.TabIndex = 0;
            // 
            // Previewbtn
            // 
            this.Previewbtn.Location = new System.Drawing.Point(316, 512);
            this.Previewbtn.Name = "Previewbtn";
            this.Previewbtn.Size = new System.Drawing.Size(87, 27);
            this.Previewbtn.TabIndex = 2;
            this.Previewbtn.Text = "&Preview";
            this.Previewbtn.UseVisualStyleBackColor = true;
            this.Previewbtn.Click += new System.EventHandler(this.Previewbtn_Click);
            // 
            // Imrtbtn
            // 
            this.Imrtbtn.Location = new System.Drawing.Point(433, 512);
            this.Imrtbtn.Name = "Imrtbtn";
            this.Imrtbtn.Size = new System.Drawing.Size(87, 29);
            this.Imrtbtn.TabIndex = 3;
            this.Imrtbtn.Text = "&Import";
            this.Imrtbtn.UseVisualStyleBackColor = true;
            this.Imrtbtn.Click += new System.EventHandler(this.Imrtbtn_Click);
            // 
            // Clsbtn
            // 
            this.Clsbtn.Location = new System.Drawing.Point(544, 511);
            this.Clsbtn.Name = "Clsbtn";
            this.Clsbtn.Size = new System.Drawing.Size(87, 28);
            this.Clsbtn.TabIndex = 4;
            this.Clsbtn.Text = "&Close";
            this.Clsbtn.UseVisualStyleBackColor = true;
            this.Clsbtn.Click += new System.EventHandler(this.Clsbtn_Click);
            // 
            // ElementIconimagelist
            // 
            this.ElementIconimagelist.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ElementIconimagelist.ImageSize = new System.Drawing.Size(16, 16);
            this.ElementIconimagelist.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // Profilebtn
            // 
            this.Profilebtn.Location = new System.Drawing.Point(19, 512);
            this.Profilebtn.Name = "Profilebtn";
            this.Profilebtn.Size = new System.Drawing.Size(87, 27);
            this.Profilebtn.TabIndex = 5;
            this.Profilebtn.Text = "Profile";
            this.Profilebtn.UseVisualStyleBackColor = true;
            this.Profilebtn.Click += new System.EventHandler(this.Profilebtn_Click);
            // 
            // EAObdatoVisioImporterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(643, 553);
            this.Controls.Add(this.Profilebtn);
            this.Controls.Add(this.Clsbtn);
            this.Controls.Add(this.Imrtbtn);
            this.Controls.Add(this.Previewbtn);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EAObdatoVisioImporterForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Visio Document";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.EAObdatoVisioImporterForm_HelpButtonClicked);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkWriteLog;
        private System.Windows.Forms.Button browsebutton;
        private System.Windows.Forms.ComboBox MultiSelectCombo;
        private System.Windows.Forms.TextBox txtPackName;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.TreeView PreviewtreeView;
        private System.Windows.Forms.Button Previewbtn;
        private System.Windows.Forms.Button Imrtbtn;
        private System.Windows.Forms.Button Clsbtn;
        private System.Windows.Forms.Label lblPackage;
        private System.Windows.Forms.Label lblDiagram;
        private System.Windows.Forms.Label lblDocument;
        private System.Windows.Forms.ImageList ElementIconimagelist;
        private System.Windows.Forms.CheckBox chkEnableSync;
        private System.Windows.Forms.Button Profilebtn;
        private System.Windows.Forms.CheckBox chkskipUnmappedObjects;
        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.ComboBox ddlProfile;
    }
}
