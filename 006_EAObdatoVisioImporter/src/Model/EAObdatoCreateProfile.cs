/*
 * A Windows Forms dialog that creates, edits or views an import profile, which maps each shape of
 * a Visio document to an object type shown in an editable grid. The parameterless constructor
 * opens create mode: Browse loads a document into the Globals helper `gb`, picking pages in
 * MultiSelectCombo filters `gb.ShapesList` by PageName into `gb.UpdatedShapesList`, and Save
 * validates the name and calls `gb.SaveTemplate`. The two-argument constructor opens "View
 * Profile" or "Edit Profile" for the row selected in the caller's grid. It reads the profile XML,
 * copies its fields into the static Session, and lays the stored stereotypes over the matching
 * shapes in one of the `LoadEditprofileGridView` overloads. State is shared through `gb`'s lists,
 * `_nodeList` (the page entries behind the diagram selector), Session and `processCompleted`,
 * which decides whether closing asks for confirmation.
 */
namespace EAObdatoVisioImporter.Model
{
    using EAObdatoVisioImporter.Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Information about EAObdatoCreateProfile.
    /// </summary>
    public class EAObdatoCreateProfile : Form
    {
        #region Constructor

        /// <summary>
        /// The _node list
        /// </summary>
        private ObservableCollection<Node> _nodeList = new ObservableCollection<Node>();

        /// <summary>
        /// The profile manager grid view.
        /// </summary>
        private DataGridView ProfileManagerGridView;

        /// <summary>
        /// The gb
        /// </summary>
        private Globals gb = new Globals();

        /// <summary>
        /// The dt
        /// </summary>
        private DataTable dt = new DataTable();

        /// <summary>
        /// The grplst
        /// </summary>
        private List<Globals.VisioShape> grplst = new List<Globals.VisioShape>();

        /// <summary>
        /// The LST
        /// </summary>
        private List<Globals.VisioShape> lst = new List<Globals.VisioShape>();

        /// <summary>
        /// The items source
        /// </summary>
        private Dictionary<string, object> ItemsSource = new Dictionary<string, object>();

