/*
 * Lets the user set each connector row's type, target column, stereotype, tagged values and
 * delimiter in a grid. The grid's columns are built by hand and bound by DataPropertyName to the
 * caller's table. Default values are written into unset connector rows, and a DataView filtered to
 * Connector rows is then bound, so every edit lands in the passed DataTable itself.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Configures the connectors of a Word profile: for each document property or table header
    /// mapped to Connector, the connector's type, the column its targets are found by (Name, Alias
    /// or Guid), its stereotype, the properties that become its tagged values ("column:tag,…") and
    /// the delimiter between several targets. The grid edits the wizard's table itself.
    /// </summary>
    public class ConfigureConnectorsForm : Form
    {
        private DataGridView connectorsGridView;
        private Button buttonClose;

        public ConfigureConnectorsForm(DataTable properties)
        {
            InitializeComponent();
            this.Text = LanguageUtilities.GetStringValue("CONFIGURE_CONNECTORS");
            connectorsGridView.AutoGenerateColumns = false;
            connectorsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "DocumentPropertyName", DataPropertyName = "DocumentPropertyName", HeaderText = "Document Property Name", ReadOnly = true });
            // Display and value members are the same column, so the stored value is the connector
            // type name from EAWI.ToGetConnectorType.
            connectorsGridView.Columns.Add(new DataGridViewComboBoxColumn { Name = "connectorType", DataPropertyName = "connectorType", HeaderText = "Connector Type", DataSource = EAWI.ToGetConnectorType(), DisplayMember = "ConnectorType", ValueMember = "ConnectorType", FlatStyle = FlatStyle.Flat });
            connectorsGridView.Columns.Add(new DataGridViewComboBoxColumn { Name = "TargetColumnType", DataPropertyName = "TargetColumnType", HeaderText = "Target By", DataSource = new[] { "Name", "Alias", "Guid" }, FlatStyle = FlatStyle.Flat });
            connectorsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "connectorStereotype", DataPropertyName = "connectorStereotype", HeaderText = "Stereotype" });
            connectorsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "connectorTagValue", DataPropertyName = "connectorTagValue", HeaderText = "Tagged Values (column:tag,…)" });
            connectorsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "connectorDelimiter", DataPropertyName = "connectorDelimiter", HeaderText = "Delimiter" });
            // Unset choices take the defaults the wizard gives a connector.
            foreach (DataRow row in properties.Select("EAElementProperty = 'Connector'"))
            {
                // ToString turns DBNull into "", so both null and empty cells get the defaults
                // Association, Name and ",", while values already set are kept. The table must
                // have these columns and EAElementProperty, or Select and the indexers throw.
                if (row["connectorType"].ToString() == "") row["connectorType"] = "Association";
                if (row["TargetColumnType"].ToString() == "") row["TargetColumnType"] = "Name";
                if (row["connectorDelimiter"].ToString() == "") row["connectorDelimiter"] = ",";
            }
            // The filter is an exact match. Rows of other properties stay in the table but are
            // hidden, and deleted rows are left out.
            connectorsGridView.DataSource = new DataView(properties, "EAElementProperty = 'Connector'", "", DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Adding and deleting rows is turned off, so the grid only edits existing connector rows.
        /// Close calls EndEdit before its OK result ends the dialog, so a cell still being edited
        /// is committed to its row.
        /// </summary>
        private void InitializeComponent()
        {
            this.connectorsGridView = new DataGridView
            {
                Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(660, 220),
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            this.buttonClose = new Button { Location = new System.Drawing.Point(597, 240), Size = new System.Drawing.Size(75, 25), Text = LanguageUtilities.GetStringValue("CLOSE"), DialogResult = DialogResult.OK };
            this.buttonClose.Click += (s, e) => connectorsGridView.EndEdit();
            this.Controls.AddRange(new Control[] { connectorsGridView, buttonClose });
            this.AcceptButton = buttonClose;
            this.ClientSize = new System.Drawing.Size(684, 275);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
