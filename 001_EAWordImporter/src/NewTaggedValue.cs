using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Asks for the name of a new tagged value. The caller sets NewTaggedValueCompenents before
    /// ShowDialog: value is the proposed name, lst the names already in use (a name in it is
    /// refused). After OK, TagName holds the name.
    /// </summary>
    public class NewTaggedValue : Form
    {
        /// <summary>
        /// The fields are static and outlive the dialog, so lst must be refilled before each use,
        /// or the previous call's names are checked.
        /// </summary>
        public static class NewTaggedValueCompenents
        {
            public static string value = string.Empty;
            public static List<string> lst = new List<string>();
        }

        private Label labelName;
        private TextBox textBoxName;
        private Button buttonOk;
        private Button buttonCancel;

        public string TagName { get; private set; } = string.Empty;

        public NewTaggedValue(object owner)
        {
            InitializeComponent();
            // An owner that is not a Form is ignored, and the dialog then has no owner.
            if (owner is Form form)
                this.Owner = form;
            // A null proposal shows an empty box.
            textBoxName.Text = NewTaggedValueCompenents.value ?? string.Empty;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string name = textBoxName.Text.Trim();
            if (name == string.Empty)
            {
                MessageBox.Show("Enter the name of the tagged value.", Session.ProductName);
                return;
            }
            // The check is ordinal and ignores case, so "Status" is refused when lst holds
            // "status". A null lst skips the check. Only the entered name is trimmed, not the
            // entries of lst.
            if (NewTaggedValueCompenents.lst != null && NewTaggedValueCompenents.lst.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_VALUE_EXISTS"), Session.ProductName);
                return;
            }
            TagName = name;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new Label { Location = new System.Drawing.Point(12, 15), Size = new System.Drawing.Size(90, 20), Text = "Tag name:" };
            this.textBoxName = new TextBox { Location = new System.Drawing.Point(105, 12), Size = new System.Drawing.Size(220, 22) };
            this.buttonOk = new Button { Location = new System.Drawing.Point(169, 48), Size = new System.Drawing.Size(75, 25), Text = "&OK" };
            this.buttonCancel = new Button { Location = new System.Drawing.Point(250, 48), Size = new System.Drawing.Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel };
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.Controls.AddRange(new Control[] { labelName, textBoxName, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(340, 85);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Tagged Value";
        }
    }
}
