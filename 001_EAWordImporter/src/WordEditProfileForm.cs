/*
 * Drives a six-step wizard for editing an existing Word import profile, keeping its working state
 * in this form's fields and in the static Session and Globals. The constructor switches the
 * session to Word import, prepares icons, the temp directory and Session.EAElementProperties, then
 * fills the step-1 controls from the stored profile named by profileName. Each Next click re-reads
 * that profile's metadata and switches on StepIndex: step 1 rebuilds the style, property and
 * table-header tables from the sample document, overlays the stored mappings onto them by name,
 * registers stored tagged-value and Others properties in the session catalogue and prunes
 * connector lists. Steps 3 and 5 pass both property tables through documentproperties, which turns
 * EMPTY into blank and fills or clears connector fields; step 5 also blanks EMPTY style types
 * before step 6. Errors are logged rather than raised, and a profile that cannot be read produces
 * a corrupted-profile message.
 */
#define PROJECT_DEBUG
#undef  PROJECT_DEBUG

#region Referenced Libraries

using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using EAWordImporter;
using EAWordImporter.Properties;

#endregion

namespace EAWordImporter
{
    /// <summary>
    /// Theform geneates the properties from available word document.
    /// </summary>
    public partial class WordEditProfileForm : Form
    {
        #region Private Declarations

        private string FileName;
        private string ProfileName;
        private string PropertyDelimiter;
        private bool HasElementProperty;
        private bool HasElementDefinitionTable;
        private string EPContainedIn;
        private string EPTableStructId;
        private string EDTableStructId;
        private bool ParseTable;
        /// <summary>
        /// Captured right after InitializeComponent, so it holds the designer width. Step 2's Next
        /// sets the width from this base rather than adding to the current width, so passing step 2
        /// more than once does not keep growing the form.
        /// </summary>
        private int originalFormWidth;
        private int newImageWidth;
        private int newImageHeight;

        #endregion

        #region Controls

        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Label labelDelimitedBy;
        private System.Windows.Forms.GroupBox Step2GroupBox;
        private System.Windows.Forms.DataGridView stylesGridView;
        private System.Windows.Forms.Button buttonPrevious;
        private System.Windows.Forms.Button buttonCreate;
        private System.Windows.Forms.TextBox PropertyDelimiterTextBox;
        private System.Windows.Forms.GroupBox Step3GroupBox;
        private System.Windows.Forms.DataGridView propertiesGridView;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBoxED;
        private System.Windows.Forms.GroupBox Step4GroupBox;
        private System.Windows.Forms.DataGridView tableHeadersGridView;
        private System.Windows.Forms.GroupBox Step5GroupBox;
        private System.Windows.Forms.DataGridView hierarchiesGridView;
        private System.Windows.Forms.GroupBox groupBoxEP;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        private PreviewTreeView treeView1;
        private System.Windows.Forms.GroupBox Step6GroupBox;
        private System.Windows.Forms.PictureBox pictureBoxStatus;
        private System.Windows.Forms.Label labelStepPreviewGuide;
        private System.Windows.Forms.Label labelStepGuide;
        private System.Windows.Forms.RadioButton radioButtonEPStructValueInBelowRowSameColumn;
        private System.Windows.Forms.RadioButton radioButtonEPStructValueInSameRowRightCell;
        private System.Windows.Forms.RadioButton radioButtonEPStructValueInSameCell;
        private System.Windows.Forms.RadioButton radioButtonEPStructInlineText;
        private System.Windows.Forms.RadioButton radioButtonEPStructNone;
        private System.Windows.Forms.RadioButton radioButtonEDStructHeaderInColumn;
        private System.Windows.Forms.RadioButton radioButtonEDStructHeaderInRow;
        private System.Windows.Forms.RadioButton radioButtonEDStructNone;
        private System.Windows.Forms.Label labelSampleDocument;
        private System.Windows.Forms.TextBox DocumentFilePathTextBox;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelProfileDesc;
        private System.Windows.Forms.Label labelProfileName;
        private System.Windows.Forms.TextBox ProfileDescTextBox;
        private System.Windows.Forms.TextBox ProfileNameTextBox;
        private System.Windows.Forms.GroupBox groupBoxStep1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonResetHierarchy;
        private System.Windows.Forms.Button buttonApplyAutoHierarchy;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelBlock1;
        private System.Windows.Forms.Label labelBlock2;
        private System.Windows.Forms.Label labelBlock3;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.Button ColumnValuesToBlankCell;
        private System.Windows.Forms.Button CopyValuesToEmptyCell;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonConfigureCon;
        private System.Windows.Forms.Button buttonConfigureDocCon;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Private Declations

