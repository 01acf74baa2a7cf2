using EAObdatoVisioImporter.Common;
using System;
using System.IO;
using System.Windows.Forms;

namespace EAObdatoVisioImporter.Model
{
    /// <summary>
    /// Asks for the name of a copy of a profile (Profile Manager, Save As). BPMNSave holds the
    /// trimmed name; read it only when Result is true (Save passed validation).
    /// </summary>
    public class EAObdatoBPMNSaveAs : Form
    {
        public string BPMNSave;
        public bool Result;
        /// <summary>The profile folders and the product of the manager that opens the form.</summary>
        public string VisioProfileDirPath = Session.VisioProfileDirPath, UVisioProfileDirPath = Session.UVisioProfileDirPath, Product = Session.ProductName;

        private Label lblName;
        private TextBox txtName;
        private Button btnAdd;
        private Button btnCancel;

        public EAObdatoBPMNSaveAs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The checks run in this order: empty name, then an existing file in either profile
        /// folder, then illegal file-name characters. Only the last two clear the text box.
        /// </summary>
        public bool validation(string name)
        {
            try
            {
                if (name == string.Empty)
                {
                    EAVI.CallMessage(Product, LanguageUtilities.GetStringValue("NOTIFY_NAME"), MessageBoxButtons.OK);
                    return false;
                }
                // The name is appended straight to each folder path, so both paths must end with a
                // directory separator.
                if (File.Exists(VisioProfileDirPath + name + Session.ProfileFileExtension) || File.Exists(UVisioProfileDirPath + name + Session.ProfileFileExtension))
                {
                    EAVI.CallMessage(Product, "Profile name '" + name + "' already exists!", MessageBoxButtons.OK);
                    txtName.Text = string.Empty;
                    return false;
                }
                // This runs after the existence check, so a name with these characters has already
                // been passed to File.Exists.
                if (name.IndexOfAny(new char[] { ':', '*', '?', '\"', '<', '>', '|', '/', '\\' }) != -1)
                {
                    EAVI.CallMessage(Product, "Unable to Save '" + name + "'.", MessageBoxButtons.OK);
                    txtName.Text = string.Empty;
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
                return true;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Only spaces are trimmed. The same trimmed text is validated and then stored.
                if (this.validation(txtName.Text.TrimStart(' ').TrimEnd(' ')))
                {
                    BPMNSave = txtName.Text.TrimStart(' ').TrimEnd(' ');
                    // Result is set before Close, so the caller can read it once the form has
                    // closed.
                    Result = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Cancel leaves Result false and BPMNSave unset.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// AcceptButton makes Enter run Save, and CancelButton makes Escape run Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new Label { Text = "Profile Name:", Location = new System.Drawing.Point(12, 18), Size = new System.Drawing.Size(90, 20) };
            this.txtName = new TextBox { Location = new System.Drawing.Point(105, 15), Size = new System.Drawing.Size(230, 22) };
            this.btnAdd = new Button { Text = "&Save", Location = new System.Drawing.Point(179, 50), Size = new System.Drawing.Size(75, 25) };
            this.btnCancel = new Button { Text = "&Cancel", Location = new System.Drawing.Point(260, 50), Size = new System.Drawing.Size(75, 25) };
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.Controls.AddRange(new Control[] { lblName, txtName, btnAdd, btnCancel });
            this.AcceptButton = btnAdd;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(347, 87);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Save As";
        }
    }
}
