namespace EAWIPpt
{
    partial class ContextMenuForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContextMenuForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ImageFormatCombobox = new System.Windows.Forms.ComboBox();
            this.lblImageformat = new System.Windows.Forms.Label();
            this.StyleFormatComboBox = new System.Windows.Forms.ComboBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chkIncludeSubElements = new System.Windows.Forms.CheckBox();
            this.chkIncludeSubPackage = new System.Windows.Forms.CheckBox();
            this.lblDropas = new System.Windows.Forms.Label();
            this.ContentFormatComboBox = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpElementprop = new System.Windows.Forms.GroupBox();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.btnAddCustomTag = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.selectedColumnCheckBoxList = new System.Windows.Forms.CheckedListBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grpElementprop.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ImageFormatCombobox);
            this.groupBox1.Controls.Add(this.lblImageformat);
            this.groupBox1.Controls.Add(this.StyleFormatComboBox);
            this.groupBox1.Controls.Add(this.lblFormat);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.chkIncludeSubElements);
            this.groupBox1.Controls.Add(this.chkIncludeSubPackage);
            this.groupBox1.Controls.Add(this.lblDropas);
            this.groupBox1.Controls.Add(this.ContentFormatComboBox);
            this.groupBox1.Location = new System.Drawing.Point(13, 23);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(342, 213);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            // 
            // ImageFormatCombobox
            // 
            this.ImageFormatCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ImageFormatCombobox.FormattingEnabled = true;
            this.ImageFormatCombobox.Items.AddRange(new object[] {
            ".svg",
            ".jpg",
            ".png",
            ".bmp",
            ".gif"});
            this.ImageFormatCombobox.Location = new System.Drawing.Point(173, 124);
            this.ImageFormatCombobox.Name = "ImageFormatCombobox";
            this.ImageFormatCombobox.Size = new System.Drawing.Size(152, 24);
            this.ImageFormatCombobox.TabIndex = 24;
            this.ImageFormatCombobox.Visible = false;
            // 
            // lblImageformat
            // 
            this.lblImageformat.AutoSize = true;
            this.lblImageformat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageformat.Location = new System.Drawing.Point(53, 125);
            this.lblImageformat.Name = "lblImageformat";
            this.lblImageformat.Size = new System.Drawing.Size(100, 18);
            this.lblImageformat.TabIndex = 23;
            this.lblImageformat.Text = "Image Format";
            this.lblImageformat.Visible = false;
            // 
            // StyleFormatComboBox
            // 
            this.StyleFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.StyleFormatComboBox.FormattingEnabled = true;
            this.StyleFormatComboBox.Location = new System.Drawing.Point(173, 83);
            this.StyleFormatComboBox.Name = "StyleFormatComboBox";
            this.StyleFormatComboBox.Size = new System.Drawing.Size(148, 24);
            this.StyleFormatComboBox.TabIndex = 22;
            this.StyleFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.StyleFormatComboBox_SelectedIndexChanged);
            // 
            // lblFormat
            // 
            this.lblFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormat.Location = new System.Drawing.Point(87, 83);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(75, 28);
            this.lblFormat.TabIndex = 21;
            this.lblFormat.Text = "Format as";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::EAWIPpt.Properties.Resources.EA_to_PPT;
            this.pictureBox1.Location = new System.Drawing.Point(18, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(62, 67);
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // 
            // chkIncludeSubElements
            // 
            this.chkIncludeSubElements.AutoSize = true;
            this.chkIncludeSubElements.Location = new System.Drawing.Point(15, 162);
            this.chkIncludeSubElements.Margin = new System.Windows.Forms.Padding(4);
            this.chkIncludeSubElements.Name = "chkIncludeSubElements";
            this.chkIncludeSubElements.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeSubElements.TabIndex = 19;
            this.chkIncludeSubElements.UseVisualStyleBackColor = true;
            // 
            // chkIncludeSubPackage
            // 
            this.chkIncludeSubPackage.AutoSize = true;
            this.chkIncludeSubPackage.Location = new System.Drawing.Point(15, 124);
            this.chkIncludeSubPackage.Margin = new System.Windows.Forms.Padding(4);
            this.chkIncludeSubPackage.Name = "chkIncludeSubPackage";
            this.chkIncludeSubPackage.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeSubPackage.TabIndex = 18;
            this.chkIncludeSubPackage.UseVisualStyleBackColor = true;
            // 
            // lblDropas
            // 
            this.lblDropas.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDropas.Location = new System.Drawing.Point(87, 37);
            this.lblDropas.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDropas.Name = "lblDropas";
            this.lblDropas.Size = new System.Drawing.Size(75, 24);
            this.lblDropas.TabIndex = 0;
            this.lblDropas.Text = "Drop As";
            // 
            // ContentFormatComboBox
            // 
            this.ContentFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ContentFormatComboBox.FormattingEnabled = true;
            this.ContentFormatComboBox.Location = new System.Drawing.Point(173, 36);
            this.ContentFormatComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.ContentFormatComboBox.Name = "ContentFormatComboBox";
            this.ContentFormatComboBox.Size = new System.Drawing.Size(148, 24);
            this.ContentFormatComboBox.TabIndex = 17;
            this.ContentFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.ContentFormatComboBox_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(255, 258);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(147, 260);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 28);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // grpElementprop
            // 
            this.grpElementprop.BackColor = System.Drawing.SystemColors.Window;
            this.grpElementprop.Controls.Add(this.chkAll);
            this.grpElementprop.Controls.Add(this.btnAddCustomTag);
            this.grpElementprop.Controls.Add(this.btnUp);
            this.grpElementprop.Controls.Add(this.btnDown);
            this.grpElementprop.Controls.Add(this.selectedColumnCheckBoxList);
            this.grpElementprop.Location = new System.Drawing.Point(372, 23);
            this.grpElementprop.Margin = new System.Windows.Forms.Padding(4);
            this.grpElementprop.Name = "grpElementprop";
            this.grpElementprop.Padding = new System.Windows.Forms.Padding(4);
            this.grpElementprop.Size = new System.Drawing.Size(368, 265);
            this.grpElementprop.TabIndex = 15;
            this.grpElementprop.TabStop = false;
            this.grpElementprop.Text = "Columns to insert in Table";
            // 
            // chkAll
            // 
            this.chkAll.AutoSize = true;
            this.chkAll.BackColor = System.Drawing.Color.White;
            this.chkAll.Location = new System.Drawing.Point(9, 22);
            this.chkAll.Margin = new System.Windows.Forms.Padding(4);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(88, 21);
            this.chkAll.TabIndex = 14;
            this.chkAll.Text = "Select All";
            this.chkAll.UseVisualStyleBackColor = false;
            this.chkAll.Click += new System.EventHandler(this.chkAll_Click);
            // 
            // btnAddCustomTag
            // 
            this.btnAddCustomTag.Location = new System.Drawing.Point(128, 18);
            this.btnAddCustomTag.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddCustomTag.Name = "btnAddCustomTag";
            this.btnAddCustomTag.Size = new System.Drawing.Size(146, 28);
            this.btnAddCustomTag.TabIndex = 13;
            this.btnAddCustomTag.Text = "Add Custom Tag";
            this.btnAddCustomTag.UseVisualStyleBackColor = true;
            this.btnAddCustomTag.Click += new System.EventHandler(this.btnAddCustomTag_Click);
            // 
            // btnUp
            // 
            this.btnUp.Image = global::EAWIPpt.Properties.Resources.arrow_up;
            this.btnUp.Location = new System.Drawing.Point(296, 18);
            this.btnUp.Margin = new System.Windows.Forms.Padding(4);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(29, 28);
            this.btnUp.TabIndex = 16;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Image = global::EAWIPpt.Properties.Resources.arrow_down;
            this.btnDown.Location = new System.Drawing.Point(333, 18);
            this.btnDown.Margin = new System.Windows.Forms.Padding(4);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(29, 28);
            this.btnDown.TabIndex = 17;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // selectedColumnCheckBoxList
            // 
            this.selectedColumnCheckBoxList.BackColor = System.Drawing.Color.White;
            this.selectedColumnCheckBoxList.CheckOnClick = true;
            this.selectedColumnCheckBoxList.FormattingEnabled = true;
            this.selectedColumnCheckBoxList.HorizontalScrollbar = true;
            this.selectedColumnCheckBoxList.Location = new System.Drawing.Point(14, 51);
            this.selectedColumnCheckBoxList.Margin = new System.Windows.Forms.Padding(4);
            this.selectedColumnCheckBoxList.Name = "selectedColumnCheckBoxList";
            this.selectedColumnCheckBoxList.Size = new System.Drawing.Size(348, 191);
            this.selectedColumnCheckBoxList.TabIndex = 15;
            this.selectedColumnCheckBoxList.SelectedIndexChanged += new System.EventHandler(this.selectedColumnCheckBoxList_SelectedIndexChanged);
            // 
            // ContextMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(363, 299);
            this.Controls.Add(this.grpElementprop);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContextMenuForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Type";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.ContextMenuForm_HelpButtonClicked_1);
            this.Load += new System.EventHandler(this.ContextMenuForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grpElementprop.ResumeLayout(false);
            this.grpElementprop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkIncludeSubElements;
        private System.Windows.Forms.CheckBox chkIncludeSubPackage;
        private System.Windows.Forms.Label lblDropas;
        private System.Windows.Forms.ComboBox ContentFormatComboBox;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox grpElementprop;
        private System.Windows.Forms.CheckBox chkAll;
        private System.Windows.Forms.Button btnAddCustomTag;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.CheckedListBox selectedColumnCheckBoxList;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.ComboBox StyleFormatComboBox;
        private System.Windows.Forms.ComboBox ImageFormatCombobox;
        private System.Windows.Forms.Label lblImageformat;
    }
}