        private int gridViewColumn = 0;
        private int gridViewRow = 0; //required for RowEdit
        /// <summary>
        /// Set during step 1 to the number of document styles that have a non-empty EAElementType
        /// after the stored mapping is overlaid. For example, three styles matched to stored
        /// element types give 3, and no matches give 0.
        /// </summary>
        private int firstTime = 0;
        /// <summary>
        /// The current wizard step, starting at 1. NextButton_Click switches on it to choose which
        /// step's closing work to run.
        /// </summary>
        private int StepIndex = 1;
        private bool ProcessComplete = false;
        private bool isProfileCreated = false;
        string OthersType = "";
        private AutoNumberData oAutoNumberData = new AutoNumberData();
        /// <summary>
        /// These working tables are built from the sample document in step 1. The stored profile is
        /// then overlaid onto their rows, and later steps edit and normalise the same rows in
        /// place.
        /// </summary>
        private DataTable dtDocumentStyles = new DataTable();
        private DataTable dtDocumentProperties = new DataTable();
        private DataTable dtTableHeaderProperties = new DataTable();
        private DataTable dtHierarchies = new DataTable();
        private DataTable dtDocumentStylesReview = new DataTable();
        private DataTable dtDocumentPropertiesReview = new DataTable();
        private DataTable dtTableHeaderPropertiesReview = new DataTable();
        private List<string> lstDocumentPropertyremoveColumns = new List<string>();
        private List<string> lstDocumentTablePropertyremoveColumns = new List<string>();
        /// <summary>
        /// Held as the text "True" or "False", not as a bool. Every Next click resets it to
        /// "False", and documentproperties sets it to "True" when any document or table-header
        /// property maps to Connector.
        /// </summary>
        private string profileHavingConnectors = "False";
        /// <summary>
        /// Name of the profile being edited, as passed to the constructor. Every Next click and
        /// LoadProfileValues trim surrounding spaces from it and resolve it through
        /// CommonUtilities.GetProfileMetaDeta.
        /// </summary>
        public string profileName = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the wizard for one stored profile. It marks the session as a Word import in
        /// profile-creation mode, loads the icon strips, prepares the temp directory, step 1 and
        /// the element property catalogue, and finally copies the stored profile into the step-1
        /// controls.
        /// </summary>
        public WordEditProfileForm(bool isProfileLoading = false, string sFileName = "")
        {
            // Set before InitializeComponent, so the shared globals report a Word import, not
            // Excel, from the form's first moment.
            Globals.IsExcel = false;
            Session.currentImport = Globals.ImportType.itWord;
            InitializeComponent();
            // Read after InitializeComponent so the designer sizes apply. The computed image size
            // is 10 pixels narrower than the status picture box and the same height.
            originalFormWidth = this.Width;
            newImageWidth = pictureBoxStatus.Width - 10;
            newImageHeight = pictureBoxStatus.Height;
            // Resets session-wide state so that no GUID column index or connector flag from an
            // earlier use of the static Session carries into this form. It also switches the
            // session into profile-creation mode.
            Session.AvailableGuidCol = 0;
            Session.isContainconnectors = false;
            Session.isProfileCreation = true;
            #region " ADD BASE AND CLASSIFIER ID ICONS TO IMAGELIST "

            // Display 32x32 ICONS           
            Bitmap BMP00039_32 = new Bitmap(Properties.Resources.bmp00039_32);
            // AddStrip cuts each bitmap into images as wide as imageList2's ImageSize. The base
            // icons are added first and take the lowest indexes, and the second strip follows
            // them, so swapping these two calls would shift every icon index.
            Bitmap BASEICONS_32 = new Bitmap(Properties.Resources.baseicons_32);
            imageList2.Images.AddStrip(BASEICONS_32);
            imageList2.Images.AddStrip(BMP00039_32);

            #endregion
            // Stored in the field so that every later Next click re-reads the same stored profile,
            // whatever the name box is changed to.
            profileName = sFileName;

            Globals.IsExcel = false;
            Session.currentImport = Globals.ImportType.itWord;
            // The catalogue built by Session.CreateEAElementProperties must exist before step 1's
            // Next, because that step selects marker rows from it and inserts new rows into it.
            EAWI.WordCreateTmpDir();
            SetFormDefaults();
            SetLanguageDefaults();
            Session.CreateEAElementProperties();
            // Must be enabled before the worker reports progress; otherwise
            // BackgroundWorker.ReportProgress throws InvalidOperationException.
            backgroundWorker1.WorkerReportsProgress = true;
            // If the stored profile cannot be read, LoadProfileValues logs the error, shows the
            // corrupted-profile message and closes the form while this constructor is still
            // running.
            LoadProfileValues(profileName);
            lstDocumentPropertyremoveColumns = new System.Collections.Generic.List<string>();
            lstDocumentTablePropertyremoveColumns = new System.Collections.Generic.List<string>();

        }


        /// <summary>
        /// Escape is handled before any focused control sees it, so it closes the form even while a
        /// grid cell or text box is being edited, and returning true marks the key as handled.
        /// Every other key goes through the normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    Close();
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        #endregion

        /// <summary>
        /// The mapping of property identifiers to display labels has one body for the suite, in EAWI.
        /// </summary>
        public string ToGetSelectedMorePropertyFrontEndName(string data)
        {
            return EAWI.ToGetSelectedMorePropertyFrontEndName(data);
        }

