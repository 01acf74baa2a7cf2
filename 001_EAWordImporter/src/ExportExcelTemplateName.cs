using System;
using System.IO;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Asks for the name of an export template. The caller sets
    /// ExportExcelTemplateNameCompenents.value ("SaveAs" when saving under a new name) before
    /// ShowDialog; after OK, templateName holds the name.
    /// </summary>
    public class ExportExcelTemplateName : Form
    {
        /// <summary>
        /// The fields are static and shared by every instance. They keep their value between
        /// dialogs, and nothing here resets them, so the caller must set value each time.
        /// </summary>
        public static class ExportExcelTemplateNameCompenents
        {
            public static string value = string.Empty;
        }

        private Label labelName;
        private TextBox textBoxName;
        private Button buttonOk;
        private Button buttonCancel;

        public string templateName = string.Empty;

        public ExportExcelTemplateName()
        {
            InitializeComponent();
        }

        private void ExportExcelTemplateName_Load(object sender, EventArgs e)
        {
            // Only the exact string "SaveAs" gives the save title. Any other value, including an
            // empty one, titles the dialog as new.
            this.Text = ExportExcelTemplateNameCompenents.value == "SaveAs" ? "Save Template As" : "New Template";
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Trimming makes a name of spaces only count as empty, and the trimmed form is the one
            // stored.
            string name = textBoxName.Text.Trim();
            if (name == string.Empty)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_NAME_EMPTY"), Session.ProductName);
                return;
            }
            // A name with any character the platform forbids in file names is refused, for example
            // "a/b".
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILENAME_NOT_WELL_FORMED"), Session.ProductName);
                return;
            }
            templateName = name;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new Label { Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(100, 20), Text = "Template name:" };
            this.textBoxName = new TextBox { Location = new System.Drawing.Point(115, 12), Size = new System.Drawing.Size(210, 22) };
            this.buttonOk = new Button { Location = new System.Drawing.Point(169, 48), Size = new System.Drawing.Size(75, 25), Text = "&OK" };
            this.buttonCancel = new Button { Location = new System.Drawing.Point(250, 48), Size = new System.Drawing.Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel };
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.Load += new EventHandler(this.ExportExcelTemplateName_Load);
            this.Controls.AddRange(new Control[] { labelName, textBoxName, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(340, 85);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
