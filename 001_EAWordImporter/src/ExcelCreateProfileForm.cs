/*
 * Lets the user build or edit an Excel import profile by mapping the header columns of a sample
 * workbook sheet to element properties or tagged values. The constructor prepares the mappings
 * table and the Session element properties, builds the controls, fills the property and type
 * lists, and, when editing, loads the stored profile. Picking a sample file fills the sheet list,
 * and selecting a sheet rebuilds one mapping row per header column. Create validates the inputs,
 * keeps only the columns that are mapped and are not the type column, renders them as object or
 * connector profile XML, and saves that XML under the profile name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using Sheet = DocumentFormat.OpenXml.Spreadsheet.Sheet;
using Sheets = DocumentFormat.OpenXml.Spreadsheet.Sheets;

namespace EAWordImporter
{
    /// <summary>
    /// Creates an Excel profile from a sample workbook, or edits one: the sheet, the column that
    /// names each row's type or one fixed type, and each column of the sheet's first row mapped to a
    /// property (ParentName gives the hierarchy) or to a tagged value named after the column. An
    /// object profile is written by EAXIProfile, a connector profile (source and target columns) by
    /// EAXIConnectorProfile, both saved through CommonUtilities.CreateProfile.
    /// </summary>
    public class ExcelCreateProfileForm : Form
    {
        /// <summary>
        /// Stored as the profile's profileType. LoadProfile treats only ConnectorProfileType as a
        /// connector profile and any other value as an object profile.
        /// </summary>
        public const string ObjectProfileType = "Excel";
        public const string ConnectorProfileType = "ExcelConnector";

        /// <summary>The properties of a connector row (those the connector import reads).</summary>
        private static readonly string[] ConnectorProperties = { "", "Name", "Alias", "Notes", "Stereotype", "Style", "GUID", "Source", "Target", "SourceGUID", "TargetGUID" };

        /// <summary>
        /// Empty for a new profile. buttonCreate_Click uses it to skip the duplicate-name check for
        /// the profile being edited and to choose between the saved and updated messages.
        /// </summary>
        private readonly string editedProfileName;
        /// <summary>One row a column of the sheet: Column, Property ("" = not imported), IsTaggedValue.</summary>
        private readonly DataTable mappings = new DataTable("Mappings");

        private TextBox textBoxName;
        private TextBox textBoxDescription;
        private CheckBox checkBoxConnector;
        private TextBox textBoxSample;
        private Button buttonBrowse;
        private ComboBox comboBoxSheet;
        private CheckBox checkBoxTypeColumn;
        private ComboBox comboBoxTypeColumn;
        private ComboBox comboBoxType;
        private DataGridView gridMappings;
        private DataGridViewComboBoxColumn columnProperty;
        private Button buttonCreate;
        private Button buttonCancel;

        public ExcelCreateProfileForm() : this(string.Empty)
        {
        }

        /// <summary>Opens the named profile for editing (the profile manager's edit).</summary>
        public ExcelCreateProfileForm(string profileName)
        {
            // SetKind queries Session.EAElementProperties for object profiles, so the table must
            // exist before SetKind runs.
            Session.currentImport = Globals.ImportType.itExcel;
            if (Session.EAElementProperties == null)
                Session.CreateEAElementProperties();
            // These columns must exist before InitializeComponent binds the grid to the table,
            // because the grid's columns bind to them by name.
            mappings.Columns.Add("Column");
            mappings.Columns.Add("Property");
            mappings.Columns.Add("IsTaggedValue", typeof(bool));
            InitializeComponent();
            editedProfileName = profileName;
            // SetKind reads checkBoxConnector and columnProperty, so it must run after
            // InitializeComponent. LoadProfile comes last so the stored mappings land in lists
            // that are already filled.
            SetKind();
            if (!string.IsNullOrEmpty(profileName))
                LoadProfile(profileName);
        }

        /// <summary>The property and type lists of the kind of profile (objects or connectors).</summary>
        private void SetKind()
        {
            // The leading "" entry lets a column stay unmapped in either kind of profile.
            List<string> properties = checkBoxConnector.Checked ? ConnectorProperties.ToList()
                : new[] { "" }.Concat(Session.EAElementProperties.Select("IsSelectable = true and PropertyTempId <> '' and PropertyId <> 'Connector'").Select(r => r["PropertyId"].ToString())).ToList();
            // After a switch of kind, a non-tagged row whose property is missing from the new list
            // is reset to unmapped. Tagged-value rows keep their state.
            foreach (DataRow row in mappings.Rows)
                if (!row["IsTaggedValue"].Equals(true) && !properties.Contains(row["Property"].ToString()))
                    row["Property"] = "";
            columnProperty.DataSource = properties;
            DataTable types = checkBoxConnector.Checked ? EAWI.ToGetConnectorType() : EAWI.ToGetEAObjectType();
            comboBoxType.Items.Clear();
            // The object types' list carries its group headings (in capitals), which are no type.
            comboBoxType.Items.AddRange(types.Rows.Cast<DataRow>().Select(r => r[0].ToString()).Where(t => t != t.ToUpperInvariant()).ToArray());
            // Needs at least one type left after the filter, because index 0 of an empty list is
            // out of range.
            comboBoxType.SelectedIndex = 0;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx" })
            {
                // Cancelling leaves the sample path and the sheet list as they were.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                textBoxSample.Text = dialog.FileName;
            }
            LoadSheets();
        }

        private void LoadSheets()
        {
            // The list is cleared first, so a workbook that fails to open leaves no sheets to
            // choose.
            comboBoxSheet.Items.Clear();
            try
            {
                // The workbook is opened read-only, and the sheet names are listed in workbook
                // order.
                using (SpreadsheetDocument doc = SpreadsheetDocument.Open(textBoxSample.Text, false))
                    comboBoxSheet.Items.AddRange(doc.WorkbookPart.Workbook.GetFirstChild<Sheets>().Elements<Sheet>().Select(s => (object)s.Name.Value).ToArray());
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_DOCUMENT_DOES_NOT_EXIST") + "\n" + textBoxSample.Text, Session.ProductName);
            }
            // Selecting the first sheet raises SelectedIndexChanged, which rebuilds the mapping
            // rows from that sheet's headers.
            if (comboBoxSheet.Items.Count > 0)
                comboBoxSheet.SelectedIndex = 0;
        }

        /// <summary>One mapping row a header of the chosen sheet's first row.</summary>
        private void comboBoxSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataTable sheet;
            try
            {
                // The sheet to read is not passed to ExcelDocumentToDataTable; these Session
                // fields are set just before the call. The finally block clears isProfileCreation
                // even when reading throws.
                Session.isProfileCreation = true;
                Session.selectedSheet = "";
                Session.activeexcelSheetName = comboBoxSheet.Text;
                using (SpreadsheetDocument doc = SpreadsheetDocument.Open(textBoxSample.Text, false))
                    sheet = OpenXmlUtilities.ExcelDocumentToDataTable(doc, null, false);
            }
            finally
            {
                Session.isProfileCreation = false;
            }
            // A null result leaves the previous mapping rows and type-column choices in place.
            if (sheet == null) return;
            // Any earlier mappings are discarded. For example, headers Name, Type and Parent give
            // three unmapped rows and three type-column choices.
            mappings.Rows.Clear();
            comboBoxTypeColumn.Items.Clear();
            foreach (DataColumn column in sheet.Columns)
            {
                mappings.Rows.Add(column.ColumnName, "", false);
                comboBoxTypeColumn.Items.Add(column.ColumnName);
            }
        }

        private void LoadProfile(string profileName)
        {
            try
            {
                string xml = CommonUtilities.GetProfileMetaDeta(profileName);
                // The profile header (description and profileType) is read the same way for both
                // kinds.
                EAXIProfile profile = new EAXIProfile().Read(xml).First();
                textBoxName.Text = profileName;
                // When editing, the name is locked, so saving overwrites the same profile.
                textBoxName.ReadOnly = true;
                textBoxDescription.Text = profile.description;
                // If this changes the checkbox, SetKind runs and swaps the property and type lists
                // before the mappings are applied.
                checkBoxConnector.Checked = profile.profileType == ConnectorProfileType;
                // The two kinds' documents carry these settings under the same names.
                dynamic doc;
                DataTable tableProperties;
                if (checkBoxConnector.Checked)
                {
                    doc = new EAXIConnectorProfile.Document().Read(xml).First();
                    tableProperties = EAWIProfile.ConvertToDataTable(new EAXIConnectorProfile.Document.TableProperty().Read(xml));
                }
                else
                {
                    doc = new EAXIProfile.Document().Read(xml).First();
                    tableProperties = EAWIProfile.ConvertToDataTable(new EAXIProfile.Document.TableProperty().Read(xml));
                }
                textBoxSample.Text = doc.sampleDocumentPath;
                // If the stored sample path can no longer be opened, the sheet list stays empty
                // and the stored sheet name cannot be selected.
                LoadSheets();
                // Selecting the sheet rebuilds the rows from the sample's headers. The stored
                // mappings are applied after this, so they are not wiped.
                comboBoxSheet.SelectedItem = (string)doc.sheetName;
                bool hasTypeColumn = Convert.ToBoolean((string)doc.hasExcelContainsElementType);
                string typeColumn = doc.ElementTypeColumnNameInExcel;
                // Setting the checkbox raises its CheckedChanged handler, which enables either the
                // type-column list or the fixed-type list.
                checkBoxTypeColumn.Checked = hasTypeColumn;
                comboBoxTypeColumn.SelectedItem = typeColumn;
                foreach (DataRow property in tableProperties.Rows)
                {
                    // Without a type column, every row carries the same fixed type. The last
                    // non-empty one read is what stays selected.
                    if (!hasTypeColumn && property["elementType"].ToString() != "")
                        comboBoxType.SelectedItem = property["elementType"].ToString();
                    // Single quotes are doubled for the DataTable filter; a column O'Brien becomes
                    // 'O''Brien'. A stored column that is missing from the sample sheet gets a new
                    // row, so its mapping is kept.
                    DataRow row = mappings.Select("Column = '" + property["name"].ToString().Replace("'", "''") + "'").FirstOrDefault()
                        ?? mappings.Rows.Add(property["name"].ToString(), "", false);
                    bool isTaggedValue = Convert.ToBoolean(property["isTaggedValue"]);
                    row["IsTaggedValue"] = isTaggedValue;
                    // A tagged value stores the column's own name as its elementProperty, so the
                    // Property cell is cleared rather than set to that name.
                    row["Property"] = isTaggedValue ? "" : property["elementProperty"].ToString();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a profile document with no entries, is reported as a
                // corrupted profile. Fields set before the failure keep their values.
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_CORRUPTED"), Session.ProductName);
            }
        }

        private void buttonCreate_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited, such as a checkbox just clicked, to the mappings
            // table before the table is read.
            gridMappings.EndEdit();
            string name = textBoxName.Text.Trim();
            if (name == string.Empty)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_NAME_EMPTY"), Session.ProductName);
                return;
            }
            // These characters are rejected, so a name containing any of them never reaches
            // CreateProfile.
            if (name.IndexOfAny("\\/:*?\"<>|".ToCharArray()) >= 0)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILENAME_NOT_WELL_FORMED") + "\n\\ / : * ? \" < > |", Session.ProductName);
                return;
            }
            // The check is skipped when the name equals the edited profile's name, so an edit can
            // be saved over itself.
            if (name != editedProfileName && CommonUtilities.GetProfilesList(false, true).Select("ProfileName = '" + name.Replace("'", "''") + "'").Length > 0)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_ALREADY_EXISTS"), Session.ProductName);
                return;
            }
            if (comboBoxSheet.SelectedItem == null)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_DOC"), Session.ProductName);
                return;
            }
            if (checkBoxTypeColumn.Checked && comboBoxTypeColumn.SelectedItem == null)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_COLUMNNAME"), Session.ProductName);
                return;
            }
            // The type column is read by its name, so it is no mapping of its own.
            List<DataRow> mapped = mappings.Rows.Cast<DataRow>()
                .Where(r => (r["Property"].ToString() != "" || r["IsTaggedValue"].Equals(true)) && !(checkBoxTypeColumn.Checked && r["Column"].ToString() == comboBoxTypeColumn.Text))
                .ToList();
            // Only object profiles ask for confirmation when no column maps to Name; answering No
            // cancels the save.
            if (!checkBoxConnector.Checked && !mapped.Any(r => r["Property"].ToString() == "Name" && !r["IsTaggedValue"].Equals(true))
                && MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_NAME_COLUMN_NOT_MAPPED_TABLEPROPERTY"), "Confirm !!", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            string xml = checkBoxConnector.Checked ? ConnectorProfileXml(name, mapped) : ObjectProfileXml(name, mapped);
            // The form closes with OK only when the save succeeds; otherwise it stays open with
            // its inputs intact.
            if (CommonUtilities.CreateProfile(name, xml))
            {
                MessageBox.Show(LanguageUtilities.GetStringValue(string.IsNullOrEmpty(editedProfileName) ? "PROFILE_SAVED" : "PROFILE_UPDATED"), Session.ProductName);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>A mapped column's element property: the column's name for a tagged value.</summary>
        private static string MappedProperty(DataRow row)
        {
            // For example, a column Owner ticked as a tagged value yields the elementProperty
            // Owner, whatever its Property cell holds.
            return row["IsTaggedValue"].Equals(true) ? row["Column"].ToString() : row["Property"].ToString();
        }

        private string FixedType()
        {
            // An empty type means the type is read per row from the type column.
            return checkBoxTypeColumn.Checked ? "" : comboBoxType.Text;
        }

        private string ObjectProfileXml(string name, List<DataRow> mapped)
        {
            EAXIProfile profile = new EAXIProfile { name = name, description = textBoxDescription.Text, type = "2", version = "1", appVersion = Application.ProductVersion, profileType = ObjectProfileType };
            EAXIProfile.Document document = new EAXIProfile.Document
            {
                sampleDocumentPath = textBoxSample.Text, sheetName = comboBoxSheet.Text, hasConnectors = "False", hasElementProperties = "False",
                hasElementDefinitionsTable = "True", elementPropertiesContainedIn = "1", propertyDelimiter = ",", elementPropertiesTableType = "-1",
                elementDefinitionsTableType = "1", hasExcelContainsElementType = checkBoxTypeColumn.Checked.ToString(), hasExcelContainsHeaders = "True",
                LimitParentAsPackage = "False", ElementTypeColumnNameInExcel = checkBoxTypeColumn.Checked ? comboBoxTypeColumn.Text : "", createParentpackage = "False"
            };
            // Each mapped row becomes one table property. All of them share the same fixed type,
            // and their connector fields are left empty.
            List<EAXIProfile.Document.TableProperty> tableProperties = mapped.Select(r => new EAXIProfile.Document.TableProperty
            {
                name = r["Column"].ToString(), elementType = FixedType(), elementProperty = MappedProperty(r), isTaggedValue = r["IsTaggedValue"].Equals(true),
                TableStyleId = "1", connectorDirection = "", connectorType = "", TargetColumnType = "", connectorStereotype = "", stereoType = "", connectorTagValue = "", connectorDelimiter = ""
            }).ToList();
            // The style and property lists are passed empty, so the column mappings exist only as
            // table properties.
            return profile.Create(document, new List<EAXIProfile.Document.Style>(), new List<EAXIProfile.Document.Property>(), tableProperties);
        }

        private string ConnectorProfileXml(string name, List<DataRow> mapped)
        {
            EAXIConnectorProfile profile = new EAXIConnectorProfile { name = name, description = textBoxDescription.Text, type = "4", version = "1", appVersion = Application.ProductVersion, profileType = ConnectorProfileType };
            EAXIConnectorProfile.Document document = new EAXIConnectorProfile.Document
            {
                sampleDocumentPath = textBoxSample.Text, sheetName = comboBoxSheet.Text, hasElementProperties = "False", hasElementDefinitionsTable = "True",
                propertyDelimiter = ",", elementDefinitionsTableType = "1", hasExcelContainsElementType = checkBoxTypeColumn.Checked.ToString(), hasExcelContainsHeaders = "True",
                LimitParentAsPackage = "False", ElementTypeColumnNameInExcel = checkBoxTypeColumn.Checked ? comboBoxTypeColumn.Text : ""
            };
            // Each mapped row becomes one table property, with the same fields as an object
            // profile's apart from the connector-specific ones.
            List<EAXIConnectorProfile.Document.TableProperty> tableProperties = mapped.Select(r => new EAXIConnectorProfile.Document.TableProperty
            {
                name = r["Column"].ToString(), elementType = FixedType(), elementProperty = MappedProperty(r), isTaggedValue = r["IsTaggedValue"].Equals(true), TableStyleId = "1", stereoType = ""
            }).ToList();
            return profile.Create(document, new List<EAXIConnectorProfile.Document.Style>(), new List<EAXIConnectorProfile.Document.Property>(), tableProperties);
        }

        /// <summary>
        /// Builds the dialog's controls in code. The grid has exactly three columns bound to the
        /// mappings table, and its column-name cells are read-only. Toggling the connector box
        /// reruns SetKind. The type-column box enables either the column list or the fixed-type
        /// list, so the column list starts disabled to match the unchecked box.
        /// </summary>
        private void InitializeComponent()
        {
            Label Caption(string text, int y) => new Label { Location = new Point(12, y + 3), Size = new Size(120, 20), Text = text };
            this.textBoxName = new TextBox { Name = "textBoxName", Location = new Point(135, 12), Size = new Size(300, 22) };
            this.textBoxDescription = new TextBox { Name = "textBoxDescription", Location = new Point(135, 40), Size = new Size(300, 22) };
            this.checkBoxConnector = new CheckBox { Name = "checkBoxConnector", Location = new Point(135, 68), Size = new Size(300, 22), Text = "Connector profile (source and target columns)" };
            this.textBoxSample = new TextBox { Name = "textBoxSample", Location = new Point(135, 96), Size = new Size(300, 22), ReadOnly = true };
            this.buttonBrowse = new Button { Name = "buttonBrowse", Location = new Point(441, 95), Size = new Size(85, 25), Text = LanguageUtilities.GetStringValue("BROWSE") };
            this.comboBoxSheet = new ComboBox { Name = "comboBoxSheet", Location = new Point(135, 124), Size = new Size(300, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            this.checkBoxTypeColumn = new CheckBox { Name = "checkBoxTypeColumn", Location = new Point(12, 152), Size = new Size(120, 22), Text = "Type column:" };
            this.comboBoxTypeColumn = new ComboBox { Name = "comboBoxTypeColumn", Location = new Point(135, 152), Size = new Size(300, 22), DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
            this.comboBoxType = new ComboBox { Name = "comboBoxType", Location = new Point(135, 180), Size = new Size(300, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            this.columnProperty = new DataGridViewComboBoxColumn { DataPropertyName = "Property", HeaderText = "Property", Width = 200 };
            this.gridMappings = new DataGridView { Name = "gridMappings", Location = new Point(12, 212), Size = new Size(514, 220), AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            this.gridMappings.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Column", HeaderText = LanguageUtilities.GetStringValue("LBL_COLUMN_NAME"), ReadOnly = true, Width = 180 });
            this.gridMappings.Columns.Add(this.columnProperty);
            this.gridMappings.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsTaggedValue", HeaderText = "Tagged value", Width = 100 });
            this.gridMappings.DataSource = mappings;
            this.buttonCreate = new Button { Name = "buttonCreate", Location = new Point(350, 442), Size = new Size(85, 25), Text = LanguageUtilities.GetStringValue("CREATE") };
            this.buttonCancel = new Button { Name = "buttonCancel", Location = new Point(441, 442), Size = new Size(85, 25), Text = LanguageUtilities.GetStringValue("CANCEL"), DialogResult = DialogResult.Cancel };
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            this.buttonCreate.Click += new EventHandler(this.buttonCreate_Click);
            this.comboBoxSheet.SelectedIndexChanged += new EventHandler(this.comboBoxSheet_SelectedIndexChanged);
            this.checkBoxConnector.CheckedChanged += (s, e) => SetKind();
            this.checkBoxTypeColumn.CheckedChanged += (s, e) => { comboBoxTypeColumn.Enabled = checkBoxTypeColumn.Checked; comboBoxType.Enabled = !checkBoxTypeColumn.Checked; };
            // A value that is not in the list (a tag's name) is no error to report.
            this.gridMappings.DataError += (s, e) => e.ThrowException = false;
            this.Controls.AddRange(new Control[] {
                Caption(LanguageUtilities.GetStringValue("PROFILE_NAME"), 12), textBoxName, Caption(LanguageUtilities.GetStringValue("PROFILE_DESC"), 40), textBoxDescription, checkBoxConnector,
                Caption(LanguageUtilities.GetStringValue("SAMPLE_DOCUMENT"), 96), textBoxSample, buttonBrowse, Caption("Sheet:", 124), comboBoxSheet,
                checkBoxTypeColumn, comboBoxTypeColumn, Caption(LanguageUtilities.GetStringValue("LBL_ELEMENT_TYPE") + ":", 180), comboBoxType, gridMappings, buttonCreate, buttonCancel });
            this.CancelButton = buttonCancel;
            this.ClientSize = new Size(538, 478);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = LanguageUtilities.GetStringValue("ADD_PROFILE");
        }
    }
}
