/*
 * Backup settings dialog shown before a sync: it proposes a backup file beside the document being
 * synced, lets the user browse for another, and on Apply hands the chosen path and the checkbox
 * state to Session. The constructor fills the read-only text box with a free name from
 * GetUniqueName and remembers the source's folder for the Save dialog. Browse filters by the
 * source's kind, workbook or Visio drawing, and rejects a pick that isFileOpen finds in use. Apply
 * runs Validation, then a write probe, and only then closes with DialogResult.OK; Cancel and
 * Escape close with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    public class SyncDocumentSavePath : Form
    {
        /// <summary>
        /// Full path of the document being synced. Validation rejects it when empty or when the
        /// backup equals it, and its extension picks the Save dialog's title, filter and default
        /// extension.
        /// </summary>
        string originalpath;
        /// <summary>
        /// Folder of the default path and the Save dialog's starting folder; it stays empty when
        /// the constructor gets an empty path.
        /// </summary>
        string path = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblSynctitle;
        private System.Windows.Forms.Label lblFilepath;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox FileNameTextBox;
        private System.Windows.Forms.CheckBox Syncchkbox;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lbloutputfile;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// isEnable only decides whether the user may change the checkbox; the box starts checked
        /// either way.
        /// </summary>
        public SyncDocumentSavePath(bool isEnable, string defaultPath)
        {
            this.originalpath = defaultPath;
            InitializeComponent();
            if (defaultPath != "")
            {
                var getFileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(defaultPath);
                System.IO.FileInfo input = new System.IO.FileInfo(defaultPath);
                path = input.Directory.ToString();
                // Proposes a name that does not exist yet: for C:\Docs\Plan.vsdx, if that file
                // exists the box shows C:\Docs\Plan(1).vsdx, or Plan(2).vsdx if that exists too.
                FileNameTextBox.Text = GetUniqueName(defaultPath);

            }
            Syncchkbox.Checked = true;
            Syncchkbox.Enabled = isEnable;
        }

        /// <summary>
        /// Sync has already in use by Visio; a workbook (the Excel add-in's) is in use when it
        /// cannot be opened alone.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool isFileOpen(string filePath)
        {
            if (IsWorkbook(filePath))
            {
                // An exclusive read-write open succeeds only if no other process holds the file. A
                // missing file counts as not open, and any other IO error counts as open and also
                // clears the text box.
                try { using (new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) return false; }
                catch (FileNotFoundException) { return false; }
                catch (IOException) { FileNameTextBox.Text = ""; return true; }
            }
            try
            {
                // Try to access the full visio file
                Microsoft.Office.Interop.Visio.Application visioapp = null;
                try
                {
                    visioapp = new Microsoft.Office.Interop.Visio.Application();
                    visioapp.Visible = false;
                    // The file is opened read-only in a hidden Visio instance and closed at once;
                    // reaching the return means Visio could open it, so it is reported as not in
                    // use.
                    visioapp.Documents.OpenEx(filePath, (short)Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenRO).Close();
                    visioapp.Quit();
                    return false;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // Only these two message texts are read as in use; any other COM error is
                    // rethrown to the outer catch below.
                    if (ex.Message.Contains("being used by another process") || ex.Message.Contains("is already open"))
                    {
                        FileNameTextBox.Text = "";
                        return true;
                    }
                    else
                        throw;
                }
                finally
                {
                    // Runs on every exit path, so the hidden instance is asked to quit and its COM
                    // reference released even after a return or rethrow; a failing Quit is only
                    // logged.
                    if (visioapp != null)
                    {
                        try
                        {
                            visioapp.Quit();
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                        if (System.Runtime.InteropServices.Marshal.IsComObject(visioapp)) System.Runtime.InteropServices.Marshal.ReleaseComObject(visioapp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every other failure lands here, including rethrown COM errors. A message
                // starting "Could not find file" means not open; any other message clears the text
                // box and reports the file as open.
                ErrorLogs.LogException(ex);
                if (ex.Message.StartsWith("Could not find file"))
                {
                    return false;
                }
                else if (ex.Message.StartsWith("The process cannot access the file"))
                {
                    var value = ex.Message.EndsWith("because it is being used by another process");
                    FileNameTextBox.Text = "";
                    return true;
                }
                FileNameTextBox.Text = "";
                return true;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                var backupdoc = new SaveFileDialog();
                if (path != "")
                {
                    backupdoc.InitialDirectory = System.IO.Path.GetFullPath(path);
                    backupdoc.RestoreDirectory = true;
                }
                // The backup is of the document's kind: a Visio drawing, or the Excel add-in's workbook.
                backupdoc.Title = IsWorkbook(originalpath) ? "Save Excel Workbook" : "Save Visio Document";
                backupdoc.Filter = IsWorkbook(originalpath) ? "Excel Workbooks (*.xlsx)|*.xlsx" : "Visio Documents (*.vsd, *.vsdx)|*.vsd;*.vsdx";
                backupdoc.DefaultExt = IsWorkbook(originalpath) ? "xlsx" : "vsdx";
                if (backupdoc.ShowDialog() == DialogResult.OK)
                {
                    // The pick is accepted only when isFileOpen reports it free. When it reports
                    // the file in use, it has already cleared the text box, so the user must
                    // browse again.
                    if (!isFileOpen(backupdoc.FileName.ToString()))
                    {
                        FileNameTextBox.Text = backupdoc.FileName.ToString();
                    }
                    else
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CLOSE_FILE"), Session.ProductName);
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }


        /// <summary>
        /// Decides by extension alone, ignoring case: Plan.XLSX counts as a workbook, while
        /// Plan.xls and a null path do not.
        /// </summary>
        private static bool IsWorkbook(string filePath) => System.IO.Path.GetExtension(filePath ?? "").ToLowerInvariant() == ".xlsx";


        /// <summary>
        /// Checks run in order and stop at the first failure, each with its own message: no source
        /// document, no backup path, then a backup path exactly equal to the source path.
        /// </summary>
        public bool Validation()
        {
            if (originalpath == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_DOC"), Session.ProductName);
                return false;
            }
            else
            {
                if (FileNameTextBox.Text == "")
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_BACKUP_DOC"), Session.ProductName);
                    return false;
                }
                else
                {
                    if (FileNameTextBox.Text == originalpath)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_ERROR_BACKUP_DOCUMENT"), Session.ProductName);
                        return false;
                    }
                }
            }

            // With the checkbox cleared, the source must also be free: opening it with
            // FileShare.None fails while another process holds it, and the user is asked to close
            // it.
            if (!Syncchkbox.Checked)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(originalpath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CLOSE_BACKUP_DOC"), Session.ProductName);
                    return false;
                }
            }
            return true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (Validation())
            {
                // Session receives the path and checkbox state before the probes below, so they
                // are already set even if a probe fails and the dialog stays open.
                Session.syncFilePath = FileNameTextBox.Text;
                Session.writeGuidinBackupDocument = Syncchkbox.Checked;
                try
                {
                    // Checked with no file at the target: creating and at once deleting it shows a
                    // file can be made there without leaving one behind. Unchecked: opening the
                    // existing source for writing shows it can be written. A failure in either
                    // shows the exception text and keeps the dialog open.
                    if (Syncchkbox.Checked && !File.Exists(FileNameTextBox.Text))
                    {
                        File.Create(FileNameTextBox.Text).Close();
                        File.Delete(FileNameTextBox.Text);
                    }
                    else if (!Syncchkbox.Checked && File.Exists(originalpath))
                    {
                        File.OpenWrite(originalpath).Close();
                    }
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message + "Select valid accessible BackUp document", Session.ProductName);
                }
            }
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Escape is caught before any control sees it and closes with Cancel, like the Cancel
        /// button.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // keyData gives you the actual key pressed, and the modifiers
            if (keyData == Keys.Escape)
            {
                // Close the form on escape key press 
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return true; // indicate that you handled this keystroke
            }

            // Call the base class 
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void SyncDocumentSavePath_Load(object sender, EventArgs e)
        {
            SetLanguageDefaults();
        }

        private void SetLanguageDefaults()
        {
            lblSynctitle.Text = LanguageUtilities.GetStringValue("lbl_CREATE_BACKUP_BEFORE_SYNC");
            lblFilepath.Text = LanguageUtilities.GetStringValue("lbl_LOCATION_FOR_BACKUPFILE");
            Syncchkbox.Text = LanguageUtilities.GetStringValue("CHECKBOX_WRITE_SYNC_GUID_IN_BACKUPDOCUMENT");
            btnApply.Text = LanguageUtilities.GetStringValue("BTN_APPLY");
            btnClose.Text = LanguageUtilities.GetStringValue("CANCEL");
            this.Text = LanguageUtilities.GetStringValue("FORM_BACKUP_DOCUMNET_SETTINGS_TITLE");
            buttonBrowse.Text = LanguageUtilities.GetStringValue("BROWSE");
            lbloutputfile.Text = LanguageUtilities.GetStringValue("LBL_WRITE_SYNC_GUID_IN_BACKUPDOCUMENT_NOTE");
        }

        private void SyncDocumentSavePath_HelpButtonClicked(object sender, EventArgs e)
        {
            try
            {
                EAWI.DoHelp("index.html#VisioSync");
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNABLE_TO_OPEN_HELP"), Session.ProductName);
            }
        }

        /// <summary>
        /// Get Unique Name, if name already exists increment Number
        /// </summary>
        public static string GetUniqueName(string fullPath)
        {
            int count = 1;

            string fileNameOnly = Path.GetFileNameWithoutExtension(fullPath);
            string extension = Path.GetExtension(fullPath);
            string path = Path.GetDirectoryName(fullPath);
            string newFullPath = fullPath;
            int pathexceedlength = 225;

            while (File.Exists(newFullPath))
            {
                string tempFileName = string.Format("{0}({1})", fileNameOnly, count++);
                newFullPath = Path.Combine(path, tempFileName + extension);
                // A candidate longer than the limit has its base name cut by the excess and takes
                // the next number: with count 1, a 230-character candidate loses 5 characters and
                // comes back as name(2), because count was already raised. The shortened base name
                // is kept for later rounds.
                if (newFullPath.Length > pathexceedlength)
                {
                    var length = newFullPath.Length - pathexceedlength;
                    fileNameOnly = fileNameOnly.Substring(0, fileNameOnly.Length - length);
                    tempFileName = string.Format("{0}({1})", fileNameOnly, count++);
                    newFullPath = Path.Combine(path, tempFileName + extension);
                }
            }
            return newFullPath;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The texts set here are replaced by SetLanguageDefaults on Load, and
        /// FileNameTextBox is read-only, so its path comes only from the constructor or from
        /// Browse.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncDocumentSavePath));
            this.lblSynctitle = new System.Windows.Forms.Label();
            this.lblFilepath = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.FileNameTextBox = new System.Windows.Forms.TextBox();
            this.Syncchkbox = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.lbloutputfile = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSynctitle
            // 
            this.lblSynctitle.AutoSize = true;
            this.lblSynctitle.Location = new System.Drawing.Point(16, 15);
            this.lblSynctitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSynctitle.Name = "lblSynctitle";
            this.lblSynctitle.Size = new System.Drawing.Size(330, 16);
            this.lblSynctitle.TabIndex = 2;
            this.lblSynctitle.Text = "Do you want to create a backup before synchronizing ?";
            // 
            // lblFilepath
            // 
            this.lblFilepath.AutoSize = true;
            this.lblFilepath.Location = new System.Drawing.Point(72, 49);
            this.lblFilepath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFilepath.Name = "lblFilepath";
            this.lblFilepath.Size = new System.Drawing.Size(150, 16);
            this.lblFilepath.TabIndex = 3;
            this.lblFilepath.Text = "Location for backup file :";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(391, 68);
            this.buttonBrowse.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(97, 27);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "&Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // FileNameTextBox
            // 
            this.FileNameTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.FileNameTextBox.Location = new System.Drawing.Point(76, 69);
            this.FileNameTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox.Name = "FileNameTextBox";
            this.FileNameTextBox.ReadOnly = true;
            this.FileNameTextBox.Size = new System.Drawing.Size(299, 22);
            this.FileNameTextBox.TabIndex = 0;
            // 
            // Syncchkbox
            // 
            this.Syncchkbox.AutoSize = true;
            this.Syncchkbox.Location = new System.Drawing.Point(13, 20);
            this.Syncchkbox.Margin = new System.Windows.Forms.Padding(4);
            this.Syncchkbox.Name = "Syncchkbox";
            this.Syncchkbox.Size = new System.Drawing.Size(243, 20);
            this.Syncchkbox.TabIndex = 2;
            this.Syncchkbox.Text = "Write sync guid in backup document";
            this.Syncchkbox.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(391, 258);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(97, 27);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "&Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(266, 258);
            this.btnApply.Margin = new System.Windows.Forms.Padding(4);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(97, 27);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lbloutputfile
            // 
            this.lbloutputfile.Location = new System.Drawing.Point(9, 62);
            this.lbloutputfile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbloutputfile.Name = "lbloutputfile";
            this.lbloutputfile.Size = new System.Drawing.Size(508, 47);
            this.lbloutputfile.TabIndex = 31;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lbloutputfile);
            this.panel2.Controls.Add(this.Syncchkbox);
            this.panel2.Location = new System.Drawing.Point(41, 114);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(531, 120);
            this.panel2.TabIndex = 33;
            // 
            // SyncDocumentSavePath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(636, 298);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.FileNameTextBox);
            this.Controls.Add(this.lblFilepath);
            this.Controls.Add(this.lblSynctitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncDocumentSavePath";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup Documnet settings";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.SyncDocumentSavePath_HelpButtonClicked);
            this.Load += new System.EventHandler(this.SyncDocumentSavePath_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
