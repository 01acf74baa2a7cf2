using System;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Picks one of the "others" properties of a kind of object (Element, Attribute, Operation,
    /// Test, Glossary), one of the model's tagged-value types, or "New Tagged Value". After the
    /// dialog, curItem is "&lt;property&gt;*&lt;kind&gt;", "&lt;tag&gt;*Tag" or "New Tagged Value" ("" when
    /// cancelled) and selectedItem the kind shown.
    /// </summary>
    public class OthersForm : Form
    {
        public const string NewTaggedValueItem = "New Tagged Value";

        private readonly string othersType;
        private ListBox listBoxProperties;
        private Button buttonOk;
        private Button buttonCancel;

        public string curItem = string.Empty;
        public object selectedItem;

        public OthersForm(string othersType)
        {
            this.othersType = othersType;
            // selectedItem is set before any choice, so it holds the kind even after Cancel.
            selectedItem = othersType;
            InitializeComponent();
            this.Text = othersType + " properties";

            // Each group's first item is the kind, and the rest are property ids. Each id is
            // listed as "<front-end name>*<kind>", and the caller splits on '*'.
            foreach (string[] group in Session.OthersProperties.Where(g => g[0] == othersType))
                foreach (string propertyId in group.Skip(1))
                    listBoxProperties.Items.Add(EAWI.ToGetSelectedMorePropertyFrontEndName(propertyId) + "*" + othersType);
            // Without a repository, the list holds only the kind's properties and the new tagged
            // value entry.
            if (Session.Repository != null)
            {
                foreach (EA.PropertyType propertyType in Session.Repository.PropertyTypes.Cast<EA.PropertyType>())
                    listBoxProperties.Items.Add(propertyType.Tag + "*Tag");
            }
            // This entry is always last.
            listBoxProperties.Items.Add(NewTaggedValueItem);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // With no selection, OK and double-click do nothing and the dialog stays open.
            if (listBoxProperties.SelectedItem == null) return;
            curItem = listBoxProperties.SelectedItem.ToString();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.listBoxProperties = new ListBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(300, 220) };
            this.buttonOk = new Button { Location = new System.Drawing.Point(156, 240), Size = new System.Drawing.Size(75, 25), Text = "&OK" };
            this.buttonCancel = new Button { Location = new System.Drawing.Point(237, 240), Size = new System.Drawing.Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel };
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.listBoxProperties.DoubleClick += new EventHandler(this.buttonOk_Click);
            this.Controls.AddRange(new Control[] { listBoxProperties, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(324, 276);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