        /// <summary>
        /// The text new
        /// </summary>
        private string Text_new = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="EAObdatoCreateProfile"/> class.
        /// </summary>
        public EAObdatoCreateProfile()
        {
            // Controls exist only after InitializeComponent, so it must run before any of the
            // lines below touch them.
            this.InitializeComponent();
            // InitializeComponent sets KeyPreview, so the form sees Escape before the focused
            // control does.
            KeyDown += this.HandleEsc;
            // Save stays disabled until MultiSelectCombo_TextChanged finds at least one selected
            // page and enables it.
            this.btnSave.Enabled = false;
            // The grid is shown again only when a selection produces rows to bind.
            this.defaultPropertiesGridView.Visible = false;
            // Only this create-mode constructor clears the import session id and resets the
            // helper; the two-argument constructor skips these steps.
            Session.ImportSessionId = string.Empty;
            this.gb.DeleteTempFolder();
            this.gb.ResetAll();
            // Without this subscription, closing through the title bar or Escape would skip the
            // confirmation in EACreateProfile_FormClosing.
            this.FormClosing += this.EACreateProfile_FormClosing;
            // The page selector stays disabled until btnBrowse_Click has loaded a document and
            // enables it.
            this.MultiSelectCombo.Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EAObdatoCreateProfile"/> class.
        /// </summary>
        /// <param name="dataGrid">The data grid.</param>
        /// <param name="WindowName">Name of the window.</param>
        public EAObdatoCreateProfile(DataGridView dataGrid, string WindowName)
        {
            // The wait cursor covers the profile loading below and is reset at the end of the
            // constructor.
            Cursor.Current = Cursors.WaitCursor;

            this.InitializeComponent();

            KeyDown += this.HandleEsc;
            this.FormClosing += this.EACreateProfile_FormClosing;
            // The title doubles as the mode flag: it is compared exactly below and again in the
            // help handler.
            this.Text = WindowName;
            // The caller's grid; its first selected row names the profile to show, and its Refresh
            // is also called when this form's grid scrolls.
            this.ProfileManagerGridView = dataGrid;
            // Only these two exact strings change the layout; any other title leaves the create
            // layout from InitializeComponent, with ProfileManagerGridView set.
            if (WindowName == "View Profile")
            {
                this.Commonviewmethod();
            }
            else if (WindowName == "Edit Profile")
            {
                // The name is locked because an update saves under Session.ProfileName, not under
                // the text box.
                this.txtProfileName.ReadOnly = true;
                this.CommonEditmethod();
                // btnSave_Click branches on this exact text, so "&Update" and "&Save" must match
                // there.
                this.btnSave.Text = "&Update";
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handles the esc.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Any key other than Escape passes through.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Sets up the form to view the selected profile.
        /// </summary>
        public void Commonviewmethod()
        {
            // View mode swaps the page selector for the read-only txtdiagramtype box and hides
            // every editing control.
            this.txtdiagramtype.Visible = true;
            this.MultiSelectCombo.Visible = false;
            this.btnBrowse.Visible = false;
            this.btnSave.Visible = false;
            this.HelpButton = false;
            this.lblBulkMapping.Visible = false;
            this.cmbBulkVisioShapeType.Visible = false;
            this.cmbBulkObjectType.Visible = false;
            this.btnBulkApply.Visible = false;
            this.lblArrow.Visible = false;
            this.txtProfileName.ReadOnly = true;
            this.profile_desc.ReadOnly = true;
            this.txtdiagramtype.ReadOnly = true;

            this.defaultPropertiesGridView.ReadOnly = true;

            this.txtProfileName.BackColor = System.Drawing.SystemColors.Window;
            this.profile_desc.BackColor = System.Drawing.SystemColors.Window;
            this.txtdiagramtype.BackColor = System.Drawing.SystemColors.Window;
            // Set up front so that closing a view, including the early Close below, never asks for
            // confirmation.
            this.processCompleted = true;
            // With no selection the form opens empty; no message is shown.
            if (ProfileManagerGridView.SelectedRows.Count == 0)
            {
                return;
            }

            // DataBoundItem is a DataRowView only when the caller's grid is bound to a DataTable
            // or DataView; otherwise the form stays empty.
            DataRowView selectedRow = ProfileManagerGridView.SelectedRows[0].DataBoundItem as DataRowView;
            if (selectedRow == null)
            {
                return;
            }

            // Columns are read by position: 0 holds the profile name, 2 the profile type.
            string name = selectedRow[0].ToString(); // Name
            string profileType = selectedRow[2].ToString(); // Type
            // Both flags are passed as false, so checkboxValidation does nothing for a view.
            bool chkshowUnmappedObjectsIsChecked = false;
            bool chkGroupByIsChecked = false;
            string diagramList = string.Empty;
            // Path.Combine is used, so the directory values need no trailing separator here,
            // unlike the concatenations in CommonEditmethod and validation.
            string UserProfilepath = Path.Combine(Session.VisioProfileDirPath, name + Session.ProfileFileExtension);
            string SystemProfilepath = Path.Combine(Session.UVisioProfileDirPath, name + Session.ProfileFileExtension);
            // A profile found in either directory can be viewed; if it is in neither, the form
            // shows nothing and gives no message.
            if (File.Exists(UserProfilepath) || File.Exists(SystemProfilepath))
            {
                if (!string.IsNullOrEmpty(name))
                {
                    this.gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(name, string.Empty);
                }

                if (!string.IsNullOrEmpty(this.gb.ProfileXML))
                {
                    var profile = new Profile();
                    // Only the first Profile read from the XML is used.
                    Profile prof = profile.Read(this.gb.ProfileXML).FirstOrDefault();
                    if (prof != null)
                    {
                        Session.FileName = prof.DocumentPath;
                        Session.ProfileName = prof.Name;
                        Session.ProfileDescription = prof.Description;
                        diagramList = prof.Diagrams;

                        // A missing sample document ends the view with a warning; because
                        // processCompleted is already true, Close skips the confirmation.
                        if (!File.Exists(Session.FileName))
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EXISTING_PATH_MISSING"), "View Profile!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.Close();
                            return;
                        }
                    }
                }

                // Label
                Label label = new Label();
                // A Type row is added at run time, 39 pixels below the Diagram row (label at y
                // 151), so the group grows by 30 and the settings group, buttons, grid and form
                // shift by the same amount.
                label.Text = "Type";
                label.AutoSize = true;
                label.Location = new System.Drawing.Point(9, 190);
                TextBox textbox = new TextBox()
                {
                    Width = 395,
                    Height = 24,
                    ReadOnly = true,
                    BackColor = System.Drawing.SystemColors.Window,
                    Location = new System.Drawing.Point(139, 187),
                };

                // Add the controls to the form
                this.grpProfileInfo.Controls.Add(label);
                // The new label and text box belong to grpProfileInfo, so their locations are
                // relative to that group.
                this.grpProfileInfo.Controls.Add(textbox);

                this.grpProfileInfo.Height += 30;
                this.grpSetting.Top += 30;
                this.btnSave.Top += 30;
                this.btnClose.Top += 30;
                // Save is hidden in view mode, and Close also moves 88 pixels to the right.
                this.btnClose.Left += 88;

                // The grid moves to the top of the settings group, into the space of the
                // bulk-mapping row hidden above, and grows by 48 pixels.
                this.defaultPropertiesGridView.Location = new System.Drawing.Point(12, 20);
                this.defaultPropertiesGridView.Height += 48;
                this.Height += 30;

                this.profile_desc.Text = Session.ProfileDescription;
                this.txtProfileName.Text = Session.ProfileName;
                this.txtFileName.Text = Session.FileName;
                // The type shown comes from the caller's grid row, not from the profile XML.
                textbox.Text = profileType;
                // The six-argument overload is used with isView true, which fills the read-only
                // txtdiagramtype instead of MultiSelectCombo.
                this.LoadEditprofileGridView(this.gb.ProfileXML, chkshowUnmappedObjectsIsChecked, chkGroupByIsChecked, name, true, diagramList);
            }
        }

        /// <summary>
        /// Sets up the form to edit the selected profile.
        /// </summary>
        public void CommonEditmethod()
        {
            // Any exception, including a null cell value or a profile that cannot be read, is
            // logged, and the constructor goes on to show the form.
            try
            {
                if (this.ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    DataGridViewRow row = this.ProfileManagerGridView.SelectedRows[0];
                    // Cells are read by position as in Commonviewmethod; Value.ToString throws on
                    // an empty cell, which lands in the catch.
                    string name = row.Cells[0].Value.ToString(); // Name
                    string profileType = row.Cells[2].Value.ToString(); // ProfileType
                    string diagramList = string.Empty;
                    // System-defined profiles are refused with a message; the constructor still
                    // shows the form with the "&Update" caption and empty fields.
                    if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                    {
                        EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_EDIT"), MessageBoxButtons.OK);
                        return;
                    }

                    this.btnBrowse.Enabled = true;
                    this.btnSave.Enabled = true;
                    this.chkskipUnmappedObjects.Enabled = true;
                    this.chkshowUnmappedObjects.Enabled = true;
                    // The helper is reset before any profile data is read into it.
                    this.gb.ResetAll();
                    // Only the user profile directory is checked, and by concatenation, so
                    // VisioProfileDirPath must end with a separator for this test to find the
                    // file.
                    if (File.Exists(Session.VisioProfileDirPath + name + Session.ProfileFileExtension))
                    {
                        if (!string.IsNullOrEmpty(name))
                        {
                            this.gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(name, string.Empty);
                        }

                        if (!string.IsNullOrEmpty(this.gb.ProfileXML))
                        {
                            var profile = new Profile();
                            // Nothing checks prof for null; an empty read throws here and the
                            // catch skips the grid load.
                            var prof = profile.Read(this.gb.ProfileXML).FirstOrDefault();
                            Session.FileName = prof.DocumentPath;
                            Session.ProfileName = prof.Name;
                            Session.ProfileDescription = prof.Description;
                            // Setting chkshowUnmappedObjects.Checked raises its CheckedChanged
                            // handler if the value changes, and that handler rebinds the grid to
                            // whatever UpdatedShapesList holds at that moment; the grid load below
                            // calls checkboxValidation again.
                            this.chkskipUnmappedObjects.Checked = Convert.ToBoolean(prof.SkipUnmappedObject);
                            this.chkshowUnmappedObjects.Checked = Convert.ToBoolean(prof.ShowUnmappedObject);
                            diagramList = prof.Diagrams;

                            // Unlike view mode, a missing document only warns; editing continues
                            // with the stored path.
                            if (!File.Exists(Session.FileName))
                            {
                                EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_EXISTING_PATH_MISSING"), MessageBoxButtons.OK);
                            }
                        }
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    this.profile_desc.Text = Session.ProfileDescription;
                    this.txtProfileName.Text = Session.ProfileName;
                    this.txtFileName.Text = Session.FileName;
                    // The element type table gets fresh columns before the grid load and before
                    // any later Update.
                    this.gb.FinalElementTypeDataTable = this.gb.FinalElementDtColumns();

                    // Load GridView
                    this.LoadEditprofileGridView(this.gb.ProfileXML, name, false, diagramList);
                }
                else
                {
                    // Reached when the caller's grid has no selected row.
                    EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the edit profile grid view.
        /// </summary>
        /// <param name="profxml">The profxml.</param>
        /// <param name="ProfileName">Name of the profile.</param>
        /// <param name="isView">if set to <c>true</c> [is view].</param>
        /// <param name="diagname">The diagname.</param>
        public void LoadEditprofileGridView(string profxml, string ProfileName, bool isView, string diagname)
        {
            try
            {
                // The page selection is rebuilt from scratch on each load.
                this.gb.selectedItems = new List<string>();
                this.gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, ProfileName, isView);
                // Passed by ref so the helper can replace `_nodeList` with the page entries of the
                // loaded document.
                this.gb.PopulateCheckBoxList(this.MultiSelectCombo, ref this._nodeList);
                this.gb.UpdatedShapesList = new List<Globals.VisioShape>();
                if (!string.IsNullOrEmpty(diagname))
                {
                    // The stored diagram list is comma-separated, and each part is trimmed, so
                    // "Page-1, Page-2" becomes two names; a value with no comma is kept whole and
                    // is not trimmed.
                    this.gb.selectedItems = !diagname.Contains(",") ? new List<string> { diagname } : diagname.Split(',').Select(item => item.Trim()).ToList();
                }
                else
                {
                    // With no stored diagrams, every page except the entry at Index 0 is selected;
                    // SetText treats that entry as "All".
                    this.gb.selectedItems.AddRange(this._nodeList.Where(node => node.Index != 0).Select(node => node.Title).ToList());
                }

                foreach (var item in this._nodeList)
                {
                    // A partial selection ticks each page by name and skips Index -1 entries. A
                    // full selection, that is one less than the node count, ticks every entry
                    // including "All". For example, with "All" plus 3 pages, 2 stored names tick
                    // just those 2, while 3 stored names tick all 4 entries.
                    if (this.gb.selectedItems.Count != 0 && this.gb.selectedItems.Count != this._nodeList.Count - 1 && item.Index != -1)
                    {
                        item.IsSelected = this.gb.selectedItems.Contains(item.Title);
                    }
                    else if (this.gb.selectedItems.Count == this._nodeList.Count - 1)
                    {
                        item.IsSelected = true;
                    }
                }

                // The selector is built only after IsSelected has been set on the nodes above, so
                // it opens with the stored ticks.
                this.gb.SetupMultiSelectComboBox(this.MultiSelectCombo, this._nodeList);

                var elementTypeObjTemp = new Profile.ElementType();

                // Stored mappings are laid over the loaded shapes: for each XML entry, only the
                // first shape with the same Name and PageName gets its element type and
                // stereotype, and entries with no match are ignored.
                foreach (var sValue in elementTypeObjTemp.Read(profxml).ToList())
                {
                    string propname = sValue.PropertyName;
                    if (this.gb.ShapesList != null)
                    {
                        var obj = this.gb.ShapesList.FirstOrDefault(objrow => objrow.Name == propname && objrow.PageName == sValue.PageName);
                        if (obj != null)
                        {
                            obj.ShapeDefaultElementtype = sValue.ElementType1;
                            obj.ShapeDefaultStereotype = sValue.Streotype;
                        }
                    }
                }

                // The grid is narrowed to the stored pages only when the profile names some;
                // otherwise the whole ShapesList is bound.
                this.gb.UpdatedShapesList = this.gb.selectedItems.Count > 0 && !string.IsNullOrEmpty(diagname) ? this.gb.ShapesList.Where(shape => this.gb.selectedItems.Contains(shape.PageName)).Distinct().ToList() : this.gb.ShapesList;
                // The selector shows "All" when no diagrams are stored or every page is stored;
                // otherwise it shows the stored text as written.
                this.MultiSelectCombo.Text = !string.IsNullOrEmpty(diagname) ? this.gb.selectedItems.Count == this._nodeList.Count - 1 ? "All" : diagname : "All";

                // The grid is unbound and its columns dropped, and AutoGenerateColumns is off, so
                // only the five columns added below appear.
                this.defaultPropertiesGridView.DataSource = null;
                this.defaultPropertiesGridView.Columns.Clear();
                this.defaultPropertiesGridView.AutoGenerateColumns = false;
                if (this.gb.UpdatedShapesList.Count > 0)
                {
                    // The column with the ShapeName header binds ShapeText, and the one with the
                    // ShapeText header binds Name; that third column is hidden below.
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.VisioShapeType, DataPropertyName = "ShapeOriginalName", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.ShapeName, DataPropertyName = "ShapeText", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.ShapeText, DataPropertyName = "Name", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });

                    // The only editable column is a drop-down over ShapeDefaultStereotype, filled
                    // from the first column of EAVI.ToGetEAObjectType. The DataError handler is
                    // attached only in MultiSelectCombo_TextChanged.
                    var Bpmndefault = new DataGridViewComboBoxColumn()
                    {
                        HeaderText = this.gb.ObjectType,
                        DataPropertyName = "ShapeDefaultStereotype",
                        DataSource = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true),
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    };

                    this.defaultPropertiesGridView.Columns.Add(Bpmndefault);

                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.PageName, DataPropertyName = "PageName", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
                    // Edits in the grid write into the objects held by gb.UpdatedShapesList, which
                    // SaveTemplate is then called to persist.
                    this.defaultPropertiesGridView.DataSource = this.gb.UpdatedShapesList;
                    // The bulk-mapping combos are refilled from the rows now shown, so their
                    // choices track the page filter.
                    EAVI.PopulateBulkMappingCombos(this.gb.UpdatedShapesList, this.cmbBulkVisioShapeType, this.cmbBulkObjectType, this.btnBulkApply);

                    // Index 2 is the Name-bound column added third above.
                    if (this.defaultPropertiesGridView.Columns.Count > 2)
                    {
                        this.defaultPropertiesGridView.Columns[2].Visible = false;
                    }

                    this.defaultPropertiesGridView.Visible = true;
                    this.defaultPropertiesGridView.Refresh();
                }

                // Re-applies the unmapped-only filter, because rebinding above showed every row.
                this.checkboxValidation(this.chkshowUnmappedObjects.Checked);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the edit profile grid view.
        /// </summary>
        /// <param name="profxml">The profxml.</param>
        /// <param name="chkshowUnmappedObjectsIsChecked">if set to <c>true</c> [CHK show unmapped objects is checked].</param>
        /// <param name="chkGroupByIsChecked">if set to <c>true</c> [CHK group by is checked].</param>
        /// <param name="ProfileName">Name of the profile.</param>
        /// <param name="isView">if set to <c>true</c> [is view].</param>
        /// <param name="diagname">The diagname.</param>
        public void LoadEditprofileGridView(string profxml, bool chkshowUnmappedObjectsIsChecked, bool chkGroupByIsChecked, string ProfileName, bool isView, string diagname)
        {
            try
            {
                // The selection is cleared before the profile is loaded, just as in the other
                // overload.
                this.gb.selectedItems = new List<string>();
                // This runs before the shapes are loaded, so it filters the previous
                // UpdatedShapesList; with the false passed from view mode it does nothing.
                this.checkboxValidation(chkshowUnmappedObjectsIsChecked);
                this.gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, ProfileName, isView);
                // "All" is put first in gb.columnList before the read-only diagram box is filled
                // from it.
                this.gb.columnList.Insert(0, "All");
                this.gb.PopulateCheckBoxListView(this.txtdiagramtype, ref this._nodeList);
                this.gb.UpdatedShapesList = new List<Globals.VisioShape>();
                if (!string.IsNullOrEmpty(diagname))
                {
                    // The same comma split and trim as the edit overload: "A, B" gives ["A", "B"].
                    this.gb.selectedItems = !diagname.Contains(",") ? new List<string> { diagname } : diagname.Split(',').Select(item => item.Trim()).ToList();
                }
                else
                {
                    // With no stored diagrams, every page but the Index 0 entry counts as
                    // selected.
                    this.gb.selectedItems.AddRange(this._nodeList.Where(node => node.Index != 0).Select(node => node.Title).ToList());
                }

                var elementTypeObjTemp = new Profile.ElementType();

                // The same overlay as the edit overload: the first shape matching both Name and
                // PageName takes the stored element type and stereotype.
                foreach (var sValue in elementTypeObjTemp.Read(profxml).ToList())
                {
                    string propname = sValue.PropertyName;
                    if (this.gb.ShapesList != null)
                    {
                        var obj = this.gb.ShapesList.FirstOrDefault(objrow => objrow.Name == propname && objrow.PageName == sValue.PageName);
                        if (obj != null)
                        {
                            obj.ShapeDefaultElementtype = sValue.ElementType1;
                            obj.ShapeDefaultStereotype = sValue.Streotype;
                        }
                    }
                }

                // If no pages are selected, UpdatedShapesList stays the empty list from above and
                // no grid is built.
                if (this.gb.selectedItems.Count > 0)
                {
                    this.gb.UpdatedShapesList = this.gb.ShapesList.Where(shape => this.gb.selectedItems.Contains(shape.PageName)).Distinct().ToList();
                }

                // "All" is shown when the stored page count equals the distinct pages in
                // ShapesList. With pages A, B and C, "A, B, C" gives 3 == 3 and shows "All", while
                // "A, C" is shown as written.
                this.txtdiagramtype.Text = !string.IsNullOrEmpty(diagname) ? this.gb.selectedItems.Count == this.gb.ShapesList.Select(item => item.PageName).Distinct().Count() ? "All" : diagname : "All";
                this.defaultPropertiesGridView.DataSource = null;
                this.defaultPropertiesGridView.Columns.Clear();
                this.defaultPropertiesGridView.AutoGenerateColumns = false;
                // Stops the grid from offering an empty new row at the bottom of the read-only
                // view.
                this.defaultPropertiesGridView.AllowUserToAddRows = false;
                if (this.gb.UpdatedShapesList.Count != 0)
                {
                    // One style instance is shared by every header cell below: an 8-digit ARGB
                    // blue that is fully opaque, with white text.
                    DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
                    dataGridViewCellStyle.BackColor = System.Drawing.ColorTranslator.FromHtml("#FF095FAC");
                    dataGridViewCellStyle.ForeColor = System.Drawing.Color.White;
                    dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);

                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.VisioShapeType, DataPropertyName = "ShapeOriginalName", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, HeaderCell = { Style = dataGridViewCellStyle } });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.ShapeName, DataPropertyName = "ShapeText", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, HeaderCell = { Style = dataGridViewCellStyle } });
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.ShapeText, DataPropertyName = "Name", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, HeaderCell = { Style = dataGridViewCellStyle } });
                    var lastColumn = new DataGridViewComboBoxColumn()
                    {
                        HeaderText = this.gb.ObjectType,
                        DataPropertyName = "ShapeDefaultStereotype",
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        DataSource = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true),
                    };
                    // The style is set after the initializer because this column is built through
                    // a separate variable.
                    lastColumn.HeaderCell.Style = dataGridViewCellStyle;

                    this.defaultPropertiesGridView.Columns.Add(lastColumn);
                    this.defaultPropertiesGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = this.gb.PageName, DataPropertyName = "PageName", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, HeaderCell = { Style = dataGridViewCellStyle } });
                    // The columns bind by DataPropertyName, so the same five columns and order as
                    // the edit overload show here.
                    this.defaultPropertiesGridView.DataSource = this.gb.UpdatedShapesList;
                    EAVI.PopulateBulkMappingCombos(this.gb.UpdatedShapesList, this.cmbBulkVisioShapeType, this.cmbBulkObjectType, this.btnBulkApply);

                    // The Name-bound third column is hidden, as in edit mode.
                    if (this.defaultPropertiesGridView.Columns.Count > 2)
                    {
                        this.defaultPropertiesGridView.Columns[2].Visible = false;
                    }

                    this.defaultPropertiesGridView.Visible = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Every cached list is reset once a file is chosen. Cancelling the dialog
                // leaves the current shape and page lists as they are.
                OpenFileDialog openFileDialog1 = new OpenFileDialog
                {
                    Title = "Open Visio Document",
                    Filter = "Visio Drawing Files (*.vsdx;*.vsd;)|*.vsdx;*.vsd",
                };
                // A cancelled dialog changes nothing, so the previous document stays loaded.
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // New empty lists replace the old ones, so no shapes, pages or selections from
                    // an earlier document survive.
                    this.gb.columnList = new List<string>();
                    this.gb.ShapesList = new List<Globals.VisioShape>();
                    this.gb.selectedItems = new List<string>();
                    // A fresh collection is passed by ref below, so the page entries are rebuilt
                    // for the new file.
                    this._nodeList = new ObservableCollection<Node>();
                    Cursor.Current = Cursors.WaitCursor;
                    this.txtFileName.Text = openFileDialog1.FileName;
                    // The chosen path is written both to the read-only box and to the shared
                    // Session.
                    Session.FileName = this.txtFileName.Text;
                    this.MultiSelectCombo.Text = string.Empty;
                    // The grid is emptied until a page is picked in the selector.
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.Columns.Clear();
                    this.gb.FinalElementTypeDataTable = this.gb.FinalElementDtColumns();

                    // An empty profile name and isView false load the new document with no stored
                    // mappings.
                    this.gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, string.Empty, false);
                    this.gb.PopulateCheckBoxList(this.MultiSelectCombo, ref this._nodeList);

                    // Applies the unmapped-only filter if the box is already ticked.
                    this.checkboxValidation(this.chkshowUnmappedObjects.Checked);
                    this.MultiSelectCombo.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            finally
            {
                // Runs on cancel, success or exception, so the wait cursor never stays.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Checkboxes the validation.
        /// </summary>
        /// <param name="chkshowUnmappedObjectsIsChecked">if set to <c>true</c> [CHK show unmapped objects is checked].</param>
        public void checkboxValidation(bool chkshowUnmappedObjectsIsChecked)
        {
            try
            {
                // When false, nothing happens and the grid keeps its current binding.
                if (chkshowUnmappedObjectsIsChecked)
                {
                    this.lst = new List<Globals.VisioShape>();
                    // Only stereotypes equal to string.Empty match; null values do not, unlike
                    // chkshowUnmappedObjects_CheckedChanged, which uses IsNullOrEmpty.
                    var query = from obj in this.gb.UpdatedShapesList.AsEnumerable()
                                where obj.ShapeDefaultStereotype == string.Empty
                                select obj;
                    if (query.Any())
                    {
                        this.lst.AddRange(query.Where(item => !this.lst.Contains(item)));
                    }

                    // Unbinding first makes the grid reload from the new list instead of keeping
                    // the old rows.
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.lst;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion Constructor
        #region Methods

        /// <summary>
        /// Commonshapelstlogic method
        /// </summary>
        /// <param name="Commonlst"><see cref="Globals.VisioShape"/> A variable</param>
        public void Commonshapelstlogic(List<Globals.VisioShape> Commonlst)
        {
            // Keeps one shape per ShapeOriginalName in grplst. For example, shapes A on p1, B on
            // p1 and A on p2 add A on p1 and B on p1. grplst is never cleared in this form, so
            // repeated calls only add shapes that are not yet present.
            foreach (var s in Commonlst.Select(x => x.ShapeOriginalName).Distinct().ToList())
            {
                Globals.VisioShape obj = Commonlst.AsEnumerable().Where(objrow => objrow.ShapeOriginalName == s).FirstOrDefault();

                if (obj != null)
                {
                    if (!this.grplst.Contains(obj))
                    {
                        this.grplst.Add(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        private void SetText()
        {
            // Builds the comma-separated caption of the selected pages into Text_new.
            StringBuilder stb = new StringBuilder();

            foreach (var item in this._nodeList)
            {
                if (item.IsSelected)
                {
                    // A ticked Index 0 entry replaces everything gathered so far with "All" and
                    // stops the loop.
                    if (item.Index == 0)
                    {
                        stb = new StringBuilder();
                        stb.Append("All");
                        break;
                    }
                    else
                    {
                        stb.Append(item.Title);
                        stb.Append(", ");
                    }
                }
            }

            // Strips the trailing separator: "P1, P2, " becomes "P1, P2". Trailing commas or
            // spaces in the last title are also removed.
            this.Text_new = stb.ToString().TrimEnd(',', ' ');
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkshowUnmappedObjects control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkshowUnmappedObjects_CheckedChanged(object sender, EventArgs e)
        {
            // Checked binds only shapes with no stereotype; unchecked binds every row of
            // UpdatedShapesList again.
            if (this.chkshowUnmappedObjects.Checked)
            {
                try
                {
                    this.lst = new List<Globals.VisioShape>();
                    // Null and empty stereotypes both count as unmapped here; duplicates are
                    // dropped by the Contains check.
                    foreach (var obj in this.gb.UpdatedShapesList.AsEnumerable().Where(objrow1 => string.IsNullOrEmpty(objrow1.ShapeDefaultStereotype)))
                    {
                        if (!this.lst.Contains(obj))
                        {
                            this.lst.Add(obj);
                        }
                    }

                    // Unbinding first makes the grid reload from the new list.
                    this.defaultPropertiesGridView.DataSource = null;
                    this.defaultPropertiesGridView.DataSource = this.lst;
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
            else
            {
                try
                {
                    BindingSource bs = new BindingSource();
                    // ToList makes a new list with the same shape objects, so edits still reach
                    // the objects in UpdatedShapesList; it is wrapped in a BindingSource before
                    // binding.
                    this.lst = this.gb.UpdatedShapesList.ToList();
                    bs.DataSource = this.lst;
                    this.defaultPropertiesGridView.DataSource = bs;
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The button caption selects the action; the edit constructor changes it to
                // "&Update".
                if (this.btnSave.Text == "&Save")
                {
                    // A failed validation leaves the form open, and validation has already shown
                    // its own message.
                    if (this.validation())
                    {
                        // If SaveTemplate returns false, no message is shown and the form stays
                        // open.
                        if (this.gb.SaveTemplate(this.txtProfileName.Text, this.txtFileName.Text, this.profile_desc.Text, this.chkskipUnmappedObjects.Checked, this.chkshowUnmappedObjects.Checked))
                        {
                            EAVI.CallMessage("Save Profile!", LanguageUtilities.GetStringValue("PROFILE_SAVED"), MessageBoxButtons.OK);
                            this.processCompleted = true;
                            this.Close();
                        }
                    }
                }
                else if (this.btnSave.Text == "&Update")
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Only the update path rebuilds the element type table right before saving.
                    this.gb.FinalElementTypeDataTable = this.gb.FinalElementDtColumns();
                    // An update saves under the loaded profile name, not the read-only text box;
                    // with no loaded name nothing is saved.
                    if (!string.IsNullOrEmpty(Session.ProfileName))
                    {
                        if (this.gb.SaveTemplate(Session.ProfileName, this.txtFileName.Text, this.profile_desc.Text, this.chkskipUnmappedObjects.Checked, this.chkshowUnmappedObjects.Checked))
                        {
                            EAVI.CallMessage("Update Profile!", LanguageUtilities.GetStringValue("PROFILE_UPDATED"), MessageBoxButtons.OK);
                        }
                    }

                    // Update closes the form whatever SaveTemplate returned, and without the close
                    // confirmation.
                    this.processCompleted = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Validations this instance.
        /// </summary>
        /// <returns>bool</returns>
        public bool validation()
        {
            try
            {
                // Only spaces are trimmed; tabs and other whitespace stay in the name.
                string pname = this.txtProfileName.Text.TrimStart(' ').TrimEnd(' ').ToString();
                // An empty or all-space name is refused first.
                if (string.IsNullOrEmpty(pname))
                {
                    EAVI.CallMessage("Field Value Missing!", LanguageUtilities.GetStringValue("ENTER_PROFILE_NAME"), MessageBoxButtons.OK);
                    return false;
                }
                else if (File.Exists(Session.VisioProfileDirPath + pname + Session.ProfileFileExtension) || File.Exists(Session.UVisioProfileDirPath + pname + Session.ProfileFileExtension))
                {
                    // The message quotes the untrimmed text box value, while the checks use the
                    // trimmed name.
                    EAVI.CallMessage("Field Value Exists!", "Profile Name '" + this.txtProfileName.Text + "' already exists!", MessageBoxButtons.OK);
                    return false;
                }
                else if (pname.Contains('\\') || pname.Contains('/') || pname.Contains('*') || pname.Contains('?') || pname.Contains('"') || pname.Contains('<') || pname.Contains('>') || pname.Contains('|') || pname.Contains('"') || pname.Contains(':'))
                {
                    EAVI.CallMessage("InCorrect Value!", "Profile Name should not contain any of the following characters:  / : * ? \" < > |", MessageBoxButtons.OK);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // An unexpected error counts as a failed validation, so nothing is saved.
                ErrorLogs.LogException(ex);

                return false;
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the MultiSelectCombo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MultiSelectCombo_TextChanged(object sender, EventArgs e)
        {
            // Titles are read straight from the ticked nodes; the "All" entry is excluded by its
            // title here, not by Index as in the load methods.
            this.gb.selectedItems = this._nodeList.Where(n => n.IsSelected && n.Title != "All").Select(n => n.Title).ToList();
            this.SetText();

            // Save is disabled until the filter below finds at least one selected page.
            this.btnSave.Enabled = false;

            this.gb.UpdatedShapesList = new List<Globals.VisioShape>();

            // Filter List When Item get Selected
            if (this.gb.selectedItems.Count > 0)
            {
                // Only shapes on the ticked pages are kept; with no pages ticked the grid ends up
                // empty and Save stays disabled.
                this.gb.UpdatedShapesList = this.gb.ShapesList.Where(shape => this.gb.selectedItems.Contains(shape.PageName)).Distinct().ToList();
                this.btnSave.Enabled = true;
            }

            this.defaultPropertiesGridView.DataSource = null;
            this.defaultPropertiesGridView.Columns.Clear();
            this.defaultPropertiesGridView.AutoGenerateColumns = false;
            this.defaultPropertiesGridView.AllowUserToAddRows = false;
            if (this.gb.UpdatedShapesList.Count != 0)
            {
                // The same object type list feeds the value check and the drop-down column, so
                // every bound value is in the column's items.
                ObservableCollection<string> eobjecttype = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true);
                foreach (var obj in this.gb.UpdatedShapesList)
                {
                    // Any stereotype missing from the list is replaced with its first entry, or
                    // null if the list is empty, so the drop-down cells hold only listed values.
                    if (!eobjecttype.Contains(obj.ShapeDefaultStereotype))
                    {
                        obj.ShapeDefaultStereotype = eobjecttype.FirstOrDefault();
                    }
                }

                DataGridViewTextBoxColumn colVisioShapeType = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.VisioShapeType,
                    DataPropertyName = "ShapeOriginalName",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                };

                // Columns are added in a fixed order; the hidden index 2 below relies on it.
                this.defaultPropertiesGridView.Columns.Add(colVisioShapeType);

                DataGridViewTextBoxColumn colShapeName = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.ShapeName,
                    DataPropertyName = "ShapeText",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                };

                this.defaultPropertiesGridView.Columns.Add(colShapeName);

                DataGridViewTextBoxColumn colShapeText = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.ShapeText,
                    DataPropertyName = "Name",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                };

                // This column binds Name and is the one hidden below.
                this.defaultPropertiesGridView.Columns.Add(colShapeText);

                DataGridViewComboBoxColumn lastColumn = new DataGridViewComboBoxColumn()
                {
                    HeaderText = this.gb.ObjectType,
                    DataPropertyName = "ShapeDefaultStereotype",
                    DataSource = eobjecttype,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                };
                // The drop-down is the only column without ReadOnly set, so stereotype edits
                // happen only here.
                this.defaultPropertiesGridView.Columns.Add(lastColumn);

                DataGridViewTextBoxColumn colPageName = new DataGridViewTextBoxColumn
                {
                    HeaderText = this.gb.PageName,
                    DataPropertyName = "PageName",
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                };
                this.defaultPropertiesGridView.Columns.Add(colPageName);

                // Bound after the columns exist; with AutoGenerateColumns off, no extra columns
                // appear.
                this.defaultPropertiesGridView.DataSource = this.gb.UpdatedShapesList;
                // Five columns were just added, so index 2 (the Name-bound column) always exists
                // here.
                this.defaultPropertiesGridView.Columns[2].Visible = false;
                EAVI.PopulateBulkMappingCombos(this.gb.UpdatedShapesList, this.cmbBulkVisioShapeType, this.cmbBulkObjectType, this.btnBulkApply);

                // Header colors take effect only because EnableHeadersVisualStyles is turned off
                // below; Windows Forms ignores them while visual styles are on.
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.ColorTranslator.FromHtml("#095FAC");
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
                this.defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                this.defaultPropertiesGridView.EnableHeadersVisualStyles = false;
                this.defaultPropertiesGridView.Visible = true;
                // Removing before adding keeps a single subscription, however many times the
                // selection changes.
                this.defaultPropertiesGridView.DataError -= this.DefaultPropertiesGridView_DataError;
                this.defaultPropertiesGridView.DataError += this.DefaultPropertiesGridView_DataError;
            }

            // Re-applies the unmapped-only filter after the rebind.
            this.checkboxValidation(this.chkshowUnmappedObjects.Checked);
        }

        /// <summary>
        /// Defaults the properties grid view_ data error.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataGridViewDataErrorEventArgs"/> instance containing the event data.</param>
        private void DefaultPropertiesGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Attached only in MultiSelectCombo_TextChanged, so it covers grids built after a page
            // selection, not those built by the load methods.
            e.Cancel = true; // Suppress the default error handling
        }

        /// <summary>
        /// Handles the Click event of the btnClose control.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Picks the help anchor from the window title; "View Profile" hides the Help button, and
        /// any other title does nothing.
        /// </summary>
        private void EAObdatoCreateProfile_HelpButtonClicked(object sender, EventArgs e)
        {
            if (this.Text == "Edit Profile")
            {
                // The wait cursor set here is not reset in this handler.
                Cursor.Current = Cursors.WaitCursor;
                CommonUtilities.DoHelp("index.html#Edit_profiles");
            }
            else if (this.Text == "Create New Profile")
            {
                Cursor.Current = Cursors.WaitCursor;
                CommonUtilities.DoHelp("index.html#Create_New_BPMN_profile");
            }
        }

        /// <summary>
        /// Handles the FormClosing event of the EACreateProfile control when user clicks on "X".
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void EACreateProfile_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If the process is already completed, allow closing without confirmation
            if (this.processCompleted)
            {
                // processCompleted is set by view mode, by a successful Save and by any Update,
                // each before Close.
                return;
            }

            // Display confirmation dialog
            if (MessageBox.Show("Are you sure you want to close?", "Confirm Close", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                // If the user selects "No," cancel the close action
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the Scroll event of the defaultPropertiesGridView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScrollEventArgs"/> instance containing the event data.</param>
        private void defaultPropertiesGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // Null in create mode, where only the parameterless constructor runs.
            if (this.ProfileManagerGridView != null)
            {
                this.ProfileManagerGridView.Refresh(); // Forces the ProfileManagerGridView to update and redraw
            }
        }

        /// <summary>
        /// Handles the CellEnter event of the defaultPropertiesGridView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void defaultPropertiesGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Only drop-down cells open on entry; text cells are read-only.
            if (this.defaultPropertiesGridView.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                // Begin editing the cell to allow interaction with the ComboBox
                this.defaultPropertiesGridView.BeginEdit(true);
                // EditingControl exists only once BeginEdit has created it.
                if (this.defaultPropertiesGridView.EditingControl is ComboBox combo)
                {
                    // Use BeginInvoke to ensure UI thread safety
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        // The drop-down opens after the current event finishes, once the editing
                        // control is in place; opening it during CellEnter itself would come too
                        // early.
                        combo.DroppedDown = true;
                    }));
                }
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the MultiSelectCombo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void MultiSelectCombo_MouseDown(object sender, MouseEventArgs e)
        {
            // The selector shows a shared form from Globals in place of its own list, and
            // isDropdownVisible tracks whether this form last showed it.
            var comboBox = sender as ComboBox;
            if (this.isDropdownVisible)
            {
                // A second mouse-down while the list is open only hides it.
                Globals.dropdownFormGlobal.Hide();
                this.isDropdownVisible = false;
                return;
            }

            // Handle the fake dropdown display
            if (Globals.dropdownFormGlobal != null)
            {
                // Places the list's top-left corner at the combo's bottom-left, in screen
                // coordinates.
                System.Drawing.Point location = comboBox.PointToScreen(new System.Drawing.Point(0, comboBox.Height));
                Globals.dropdownFormGlobal.Location = location;
                // Removing before adding keeps one Deactivate subscription per open.
                Globals.dropdownFormGlobal.Deactivate -= this.DropdownForm_Deactivate;
                Globals.dropdownFormGlobal.Deactivate += this.DropdownForm_Deactivate;
                Globals.dropdownFormGlobal.Show();
                Globals.dropdownFormGlobal.BringToFront();
                this.isDropdownVisible = true;
            }
        }

        /// <summary>
        /// Handles the Deactivate event of the DropdownForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DropdownForm_Deactivate(object sender, EventArgs e)
        {
            // Hide the dropdown when it loses focus (deactivated)
            if (Globals.dropdownFormGlobal != null && Globals.dropdownFormGlobal.Visible)
            {
                // Hides the list when it loses focus, for example when the user clicks elsewhere.
                Globals.dropdownFormGlobal.Hide();
            }
        }

        /// <summary>
        /// Handles the KeyPress event of the MultiSelectCombo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyPressEventArgs"/> instance containing the event data.</param>
        private void MultiSelectCombo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Disable keyboard input in the combo box
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Click event of the btnBulkApply control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnBulkApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Index 0 counts as no choice, as does -1 when nothing is selected.
                string visioShapeType = this.cmbBulkVisioShapeType.SelectedIndex > 0 ? this.cmbBulkVisioShapeType.SelectedItem.ToString() : string.Empty;
                string eaObjectType = this.cmbBulkObjectType.SelectedIndex > 0 ? this.cmbBulkObjectType.SelectedItem.ToString() : string.Empty;

                // A shape type is required; an empty object type is allowed and maps the shapes to
                // an empty value.
                if (string.IsNullOrEmpty(visioShapeType))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("BULK_MAPPING_SELECT_VISIO_SHAPE_TYPE"), LanguageUtilities.GetStringValue("BULK_MAPPING"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Only the rows in UpdatedShapesList, the pages currently shown, are changed; the
                // call returns how many were mapped.
                int count = EAVI.ApplyBulkMapping(this.gb.UpdatedShapesList, visioShapeType, eaObjectType);

                // Redraws the cells from the changed shape objects.
                this.defaultPropertiesGridView.Refresh();

                // An empty target is shown as "" in quotes, so mapping 5 shapes to nothing
                // reports: 5 shapes mapped to '""'.
                string eaTypeLabel = string.IsNullOrWhiteSpace(eaObjectType) ? "\"\"" : eaObjectType;
                MessageBox.Show(count.ToString() + " shapes mapped to '" + eaTypeLabel + "'.", LanguageUtilities.GetStringValue("BULK_MAPPING"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Both combos return to index 0 so that the next apply starts from no choice.
                this.cmbBulkVisioShapeType.SelectedIndex = 0;
                this.cmbBulkObjectType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        #endregion Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup: the container is disposed only on an explicit Dispose,
            // then the base form releases its controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #region Constructor declaration

        /// <summary>
        /// The process completed
        /// </summary>
        private bool processCompleted = false;

        /// <summary>
        /// The is dropdown visible
        /// </summary>
        private bool isDropdownVisible = false;

        /// <summary>
        /// The components
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Methods

        /// <summary>
        /// Arrangement of the controls in the form
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EAObdatoCreateProfile));
            this.lblProfileName = new System.Windows.Forms.Label();
            this.defaultPropertiesGridView = new System.Windows.Forms.DataGridView();
            this.chkskipUnmappedObjects = new System.Windows.Forms.CheckBox();
            this.chkshowUnmappedObjects = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.profile_desc = new System.Windows.Forms.TextBox();
            this.txtProfileName = new System.Windows.Forms.TextBox();
            this.lblDiagram = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblprofileDesc = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.MultiSelectCombo = new System.Windows.Forms.ComboBox();
            this.txtdiagramtype = new System.Windows.Forms.TextBox();
            this.grpProfileInfo = new System.Windows.Forms.GroupBox();
            this.grpSetting = new System.Windows.Forms.GroupBox();
            this.lblBulkMapping = new System.Windows.Forms.Label();
            this.cmbBulkVisioShapeType = new System.Windows.Forms.ComboBox();
            this.cmbBulkObjectType = new System.Windows.Forms.ComboBox();
            this.btnBulkApply = new System.Windows.Forms.Button();
            this.lblArrow = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.defaultPropertiesGridView)).BeginInit();
            this.grpProfileInfo.SuspendLayout();
            this.grpSetting.SuspendLayout();
            this.SuspendLayout();

            // lblProfileName
            this.lblProfileName.AutoSize = true;
            this.lblProfileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProfileName.Location = new System.Drawing.Point(9, 34);
            this.lblProfileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(89, 17);
            this.lblProfileName.TabIndex = 0;
            this.lblProfileName.Text = "Profile Name";

            // defaultPropertiesGridView
            this.defaultPropertiesGridView.AllowUserToAddRows = false;
            this.defaultPropertiesGridView.AllowUserToResizeRows = false;
            this.defaultPropertiesGridView.BackgroundColor = System.Drawing.Color.White;
            this.defaultPropertiesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.defaultPropertiesGridView.GridColor = System.Drawing.SystemColors.ControlDarkDark;
            this.defaultPropertiesGridView.Location = new System.Drawing.Point(12, 98);
            this.defaultPropertiesGridView.Margin = new System.Windows.Forms.Padding(2);
            this.defaultPropertiesGridView.MultiSelect = false;
            this.defaultPropertiesGridView.Name = "defaultPropertiesGridView";
            this.defaultPropertiesGridView.RowHeadersVisible = false;
            this.defaultPropertiesGridView.RowHeadersWidth = 51;
            this.defaultPropertiesGridView.RowTemplate.Height = 24;
            this.defaultPropertiesGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.defaultPropertiesGridView.Size = new System.Drawing.Size(609, 244);
            this.defaultPropertiesGridView.TabIndex = 12;
            this.defaultPropertiesGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.defaultPropertiesGridView_CellEnter);
            this.defaultPropertiesGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.defaultPropertiesGridView_Scroll);

            // chkskipUnmappedObjects
            this.chkskipUnmappedObjects.AutoSize = true;
            this.chkskipUnmappedObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkskipUnmappedObjects.Location = new System.Drawing.Point(304, 19);
            this.chkskipUnmappedObjects.Margin = new System.Windows.Forms.Padding(2);
            this.chkskipUnmappedObjects.Name = "chkskipUnmappedObjects";
            this.chkskipUnmappedObjects.Size = new System.Drawing.Size(271, 21);
            this.chkskipUnmappedObjects.TabIndex = 11;
            this.chkskipUnmappedObjects.Text = "Skip Unmapped Objects During Import";
            this.chkskipUnmappedObjects.UseVisualStyleBackColor = true;

            // chkshowUnmappedObjects
            this.chkshowUnmappedObjects.AutoSize = true;
            this.chkshowUnmappedObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkshowUnmappedObjects.Location = new System.Drawing.Point(15, 20);
            this.chkshowUnmappedObjects.Margin = new System.Windows.Forms.Padding(2);
            this.chkshowUnmappedObjects.Name = "chkshowUnmappedObjects";
            this.chkshowUnmappedObjects.Size = new System.Drawing.Size(222, 21);
            this.chkshowUnmappedObjects.TabIndex = 9;
            this.chkshowUnmappedObjects.Text = "Only Show Unmapped Objects";
            this.chkshowUnmappedObjects.UseVisualStyleBackColor = true;
            this.chkshowUnmappedObjects.CheckedChanged += new System.EventHandler(this.chkshowUnmappedObjects_CheckedChanged);

            // btnBrowse
            this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.Location = new System.Drawing.Point(546, 106);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 28);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);

            // txtFileName
            this.txtFileName.BackColor = System.Drawing.SystemColors.Window;
            this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFileName.Location = new System.Drawing.Point(139, 108);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(2);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(395, 23);
            this.txtFileName.TabIndex = 6;

            // profile_desc
            this.profile_desc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.profile_desc.Location = new System.Drawing.Point(139, 70);
            this.profile_desc.Margin = new System.Windows.Forms.Padding(2);
            this.profile_desc.Name = "profile_desc";
            this.profile_desc.Size = new System.Drawing.Size(395, 23);
            this.profile_desc.TabIndex = 5;

            // txtProfileName
            this.txtProfileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProfileName.Location = new System.Drawing.Point(139, 30);
            this.txtProfileName.Margin = new System.Windows.Forms.Padding(2);
            this.txtProfileName.Name = "txtProfileName";
            this.txtProfileName.Size = new System.Drawing.Size(395, 23);
            this.txtProfileName.TabIndex = 4;

            // lblDiagram
            this.lblDiagram.AutoSize = true;
            this.lblDiagram.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiagram.Location = new System.Drawing.Point(9, 151);
            this.lblDiagram.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDiagram.Name = "lblDiagram";
            this.lblDiagram.Size = new System.Drawing.Size(61, 17);
            this.lblDiagram.TabIndex = 3;
            this.lblDiagram.Text = "Diagram";

            // lblFileName
            this.lblFileName.AutoSize = true;
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileName.Location = new System.Drawing.Point(9, 112);
            this.lblFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(123, 17);
            this.lblFileName.TabIndex = 2;
            this.lblFileName.Text = "Sample Document";

            // lblprofileDesc
            this.lblprofileDesc.AutoSize = true;
            this.lblprofileDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblprofileDesc.Location = new System.Drawing.Point(9, 74);
            this.lblprofileDesc.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblprofileDesc.Name = "lblprofileDesc";
            this.lblprofileDesc.Size = new System.Drawing.Size(123, 17);
            this.lblprofileDesc.TabIndex = 1;
            this.lblprofileDesc.Text = "Profile Description";

            // btnClose
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(566, 572);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            // btnSave
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(477, 572);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 28);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

            // MultiSelectCombo
            this.MultiSelectCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MultiSelectCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MultiSelectCombo.FormattingEnabled = true;
            this.MultiSelectCombo.ItemHeight = 17;
            this.MultiSelectCombo.Location = new System.Drawing.Point(139, 146);
            this.MultiSelectCombo.Margin = new System.Windows.Forms.Padding(2);
            this.MultiSelectCombo.Name = "MultiSelectCombo";
            this.MultiSelectCombo.Size = new System.Drawing.Size(395, 25);
            this.MultiSelectCombo.TabIndex = 15;
            this.MultiSelectCombo.TextChanged += new System.EventHandler(this.MultiSelectCombo_TextChanged);
            this.MultiSelectCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MultiSelectCombo_KeyPress);
            this.MultiSelectCombo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MultiSelectCombo_MouseDown);

            // txtdiagramtype
            this.txtdiagramtype.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.txtdiagramtype.Location = new System.Drawing.Point(139, 148);
            this.txtdiagramtype.Margin = new System.Windows.Forms.Padding(2);
            this.txtdiagramtype.Name = "txtdiagramtype";
            this.txtdiagramtype.Size = new System.Drawing.Size(395, 22);
            this.txtdiagramtype.TabIndex = 4;
            this.txtdiagramtype.Visible = false;

            // grpProfileInfo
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
            this.grpProfileInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpProfileInfo.Location = new System.Drawing.Point(12, 12);
            this.grpProfileInfo.Margin = new System.Windows.Forms.Padding(2);
            this.grpProfileInfo.Name = "grpProfileInfo";
            this.grpProfileInfo.Padding = new System.Windows.Forms.Padding(2);
            this.grpProfileInfo.Size = new System.Drawing.Size(634, 188);
            this.grpProfileInfo.TabIndex = 17;
            this.grpProfileInfo.TabStop = false;
            this.grpProfileInfo.Text = "Profile Information";

            // grpSetting
            this.grpSetting.Controls.Add(this.lblArrow);
            this.grpSetting.Controls.Add(this.defaultPropertiesGridView);
            this.grpSetting.Controls.Add(this.btnBulkApply);
            this.grpSetting.Controls.Add(this.cmbBulkObjectType);
            this.grpSetting.Controls.Add(this.cmbBulkVisioShapeType);
            this.grpSetting.Controls.Add(this.lblBulkMapping);
            this.grpSetting.Controls.Add(this.chkshowUnmappedObjects);
            this.grpSetting.Controls.Add(this.chkskipUnmappedObjects);
            this.grpSetting.Location = new System.Drawing.Point(12, 206);
            this.grpSetting.Margin = new System.Windows.Forms.Padding(2);
            this.grpSetting.Name = "grpSetting";
            this.grpSetting.Padding = new System.Windows.Forms.Padding(2);
            this.grpSetting.Size = new System.Drawing.Size(636, 355);
            this.grpSetting.TabIndex = 18;
            this.grpSetting.TabStop = false;
            this.grpSetting.Text = "Settings";

            // lblArrow
            this.lblArrow.AutoSize = true;
            this.lblArrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblArrow.Location = new System.Drawing.Point(308, 52);
            this.lblArrow.Name = "lblArrow";
            this.lblArrow.Size = new System.Drawing.Size(32, 25);
            this.lblArrow.TabIndex = 24;
            this.lblArrow.Text = "→";

            // btnBulkApply
            this.btnBulkApply.Enabled = false;
            this.btnBulkApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBulkApply.Location = new System.Drawing.Point(554, 55);
            this.btnBulkApply.Margin = new System.Windows.Forms.Padding(2);
            this.btnBulkApply.Name = "btnBulkApply";
            this.btnBulkApply.Size = new System.Drawing.Size(67, 25);
            this.btnBulkApply.TabIndex = 23;
            this.btnBulkApply.Text = "Apply";
            this.btnBulkApply.UseVisualStyleBackColor = true;
            this.btnBulkApply.Click += new System.EventHandler(this.btnBulkApply_Click);

            // cmbBulkObjectType
            this.cmbBulkObjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBulkObjectType.Enabled = false;
            this.cmbBulkObjectType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBulkObjectType.FormattingEnabled = true;
            this.cmbBulkObjectType.Location = new System.Drawing.Point(355, 54);
            this.cmbBulkObjectType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBulkObjectType.Name = "cmbBulkObjectType";
            this.cmbBulkObjectType.Size = new System.Drawing.Size(186, 25);
            this.cmbBulkObjectType.TabIndex = 22;

            // cmbBulkVisioShapeType
            this.cmbBulkVisioShapeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBulkVisioShapeType.Enabled = false;
            this.cmbBulkVisioShapeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBulkVisioShapeType.FormattingEnabled = true;
            this.cmbBulkVisioShapeType.Location = new System.Drawing.Point(108, 54);
            this.cmbBulkVisioShapeType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBulkVisioShapeType.Name = "cmbBulkVisioShapeType";
            this.cmbBulkVisioShapeType.Size = new System.Drawing.Size(186, 25);
            this.cmbBulkVisioShapeType.TabIndex = 21;

            // lblBulkMapping
            this.lblBulkMapping.AutoSize = true;
            this.lblBulkMapping.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBulkMapping.Location = new System.Drawing.Point(9, 57);
            this.lblBulkMapping.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBulkMapping.Name = "lblBulkMapping";
            this.lblBulkMapping.Size = new System.Drawing.Size(97, 17);
            this.lblBulkMapping.TabIndex = 20;
            this.lblBulkMapping.Text = "Bulk Mapping:";

            // EAObdatoCreateProfile
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(659, 610);
            this.Controls.Add(this.grpSetting);
            this.Controls.Add(this.grpProfileInfo);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EAObdatoCreateProfile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create New Profile";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.EAObdatoCreateProfile_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.defaultPropertiesGridView)).EndInit();
            this.grpProfileInfo.ResumeLayout(false);
            this.grpProfileInfo.PerformLayout();
            this.grpSetting.ResumeLayout(false);
            this.grpSetting.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The label profile name
        /// </summary>
        private System.Windows.Forms.Label lblProfileName;

        /// <summary>
        /// The default properties grid view
        /// </summary>
        private System.Windows.Forms.DataGridView defaultPropertiesGridView;

        /// <summary>
        /// The CHK skip unmapped objects
        /// </summary>
        private System.Windows.Forms.CheckBox chkskipUnmappedObjects;

        /// <summary>
        /// The CHK show unmapped objects
        /// </summary>
        private System.Windows.Forms.CheckBox chkshowUnmappedObjects;

        /// <summary>
        /// The button browse
        /// </summary>
        private System.Windows.Forms.Button btnBrowse;

        /// <summary>
        /// The text file name
        /// </summary>
        private System.Windows.Forms.TextBox txtFileName;

        /// <summary>
        /// The profile desc
        /// </summary>
        private System.Windows.Forms.TextBox profile_desc;

        /// <summary>
        /// The text profile name
        /// </summary>
        private System.Windows.Forms.TextBox txtProfileName;

        /// <summary>
        /// The label diagram
        /// </summary>
        private System.Windows.Forms.Label lblDiagram;

        /// <summary>
        /// The label file name
        /// </summary>
        private System.Windows.Forms.Label lblFileName;

        /// <summary>
        /// The label profile desc
        /// </summary>
        private System.Windows.Forms.Label lblprofileDesc;

        /// <summary>
        /// The button close
        /// </summary>
        private System.Windows.Forms.Button btnClose;

        /// <summary>
        /// The button save
        /// </summary>
        private System.Windows.Forms.Button btnSave;

        /// <summary>
        /// The txtdiagramtype
        /// </summary>
        private TextBox txtdiagramtype;

        /// <summary>
        /// The group box profile info
        /// </summary>
        private System.Windows.Forms.GroupBox grpProfileInfo;

        /// <summary>
        /// The group setting
        /// </summary>
        private System.Windows.Forms.GroupBox grpSetting;

        /// <summary>
        /// The combo box filterby diagram type combo
        /// </summary>
        public ComboBox MultiSelectCombo;

        /// <summary>
        /// The bulk-mapping row is created disabled, handed to EAVI.PopulateBulkMappingCombos each
        /// time the grid is bound, read by btnBulkApply_Click and hidden in view mode.
        /// </summary>
        private System.Windows.Forms.Label lblBulkMapping;
        private System.Windows.Forms.ComboBox cmbBulkVisioShapeType;
        private System.Windows.Forms.ComboBox cmbBulkObjectType;
        private System.Windows.Forms.Button btnBulkApply;
        private System.Windows.Forms.Label lblArrow;
        #endregion
    }
}
