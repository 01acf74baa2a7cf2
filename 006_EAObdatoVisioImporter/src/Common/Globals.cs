/*
 * Holds the shared state and helpers for importing a Visio drawing and mapping its shapes to EA
 * element types. ToLoadValuesIndefaultPropertiesGridView copies the chosen file into a per-session
 * temp folder and opens it in an invisible Visio instance. It then classifies each top-level shape
 * on each page, maps master names to an EA element type and stereotype through MasterToEATypeMap,
 * and records the results in ShapesList and the distinct page names in columnList. Saved profiles
 * carry that mapping both ways: GetProfileXml writes UpdatedShapesList into profile XML, and
 * LoadElementTypeFromProfile reads it back onto a table and onto ShapesList. The Visio COM objects
 * and the temp folder stay in fields and in Session until ReleaseCOM or ToDeleteTmpDir clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;
using Visio = Microsoft.Office.Interop.Visio;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EAObdatoVisioImporter.Common
{
    public class Globals
    {
        /// <summary>
        /// Distinct page names, in order of first appearance, filled by
        /// ToLoadValuesIndefaultPropertiesGridView and turned into picker nodes by
        /// PopulateCheckBoxList and PopulateCheckBoxListView.
        /// </summary>
        public List<string> columnList = new List<string>();
        /// <summary>
        /// Created on demand by CopyAndOpenVisioFile as an invisible instance, and set back to null
        /// once it has been quit and released.
        /// </summary>
        public Visio.Application MVisioApp;
        public Visio.Document Doc;
        public DataSet ds = new DataSet();

        /// <summary>
        /// Of these tables, only elementTable is read in this class; it must have ShapeName,
        /// PageName and Note columns for the TextAnnotation note copy in
        /// LoadElementTypeFromProfile.
        /// </summary>
        public DataTable diagramTable, elementTable, eleTagTable, connTagTable, diaObjTable;

        /// <summary>
        /// Replaced by each SetupMultiSelectComboBox call, so it refers to the most recently built
        /// dropdown.
        /// </summary>
        public static Form dropdownFormGlobal;

        public List<ConnectorList> connList = new List<ConnectorList>();

        /// <summary>
        /// Rebuilt from scratch on each load; each entry keeps the live Visio shape alongside its
        /// page, so entries are matched by both Name and PageName.
        /// </summary>
        public List<VisioShape> ShapesList = new List<VisioShape>();

        /// <summary>
        /// Page names chosen by the user; GetProfileXml joins them into the profile's Diagrams
        /// value.
        /// </summary>
        public List<string> selectedItems = new List<string>();

        /// <summary>
        /// These strings serve as DataTable column names, so each table built here shares one
        /// schema for the same column.
        /// </summary>
        public string VisioShapeType = "Visio Shape Type";

        public string ShapeName = "Shape Name";

        public string ShapeText = "Shape Text";

        public string ObjectType = "Object Type";

        public string Stereotype = "Stereotype";

        public string ChangeProperty = "Change Property";

        public string OriginalShapeName = "OriginalShapeName";

        public string PageName = "Page Name";

        public List<DiagramLink> Diaglink = new List<DiagramLink>();

        // variables required for popupbox drop down elements in default properties
        public string ProfileXML = string.Empty;

        /// <summary>
        /// GetProfileXml adds rows by the column names created in FinalElementDtColumns, so this
        /// table needs that schema before a profile is saved.
        /// </summary>
        public DataTable FinalElementTypeDataTable = new DataTable();

        /// <summary>
        /// The shape list whose type and stereotype choices GetProfileXml writes into the saved
        /// profile.
        /// </summary>
        public List<VisioShape> UpdatedShapesList = new List<VisioShape>();

        public static bool IsSynced = false;

        public static bool LogFile = false;

        public static readonly string PROFILE_TYPE_SYSTEM_DEFINED_DG = "System Defined Profile";

        public static readonly string PROFILE_TYPE_USER_DEFINED_DG = "User Defined Profile";

        public class DiagramLink
        {
            public int ConnectorID;
            public List<DiagramLink_double> LinkXYProperties;
        }

        public class VisioShape
        {
            public string ShapeText { get; set; }
            public string ShapeDefaultStereotype { get; set; }
            public string ShapeDefaultElementtype { get; set; }
            public string Name { get; set; }
            public string ShapeOriginalName { get; set; }
            public Visio.Shape Shape { get; set; }

            public string PageName { get; set; }
        }

        public class ConnectorList
        {
            public string ConnectorShapeName;
            public string EAGuid;
            public string ConnectorName;
            public string ConnectorType;
            public string SourceShapeName;
            public string TargetShapeName;
            public string SteroType;
            public string PageName;
            public string ConnuniqueGuid;
            public List<DiagramLink_double> GbxYPoints;
        }

        public class DiagramLink_double
        {
            public double ShapeX;
            public double ShapeY;
            public double PageX;
            public double PageY;
            public int EAX;
            public int EAY;
        }

        #region Methods

        /// <summary>
        /// Returns the master name without a numeric instance suffix, e.g. "Task.12" becomes "Task"
        /// while "Task" is returned as is; a shape with no master gives an empty string, which
        /// getSheetShape uses as its cue to look inside a group.
        /// </summary>
        public string GetVisioShapeType(Visio.Shape shape)
        {
            if (shape.Master == null) return string.Empty;
            var index = shape.Master.Name.IndexOf(".");
            if (index > 0 && Convert.ToInt32(shape.Master.Name.Substring(index + 1)) > 0)
                return shape.Master.Name.Substring(0, index);
            return shape.Master.Name;
        }

        public enum ProcessShapeType
        {
            StElement,
            StConnector,
            StConnectorstoConnector,
            StNone
        }

        /// <summary>
        /// OneD is nonzero for one-dimensional shapes such as lines and connectors, which is what
        /// marks a connector here.
        /// </summary>
        public bool IsConnector(Visio.Shape shape)
        {
            if (shape.OneD != 0) return true;
            return false;
        }

        /// <summary>
        /// Linear scan of the page's top-level shapes, matching the universal name without regard
        /// to case; gives null when nothing matches.
        /// </summary>
        private Visio.Shape GetShapeByNameU(Visio.Page page, string nameU)
        {
            foreach (Visio.Shape shape in page.Shapes)
            {
                if (shape.NameU.Equals(nameU, StringComparison.OrdinalIgnoreCase))
                    return shape;
            }
            return null;
        }

        /// <summary>
        /// Loads the profile named in Session only when its file exists in the system or the user
        /// profile folder; if neither exists, or the profile XML is empty, dt comes back unchanged.
        /// </summary>
        public DataTable ToLoadElemenTypeFromProfilesToUI(DataTable dt, bool isView)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                {
                    string selactedProfile = Session.ProfileName;
                    if (System.IO.File.Exists(Session.VisioProfileDirPath + selactedProfile + Session.ProfileFileExtension) || System.IO.File.Exists(Session.UVisioProfileDirPath + selactedProfile + Session.ProfileFileExtension))
                    {
                        if (selactedProfile != string.Empty)
                        {
                            // Stored in ProfileXML so the read metadata stays available after this
                            // call.
                            ProfileXML = CommonUtilities.GetProfileMetaDeta(selactedProfile, string.Empty);
                        }

                        if (!string.IsNullOrEmpty(ProfileXML))
                        {
                            dt = LoadElementTypeFromProfile(ProfileXML, dt, isView);
                        }
                    }
                }
                // Errors are logged and the table passed in is returned, so the caller always gets
                // a table back.
                return dt;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return dt;
            }
        }

        /// <summary>
        /// With isView true, the result is a new table built only from the profile entries,
        /// replacing the dt passed in; otherwise the matching rows of dt are updated in place and
        /// ShapesList is updated with them. Any failure is logged and yields an empty table.
        /// </summary>
        public DataTable LoadElementTypeFromProfile(string profileXml, DataTable dt, bool isView)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Each profile entry carries PropertyName (the Visio shape name) and ShapeName
                // (the shape text), the reverse of how the grid columns are named.
                var queryResults = from doc in new Profile.ElementType().Read(profileXml)
                                   select doc;

                var profileResults = queryResults.Select(a => a).ToList();

                //Store in a new datatable to be safer
                var sourceTable = new DataTable();
                sourceTable.Columns.Add(ShapeName);
                sourceTable.Columns.Add(ShapeText);
                sourceTable.Columns.Add(ObjectType);
                sourceTable.Columns.Add(Stereotype);
                sourceTable.Columns.Add(OriginalShapeName);
                sourceTable.Columns.Add(PageName);

                if (isView)
                {
                    List<string> sValueList = new List<string>();
                    foreach (var item in profileResults)
                    {
                        sValueList.Add(item.PropertyName);
                        var profileRow = sourceTable.NewRow();
                        profileRow[OriginalShapeName] = item.OriginalShapeName;
                        profileRow[ShapeName] = item.PropertyName;
                        // Profile ShapeName holds the shape's text, so it goes into the Shape Text
                        // column; PropertyName goes into Shape Name.
                        profileRow[ShapeText] = item.ShapeName;
                        profileRow[ObjectType] = item.ElementType1;
                        profileRow[Stereotype] = item.Streotype;
                        profileRow[PageName] = item.PageName;
                        sourceTable.Rows.Add(profileRow);
                    }
                    dt = sourceTable;
                    // Drops any row whose Shape Name is not among the profile property names, then
                    // commits the removal.
                    var rowsToRemoveCollection = dt.AsEnumerable().Where(a => !sValueList.Contains(a.Field<string>(ShapeName))).ToList();

                    if (rowsToRemoveCollection.Count != 0)
                    {
                        rowsToRemoveCollection.ForEach(dt.Rows.Remove);
                        dt.AcceptChanges();
                    }
                }
                else
                {
                    foreach (var item in profileResults)
                    {
                        // Finds the row for this shape on this page; single quotes are doubled for
                        // the filter expression, so a name like O'Neil becomes 'O''Neil', and a
                        // null name or page is matched as an empty string.
                        var row = dt.Select("[" + ShapeName + "] = '" + (item.PropertyName ?? string.Empty).Replace("'", "''") + "' and [" + PageName + "] = '" + (item.PageName ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();

                        if (row != null)
                        {
                            var shpeName = row[ShapeName].ToString();
                            var pagename = row[PageName].ToString();
                            // DataTable.Select compares text without case by default, so this
                            // exact comparison keeps a profile entry from being applied to a name
                            // that differs only in case.
                            if (item.PropertyName == shpeName)
                            {
                                row[ObjectType] = item.ElementType1;
                                row[Stereotype] = item.Streotype;
                                // For text annotations the shape text becomes the element note,
                                // but only when the note is still empty, so a note already set is
                                // kept; bare newlines are widened to CR LF.
                                if (item.Streotype == "TextAnnotation" && elementTable != null)
                                {
                                    var rows = elementTable.Select("[ShapeName] = '" + (shpeName).Replace("'", "''") + "' and [PageName] = '" + (pagename).Replace("'", "''") + "'");
                                    if (rows.Length > 0)
                                    {
                                        string shpText = row[ShapeText] != null ? row[ShapeText].ToString() : string.Empty;
                                        if (!string.IsNullOrEmpty(shpText) && string.IsNullOrEmpty(rows[0]["Note"].ToString()))
                                            rows[0]["Note"] = shpText.Replace("\n", "\r\n");
                                    }
                                }

                                if (ShapesList != null)
                                {
                                    // Keeps the in-memory shape list in step with the table,
                                    // matching on both name and page because shape names repeat
                                    // across pages.
                                    var visioShape = ShapesList.Where(x => x.Name == shpeName && x.PageName == pagename).FirstOrDefault();
                                    if (visioShape != null)
                                    {
                                        visioShape.ShapeDefaultElementtype = item.ElementType1;
                                        visioShape.ShapeDefaultStereotype = item.Streotype;
                                    }
                                }
                            }
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return new DataTable();
            }
        }

        /// <summary>
        /// Classifies a shape for the import: anything named with "Constraint" or whose master
        /// contains "Annotation" counts as an element even if it is one-dimensional. A connector
        /// glued at both ends to another connector counts as connector-to-connector. Any other
        /// connector is a plain connector, and the rest are elements. An exception gives StNone.
        /// </summary>
        public ProcessShapeType GetProcessShapeType(Visio.Shape shape, Visio.Page page)
        {
            try
            {
                string shapeNameU = shape?.NameU;
                string masterNameU = shape?.Master?.NameU;

                if ((!string.IsNullOrEmpty(shapeNameU) && shapeNameU.Contains("Constraint")) ||
                    (!string.IsNullOrEmpty(masterNameU) && masterNameU.Contains("Annotation")))
                {
                    return ProcessShapeType.StElement;
                }
                else if (IsConnector(shape))
                {
                    string fromSheet = string.Empty, toSheet = string.Empty;
                    // Each Connect records a glue point; the BeginX or EndX cell on this shape
                    // shows which end is glued, and ToSheet is the shape it is glued to.
                    foreach (Visio.Connect connect in shape.Connects)
                    {

                        if (connect.FromCell.Name == "BeginX")
                        {
                            fromSheet = connect.ToSheet.NameU;
                        }
                        else if (connect.FromCell.Name == "EndX")
                        {
                            toSheet = connect.ToSheet.NameU;
                        }
                    }
                    // A connector with either end unglued is treated as a plain connector without
                    // looking further.
                    if (fromSheet == string.Empty || toSheet == string.Empty)
                    {
                        return ProcessShapeType.StConnector;
                    }


                    // Either end glued to another 1-D shape makes it connector-to-connector; the
                    // begin end is checked first, then the end.
                    Visio.Shape fromShape = GetShapeByNameU(page, fromSheet);
                    if (fromShape != null && IsConnector(fromShape))
                    {
                        return ProcessShapeType.StConnectorstoConnector;
                    }


                    Visio.Shape toShape = GetShapeByNameU(page, toSheet);
                    if (toShape != null && IsConnector(toShape))
                    {
                        return ProcessShapeType.StConnectorstoConnector;
                    }
                    return ProcessShapeType.StConnector;
                }
                return ProcessShapeType.StElement;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return ProcessShapeType.StNone;
            }
        }

        /// <summary>
        /// Prefers the master name and falls back to the shape name, then keeps the part before the
        /// first dot, e.g. "Start Event.23" gives "Start Event" and "Sheet.5" gives "Sheet"; a name
        /// starting with a dot is returned whole.
        /// </summary>
        public string GetName(Visio.Shape shape)
        {
            string shapeName = string.Empty;

            try
            {
                if (shape.Master != null)
                {
                    shapeName = shape.Master.Name;
                }

                if (shapeName == string.Empty || string.IsNullOrEmpty(shapeName))
                {
                    shapeName = shape.Name;
                }

                string masterNameSplitfirstValue = shapeName.Split('.').First();

                if (masterNameSplitfirstValue == string.Empty || string.IsNullOrEmpty(masterNameSplitfirstValue))
                {
                    return shapeName;
                }
                else
                {
                    return masterNameSplitfirstValue;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return shapeName;
            }
        }


        /// <summary>
        /// Normalizes the name, then looks it up without regard to case; on a hit both ref values
        /// are set and the element type is returned. On a miss the ref values keep what they had,
        /// the name is written to the import log and an empty string is returned. For example,
        /// "Pool / Lane" normalizes to "Pool" and yields ("Pool", "Pool").
        /// </summary>
        public string GetVisioTypeSimilarEaPropMAp(string shapeNam, ref string elementType, ref string elementStreotype)
        {
            try
            {
                shapeNam = NormalizeShapeName(shapeNam);

                if (MasterToEATypeMap.TryGetValue(shapeNam, out var mapping))
                {
                    elementType = mapping.elementType;
                    elementStreotype = mapping.stereotype;
                    return elementType;
                }

                ErrorLogs.ImportLog("Unmapped Obdato shape: '" + shapeNam + "' - no EA type mapping found");
                return string.Empty;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Collapses name variants by prefix, tested in order: anything starting with "Pool"
        /// becomes "Pool", with "Lane" becomes "Lane", and with "activity" becomes "Task", so
        /// "Activity 3" maps like "Task".
        /// </summary>
        public string NormalizeShapeName(string shapeName)
        {
            if (shapeName.StartsWith("Pool", StringComparison.OrdinalIgnoreCase))
                return "Pool";
            if (shapeName.StartsWith("Lane", StringComparison.OrdinalIgnoreCase))
                return "Lane";
            if (shapeName.StartsWith("activity", StringComparison.OrdinalIgnoreCase))
                return "Task";
            return shapeName;
        }

        /// <summary>
        /// Keys are compared without regard to case; each value pairs the EA element type with its
        /// stereotype, and the three event masters share the "Event" type while keeping distinct
        /// stereotypes.
        /// </summary>
        public Dictionary<string, (string elementType, string stereotype)> MasterToEATypeMap
            = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase)
            {
                { "Task",                  ("Activity",      "Activity") },
                { "Sub Process",           ("Activity",      "Activity") },
                { "Gateway",               ("Gateway",       "Gateway") },
                { "Message",               ("Message",       "Message") },
                { "Intermediate Event",    ("Event",         "IntermediateEvent") },
                { "End Event",             ("Event",         "EndEvent") },
                { "Start Event",           ("Event",         "StartEvent") },
                { "Annotation",            ("TextAnnotation","TextAnnotation") },
                { "Group",                 ("Group",         "Group") },
                { "Data Store",            ("DataStore",     "DataStore") },
                { "Data Object",           ("DataObject",    "DataObject") },
                { "Pool",                  ("Pool",          "Pool") },
                { "Lane",                  ("Lane",          "Lane") },
            };

        /// <summary>
        /// Returns the cell's universal formula text rather than its evaluated value, so a string
        /// cell comes back wrapped in quotes; a failed read is logged and gives an empty string.
        /// </summary>
        public static string getShapeProperty(string property, Visio.Shape shape)
        {
            string ret = "";
            try
            {
                ret = shape.get_Cells(property).FormulaU;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Creates a GUID-named session folder only when no session id exists yet; later calls
        /// reuse the same folder until ToDeleteTmpDir clears the id. Always returns true.
        /// </summary>
        public bool ToCreateTmpDir()
        {
            if (string.IsNullOrEmpty(Session.ImportSessionId))
            {
                Session.ImportSessionId = Guid.NewGuid().ToString();
                if (!Directory.Exists(Session.VisioTmpDirPath + Session.ImportSessionId))
                {
                    Directory.CreateDirectory(Session.VisioTmpDirPath + Session.ImportSessionId);
                }
            }
            return true;
        }
        /// <summary>
        /// Copies the chosen file into the session folder under the fixed name "Visio" plus its
        /// original extension, overwriting any earlier copy, and opens that copy so the user's own
        /// file is not the one Visio holds open. An existing Visio instance is reused.
        /// </summary>
        public string CopyAndOpenVisioFile()
        {
            ToCreateTmpDir();
            string importSessionId = Session.ImportSessionId;
            string newFileName = "Visio" + Path.GetExtension(Session.FileName);
            string targetPath = Session.VisioTmpDirPath + importSessionId + @"\" + newFileName;
            File.Copy(Session.FileName, targetPath, true);
            if (MVisioApp == null)
            {
                MVisioApp = (Visio.Application)new Visio.InvisibleApp();
            }
            Doc = MVisioApp.Documents.Open(targetPath);
            return targetPath;
        }

        // created generic methods.
        public void PopulateCheckBoxList(ComboBox MultiSelectCombo, ref ObservableCollection<Node> _nodeList)
        {
            // load the combo box with items from the list.
            int index = 0;
            foreach (string item in columnList)
            {
                _nodeList.Add(new Node(item, index));
                index++;

            }
            SetupMultiSelectComboBox(MultiSelectCombo, _nodeList);
        }
        /// <summary>
        /// Turns a combo box into a checkbox dropdown: the combo's own list is shrunk to one pixel
        /// and owner-drawn to show a summary, while a borderless topmost form holds a
        /// CheckedListBox whose checks are kept in step with "All" and copied back into _nodeList.
        /// </summary>
        public void SetupMultiSelectComboBox(ComboBox comboBox, ObservableCollection<Node> _nodeList)
        {
            // Ensure "All" option is present
            if (!_nodeList.Any(n => n.Title == "All"))
            {
                // "All" sits at index 0 with index -1, which is what the ItemCheck handler relies
                // on when it treats item 0 as the master switch.
                _nodeList.Insert(0, new Node("All", -1));
            }

            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            comboBox.DropDownHeight = 1;

            // Draw combo text
            comboBox.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                // Only the edit area, which has a negative index, is drawn; it shows the summary
                // from GetSelectedItemsText rather than a single item.
                if (e.Index < 0)
                {
                    string text = GetSelectedItemsText(_nodeList);
                    using (var brush = new SolidBrush(e.ForeColor))
                    {
                        e.Graphics.DrawString(text, e.Font, brush, e.Bounds);
                    }
                    e.DrawFocusRectangle();
                }
            };

            // Create dropdown CheckedListBox
            var checkedListBox = new CheckedListBox
            {
                CheckOnClick = true,
                BorderStyle = BorderStyle.None,
                Width = comboBox.Width
            };

            // Populate items
            foreach (var node in _nodeList)
            {
                checkedListBox.Items.Add(node.Title, node.IsSelected);
            }

            int itemHeight = checkedListBox.ItemHeight;
            // Shows at most eight rows; e.g. five pages plus "All" gives six rows, so a height of
            // six item heights plus 2.
            int visibleItems = Math.Min(checkedListBox.Items.Count, 8);
            checkedListBox.Height = (itemHeight * visibleItems) + 2;

            // Create dropdown form
            dropdownFormGlobal = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                TopMost = true,
                Size = new Size(checkedListBox.Width, checkedListBox.Height),
                Controls = { checkedListBox }
            };

            // Flag to prevent recursion
            bool isInternalUpdate = false;

            // Handle checkbox changes with a timer to avoid recursion
            checkedListBox.ItemCheck += (s, e) =>
            {
                if (isInternalUpdate) return;

                // ItemCheck fires before the new state is applied, so the work is deferred by a
                // one-shot timer; by the time it ticks, GetItemChecked and CheckedItems show the
                // new state.
                var timer = new Timer { Interval = 10 }; // Small delay
                timer.Tick += (sender, args) =>
                {
                    timer.Stop();
                    timer.Dispose();

                    isInternalUpdate = true; // Block recursion

                    // Checking or unchecking "All" copies that state to every other item.
                    if (e.Index == 0) // "All" selected
                    {
                        bool isChecked = e.NewValue == CheckState.Checked;
                        for (int i = 1; i < checkedListBox.Items.Count; i++)
                        {
                            checkedListBox.SetItemChecked(i, isChecked);
                        }
                    }
                    else // Individual items
                    {
                        // Otherwise "All" is checked exactly when every other item is; e.g. with
                        // pages A, B and C all checked, unchecking B clears "All", and checking B
                        // again sets it back.
                        bool allOthersChecked = true;
                        for (int i = 1; i < checkedListBox.Items.Count; i++)
                        {
                            if (!checkedListBox.GetItemChecked(i))
                            {
                                allOthersChecked = false;
                                break;
                            }
                        }

                        if (checkedListBox.GetItemChecked(0) != allOthersChecked)
                        {
                            checkedListBox.SetItemChecked(0, allOthersChecked);
                        }
                    }

                    isInternalUpdate = false; // Re-enable updates

                    // Sync _nodeList
                    foreach (var node in _nodeList)
                    {
                        // Selection is matched by title, so nodes with the same title share one
                        // checked state.
                        node.IsSelected = checkedListBox.CheckedItems.Contains(node.Title);
                    }

                    UpdateComboBoxText(comboBox, _nodeList);
                };
                timer.Start();
            };
        }
        private void UpdateComboBoxText(ComboBox comboBox, ObservableCollection<Node> _nodeList)
        {
            comboBox.Text = GetSelectedItemsText(_nodeList);
            comboBox.Invalidate();
        }

        /// <summary>
        /// Gives "All" when the "All" node is selected, otherwise the selected titles joined with
        /// commas, e.g. "Page-1, Page-2", or "Select options..." when nothing is selected.
        /// </summary>
        private string GetSelectedItemsText(ObservableCollection<Node> nodeList)
        {
            if (nodeList.FirstOrDefault(n => n.Title == "All")?.IsSelected == true)
            {
                return "All";
            }

            var selected = nodeList
                .Where(n => n.IsSelected && n.Title != "All")
                .Select(n => n.Title)
                .ToList();

            return selected.Count > 0 ? string.Join(", ", selected) : "Select options...";
        }

        /// <summary>
        /// Releases the document, quits Visio before releasing the application object, and then
        /// deletes the session temp folder.
        /// </summary>
        public void ReleaseCOM()
        {
            if (Doc != null)
                EAVI.ReleaseObject(Doc);
            if (MVisioApp != null)
                MVisioApp.Quit();
            if (MVisioApp != null)
            {
                EAVI.ReleaseObject(MVisioApp);
                MVisioApp = null;
            }
            ToDeleteTmpDir();
        }

        /// <summary>
        /// Deletes the session folder recursively; a failure is logged, and the session id is
        /// cleared either way so the next ToCreateTmpDir starts a new folder.
        /// </summary>
        public bool ToDeleteTmpDir()
        {
            try
            {
                if (Directory.Exists(Session.VisioTmpDirPath + Session.ImportSessionId))
                {
                    Directory.Delete(Session.VisioTmpDirPath + Session.ImportSessionId, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            Session.ImportSessionId = string.Empty;
            return true;
        }

        /// <summary>
        /// Builds the column schema that GetProfileXml fills through FinalElementTypeDataTable; a
        /// failure is logged and the table is returned with whatever columns were added.
        /// </summary>
        public DataTable FinalElementDtColumns()
        {
            DataTable data = new DataTable();
            try
            {
                data.Columns.Add("originalProperty", typeof(string));
                data.Columns.Add("originalShapeName", typeof(string));
                data.Columns.Add("shapeName", typeof(string));
                data.Columns.Add("propertyName", typeof(string));
                data.Columns.Add("elementType", typeof(string));
                data.Columns.Add("streotype", typeof(string));
                data.Columns.Add("pageName", typeof(string));
                data.AcceptChanges();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

            return data;
        }

        /// <summary>
        /// Clears the shape-to-id map, object GUID, unmapped data, diagram links and cached profile
        /// XML so the next import starts from empty state.
        /// </summary>
        public void ResetAll()
        {
            try
            {
                Session.MShapeNameToEAID = new Dictionary<string, int>();
                Session.ObjectGuid = string.Empty;
                Session.UnMappedData = new DataTable();
                Diaglink = new List<DiagramLink>();
                ProfileXML = string.Empty;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Empties the whole base temp folder, not only the current session's folder; all deletions
        /// share one try, so the first failure is logged and the remaining entries are left.
        /// </summary>
        public void DeleteTempFolder()
        {
            if (Directory.Exists(Session.VisioTmpDirPath))
            {
                try
                {
                    string[] folders = Directory.GetDirectories(Session.VisioTmpDirPath);
                    foreach (string folder in folders)
                    {
                        Directory.Delete(folder, true);
                    }
                    string[] files = Directory.GetFiles(Session.VisioTmpDirPath);
                    foreach (string file in files)
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Adds a connector's points only if its id is not already present, so on a duplicate the
        /// first list is kept and later ones are ignored; the list is stored as passed, not copied.
        /// </summary>
        public void AddConnectortoDiagramLink(int conID, List<DiagramLink_double> xYPoints)
        {
            try
            {
                var connObj = Diaglink.AsEnumerable().Where(objrow => objrow.ConnectorID == conID).FirstOrDefault();
                if (connObj == null)
                {
                    Diaglink.Add(
                            new DiagramLink
                            {
                                ConnectorID = conID,
                                LinkXYProperties = xYPoints
                            }
                        );
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Opens a fresh copy of the file, rebuilds ShapesList from each page's top-level shapes
        /// except plain connectors, and sets columnList to the distinct page names. Then it closes
        /// and releases Visio. The grid passed in is returned as received.
        /// </summary>
        public DataGridView ToLoadValuesIndefaultPropertiesGridView(DataGridView defaultPropertiesGridView, string ProfileName, bool isView)
        {
            Cursor.Current = Cursors.WaitCursor;

            DataTable Unmappeddatatable = new DataTable();
            Unmappeddatatable.Columns.Add(ShapeName);
            Unmappeddatatable.Columns.Add(ShapeText);
            Unmappeddatatable.Columns.Add(ObjectType);
            Unmappeddatatable.Columns.Add(Stereotype);
            Unmappeddatatable.Columns.Add(ChangeProperty);
            Unmappeddatatable.Columns.Add(OriginalShapeName);
            Unmappeddatatable.Columns.Add(PageName);
            try
            {
                {
                    CopyAndOpenVisioFile();

                    ShapesList = new List<VisioShape>();

                    List<string> pageNameList = new List<string>();
                    foreach (Visio.Page page in Doc.Pages)
                    {
                        foreach (Visio.Shape shape in page.Shapes)
                        {
                            try
                            {
                                // Only plain connectors are dropped here; elements,
                                // connector-to-connector shapes and shapes that returned StNone
                                // all go on to be recorded.
                                var prsType = GetProcessShapeType(shape, page);
                                if (prsType != ProcessShapeType.StConnector)
                                {
                                    // Keeps two names apart: shapeMasterName, without its instance
                                    // suffix, drives the EA type lookup, while sMasterName from
                                    // GetName is what gets recorded and filtered.
                                    var shapeMasterName = GetVisioShapeType(shape);

                                    string ElementType = string.Empty;
                                    string Stereotype = string.Empty;
                                    string ElementName = string.Empty;
                                    string sMasterName = GetName(shape);
                                    string subMasterName = string.Empty;

                                    //  Logic to get Subprocess and Pool / Lane
                                    if (shape?.Master?.Name == "Task" || shape?.Master?.Name == "Sub Process")
                                    {
                                        // For Task and Sub Process masters the recorded name comes
                                        // from the shape's category cell; its formula text is
                                        // quoted, so the quotes are stripped.
                                        sMasterName = getShapeProperty("User.msvShapeCategories", shape).Replace("\"", string.Empty).Trim();
                                    }

                                    // Shapes named "Sheet..." are looked into for the first child
                                    // that has a master; when one is found its name replaces
                                    // sMasterName and its mapping supplies the type and
                                    // stereotype.
                                    if (shape.Name.StartsWith("Sheet"))
                                    {
                                        getSheetShape(shape, ref subMasterName, ref ElementName, ref ElementType, ref Stereotype);
                                        if (subMasterName != string.Empty)
                                        {
                                            sMasterName = subMasterName;
                                        }
                                    }
                                    else
                                    {
                                        GetVisioTypeSimilarEaPropMAp(shapeMasterName, ref ElementType, ref Stereotype);
                                    }

                                    // Swimlane List, Phase List and Separator shapes are skipped,
                                    // as is a Sheet shape where no child with a master was found.
                                    if (sMasterName.Equals("Swimlane List") || sMasterName.Equals("Phase List") || sMasterName.Equals("Separator"))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        if (sMasterName.Equals("Sheet") && (sMasterName.Equals("Sheet") && subMasterName == string.Empty))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            ShapesList.Add(new VisioShape()
                                            {
                                                ShapeText = shape.Text,
                                                ShapeDefaultElementtype = ElementType,
                                                ShapeDefaultStereotype = Stereotype,
                                                Name = shape.Name,
                                                Shape = shape,
                                                ShapeOriginalName = sMasterName,
                                                PageName = page.Name
                                            });

                                            DataRow dr = Unmappeddatatable.NewRow();
                                            dr[OriginalShapeName] = sMasterName;
                                            dr[ShapeName] = shape.Name;
                                            dr[ShapeText] = shape.Text;
                                            dr[ObjectType] = ElementType;
                                            // this.Stereotype names the column; the bare
                                            // Stereotype in this block is the local holding the
                                            // mapped stereotype value.
                                            dr[this.Stereotype] = Stereotype;
                                            // Change Property starts out equal to the mapped
                                            // stereotype.
                                            dr[ChangeProperty] = Stereotype;
                                            dr[PageName] = page.Name;
                                            Unmappeddatatable.Rows.Add(dr);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one shape is logged and that shape is skipped, so
                                // the rest of the page is still read.
                                ErrorLogs.LogException(ex);
                            }
                        }
                    }

                    // Get unique page names from Unmappeddatatable
                    columnList = Unmappeddatatable.AsEnumerable()
                                    .Select(row => row.Field<string>(PageName))
                                    .Distinct()
                                    .ToList();
                }
                // Visio is closed, quit and released, but the temp folder stays until
                // ReleaseCOM is called.
                Doc.Close();
                // Doc is closed before Visio quits, and both COM references are released and
                // nulled so a later CopyAndOpenVisioFile starts a new instance.
                MVisioApp.Quit();
                EAVI.ReleaseObject(Doc);
                Doc = null;
                EAVI.ReleaseObject(MVisioApp);
                MVisioApp = null;
                return defaultPropertiesGridView;
            }
            catch (Exception ex)
            {
                // On failure ReleaseCOM also deletes the session temp folder, unlike the normal
                // path above.
                ReleaseCOM();
                ErrorLogs.LogException(ex);
                return defaultPropertiesGridView;
            }
        }

        // created generic methods.
        public void PopulateCheckBoxListView(TextBox textBox, ref ObservableCollection<Node> _nodeList)
        {

            int index = 0;
            foreach (string item in columnList)
            {
                _nodeList.Add(new Node(item, index));
                index++;
            }

            // Initialize the TextBox with all selected items
            textBox.Text = string.Join(", ", _nodeList.Select(node => node.ToString()));

        }

        /// <summary>
        /// Searches a group depth-first: a child without a master is searched in turn, and the
        /// first child with a master at the current level is mapped and ends the loop. For example,
        /// a group holding "Sheet.13" (no master, no children) and then "Start Event.14" gives
        /// "Start Event", type Event and stereotype StartEvent. sMasterName is overwritten on each
        /// pass, so it ends empty when no child has a master.
        /// </summary>
        public void getSheetShape(Visio.Shape shape, ref string sMasterName, ref string elementName, ref string elementType, ref string elementStreotype)
        {
            try
            {
                foreach (Visio.Shape subShape in shape.Shapes)
                {
                    sMasterName = GetVisioShapeType(subShape);
                    if (string.IsNullOrEmpty(sMasterName))
                    {
                        getSheetShape(subShape, ref sMasterName, ref elementName, ref elementType, ref elementStreotype);
                    }
                    else
                    {
                        GetVisioTypeSimilarEaPropMAp(sMasterName, ref elementType, ref elementStreotype);
                        elementName = subShape.Text;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Returns what CreateProfile reports for storing the generated XML; any exception is
        /// logged and counts as failure.
        /// </summary>
        public bool SaveTemplate(string name, string fileName, string description, bool skipUnmappedObjects, bool showUnmappedObjects)
        {
            try
            {
                //Create XML Profile and save locally
                if (CommonUtilities.CreateProfile(name, GetProfileXml(name, fileName, description, skipUnmappedObjects, showUnmappedObjects)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds the profile XML from selectedItems and UpdatedShapesList. Rows are appended to
        /// FinalElementTypeDataTable without clearing it, so any rows it already holds are written
        /// too. A failure is logged and gives an empty string.
        /// </summary>
        private string GetProfileXml(string templateName, string filePath, string description, bool skipUnmappedObjects, bool showUnmappedObjects)
        {
            string xmlprofile = string.Empty;
            try
            {
                StringBuilder objString = new StringBuilder();

                // Each page name gets a trailing ", ", which TrimEnd removes once at the end; e.g.
                // Page-1 and Page-2 give "Page-1, Page-2".
                foreach (var item in selectedItems)
                {
                    objString.Append(item);
                    objString.Append(", ");
                }
                Profile classProfile = new Profile
                {
                    Name = templateName,
                    DocumentPath = filePath,
                    Description = description,
                    Type = "2",
                    Version = "1.0",
                    AppVersion = "1.0",
                    SheetID = string.Empty,
                    Diagrams = objString.ToString().TrimEnd(',', ' '),
                    SkipUnmappedObject = skipUnmappedObjects.ToString(),
                    ShowUnmappedObject = showUnmappedObjects.ToString()
                };

                var profileKeyValuesList = new List<Profile.ElementType>();

                DataTable tempELementTypeDataTable1 = new DataTable();
                tempELementTypeDataTable1.Columns.Add(ShapeName);
                tempELementTypeDataTable1.Columns.Add(ShapeText);
                tempELementTypeDataTable1.Columns.Add(ObjectType);
                tempELementTypeDataTable1.Columns.Add(Stereotype);
                tempELementTypeDataTable1.Columns.Add(ChangeProperty);
                tempELementTypeDataTable1.Columns.Add(OriginalShapeName);
                tempELementTypeDataTable1.Columns.Add(PageName);

                foreach (VisioShape shape in UpdatedShapesList)
                {
                    DataRow dr = tempELementTypeDataTable1.NewRow();
                    dr[ObjectType] = shape.ShapeDefaultElementtype;
                    dr[Stereotype] = shape.ShapeDefaultStereotype;
                    dr[OriginalShapeName] = shape.ShapeOriginalName;
                    dr[ShapeName] = shape.Name;
                    dr[ShapeText] = shape.ShapeText;
                    dr[PageName] = shape.PageName;
                    tempELementTypeDataTable1.Rows.Add(dr);
                }

                foreach (DataRow row in tempELementTypeDataTable1.Rows)
                {
                    DataRow dr = FinalElementTypeDataTable.NewRow();
                    // The Visio shape name goes into both originalProperty and propertyName, and
                    // the shape text goes into shapeName, matching the way
                    // LoadElementTypeFromProfile reads PropertyName and ShapeName back.
                    dr["originalProperty"] = row[ShapeName];
                    dr["propertyName"] = row[ShapeName];
                    dr["shapeName"] = row[ShapeText];
                    dr["originalShapeName"] = row[OriginalShapeName];
                    dr["elementType"] = row[ObjectType];
                    dr["streotype"] = row[Stereotype];
                    dr["pageName"] = row[PageName];
                      FinalElementTypeDataTable.Rows.Add(dr);
                }

                for (int i = 0; i < FinalElementTypeDataTable.Rows.Count; i++)
                {
                    profileKeyValuesList.Add(new Profile.ElementType()
                    {
                        ShapeName = FinalElementTypeDataTable.Rows[i]["shapeName"].ToString(),
                        PropertyName = FinalElementTypeDataTable.Rows[i]["propertyName"].ToString(),
                        OriginalShapeName = FinalElementTypeDataTable.Rows[i]["originalShapeName"].ToString(),
                        ElementType1 = FinalElementTypeDataTable.Rows[i]["elementType"].ToString(),
                        Streotype = FinalElementTypeDataTable.Rows[i]["streotype"].ToString(),
                        PageName = FinalElementTypeDataTable.Rows[i]["pageName"].ToString()
                    });
                }

                // Serializes the profile header together with one element entry per row of
                // FinalElementTypeDataTable.
                xmlprofile = classProfile.Create(profileKeyValuesList);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return xmlprofile;
        }
        #endregion Methods
    }

}
