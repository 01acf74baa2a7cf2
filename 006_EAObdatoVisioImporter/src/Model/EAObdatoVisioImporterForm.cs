/*
 * Drives the import of a Visio drawing into EA model packages: the user picks a file, an optional
 * profile and a set of pages, previews the result as a tree, then imports. Choosing a file opens
 * it through the shared Globals instance gb, lists the pages that hold shapes and closes it again.
 * Preview reopens the document, fills gb's DataSet tables and connector list from every selected
 * page, asks about shapes without a stereotype and builds the tree. Import is enabled only after a
 * successful preview; it creates nested packages and hands gb to EAProgressForm. Editing any input
 * clears the tree and disables Import again.
 */
using EAObdatoVisioImporter.Common;
using EAObdatoVisioImporter.Properties;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static EAObdatoVisioImporter.Common.Globals;
using DataTable = System.Data.DataTable;
using HWND = System.IntPtr;
using Point = System.Drawing.Point;
using Bitmap = System.Drawing.Bitmap;
using Brushes = System.Drawing.Brushes;
using Visio = Microsoft.Office.Interop.Visio;

namespace EAObdatoVisioImporter.Model
{
    public partial class EAObdatoVisioImporterForm : Form
    {
        /// <summary>
        /// Whether this form last showed the shared dropdown. MouseDown flips it, while
        /// DropdownForm_Deactivate hides the dropdown without touching it. So after the dropdown
        /// closes by losing focus, the next click on the combo takes the hide branch, and a second
        /// click shows it again.
        /// </summary>
        private bool isDropdownVisible = false;
        /// <summary>
        /// Page choices behind MultiSelectCombo, rebuilt by gb.PopulateCheckBoxList when a file is
        /// chosen. One entry is titled All. Validation and the page walk ignore that entry, so only
        /// real page titles count as a selection.
        /// </summary>
        public ObservableCollection<Node> _nodeList = new ObservableCollection<Node>();
        /// <summary>
        /// The single Globals instance for this form. It holds the Visio application and document,
        /// the page names, the selected pages and every table the preview builds. The same object
        /// is passed to EAProgressForm when importing.
        /// </summary>
        Globals gb = new Globals();
        /// <summary>
        /// Preview-grid rows whose stereotype is empty, collected by InitiateImport and shown in
        /// the unmapped-objects dialog. Choosing a new file, or a filter that matches nothing,
        /// replaces it with an empty table.
        /// </summary>
        System.Data.DataTable UnmappedObjectTable = new DataTable();
        /// <summary>
        /// Bend points of the connector being read. Each connector gets a fresh list before its
        /// points are collected, and that list object is stored in the connector's ConnectorList
        /// entry, so no two entries share points.
        /// </summary>
        List<DiagramLink_double> xYPoints = new List<DiagramLink_double>();
        /// <summary>
        /// Document path of the first entry in the selected profile, set in
        /// ddlProfile_SelectedIndexChanged.
        /// </summary>
        public string profile_file_name = string.Empty;
        /// <summary>
        /// Main importer interface constructor
        /// </summary>
        public EAObdatoVisioImporterForm()
        {
            // Designer setup must run first because every line below uses the controls it creates.
            InitializeComponent();
            // The tree stays hidden until the first preview, when Previewbtn_Click makes it
            // visible.
            PreviewtreeView.Visible = false;
            Bitmap shapesIcon = new Bitmap(Resources.bmp00039_32);
            Bitmap packagesIcon = new Bitmap(Resources.baseicons_32);
            // AddStrip cuts each bitmap into 16 by 16 images. Packages are added first and shapes
            // after, so the shape images start right after the last package image. Tree nodes take
            // their image indices from EAWIImageList.ObjectTypeMap, and those indices point into
            // this combined list.
            ElementIconimagelist.Images.AddStrip(packagesIcon);
            ElementIconimagelist.Images.AddStrip(shapesIcon);
            PreviewtreeView.ImageList = ElementIconimagelist;
            // Import stays off until InitiateImport finishes a preview, which is the only place
            // that enables it.
            Imrtbtn.Enabled = false;
            // Clears the import session id each time the form is created.
            Session.ImportSessionId = string.Empty;
            // These options and the page selector depend on a chosen document. browsebutton_Click
            // enables the three checkboxes. MultiSelectCombo is enabled only after a profile file
            // is found for a chosen document.
            chkEnableSync.Enabled = false;
            chkWriteLog.Enabled = false;
            chkskipUnmappedObjects.Enabled = false;
            MultiSelectCombo.Enabled = false;
        }

        /// <summary>
        /// Write debug log when this is checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkWriteLog_CheckedChanged(object sender, EventArgs e)
        {
            // Static flag read by the logging code. Import, and the continue path of the
            // unmapped-objects dialog, turn it off again even while the box stays checked.
            Globals.LogFile = chkWriteLog.Checked;
        }

        /// <summary>
        /// Browse the Visio document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void browsebutton_Click(object sender, EventArgs e)
        {
            // A Visio application opened earlier is torn down before a new file is chosen, so gb
            // holds at most one instance.
            if (gb.MVisioApp != null)
            {
                try
                {
                    if (gb.Doc != null)
                    {
                        // Marking the document saved lets Close run without a save prompt.
                        gb.Doc.Saved = true;
                        gb.Doc.Close();
                    }
                }
                catch (COMException exp)
                {
                    // A failed close is only logged; the finally block still drops both
                    // references.
                    ErrorLogs.LogException(exp);
                }
                finally
                {
                    // Runs even when closing failed. The runtime wrapper is released and both
                    // references are set to null, so later code opens a fresh instance.
                    if (Marshal.IsComObject(gb.MVisioApp)) Marshal.ReleaseComObject(gb.MVisioApp);
                    gb.MVisioApp = null;
                    gb.Doc = null;
                }
            }

            // Old page choices are discarded even if the dialog is then cancelled. In that case
            // _nodeList stays empty, so Validation rejects a preview until another file is chosen.
            _nodeList = new ObservableCollection<Node>();

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open Visio Document";
            // Only .vsdx and .vsd drawings are offered.
            openFileDialog.Filter = "Visio Drawing Files (*.vsdx;*.vsd;)|*.vsdx;*.vsd";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Session.FileName carries the chosen path to the rest of the import. It names the
                // document package, prefixes the log lines and drives the hyperlink filter.
                txtFileName.Text = openFileDialog.FileName;
                Session.FileName = txtFileName.Text;
                // Page and profile choices belong to the previous file, so their text is cleared.
                MultiSelectCombo.Text = string.Empty;
                ddlProfile.Text = string.Empty;
                // The opened document is read from gb.Doc. When gb.Doc stays null the page list is
                // not rebuilt, but the options below are still enabled.
                gb.CopyAndOpenVisioFile();
                gb.columnList = new List<string>();
                if (gb.Doc != null)
                {
                    // Keeps only pages that hold at least one shape, in document order. Pages
                    // Process (12 shapes), Blank (0) and Review (3) yield Process and Review.
                    gb.columnList.AddRange(gb.Doc.Pages.Cast<Page>()
                                .Select(page => new { page, shapes = page.Shapes })
                                .Where(n => n.shapes.Count > 0)
                                .Select(p => p.page.Name));
                    // Builds _nodeList and the combo entries from those page names.
                    gb.PopulateCheckBoxList(MultiSelectCombo, ref _nodeList);
                    // Page selection waits for a profile; ddlProfile_SelectedIndexChanged enables
                    // it.
                    MultiSelectCombo.Enabled = false;
                    // The document is closed once the names are read, but gb.Doc keeps its
                    // reference. InitiateImport closes and releases that reference before opening
                    // the file again.
                    gb.Doc.Close();
                }
                // The options become usable once any file has been chosen, even one that could not
                // be opened.
                chkEnableSync.Enabled = true;
                chkWriteLog.Enabled = true;
                chkskipUnmappedObjects.Enabled = true;
                // Unmapped rows from the previous file no longer apply.
                UnmappedObjectTable = new DataTable();

            }
        }

        /// <summary>
        /// Toggles Globals.dropdownFormGlobal, the shared form that holds the page checkboxes,
        /// under this combo.
        /// </summary>
        private void MultiSelectCombo_MouseDown(object sender, MouseEventArgs e)
        {
            var combo = sender as ComboBox;

            // Toggle dropdown visibility
            if (isDropdownVisible)
            {
                Globals.dropdownFormGlobal.Hide();
                isDropdownVisible = false;
            }
            else
            {
                // Position the dropdown below the ComboBox
                if (Globals.dropdownFormGlobal != null)
                {
                    // Point (0, Height) in combo coordinates is the combo's lower-left corner.
                    // Converting it to screen coordinates puts the dropdown form flush under the
                    // combo, 24 pixels below its top edge for a combo 24 pixels high.
                    Point comboLocation = combo.PointToScreen(new Point(0, combo.Height));
                    Globals.dropdownFormGlobal.Location = comboLocation;
                    // Removing before adding keeps exactly one Deactivate handler from this form,
                    // however many times the dropdown is opened.
                    Globals.dropdownFormGlobal.Deactivate -= DropdownForm_Deactivate;
                    Globals.dropdownFormGlobal.Deactivate += DropdownForm_Deactivate;
                    Globals.dropdownFormGlobal.Show();
                    Globals.dropdownFormGlobal.BringToFront();
                    // Recorded so the next click on the combo hides the dropdown.
                    isDropdownVisible = true;
                }
            }
        }

        /// <summary>
        /// Raised when the shared dropdown form loses focus, for example after a click elsewhere.
        /// </summary>
        private void DropdownForm_Deactivate(object sender, EventArgs e)
        {
            // Hide the form when it loses focus
            if (Globals.dropdownFormGlobal != null && Globals.dropdownFormGlobal.Visible)
            {
                Globals.dropdownFormGlobal.Hide();
            }
        }

