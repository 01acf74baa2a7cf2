/*
 * Lets a user choose which repository content to drop and whether to show it as text, table or
 * image. The caller sets ContextMenuComponents.CloadType before constructing the form, and Load
 * fills the content box for that type and selects the text style. Each change in either combo box
 * runs Formatboxselectionchanged. It toggles the include boxes and the image-format list, and for
 * table style it fills the column checklist from a property dictionary plus repository tags and
 * widens the form. Up/down and custom-tag buttons edit lstColumns and rebuild the list. OK
 * validates, then publishes the choices through public fields and Session.imgFrmt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EA;
using EAWordImporter;

namespace EAWIPpt
{
    public partial class ContextMenuForm : Form
    {
        /// <summary>
        /// Code handed back after OK. Text style gives NAME; otherwise the content/style pair gives
        /// DIAGRAM, TABLE, RELATIONSHIP, ATTRIBUTE or METHOD. It keeps its previous value when no
        /// pair in btnOk_Click matches.
        /// </summary>
        public string result = "";
        /// <summary>
        /// Compared against PACKAGE, DIAGRAM, ELEMENTS, ATTRIBUTE and METHOD. Any other value
        /// leaves the content box empty, so OK only shows the select-format message.
        /// </summary>
        public string loadType = "";
        /// <summary>
        /// Width measured in Load before any resizing. The column panel is shown by setting Width
        /// to twice this and hidden again by restoring it, so it must be taken while the form is
        /// still narrow.
        /// </summary>
        private int FormWidth;
        /// <summary>
        /// Column names behind the checklist. The up/down and custom-tag handlers edit this list
        /// and then rebuild the checklist from it, so it has to stay in step with the visible
        /// items.
        /// </summary>
        private List<string> lstColumns = new List<string>();
        /// <summary>
        /// These three are set only in btnOk_Click, from the checkboxes and the content box text.
        /// Escape or Cancel leaves them at their defaults.
        /// </summary>
        public bool Isincludesubpackage;
        public bool Isincludesubelements;
        public string ContentFormatbox;
        /// <summary>
        /// Maps each column label shown in the checklist to a second name, for example Keywords to
        /// Tag, Language to GenType and Scope to Visibility. Only the keys are read in this class.
        /// Like the other three dictionaries, it is filled on first use and reused afterwards.
        /// </summary>
        public Dictionary<string, string> PropertyList = new Dictionary<string, string>();
        public Dictionary<string, string> ReltnPropertyList = new Dictionary<string, string>();
        public Dictionary<string, string> AttrList = new Dictionary<string, string>();
        public Dictionary<string, string> MthdList = new Dictionary<string, string>();
        /// <summary>
        /// Checked column names gathered on OK, in checklist order, with repeats skipped. It is
        /// appended to and never cleared here.
        /// </summary>
        public List<string> lstElementProp = new List<string>();
        /// <summary>
        /// Start coordinates stored by the two-argument constructor.
        /// </summary>
        private int desiredStartLocationX;
        private int desiredStartLocationY;

        /// <summary>
        /// The static CloadType is read here, so a caller must set ContextMenuComponents.CloadType
        /// before constructing the form. Changing it later has no effect on this instance.
        /// </summary>
        public ContextMenuForm()
        {
            InitializeComponent();
            loadType = ContextMenuComponents.CloadType;
        }
        /// <summary>
        /// Chains to the parameterless constructor, so the controls exist and loadType is read
        /// before the coordinates are stored.
        /// </summary>
        public ContextMenuForm(int x, int y)
            : this()
        {
            this.desiredStartLocationX = x;
            this.desiredStartLocationY = y;
        }
        /// <summary>
        /// Static hand-off slot for the load type. It is shared by every instance and read once per
        /// constructor call.
        /// </summary>
        public static class ContextMenuComponents
        {
            public static string CloadType = "";
        }

        /// <summary>
        /// Adds an extended window style bit to the parameters used when the window handle is
        /// created. Because this is a CreateParams override, it only matters at handle creation.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// Moves the form to the coordinates given to the two-argument constructor.
        /// </summary>
        private void Form2_Load(object sender, EventArgs e)
        {
            this.SetDesktopLocation(this.desiredStartLocationX, this.desiredStartLocationY);
        }

        /// <summary>
        /// Prepares the dialog for loadType, and the order of steps matters. Each branch selects
        /// its first content item before any style item exists, so the content handler sees an
        /// empty style box and skips Formatboxselectionchanged. Selecting the text style at the end
        /// then fires the style handler, which sets the starting checkbox visibility. Example: for
        /// PACKAGE the content is package and the style is text, so both include boxes are shown
        /// and sub-elements is hidden again.
        /// </summary>
        private void ContextMenuForm_Load(object sender, EventArgs e)
        {
            FormWidth = this.Width;

            SetLanguageDefaults();
            // Both include boxes start hidden and unchecked, and Formatboxselectionchanged shows
            // them per content and style. The column panel appears only for table style.
            chkIncludeSubPackage.Checked = false;
            chkIncludeSubPackage.Visible = false;
            chkIncludeSubElements.Checked = false;
            chkIncludeSubElements.Visible = false;
            grpElementprop.Visible = false;

            // Content choices per load type. Later code identifies every choice only by comparing
            // its text with LanguageUtilities.GetStringValue results, so each key must yield
            // distinct text.
            if (loadType.Equals("PACKAGE"))
            {
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_PACKAGE_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_PACKAGE_FROM_EA_REPOSITORY");
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_ELEMENT_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_RELATION_FROM_EA_REPOSITORY"));
            }
            else if (loadType.Equals("DIAGRAM"))
            {
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY");
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_DIAGRAM_ELEMENT_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_DIAGRAM_RELATION_FROM_EA_REPOSITORY"));
                // The image style is offered only for diagrams. It is added before text, so for
                // DIAGRAM the style items run image, text, table.
                StyleFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
            }
            else if (loadType.Equals("ELEMENTS"))
            {
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_ELEMENT_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_ELEMENT_FROM_EA_REPOSITORY");
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_RELATION_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_ATTRIBUTE_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_METHOD_FROM_EA_REPOSITORY"));
            }
            else if (loadType.Equals("ATTRIBUTE"))
            {
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_ATTRIBUTE_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_ATTRIBUTE_FROM_EA_REPOSITORY");
            }
            else if (loadType.Equals("METHOD"))
            {
                ContentFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_METHOD_FROM_EA_REPOSITORY"));
                ContentFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_METHOD_FROM_EA_REPOSITORY");
            }
            // Text and table styles exist for every load type. Selecting text here raises
            // StyleFormatComboBox_SelectedIndexChanged, which reads the content selection made
            // above.
            StyleFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY"));
            StyleFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY");
            StyleFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY"));
        }

        /// <summary>
        /// Replaces the designer's fixed captions with localized strings before the combo boxes are
        /// filled.
        /// </summary>
        private void SetLanguageDefaults()
        {
            lblDropas.Text = LanguageUtilities.GetStringValue("SELECT_ADD");
            btnOk.Text = LanguageUtilities.GetStringValue("OK");
            btnCancel.Text = LanguageUtilities.GetStringValue("CANCEL");
            this.Text = LanguageUtilities.GetStringValue("SELECT_TYPE_TO_DISPLAY_INFO_FROM_EA_REPOSITORY");
            btnAddCustomTag.Text = LanguageUtilities.GetStringValue("BTN_ADD_CUSTOM_TAG");
            chkAll.Text = LanguageUtilities.GetStringValue("CHECKBOX_SELECTALL");
            lblFormat.Text = LanguageUtilities.GetStringValue("SELECT_PATTERN");
            chkIncludeSubPackage.Text = LanguageUtilities.GetStringValue("NOTIFY_SUBPACKAGE");
            chkIncludeSubElements.Text = LanguageUtilities.GetStringValue("NOTIFY_SUBELEMENTS");
        }
        /// <summary>
        /// Validates the choices, copies them into the public fields, maps the content/style pair
        /// to result, then closes with OK. Missing content shows a message and leaves the dialog
        /// open. So does having no checked column while the style is neither text nor image.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ContentFormatComboBox.SelectedItem == null)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_THE_FORMAT_TO_IMPORT_THE_DATA"), Session.ProductName);
                return;
            }
            if (selectedColumnCheckBoxList == null || selectedColumnCheckBoxList.CheckedItems.Count == 0)
            {
                if (StyleFormatComboBox.SelectedItem.ToString() != LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY") && StyleFormatComboBox.SelectedItem.ToString() != LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_PROPERTY"), Session.ProductName);
                    return;
                }
            }

            Isincludesubpackage = chkIncludeSubPackage.Checked;
            Isincludesubelements = chkIncludeSubElements.Checked;
            ContentFormatbox = ContentFormatComboBox.Text;
            // Checked columns are copied whenever the list has items, even under text style, since
            // switching style does not empty the list. The Contains test keeps repeats out.
            if (selectedColumnCheckBoxList != null && selectedColumnCheckBoxList.Items.Count > 0)
            {
                foreach (var item in selectedColumnCheckBoxList.CheckedItems)
                {
                    if (!lstElementProp.Contains(item.ToString()))
                    {
                        lstElementProp.Add(item.ToString());
                    }
                }
            }
            // Branch order matters. Text style wins for any content. The diagram-plus-image test
            // must come before the next branch, which accepts diagram content with any style.
            // Example: package with table falls through to TABLE, and relation with table gives
            // RELATIONSHIP.
            if (StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY"))
            {
                result = "NAME";
            }
            else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY") && StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))
            {
                // Stores the chosen extension, such as .png, in shared Session state rather than
                // in this form's fields.
                Session.imgFrmt = ImageFormatCombobox.SelectedItem.ToString();
                result = "DIAGRAM";
            }
            else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY") || ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_PACKAGE_FROM_EA_REPOSITORY") || ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_ELEMENT_FROM_EA_REPOSITORY") || (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_ELEMENT_FROM_EA_REPOSITORY") && StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY")))
            {
                result = "TABLE";
            }
            else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_RELATION_FROM_EA_REPOSITORY") || (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_RELATION_FROM_EA_REPOSITORY") && StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY")))
            {
                result = "RELATIONSHIP";
            }
            else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_ATTRIBUTE_FROM_EA_REPOSITORY") && StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY"))
            {
                result = "ATTRIBUTE";
            }
            else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_METHOD_FROM_EA_REPOSITORY") && StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY"))
            {
                result = "METHOD";
            }

            // Setting DialogResult before Close lets a ShowDialog caller read OK.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns Cancel without touching result or the copied fields.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Escape closes without the OK checks, so result, lstElementProp and the copied flags keep
        /// their prior values. Returning true marks the key as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Escape))
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Index 0 has nothing above it and -1 means no selection, so both are skipped. Exceptions
        /// from the move are logged rather than shown.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> lstselectedItemsInUpDown = new List<string>();
                if (selectedColumnCheckBoxList.SelectedIndex > 0)
                {
                    BtnUp_Down(lstselectedItemsInUpDown, "up");
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

        }

        /// <summary>
        /// Stops the last item from moving past the end. Any exception from BtnUp_Down is logged
        /// here rather than shown.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> lstselectedItemsInUpDown = new List<string>();
                if (selectedColumnCheckBoxList.SelectedIndex < selectedColumnCheckBoxList.Items.Count - 1)
                {
                    BtnUp_Down(lstselectedItemsInUpDown, "down");
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Moves the selected column one place in lstColumns and rebuilds the checklist; any
        /// BtnName other than down moves it up. Checked texts are recorded first and checked again
        /// afterwards, and the moved item is reselected so repeated clicks keep moving it. Example:
        /// with A,B,C, B selected and up, B is removed (A,C), position 1 becomes 0, and the insert
        /// gives B,A,C.
        /// </summary>
        public void BtnUp_Down(List<string> lstselectedItemsInUpDown, string BtnName)
        {
            lstselectedItemsInUpDown = new System.Collections.Generic.List<string>();
            int ItemPosition;
            string selectedItem;
            if (selectedColumnCheckBoxList.CheckedItems.Count > 0)
            {
                for (int i = 0; i <= selectedColumnCheckBoxList.CheckedItems.Count - 1; i++)
                {
                    lstselectedItemsInUpDown.Add(selectedColumnCheckBoxList.CheckedItems[i].ToString());
                }
            }

            // The displayed index is reused as an index into lstColumns. The callers' bounds
            // checks keep ItemPosition plus or minus one within the shortened list, so Insert
            // never goes out of range.
            ItemPosition = selectedColumnCheckBoxList.SelectedIndex;
            selectedItem = selectedColumnCheckBoxList.SelectedItem.ToString();
            lstColumns.Remove(selectedItem);

            if (!BtnName.Equals("down"))
            {
                ItemPosition -= 1;
            }
            else
            {
                ItemPosition += 1;
            }
            lstColumns.Insert(ItemPosition, selectedItem);
            CommonUtilities.AddItemsToCheckedListBox(ref selectedColumnCheckBoxList, ref lstColumns);

            // Restores check marks by matching texts, since the rebuilt list is filled from
            // lstColumns alone.
            foreach (string item in lstselectedItemsInUpDown)
            {
                for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                {
                    if (selectedColumnCheckBoxList.Items[i].ToString() == item)
                    {
                        selectedColumnCheckBoxList.SetItemCheckState(i, CheckState.Checked);
                    }
                }
            }
            selectedColumnCheckBoxList.SelectedItem = selectedItem;
        }
        /// <summary>
        /// Asks for a tag name and adds it as a tag_ column. Checks are read before the dialog and
        /// restored after the rebuild, which happens even when the dialog is cancelled. Example:
        /// entering Owner appends tag_Owner, unsorted, to lstColumns and checks it. If tag_Owner is
        /// already present, including one from a repository property type, a message is shown
        /// instead.
        /// </summary>
        private void btnAddCustomTag_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                List<string> lstselectedItems = new List<string>();
                if (selectedColumnCheckBoxList.Items.Count > 0)
                {
                    for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                    {
                        if (selectedColumnCheckBoxList.GetItemCheckState(i) == CheckState.Checked)
                        {
                            lstselectedItems.Add(selectedColumnCheckBoxList.Items[i].ToString());
                        }
                    }
                }

                string strCustomTag = string.Empty;
                // The tag dialog is configured through static fields set before ShowDialog: value
                // is cleared and lst receives this form's lstColumns.
                using (NewTaggedValue objAddTag = new NewTaggedValue(null))
                {
                    NewTaggedValue.NewTaggedValueCompenents.value = string.Empty;
                    NewTaggedValue.NewTaggedValueCompenents.lst = lstColumns;

                    objAddTag.ShowDialog();
                    Cursor.Current = Cursors.Default;
                    strCustomTag = objAddTag.TagName;
                    // A cancelled dialog or an empty name adds nothing. The tag_ prefix matches
                    // the repository tag columns built in ItemstoCheckListBox, so the duplicate
                    // test covers both.
                    if ((objAddTag.DialogResult == DialogResult.OK) && (strCustomTag != string.Empty))
                    {
                        if (!lstColumns.Contains("tag_" + strCustomTag))
                        {
                            lstColumns.Add("tag_" + strCustomTag);
                            if (!lstselectedItems.Contains("tag_" + strCustomTag))
                            {
                                lstselectedItems.Add("tag_" + strCustomTag);
                            }
                        }
                        else
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_VALUE_EXISTS"), Session.ProductName);
                        }
                    }
                }
                CommonUtilities.AddItemsToCheckedListBox(ref selectedColumnCheckBoxList, ref lstColumns);
                foreach (string item in lstselectedItems)
                {
                    for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                    {
                        if (selectedColumnCheckBoxList.Items[i].ToString() == item)
                        {
                            selectedColumnCheckBoxList.SetItemCheckState(i, CheckState.Checked);
                        }
                    }
                }

                // Select All reflects whether every item is now checked. Setting Checked in code
                // does not raise Click, so this does not run chkAll_Click again.
                if (selectedColumnCheckBoxList.Items.Count == selectedColumnCheckBoxList.CheckedItems.Count)
                {
                    chkAll.Checked = true;
                }
                else
                {
                    chkAll.Checked = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps Select All in step after the user clicks an item. An empty list counts as all
        /// checked, since 0 equals 0.
        /// </summary>
        private void selectedColumnCheckBoxList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selectedColumnCheckBoxList.Items.Count != selectedColumnCheckBoxList.CheckedItems.Count)
            {
                chkAll.Checked = false;
            }
            else
            {
                chkAll.Checked = true;
            }
        }

        /// <summary>
        /// Loads the 17 element column names. Type only decides, inside ItemstoCheckListBox,
        /// whether repository tag columns are added, and for element, package and diagram content
        /// they are. Unlike the other loaders, a failure here is also shown to the user.
        /// </summary>
        public void toLoadElementColumntobExported(string Type)
        {
            try
            {
                // Filled once per form and reused later. Every call still rebuilds the checklist
                // with all items checked, which drops any custom tags or reordering made since.
                if (PropertyList.Count == 0)
                {
                    PropertyList.Add("Name", "Name");
                    PropertyList.Add("Alias", "Alias");
                    PropertyList.Add("Author", "Author");
                    PropertyList.Add("Complexity", "Complexity");
                    PropertyList.Add("Difficulty", "Difficulty");
                    PropertyList.Add("Keywords", "Tag");
                    PropertyList.Add("Language", "GenType");
                    PropertyList.Add("ObjectType", "ObjectType");
                    PropertyList.Add("Notes", "Notes");
                    PropertyList.Add("Phase", "Phase");
                    PropertyList.Add("Priority", "Priority");
                    PropertyList.Add("Status", "Status");
                    PropertyList.Add("Stereotype", "Stereotype");
                    PropertyList.Add("Version", "Version");
                    PropertyList.Add("Scope", "Visibility");
                    PropertyList.Add("Parent", "Parent");
                    PropertyList.Add("ParentPackage", "ParentPackage");
                }
                ItemstoCheckListBox(PropertyList, Type);


            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(ex.Message, Session.ProductName);
            }
        }
        /// <summary>
        /// Relationship columns are 17 fixed names, plus View when loadType was DIAGRAM at the
        /// first fill. Relation content makes ItemstoCheckListBox skip repository tags, which
        /// matches the hidden custom-tag button.
        /// </summary>
        public void toLoadRelationshipPrpty(string Type)
        {
            try
            {
                if (ReltnPropertyList.Count == 0)
                {
                    ReltnPropertyList.Add("Name", "Name");
                    ReltnPropertyList.Add("Relationship", "Relationship");
                    ReltnPropertyList.Add("Source", "Source");
                    ReltnPropertyList.Add("Target", "Target");
                    ReltnPropertyList.Add("Navigability", "Navigability");
                    ReltnPropertyList.Add("Source Type", "Source Type");
                    ReltnPropertyList.Add("Target Type", "Target Type");
                    ReltnPropertyList.Add("Stereotype", "Stereotype");
                    ReltnPropertyList.Add("Target Stereotype", "Target Stereotype");
                    ReltnPropertyList.Add("Source Version", "Source Version");
                    ReltnPropertyList.Add("Target Version", "Target Version");
                    ReltnPropertyList.Add("ID", "ID");
                    ReltnPropertyList.Add("DestID", "DestID");
                    ReltnPropertyList.Add("Target Role", "Target Role");
                    ReltnPropertyList.Add("Source Role", "Source Role");
                    ReltnPropertyList.Add("Target Multiplicity", "Target Multiplicity");
                    ReltnPropertyList.Add("Source Multiplicity", "Source Multiplicity");
                    if (loadType == "DIAGRAM")
                    {
                        ReltnPropertyList.Add("View", "View");
                    }
                }
                ItemstoCheckListBox(ReltnPropertyList, Type);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Attribute columns are 12 fixed names plus repository tags.
        /// </summary>
        public void toLoadAttrPrpty(string Type)
        {
            try
            {
                if (AttrList.Count == 0)
                {
                    AttrList.Add("Name", "Name");
                    AttrList.Add("Alias", "Alias");
                    AttrList.Add("Const", "Const");
                    AttrList.Add("Containment", "Containment");
                    AttrList.Add("InitialValue", "InitialValue");
                    AttrList.Add("Notes", "Notes");
                    AttrList.Add("ObjectType", "ObjectType");
                    AttrList.Add("Scope", "Visibility");
                    AttrList.Add("Static", "Static");
                    AttrList.Add("Stereotype", "Stereotype");
                    AttrList.Add("Type", "Type");
                    AttrList.Add("Parent", "Parent");
                }
                ItemstoCheckListBox(AttrList, Type);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Method columns are 11 fixed names plus repository tags. The Static label maps to
        /// IsStatic.
        /// </summary>
        public void toLoadMthdPrpty(string Type)
        {
            try
            {
                if (MthdList.Count == 0)
                {
                    MthdList.Add("Abstract", "Abstract");
                    MthdList.Add("Alias", "Alias");
                    MthdList.Add("Name", "Name");
                    MthdList.Add("Notes", "Notes");
                    MthdList.Add("ObjectType", "ObjectType");
                    MthdList.Add("Parameter", "Parameter");
                    MthdList.Add("Scope", "Visibility");
                    MthdList.Add("Static", "IsStatic");
                    MthdList.Add("Stereotype", "Stereotype");
                    MthdList.Add("Type", "Type");
                    MthdList.Add("Parent", "Parent");
                }
                ItemstoCheckListBox(MthdList, Type);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Builds the checklist from the dictionary keys. Unless Type is one of the two relation
        /// texts, it adds tag_ plus each repository property type's tag. It then sorts, copies the
        /// result into lstColumns and checks every item. Refresh reloads the property types before
        /// they are read.
        /// </summary>
        private void ItemstoCheckListBox(Dictionary<string, string> keyValuePairs, string Type)
        {
            try
            {
                List<string> items = new List<string>();
                foreach (KeyValuePair<string, string> entry in keyValuePairs)
                {
                    items.Add(entry.Key);
                }

                if (!Type.Equals(LanguageUtilities.GetStringValue("SELECT_RELATION_FROM_EA_REPOSITORY")) && !Type.Equals(LanguageUtilities.GetStringValue("SELECT_DIAGRAM_RELATION_FROM_EA_REPOSITORY")))
                {
                    Session.Repository.PropertyTypes.Refresh();
                    foreach (PropertyType pt in Session.Repository.PropertyTypes)
                    {
                        // Example: a property type with tag Cost becomes the column tag_Cost.
                        items.Add("tag_" + pt.Tag);
                    }
                }
                // lstColumns keeps the displayed (sorted) order, which the up/down buttons index.
                items.Sort();
                // ToList gives lstColumns its own list, so later edits to it do not change items.
                lstColumns = items.ToList();
                CommonUtilities.AddItemsToCheckedListBox(ref selectedColumnCheckBoxList, ref items);
                for (int i = 0; i < selectedColumnCheckBoxList.Items.Count; i++)
                {
                    selectedColumnCheckBoxList.SetItemCheckState(i, CheckState.Checked);
                }
                chkAll.Checked = true;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Click arrives after the checkbox has toggled, so Checked already holds the new state,
        /// and every item is set to match.
        /// </summary>
        private void chkAll_Click(object sender, EventArgs e)
        {
            if (chkAll.Checked)
            {
                for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                {
                    selectedColumnCheckBoxList.SetItemCheckState(i, System.Windows.Forms.CheckState.Checked);
                }
            }
            else
            {
                for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                {
                    selectedColumnCheckBoxList.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
                }
            }
        }

        /// <summary>
        /// Opens the help page at the PPTBrowser anchor. A failure is logged and reported with a
        /// message.
        /// </summary>
        private void ContextMenuForm_HelpButtonClicked_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                EAWI.DoHelp(@"index.html#PPTBrowser");
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNABLE_TO_OPEN_HELP"), Session.ProductName);
            }
        }

        /// <summary>
        /// The image-format controls are hidden on every style change. Within
        /// Formatboxselectionchanged they are shown again only when the image style is selected.
        /// </summary>
        private void StyleFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblImageformat.Visible = false;
            ImageFormatCombobox.Visible = false;
            Formatboxselectionchanged("StyleFormat", ContentFormatComboBox.SelectedItem.ToString(), StyleFormatComboBox.SelectedItem.ToString());
        }

        /// <summary>
        /// Once the style box has items, this acts like a style change with Format ContentFormat,
        /// which lets Formatboxselectionchanged add or remove the image style. While the style box
        /// is still empty, as during Load, no style selection exists, so only the image check below
        /// runs.
        /// </summary>
        private void ContentFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (StyleFormatComboBox.Items.Count != 0)
            {
                lblImageformat.Visible = false;
                ImageFormatCombobox.Visible = false;
                Formatboxselectionchanged("ContentFormat", ContentFormatComboBox.SelectedItem.ToString(), StyleFormatComboBox.SelectedItem.ToString());
            }
            else
            {
                if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))
                {
                    lblImageformat.Visible = true;
                    ImageFormatCombobox.Visible = true;
                    StyleFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                }
            }
        }
        /// <summary>
        /// Central visibility logic. Table style shows the column panel with the matching property
        /// list and doubles the width, while other styles mostly restore FormWidth. Format names
        /// the box that changed, and within this method only a content change adds or removes the
        /// image style. The two string parameters feed the first visibility test, and later tests
        /// reread the boxes.
        /// </summary>
        private void Formatboxselectionchanged(string Format, string ContentFormatselecteditem, string StyleFormatselecteditem)
        {
            if (StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY"))
            {
                var Itemslst = new List<string> { LanguageUtilities.GetStringValue("SELECT_ATTRIBUTE_FROM_EA_REPOSITORY"), LanguageUtilities.GetStringValue("SELECT_METHOD_FROM_EA_REPOSITORY"), LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY") };
                // Attribute, method and diagram content hide both include boxes, and other content
                // shows them. The branches below may hide them again.
                if (Itemslst.Contains(ContentFormatselecteditem) && new List<string> { LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY"), LanguageUtilities.GetStringValue("SELECT_TABLE_FROM_EA_REPOSITORY") }.Contains(StyleFormatselecteditem))
                {
                    chkIncludeSubPackage.Visible = false;
                    chkIncludeSubElements.Visible = false;
                }
                else
                {
                    chkIncludeSubPackage.Visible = true;
                    chkIncludeSubElements.Visible = true;
                }
                if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_ELEMENT_FROM_EA_REPOSITORY") || ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_ELEMENT_FROM_EA_REPOSITORY"))
                {
                    // Element content under ELEMENTS hides the sub-package option, and under
                    // DIAGRAM both options are hidden. The image style is dropped there because
                    // btnOk_Click only produces DIAGRAM for diagram content.
                    if (loadType == "ELEMENTS")
                    {
                        chkIncludeSubPackage.Visible = false;
                    }
                    else if (loadType == "DIAGRAM")
                    {
                        chkIncludeSubPackage.Visible = false;
                        chkIncludeSubElements.Visible = false;
                        if ((StyleFormatComboBox.Items.Contains(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))) && Format == "ContentFormat")
                        {
                            StyleFormatComboBox.Items.Remove(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                        }
                    }
                    btnAddCustomTag.Show();
                    grpElementprop.Visible = true;
                    toLoadElementColumntobExported(ContentFormatComboBox.SelectedItem.ToString());
                    // Doubling the width exposes grpElementprop, which sits at x=372, right of the
                    // initial 363-pixel client area. Example: if FormWidth were 380, Width becomes
                    // 760.
                    this.Width = FormWidth + FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_PACKAGE_FROM_EA_REPOSITORY"))
                {
                    btnAddCustomTag.Show();
                    grpElementprop.Visible = true;
                    toLoadElementColumntobExported(ContentFormatComboBox.SelectedItem.ToString());
                    this.Width = FormWidth + FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_RELATION_FROM_EA_REPOSITORY") || ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_RELATION_FROM_EA_REPOSITORY"))
                {
                    if (loadType == "ELEMENTS")
                    {
                        chkIncludeSubPackage.Visible = false;
                    }
                    else if (loadType == "DIAGRAM")
                    {
                        chkIncludeSubPackage.Visible = false;
                        chkIncludeSubElements.Visible = false;
                        if ((StyleFormatComboBox.Items.Contains(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))) && Format == "ContentFormat")
                        {
                            StyleFormatComboBox.Items.Remove(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                        }
                    }
                    grpElementprop.Visible = true;
                    // Relations get no custom-tag button, matching the tag-free list that
                    // ItemstoCheckListBox builds for them.
                    btnAddCustomTag.Hide();
                    toLoadRelationshipPrpty(ContentFormatComboBox.SelectedItem.ToString());
                    this.Width = FormWidth + FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_ATTRIBUTE_FROM_EA_REPOSITORY"))
                {
                    btnAddCustomTag.Show();
                    grpElementprop.Visible = true;
                    toLoadAttrPrpty(ContentFormatComboBox.SelectedItem.ToString());
                    this.Width = FormWidth + FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_METHOD_FROM_EA_REPOSITORY"))
                {
                    btnAddCustomTag.Show();
                    grpElementprop.Visible = true;
                    toLoadMthdPrpty(ContentFormatComboBox.SelectedItem.ToString());
                    this.Width = FormWidth + FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY"))
                {
                    // On a content change with no image style present, this only adds the image
                    // style and leaves the panel as it was. Otherwise, as when the table style
                    // itself was picked, diagram content lists element columns.
                    if (!(StyleFormatComboBox.Items.Contains(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))) && Format == "ContentFormat")
                    {
                        StyleFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                    }
                    else
                    {
                        chkIncludeSubPackage.Visible = false;
                        chkIncludeSubElements.Visible = false;
                        btnAddCustomTag.Show();
                        grpElementprop.Visible = true;
                        toLoadElementColumntobExported(ContentFormatComboBox.SelectedItem.ToString());
                        this.Width = FormWidth + FormWidth;
                    }
                }
                else
                {
                    // Unrecognised content: hide and clear both include options, hide the panel
                    // and narrow the form.
                    chkIncludeSubPackage.Visible = false;
                    chkIncludeSubPackage.Checked = false;
                    chkIncludeSubElements.Visible = false;
                    chkIncludeSubElements.Checked = false;
                    grpElementprop.Visible = false;
                    this.Width = FormWidth;
                }
            }
            else
            {
                // Text or image style: the include boxes start visible and each content branch
                // hides what does not apply. The column panel's visibility is not changed here.
                chkIncludeSubPackage.Visible = true;
                chkIncludeSubElements.Visible = true;
                if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_PACKAGE_FROM_EA_REPOSITORY"))
                {
                    if (loadType == "PACKAGE")
                    {
                        chkIncludeSubElements.Visible = false;
                    }
                    this.Width = FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_ELEMENT_FROM_EA_REPOSITORY") || ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_ELEMENT_FROM_EA_REPOSITORY"))
                {
                    if (loadType == "ELEMENTS")
                    {
                        chkIncludeSubPackage.Visible = false;
                    }
                    else if (loadType == "DIAGRAM")
                    {
                        // Removing the selected image item would leave no style selected, so text
                        // is reselected. If that changes the index, the style handler runs this
                        // method again with Format StyleFormat.
                        if ((StyleFormatComboBox.Items.Contains(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))) && Format == "ContentFormat")
                        {
                            StyleFormatComboBox.Items.Remove(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                            StyleFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY");
                        }
                        chkIncludeSubPackage.Visible = false;
                        chkIncludeSubElements.Visible = false;
                    }
                    this.Width = FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_RELATION_FROM_EA_REPOSITORY") || ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_RELATION_FROM_EA_REPOSITORY"))
                {
                    if (loadType == "ELEMENTS")
                    {
                        chkIncludeSubPackage.Visible = false;
                    }
                    else if (loadType == "DIAGRAM")
                    {
                        if ((StyleFormatComboBox.Items.Contains(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))) && Format == "ContentFormat")
                        {
                            StyleFormatComboBox.Items.Remove(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                            StyleFormatComboBox.SelectedItem = LanguageUtilities.GetStringValue("SELECT_TEXT_FROM_EA_REPOSITORY");
                        }
                        chkIncludeSubPackage.Visible = false;
                        chkIncludeSubElements.Visible = false;
                    }
                    this.Width = FormWidth;
                }
                else if (ContentFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_DIAGRAM_FROM_EA_REPOSITORY") && Format == "ContentFormat")
                {
                    chkIncludeSubPackage.Visible = false;
                    chkIncludeSubElements.Visible = false;
                    if (!(StyleFormatComboBox.Items.Contains(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))))
                    {
                        StyleFormatComboBox.Items.Add(LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"));
                    }
                }
                else
                {
                    // Image style shows the format list preselected at index 0 (.svg), so
                    // btnOk_Click has an extension to store.
                    if (StyleFormatComboBox.SelectedItem.ToString() == LanguageUtilities.GetStringValue("SELECT_IMAGE_FROM_EA_REPOSITORY"))
                    {
                        ImageFormatCombobox.SelectedIndex = 0;
                        lblImageformat.Visible = true;
                        ImageFormatCombobox.Visible = true;
                    }
                    chkIncludeSubPackage.Visible = false;
                    chkIncludeSubPackage.Checked = false;
                    chkIncludeSubElements.Visible = false;
                    chkIncludeSubElements.Checked = false;
                    this.Width = FormWidth;
                }
            }
        }
    }
}
