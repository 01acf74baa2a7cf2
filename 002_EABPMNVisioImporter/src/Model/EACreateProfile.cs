/*
 * A modal dialog for creating, viewing or editing an import profile that maps each shape found in
 * a .vsd/.vsdx drawing to an object type and stereotype. The parameterless constructor opens
 * create mode: Browse loads the drawing's shapes and pages through the shared helper gb, and
 * picking pages in MultiSelectCombo filters gb.ShapesList into gb.UpdatedShapesList, which is
 * bound to defaultPropertiesGridView. The second constructor takes the profile manager's grid and,
 * going by the window title, opens either a read-only view or an edit of the selected row's saved
 * profile. In those modes the saved mappings are written back onto the matching shapes before
 * binding. The "only show unmapped" and grouping filters rebind the grid to the derived lists lst
 * and grplst. Save or Update persists through gb.SaveTemplate, and closing asks for confirmation
 * unless processCompleted has been set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using EABPMNVisioImporter.Common;
using Node = EAObdatoVisioImporter.Common.Node;

namespace EABPMNVisioImporter.Model
{
    public class EACreateProfile : System.Windows.Forms.Form
    {
        /// <summary>
        /// Entries of the page picker, filled by gb.PopulateCheckBoxList or
        /// PopulateCheckBoxListView through a ref argument. The node with Index 0 is treated as the
        /// "All" entry: it is left out when page titles are collected, and SetText turns it into
        /// "All". btnBrowse replaces the collection each time a new drawing is chosen.
        /// </summary>
        private ObservableCollection<Node> _nodeList = new ObservableCollection<Node>();

        /// <summary>
        /// Shared helper whose members hold the state the whole form works on: ShapesList (every
        /// shape in the drawing), UpdatedShapesList (the shapes on the selected pages),
        /// selectedItems (selected page titles), ProfileXML and columnList.
        /// </summary>
        private Globals gb = new Globals();

        private DataTable dt = new DataTable();

        private DataGridView ProfileManagerGridView;

        /// <summary>
        /// One shape per distinct ShapeOriginalName, built by Commonshapelstlogic. That method only
        /// appends, so callers create a new list before rebuilding it.
        /// </summary>
        private List<Globals.VisioShape> grplst = new List<Globals.VisioShape>();

        /// <summary>
        /// Shapes whose ShapeDefaultStereotype is empty, used while "Only Show Unmapped Objects" is
        /// checked. When that box is cleared it holds a copy of UpdatedShapesList, or grplst itself
        /// if grouping is on.
        /// </summary>
        private List<Globals.VisioShape> lst = new List<Globals.VisioShape>();

        /// <summary>
        /// When true, EACreateProfile_FormClosing closes without asking. View mode sets it at once;
        /// Save and Update set it before they close the form.
        /// </summary>
        private bool processCompleted;

        /// <summary>
        /// Toggled by MultiSelectCombo_MouseDown, so a second click on the combo hides the shared
        /// dropdown form that the first click showed.
        /// </summary>
        private bool isDropdownVisible;

        /// <summary>
        /// Read by the filter code and passed to checkboxValidation and SaveTemplate to choose
        /// whether rows are grouped by shape type.
        /// </summary>
        private bool groupByChecked;

        private Dictionary<string, object> ItemsSource = new Dictionary<string, object>();

        /// <summary>
        /// Comma-separated page titles or "All", written by SetText.
        /// </summary>
        private string Text_new = string.Empty;

        private IContainer components;

        private Label lblProfileName;

        private DataGridView defaultPropertiesGridView;

        private CheckBox chkskipUnmappedObjects;

        private CheckBox chkshowUnmappedObjects;

        private Button btnBrowse;

        private System.Windows.Forms.TextBox txtFileName;

        private System.Windows.Forms.TextBox profile_desc;

        private System.Windows.Forms.TextBox txtProfileName;

        private Label lblDiagram;

        private Label lblFileName;

        private Label lblprofileDesc;

        private Button btnClose;

        private Button btnSave;

        private System.Windows.Forms.TextBox txtdiagramtype;

        private GroupBox grpProfileInfo;

        private GroupBox grpSetting;

        private Button btnHelp;

        /// <summary>
        /// The page picker in create and edit mode. Typing is blocked, and the list is shown
        /// through a shared dropdown form; each change of its text rebuilds the grid in
        /// MultiSelectCombo_TextChanged.
        /// </summary>
        public ComboBox MultiSelectCombo;

        private Label lblBulkMapping;

        private ComboBox cmbBulkVisioShapeType;

        private ComboBox cmbBulkObjectType;

        private Button btnBulkApply;

        private Label lblArrow;

        /// <summary>
        /// Create mode. The grid stays hidden and Save stays disabled until a drawing is loaded and
        /// at least one page is chosen; MultiSelectCombo_TextChanged enables Save.
        /// </summary>
        public EACreateProfile()
        {
            this.InitializeComponent();
            this.KeyDown += this.HandleEsc;
            this.btnSave.Enabled = false;
            this.defaultPropertiesGridView.Visible = false;
            // Starts from a clean slate. The import session id is cleared, gb's temp folder is
            // deleted and its state reset, and then the type maps are reloaded before any file is
            // browsed.
            Session.ImportSessionId = string.Empty;
            this.gb.DeleteTempFolder();
            this.gb.ResetAll();
            this.gb.LoadTypeMaps();
            base.FormClosing += this.EACreateProfile_FormClosing;
            // Enabled by btnBrowse_Click only after a drawing has been loaded.
            this.MultiSelectCombo.Enabled = false;
        }

        /// <summary>
        /// View and edit mode, chosen by an exact match on WindowName: "View Profile" or "Edit
        /// Profile". Any other title leaves the designer defaults. This constructor doesn't run the
        /// create-mode reset, so CommonEditmethod calls gb.ResetAll itself.
        /// </summary>
        public EACreateProfile(DataGridView dataGrid, string WindowName)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.InitializeComponent();
            this.KeyDown += this.HandleEsc;
            base.FormClosing += this.EACreateProfile_FormClosing;
            this.Text = WindowName;
            this.ProfileManagerGridView = dataGrid;
            if (WindowName == "View Profile")
            {
                this.Commonviewmethod();
            }
            else if (WindowName == "Edit Profile")
            {
                // The name is locked in edit mode because Update saves under Session.ProfileName,
                // not under the text box value.
                this.txtProfileName.ReadOnly = true;
                this.CommonEditmethod();
                this.btnSave.Text = "&Update";
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Works on any focused control because InitializeComponent sets KeyPreview. Closing this
        /// way still goes through the FormClosing confirmation.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                base.Close();
            }
        }

        /// <summary>
        /// Fills the form read-only from the profile selected in the manager grid. It first hides
        /// every editing control and sets processCompleted, so the user can close without a prompt.
        /// It then reads the profile XML, copies the document path, name and description into
        /// Session, and loads the grid through the six-argument LoadEditprofileGridView with both
        /// filters off.
        /// </summary>
        public void Commonviewmethod()
        {
            this.txtdiagramtype.Visible = true;
            this.MultiSelectCombo.Visible = false;
            this.btnBrowse.Visible = false;
            this.btnSave.Visible = false;
            this.btnHelp.Visible = false;
            this.lblBulkMapping.Visible = false;
            this.cmbBulkVisioShapeType.Visible = false;
            this.cmbBulkObjectType.Visible = false;
            this.btnBulkApply.Visible = false;
            this.lblArrow.Visible = false;
            this.txtProfileName.ReadOnly = true;
            this.profile_desc.ReadOnly = true;
            this.txtdiagramtype.ReadOnly = true;
            this.defaultPropertiesGridView.ReadOnly = true;
            this.txtProfileName.BackColor = SystemColors.Window;
            this.profile_desc.BackColor = SystemColors.Window;
            this.txtdiagramtype.BackColor = SystemColors.Window;
            this.processCompleted = true;
            // With no selected row, or a row not bound to a DataRowView, the method returns and
            // leaves the form empty but open.
            if (this.ProfileManagerGridView.SelectedRows.Count == 0)
            {
                return;
            }
            if (!(this.ProfileManagerGridView.SelectedRows[0].DataBoundItem is DataRowView dataRowView))
            {
                return;
            }
            // Column 0 of the bound row is the profile name and column 2 is its type; the type is
            // shown in the extra text box added below.
            string profileName = dataRowView[0].ToString();
            string profile_type = dataRowView[2].ToString();
            bool showUnmapped = false;
            bool groupByType = false;
            string diagramList = string.Empty;
            // A profile is found in either the user or the system profile directory. If neither
            // file exists, nothing below runs and the fields stay blank.
            string userProfilePath = Path.Combine(Session.VisioProfileDirPath, profileName + Session.ProfileFileExtension);
            string systemProfilePath = Path.Combine(Session.UVisioProfileDirPath, profileName + Session.ProfileFileExtension);
            if (File.Exists(userProfilePath) || File.Exists(systemProfilePath))
            {
                if (!string.IsNullOrEmpty(profileName))
                {
                    // If profileName is empty, ProfileXML keeps whatever gb already held.
                    this.gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(profileName, string.Empty);
                }
                if (!string.IsNullOrEmpty(this.gb.ProfileXML))
                {
                    Profile profile = new Profile();
                    // Only the first profile record in the XML is used.
                    Profile profile2 = profile.Read(this.gb.ProfileXML).FirstOrDefault();
                    if (profile2 != null)
                    {
                        Session.FileName = profile2.DocumentPath;
                        Session.ProfileName = profile2.Name;
                        Session.ProfileDescription = profile2.Description;
                        diagramList = profile2.Diagrams;
                        // If the recorded drawing no longer exists, the form closes before any
                        // layout change. processCompleted is already true, so no confirmation
                        // appears.
                        if (!File.Exists(Session.FileName))
                        {
                            System.Windows.Forms.MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EXISTING_PATH_MISSING"), "View Profile!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            base.Close();
                            return;
                        }
                    }
                }
                this.gb.LoadTypeMaps();
                // Adds a read-only "Type" row under the Diagram row. The profile group then grows
                // by 30 pixels (188 to 218), and the settings group, the buttons and the form each
                // move or grow by 30 so nothing overlaps. The grid moves to (12, 20) and gains 48
                // pixels, taking the space left by the hidden bulk-mapping controls.
                System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                label.Text = "Type";
                label.AutoSize = true;
                label.Location = new System.Drawing.Point(9, 190);
                System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
                textBox.Width = 395;
                textBox.Height = 24;
                textBox.ReadOnly = true;
                textBox.BackColor = System.Drawing.SystemColors.Window;
                textBox.Location = new System.Drawing.Point(139, 187);
                this.grpProfileInfo.Controls.Add(label);
                this.grpProfileInfo.Controls.Add(textBox);
                this.grpProfileInfo.Height += 30;
                this.grpSetting.Top += 30;
                this.btnSave.Top += 30;
                this.btnClose.Top += 30;
                this.btnClose.Left += 88;
                this.defaultPropertiesGridView.Location = new System.Drawing.Point(12, 20);
                this.defaultPropertiesGridView.Height += 48;
                base.Height += 30;
                this.profile_desc.Text = Session.ProfileDescription;
                this.txtProfileName.Text = Session.ProfileName;
                this.txtFileName.Text = Session.FileName;
                textBox.Text = profile_type;
                // Both filter flags are false, so the checkboxValidation call inside this overload
                // leaves the grid as bound.
                this.LoadEditprofileGridView(this.gb.ProfileXML, showUnmapped, groupByType, profileName, isView: true, diagramList);
            }
        }

        /// <summary>
        /// Opens the selected user profile for editing. It rejects system-defined profiles,
        /// re-enables the editing controls, and resets gb and its type maps. It then restores the
        /// profile's fields and checkbox states into the form and rebuilds the grid through the
        /// four-argument LoadEditprofileGridView. Exceptions are logged and leave the form as it
        /// stands.
        /// </summary>
        public void CommonEditmethod()
        {
            try
            {
                if (this.ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    DataGridViewRow dataGridViewRow = this.ProfileManagerGridView.SelectedRows[0];
                    // Reads the cell values directly, using the same column positions as view
                    // mode: 0 for the name, 2 for the type.
                    string editProfileName = dataGridViewRow.Cells[0].Value.ToString();
                    string profileType = dataGridViewRow.Cells[2].Value.ToString();
                    string diagramList = string.Empty;
                    // Profiles of the system-defined type can be viewed but not edited; the method
                    // stops after the message.
                    if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                    {
                        EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_EDIT"), MessageBoxButtons.OK);
                        return;
                    }
                    this.btnBrowse.Enabled = true;
                    this.btnSave.Enabled = true;
                    this.chkskipUnmappedObjects.Enabled = true;
                    this.chkshowUnmappedObjects.Enabled = true;
                    this.gb.ResetAll();
                    this.gb.LoadTypeMaps();
                    // Only the user profile directory is checked, and the path is joined by plain
                    // concatenation. VisioProfileDirPath must therefore end with a separator for
                    // the file to be found.
                    if (File.Exists(Session.VisioProfileDirPath + editProfileName + Session.ProfileFileExtension))
                    {
                        if (!string.IsNullOrEmpty(editProfileName))
                        {
                            this.gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(editProfileName, string.Empty);
                        }
                        if (!string.IsNullOrEmpty(this.gb.ProfileXML))
                        {
                            Profile profile = new Profile();
                            Profile profile2 = profile.Read(this.gb.ProfileXML).FirstOrDefault();
                            Session.FileName = profile2.DocumentPath;
                            Session.ProfileName = profile2.Name;
                            Session.ProfileDescription = profile2.Description;
                            // Setting Checked raises chkshowUnmappedObjects_CheckedChanged when
                            // the value changes. That handler rebinds the grid once before
                            // LoadEditprofileGridView rebuilds it.
                            this.chkskipUnmappedObjects.Checked = Convert.ToBoolean(profile2.SkipUnmappedObject);
                            this.chkshowUnmappedObjects.Checked = Convert.ToBoolean(profile2.ShowUnmappedObject);
                            diagramList = profile2.Diagrams;
                            // Unlike view mode, a missing drawing only warns; editing continues
                            // with the stored mappings.
                            if (!File.Exists(Session.FileName))
                            {
                                EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_EXISTING_PATH_MISSING"), MessageBoxButtons.OK);
                            }
                        }
                    }
                    using (WaitCursor waitCursor = new WaitCursor())
                    {
                        // If the profile file wasn't found, these boxes show whatever Session
                        // already held.
                        this.profile_desc.Text = Session.ProfileDescription;
                        this.txtProfileName.Text = Session.ProfileName;
                        this.txtFileName.Text = Session.FileName;
                        // The element-type table is recreated with fresh columns before the grid
                        // is loaded.
                        this.gb.FinalElementTypeDataTable = this.gb.FinalElementDtColumns();
                        this.LoadEditprofileGridView(this.gb.ProfileXML, editProfileName, isView: false, diagramList);
                        return;
                    }
                }
                // Reached only when no row is selected; the branch above always returns.
                EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
        }

        /// <summary>
        /// Edit-mode grid loader. It loads the drawing's shapes through gb and fills the page
        /// picker, then restores the saved page selection from diagname. It writes each saved
        /// mapping onto its shape, filters the shapes to the selected pages, and builds the five
        /// grid columns. Last, it reapplies the current filter checkboxes.
        /// </summary>
        public void LoadEditprofileGridView(string profxml, string ProfileName, bool isView, string diagname)
        {
            try
            {
                this.gb.selectedItems = new List<string>();
                this.gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, ProfileName, isView);
                this.gb.PopulateCheckBoxList(this.MultiSelectCombo, ref this._nodeList);
                this.gb.UpdatedShapesList = new List<Globals.VisioShape>();
                if (!string.IsNullOrEmpty(diagname))
                {
                    // diagname holds the saved comma-separated page titles. For example, "Page-1,
                    // Page-2" splits and trims to ["Page-1", "Page-2"], and a value with no comma
                    // becomes a single-item list.
                    this.gb.selectedItems = (diagname.Contains(",") ? diagname.Split(',').Select((string item) => item.Trim()).ToList() : new List<string> { diagname });
                }
                else
                {
                    // With no saved selection, every page is selected: all node titles except the
                    // Index 0 entry.
                    this.gb.selectedItems.AddRange(this._nodeList.Where((Node node) => node.Index != 0).Select((Node node) => node.Title).ToList());
                }
                foreach (Node nodeList in this._nodeList)
                {
                    // Partial selection: each node whose Index isn't -1 is selected only if its
                    // title was saved. Full selection, where the count equals the node count minus
                    // the "All" entry, marks every node, "All" included. For example, with nodes
                    // All, P1, P2, P3, the list [P1, P3] selects P1 and P3 only, while [P1, P2,
                    // P3] selects all four. An empty list leaves the nodes untouched.
                    if (this.gb.selectedItems.Count != 0 && this.gb.selectedItems.Count != this._nodeList.Count - 1 && nodeList.Index != -1)
                    {
                        nodeList.IsSelected = this.gb.selectedItems.Contains(nodeList.Title);
                    }
                    else if (this.gb.selectedItems.Count == this._nodeList.Count - 1)
                    {
                        nodeList.IsSelected = true;
                    }
                }
                this.gb.SetupMultiSelectComboBox(this.MultiSelectCombo, this._nodeList);
                // Writes each saved mapping onto the first shape with the same Name and PageName.
                // Records whose shape is no longer in the drawing are ignored.
                Profile.ElementType elementType = new Profile.ElementType();
                foreach (Profile.ElementType sValue in elementType.Read(profxml).ToList())
                {
                    string propname = sValue.PropertyName;
                    if (this.gb.ShapesList != null)
                    {
                        Globals.VisioShape visioShape = this.gb.ShapesList.FirstOrDefault((Globals.VisioShape objrow) => objrow.Name == propname && objrow.PageName == sValue.PageName);
                        if (visioShape != null)
                        {
                            visioShape.ShapeDefaultElementtype = sValue.ElementType1;
                            visioShape.ShapeDefaultStereotype = sValue.Streotype;
                        }
                    }
                }
                // Without a saved page list, UpdatedShapesList is the ShapesList object itself,
                // not a copy. Either way the rows are the same shape objects, so grid edits change
                // ShapesList's shapes.
                this.gb.UpdatedShapesList = ((this.gb.selectedItems.Count > 0 && !string.IsNullOrEmpty(diagname)) ? this.gb.ShapesList.Where((Globals.VisioShape shape) => this.gb.selectedItems.Contains(shape.PageName)).Distinct().ToList() : this.gb.ShapesList);
                // Shows "All" when nothing was saved or when the saved pages cover every page;
                // otherwise it shows the raw saved string.
                this.MultiSelectCombo.Text = ((!string.IsNullOrEmpty(diagname)) ? ((this.gb.selectedItems.Count == this._nodeList.Count - 1) ? "All" : diagname) : "All");
                // The grid is rebuilt from scratch with explicit columns. Clearing DataSource
                // first stops the old binding from regenerating columns.
                this.defaultPropertiesGridView.DataSource = null;
                this.defaultPropertiesGridView.Columns.Clear();
                this.defaultPropertiesGridView.AutoGenerateColumns = false;
                if (this.gb.UpdatedShapesList.Count > 0)
                {
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.VisioShapeType,
                        DataPropertyName = "ShapeOriginalName",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                    });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.ShapeName,
                        DataPropertyName = "ShapeText",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                    });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.ShapeText,
                        DataPropertyName = "Name",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                    });
                    // The object-type combo is bound to ShapeDefaultStereotype, so a choice made
                    // here changes the shape's stereotype directly.
                    DataGridViewComboBoxColumn dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        HeaderText = this.gb.ObjectType,
                        DataPropertyName = "ShapeDefaultStereotype",
                        DataSource = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true),
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                    };
                    this.defaultPropertiesGridView.Columns.Add(dataGridViewComboBoxColumn);
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.PageName,
                        DataPropertyName = "PageName",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                    });
                    this.defaultPropertiesGridView.DataSource = this.gb.UpdatedShapesList;
                    EAVI.PopulateBulkMappingCombos(this.gb.UpdatedShapesList, this.cmbBulkVisioShapeType, this.cmbBulkObjectType, this.btnBulkApply);
                    // Column 2 holds the shape's Name; it stays bound but hidden.
                    if (this.defaultPropertiesGridView.Columns.Count > 2)
                    {
                        this.defaultPropertiesGridView.Columns[2].Visible = false;
                    }
                    this.defaultPropertiesGridView.Visible = true;
                    this.defaultPropertiesGridView.Refresh();
                }
                // Runs after binding, so the unmapped and grouping filters work on the freshly
                // filtered UpdatedShapesList.
                this.checkboxValidation(this.chkshowUnmappedObjects.Checked, this.groupByChecked);
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
        }

        /// <summary>
        /// View-mode grid loader. It differs from the edit overload in four ways. The page list
        /// goes into the read-only txtdiagramtype instead of the combo, and nodes aren't marked.
        /// The shapes are filtered whenever any page is selected. The header cells get a blue
        /// style. The filter check runs before the lists are rebuilt, so it sees the previous
        /// UpdatedShapesList.
        /// </summary>
        public void LoadEditprofileGridView(string profxml, bool chkshowUnmappedObjectsIsChecked, bool chkGroupByIsChecked, string ProfileName, bool isView, string diagname)
        {
            try
            {
                this.gb.selectedItems = new List<string>();
                this.checkboxValidation(chkshowUnmappedObjectsIsChecked, chkGroupByIsChecked);
                this.gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, ProfileName, isView);
                // "All" is placed at position 0 of gb.columnList before the read-only page list is
                // filled from it.
                this.gb.columnList.Insert(0, "All");
                this.gb.PopulateCheckBoxListView(this.txtdiagramtype, ref this._nodeList);
                this.gb.UpdatedShapesList = new List<Globals.VisioShape>();
                if (!string.IsNullOrEmpty(diagname))
                {
                    this.gb.selectedItems = (diagname.Contains(",") ? diagname.Split(',').Select((string item) => item.Trim()).ToList() : new List<string> { diagname });
                }
                else
                {
                    this.gb.selectedItems.AddRange(this._nodeList.Where((Node node) => node.Index != 0).Select((Node node) => node.Title).ToList());
                }
                Profile.ElementType elementType = new Profile.ElementType();
                foreach (Profile.ElementType sValue in elementType.Read(profxml).ToList())
                {
                    string propname = sValue.PropertyName;
                    if (this.gb.ShapesList != null)
                    {
                        Globals.VisioShape visioShape = this.gb.ShapesList.FirstOrDefault((Globals.VisioShape objrow) => objrow.Name == propname && objrow.PageName == sValue.PageName);
                        if (visioShape != null)
                        {
                            visioShape.ShapeDefaultElementtype = sValue.ElementType1;
                            visioShape.ShapeDefaultStereotype = sValue.Streotype;
                        }
                    }
                }
                if (this.gb.selectedItems.Count > 0)
                {
                    // If no page is selected, UpdatedShapesList stays empty and the grid is
                    // neither rebuilt nor shown.
                    this.gb.UpdatedShapesList = this.gb.ShapesList.Where((Globals.VisioShape shape) => this.gb.selectedItems.Contains(shape.PageName)).Distinct().ToList();
                }
                // Compares against the number of distinct pages that have shapes. For example,
                // shapes on P1 and P2 with diagname "P1, P2" give 2 == 2, so the box shows "All".
                this.txtdiagramtype.Text = ((!string.IsNullOrEmpty(diagname)) ? ((this.gb.selectedItems.Count == this.gb.ShapesList.Select((Globals.VisioShape item) => item.PageName).Distinct().Count()) ? "All" : diagname) : "All");
                this.defaultPropertiesGridView.DataSource = null;
                this.defaultPropertiesGridView.Columns.Clear();
                this.defaultPropertiesGridView.AutoGenerateColumns = false;
                this.defaultPropertiesGridView.AllowUserToAddRows = false;
                if (this.gb.UpdatedShapesList.Count != 0)
                {
                    // One header style, a white font on blue, is shared by all five columns; it
                    // has effect in view mode.
                    DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
                    dataGridViewCellStyle.BackColor = ColorTranslator.FromHtml("#FF095FAC");
                    dataGridViewCellStyle.ForeColor = System.Drawing.Color.White;
                    dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.VisioShapeType,
                        DataPropertyName = "ShapeOriginalName",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        HeaderCell = 
                        {
                            Style = dataGridViewCellStyle
                        }
                    });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.ShapeName,
                        DataPropertyName = "ShapeText",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        HeaderCell = 
                        {
                            Style = dataGridViewCellStyle
                        }
                    });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.ShapeText,
                        DataPropertyName = "Name",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        HeaderCell = 
                        {
                            Style = dataGridViewCellStyle
                        }
                    });
                    DataGridViewComboBoxColumn dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        HeaderText = this.gb.ObjectType,
                        DataPropertyName = "ShapeDefaultStereotype",
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        DataSource = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true),
                        HeaderCell = 
                        {
                            Style = dataGridViewCellStyle
                        }
                    };
                    this.defaultPropertiesGridView.Columns.Add(dataGridViewComboBoxColumn);
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = this.gb.PageName,
                        DataPropertyName = "PageName",
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        HeaderCell = 
                        {
                            Style = dataGridViewCellStyle
                        }
                    });
                    this.defaultPropertiesGridView.DataSource = this.gb.UpdatedShapesList;
                    EAVI.PopulateBulkMappingCombos(this.gb.UpdatedShapesList, this.cmbBulkVisioShapeType, this.cmbBulkObjectType, this.btnBulkApply);
                    if (this.defaultPropertiesGridView.Columns.Count > 2)
                    {
                        this.defaultPropertiesGridView.Columns[2].Visible = false;
                    }
                    this.defaultPropertiesGridView.Visible = true;
                }
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // State is reset once a file is chosen, so cancelling the dialog leaves the page
                // and shape lists as they are.
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Title = "Open Visio Document";
                openFileDialog.Filter = "Visio Drawing Files (*.vsdx;*.vsd;)|*.vsdx;*.vsd";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.gb.columnList = new List<string>();
                    this.gb.ShapesList = new List<Globals.VisioShape>();
                    this.gb.selectedItems = new List<string>();
                    this._nodeList = new ObservableCollection<Node>();
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    // The chosen path goes into both the text box and Session.FileName before gb
                    // loads shapes and pages for the new drawing.
                    this.txtFileName.Text = openFileDialog.FileName;
                    Session.FileName = this.txtFileName.Text;
                    this.MultiSelectCombo.Text = string.Empty;
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.Columns.Clear();
                    // The element-type table gets fresh columns before shapes are loaded.
                    // ToLoadValuesIndefaultPropertiesGridView gets an empty profile name because
                    // no saved profile applies to a newly chosen drawing.
                    this.gb.FinalElementTypeDataTable = this.gb.FinalElementDtColumns();
                    this.gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, "", isView: false);
                    this.gb.PopulateCheckBoxList(this.MultiSelectCombo, ref this._nodeList);
                    this.checkboxValidation(this.chkshowUnmappedObjects.Checked, this.groupByChecked);
                    // The page picker is enabled only after loading succeeded; an exception skips
                    // this line and is logged. The finally block restores the cursor either way.
                    this.MultiSelectCombo.Enabled = true;
                }
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Applies the two display filters to the current UpdatedShapesList and rebinds the grid.
        /// With "show unmapped" on, lst holds the shapes whose stereotype is exactly string.Empty;
        /// a null stereotype isn't counted here. With grouping on, grplst is rebuilt from lst or
        /// from UpdatedShapesList, and it is what stays bound. With both off, the grid binding is
        /// left alone.
        /// </summary>
        public void checkboxValidation(bool chkshowUnmappedObjectsIsChecked, bool chkGroupByIsChecked)
        {
            try
            {
                if (chkshowUnmappedObjectsIsChecked)
                {
                    this.lst = new List<Globals.VisioShape>();
                    IEnumerable<Globals.VisioShape> source = (from objrow1 in this.gb.UpdatedShapesList.AsEnumerable()
                                                              where objrow1.ShapeDefaultStereotype == string.Empty
                                                              select objrow1);
                    if (source.Any())
                    {
                        // The Contains check keeps a shape that appears twice in the source from
                        // being added twice.
                        this.lst.AddRange(source.Cast<Globals.VisioShape>().Where((Globals.VisioShape item) => !this.lst.Contains(item)));
                    }
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.lst;
                }
                if (chkGroupByIsChecked)
                {
                    this.grplst = new List<Globals.VisioShape>();
                    if (chkshowUnmappedObjectsIsChecked)
                    {
                        this.Commonshapelstlogic(this.lst);
                    }
                    else
                    {
                        this.Commonshapelstlogic(this.gb.UpdatedShapesList);
                    }
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.grplst;
                }
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
        }

        /// <summary>
        /// Appends to grplst the first shape for each distinct ShapeOriginalName, in order of first
        /// appearance, skipping shapes already in grplst. For example, [A on P1, B on P1, A on P2]
        /// adds A on P1 and B on P1. Callers reset grplst first when they want only this result.
        /// </summary>
        public void Commonshapelstlogic(List<Globals.VisioShape> Commonlst)
        {
            foreach (string objrow2 in (from x in Commonlst
                                        select x.ShapeOriginalName).Distinct().ToList())
            {
                Globals.VisioShape item = Commonlst.AsEnumerable().Where((Globals.VisioShape objrow) => objrow.ShapeOriginalName == objrow2).FirstOrDefault();
                if (item != null && !this.grplst.Contains(item))
                {
                    this.grplst.Add(item);
                }
            }
        }

        /// <summary>
        /// Joins the titles of the selected nodes, each followed by ", ". If the Index 0 node is
        /// selected, the result is only "All" and the loop stops. The trailing separator is
        /// trimmed, so P1 and P3 selected give "P1, P3".
        /// </summary>
        private void SetText()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Node node in this._nodeList)
            {
                if (node.IsSelected)
                {
                    if (node.Index == 0)
                    {
                        stringBuilder = new StringBuilder();
                        stringBuilder.Append("All");
                        break;
                    }
                    stringBuilder.Append(node.Title);
                    stringBuilder.Append(", ");
                }
            }
            this.Text_new = stringBuilder.ToString().TrimEnd(',', ' ');
        }

        /// <summary>
        /// Toggles the unmapped-only view without going through checkboxValidation. When checked,
        /// lst gets the unmapped shapes, taken from grplst if grouping is on or from
        /// UpdatedShapesList otherwise. When cleared, the full or grouped list is bound through a
        /// BindingSource.
        /// </summary>
        private void chkshowUnmappedObjects_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkshowUnmappedObjects.Checked)
            {
                try
                {
                    this.lst = new List<Globals.VisioShape>();
                    if (this.groupByChecked)
                    {
                        // The grouped branch counts only an exact empty string as unmapped. The
                        // ungrouped branch below also counts null.
                        foreach (Globals.VisioShape item in (from objrow in this.grplst.AsEnumerable()
                                                             where objrow.ShapeDefaultStereotype == string.Empty
                                                             select objrow))
                        {
                            if (!this.lst.Contains(item))
                            {
                                this.lst.Add(item);
                            }
                        }
                    }
                    else
                    {
                        foreach (Globals.VisioShape item2 in (from objrow1 in this.gb.UpdatedShapesList.AsEnumerable()
                                                              where string.IsNullOrEmpty(objrow1.ShapeDefaultStereotype)
                                                              select objrow1))
                        {
                            if (!this.lst.Contains(item2))
                            {
                                this.lst.Add(item2);
                            }
                        }
                    }
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.lst;
                }
                catch (Exception exception)
                {
                    ErrorLogs.LogException(exception);
                }
            }
            else
            {
                try
                {
                    BindingSource bindingSource = new BindingSource();
                    if (this.groupByChecked)
                    {
                        foreach (string objrow2 in (from x in this.gb.UpdatedShapesList
                                                    select x.ShapeOriginalName).Distinct().ToList())
                        {
                            Globals.VisioShape visioShape = this.gb.UpdatedShapesList.FirstOrDefault((Globals.VisioShape objrow1) => objrow1.ShapeOriginalName == objrow2);
                            if (visioShape != null && !this.grplst.Contains(visioShape))
                            {
                                this.grplst.Add(visioShape);
                            }
                        }
                        // lst and grplst become the same list object here, so later changes to one
                        // show in the other.
                        this.lst = this.grplst;
                    }
                    else
                    {
                        // ToList gives lst its own list of the same shape objects, so a later
                        // filter rebuild doesn't replace what is bound.
                        this.lst = this.gb.UpdatedShapesList.ToList();
                    }
                    bindingSource.DataSource = this.lst;
                    this.defaultPropertiesGridView.DataSource = bindingSource;
                }
                catch (Exception exception)
                {
                    ErrorLogs.LogException(exception);
                }
            }
        }

        /// <summary>
        /// Switches grouping on or off using groupByChecked. When on, grplst is rebuilt from the
        /// unmapped list or the full list, depending on the other checkbox. When off, grplst
        /// becomes lst itself, or a copy of UpdatedShapesList, and is rebound.
        /// </summary>
        private void chkGroupBy_CheckedChanged(object sender, EventArgs e)
        {
            if (this.groupByChecked)
            {
                try
                {
                    this.grplst = new List<Globals.VisioShape>();
                    if (this.chkshowUnmappedObjects.Checked)
                    {
                        this.Commonshapelstlogic(this.lst);
                    }
                    else
                    {
                        this.Commonshapelstlogic(this.gb.UpdatedShapesList);
                    }
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.grplst;
                }
                catch (Exception exception)
                {
                    ErrorLogs.LogException(exception);
                }
            }
            else
            {
                try
                {
                    if (this.chkshowUnmappedObjects.Checked)
                    {
                        this.grplst = this.lst;
                    }
                    else
                    {
                        this.grplst = this.gb.UpdatedShapesList.ToList();
                    }
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.grplst;
                }
                catch (Exception exception)
                {
                    ErrorLogs.LogException(exception);
                }
            }
        }

        /// <summary>
        /// The button's caption selects the action: "&amp;Save" in create mode, or "&amp;Update",
        /// which the edit constructor sets. Any other caption does nothing.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.btnSave.Text == "&Save")
                {
                    // A failed validation or SaveTemplate leaves the form open so the user can
                    // correct the input.
                    if (this.validation() && this.gb.SaveTemplate(this.txtProfileName.Text, this.txtFileName.Text, this.profile_desc.Text, this.chkskipUnmappedObjects.Checked, this.chkshowUnmappedObjects.Checked, this.groupByChecked))
                    {
                        EAVI.CallMessage("Save Profile!", LanguageUtilities.GetStringValue("PROFILE_SAVED"), MessageBoxButtons.OK);
                        this.processCompleted = true;
                        base.Close();
                    }
                    return;
                }
                if (this.btnSave.Text == "&Update")
                {
                    using (WaitCursor waitCursor = new WaitCursor())
                    {
                        // The element-type table is rebuilt with fresh columns before the update
                        // is written.
                        this.gb.FinalElementTypeDataTable = this.gb.FinalElementDtColumns();
                    }
                    // Update saves under Session.ProfileName, not the locked text box. The form
                    // closes without asking whether or not the save succeeded, and the success
                    // message appears only when it did.
                    if (!string.IsNullOrEmpty(Session.ProfileName) && this.gb.SaveTemplate(Session.ProfileName, this.txtFileName.Text, this.profile_desc.Text, this.chkskipUnmappedObjects.Checked, this.chkshowUnmappedObjects.Checked, this.groupByChecked))
                    {
                        EAVI.CallMessage("Update Profile!", LanguageUtilities.GetStringValue("PROFILE_UPDATED"), MessageBoxButtons.OK);
                    }
                    this.processCompleted = true;
                    base.Close();
                }
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
        }

        /// <summary>
        /// Checks the new profile name and shows a message for the first failing rule. Only spaces
        /// are trimmed, so tabs remain. An empty name is rejected, then a name already used in the
        /// user or system profile directory, then a name with a character that can't appear in a
        /// file name. For example, "My:Profile" fails the last check.
        /// </summary>
        public bool validation()
        {
            try
            {
                string profileName = this.txtProfileName.Text.TrimStart(' ').TrimEnd(' ');
                if (string.IsNullOrEmpty(profileName))
                {
                    EAVI.CallMessage("Field Value Missing!", LanguageUtilities.GetStringValue("ENTER_PROFILE_NAME"), MessageBoxButtons.OK);
                    return false;
                }
                // Both directory paths are joined by plain concatenation, so the check relies on
                // each ending with a separator.
                if (File.Exists(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension) || File.Exists(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension))
                {
                    EAVI.CallMessage("Field Value Exists!", "Profile Name '" + this.txtProfileName.Text + "' already exists!", MessageBoxButtons.OK);
                    return false;
                }
                if (profileName.Contains('\\') || profileName.Contains('/') || profileName.Contains('*') || profileName.Contains('?') || profileName.Contains('"') || profileName.Contains('<') || profileName.Contains('>') || profileName.Contains('|') || profileName.Contains('"') || profileName.Contains(':'))
                {
                    EAVI.CallMessage("InCorrect Value!", "Profile Name should not contain any of the following characters:  / : * ? \" < > |", MessageBoxButtons.OK);
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
                return false;
            }
        }


        /// <summary>
        /// Runs whenever the page picker's text changes. It recomputes the selected pages and
        /// enables Save only when at least one is chosen. It then refilters the shapes, rebuilds
        /// the grid with header styling, and reapplies the filter checkboxes.
        /// </summary>
        private void MultiSelectCombo_TextChanged(object sender, EventArgs e)
        {
            // The "All" entry is excluded by title here, so selecting only "All" leaves the list
            // empty and disables Save.
            this.gb.selectedItems = (from n in this._nodeList
                                            where n.IsSelected && n.Title != "All"
                                            select n.Title).ToList();
            this.SetText();
            this.btnSave.Enabled = false;
            this.gb.UpdatedShapesList = new List<Globals.VisioShape>();
            if (this.gb.selectedItems.Count > 0)
            {
                this.gb.UpdatedShapesList = (from shape in this.gb.ShapesList
                                             where this.gb.selectedItems.Contains(shape.PageName)
                                             select shape).Distinct().ToList();
                this.btnSave.Enabled = true;
            }
            this.defaultPropertiesGridView.DataSource = null;
            this.defaultPropertiesGridView.Columns.Clear();
            this.defaultPropertiesGridView.AutoGenerateColumns = false;
            this.defaultPropertiesGridView.AllowUserToAddRows = false;
            if (this.gb.UpdatedShapesList.Count != 0)
            {
                // Any stereotype missing from the object-type choices is replaced by the first
                // choice. This keeps every combo cell's value among its items. If the choice list
                // is empty, the value becomes null.
                ObservableCollection<string> observableCollection = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true);
                foreach (Globals.VisioShape item in this.gb.UpdatedShapesList)
                {
                    if (!observableCollection.Contains(item.ShapeDefaultStereotype))
                    {
                        item.ShapeDefaultStereotype = observableCollection.FirstOrDefault();
                    }
                }
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.VisioShapeType,
                    DataPropertyName = "ShapeOriginalName",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                };
                this.defaultPropertiesGridView.Columns.Add(dataGridViewTextBoxColumn);
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.ShapeName,
                    DataPropertyName = "ShapeText",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                };
                this.defaultPropertiesGridView.Columns.Add(dataGridViewTextBoxColumn2);
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.ShapeText,
                    DataPropertyName = "Name",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                };
                this.defaultPropertiesGridView.Columns.Add(dataGridViewTextBoxColumn3);
                DataGridViewComboBoxColumn dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn
                {
                    HeaderText = this.gb.ObjectType,
                    DataPropertyName = "ShapeDefaultStereotype",
                    DataSource = observableCollection,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                };
                this.defaultPropertiesGridView.Columns.Add(dataGridViewComboBoxColumn);
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.PageName,
                    DataPropertyName = "PageName",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                };
                this.defaultPropertiesGridView.Columns.Add(dataGridViewTextBoxColumn4);
                this.defaultPropertiesGridView.DataSource = this.gb.UpdatedShapesList;
                EAVI.PopulateBulkMappingCombos(this.gb.UpdatedShapesList, this.cmbBulkVisioShapeType, this.cmbBulkObjectType, this.btnBulkApply);
                // Hides the Name column (index 2); all five columns exist at this point.
                this.defaultPropertiesGridView.Columns[2].Visible = false;
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.BackColor = ColorTranslator.FromHtml("#095FAC");
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, FontStyle.Regular);
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                this.defaultPropertiesGridView.EnableHeadersVisualStyles = false;
                this.defaultPropertiesGridView.Visible = true;
                // Removing the handler before adding it keeps exactly one subscription, even
                // though this method runs on every text change.
                this.defaultPropertiesGridView.DataError -= DefaultPropertiesGridView_DataError;
                this.defaultPropertiesGridView.DataError += DefaultPropertiesGridView_DataError;
            }
            this.checkboxValidation(this.chkshowUnmappedObjects.Checked, this.groupByChecked);
        }

        /// <summary>
        /// Handling the event stops the grid from showing its default error dialog for a cell value
        /// it can't display; the error is dropped.
        /// </summary>
        private void DefaultPropertiesGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Opens the help topic that matches the window title. Other titles do nothing, and view
        /// mode hides the button.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            if (this.Text == "Edit Profile")
            {
                using (WaitCursor waitCursor = new WaitCursor())
                {
                    EAWordImporter.EAWI.DoHelp("index.html#Edit_profiles");
                }
            }
            else if (this.Text == "Create New Profile")
            {
                using (WaitCursor waitCursor = new WaitCursor())
                {
                    EAWordImporter.EAWI.DoHelp("index.html#Create_New_BPMN_profile");
                }
            }
        }

        /// <summary>
        /// Covers every way of closing: Esc, Close, the title bar, and the Save/Update paths, which
        /// set processCompleted first. Answering No cancels the close.
        /// </summary>
        private void EACreateProfile_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.processCompleted && MessageBox.Show("Are you sure you want to close?", "Confirm Close", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Refreshes the profile manager grid passed to the second constructor; in create mode that
        /// field is null and nothing happens.
        /// </summary>
        private void defaultPropertiesGridView_Scroll(object sender, ScrollEventArgs e)
        {
            if (this.ProfileManagerGridView != null)
            {
                this.ProfileManagerGridView.Refresh();
            }
        }

        /// <summary>
        /// Entering a cell of the object-type combo column starts editing and opens its list, so
        /// one click is enough to choose. BeginInvoke defers DroppedDown until the current event
        /// has finished and the editing control is ready.
        /// </summary>
        private void defaultPropertiesGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (this.defaultPropertiesGridView.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                this.defaultPropertiesGridView.BeginEdit(selectAll: true);
                if (this.defaultPropertiesGridView.EditingControl is System.Windows.Forms.ComboBox combo)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        combo.DroppedDown = true;
                    });
                }
            }
        }

        /// <summary>
        /// Shows or hides the shared dropdown form that acts as the page picker's list. If that
        /// form is null, clicking does nothing.
        /// </summary>
        private void MultiSelectCombo_MouseDown(object sender, MouseEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (this.isDropdownVisible)
            {
                Common.Globals.dropdownFormGlobal.Hide();
                this.isDropdownVisible = false;
            }
            else if (Common.Globals.dropdownFormGlobal != null)
            {
                // Places the dropdown form just under the combo: the combo's bottom-left corner is
                // converted to screen coordinates.
                System.Drawing.Point location = comboBox.PointToScreen(new System.Drawing.Point(0, comboBox.Height));
                Common.Globals.dropdownFormGlobal.Location = location;
                // Removing the handler before adding it keeps one subscription across repeated
                // clicks; losing focus hides the form.
                Common.Globals.dropdownFormGlobal.Deactivate -= DropdownForm_Deactivate;
                Common.Globals.dropdownFormGlobal.Deactivate += DropdownForm_Deactivate;
                Common.Globals.dropdownFormGlobal.Show();
                Common.Globals.dropdownFormGlobal.BringToFront();
                this.isDropdownVisible = true;
            }
        }

        private void DropdownForm_Deactivate(object sender, EventArgs e)
        {
            if (Common.Globals.dropdownFormGlobal != null && Common.Globals.dropdownFormGlobal.Visible)
            {
                Common.Globals.dropdownFormGlobal.Hide();
            }
        }

        /// <summary>
        /// Blocks typing, so pages can only be chosen through the dropdown form.
        /// </summary>
        private void MultiSelectCombo_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Sets the object type on every listed shape of the chosen shape type at once. Index 0 in
        /// either combo counts as no choice. A shape type is required, but an empty object type is
        /// allowed and maps the shapes to an empty value.
        /// </summary>
        private void btnBulkApply_Click(object sender, EventArgs e)
        {
            try
            {
                string strVisio = this.cmbBulkVisioShapeType.SelectedIndex > 0 ? this.cmbBulkVisioShapeType.SelectedItem.ToString() : string.Empty;
                string strObj = this.cmbBulkObjectType.SelectedIndex > 0 ? this.cmbBulkObjectType.SelectedItem.ToString() : string.Empty;
                if (string.IsNullOrEmpty(strVisio))
                {
                    System.Windows.Forms.MessageBox.Show(LanguageUtilities.GetStringValue("BULK_MAPPING_SELECT_VISIO_SHAPE_TYPE"), LanguageUtilities.GetStringValue("BULK_MAPPING"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // Works on UpdatedShapesList, whose shape objects are the grid's rows, so a
                // Refresh is enough to show the new values. The call returns how many shapes
                // changed.
                int updated = EAVI.ApplyBulkMapping(this.gb.UpdatedShapesList, strVisio, strObj);
                this.defaultPropertiesGridView.Refresh();
                // An empty object type is shown as "" in the message. For example: 3 shapes mapped
                // to '""'.
                string strDisplay = string.IsNullOrWhiteSpace(strObj) ? "\"\"" : strObj;
                System.Windows.Forms.MessageBox.Show(updated.ToString() + " shapes mapped to '" + strDisplay + "'.", LanguageUtilities.GetStringValue("BULK_MAPPING"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Both combos go back to index 0, their no-choice entry, after each apply.
                this.cmbBulkVisioShapeType.SelectedIndex = 0;
                this.cmbBulkObjectType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Disposes the designer-created components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. KeyPreview lets HandleEsc see Esc from any control. txtdiagramtype
        /// sits almost on top of MultiSelectCombo, hidden until view mode swaps them. The default
        /// title "Create New Profile" is the one btnHelp_Click tests for. The bulk-mapping combos
        /// and Apply button start disabled. Scaling follows the screen DPI from a 120 dpi base.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EACreateProfile));
            this.lblProfileName = new Label();
            this.defaultPropertiesGridView = new DataGridView();
            this.chkskipUnmappedObjects = new CheckBox();
            this.chkshowUnmappedObjects = new CheckBox();
            this.btnBrowse = new Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.profile_desc = new System.Windows.Forms.TextBox();
            this.txtProfileName = new System.Windows.Forms.TextBox();
            this.lblDiagram = new Label();
            this.lblFileName = new Label();
            this.lblprofileDesc = new Label();
            this.btnClose = new Button();
            this.btnSave = new Button();
            this.MultiSelectCombo = new ComboBox();
            this.txtdiagramtype = new System.Windows.Forms.TextBox();
            this.grpProfileInfo = new GroupBox();
            this.grpSetting = new GroupBox();
            this.lblArrow = new Label();
            this.btnBulkApply = new Button();
            this.cmbBulkObjectType = new ComboBox();
            this.cmbBulkVisioShapeType = new ComboBox();
            this.lblBulkMapping = new Label();
            this.btnHelp = new Button();
            ((ISupportInitialize)this.defaultPropertiesGridView).BeginInit();
            this.grpProfileInfo.SuspendLayout();
            this.grpSetting.SuspendLayout();
            base.SuspendLayout();
            this.lblProfileName.AutoSize = true;
            this.lblProfileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblProfileName.Location = new System.Drawing.Point(9, 34);
            this.lblProfileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(89, 17);
            this.lblProfileName.TabIndex = 0;
            this.lblProfileName.Text = "Profile Name";
            this.defaultPropertiesGridView.AllowUserToAddRows = false;
            this.defaultPropertiesGridView.AllowUserToResizeRows = false;
            this.defaultPropertiesGridView.BackgroundColor = System.Drawing.Color.White;
            this.defaultPropertiesGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.defaultPropertiesGridView.GridColor = SystemColors.ControlDarkDark;
            this.defaultPropertiesGridView.Location = new System.Drawing.Point(12, 112);
            this.defaultPropertiesGridView.Margin = new System.Windows.Forms.Padding(2);
            this.defaultPropertiesGridView.MultiSelect = false;
            this.defaultPropertiesGridView.Name = "defaultPropertiesGridView";
            this.defaultPropertiesGridView.RowHeadersVisible = false;
            this.defaultPropertiesGridView.RowHeadersWidth = 51;
            this.defaultPropertiesGridView.RowTemplate.Height = 24;
            this.defaultPropertiesGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.defaultPropertiesGridView.Size = new System.Drawing.Size(606, 230);
            this.defaultPropertiesGridView.TabIndex = 12;
            this.defaultPropertiesGridView.CellEnter += new DataGridViewCellEventHandler(this.defaultPropertiesGridView_CellEnter);
            this.defaultPropertiesGridView.Scroll += new ScrollEventHandler(this.defaultPropertiesGridView_Scroll);
            this.chkskipUnmappedObjects.AutoSize = true;
            this.chkskipUnmappedObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkskipUnmappedObjects.Location = new System.Drawing.Point(289, 31);
            this.chkskipUnmappedObjects.Margin = new System.Windows.Forms.Padding(2);
            this.chkskipUnmappedObjects.Name = "chkskipUnmappedObjects";
            this.chkskipUnmappedObjects.Size = new System.Drawing.Size(271, 21);
            this.chkskipUnmappedObjects.TabIndex = 11;
            this.chkskipUnmappedObjects.Text = "Skip Unmapped Objects During Import";
            this.chkskipUnmappedObjects.UseVisualStyleBackColor = true;
            this.chkshowUnmappedObjects.AutoSize = true;
            this.chkshowUnmappedObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkshowUnmappedObjects.Location = new System.Drawing.Point(15, 31);
            this.chkshowUnmappedObjects.Margin = new System.Windows.Forms.Padding(2);
            this.chkshowUnmappedObjects.Name = "chkshowUnmappedObjects";
            this.chkshowUnmappedObjects.Size = new System.Drawing.Size(222, 21);
            this.chkshowUnmappedObjects.TabIndex = 9;
            this.chkshowUnmappedObjects.Text = "Only Show Unmapped Objects";
            this.chkshowUnmappedObjects.UseVisualStyleBackColor = true;
            this.chkshowUnmappedObjects.CheckedChanged += new EventHandler(this.chkshowUnmappedObjects_CheckedChanged);
            this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnBrowse.Location = new System.Drawing.Point(546, 106);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 28);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.txtFileName.BackColor = SystemColors.Window;
            this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtFileName.Location = new System.Drawing.Point(139, 108);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(2);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(395, 23);
            this.txtFileName.TabIndex = 6;
            this.profile_desc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.profile_desc.Location = new System.Drawing.Point(139, 70);
            this.profile_desc.Margin = new System.Windows.Forms.Padding(2);
            this.profile_desc.Name = "profile_desc";
            this.profile_desc.Size = new System.Drawing.Size(395, 23);
            this.profile_desc.TabIndex = 5;
            this.txtProfileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtProfileName.Location = new System.Drawing.Point(139, 30);
            this.txtProfileName.Margin = new System.Windows.Forms.Padding(2);
            this.txtProfileName.Name = "txtProfileName";
            this.txtProfileName.Size = new System.Drawing.Size(395, 23);
            this.txtProfileName.TabIndex = 4;
            this.lblDiagram.AutoSize = true;
            this.lblDiagram.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblDiagram.Location = new System.Drawing.Point(9, 151);
            this.lblDiagram.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDiagram.Name = "lblDiagram";
            this.lblDiagram.Size = new System.Drawing.Size(61, 17);
            this.lblDiagram.TabIndex = 3;
            this.lblDiagram.Text = "Diagram";
            this.lblFileName.AutoSize = true;
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblFileName.Location = new System.Drawing.Point(9, 112);
            this.lblFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(123, 17);
            this.lblFileName.TabIndex = 2;
            this.lblFileName.Text = "Sample Document";
            this.lblprofileDesc.AutoSize = true;
            this.lblprofileDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblprofileDesc.Location = new System.Drawing.Point(9, 74);
            this.lblprofileDesc.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblprofileDesc.Name = "lblprofileDesc";
            this.lblprofileDesc.Size = new System.Drawing.Size(123, 17);
            this.lblprofileDesc.TabIndex = 1;
            this.lblprofileDesc.Text = "Profile Description";
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnClose.Location = new System.Drawing.Point(482, 572);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSave.Location = new System.Drawing.Point(391, 572);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 28);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.MultiSelectCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.MultiSelectCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MultiSelectCombo.FormattingEnabled = true;
            this.MultiSelectCombo.ItemHeight = 17;
            this.MultiSelectCombo.Location = new System.Drawing.Point(139, 146);
            this.MultiSelectCombo.Margin = new System.Windows.Forms.Padding(2);
            this.MultiSelectCombo.Name = "MultiSelectCombo";
            this.MultiSelectCombo.Size = new System.Drawing.Size(395, 25);
            this.MultiSelectCombo.TabIndex = 15;
            this.MultiSelectCombo.TextChanged += new EventHandler(this.MultiSelectCombo_TextChanged);
            this.MultiSelectCombo.KeyPress += new KeyPressEventHandler(this.MultiSelectCombo_KeyPress);
            this.MultiSelectCombo.MouseDown += new MouseEventHandler(this.MultiSelectCombo_MouseDown);
            this.txtdiagramtype.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f);
            this.txtdiagramtype.Location = new System.Drawing.Point(139, 148);
            this.txtdiagramtype.Margin = new System.Windows.Forms.Padding(2);
            this.txtdiagramtype.Name = "txtdiagramtype";
            this.txtdiagramtype.Size = new System.Drawing.Size(395, 22);
            this.txtdiagramtype.TabIndex = 4;
            this.txtdiagramtype.Visible = false;
            this.grpProfileInfo.Controls.Add(this.profile_desc);
            this.grpProfileInfo.Controls.Add(this.lblProfileName);
            this.grpProfileInfo.Controls.Add(this.lblprofileDesc);
            this.grpProfileInfo.Controls.Add(this.lblFileName);
            this.grpProfileInfo.Controls.Add(this.MultiSelectCombo);
            this.grpProfileInfo.Controls.Add(this.lblDiagram);
            this.grpProfileInfo.Controls.Add(this.txtProfileName);
            this.grpProfileInfo.Controls.Add(this.txtFileName);
            this.grpProfileInfo.Controls.Add(this.btnBrowse);
            this.grpProfileInfo.Controls.Add(this.txtdiagramtype);
            this.grpProfileInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.grpProfileInfo.Location = new System.Drawing.Point(12, 12);
            this.grpProfileInfo.Margin = new System.Windows.Forms.Padding(2);
            this.grpProfileInfo.Name = "grpProfileInfo";
            this.grpProfileInfo.Padding = new System.Windows.Forms.Padding(2);
            this.grpProfileInfo.Size = new System.Drawing.Size(633, 188);
            this.grpProfileInfo.TabIndex = 17;
            this.grpProfileInfo.TabStop = false;
            this.grpProfileInfo.Text = "Profile Information";
            this.grpSetting.Controls.Add(this.lblArrow);
            this.grpSetting.Controls.Add(this.defaultPropertiesGridView);
            this.grpSetting.Controls.Add(this.btnBulkApply);
            this.grpSetting.Controls.Add(this.cmbBulkObjectType);
            this.grpSetting.Controls.Add(this.cmbBulkVisioShapeType);
            this.grpSetting.Controls.Add(this.lblBulkMapping);
            this.grpSetting.Controls.Add(this.chkshowUnmappedObjects);
            this.grpSetting.Controls.Add(this.chkskipUnmappedObjects);
            this.grpSetting.Location = new System.Drawing.Point(15, 206);
            this.grpSetting.Margin = new System.Windows.Forms.Padding(2);
            this.grpSetting.Name = "grpSetting";
            this.grpSetting.Padding = new System.Windows.Forms.Padding(2);
            this.grpSetting.Size = new System.Drawing.Size(630, 355);
            this.grpSetting.TabIndex = 18;
            this.grpSetting.TabStop = false;
            this.grpSetting.Text = "Settings";
            this.lblArrow.AutoSize = true;
            this.lblArrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f);
            this.lblArrow.Location = new System.Drawing.Point(320, 70);
            this.lblArrow.Name = "lblArrow";
            this.lblArrow.Size = new System.Drawing.Size(32, 25);
            this.lblArrow.TabIndex = 25;
            this.lblArrow.Text = "→";
            this.btnBulkApply.Enabled = false;
            this.btnBulkApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnBulkApply.Location = new System.Drawing.Point(551, 71);
            this.btnBulkApply.Margin = new System.Windows.Forms.Padding(2);
            this.btnBulkApply.Name = "btnBulkApply";
            this.btnBulkApply.Size = new System.Drawing.Size(75, 25);
            this.btnBulkApply.TabIndex = 23;
            this.btnBulkApply.Text = "Apply";
            this.btnBulkApply.UseVisualStyleBackColor = true;
            this.btnBulkApply.Click += new EventHandler(this.btnBulkApply_Click);
            this.cmbBulkObjectType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBulkObjectType.Enabled = false;
            this.cmbBulkObjectType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmbBulkObjectType.FormattingEnabled = true;
            this.cmbBulkObjectType.Location = new System.Drawing.Point(357, 70);
            this.cmbBulkObjectType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBulkObjectType.Name = "cmbBulkObjectType";
            this.cmbBulkObjectType.Size = new System.Drawing.Size(180, 25);
            this.cmbBulkObjectType.TabIndex = 22;
            this.cmbBulkVisioShapeType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBulkVisioShapeType.Enabled = false;
            this.cmbBulkVisioShapeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmbBulkVisioShapeType.FormattingEnabled = true;
            this.cmbBulkVisioShapeType.Location = new System.Drawing.Point(113, 70);
            this.cmbBulkVisioShapeType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBulkVisioShapeType.Name = "cmbBulkVisioShapeType";
            this.cmbBulkVisioShapeType.Size = new System.Drawing.Size(200, 25);
            this.cmbBulkVisioShapeType.TabIndex = 21;
            this.lblBulkMapping.AutoSize = true;
            this.lblBulkMapping.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblBulkMapping.Location = new System.Drawing.Point(12, 73);
            this.lblBulkMapping.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBulkMapping.Name = "lblBulkMapping";
            this.lblBulkMapping.Size = new System.Drawing.Size(97, 17);
            this.lblBulkMapping.TabIndex = 20;
            this.lblBulkMapping.Text = "Bulk Mapping:";
            this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnHelp.Location = new System.Drawing.Point(570, 571);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(2);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 28);
            this.btnHelp.TabIndex = 19;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(120f, 120f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            base.ClientSize = new System.Drawing.Size(655, 610);
            base.Controls.Add(this.btnHelp);
            base.Controls.Add(this.grpSetting);
            base.Controls.Add(this.grpProfileInfo);
            base.Controls.Add(this.btnSave);
            base.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f);
            this.ForeColor = System.Drawing.Color.Black;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.KeyPreview = true;
            base.Margin = new System.Windows.Forms.Padding(2);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EACreateProfile";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create New Profile";
            ((ISupportInitialize)this.defaultPropertiesGridView).EndInit();
            this.grpProfileInfo.ResumeLayout(false);
            this.grpProfileInfo.PerformLayout();
            this.grpSetting.ResumeLayout(false);
            this.grpSetting.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