        /// <summary>
        /// Checks the inputs Preview needs, in this order: a file path, a package name, and at
        /// least one selected page other than All. The first failure shows its localized message
        /// and returns false. Any exception is logged and also returns false.
        /// </summary>
        public bool Validation()
        {
            try
            {
                if (string.IsNullOrEmpty(txtFileName.Text))
                {
                    EAVI.CallMessage("Importer!", LanguageUtilities.GetStringValue("PLEASE_SELECT_THE_VISIO_FILE"), MessageBoxButtons.OK);
                    return false;
                }

                // txtPackName starts as " New Package", so this check passes until the user
                // empties the box.
                if (string.IsNullOrEmpty(txtPackName.Text))
                {
                    EAVI.CallMessage("Importer!", LanguageUtilities.GetStringValue("ENTER_THE_PACKAGE_NAME"), MessageBoxButtons.OK);
                    return false;
                }
                // Checking only the All entry does not count; at least one real page must be
                // checked.
                if (!_nodeList.Any(n => n.IsSelected && n.Title != "All"))
                {
                    EAVI.CallMessage("Importer!", LanguageUtilities.GetStringValue("SELECTED_DIAGRAM_TO_IMPORT"), MessageBoxButtons.OK);
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                ErrorLogs.LogException(err);
                return false;
            }
        }

        /// <summary>
        /// Preview the selected Visio Document content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Previewbtn_Click(object sender, EventArgs e)
        {
            // On a failed check nothing else happens beyond the message Validation already showed.
            if (Validation())
            {
                labelStatus.Text = "Generating preview, please wait...";
                labelStatus.Visible = true;
                PreviewtreeView.Visible = true;
                gb.ResetAll();
                // The selected profile name is stored for InitiateImport, which loads element
                // types from a profile only when this name is not empty. With nothing selected the
                // name is cleared, so an older profile is not applied.
                if (ddlProfile.SelectedItem != null)
                    Session.ProfileName = ddlProfile.SelectedItem.ToString();
                else
                    Session.ProfileName = string.Empty;
                labelStatus.Visible = false;
                // Its result is not used here. Success shows up as the enabled Import button.
                InitiateImport();
            }
        }

        /// <summary>
        /// Runs the preview. It reopens the document, rebuilds gb's tables from the selected pages,
        /// sends shapes without a stereotype through the unmapped-objects dialog and draws the
        /// tree. Returns true on success. Any exception is logged, COM objects are released and
        /// false is returned. On success Preview is disabled and Import enabled, whichever way the
        /// dialog closes.
        /// </summary>
        public bool InitiateImport()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                DataTable dt = new DataTable();
                // gb.Doc can still refer to a document that browsebutton_Click already closed, so
                // Close may fail here. The failure is logged and the reference is released either
                // way.
                if (gb.Doc != null)
                {
                    try
                    {
                        gb.Doc.Saved = true;
                        gb.Doc.Close();
                    }
                    catch (Exception ex) { ErrorLogs.LogException(ex); }
                    finally
                    {
                        if (Marshal.IsComObject(gb.Doc)) Marshal.ReleaseComObject(gb.Doc);
                        gb.Doc = null;
                    }
                    // Releases the remaining COM objects held by gb before the file is opened
                    // again.
                    gb.ReleaseCOM();
                }
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // The document is opened again for each preview, so the shapes read below come
                // from a fresh open.
                gb.CopyAndOpenVisioFile();
                ErrorLogs.ImportLog(Session.FileName + " - Started importing");
                // Builds gb's tables and returns the grid of element rows used for the unmapped
                // check.
                dt = ToLoadValuesIndefaultPropertiesGridView();
                if (Session.ProfileName != String.Empty)
                {
                    // With a profile, the grid is passed through
                    // gb.ToLoadElemenTypeFromProfilesToUI, and its result replaces the grid before
                    // filtering.
                    dt = gb.ToLoadElemenTypeFromProfilesToUI(dt, false);
                }
                // Selects rows whose Stereotype is empty, leaving out swimlane lists, phase lists,
                // separators and plain sheets. The bracketed second clause also needs an empty
                // Stereotype, so it adds no rows. A Task row with an empty Stereotype matches; the
                // same row with Stereotype StartEvent does not, nor does a Separator row. The
                // bracketed names must match the grid's column names.
                DataRow[] filteredElementList = dt.Select("([Stereotype]=''" +
                                                    "or ([Object Type]='' and [Stereotype]='') " +
                                                    ") " +
                                                    "and [OriginalShapeName] <> 'Swimlane List' " +
                                                    "and [OriginalShapeName] <> 'Phase List' " +
                                                    "and [OriginalShapeName] <> 'Separator' " +
                                                    "and [OriginalShapeName] <> 'Sheet'" +
                                                    "");
                // CopyToDataTable throws on an empty row array, so the empty case builds a new
                // table instead.
                if (filteredElementList.Length > 0)
                {
                    // When no row matches, UnmappedObjectTable is replaced with an empty table.
                    UnmappedObjectTable = filteredElementList.CopyToDataTable();
                }
                else
                {
                    UnmappedObjectTable = new DataTable();
                }
                // The dialog appears only when something is unmapped and the user has not chosen
                // to skip such objects.
                if (UnmappedObjectTable.Rows.Count != 0 && !chkskipUnmappedObjects.Checked)
                {
                    Cursor.Current = Cursors.Default;
                    // Shown modally with the unmapped rows; IsContinue and Dtfinal are read after
                    // it closes.
                    var formUnMappedObjects = new EAObdatoUnMappedObjects(UnmappedObjectTable);
                    formUnMappedObjects.ShowDialog();
                    if (formUnMappedObjects.IsContinue)
                    {
                        chkskipUnmappedObjects.Enabled = true;
                        // The dialog's final table becomes the session's unmapped data for the
                        // import.
                        Session.UnMappedData = formUnMappedObjects.Dtfinal;
                        if (gb.elementTable != null && Session.UnMappedData != null)
                        {
                            // Text-annotation rows in the dialog's result feed notes back into the
                            // element table.
                            foreach (DataRow row in Session.UnMappedData.Rows)
                            {
                                string stereo = row["Stereotype"] != null ? row["Stereotype"].ToString() : string.Empty;
                                // The match is case-insensitive and can occur anywhere in the
                                // stereotype, so both BPMN2.0::TextAnnotation and textannotation
                                // qualify.
                                if ((stereo).IndexOf("TextAnnotation", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    var shapename = row["Shape Name"] != null ? row["Shape Name"].ToString() : string.Empty;
                                    var pagename = row["Page Name"] != null ? row["Page Name"].ToString() : string.Empty;
                                    var shapetext = row["Shape Text"] != null ? row["Shape Text"].ToString() : string.Empty;
                                    // Rows with no shape name or no text are left alone.
                                    if (!string.IsNullOrEmpty(shapename) && !string.IsNullOrEmpty(shapetext))
                                    {
                                        // Single quotes are doubled because DataTable.Select uses
                                        // them as string delimiters. A page named Order's flow
                                        // becomes 'Order''s flow' in the filter.
                                        var objs = gb.elementTable.Select("[ShapeName] = '" + shapename.Replace("'", "''") + "' and [PageName] = '" + pagename.Replace("'", "''") + "'");
                                        // Only the first matching element is updated, and only
                                        // when its note is still empty, so a note already read
                                        // from the shape is kept.
                                        if (objs.Length > 0 && string.IsNullOrEmpty(objs[0]["Note"].ToString()))
                                        {
                                            // Bare line feeds in the shape text become carriage
                                            // return and line feed pairs in the note.
                                            objs[0]["Note"] = shapetext.Replace("\n", "\r\n");
                                        }
                                    }
                                }
                            }
                        }

                        labelStatus.Visible = false;
                        PopulateTreeView();
                        Previewbtn.Enabled = false;
                        Imrtbtn.Enabled = true;
                        // Logging is switched off after a continued dialog; the cancel branch
                        // leaves it as it was.
                        Globals.LogFile = false;
                    }
                    else
                    {
                        // Closing the dialog without continuing still builds the tree and enables
                        // Import. Session.UnMappedData is left as it was.
                        labelStatus.Visible = false;
                        PopulateTreeView();
                        Previewbtn.Enabled = false;
                        Imrtbtn.Enabled = true;
                        formUnMappedObjects.Close();
                    }
                }
                else
                {
                    // Either nothing was unmapped or the user chose to skip such objects.
                    PopulateTreeView();
                    Previewbtn.Enabled = false;
                    Imrtbtn.Enabled = true;
                }
                return true;
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
                gb.ReleaseCOM();
                return false;
            }
            finally
            {
                // The wait cursor is cleared on every exit path, including failures.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the preview tree from gb.elementTable and gb.eleTagTable. The levels are
        /// package name, document name, page, diagram and shape, then a Properties folder holding
        /// one line per tag and a final Stereotype line. Errors are logged, and the tree stays as
        /// far as it got.
        /// </summary>
        public void PopulateTreeView()
        {
            try
            {
                PreviewtreeView.Nodes.Clear();
                string packName = txtPackName.Text;
                // The document node shows the file name without folder or extension.
                string documentName = System.IO.Path.GetFileNameWithoutExtension(txtFileName.Text);
                // The type-to-image map is built on first use only.
                if (EAWIImageList.ObjectTypeMap.Count == 0)
                {
                    EAWIImageList.BuildObjectTypeMap();
                }
                TreeNode packageRoot = new TreeNode(packName);
                var packageType = "Package";
                packageRoot.ToolTipText = packageType;
                // Types missing from the map fall back to the Unidentified image, so the map must
                // contain that key.
                int packageImageIndex = EAWIImageList.ObjectTypeMap.ContainsKey(packageType)
                ? EAWIImageList.ObjectTypeMap[packageType]
                : EAWIImageList.ObjectTypeMap["Unidentified"];
                packageRoot.ImageIndex = packageImageIndex;
                packageRoot.SelectedImageIndex = packageImageIndex;
                PreviewtreeView.Nodes.Add(packageRoot);
                TreeNode MainDoc = new TreeNode(documentName);
                MainDoc.ToolTipText = packageType;
                MainDoc.ImageIndex = packageImageIndex;
                MainDoc.SelectedImageIndex = packageImageIndex;
                packageRoot.Nodes.Add(MainDoc);
                // With no element rows the loop does nothing, and only the package and document
                // nodes appear.
                foreach (DataRow row in gb.elementTable.Rows)
                {
                    string master = row["MasterName"].ToString();
                    string name = row["Name"].ToString();
                    // Swimlane and phase lists never appear. A Separator appears only when it has
                    // a name.
                    if (master != "Swimlane List" && master != "Phase List")
                    {
                        if (master != "Separator" || (master == "Separator" && name != string.Empty))
                        {
                            string uniqueGuid = row["uniqueGuid"].ToString();
                            string pageName = row["PageName"].ToString();
                            string shapeName = row["ShapeName"].ToString();
                            string visioType = row["MasterName"].ToString();
                            string eaType = row["Type"].ToString();
                            string stereotype = row["StereoType"].ToString();
                            // Tag rows are linked to their element by the shape GUID that both
                            // tables store.
                            DataRow[] getAllProperties = gb.eleTagTable.Select("uniqueGuid = '" + uniqueGuid + "'");
                            string effectivePageName = pageName ?? "";
                            TreeNode pageNode = FindOrCreateNode(MainDoc, effectivePageName, packageType);
                            pageNode.ToolTipText = packageType;

                            // The diagram node repeats the page name, so each page node holds one
                            // diagram node with the same text.
                            string effectiveDiagram = pageName ?? "";
                            TreeNode diagramNode = FindOrCreateNode(pageNode, effectiveDiagram, "BPMNDiagram");
                            diagramNode.ToolTipText = "Diagram";
                            string effectiveShape;
                            // A shape is shown by its text unless the text is blank or merely
                            // repeats the master name. Text Approve order on a Task master shows
                            // Approve order. Text Task, or empty text, falls back to the shape's
                            // name, such as Task.12.
                            if (!string.IsNullOrWhiteSpace(name) && name != visioType)
                            {
                                effectiveShape = name; // Use user-defined name
                            }
                            else
                            {
                                effectiveShape = shapeName; // Fall back to shape name
                            }
                            // FindOrCreateNode merges nodes by text. Two shapes with the same
                            // label on one page share a node, and their tags end up under one
                            // Properties folder.
                            TreeNode shapeNode = FindOrCreateNode(diagramNode, effectiveShape, eaType);
                            shapeNode.ToolTipText = eaType;
                            int propertyImageIndex = EAWIImageList.ObjectTypeMap.ContainsKey("Property")
                                ? EAWIImageList.ObjectTypeMap["Property"]
                                : EAWIImageList.ObjectTypeMap["Unidentified"];
                            TreeNode propertiesNode = null;
                            // The Properties folder is created on the first tag that has both a
                            // name and a value. Tags missing either are not shown.
                            foreach (DataRow prop in getAllProperties)
                            {
                                string propertyName = prop["TagName"].ToString();
                                string propertyValue = prop["TagValue"].ToString();
                                if (!string.IsNullOrWhiteSpace(propertyName) && !string.IsNullOrWhiteSpace(propertyValue))
                                {
                                    if (propertiesNode == null)
                                    {
                                        propertiesNode = FindOrCreateNode(shapeNode, "Properties", "Property");
                                    }
                                    TreeNode propertyNode = new TreeNode($"{propertyName}: {propertyValue}", propertyImageIndex, propertyImageIndex);
                                    propertyNode.ToolTipText = "Property";
                                    propertiesNode.Nodes.Add(propertyNode);
                                }
                            }
                            // The stereotype line is added only to shapes that showed at least one
                            // tag.
                            if (propertiesNode != null)
                            {
                                TreeNode stereotypeNode = new TreeNode($"Stereotype: {stereotype}", propertyImageIndex, propertyImageIndex);
                                stereotypeNode.ToolTipText = "Property";
                                propertiesNode.Nodes.Add(stereotypeNode);
                            }
                        }
                    }
                }
                // The tree is fully expanded and scrolled to the package root.
                PreviewtreeView.ExpandAll();
                if (PreviewtreeView.Nodes.Count > 0)
                {
                    PreviewtreeView.TopNode = PreviewtreeView.Nodes[0];
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        // Helper method to find or create child nodes
        private TreeNode FindOrCreateNode(TreeNode parent, string text, string typeKey)
        {
            // Only direct children are searched, with an exact, case-sensitive text match, and the
            // first match is returned. Otherwise a node is added with the image for typeKey, or
            // with the Unidentified image when the type is not mapped.
            foreach (TreeNode node in parent.Nodes)
            {
                if (node.Text == text)
                    return node;
            }

            int imageIndex = EAWIImageList.ObjectTypeMap.ContainsKey(typeKey)
                ? EAWIImageList.ObjectTypeMap[typeKey]
                : EAWIImageList.ObjectTypeMap["Unidentified"]; // Default image index
            var newNode = new TreeNode(text, imageIndex, imageIndex);
            parent.Nodes.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Finds the smallest two-dimensional shape on the page whose box contains the child's box,
        /// or returns null when none does. Boxes are built from pin, width and height, taking the
        /// pin as the centre. A child with pin (3, 4), width 2 and height 1 spans 2 to 4 across and
        /// 3.5 to 4.5 up. A pool at pin (5, 5), 8 by 6, and a lane at pin (4, 4), 6 by 2, both
        /// contain it. The lane wins, area 12 against 48.
        /// </summary>
        private Shape ResolveParentShape(Shape child, Shapes shapes)
        {
            // Edges within 0.01 internal units still count as inside, so a shape touching its
            // container's border is accepted.
            double tolerance = 0.01;
            double cLeft = child.CellsU["PinX"].ResultIU - child.CellsU["Width"].ResultIU / 2;
            double cRight = child.CellsU["PinX"].ResultIU + child.CellsU["Width"].ResultIU / 2;
            double cTop = child.CellsU["PinY"].ResultIU + child.CellsU["Height"].ResultIU / 2;
            double cBottom = child.CellsU["PinY"].ResultIU - child.CellsU["Height"].ResultIU / 2;
            Shape candidate = null;
            double smallestArea = double.MaxValue;
            foreach (Shape shape in shapes)
            {
                // The child itself, one-dimensional shapes and shapes without a master are never
                // chosen as parents.
                if (shape.ID == child.ID || shape.OneD == 1 || shape.Master == null) continue;
                // Skip connectors
                string shapeName = shape.NameU.ToLower();
                // Names are lower-cased first, so Sequence Flow.7 is skipped. Any other shape
                // whose name contains one of these words, such as Workflow, is skipped as well.
                if (shapeName.Contains("sequence") || shapeName.Contains("message") ||
                    shapeName.Contains("association") || shapeName.Contains("flow"))
                    continue;
                double pLeft = shape.CellsU["PinX"].ResultIU - shape.CellsU["Width"].ResultIU / 2;
                double pRight = shape.CellsU["PinX"].ResultIU + shape.CellsU["Width"].ResultIU / 2;
                double pTop = shape.CellsU["PinY"].ResultIU + shape.CellsU["Height"].ResultIU / 2;
                double pBottom = shape.CellsU["PinY"].ResultIU - shape.CellsU["Height"].ResultIU / 2;
                if (cLeft >= pLeft - tolerance && cRight <= pRight + tolerance &&
                    cBottom >= pBottom - tolerance && cTop <= pTop + tolerance)
                {
                    // The smallest containing area wins, which picks the innermost container; on a
                    // tie the shape found first is kept.
                    double area = shape.CellsU["Width"].ResultIU * shape.CellsU["Height"].ResultIU;
                    if (area < smallestArea)
                    {
                        smallestArea = area;
                        candidate = shape;
                    }
                }
            }
            return candidate;
        }


        /// <summary>
        /// Reads every selected page of gb.Doc into fresh tables in gb.ds and into gb.connList, and
        /// returns a grid with one row per element for the unmapped check. A failure on one shape
        /// is logged and that shape is skipped. A failure outside the shape loop returns an empty
        /// table.
        /// </summary>
        private DataTable ToLoadValuesIndefaultPropertiesGridView()
        {
            Cursor.Current = Cursors.WaitCursor;
            ErrorLogs.ImportLog("Default Properties GridView loading started.");
            DataTable dt = new DataTable();
            // Initialize data structures
            gb.ds = new DataSet();
            // Each table starts empty and without columns. The Columns.Count checks below add a
            // table to gb.ds, with its schema, the first time it needs a row, so a table that gets
            // no rows never joins the DataSet.
            gb.connList = new List<ConnectorList>();
            gb.diagramTable = new DataTable();
            gb.connTagTable = new DataTable();
            gb.diaObjTable = new DataTable();
            gb.eleTagTable = new DataTable();
            gb.elementTable = new DataTable();

            try
            {
                // InitiateImport filters this grid by [Stereotype], [Object Type] and
                // [OriginalShapeName], so the gb column names used here must carry those names.
                dt.Columns.Add(gb.ShapeName);
                dt.Columns.Add(gb.ShapeText);
                dt.Columns.Add(gb.ObjectType);
                dt.Columns.Add(gb.Stereotype);
                dt.Columns.Add(gb.ChangeProperty);
                dt.Columns.Add(gb.OriginalShapeName);
                dt.Columns.Add(gb.PageName);
                gb.ShapesList = new List<VisioShape>();
                // Pages are chosen by title from _nodeList, leaving out the All entry.
                gb.selectedItems = _nodeList.Where(n => n.IsSelected && n.Title != "All").Select(n => n.Title).ToList();
                ErrorLogs.ImportLog($"Selected Pages Count: {gb.selectedItems.Count}");

                // Pages are matched by display name and visited in document order.
                foreach (Page page in gb.Doc.Pages.Cast<Page>().Where(p => gb.selectedItems.Contains(p.Name)))
                {
                    ErrorLogs.ImportLog($"Processing Page: {page.Name}");
                    // Create diagram row
                    if (gb.diagramTable.Columns.Count == 0)
                    {
                        // The Diagram table is created on the first selected page.
                        gb.diagramTable = gb.ds.Tables.Add("Diagram");
                        gb.diagramTable.Columns.Add("Name");
                        gb.diagramTable.Columns.Add("VisioPageID");
                        gb.diagramTable.Columns.Add("EA GUID");
                    }

                    DataRow pageRow = gb.diagramTable.NewRow();
                    pageRow["Name"] = page.Name; // Keep original name for display
                    // The universal page name is stored next to the display name.
                    pageRow["VisioPageID"] = page.NameU;

                    string pageEAGUID = string.Empty;
                    try
                    {
                        // The page sheet's Prop.EAGUID formula is a quoted string. The quotes are
                        // trimmed and only the first part matching Importer.GuidPattern is kept. A
                        // missing cell throws, and text with no match yields nothing; either way
                        // the GUID is left empty.
                        pageEAGUID = page.PageSheet["Prop.EAGUID"].FormulaU.Trim('"');
                        pageEAGUID = System.Text.RegularExpressions.Regex.Match(pageEAGUID, Importer.GuidPattern).Value;
                    }
                    catch
                    {
                        pageEAGUID = string.Empty;
                        ErrorLogs.ImportLog("EA GUID not found for page: " + page.Name);
                    }
                    pageRow["EA GUID"] = pageEAGUID;
                    gb.diagramTable.Rows.Add(pageRow);

                    // Process shapes in the page
                    Session.PageHeight = page.PageSheet.Cells["PageHeight"].ResultIU;
                    // Session.PageHeight, set just above from this page, is what TranslatePointY
                    // uses for every coordinate below, so it must be set before the shapes are
                    // read.
                    foreach (Shape shape in page.Shapes)
                    {
                        // Errors are caught per shape, so one bad shape does not stop the rest of
                        // the page.
                        try
                        {
                            string EA_Guid = string.Empty;
                            try
                            {
                                // Same rule as for pages: a missing or unmatched Prop.EAGUID gives
                                // an empty string.
                                EA_Guid = Regex.Match(shape["Prop.EAGUID"].FormulaU.Trim('"'), Importer.GuidPattern).Value;
                            }
                            catch
                            {
                                EA_Guid = string.Empty;
                            }
                            string ParentName = string.Empty;
                            if (shape.ContainingShape != null)
                            {
                                ParentName = shape.ContainingShape.Name;
                            }
                            string shapeMasterName = string.Empty;
                            string shapeText = string.Empty;
                            string noteText = string.Empty;
                            string Hyperlinks = string.Empty;
                            bool haveParent = false;
                            string parentShapeName = string.Empty;
                            // Get the master name for the shape
                            shapeMasterName = gb.GetVisioShapeType(shape);
                            shapeText = shape.Text;
                            // The drawing's file name without extension, used to recognise
                            // hyperlinks that point into this same document.
                            string localFileName = System.IO.Path.GetFileNameWithoutExtension(Session.FileName);

                            // A hyperlink is kept when its address is empty or contains that file
                            // name, and its sub-address joins a comma-separated list. Two such
                            // links with sub-addresses A and B give A,B. A link to another file is
                            // dropped.
                            if (shape.Hyperlinks.Count > 0)
                            {
                                for (int hyperlinkCount = 0; hyperlinkCount < shape.Hyperlinks.Count; hyperlinkCount++)
                                {
                                    if (shape.Hyperlinks[hyperlinkCount].Address.Contains(localFileName) || shape.Hyperlinks[hyperlinkCount].Address == string.Empty)
                                    {
                                        if (!string.IsNullOrEmpty(Hyperlinks))
                                            Hyperlinks += ",";
                                        Hyperlinks += shape.Hyperlinks[hyperlinkCount].SubAddress;
                                    }
                                }
                            }
                            // visGetOrMakeGUID returns the shape's unique ID and assigns one when
                            // the shape has none. This value keys the shape's element, tag and
                            // diagram-object rows and its connector entry.
                            var shapeGUID = shape.UniqueID[(short)VisUniqueIDArgs.visGetOrMakeGUID];
                            Shape visioShape = object.ReferenceEquals(shape, null) ? null : shape;
                            // gb classifies the shape as an element, a connector or neither.
                            // Shapes that are neither add nothing.
                            ProcessShapeType shapeCheckList = gb.GetProcessShapeType(visioShape, page);
                            if (shapeCheckList == ProcessShapeType.StElement)
                            {
                                ErrorLogs.ImportLog("Element Found: " + shape.Name + " in Page: " + page.Name);

                                string shapeType = gb.GetVisioShapeType(visioShape);
                                string eAElementType = string.Empty;
                                string sterotypeName = string.Empty;

                                // Task, activity and Sub Process masters take their name from
                                // User.msvShapeCategories instead, with quotes removed and spaces
                                // trimmed.
                                string originalShapeName = gb.GetName(visioShape);
                                if (visioShape.Master != null)
                                {
                                    if (visioShape.Master.Name == "Task" || visioShape.Master.Name == "activity" || visioShape.Master.Name == "Sub Process")
                                    {
                                        originalShapeName = Globals.getShapeProperty("User.msvShapeCategories", shape).Replace("\"", string.Empty).Trim();
                                    }
                                }
                                // The default EA element type and stereotype for this shape type
                                // are filled in through the ref parameters, which start empty.
                                gb.GetVisioTypeSimilarEaPropMAp(shapeType, ref eAElementType, ref sterotypeName);

                                // Each element shape is recorded with its defaults in
                                // gb.ShapesList.
                                gb.ShapesList.Add(new VisioShape
                                {
                                    ShapeText = visioShape.Text,
                                    ShapeDefaultElementtype = eAElementType,
                                    ShapeDefaultStereotype = sterotypeName,
                                    Name = visioShape.Name,
                                    Shape = visioShape,
                                    ShapeOriginalName = originalShapeName,
                                    PageName = page.Name
                                });
                                // One grid row is added per element. ChangeProperty starts equal
                                // to the default stereotype.
                                DataRow gridrow = dt.NewRow();
                                gridrow[gb.OriginalShapeName] = originalShapeName;
                                gridrow[gb.ShapeName] = visioShape.Name;
                                gridrow[gb.ShapeText] = visioShape.Text;
                                gridrow[gb.ObjectType] = eAElementType;
                                gridrow[gb.Stereotype] = sterotypeName;
                                gridrow[gb.ChangeProperty] = sterotypeName;
                                gridrow[gb.PageName] = page.Name;
                                dt.Rows.Add(gridrow);
                                // Shapes named Sheet become text with a note when they have text.
                                // Empty ones skip the rest of the loop body, so they keep their
                                // grid and ShapesList entries but get no element, tag or
                                // diagram-object row.
                                if (shape.Name.StartsWith("Sheet"))
                                {
                                    if (shape.Text != string.Empty)
                                    {
                                        sterotypeName = "Text";
                                        noteText = shape.Text.Replace("\n", "\r\n");
                                    }
                                    else
                                        continue;
                                }
                                // Annotation shapes with text become Note elements that carry the
                                // text as their note.
                                if (shape.Name.StartsWith("Annotation"))
                                {
                                    if (shape.Text != string.Empty)
                                    {
                                        eAElementType = "Note";
                                        noteText = shape.Text.Replace("\n", "\r\n");
                                    }
                                }
                                // The Relationships value decides how the parent is found. Shapes
                                // whose value mentions Group get no parent.
                                string relationShips = Globals.getShapeProperty("Relationships", visioShape);
                                if (!relationShips.Contains("Group"))
                                {
                                    // Resolve the parent for a DEPENDSON(1 dependency
                                    if (relationShips.Contains("DEPENDSON(1"))
                                    {
                                        // A DEPENDSON(1 relationship is resolved geometrically, by
                                        // the smallest shape that encloses this one.
                                        Shape parentShape = ResolveParentShape(shape, shape.ContainingPage.Shapes);
                                        if (parentShape != null)
                                        {
                                            parentShapeName = parentShape.Name;
                                            haveParent = true;
                                        }
                                    }
                                    //Parse the list for a pool/lane dependency.
                                    if (!string.IsNullOrEmpty(relationShips) && relationShips.Contains("DEPENDSON(4") && relationShips.ToLower().Contains("lane"))
                                    {
                                        // Split relationships into segments
                                        string[] dependencies = relationShips.Split(new[] { "DEPENDSON(" }, StringSplitOptions.RemoveEmptyEntries);
                                        // The relationship text is split at each DEPENDSON(. The
                                        // first segment that starts with 4, and holds a quoted
                                        // name supplies the parent. This branch runs only when the
                                        // text also contains lane in any case, and its result
                                        // replaces a parent found through DEPENDSON(1.
                                        foreach (string dependency in dependencies)
                                        {
                                            if (dependency.StartsWith("4,"))
                                            {
                                                // Extract the block name
                                                int startIndex = dependency.IndexOf('\'');
                                                int endIndex = dependency.IndexOf('\'', startIndex + 1);

                                                // Both quotes must be found; otherwise the next
                                                // segment is tried.
                                                if (startIndex != -1 && endIndex != -1)
                                                {
                                                    string fullPath = dependency.Substring(startIndex + 1, endIndex - startIndex - 1);
                                                    // Handle any special formatting
                                                    int lastDot = fullPath.LastIndexOf(".");
                                                    // A name such as Lane (2).12 keeps its numeric
                                                    // suffix. The part before the last dot is cut at its
                                                    // first parenthesis and trimmed, giving Lane.12.
                                                    // Without a dot, Pool(1) gives Pool.
                                                    if (lastDot != -1)
                                                    {
                                                        string lastPartWithSuffix = fullPath.Substring(lastDot + 1);
                                                        string beforeLastDot = fullPath.Substring(0, lastDot);
                                                        int lastParenIndex = beforeLastDot.IndexOf("(");
                                                        if (lastParenIndex != -1)
                                                        {
                                                            // Cut the name off at the first parenthesis
                                                            beforeLastDot = beforeLastDot.Substring(0, lastParenIndex);
                                                        }
                                                        parentShapeName = beforeLastDot.Trim() + "." + lastPartWithSuffix;
                                                    }
                                                    else
                                                    {
                                                        parentShapeName = fullPath.Split('(')[0].Trim();
                                                    }
                                                    // The first quoted 4, segment decides the parent,
                                                    // and no later segment is read.
                                                    haveParent = true;
                                                    break; // Exit after finding the required parent
                                                }
                                            }
                                        }
                                    }
                                    // Handle "False" with 4 dependency
                                    else if (relationShips.Equals("False", StringComparison.OrdinalIgnoreCase) || relationShips.Contains("DEPENDSON(4"))
                                    {
                                        // Reached when the lane branch does not apply. A value of
                                        // False, or a DEPENDSON(4 without lane, falls back to the
                                        // geometric search.
                                        Shape parentShape = ResolveParentShape(shape, shape.ContainingPage.Shapes);
                                        if (parentShape != null)
                                        {
                                            parentShapeName = parentShape.Name;
                                            haveParent = true;
                                        }
                                    }
                                }
                                double shapeTop, shapeLeft, shapeRight, shapeBottom;
                                // BoundingBox returns left, bottom, right and top in that order,
                                // so shapeTop receives the bottom edge and shapeBottom the top.
                                // The lines below swap them back, so eATop comes from the upper
                                // edge. With page height 11, upper edge 8 and lower edge 7, eATop
                                // is -360 and eABottom is -480.
                                shape.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out shapeLeft, out shapeTop, out shapeRight, out shapeBottom);
                                int eALeft = TranslatePointX(shapeLeft);
                                int eARight = TranslatePointX(shapeRight);
                                int eATop = TranslatePointY(shapeBottom);
                                int eABottom = TranslatePointY(shapeTop);

                                // Group types become Boundary elements. This happens after the
                                // grid row was written, so the grid still shows Group.
                                if (eAElementType == "Group")
                                {
                                    eAElementType = "Boundary";
                                }
                                if (gb.elementTable.Columns.Count == 0)
                                {
                                    // Created on the first element with this schema. Every column
                                    // is a string column, so haveParent is stored as the text True
                                    // or False.
                                    gb.elementTable = gb.ds.Tables.Add("Element");
                                    gb.elementTable.Columns.Add("MasterName");
                                    gb.elementTable.Columns.Add("originalShapeName");
                                    gb.elementTable.Columns.Add("ShapeName");
                                    gb.elementTable.Columns.Add("Name");
                                    gb.elementTable.Columns.Add("Type");
                                    gb.elementTable.Columns.Add("StereoType");
                                    gb.elementTable.Columns.Add("Note");
                                    gb.elementTable.Columns.Add("PageName");
                                    gb.elementTable.Columns.Add("uniqueGuid");
                                    gb.elementTable.Columns.Add("parentName");
                                    gb.elementTable.Columns.Add("haveParent");
                                    gb.elementTable.Columns.Add("EAGuid");
                                    gb.elementTable.Columns.Add("HyperLink");
                                }
                                DataRow row = gb.elementTable.NewRow();
                                row["MasterName"] = shapeType;
                                row["originalShapeName"] = originalShapeName;
                                row["ShapeName"] = visioShape.Name;
                                // Name holds the shape text, which may be empty; PopulateTreeView
                                // then shows the shape name instead.
                                row["Name"] = shapeText;
                                row["Type"] = eAElementType;
                                // The BPMN2.0:: prefix is added even to an empty stereotype, which
                                // gives just BPMN2.0::.
                                row["StereoType"] = "BPMN2.0::" + sterotypeName;
                                row["Note"] = noteText;
                                row["PageName"] = page.Name;
                                row["uniqueGuid"] = shapeGUID;
                                // Empty, with haveParent False, when no parent was resolved.
                                row["parentName"] = parentShapeName;
                                row["haveParent"] = haveParent;
                                row["EAGuid"] = EA_Guid;
                                row["HyperLink"] = Hyperlinks;
                                gb.elementTable.Rows.Add(row);

                                // The shape's tag rows go into gb.eleTagTable, keyed by the same
                                // GUID.
                                GetElementProperties(originalShapeName, shapeText, shape, page, shapeGUID);
                                // Add data to diagram object
                                if (gb.diaObjTable.Columns.Count == 0)
                                {
                                    // Initialize diaObjTable
                                    gb.diaObjTable = gb.ds.Tables.Add("DiagramObjects");
                                    // Diagram objects hold each element's position, colours and
                                    // font for its page.
                                    gb.diaObjTable.Columns.Add("Left");
                                    gb.diaObjTable.Columns.Add("Right");
                                    gb.diaObjTable.Columns.Add("Top");
                                    gb.diaObjTable.Columns.Add("Bottom");
                                    gb.diaObjTable.Columns.Add("sColor");
                                    gb.diaObjTable.Columns.Add("sFont");
                                    gb.diaObjTable.Columns.Add("PageName");
                                    gb.diaObjTable.Columns.Add("uniqueGuid");
                                }
                                // The position passed here is in the EA coordinates computed
                                // above.
                                GetDiagramObject(shape, eAElementType, originalShapeName, page, shapeGUID, eALeft, eARight, eATop, eABottom);
                            }
                            // Connectors record their end shapes, bend points, type and
                            // stereotype.
                            if (shapeCheckList == ProcessShapeType.StConnector)
                            {
                                ErrorLogs.ImportLog("Connector Found: " + shape.Name + " in Page: " + page.Name);
                                string ConnName = shape.Name;
                                string conType = "";
                                string souShapeName = string.Empty;
                                string tarShapeName = string.Empty;
                                string steroType = string.Empty;
                                // The connection glued at BeginX names the source and the one
                                // glued at EndX names the target, both by shape name. An unglued
                                // end leaves its name empty.
                                foreach (Connect connect in shape.Connects)
                                {
                                    if (connect.FromCell.Name == "BeginX")
                                    {
                                        souShapeName = connect.ToSheet.Name;
                                    }
                                    else if (connect.FromCell.Name == "EndX")
                                    {
                                        tarShapeName = connect.ToSheet.Name;
                                    }
                                }
                                short ruleIndex = 0;
                                // A new list for this connector, handed to its ConnectorList entry
                                // below.
                                xYPoints = new List<DiagramLink_double>();
                                // Walks the rows of the first geometry section until a row has no
                                // X cell. Rows 0 and 1 are passed over, so a connector with rows 0
                                // to 4 yields points from rows 2, 3 and 4.
                                while (shape.CellsSRCExists[(short)VisSectionIndices.visSectionFirstComponent, ruleIndex, (short)VisCellIndices.visX, 0] != 0)
                                {
                                    if (ruleIndex != 0 && ruleIndex != 1)
                                    {
                                        Visio.Cell xCell = shape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, ruleIndex, (short)VisCellIndices.visX];
                                        Visio.Cell yCell = shape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, ruleIndex, (short)VisCellIndices.visY];
                                        // XYToPage turns the row's shape-local point into page
                                        // coordinates, which the translate helpers then scale into
                                        // EA coordinates.
                                        shape.XYToPage(xCell.ResultIU, yCell.ResultIU, out double PageX, out double PageY);
                                        int eAX = TranslatePointX(PageX);
                                        int eAY = TranslatePointY(PageY);
                                        xYPoints.Add(new DiagramLink_double
                                        {
                                            ShapeX = xCell.ResultIU,
                                            ShapeY = yCell.ResultIU,
                                            PageX = PageX,
                                            PageY = PageY,
                                            EAX = eAX,
                                            EAY = eAY
                                        });
                                    }
                                    ruleIndex += 1;
                                }
                                // Copies of a master carry a dot suffix, so Sequence Flow.23 is
                                // compared as Sequence Flow.
                                if (ConnName.Contains('.'))
                                {
                                    ConnName = ConnName.Split('.').FirstOrDefault();
                                }
                                bool dynConnector = false;
                                // Names are compared in lower case, so Message Flow and message
                                // flow match alike.
                                if (ConnName.ToLower() == "sequence flow")
                                {
                                    conType = "Sequence Flow";
                                    steroType = "BPMN2.0::SequenceFlow";
                                }
                                else if (ConnName.ToLower() == "message flow")
                                {
                                    conType = "Message Flow";
                                    steroType = "BPMN2.0::MessageFlow";
                                }
                                else if (ConnName.ToLower() == "association")
                                {
                                    conType = "Association";
                                    steroType = "BPMN2.0::Association";
                                }
                                else if (ConnName.ToLower() == "dynamic connector")
                                {
                                    // Dynamic connectors take their kind from
                                    // Prop.BpmnConnectingObjectType instead of their name. Their
                                    // properties are read later through GetConnectorProperties.
                                    dynConnector = true;
                                    string conValue = string.Empty;
                                    try
                                    {
                                        conValue = Globals.getShapeProperty("Prop.BpmnConnectingObjectType", shape);
                                    }
                                    catch
                                    {
                                        conValue = "";
                                    }
                                    // The property text is compared with INDEX formulas: index 0
                                    // maps to sequence flow, 1 to message flow and 2 to
                                    // association. Anything else is treated as sequence flow,
                                    // including a property that could not be read.
                                    switch (conValue)
                                    {
                                        case "INDEX(0,Prop.BpmnConnectingObjectType.Format)":
                                            {
                                                conType = "Sequence Flow";
                                                steroType = "BPMN2.0::SequenceFlow";
                                                break;
                                            }
                                        case "INDEX(1,Prop.BpmnConnectingObjectType.Format)":
                                            {
                                                conType = "Message Flow";
                                                steroType = "BPMN2.0::MessageFlow";
                                                break;
                                            }
                                        case "INDEX(2,Prop.BpmnConnectingObjectType.Format)":
                                            {
                                                conType = "Association";
                                                steroType = "BPMN2.0::Association";
                                                break;
                                            }
                                        default:
                                            {
                                                conType = "Sequence Flow";
                                                steroType = "BPMN2.0::SequenceFlow";
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    // Connectors with any other name default to sequence flow.
                                    conType = "Sequence Flow";
                                    steroType = "BPMN2.0::SequenceFlow";
                                }

                                // Source and target are stored as shape names, the same names held
                                // in the element table's ShapeName column.
                                gb.connList.Add(new ConnectorList()
                                {
                                    ConnectorShapeName = shape.Name,
                                    EAGuid = EA_Guid,
                                    ConnectorName = shape.Text,
                                    ConnectorType = conType,
                                    SourceShapeName = souShapeName,
                                    TargetShapeName = tarShapeName,
                                    SteroType = steroType,
                                    PageName = page.Name,
                                    ConnuniqueGuid = shapeGUID,
                                    GbxYPoints = xYPoints
                                });

                                // Dynamic connectors keep only the BPMN condition, direction and
                                // documentation tags. Other connectors read their Shape Data rows
                                // through obdatoConnectorProperties.
                                if (dynConnector)
                                {
                                    GetConnectorProperties(conType, shape, page, shapeGUID);
                                }
                                else
                                {
                                    obdatoConnectorProperties(conType, shape, page, shapeGUID);
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            ErrorLogs.LogException(exp);
                        }
                    }
                }
                ErrorLogs.ImportLog("Default Properties GridView loading completed successfully.");
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp); // Log the exception
                return new DataTable(); // Return an empty DataTable on exception
            }
            return dt; // To be added to the UI
        }

        #region get properties

        /// <summary>
        /// Creates the ElementTag table on first use, normalises the shape name through gb and
        /// dispatches to the tag reader for that BPMN kind. Unknown names go to DefaultProperties.
        /// Every reader adds rows keyed by uniqueGuid. Rows copied generically leave
        /// originalShapeName empty.
        /// </summary>
        public void GetElementProperties(string originalShapeName, string eAElementName, Shape shape, Page page, string uniqueGuid)
        {
            try
            {
                /////******Table Structure to store Element Tags *******
                if (gb.eleTagTable.Columns.Count == 0)
                {
                    gb.eleTagTable = gb.ds.Tables.Add("ElementTag");
                    gb.eleTagTable.Columns.Add("originalShapeName");
                    gb.eleTagTable.Columns.Add("TagName");
                    gb.eleTagTable.Columns.Add("TagValue");
                    gb.eleTagTable.Columns.Add("uniqueGuid");
                }
                // The normalised name picks the reader and is also what the readers write into
                // originalShapeName.
                originalShapeName = gb.NormalizeShapeName(originalShapeName);
                switch (originalShapeName)
                    {

                        case "Task":
                            {
                                taskProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Gateway":
                            {
                                gatewayProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Start Event":
                            {
                                StartEventProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Intermediate Event":
                            {
                                IntermediateEventProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "End Event":
                            {
                                EndEventProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Sub Process":
                            {
                                SubProcessproperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Message":
                            {
                                MessageProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Data Object":
                            {
                                DataObjectProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        case "Pool":
                            {
                                PoolProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                        default:
                            {
                                DefaultProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
                                break;
                            }
                    }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }

        }

        /// <summary>
        /// Builds the colour and font strings for one element and adds its diagram-object row.
        /// Colour cells hold indices into the document colour table, and each part is added only
        /// when its index lies inside that table. An error before the row is added is logged, and
        /// the shape then gets no row.
        /// </summary>
        public void GetDiagramObject(Shape shape, string eAElementType, string originalShapeName, Page page, string uniqueGuid, double eALeft, double eARight, double eATop, double eABottom)
        {
            try
            {
                int BColList = (int)shape.Cells["FillForegnd"].ResultIU;
                int LColList = (int)shape.Cells["LineColor"].ResultIU;
                int Fillpattern = (int)shape.Cells["FillPattern"].ResultIU;
                int FColList = (int)shape.CellsSRC[(short)VisSectionIndices.visSectionCharacter, (short)VisRowIndices.visRowCharacter, (short)VisCellIndices.visCharacterColor].ResultIU;
                string sColor = string.Empty, sFont = string.Empty;
                Color col = null;
                // Fill colour is kept only for a non-empty fill pattern and a colour that is
                // neither pure white nor pure black. A pattern of 0, or an index outside the
                // table, writes BCol=-1. A white or black fill writes nothing.
                if (Fillpattern != 0 && gb.Doc.Colors.Count > BColList)
                {
                    col = gb.Doc.Colors[BColList];
                    if ((col.Red != 255 || col.Green != 255 || col.Blue != 255) && (col.Red != 0 || col.Green != 0 || col.Blue != 0))
                    {
                        sColor = sColor + "BCol=" + col.PaletteEntry.ToString() + ";";
                    }
                }
                else
                {
                    sColor += "BCol=-1;";
                }
                // Text colour is written as BFol and skipped when black.
                if (gb.Doc.Colors.Count > FColList)
                {
                    col = gb.Doc.Colors[FColList];
                    if (col.Red != 0 || col.Green != 0 || col.Blue != 0)
                    {
                        sColor = sColor + "BFol=" + col.PaletteEntry.ToString() + ";";
                    }
                }
                // Line colour is written as LCol and skipped when black.
                if (gb.Doc.Colors.Count > LColList)
                {
                    col = gb.Doc.Colors[LColList];
                    if (col.Red != 0 || col.Green != 0 || col.Blue != 0)
                    {
                        sColor = sColor + "LCol=" + col.PaletteEntry.ToString() + ";";
                    }
                }

                // Font details are written only for Text elements; every other type gets an empty
                // font string.
                if(eAElementType == "Text")
                {
                    sFont = "font=";
                    Visio.Cell visiofontName = shape.CellsSRC[(short)VisSectionIndices.visSectionCharacter, (short)VisRowIndices.visRowCharacter, (short)VisCellIndices.visCharacterFont];
                    Visio.Cell visiofontSize = shape.CellsSRC[(short)VisSectionIndices.visSectionCharacter, (short)VisRowIndices.visRowCharacter, (short)VisCellIndices.visCharacterSize];
                    Visio.Cell visiofontEffects = shape.CellsSRC[(short)VisSectionIndices.visSectionCharacter, (short)VisRowIndices.visRowCharacter, (short)VisCellIndices.visCharacterStyle];

                    if (visiofontName != null)
                    {
                        // The font cell evaluates to an index into the document's font list, which
                        // GetFaceName turns into a face name.
                        int index = (int)visiofontName.ResultIU;
                        sFont += GetFaceName(index) + ";";
                    }
                    else
                        sFont += "Arial;";
                    if (visiofontSize != null)
                    {
                        // The size goes through the X scale and is then multiplied by 10: a size
                        // of 0.1667 gives 20, then 200.
                        int fontSize = TranslatePointX(visiofontSize.ResultIU) * 10;
                        sFont += "fontsz=" + fontSize.ToString() + ";";
                    }
                    else
                        sFont += "fontsz=160;";
                    if (visiofontEffects != null)
                    {
                        // Bit 1 of the style marks bold and bit 2 marks italic. A value of 3
                        // writes bold=1;italic=1;.
                        short fontstyle = (short)visiofontEffects.ResultIU;
                        if ((fontstyle & 1) != 0)
                        {
                            sFont += "bold=1;";
                        }
                        else
                            sFont += "bold=0;";
                        if ((fontstyle & 2) != 0)
                        {
                            sFont += "italic=1;";
                        }
                        else
                            sFont += "italic=0;";
                    }
                    // Fixed trailer for underline, charset and pitch.
                    sFont += "ul=0;charset=0;pitch=34;";
                    Adddatarow(page, sColor, sFont, uniqueGuid, eALeft, eARight, eATop, eABottom);
                }
                else
                {
                    Adddatarow(page, sColor, sFont, uniqueGuid, eALeft, eARight, eATop, eABottom);
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Adds one diagram-object row. The columns are string columns, so the numbers are stored
        /// as text.
        /// </summary>
        public void Adddatarow(Page page, string sColor, string sFont, string uniqueGuid, double eALeft, double eARight, double eATop, double eABottom)
        {
            DataRow objRow = gb.diaObjTable.NewRow();
            objRow["Left"] = eALeft;
            objRow["Right"] = eARight;
            objRow["Top"] = eATop;
            objRow["Bottom"] = eABottom;
            objRow["sColor"] = sColor;
            objRow["sFont"] = sFont;
            objRow["PageName"] = page.Name;
            objRow["uniqueGuid"] = uniqueGuid;
            gb.diaObjTable.Rows.Add(objRow);
        }

        /// <summary>
        /// Looks the index up in the active document of the Visio application held by gb. Returns
        /// an empty string when there is no active document or the lookup fails.
        /// </summary>
        public string GetFaceName(int index)
        {
            try
            {
                if (gb.MVisioApp.ActiveDocument != null)
                {
                    return gb.MVisioApp.ActiveDocument.Fonts[index].Name;
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
            return string.Empty;
        }

        /// <summary>
        /// Tags for non-dynamic connectors, one per Shape Data row, with the ConnectorTag table
        /// created on first use. SequenceFlowType is translated: Default gives ConditionType
        /// Default and Conditional gives ConditionType Expression, while other values add nothing.
        /// EAGUID is skipped. Hidden rows are not filtered out here.
        /// </summary>
        public void obdatoConnectorProperties(string conType, Shape shape, Page page, string uniqueGuid)
        {
            try
            {
                if (gb.connTagTable.Columns.Count == 0)
                {
                    gb.connTagTable = gb.ds.Tables.Add("ConnectorTag");
                    gb.connTagTable.Columns.Add("ConnectorType");
                    gb.connTagTable.Columns.Add("ConnectorName");
                    gb.connTagTable.Columns.Add("ConnectorTagName");
                    gb.connTagTable.Columns.Add("ConnectorTagValue");
                    gb.connTagTable.Columns.Add("PageName");
                    gb.connTagTable.Columns.Add("uniqueGuid");
                }
                short shapeSection = (short)VisSectionIndices.visSectionProp;
                // Number of rows in the Shape Data section; rows are read by index from 0.
                int conRowscount = shape.get_Section(shapeSection).Count;
                for (short row = 0; row < conRowscount; row++)
                {
                    string rowName = shape.CellsSRC[shapeSection, row, (short)VisCellIndices.visCustPropsLabel].RowName;
                    // The label's text becomes the tag name, while RowName, the internal row name,
                    // drives the checks.
                    string cellvalue = shape.CellsSRC[shapeSection, row, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = "";
                    // Row names are compared case-sensitively here, unlike in the element readers.
                    if (rowName.Equals("SequenceFlowType"))
                    {
                        rowValue = shape.CellsSRC[shapeSection, row, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                        if (rowValue.Equals("Default", StringComparison.OrdinalIgnoreCase))
                        {
                            DataRow dr = gb.connTagTable.NewRow();
                            dr["ConnectorType"] = conType;
                            dr["ConnectorName"] = shape.Text;
                            dr["ConnectorTagName"] = "ConditionType";
                            dr["ConnectorTagValue"] = "Default";
                            dr["PageName"] = page.Name;
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.connTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Conditional", StringComparison.OrdinalIgnoreCase))
                        {
                            DataRow dr = gb.connTagTable.NewRow();
                            dr["ConnectorType"] = conType;
                            dr["ConnectorName"] = shape.Text;
                            dr["ConnectorTagName"] = "ConditionType";
                            dr["ConnectorTagValue"] = "Expression";
                            dr["PageName"] = page.Name;
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.connTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        // Every other row except EAGUID becomes a tag named by its label, with
                        // quotes removed.
                        rowValue = shape.CellsSRC[shapeSection, row, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                        DataRow dr = gb.connTagTable.NewRow();
                        dr["ConnectorType"] = conType;
                        dr["ConnectorName"] = shape.Text;
                        dr["ConnectorTagName"] = cellvalue.Replace("\"", "");
                        dr["ConnectorTagValue"] = rowValue;
                        dr["PageName"] = page.Name;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.connTagTable.Rows.Add(dr);

                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Tags for dynamic connectors, read from named BPMN properties instead of from every row.
        /// Condition type becomes Expression or Default, and association direction becomes None,
        /// One or Both. A non-empty documentation value is added for every connector type.
        /// </summary>
        public void GetConnectorProperties(string conType, Shape shape, Page page, string uniqueGuid)
        {
            try
            {
                string eaValue = string.Empty;

                if (gb.connTagTable.Columns.Count == 0)
                {
                    gb.connTagTable = gb.ds.Tables.Add("ConnectorTag");
                    gb.connTagTable.Columns.Add("ConnectorType");
                    gb.connTagTable.Columns.Add("ConnectorName");
                    gb.connTagTable.Columns.Add("ConnectorTagName");
                    gb.connTagTable.Columns.Add("ConnectorTagValue");
                    gb.connTagTable.Columns.Add("PageName");
                    gb.connTagTable.Columns.Add("uniqueGuid");
                }
                switch (conType)
                {
                    case "Sequence Flow":
                    case "Dynamic Connector":
                        {

                            eaValue = Globals.getShapeProperty("Prop.BpmnConditionType", shape);

                            // INDEX(1, ...) maps to Expression and INDEX(2, ...) to Default. Any
                            // other value, index 0 included, adds no tag.
                            if (eaValue == "INDEX(1,Prop.BpmnConditionType.Format)")
                            {
                                DataRow dr = gb.connTagTable.NewRow();
                                dr["ConnectorType"] = conType;
                                dr["ConnectorName"] = shape.Text;
                                dr["ConnectorTagName"] = "ConditionType";
                                dr["ConnectorTagValue"] = "Expression";
                                dr["PageName"] = page.Name;
                                dr["uniqueGuid"] = uniqueGuid;
                                gb.connTagTable.Rows.Add(dr);
                            }
                            else if (eaValue == "INDEX(2,Prop.BpmnConditionType.Format)")
                            {
                                DataRow dr = gb.connTagTable.NewRow();
                                dr["ConnectorType"] = conType;
                                dr["ConnectorName"] = shape.Text;
                                dr["ConnectorTagName"] = "ConditionType";
                                dr["ConnectorTagValue"] = "Default";
                                dr["PageName"] = page.Name;
                                dr["uniqueGuid"] = uniqueGuid;
                                gb.connTagTable.Rows.Add(dr);
                            }

                            break;
                        }
                    case "Association":
                        {
                            // Association direction comes from Prop.BpmnDirection; unlisted values
                            // add no tag.
                            eaValue = Globals.getShapeProperty("Prop.BpmnDirection", shape);

                            if (eaValue == "INDEX(0,Prop.BpmnDirection.Format)")
                            {
                                DataRow dr = gb.connTagTable.NewRow();
                                dr["ConnectorType"] = conType;
                                dr["ConnectorName"] = shape.Text;
                                dr["ConnectorTagName"] = "Direction";
                                dr["ConnectorTagValue"] = "None";
                                dr["PageName"] = page.Name;
                                dr["uniqueGuid"] = uniqueGuid;
                                gb.connTagTable.Rows.Add(dr);
                            }
                            else if (eaValue == "INDEX(1,Prop.BpmnDirection.Format)")
                            {
                                DataRow dr = gb.connTagTable.NewRow();
                                dr["ConnectorType"] = conType;
                                dr["ConnectorName"] = shape.Text;
                                dr["ConnectorTagName"] = "Direction";
                                dr["ConnectorTagValue"] = "One";
                                dr["PageName"] = page.Name;
                                dr["uniqueGuid"] = uniqueGuid;
                                gb.connTagTable.Rows.Add(dr);
                            }
                            else if (eaValue == "INDEX(2,Prop.BpmnDirection.Format)")
                            {
                                DataRow dr = gb.connTagTable.NewRow();
                                dr["ConnectorType"] = conType;
                                dr["ConnectorName"] = shape.Text;
                                dr["ConnectorTagName"] = "Direction";
                                dr["ConnectorTagValue"] = "Both";
                                dr["PageName"] = page.Name;
                                dr["uniqueGuid"] = uniqueGuid;
                                gb.connTagTable.Rows.Add(dr);
                            }

                            break;
                        }
                }

                // Documentation is read for every connector type, outside the switch.
                eaValue = Globals.getShapeProperty("Prop.BpmnDocumentation", shape);
                // Drops the first and last characters, the quotes around the value, so a quoted
                // Check stock gives Check stock. A value shorter than two characters makes
                // Substring throw. The catch below logs it, and the tags added before remain.
                eaValue = eaValue.Substring(1, eaValue.Length - 2);
                if (!string.IsNullOrEmpty(eaValue))
                {
                    DataRow dr = gb.connTagTable.NewRow();
                    dr["ConnectorType"] = conType;
                    dr["ConnectorName"] = shape.Text;
                    dr["ConnectorTagName"] = "Documentation";
                    dr["ConnectorTagValue"] = eaValue;
                    dr["PageName"] = page.Name;
                    dr["uniqueGuid"] = uniqueGuid;
                    gb.connTagTable.Rows.Add(dr);
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Reads the Invisible cell of a Shape Data row; any non-zero result means hidden. Errors
        /// count as visible, so such rows are still read.
        /// </summary>
        private bool IsShapePropertyHidden(Shape shape, short propSection, short rowIndex)
        {
            try
            {
                double shapeHidden = shape.CellsSRC[propSection, rowIndex, (short)VisCellIndices.visCustPropsInvis].ResultIU;
                return shapeHidden != 0;
            
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns a task's Shape Data into BPMN tags, skipping hidden rows. Rows ShowLoop TRUE and
        /// TaskType User, plus a row labelled Owner with value Sales, give loopCharacteristics
        /// Standard, taskType User and Owner Sales. Recognised rows are matched by row name,
        /// ignoring case; the rest are copied by label.
        /// </summary>
        public void taskProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;

                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    // Skip if the property is marked as hidden in the shape data
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    // Row name drives the checks, the label text names generic tags, and the value
                    // is read as a formatted string.
                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");

                    if (rowName.Equals("ShowLoop", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "loopCharacteristics";
                            dr["TagValue"] = "Standard";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowParallelMultipleInstances", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "loopCharacteristics";
                            dr["TagValue"] = "MultiInstance";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowSequentialMultipleInstances", StringComparison.OrdinalIgnoreCase))
                    {
                        // Sequential multi-instance adds two tags: the loop kind and isSequential
                        // true.
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "loopCharacteristics";
                            dr["TagValue"] = "MultiInstance";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);

                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isSequential";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("TaskType", StringComparison.OrdinalIgnoreCase))
                    {
                        // Values outside this list add no taskType. Business Rule is written
                        // without the space.
                        string taskType = null;
                        if (rowValue.Equals("User", StringComparison.OrdinalIgnoreCase))
                            taskType = "User";
                        else if (rowValue.Equals("Service", StringComparison.OrdinalIgnoreCase))
                            taskType = "Service";
                        else if (rowValue.Equals("Send", StringComparison.OrdinalIgnoreCase))
                            taskType = "Send";
                        else if (rowValue.Equals("Receive", StringComparison.OrdinalIgnoreCase))
                            taskType = "Receive";
                        else if (rowValue.Equals("Manual", StringComparison.OrdinalIgnoreCase))
                            taskType = "Manual";
                        else if (rowValue.Equals("Business Rule", StringComparison.OrdinalIgnoreCase))
                            taskType = "BusinessRule";
                        else if (rowValue.Equals("Script", StringComparison.OrdinalIgnoreCase))
                            taskType = "Script";

                        if (taskType != null)
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "taskType";
                            dr["TagValue"] = taskType;
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowCompensation", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isForCompensation";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("CallActivity", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isACalledActivity";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowAdHoc", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "adHoc";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID") && !rowName.Equals("SubProcess"))
                    {
                        // Other rows, except EAGUID and SubProcess, are copied with the label text
                        // as tag name and no originalShapeName. Those two names are compared
                        // case-sensitively.
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Turns a gateway's GatewayType row into tags and copies the other visible rows. Event
        /// Based: Start and Event Based: Parallel add three tags each: gatewayType Event,
        /// eventGatewayType Exclusive or Parallel, and instantiate true. Unlisted GatewayType
        /// values add nothing.
        /// </summary>
        public void gatewayProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                // for gateway
                string eaValue = string.Empty;
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("GatewayType", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("Exclusive", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Exclusive";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Parallel", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Parallel";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Inclusive", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Inclusive";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Event Based", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Event";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Event Based: Start", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Event";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);

                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "eventGatewayType";
                            dr["TagValue"] = "Exclusive";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);

                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "instantiate";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Event Based: Parallel", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Event";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);

                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "eventGatewayType";
                            dr["TagValue"] = "Parallel";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);

                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "instantiate";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Complex", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "gatewayType";
                            dr["TagValue"] = "Complex";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        // Rows other than GatewayType and EAGUID are copied by label with no
                        // originalShapeName.
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Start events add isInterrupting false only for a Non-Interrupting value; an interrupting
        /// event adds nothing. StartEventTrigger values map to eventDefinition, with Parallel
        /// Multiple written as ParallelMultiple. Unknown triggers add nothing.
        /// </summary>
        public void StartEventProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("Interrupting", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("Non-Interrupting", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isInterrupting";
                            dr["TagValue"] = "false";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("StartEventTrigger", StringComparison.OrdinalIgnoreCase))
                    {
                        string triggerType = null;

                        if (rowValue.Equals("None", StringComparison.OrdinalIgnoreCase))
                            triggerType = "None";
                        else if (rowValue.Equals("Message", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Message";
                        else if (rowValue.Equals("Timer", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Timer";
                        else if (rowValue.Equals("Signal", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Signal";
                        else if (rowValue.Equals("Conditional", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Conditional";
                        else if (rowValue.Equals("Multiple", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Multiple";
                        else if (rowValue.Equals("Escalation", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Escalation";
                        else if (rowValue.Equals("Error", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Error";
                        else if (rowValue.Equals("Compensation", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Compensation";
                        else if (rowValue.Equals("Parallel Multiple", StringComparison.OrdinalIgnoreCase))
                            triggerType = "ParallelMultiple";

                        if (triggerType != null)
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "eventDefinition";
                            dr["TagValue"] = triggerType;
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Intermediate events add catchOrThrow Catch or Throw, and an eventDefinition from a
        /// longer trigger list that includes Link and Cancel. The isInterrupting row here is
        /// written without originalShapeName.
        /// </summary>
        public void IntermediateEventProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("Interrupting", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("Non-Interrupting", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["TagName"] = "isInterrupting";
                            dr["TagValue"] = "false";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("CatchingOrThrowing", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("Catching", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "catchOrThrow";
                            dr["TagValue"] = "Catch";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Throwing", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "catchOrThrow";
                            dr["TagValue"] = "Throw";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("IntermediateEventTrigger", StringComparison.OrdinalIgnoreCase))
                    {
                        string triggerType = null;

                        if (rowValue.Equals("None", StringComparison.OrdinalIgnoreCase))
                            triggerType = "None";
                        else if (rowValue.Equals("Message", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Message";
                        else if (rowValue.Equals("Timer", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Timer";
                        else if (rowValue.Equals("Link", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Link";
                        else if (rowValue.Equals("Escalation", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Escalation";
                        else if (rowValue.Equals("Conditional", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Conditional";
                        else if (rowValue.Equals("Signal", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Signal";
                        else if (rowValue.Equals("Error", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Error";
                        else if (rowValue.Equals("Multiple", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Multiple";
                        else if (rowValue.Equals("Cancel", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Cancel";
                        else if (rowValue.Equals("Compensation", StringComparison.OrdinalIgnoreCase))
                            triggerType = "Compensation";
                        else if (rowValue.Equals("Parallel Multiple", StringComparison.OrdinalIgnoreCase))
                            triggerType = "ParallelMultiple";

                        if (triggerType != null)
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "eventDefinition";
                            dr["TagValue"] = triggerType;
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// End events map EndEventResult to eventDefinition, Terminate included; any other value
        /// adds nothing.
        /// </summary>
        public void EndEventProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("EndEventResult", StringComparison.OrdinalIgnoreCase))
                    {
                        string resultType = null;

                        if (rowValue.Equals("None", StringComparison.OrdinalIgnoreCase))
                            resultType = "None";
                        else if (rowValue.Equals("Message", StringComparison.OrdinalIgnoreCase))
                            resultType = "Message";
                        else if (rowValue.Equals("Terminate", StringComparison.OrdinalIgnoreCase))
                            resultType = "Terminate";
                        else if (rowValue.Equals("Signal", StringComparison.OrdinalIgnoreCase))
                            resultType = "Signal";
                        else if (rowValue.Equals("Escalation", StringComparison.OrdinalIgnoreCase))
                            resultType = "Escalation";
                        else if (rowValue.Equals("Error", StringComparison.OrdinalIgnoreCase))
                            resultType = "Error";
                        else if (rowValue.Equals("Multiple", StringComparison.OrdinalIgnoreCase))
                            resultType = "Multiple";
                        else if (rowValue.Equals("Cancel", StringComparison.OrdinalIgnoreCase))
                            resultType = "Cancel";
                        else if (rowValue.Equals("Compensation", StringComparison.OrdinalIgnoreCase))
                            resultType = "Compensation";

                        if (resultType != null)
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "eventDefinition";
                            dr["TagValue"] = resultType;
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Sub-processes always get activityType Sub-Process first, even without Shape Data rows.
        /// SubProcesstype Event Sub Process adds triggeredByEvent, and Call Activity adds
        /// isACalledActivity. A CallActivity row set to TRUE adds that tag as well. Unlike tasks, a
        /// row named SubProcess is copied here as a plain tag.
        /// </summary>
        public void SubProcessproperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                dr = gb.eleTagTable.NewRow();
                dr["originalShapeName"] = originalShapeName;
                dr["TagName"] = "activityType";
                dr["TagValue"] = "Sub-Process";
                dr["uniqueGuid"] = uniqueGuid;
                gb.eleTagTable.Rows.Add(dr);
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("ShowLoop", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "loopCharacteristics";
                            dr["TagValue"] = "Standard";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("SubProcesstype", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("Event Sub Process", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "triggeredByEvent";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Call Activity", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isACalledActivity";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowParallelMultipleInstances", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "loopCharacteristics";
                            dr["TagValue"] = "MultiInstance";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowSequentialMultipleInstances", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "loopCharacteristics";
                            dr["TagValue"] = "MultiInstance";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);

                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isSequential";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("ShowCompensation", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isForCompensation";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("CallActivity", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isACalledActivity";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Message shapes add isInitiating false only when Initiating is FALSE; TRUE adds nothing.
        /// </summary>
        public void MessageProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("Initiating", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isInitiating";
                            dr["TagValue"] = "false";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Data objects map DataObjectType Input or Output to dataInout, and IsCollection TRUE to
        /// isCollection.
        /// </summary>
        public void DataObjectProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("DataObjectType", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("Input", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "dataInout";
                            dr["TagValue"] = "Input";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                        else if (rowValue.Equals("Output", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "dataInout";
                            dr["TagValue"] = "Output";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (rowName.Equals("IsCollection", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "isCollection";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Fallback for unrecognised shapes: every visible row except EAGUID becomes a tag named by
        /// its label.
        /// </summary>
        public void DefaultProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    if (IsShapePropertyHidden(shape, propSection, r)) continue;

                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Pools add participantMultiplicity true when MultiInstance is TRUE. This reader does not
        /// check the Invisible cell, so hidden rows are copied too.
        /// </summary>
        public void PoolProperties(Shape shape, string eAElementName, string originalShapeName, Page page, string uniqueGuid)
        {
            try
            {
                DataRow dr = null;
                short propSection = (short)VisSectionIndices.visSectionProp;
                int rowCount = shape.get_Section(propSection).Count;
                for (short r = 0; r < rowCount; r++)
                {
                    string rowName = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].RowName;
                    string cellValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsLabel].get_ResultStr("");
                    string rowValue = shape.CellsSRC[propSection, r, (short)VisCellIndices.visCustPropsValue].get_ResultStr("");
                    if (rowName.Equals("MultiInstance", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rowValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                        {
                            dr = gb.eleTagTable.NewRow();
                            dr["originalShapeName"] = originalShapeName;
                            dr["TagName"] = "participantMultiplicity";
                            dr["TagValue"] = "true";
                            dr["uniqueGuid"] = uniqueGuid;
                            gb.eleTagTable.Rows.Add(dr);
                        }
                    }
                    else if (!rowName.Equals("EAGUID"))
                    {
                        dr = gb.eleTagTable.NewRow();
                        dr["TagName"] = cellValue.Replace("\"", "");
                        dr["TagValue"] = rowValue;
                        dr["uniqueGuid"] = uniqueGuid;
                        gb.eleTagTable.Rows.Add(dr);
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        #endregion

        /// <summary>
        /// Scales a Visio coordinate by 120 and truncates toward zero: 2.5 gives 300 and 0.999
        /// gives 119.
        /// </summary>
        private int TranslatePointX(double visioDiagramPos)
        {
            return (int)(visioDiagramPos * 120);
        }

        private int TranslatePointY(double visioDiagramPos)
        {
            // Visio measures y upward from the page bottom. This turns y into the distance from
            // the top, negated and scaled by 120, using the height of the page being read. With
            // Session.PageHeight 11, y 10 gives -120 and y 0 gives -1320.
            return (int)(-(Session.PageHeight - visioDiagramPos) * 120);
        }

        /// <summary>
        /// Import the Visio document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Imrtbtn_Click(object sender, EventArgs e)
        {
            // With sync on, the chosen drawing is copied to Session.syncFilePath unless a file
            // already exists there; an existing file is not overwritten.
            if (!File.Exists(Session.syncFilePath) && chkEnableSync.Checked)
                File.Copy(txtFileName.Text, Session.syncFilePath);
            if (gb.Doc != null)
            {
                // A new package named from txtPackName goes under Session.RootPackage, and each
                // new package is followed by Update.
                EA.Package packRootnew = (EA.Package)Session.RootPackage.Packages.AddNew(txtPackName.Text, "Package");

                string packageguid = packRootnew.PackageGUID;
                packRootnew.Update();
                // The child package is named after the drawing file without extension and kept as
                // Session.DocPackage.
                Session.DocPackage = packRootnew.Packages.AddNew(System.IO.Path.GetFileNameWithoutExtension(Session.FileName), "Package");
                Session.DocPackage.Update();
            }
            // Sync state for the import that follows.
            Globals.IsSynced = chkEnableSync.Checked;
            // Unless the session writes GUIDs into a backup copy, the sync path is the chosen
            // drawing itself.
            if (!Session.writeGuidinBackupDocument)
            {
                Session.syncFilePath = txtFileName.Text;
            }

            // Runs the import modally with the tables gb built during preview; the lines below run
            // after it closes.
            Session.Profrom = new EAProgressForm(gb);
            Session.Profrom.ShowDialog();
            // The document is closed without a save prompt, then the form closes, the remaining
            // COM objects are released and logging is turned off.
            gb.Doc.Saved = true;
            gb.Doc.Close();
            this.Close();
            gb.ReleaseCOM();
            Globals.LogFile = false;
        }

        /// <summary>
        /// Synchronize the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEnableSync_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Turning sync on invalidates the preview and asks where to keep the sync copy.
                // Cancelling that dialog unchecks the box, which raises this handler again and
                // takes the else branch.
                if (chkEnableSync.Checked)
                {
                    Previewbtn.Enabled = true;
                    Imrtbtn.Enabled = false;
                    EAWordImporter.SyncDocumentSavePath syncDocPath = new EAWordImporter.SyncDocumentSavePath(true, txtFileName.Text);
                    syncDocPath.ShowDialog();
                    if (syncDocPath.DialogResult == DialogResult.Cancel)
                        chkEnableSync.Checked = false;
                }
                else
                {
                    // The box is already unchecked here, so this raises no further event.
                    chkEnableSync.Checked = false;
                }
                // The tree is cleared in both cases.
                PreviewtreeView.Nodes.Clear();
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }

        }

        /// <summary>
        /// close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clsbtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Profile manager form show
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Profilebtn_Click(object sender, EventArgs e)
        {
            // Modal. ddlProfile is reloaded from disk the next time its list opens, so changes
            // made here show up then.
            var formObj = new EAObdatoProfileManager();
            formObj.ShowDialog();
        }

        /// <summary>
        /// Add new profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            // Modal. A profile created here appears the next time the profile list opens.
            var newProfileForm = new EAObdatoCreateProfile();
            newProfileForm.ShowDialog();
        }

        /// <summary>
        /// Applies a profile. It clears the preview; then, when the profile file exists and a
        /// document is chosen, it loads the profile XML, preselects its diagrams in the page list
        /// and applies its skip setting. Selecting a header row moves the selection to the empty
        /// first entry.
        /// </summary>
        private void ddlProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                PreviewtreeView.Nodes.Clear();
                Imrtbtn.Enabled = false;
                MultiSelectCombo.Enabled = false;
                if (ddlProfile.SelectedItem?.ToString() == PROFILE_TYPE_SYSTEM_DEFINED_DG || ddlProfile.SelectedItem?.ToString() == PROFILE_TYPE_USER_DEFINED_DG)
                {
                    // Header entries are not profiles. Moving to index 0, the empty entry, raises
                    // this handler again for that entry.
                    ddlProfile.SelectedIndex = 0;
                }
                gb.ProfileXML = string.Empty;
                // When the box was checked, unchecking raises its handler, which clears the tree
                // and re-enables Preview.
                chkskipUnmappedObjects.Checked = false;
                if (ddlProfile.SelectedItem != null)
                {
                    Session.ProfileName = ddlProfile.SelectedItem.ToString();
                    var diagramList = string.Empty;
                    // The profile may be in either directory; the path is the directory followed
                    // by the name and the extension.
                    if (File.Exists(Session.VisioProfileDirPath + (Session.ProfileName + Session.ProfileFileExtension)) ||
                        File.Exists(Session.UVisioProfileDirPath + (Session.ProfileName + Session.ProfileFileExtension)))
                    {
                        // Without a chosen document the page list stays disabled and no profile
                        // XML is loaded, so the block below is skipped.
                        if (Session.ProfileName != String.Empty && txtFileName.Text != String.Empty)
                        {
                            MultiSelectCombo.Enabled = true;
                            gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(Session.ProfileName, String.Empty);

                        }
                        if (!string.IsNullOrEmpty(gb.ProfileXML) && gb.ProfileXML != String.Empty)
                        {
                            var profileObj = new Profile();
                            // Only the first profile entry in the XML is used.
                            var profileObjFirst = profileObj.Read(gb.ProfileXML).Select(pro => pro).FirstOrDefault();
                            // The profile's document path is kept in profile_file_name.
                            profile_file_name = profileObjFirst.DocumentPath;
                            diagramList = profileObjFirst.Diagrams;
                            if (!string.IsNullOrEmpty(diagramList))
                            {
                                // Comma-separated diagram names are split and trimmed: Main,
                                // Review gives Main and Review. A single name gives a one-item
                                // list.
                                gb.selectedItems = diagramList.Contains(",") ? diagramList.Split(',').Select(item => item.Trim()).ToList() : new List<string> { diagramList };
                            }
                            else
                            {
                                // With no diagram names in the profile, every node except the one
                                // at Index 0 is added to the existing selection.
                                gb.selectedItems.AddRange(_nodeList.Where(node => (node.Index != 0)).Select(node => node.Title).ToList());
                            }

                            // Nodes with Index -1 are always unchecked. Other nodes are checked
                            // when their title is in the list, compared exactly.
                            foreach (Node node in _nodeList)
                            {
                                if (node.Index != -1)
                                {
                                    node.IsSelected = gb.selectedItems.Contains(node.Title);
                                }
                                else
                                {
                                    node.IsSelected = false;
                                }
                            }
                            List<string> selectedItems = _nodeList.Where(x => x.IsSelected == true).Select(x => x.Title).ToList();
                            // The minus one accounts for the All entry. With All, A, B and C in
                            // the list, three checked pages means every page is checked, so All is
                            // checked too and the combo reads All.
                            if (selectedItems.Count == _nodeList.Count - 1)
                            {
                                _nodeList.Where(node => node.Title == "All").ToList().ForEach(node => node.IsSelected = true);
                            }

                            // Rebuilds the combo's checkbox list from the updated nodes.
                            gb.SetupMultiSelectComboBox(MultiSelectCombo, _nodeList);
                            if (selectedItems.Count == _nodeList.Count - 1)
                            {
                                MultiSelectCombo.Text = "All";
                            }
                            else
                            {
                                // Otherwise the checked titles are joined with commas, such as
                                // A,C. Setting Text raises MultiSelectCombo_TextChanged, which
                                // clears the tree and enables Preview.
                                MultiSelectCombo.Text = string.Join(",", selectedItems.Select(p => p.ToString()));
                            }
                            // The skip setting is applied only when the profile provides one.
                            if (profileObjFirst.SkipUnmappedObject != null)
                                chkskipUnmappedObjects.Checked = Convert.ToBoolean(profileObjFirst.SkipUnmappedObject);
                        }
                    }
                }
                else
                {
                    // No selection means no profile.
                    Session.ProfileName = string.Empty;
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Owner drawing for the profile list. Category headers are painted maroon on light grey
        /// with no focus rectangle; other items are drawn normally. An index of -1 paints nothing.
        /// </summary>
        private void ddlProfile_DrawItem(object sender, DrawItemEventArgs e)
        {

            try
            {
                if (e.Index > -1)
                {
                    ComboBox combo = (ComboBox)sender;
                    string item = combo.Items[e.Index].ToString();
                    if (item == "System Defined Profile" || item == "User Defined Profile")
                    {
                        e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                        e.Graphics.DrawString(item, ddlProfile.Font,
                                            Brushes.Maroon,
                                            e.Bounds.X, e.Bounds.Y);
                    }
                    else
                    {
                        e.DrawBackground();
                        e.Graphics.DrawString(item,
                                            ddlProfile.Font,
                                             Brushes.Black,
                                          e.Bounds.X, e.Bounds.Y);
                        e.DrawFocusRectangle();
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// The list is rebuilt from disk every time it opens, so profiles created or removed in the
        /// meantime show up.
        /// </summary>
        private void ddlProfile_DropDown(object sender, EventArgs e)
        {
            try
            {
                profileLoad();
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Rebuilds the profile list: an empty first entry, then each category header followed by
        /// its profiles in name order. The previous choice is restored when its text is still
        /// listed. Files in VisioProfileDirPath are labelled User Defined Profile, and those in
        /// UVisioProfileDirPath System Defined Profile.
        /// </summary>
        public void profileLoad()
        {
            try
            {
                // Remembered by text because the items are cleared and added again below.
                var prevSelection = ddlProfile.SelectedItem?.ToString();
                ddlProfile.Items.Clear();
                string uVisioProfileDir = Session.UVisioProfileDirPath;
                string VisioProfileDir = Session.VisioProfileDirPath;
                string[] uvisioProfileFiles = Array.Empty<string>();
                string[] visioProfileFiles = Array.Empty<string>();
                if (Directory.Exists(Session.UVisioProfileDirPath))
                {
                    // Every file in the directory is listed, whatever its extension.
                    uvisioProfileFiles = Directory.GetFiles(uVisioProfileDir).Select(System.IO.Path.GetFileName).ToArray();
                }
                if (Directory.Exists(Session.VisioProfileDirPath))
                {
                    visioProfileFiles = Directory.GetFiles(VisioProfileDir).Select(System.IO.Path.GetFileName).ToArray();
                }
                // The empty entry has no category. Sorting by category with the default comparer
                // puts null first, so this entry stays at the top and gets no header.
                List<Item> items = new List<Item> { new Item { Name = string.Empty } };
                foreach (var file in visioProfileFiles)
                {
                    // Every occurrence of .profile in the file name is removed to give the profile
                    // name.
                    items.Add(new Item
                    {
                        Name = file.Replace(".profile", string.Empty),
                        Category = "User Defined Profile"
                    });
                }
                foreach (var file in uvisioProfileFiles)
                {
                    items.Add(new Item
                    {
                        Name = file.Replace(".profile", string.Empty),
                        Category = "System Defined Profile"
                    });
                }
                // Categories sort System before User. With profiles S1 and U1 the list becomes:
                // empty, System Defined Profile, S1, User Defined Profile, U1.
                var sortedItems = items.OrderBy(item => item.Category).ThenBy(item => item.Name).ToList();
                string currentGroup = "";
                foreach (var group in sortedItems)
                {
                    string groupHeader = group.Category;
                    string itemName = group.Name;
                    // A header is added each time the category changes. The empty entry's null
                    // category never produces one.
                    if (currentGroup != groupHeader && !string.IsNullOrEmpty(groupHeader))
                    {
                        ddlProfile.Items.Add(groupHeader);
                    }
                    ddlProfile.Items.Add(itemName); // Add the actual item
                    currentGroup = groupHeader;
                }
                // The selection is restored by text. If that profile is gone, nothing is selected.
                if (!string.IsNullOrEmpty(prevSelection) && ddlProfile.Items.Contains(prevSelection))
                    ddlProfile.SelectedItem = prevSelection;
            }
            catch (Exception exp)
            {

                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Name and category pair, used only to sort profile files before they become plain strings
        /// in ddlProfile.
        /// </summary>
        public class Item
        {
            public string Name { get; set; }

            public string Category { get; set; }
        }

        /// <summary>
        /// Any change to the page selection invalidates the preview.
        /// </summary>
        private void MultiSelectCombo_TextChanged(object sender, EventArgs e)
        {
            PreviewtreeView.Nodes.Clear();
            Imrtbtn.Enabled = false;
            Previewbtn.Enabled = true;
        }

        private void MultiSelectCombo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing is ignored, so pages can be chosen only through the dropdown.
            e.Handled = true;
        }

        /// <summary>
        /// Checking reloads the profile XML for the current profile and leaves the preview as it
        /// is. Unchecking clears the tree and requires a new preview, because the unmapped dialog
        /// may then be needed.
        /// </summary>
        private void chkskipUnmappedObjects_CheckedChanged(object sender, EventArgs e)
        {
            if (chkskipUnmappedObjects.Checked)
            {
                try
                {
                    string currentProfileName = ddlProfile?.SelectedItem?.ToString();
                    if (File.Exists(Session.VisioProfileDirPath + (currentProfileName + Session.ProfileFileExtension)) ||
                       File.Exists(Session.UVisioProfileDirPath + (currentProfileName + Session.ProfileFileExtension)))
                    {
                        // An empty profile name loads nothing.
                        if (currentProfileName != string.Empty)
                            gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(currentProfileName, string.Empty);
                    }
                }
                catch (Exception exp)
                {
                    ErrorLogs.LogException(exp);
                }
            }
            else
            {
                PreviewtreeView.Nodes.Clear();
                Previewbtn.Enabled = true;
                Imrtbtn.Enabled = false;
            }
        }


        /// <summary>
        /// The package name is the tree's root, so changing it requires a new preview.
        /// </summary>
        private void txtPackName_TextChanged(object sender, EventArgs e)
        {
            PreviewtreeView.Nodes.Clear();
            Imrtbtn.Enabled = false;
            Previewbtn.Enabled = true;
        }

        /// <summary>
        /// Opens the help topic for the Visio BPMN interface.
        /// </summary>
        private void EAObdatoVisioImporterForm_HelpButtonClicked(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            CommonUtilities.DoHelp("index.html#Visio BPMN Interface");
        }
    }
}