        #region Initializers

        private void SetFormDefaults()
        {
            // The wizard always opens on step 1; the later steps become reachable only through
            // NextButton_Click.
            ActivateStep1();
        }
        #endregion

        #region Events

        /// <summary>
        /// Runs the closing work of the current step and activates the next step. Any exception is
        /// caught and logged, so a failed click leaves the form where the failure happened, without
        /// an error message.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Recomputed from scratch on every click. Only documentproperties, which runs in
                // steps 3 and 5, can set it back to "True".
                profileHavingConnectors = "False";
                string sProfileName = "";
                try
                {
                    // The profile being edited (the one the form was opened on) is read on every
                    // Next click, not just in step 1; the name box only names the profile to save.
                    // A corrupted profile therefore stops navigation at any step.
                    sProfileName = CommonUtilities.GetProfileMetaDeta(profileName.TrimStart(' ').TrimEnd(' '));
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    // Returning here happens before any step is activated, so the wizard stays on
                    // the step the user was on.
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_CORRUPTED"), Session.ProductName);
                    return;
                }
                // There is no case 6, so a Next click on the last step does nothing beyond
                // re-reading the profile.
                switch (StepIndex)
                {
                    case 1:
                        #region When user click on "Next" button in Step 1
                        // When step 1 does not pass IsStep1Valid, no tables are built and no step
                        // is activated here.
                        if (IsStep1Valid())
                        {
                            try
                            {
                                // Rebuilds the working tables from the sample document. The
                                // overlay below matches stored entries to these fresh rows by
                                // name, so a stored name with no matching row in the current
                                // document is simply ignored.
                                ConvertWordDocToDataTable();
                                // The wizard advances only when both property tables exist;
                                // otherwise it stays on step 1 with no message.
                                if (dtTableHeaderProperties != null && dtDocumentProperties != null)
                                {
                                    ActivateStep2();
                                    EAWIProfile.Document Document = new EAWIProfile.Document();
                                    EAWIProfile.Document doc1 = (from doc in (Document.Read(sProfileName)) select doc).FirstOrDefault();
                                    EAWIProfile.Document.Style style = new EAWIProfile.Document.Style();
                                    EAWIProfile.Document.Property property = new EAWIProfile.Document.Property();
                                    EAWIProfile.Document.TableProperty tableproperty = new EAWIProfile.Document.TableProperty();
                                    // The profile's stored styles, properties and table
                                    // properties, converted to DataTables whose columns (name,
                                    // elementType, parent, elementProperty and the connector
                                    // fields) are read by name below.
                                    DataTable dtstyle = EAWIProfile.ConvertToDataTable(style.Read(sProfileName));
                                    DataTable dtproperty = EAWIProfile.ConvertToDataTable(property.Read(sProfileName));
                                    DataTable dttableproperty = EAWIProfile.ConvertToDataTable(tableproperty.Read(sProfileName));
                                    // For each stored style, the first document style whose
                                    // DocumentStyleId exactly equals the stored name
                                    // (case-sensitive) receives that style's element type and
                                    // parent. For example, a stored style "Heading 1" with
                                    // elementType "Package" sets EAElementType to "Package" on the
                                    // "Heading 1" row.
                                    foreach (DataRow dr in dtstyle.Rows)
                                    { 
                                        foreach(DataRow row in dtDocumentStyles.Rows)
                                        {
                                            if(row["DocumentStyleId"].ToString() == dr["name"].ToString())
                                            {
                                                row["EAElementType"] = dr["elementType"];
                                                row["DocumentStyleParentId"] = dr["parent"];
                                                break;
                                            }
                                        }
                                    }
                                    // A Select filter comparing against '' leaves out rows whose
                                    // EAElementType is empty; null values also fail the comparison
                                    // and are left out.
                                    DataRow[] view = dtDocumentStyles.Select("EAElementType <> ''");
                                    // As a result, firstTime equals the number of matched,
                                    // non-empty style mappings, and 0 when there are none.
                                    if (view.Length == 0)
                                        firstTime = 0;
                                    else
                                        firstTime = view.Length;
                                    // Uses the same first-match-by-name overlay for document
                                    // properties, copying the element property, the tagged-value
                                    // and from-others flags, and every connector setting onto the
                                    // row whose DocumentPropertyName equals the stored name.
                                    if (dtproperty.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in dtproperty.Rows)
                                        {
                                            foreach (DataRow row in dtDocumentProperties.Rows)
                                            {
                                                if (row["DocumentPropertyName"].ToString() == dr["name"].ToString())
                                                {
                                                    row["EAElementProperty"] = dr["elementProperty"];
                                                    row["IsTaggedValue"] = dr["isTaggedValue"];
                                                    row["IsPropertyFromOthers"] = dr["isPropertyFromOthers"];
                                                    row["connectorDirection"] = dr["connectorDirection"];
                                                    row["connectorType"] = dr["connectorType"];
                                                    row["TargetColumnType"] = dr["TargetColumnType"];
                                                    row["connectorStereotype"] = dr["connectorStereotype"];
                                                    row["connectorIndex"] = dr["connectorIndex"];
                                                    row["connectorTagValue"] = dr["connectorTagValue"];
                                                    row["connectorDelimiter"] = dr["connectorDelimiter"];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // The table-header overlay matches rows the same way and
                                    // additionally restores elementType and stereoType, so that
                                    // each header row gets back its own element type and
                                    // stereotype.
                                    if (dttableproperty.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in dttableproperty.Rows)
                                        {
                                            foreach (DataRow row in dtTableHeaderProperties.Rows)
                                            {
                                                if (row["DocumentPropertyName"].ToString() == dr["name"].ToString())
                                                {
                                                    row["EAElementType"] = dr["elementType"];
                                                    row["EAElementProperty"] = dr["elementProperty"];
                                                    row["IsTaggedValue"] = dr["isTaggedValue"];
                                                    row["IsPropertyFromOthers"] = dr["isPropertyFromOthers"];
                                                    row["connectorDirection"] = dr["connectorDirection"];
                                                    row["connectorType"] = dr["connectorType"];
                                                    row["TargetColumnType"] = dr["TargetColumnType"];
                                                    row["connectorStereotype"] = dr["connectorStereotype"];
                                                    row["connectorIndex"] = dr["connectorIndex"];
                                                    row["EAElementStereotype"] = dr["stereoType"];
                                                    row["connectorTagValue"] = dr["connectorTagValue"];
                                                    row["connectorDelimiter"] = dr["connectorDelimiter"];
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    #region "Document Properties"
                                    //User defined tags         
                                    for (int index = 0; index < dtproperty.Rows.Count; index++)
                                    {
                                        // Each stored tagged-value property is either recast as a
                                        // connector or added to Session.EAElementProperties when
                                        // the catalogue does not have it yet.
                                        if (Convert.ToBoolean(dtproperty.Rows[index]["isTaggedValue"]))
                                        {
                                            if (dtproperty.Rows[index]["elementProperty"] != "" || dtproperty.Rows[index]["elementProperty"] != "EMPTY")
                                            {
                                                // A tagged value named Connector, in any letter
                                                // case, is not added to the catalogue. Instead, the
                                                // matching document property gets EAElementProperty
                                                // "Connector", and the stored row is reflagged as
                                                // from-others instead of tagged. Because the Others
                                                // loop below runs later over the same table, it then
                                                // registers that row as an Others entry.
                                                if (dtproperty.Rows[index]["elementProperty"].ToString().Equals("Connector", StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    DataRow[] drAdd2 = dtDocumentProperties.Select("DocumentPropertyName = '" + dtproperty.Rows[index]["name"].ToString().Replace("'", "''") + "'");
                                                    if (drAdd2.Length > 0) drAdd2[0]["EAElementProperty"] = "Connector";
                                                    dtproperty.Rows[index]["elementProperty"] = "Connector";
                                                    dtproperty.Rows[index]["isTaggedValue"] = false;
                                                    dtproperty.Rows[index]["isPropertyFromOthers"] = true;
                                                }                                               
                                                else
                                                {
                                                    // New tags go directly after the USER DEFINED TAGS
                                                    // marker row. That marker must exist: otherwise
                                                    // indexing drUserDefined[0] throws, and the catch
                                                    // below skips the rest of step 1's work.
                                                    string Id = "PROPERTY_" + Guid.NewGuid().ToString();
                                                    string Name = dtproperty.Rows[index]["elementProperty"].ToString();
                                                    DataRow[] drUserDefined = Session.EAElementProperties.Select("PropertyId='USER DEFINED TAGS'");
                                                    int pos = Session.EAElementProperties.Rows.IndexOf(drUserDefined[0]);
                                                    // Apostrophes are doubled so that names containing
                                                    // one stay valid inside the Select filter. A name
                                                    // that already exists as a PropertyId is not added
                                                    // again; for example, two stored properties both
                                                    // tagged "Owner" add only one catalogue row.
                                                    string temp = Name.Replace("'", "''");
                                                    DataRow[] dr = Session.EAElementProperties.Select("PropertyId ='" + temp + "'");
                                                    if (dr.Length == 0)
                                                    {
                                                        // Values are positional, in the catalogue's column
                                                        // order. Compared with the Others row below, this
                                                        // tagged-value row shows the raw name as its second
                                                        // value, and its fourth and fifth flags are swapped.
                                                        object[] oData = new object[] { Name, Name, true, true, false, Id };
                                                        DataRow drNew = Session.EAElementProperties.NewRow();
                                                        drNew.ItemArray = oData;
                                                        // Every insert goes at pos + 1, so each new tag
                                                        // lands directly under the marker and pushes the
                                                        // earlier ones down. For example, tags A then B end
                                                        // up in the order marker, B, A.
                                                        Session.EAElementProperties.Rows.InsertAt(drNew, pos + 1);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    #region " Others "
                                    //Others  
                                    for (int index = 0; index < dtproperty.Rows.Count; index++)
                                    {
                                        // Besides the rows flagged as from-others in storage, this
                                        // loop also picks up the rows recast from Connector tagged
                                        // values in the loop above.
                                        if (Convert.ToBoolean(dtproperty.Rows[index]["isPropertyFromOthers"]))
                                        {
                                            if (dtproperty.Rows[index]["elementProperty"] != "" || dtproperty.Rows[index]["elementProperty"] != "EMPTY")
                                            {
                                                string Id = "PROPERTY_" + Guid.NewGuid().ToString();
                                                string Name = dtproperty.Rows[index]["elementProperty"].ToString();
                                                // Others entries go directly after the RECENTLY USED
                                                // marker, which has to exist in the same way. The
                                                // duplicate check also requires isPropertyFromOthers
                                                // to be true, so a tagged value and an Others entry
                                                // with the same name can both be present.
                                                DataRow[] drUserDefined = Session.EAElementProperties.Select("PropertyId='RECENTLY USED'");
                                                int pos = Session.EAElementProperties.Rows.IndexOf(drUserDefined[0]);
                                                DataRow[] dr = Session.EAElementProperties.Select("PropertyId ='" + Name.Replace("'", "''") + "' and isPropertyFromOthers = '" + true.ToString() + "'");

                                                if (dr.Length == 0)
                                                {
                                                    // The display value comes from
                                                    // EAWI.ToGetSelectedMorePropertyFrontEndName,
                                                    // whereas tagged values show their raw name.
                                                    object[] oData = new object[] { Name, EAWI.ToGetSelectedMorePropertyFrontEndName(Name), true, false, true, Id };
                                                    DataRow drNew = Session.EAElementProperties.NewRow();
                                                    drNew.ItemArray = oData;
                                                    Session.EAElementProperties.Rows.InsertAt(drNew, pos + 1);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #endregion


                                    #region "Table Header Properties"
                                    //User defined tags        
                                    for (int index = 0; index < dttableproperty.Rows.Count; index++)
                                    {
                                        // Repeats the tagged-value registration for the stored
                                        // table-header properties. Here a Connector tagged value
                                        // updates the matching row of dtTableHeaderProperties
                                        // instead of dtDocumentProperties.
                                        if (Convert.ToBoolean(dttableproperty.Rows[index]["isTaggedValue"]))
                                        {
                                            if (dttableproperty.Rows[index]["elementProperty"] != "" || dttableproperty.Rows[index]["elementProperty"] != "EMPTY")
                                            {
                                                if (dttableproperty.Rows[index]["elementProperty"].ToString().Equals("Connector", StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    DataRow[] drAdd2 = dtTableHeaderProperties.Select("DocumentPropertyName = '" + dttableproperty.Rows[index]["name"].ToString().Replace("'", "''") + "'");
                                                    if (drAdd2.Length > 0) drAdd2[0]["EAElementProperty"] = "Connector";
                                                    dttableproperty.Rows[index]["elementProperty"] = "Connector";
                                                    dttableproperty.Rows[index]["isTaggedValue"] = false;
                                                    dttableproperty.Rows[index]["isPropertyFromOthers"] = true;
                                                }
                                                else
                                                {
                                                    string Id = "PROPERTY_" + Guid.NewGuid().ToString();
                                                    string Name = dttableproperty.Rows[index]["elementProperty"].ToString();
                                                    DataRow[] drUserDefined = Session.EAElementProperties.Select("PropertyId='USER DEFINED TAGS'");
                                                    int pos = Session.EAElementProperties.Rows.IndexOf(drUserDefined[0]);
                                                    string temp = Name.Replace("'", "''");
                                                    DataRow[] dr = Session.EAElementProperties.Select("PropertyId ='" + temp + "'");
                                                    if (dr.Length == 0)
                                                    {
                                                        object[] oData = new object[] { Name, Name, true, true, false, Id };
                                                        DataRow drNew = Session.EAElementProperties.NewRow();
                                                        drNew.ItemArray = oData;
                                                        Session.EAElementProperties.Rows.InsertAt(drNew, pos + 1);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    #region " Others "
                                    //Others          
                                    for (int index = 0; index < dttableproperty.Rows.Count; index++)
                                    {
                                        // Table-header Others entries share the catalogue with the
                                        // document-property Others entries, so a name that was
                                        // already added above is skipped here.
                                        if (Convert.ToBoolean(dttableproperty.Rows[index]["isPropertyFromOthers"]))
                                        {
                                            if (dttableproperty.Rows[index]["elementProperty"] != "" || dttableproperty.Rows[index]["elementProperty"] != "EMPTY")
                                            {
                                                string Id = "PROPERTY_" + Guid.NewGuid().ToString();
                                                string Name = dttableproperty.Rows[index]["elementProperty"].ToString();
                                                DataRow[] drUserDefined = Session.EAElementProperties.Select("PropertyId='RECENTLY USED'");
                                                int pos = Session.EAElementProperties.Rows.IndexOf(drUserDefined[0]);
                                                DataRow[] dr = Session.EAElementProperties.Select("PropertyId ='" + Name.Replace("'", "''") + "' and isPropertyFromOthers = '" + true.ToString() + "'");

                                                if (dr.Length == 0)
                                                {
                                                    object[] oData = new object[] { Name, EAWI.ToGetSelectedMorePropertyFrontEndName(Name), true, false, true, Id };
                                                    DataRow drNew = Session.EAElementProperties.NewRow();
                                                    drNew.ItemArray = oData;
                                                    Session.EAElementProperties.Rows.InsertAt(drNew, pos + 1);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #endregion
                                    #region " TABLEHEADERPROPERTIES "
                                        //Reconstruct Connectors string
                                        if (dtTableHeaderProperties.Columns.Contains("connectorTagValue"))
                                        {
                                            // Each connectorTagValue is a comma-separated list of
                                            // name:rest items. Any item whose name has no row in
                                            // this table is removed from the list. For example,
                                            // "Owner:1,Gone:2" with no row named Gone becomes
                                            // "Owner:1," after the Replace, and the Trim(',') then
                                            // turns it into "Owner:1".
                                            DataRow[] drs = dtTableHeaderProperties.Select("connectorTagValue <>''");
                                            foreach (DataRow dr in drs)
                                            {
                                                if (dr["connectorTagValue"].ToString() != "")
                                                {
                                                    string s = dr["connectorTagValue"].ToString();
                                                    if (s != "")
                                                    {
                                                        string[] connectors;
                                                        connectors = s.Split(',');
                                                        foreach (string cs in connectors)
                                                        {
                                                            string[] sname = cs.Split(':');
                                                            string name = sname[0].ToString();
                                                            // Items whose name part is empty, such as the piece
                                                            // produced by a leading comma, are left in place.
                                                            if (name != "")
                                                            {
                                                                DataRow dr2 = dtTableHeaderProperties.Select("DocumentPropertyName = '" + name.Replace("'", "''") + "'").FirstOrDefault();
                                                                if (dr2 == null)
                                                                {
                                                                    dr["connectorTagValue"] = dr["connectorTagValue"].ToString().Replace(cs, "").Trim(',');
                                                                }
                                                            }
                                                        }
                                                    }

                                                }

                                            }


                                    }
                                // AcceptChanges makes the overlaid and pruned values the rows'
                                // committed state, so a later RejectChanges would not bring back
                                // the values from before the overlay.
                                dtTableHeaderProperties.AcceptChanges();
                                     #endregion
                                    #region " DOCUMENTPROPERTIES "
                                    //Reconstruct Connectors string
                                    if (dtDocumentProperties.Columns.Contains("connectorTagValue"))
                                    {
                                        // Applies the same pruning to document-property connector
                                        // lists, checking item names against dtDocumentProperties
                                        // only.
                                        DataRow[] drs = dtDocumentProperties.Select("connectorTagValue <>''");
                                        foreach (DataRow dr in drs)
                                        {
                                            if (dr["connectorTagValue"].ToString() != "")
                                            {
                                                string s = dr["connectorTagValue"].ToString();
                                                if (s != "")
                                                {
                                                    string[] connectors;
                                                    connectors = s.Split(',');
                                                    foreach (string cs in connectors)
                                                    {
                                                        string[] sname = cs.Split(':');
                                                        string name = sname[0].ToString();
                                                        if (name != "")
                                                        {
                                                            DataRow dr2 = dtDocumentProperties.Select("DocumentPropertyName = '" + name.Replace("'", "''") + "'").FirstOrDefault();
                                                            if (dr2 == null)
                                                            {
                                                                dr["connectorTagValue"] = dr["connectorTagValue"].ToString().Replace(cs, "").Trim(',');
                                                            }
                                                        }
                                                    }
                                                }

                                            }

                                        }


                                    }

                                    dtDocumentProperties.AcceptChanges();
                                    #endregion
                                    //Display styles in grid view                
                                    SetGridViewDefaults();
                                    // Any preview nodes shown earlier are cleared, because the
                                    // working tables behind them have just been rebuilt.
                                    treeView1.Nodes.Clear();


                                }
                            }
                            catch (Exception exc)
                            {
                                // Failures here are only logged. Whatever ran before the failure,
                                // including the activation of step 2, stays in effect.
                                ErrorLogs.LogException(exc);
                            }
                        }

                        #endregion
                        break;

                    case 2:
                        #region When user click on "Next" button in Step 2
                        
                        // Step 3 shows the preview group next to the steps, so the form is widened
                        // by that group's width plus a 10-pixel margin, measured from the original
                        // width. For example, 600 + 300 + 10 gives 910 every time, no matter how
                        // often this runs.
                        ActivateStep3();
                        SetGridViewDefaults();
                        this.Width = originalFormWidth + groupBoxPreview.Width + 10;
                        #endregion
                        break;

                    case 3:

                        #region When user click on "Next" button in Step 3
                        
                            // Normalises property and connector values before step 4. Step 5 runs
                            // the same pass again before step 6.
                            documentproperties();                                               
                        ActivateStep4();
                        SetGridViewDefaults();
                        #endregion
                        break;

                    case 4:
                        #region When user click on "Next" button in Step 4
                     
                        ActivateStep5();
                        #endregion
                        break;

                    case 5:
                        #region When user click on "Next" button in Step 5                                
                        
                        // The value EMPTY is stored back as an empty string, so that no style
                        // carries it as an element type into step 6.
                        for (int i = 0; i <= dtDocumentStyles.Rows.Count-1; i++)
                        {
                            if (dtDocumentStyles.Rows[i]["EAElementType"].ToString() == "EMPTY")
                                dtDocumentStyles.Rows[i]["EAElementType"] = "";                                                        
                        }
                        dtDocumentStyles.AcceptChanges();
                        documentproperties();
                        // documentproperties commits only dtDocumentProperties, so the
                        // table-header edits it makes are committed here.
                        dtTableHeaderProperties.AcceptChanges();
                        ActivateStep6();
                        #endregion
                        break;
                }

                Cursor.Current = Cursors.Default;

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Normalises both property tables row by row. EMPTY becomes blank; a Connector row gets
        /// defaults only in its blank connector fields and raises profileHavingConnectors; every
        /// other row has its connector fields cleared, so connector settings do not survive on a
        /// row that is no longer mapped to Connector.
        /// </summary>
        public void documentproperties()
        {
            #region " Document Properties "
            for (int i = 0; i <= dtDocumentProperties.Rows.Count-1; i++)
            {
                if (dtDocumentProperties.Rows[i]["EAElementProperty"].ToString() == "EMPTY")
                    dtDocumentProperties.Rows[i]["EAElementProperty"] = "";
                if (dtDocumentProperties.Rows[i]["EAElementProperty"].ToString() == "Connector")
                {
                    profileHavingConnectors = "True";
                    // Only blank fields receive a default, so a direction, type, target column or
                    // delimiter that was already chosen is kept. connectorStereotype and
                    // connectorTagValue get no default.
                    if (dtDocumentProperties.Rows[i]["connectorDirection"].ToString() == "") dtDocumentProperties.Rows[i]["connectorDirection"] = "Source to Desti";
                    if (dtDocumentProperties.Rows[i]["connectorType"].ToString() == "") dtDocumentProperties.Rows[i]["connectorType"] = "Association";
                    if (dtDocumentProperties.Rows[i]["TargetColumnType"].ToString() == "") dtDocumentProperties.Rows[i]["TargetColumnType"] = "Name";
                    if (dtDocumentProperties.Rows[i]["connectorDelimiter"].ToString() == "") dtDocumentProperties.Rows[i]["connectorDelimiter"] = ",";
                }

                else
                {
                    // A non-connector document property keeps "," as its delimiter, and its tag
                    // value and the other connector fields are emptied.
                    dtDocumentProperties.Rows[i]["connectorDirection"] = "";
                    dtDocumentProperties.Rows[i]["connectorType"] = "";
                    dtDocumentProperties.Rows[i]["TargetColumnType"] = "";
                    dtDocumentProperties.Rows[i]["connectorStereotype"] = "";
                    dtDocumentProperties.Rows[i]["connectorDelimiter"] = ",";
                    dtDocumentProperties.Rows[i]["connectorTagValue"] = "";
                }
            }
            #endregion
            // Only the document-property table is committed here; in step 5 the caller commits
            // dtTableHeaderProperties afterwards.
            dtDocumentProperties.AcceptChanges();

            #region " Table Header Properties "
            // Table-header rows follow the same rules as document-property rows above.
            for (int i = 0; i <= dtTableHeaderProperties.Rows.Count-1; i++)
            {
                if (dtTableHeaderProperties.Rows[i]["EAElementProperty"].ToString() == "EMPTY")
                    dtTableHeaderProperties.Rows[i]["EAElementProperty"] = "";
                if (dtTableHeaderProperties.Rows[i]["EAElementProperty"].ToString() == "Connector")
                {
                    profileHavingConnectors = "True";
                    if (dtTableHeaderProperties.Rows[i]["connectorDirection"].ToString() == "") dtTableHeaderProperties.Rows[i]["connectorDirection"] = "Source to Desti";
                    if (dtTableHeaderProperties.Rows[i]["connectorType"].ToString() == "") dtTableHeaderProperties.Rows[i]["connectorType"] = "Association";
                    if (dtTableHeaderProperties.Rows[i]["TargetColumnType"].ToString() == "") dtTableHeaderProperties.Rows[i]["TargetColumnType"] = "Name";
                    if (dtTableHeaderProperties.Rows[i]["connectorDelimiter"].ToString() == "") dtTableHeaderProperties.Rows[i]["connectorDelimiter"] = ",";
                }
                else
                {
                    dtTableHeaderProperties.Rows[i]["connectorDirection"] = "";
                    dtTableHeaderProperties.Rows[i]["connectorType"] = "";
                    dtTableHeaderProperties.Rows[i]["TargetColumnType"] = "";
                    dtTableHeaderProperties.Rows[i]["connectorStereotype"] = "";
                    dtTableHeaderProperties.Rows[i]["connectorDelimiter"] = ",";
                    // For a non-connector table-header row, the cleared tag value is set to ","
                    // rather than to an empty string.
                    dtTableHeaderProperties.Rows[i]["connectorTagValue"] = ",";
                }
            }

            #endregion
        }

        /// <summary>
        /// This method loads the profile values for editing the profile.
        /// </summary>
        public void LoadProfileValues(string sProfName)
        {
            try
            {
                // Any failure in reading or converting the stored values ends in the catch below.
                // This includes a missing document record, which leaves doc1 null, and a delimiter
                // that is not exactly one character long.
                string sProfileName = CommonUtilities.GetProfileMetaDeta(sProfName.TrimStart(' ').TrimEnd(' '));
                EAWIProfile profile = new EAWIProfile();
                EAWIProfile Doc = (from doc in (profile.Read(sProfileName)) select doc).FirstOrDefault();
                EAWIProfile.Document Document = new EAWIProfile.Document();
                EAWIProfile.Document doc1 = (from doc in (Document.Read(sProfileName)) select doc).FirstOrDefault();                                          
                EAWIProfile.Document.Style style = new EAWIProfile.Document.Style();
                EAWIProfile.Document.Property property = new EAWIProfile.Document.Property();
                EAWIProfile.Document.TableProperty tableproperty = new EAWIProfile.Document.TableProperty();
                
                // Convert.ToChar requires a string of exactly one character, so a stored delimiter
                // of length 0 or 2 makes the whole profile count as corrupted.
                char propertyDelimiter = Convert.ToChar(doc1.propertyDelimiter);
                bool hasConnectors = Convert.ToBoolean(doc1.hasConnectors);
                bool hasElementProperty = Convert.ToBoolean(doc1.hasElementProperties);
                string elementPropertiesContainedIn = doc1.elementPropertiesContainedIn;
                bool hasElementDefinitionsTable = Convert.ToBoolean(doc1.hasElementDefinitionsTable);
                string elementPropertiesTableType = doc1.elementPropertiesTableType;
                string elementDefinitionsTableType = doc1.elementDefinitionsTableType;                      
                bool parseTable = ((hasElementProperty && elementPropertiesContainedIn == "2") || hasElementDefinitionsTable) ? true : false;
                DataTable dtstyle = EAWIProfile.ConvertToDataTable(style.Read(sProfileName));
                DataTable dtproperty = EAWIProfile.ConvertToDataTable(property.Read(sProfileName));
                DataTable dttableproperty = EAWIProfile.ConvertToDataTable(tableproperty.Read(sProfileName));
                // The controls are filled only when the profile record exists. Without one, step 1
                // stays blank and no error is shown.
                if (Doc != null)
                {
                    ProfileNameTextBox.Text = Doc.name.TrimStart(' ').TrimEnd(' ');
                    ProfileDescTextBox.Text = Doc.description;
                    // A stored path may contain the %appdata% placeholder, which is replaced with
                    // the current user's roaming application data folder. The match is
                    // case-sensitive, so %APPDATA% is left unchanged.
                    DocumentFilePathTextBox.Text = doc1.sampleDocumentPath.Replace("%appdata%", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                    // Checks the radio button whose Tag equals the stored table-type code and then
                    // stops looking. If none matches, the group keeps its designer default. Every
                    // radio button in the group needs a Tag, because a null Tag makes ToString
                    // throw.
                    foreach (RadioButton rdbtn in groupBoxEP.Controls.OfType<RadioButton>())
                    {
                        if (rdbtn.Tag.ToString() == elementPropertiesTableType)
                        {
                            rdbtn.Checked = true;
                            break;
                        }
                    }

                    // Uses the same Tag matching for the element definitions table type.
                    foreach (RadioButton rdbtn in groupBoxED.Controls.OfType<RadioButton>())
                    {
                        if (rdbtn.Tag.ToString() == elementDefinitionsTableType)
                        {
                            rdbtn.Checked = true;
                            break;
                        }
                    }
                    // The delimiter box receives the raw stored string, which Convert.ToChar above
                    // has already required to be a single character.
                    PropertyDelimiterTextBox.Text = doc1.propertyDelimiter;
                }
            }
            catch (Exception ex)
            {
                // Any read failure is logged and reported as a corrupted profile, and the form is
                // closed instead of being left half filled.
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_CORRUPTED"), Session.ProductName);
                Close();

            }

        }
        #endregion
    }
}
