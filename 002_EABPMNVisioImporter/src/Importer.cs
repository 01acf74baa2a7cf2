/*
 * Imports Visio BPMN pages into an EA repository on a BackgroundWorker, reading tables that the
 * shared Globals instance already holds. DoImport passes each diagram row to BpmnImporter, which
 * creates or reuses an EA package and diagram, turns each shape row into an element with tagged
 * values and a placed diagram object, then adds connectors and routes their links from stored
 * points. Elements register under "PageName/ShapeName" keys in MShapeNameToEAID, and connectors,
 * embedded children and the final hyperlink pass resolve their ends through that map, so an
 * element must exist before anything that refers to it. When a sync drawing is open, each EA GUID
 * is also written into a guarded shape data cell on the matching Visio page or shape. Progress,
 * counters and a running summary reach the form through Invoke, and the Abort flag stops the loops
 * between items.
 */
using EABPMNVisioImporter.Common;
using static EABPMNVisioImporter.Common.Profile;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static EABPMNVisioImporter.Common.Globals;
using static EABPMNVisioImporter.Common.Session;
using Guid = System.Guid;
using Visio = Microsoft.Office.Interop.Visio;

namespace EABPMNVisioImporter
{
    /// <summary>
    /// Raises PropertyChanged for the progress properties so a bound view can follow ProgressValue,
    /// ProgressText and ProgresstxtSummary; the import itself starts as soon as the constructor
    /// runs.
    /// </summary>
    public class Importer : INotifyPropertyChanged
    {
        // Matches a braced GUID anywhere in a value.
        public static string GuidPattern = @"\{[0-9A-Fa-f\-]{36}\}";

        /// <summary>
        /// Shared import state: the element, diagram, connector, tag and diagram-object tables read
        /// here, plus the profile XML and the link point store written during the run.
        /// </summary>
        private Common.Globals gb;

        /// <summary>
        /// Checked after each element, connector and diagram; when true the current page returns
        /// null and DoImport returns. Progress sets it, and the completion handler clears it.
        /// </summary>
        public bool Abort;

        /// <summary>
        /// Copy of the gb.elementTable rows for the page being imported, replaced on each
        /// BpmnImporter call.
        /// </summary>
        public DataTable Singlepageelement;

        /// <summary>
        /// Running totals for the whole run. They are not reset per page, so although BpmnImporter
        /// sets the labels to 0 at the start of each page, the next row update shows the cumulative
        /// figures again. Connector outcomes are not added to these counters.
        /// </summary>
        private int ProcessedCount;
        private int SuccessCount;
        private int FailCount;
        private int SkipCount;

        /// <summary>
        /// _form only gets its Abort and Close buttons switched at the end; the per-item labels,
        /// bar and summary box live on Session.Cpg1.
        /// </summary>
        private EAProgressForm _form;
        private int progressValue;
        private string progressSummary;

        /// <summary>
        /// Set only when DoImport opens a sync drawing; DoWork saves and closes doc and quits
        /// visioApp afterwards whenever doc is not null.
        /// </summary>
        public Microsoft.Office.Interop.Visio.Document doc;
        public Microsoft.Office.Interop.Visio.Application visioApp;


        /// <summary>
        /// Prefix, either "Updating " or "Adding New ", set by the latest element or connector
        /// lookup and read by the summary line written straight after it; being static, it holds
        /// whichever lookup ran last.
        /// </summary>
        public static string CreateorUpdate;

        // Maps BPMN2 stereotype names (without the "BPMN2.0::" prefix) to the EA element type used when adding elements.
        public static Dictionary<string, string> BPMNElementTypes = new Dictionary<string, string>
        {
            { "StartEvent",        "Event" },
            { "IntermediateEvent", "Event" },
            { "EndEvent",          "Event" },
            { "Message",           "Class" },
            { "DataStore",         "Artifact" },
            { "DataObject",        "Artifact" },
            { "Pool",              "ActivityPartition" },
            { "Lane",              "ActivityPartition" },
            { "Activity",          "Activity" },
            { "TextAnnotation",    "Note" },
            { "Group",             "Boundary" },
            { "Gateway",           "Decision" },
        };

        /// <summary>
        /// Setting the value raises change notifications for both ProgressValue and ProgressText,
        /// because the text is derived from the same number.
        /// </summary>
        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                this.OnPropertyChanged("ProgressValue");
                this.OnPropertyChanged("ProgressText");
            }
        }
        public string ProgresstxtSummary
        {
            get { return progressSummary; }
            set
            {
                progressSummary = value;
                this.OnPropertyChanged("ProgresstxtSummary");
            }
        }
        public string ProgressText
        {
            // Formats the value as a percentage label, e.g. 42 gives "42 %".
            get { return string.Format("{0} %", progressValue); }
        }

        #region Constructor

        /// <summary>
        /// Replaced by a fresh instance in the constructor before any handler is attached.
        /// </summary>
        public BackgroundWorker Worker = new BackgroundWorker();

        /// <summary>
        /// Starting the worker here means construction begins the import at once, so gb must
        /// already hold its tables and the form must exist before an Importer is created. An
        /// exception while wiring up is logged and swallowed, leaving an instance that may not be
        /// running.
        /// </summary>
        public Importer(Common.Globals gb1, EAProgressForm form)
        {
            try
            {
                gb = gb1;
                _form = form;
                Worker = new BackgroundWorker();
                Worker.WorkerReportsProgress = true;
                Worker.DoWork += DoWork;
                Worker.RunWorkerAsync();
                Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Route points of the connector currently being created; BpmnImporter replaces the list
        /// with each connector's GbxYPoints before handing it on.
        /// </summary>
        private List<DiagramLink_double> xYPoints = new List<DiagramLink_double>();

        #endregion

        #region Event


        /// <summary>
        /// Runs when DoWork ends. With cancellation support on, the run is reported as aborted;
        /// otherwise the summary counts are logged and a completion message box is shown. In both
        /// cases Abort is disabled, Close enabled and the Abort flag cleared so a later run starts
        /// fresh.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Worker.WorkerSupportsCancellation)
            {
                _form.Invoke(new Action(() =>
                {
                    _form.buttonAbort.Enabled = false;
                    _form.buttonClose.Enabled = true;
                }));
                // A percentage of exactly 100 passes the cancellation check in Progress, so this
                // final update and its summary line still reach the form.
                Progress(100, "Aborted", ProgresstxtSummary + "\nAborted");
                ErrorLogs.ImportLog("Aborted");
                Abort = false;
            }
            else
            {
                if (_form != null && _form.IsHandleCreated && !_form.IsDisposed)
                {
                    _form.Invoke(new Action(() =>
                    {
                        _form.buttonAbort.Enabled = false;
                        _form.buttonClose.Enabled = true;
                    }));
                }

                var message = "Import Completed!";
                Progress(100, "Completed", ProgresstxtSummary + "\n" + message);
                EAVI.CallMessage(EAWordImporter.Session.ProductName, message, MessageBoxButtons.OK);
                ErrorLogs.ImportLog("Import Summary: Processed=" + ProcessedCount + " Success=" + SuccessCount + " Failed=" + FailCount + " Skipped=" + SkipCount);
                ErrorLogs.ImportLog("Completed");
                Abort = false;
            }
            // For sync runs the sync file is handed to OpenSyncDocument as BackUpPath for the
            // modal dialog, and both paths are cleared once it closes so a later run does not pick
            // them up.
            if (Globals.IsSynced)
            {
                EAWordImporter.Session.BackUpPath = EAWordImporter.Session.syncFilePath;
                EAWordImporter.OpenSyncDocument openSyncDocument = new EAWordImporter.OpenSyncDocument();
                openSyncDocument.ShowDialog();
                EAWordImporter.Session.BackUpPath = string.Empty;
                EAWordImporter.Session.syncFilePath = string.Empty;
            }
        }

        /// <summary>
        /// Background-thread body. DoImport catches its own errors, so the save, close and quit of
        /// an opened sync drawing still run after an abort or a logged failure.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DoImport();
                if (doc != null)
                {
                    doc.Save();
                    doc.Close();
                    visioApp.Quit();
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Imports every diagram row, then links elements through their Visio hyperlinks. The
        /// hyperlink pass comes last because an entry may point at a shape or diagram on any page,
        /// and both lookup maps are filled while pages are imported. Any exception ends the whole
        /// import and is logged; the cursor is reset in finally.
        /// </summary>
        public void DoImport()
        {
            try
            {
                EA.Diagram eADiagram = null;
                decimal count = new decimal();
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // For sync runs Visio is started without a window and the sync file is opened, so
                // GUIDs can be written back into its pages and shapes.
                if (Globals.IsSynced)
                {
                    // An invisible instance, so the sync drawing opens without showing a window.
                    visioApp = new Microsoft.Office.Interop.Visio.InvisibleApp();
                    doc = visioApp.Documents.Open(EAWordImporter.Session.syncFilePath);
                }

                // Elements and connectors each advance the bar, so the step is 100 divided by
                // their sum. For 8 items the step is 12.5; for 3 it is 33.333…, rounded to two
                // places through the "N2" string, giving 33.33. With no items the step is 0.
                int totalcount = (gb.elementTable != null ? gb.elementTable.Rows.Count : 0) + (gb.connList != null ? gb.connList.Count : 0);
                System.Threading.Thread.Sleep(2000);
                decimal incrementPercent = totalcount != 0 ? 100 / (decimal)totalcount : 0;
                incrementPercent = Convert.ToDecimal(incrementPercent.ToString("N2"));
                // Both maps are rebuilt for each run: shape keys of the form "PageName/ShapeName"
                // to element IDs, and diagram names to diagram IDs.
                MShapeNameToEAID = new Dictionary<string, int>();
                DiagramEAID = new Dictionary<string, int>();

                foreach (DataRow dr in gb.diagramTable.Rows)
                {
                    string diagramname = dr["Name"].ToString();
                    string diagramType = dr["Type"].ToString();
                    string eaGui = dr["EA GUID"].ToString();
                    string pageID = dr["VisioPageID"].ToString();

                    eADiagram = BpmnImporter(diagramname, diagramType, ref count, incrementPercent, eaGui, pageID);
                    if (eADiagram != null)
                    {
                        // Dictionary.Add throws on a second diagram with the same name; that lands
                        // in the outer catch and stops the remaining pages and the hyperlink pass.
                        DiagramEAID.Add(eADiagram.Name, eADiagram.DiagramID);
                    }
                    // An abort inside BpmnImporter makes it return null, and this check stops
                    // before the next page is started.
                    if (Abort)
                        return;

                }

                foreach (var rows in gb.elementTable.AsEnumerable().Where(rows => !string.IsNullOrEmpty(rows.Field<string>("HyperLink"))))
                {
                    string shapeName = rows["ShapeName"].ToString();
                    int eaid = FindEAID(rows["PageName"].ToString() + "/" + rows["ShapeName"].ToString());
                    EA.Element sourceEle = Repository.GetElementByID(eaid);
                    // The HyperLink cell is URL-unescaped and split on commas, and each entry is
                    // handled on its own.
                    foreach (var str in Uri.UnescapeDataString(rows["HyperLink"].ToString()).Split(',').ToList())
                    {
                        // An entry without a slash is a diagram name: splitting it returns the
                        // whole string, which matches itself. E.g. "Process" sets that diagram as
                        // the element's composite diagram, while "Page-1/Task 3" goes to the
                        // connector branch.
                        if (str.Split('/').FirstOrDefault() == str)//For Composite diagram
                        {
                            EA.Diagram hyperDiagram = Repository.GetDiagramByID(DiagramEAID[str]);
                            sourceEle.SetCompositeDiagram(hyperDiagram.DiagramGUID);
                            sourceEle.Update();
                        }
                        else
                        {
                            // The target shape key resolves through FindEAID; the connector is
                            // added on the source element as a ControlFlow with the SequenceFlow
                            // stereotype and a single space as its name.
                            int targetid = FindEAID(str);
                            EA.Connector conn = sourceEle.Connectors.AddNew(" ", "ControlFlow") as EA.Connector;
                            conn.SupplierID = targetid;
                            conn.ClientID = eaid;
                            conn.Stereotype = "BPMN2.0::SequenceFlow";
                            conn.Update();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                ErrorLogs.LogException(err);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Fetches the profile XML for the given name and, when it is not empty, reapplies its
        /// shape-to-type mapping to gb.elementTable. A null or empty name leaves ProfileXML empty
        /// and the table unchanged.
        /// </summary>
        public void LoadProfileValues(string selectedItm)
        {
            try
            {
                string sItem = string.Empty;
                sItem = selectedItm;
                var profileName = sItem != null ? sItem.ToString() : string.Empty;
                string profileData = string.Empty;
                if (profileName != string.Empty)
                {
                    profileData = CommonUtilities.GetProfileMetaDeta(profileName, string.Empty);
                }

                gb.ProfileXML = profileData;

                if (!string.IsNullOrEmpty(gb.ProfileXML))
                {
                    gb.elementTable = LoadElementTypeFromProfile(gb.ProfileXML, gb.elementTable);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Applies each profile mapping to rows whose ShapeName and page equal the mapping's,
        /// setting Type and a StereoType with the "BPMN2.0::" prefix added. The table is changed in
        /// place and also returned; after an error the partly updated table is returned.
        /// </summary>
        public DataTable LoadElementTypeFromProfile(string profileXml, DataTable dt)
        {
            try
            {
                ElementType element = new ElementType();

                var readData = element.Read(profileXml).Select(doc => doc).ToList();
                foreach (var mappData in readData)
                {
                    if (gb.elementTable != null)
                    {
                        // Quotes in names are doubled by EscapeFilterValue, so a name such as
                        // "it's done" keeps the filter expression valid.
                        DataRow[] results = dt.Select("ShapeName = '" + EscapeFilterValue(mappData.PropertyName) + "'and Pagename = '" + EscapeFilterValue(mappData.PageName) + "' ");

                        foreach (var dataRow in results)
                        {
                            string columnValue = dataRow["ShapeName"].ToString();
                            // Re-checks with ordinal string equality, since DataTable filter
                            // comparisons are case-insensitive by default.
                            if (mappData.PropertyName == columnValue)
                            {
                                dataRow["Type"] = mappData.ElementType1;
                                dataRow["StereoType"] = "BPMN2.0::" + mappData.Streotype;
                            }
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return dt;
            }
        }

        /// <summary>
        /// Searches a shape's sub-shapes depth first for one that gb.GetVisioShapeType recognises
        /// and reports its type and text through the refs. sMasterName is overwritten for every
        /// child examined, and break only leaves the level where the match was found, so the
        /// caller's loop resumes afterwards and later siblings can change both refs.
        /// </summary>
        public void GetSheetShape(Microsoft.Office.Interop.Visio.Shape shape, ref string sMasterName,  ref string eAElementName)
        {
            try
            {
                foreach (Shape subShape in shape.Shapes)
                {
                    sMasterName = gb.GetVisioShapeType(subShape);
                    if (string.IsNullOrEmpty(sMasterName))
                    {
                        GetSheetShape(subShape, ref sMasterName,  ref eAElementName);
                    }
                    else
                    {
                        eAElementName = subShape.Text;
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
        /// Rebuilds each link's route from the points saved for its connector in gb.Diaglink, sets
        /// the orthogonal rounded style, then refreshes, opens and saves the diagram. Links with no
        /// saved entry keep their route and style.
        /// </summary>
        public EA.Diagram DiagramLinkAlign(EA.Diagram eADiagram)
        {
            try
            {
                foreach (EA.DiagramLink Dlink in eADiagram.DiagramLinks)
                {
                    int conId = Dlink.ConnectorID;
                    var listValue = (from objrow in gb.Diaglink.AsEnumerable()
                                     where objrow.ConnectorID == conId
                                     select objrow).FirstOrDefault();

                    if (listValue != null)
                    {
                        List<DiagramLink_double> strXYprop = listValue.LinkXYProperties;

                        // A route is written only with at least two points. Points (10,20) and
                        // (30,40) build "10:20;30:40;", and the final separator is replaced by a
                        // comma, giving "10:20;30:40,".
                        if (strXYprop.Count > 1)
                        {
                            var nValue = new StringBuilder();
                            foreach (DiagramLink_double point in strXYprop)
                            {
                                nValue.Append(point.EAX).Append(':').Append(point.EAY).Append(';');
                            }

                            if (nValue.Length > 0)
                            {
                                nValue[nValue.Length - 1] = ',';
                                Dlink.Path = nValue.ToString();
                            }

                        }
                        Dlink.LineStyle = EA.LinkLineStyle.LineStyleOrthogonalRounded;
                        Dlink.Update();
                    }
                }
                // Opening and saving after the link updates stores the diagram with its new paths.
                eADiagram.Update();
                eADiagram.DiagramLinks.Refresh();
                Repository.OpenDiagram(eADiagram.DiagramID);
                Repository.SaveDiagram(eADiagram.DiagramID);

                return eADiagram;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return eADiagram;
            }
        }

        /// <summary>
        /// Cuts a displayed parent label down to a bare name, then looks for a package or element
        /// with that name under package and in Session.DocPackage, returning the GUID it also
        /// stores in Session.ObjectGuid. The recursive calls' results are not used; a match found
        /// deeper is reported only through Session.ObjectGuid, and when nothing matches the field's
        /// previous value is returned.
        /// </summary>
        public string DiagramParent_Package(string parentName, EA.Package package)
        {
            try
            {
                string[] nameVal = parentName.Split('\n');

                // Single-line example: "«Pool»Sales {x}" is cut after the closing guillemet to
                // "Sales {x}", then before the brace to "Sales ", and trimmed below to "Sales".
                // "A::B" splits on single colons into "A", "", "B" and keeps "B"; "Name:Type"
                // keeps "Name".
                if (nameVal.Length == 1)
                {
                    if (nameVal[0].Contains("»"))
                    {
                        parentName = parentName.Split('»')[1].ToString();
                    }

                    if (parentName.Contains("{"))
                    {
                        parentName = parentName.Split('{')[0].ToString().TrimStart('\n').TrimEnd('\n');
                    }

                    if (parentName.Contains("::"))
                    {
                        var parts = parentName.Split(':');
                        parentName = parts[parts.Length - 1].ToString();
                    }

                    if (parentName.Contains(":"))
                    {
                        parentName = parentName.Split(':')[0].ToString();
                    }
                }
                else if (nameVal.Length > 1)
                {
                    // For a multi-line label whose first line carries a stereotype, the second
                    // line is taken as the name, e.g. "«Lane»\nSales" gives "Sales"; without one
                    // the whole label is kept apart from any brace suffix.
                    if (nameVal[0].Contains("»"))
                    {
                        parentName = nameVal[1];
                    }

                    if (parentName.Contains("{"))
                    {
                        parentName = parentName.Split('{')[0].ToString().TrimStart('\n').TrimEnd('\n');
                    }
                }

                parentName = parentName.TrimStart(' ').TrimEnd(' ');

                foreach (EA.Package subPackage in package.Packages)
                {
                    if (subPackage.Name == parentName)
                    {
                        Session.ObjectGuid = subPackage.PackageGUID;
                        return Session.ObjectGuid;
                    }

                    if (subPackage.Elements.Count > 0)
                    {
                        foreach (EA.Element ele in subPackage.Elements)
                        {
                            if (ele.Name == parentName)
                            {
                                Session.ObjectGuid = ele.ElementGUID;
                                return Session.ObjectGuid;
                            }

                            DiagramParent_Element(parentName, ele);
                        }
                    }

                    DiagramParent_Package(parentName, subPackage);
                }

                // Top-level elements of the document package are checked after the sub-package
                // walk, so a direct match found above returns first.
                if (Session.DocPackage.Elements.Count > 0)
                {
                    foreach (EA.Element ele in Session.DocPackage.Elements)
                    {
                        if (ele.Name == parentName)
                        {
                            Session.ObjectGuid = ele.ElementGUID;
                            return Session.ObjectGuid;
                        }

                        DiagramParent_Element(parentName, ele);
                    }
                }


                return Session.ObjectGuid;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Depth-first search of an element's nested elements for one named packName; like
        /// DiagramParent_Package, it reports deeper matches only through Session.ObjectGuid and
        /// returns that field's current value when nothing matches.
        /// </summary>
        public string DiagramParent_Element(string packName, EA.Element element = null)
        {
            try
            {
                if (element.Elements.Count > 0)
                {
                    foreach (EA.Element subElement in element.Elements)
                    {
                        if (subElement.Name == packName)
                        {
                            Session.ObjectGuid = subElement.ElementGUID;
                            return Session.ObjectGuid;
                        }

                        DiagramParent_Element(packName, subElement);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

            return Session.ObjectGuid;
        }

        // Function to find the EA ID of the target element
        private int FindEAID(string shapeName)
        {
            // If the element is a swimlane, find the corresponding Pool/Lane element          
            if (shapeName.Contains("CFF Container"))
            {
                // The below will catch locked swimlanes, be them pools or lanes
                string swimlaneShape = gb.elementTable.AsEnumerable().Where(x => x["MasterName"].ToString().Contains("Pool / Lane") && x["parentName"].ToString() == shapeName.Split('/')[1]).Select(x => x["ShapeName"].ToString()).FirstOrDefault();
                // The shape part of the key is replaced with the ShapeName of the first Pool /
                // Lane row whose parentName is that container, so the container resolves to the
                // swimlane registered inside it; Replace swaps every occurrence of that text in
                // the key.
                shapeName = shapeName.Replace(shapeName.Split('/')[1], swimlaneShape);
            }
            // An empty or unregistered key gives 0, which callers treat as an end that was not
            // found.
            if (shapeName != string.Empty && MShapeNameToEAID.ContainsKey(shapeName))
            {
                return MShapeNameToEAID[shapeName];
            }
            return 0;
        }

        /// <summary>
        /// Doubles single quotes for DataTable.Select filters, e.g. it's becomes it''s; null
        /// becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Finds the Visio page whose NameU equals the given page ID and adds a guarded "EA GUID"
        /// shape data row to its page sheet. An existing row is left as it is, so a page that is
        /// already linked keeps its first GUID.
        /// </summary>
        public void CreateSyncDiagProper(string targetPageId, string diagGuid)
        {
            Page targetPage = null;
            foreach (Page page in this.doc.Pages)
            {
                if (page.NameU == targetPageId)
                {
                    targetPage = page;
                    break;
                }
            }
            Shape pageSheet = targetPage.PageSheet;
            var hasDiagAlready = false;
            try
            {
                // If reading the cell throws, the exception is logged and the row is treated as
                // absent, so it gets added below.
                hasDiagAlready = pageSheet.CellsU["Prop.EAGUID"] != null;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            if (!hasDiagAlready)
            {
                pageSheet.AddNamedRow((short)VisSectionIndices.visSectionProp, "EAGUID", (short)VisRowTags.visTagDefault);
                pageSheet.CellsU["Prop.EAGUID.Label"].FormulaU = "\"EA GUID\"";
                // GUARD keeps Visio from replacing the formula, so the stored GUID stays fixed on
                // the page.
                pageSheet.CellsU["Prop.EAGUID"].FormulaU = "=GUARD(\"" + diagGuid + "\")";
            }
        }

        /// <summary>
        /// Looks only at the top-level shapes of foreground pages named pagename, matching on
        /// shape.Name and stopping at the first hit. When no shape matches nothing is written, and
        /// when the shape already has the property its value is kept.
        /// </summary>
        public void CreateSyncShapeProper(string targetShapeUniqueId, string shapeGuid, string pagename)
        {
            Shape foundShape = null;

            // Search by Visio shape name, restricted to pages whose Name equals pagename.
            foreach (Page page in doc.Pages.Cast<Page>().Where(p => p.Name == pagename))
            {
                if (page.Background == 0)
                {
                    foreach (Shape shape in page.Shapes)
                    {
                        try
                        {
                            if (shape.Name == targetShapeUniqueId)
                            {
                                foundShape = shape;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                    }
                }
                if (foundShape != null) break;
            }

            if (foundShape == null)
                return;

            var hasShapeAlready = false;
            try
            {
                hasShapeAlready = foundShape.CellsU["Prop.EAGUID"] != null;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            if (!hasShapeAlready)
            {
                foundShape.AddNamedRow((short)VisSectionIndices.visSectionProp, "EAGUID", (short)VisRowTags.visTagDefault);
                foundShape.CellsU["Prop.EAGUID.Label"].FormulaU = "\"EA GUID\"";
                foundShape.CellsU["Prop.EAGUID"].FormulaU = "=GUARD(\"" + shapeGuid + "\")";
            }
        }

        /// <summary>
        /// Imports one Visio page into one EA diagram: finds or creates the diagram, creates each
        /// element row of the page, then its connectors, then routes the links. Returns null when
        /// aborted or when a connector step returns false, and then links are not routed; on an
        /// exception the diagram reached so far is returned. count carries the progress percentage
        /// across pages.
        /// </summary>
        public EA.Diagram BpmnImporter(string DiagName, string DiagType, ref decimal count, decimal incrementedvalue, string diagGuid1, string pageID)
        {
            EA.Package package = null;
            EA.Diagram eADiagram = null;
            try
            {

                // The four counter labels show 0 at the start of each page.
                Action action = new Action(() => { Session.Cpg1.labelProcessed.Text = "0"; });
                Session.Cpg1.labelProcessed.Invoke(action);
                Action action1 = new Action(() => { Session.Cpg1.labelSuccess.Text = "0"; });
                Session.Cpg1.labelSuccess.Invoke(action1);
                Action action2 = new Action(() => { Session.Cpg1.labelFail.Text = "0"; });
                Session.Cpg1.labelFail.Invoke(action2);
                Action action3 = new Action(() => { Session.Cpg1.labelSkip.Text = "0"; });
                Session.Cpg1.labelSkip.Invoke(action3);

                var elementCount = 0;

                // Only a braced GUID in the diagram row counts; a value without one gives an empty
                // string and a new diagram. A lookup that throws is treated as not found as well.
                string dgGuid = Regex.Match(diagGuid1, GuidPattern).Value;
                if (!string.IsNullOrEmpty(dgGuid))
                {
                    try { eADiagram = Repository.GetDiagramByGuid(dgGuid); }
                    catch { eADiagram = null; }
                }

                // A new diagram gets its own package, named after the page, under the document
                // package; an existing diagram is renamed to the page name and its package is
                // reused for the elements.
                if (eADiagram == null)
                {
                    package = DocPackage.Packages.AddNew(DiagName, "Package") as EA.Package;
                    package.Update();
                    eADiagram = package.Diagrams.AddNew(DiagName, DiagType) as EA.Diagram;
                }
                else
                {
                    eADiagram = Repository.GetDiagramByGuid(dgGuid);
                    eADiagram.Name = DiagName;
                    package = Repository.GetPackageByID(eADiagram.PackageID);
                }

                eADiagram.ShowDetails = 0;
                eADiagram.Update();
                // Read after Update: a new diagram has its GUID once it is stored.
                var dgGuid1 = eADiagram.DiagramGUID;

                // Stamp the diagram GUID onto the Visio page.
                if (Globals.IsSynced)
                {
                    CreateSyncDiagProper(pageID, dgGuid1);
                }

                Progress(0, DiagName, ProgresstxtSummary + "\n" + DiagName + " - Started importing");
                ErrorLogs.ImportLog(DiagName + " - Started importing");

                if (Abort)
                    return null;

                // A page with no rows in the element table is reported here, and elementCount then
                // stays 0.
                if (gb.elementTable == null || gb.elementTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "'").Count() == 0)
                {
                    Progress(0, "", ProgresstxtSummary + "\n No Objects were found in this diagram");
                    ErrorLogs.ImportLog("No Objects were found in this diagram");
                }
                else
                {
                    elementCount = gb.elementTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "'").Count();
                }

                // The profile mapping is reapplied for every page, before the rows are filtered
                // and copied.
                LoadProfileValues(Session.ProfileName);
                if (gb.elementTable != null)
                {
                    // Drop swimlane lists, separators and phase lists from the element table
                    gb.elementTable = gb.elementTable.AsEnumerable()
                        .Where(row =>
                        {
                            // MasterName is matched by substring, so any master whose name
                            // contains these words is dropped; the filtered table replaces
                            // gb.elementTable for later pages and for the hyperlink pass.
                            var masterName = row.Field<string>("MasterName");
                            return !masterName.Contains("Swimlane List")
                                && !masterName.Contains("Separator")
                                && !masterName.Contains("Phase List");
                        }).CopyToDataTable();
                    Action labTotal = new Action(() => { Session.Cpg1.labelTotal.Text = gb.elementTable.Rows.Count.ToString(); });
                    Session.Cpg1.labelTotal.Invoke(labTotal);

                    // Copy the rows of this page for the import
                    Singlepageelement = gb.elementTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "'").CopyToDataTable();

                    // CopyToDataTable above throws when no row matches, so a page without elements
                    // ends in the catch below and skips its connectors and link routing.
                    Singlepageelement = Singlepageelement.DefaultView.ToTable();
                    foreach (DataRow ele in Singlepageelement.Rows)
                    {
                        // elementCount starts at the page's row count and drops by one per row, so
                        // it stays above zero for every row of this page.
                        if (elementCount > 0)
                        {
                            string sMasterName = ele["MasterName"].ToString();
                            string originalName = ele["originalShapeName"].ToString();
                            string shapeName = ele["ShapeName"].ToString();
                            string elementName = ele["Name"].ToString();
                            string elementType = ele["Type"].ToString();
                            string stereotype = ele["StereoType"].ToString();
                            int cffContainer = Convert.ToInt32(ele["cffContainerValue"]);
                            string elementNote = ele["Note"].ToString();
                            string _uniqueGuid = ele["uniqueGuid"].ToString();
                            string dataRowPage = ele["PageName"].ToString();
                            string eaGuid = ele["EAGuid"].ToString();
                            string parentName = ele["parentName"].ToString().Trim('\'');
                            bool haveParent = Convert.ToBoolean(ele["haveParent"]);
                            count = count + incrementedvalue;

                            string uMappedShape = string.Empty;
                            string uMappedEleType = string.Empty;
                            string uMappedEleStereo = string.Empty;

                            // A row in the unmapped-shapes table for the same shape and page
                            // supplies a replacement type, stereotype and name, which
                            // BpmnCreateElement prefers over the row's own values.
                            if (Session.UnMappedData.Columns.Count > 0)
                            {
                                var eleRow = Session.UnMappedData.Select("[Shape Name] ='" + EscapeFilterValue(shapeName) + "' and [Page Name] = '" + EscapeFilterValue(dataRowPage) + "'");
                                if (eleRow.Length > 0)
                                {
                                    uMappedEleType = eleRow[0]["Object Type"].ToString();
                                    uMappedEleStereo = eleRow[0]["Stereotype"].ToString();
                                    uMappedShape = eleRow[0]["Shape Text"].ToString();
                                }
                            }

                            // Swimlane and phase lists are skipped, separators only when they
                            // carry a name, and CFF containers only when cffContainerValue is 1.
                            if (sMasterName != "Swimlane List" && sMasterName != "Phase List")
                            {
                                if (sMasterName != "Separator" || sMasterName == "Separator" && elementName != string.Empty)
                                {
                                    if (sMasterName != "CFF Container" || sMasterName == "CFF Container" && cffContainer != 1)
                                    {
                                        // Only import elements that are part of the diagram
                                        if (DiagName == dataRowPage)
                                        {
                                            EA.Element eaElement = BpmnCreateElement(ele, elementCount, package, DiagName, eADiagram, uMappedShape, uMappedEleType, uMappedEleStereo, gb.Doc.Colors, elementCount);

                                            if (eaElement != null)
                                            {
                                                // The GUID goes into the page copy;
                                                // Singlepageelement holds copied rows, so the row in
                                                // gb.elementTable keeps its previous EAGuid value.
                                                ele["EAGuid"] = eaElement.ElementGUID;
                                                string message = eaElement.Type;
                                                if (eaElement.Name != string.Empty)
                                                {
                                                    message = eaElement.Type + " - " + eaElement.Name;
                                                }

                                                // count can pass 100 because the step is rounded,
                                                // e.g. 6 items at 16.67 reach 100.02, so the bar
                                                // update is capped at 100 while the summary call
                                                // below passes the raw count.
                                                if (count > 100)
                                                    Progress(100, message, "");
                                                else
                                                    Progress(count, message, "");

                                                Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + message + " - Success");
                                                ErrorLogs.ImportLog(message + " - Success");

                                                SuccessCount += 1;
                                                if (Abort)
                                                    return null;
                                            }
                                            else
                                            {
                                                string message = shapeName;
                                                if (elementName != string.Empty)
                                                {
                                                    message = shapeName + " - " + elementName;
                                                }

                                                if (count > 100)
                                                    Progress(100, message, "");
                                                else
                                                    Progress(count, message, "");

                                                // A failed row counts as Skipped when neither its
                                                // own stereotype, with the "BPMN2.0::" prefix
                                                // removed, nor the unmapped table supplies one;
                                                // otherwise it counts as Failed. E.g. a bare
                                                // "BPMN2.0::" is Skipped.
                                                if (string.IsNullOrEmpty(stereotype.StartsWith("BPMN2.0::") ? stereotype.Substring("BPMN2.0::".Length) : stereotype) && string.IsNullOrEmpty(uMappedEleStereo))
                                                {
                                                    Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + message + " - Skipped");
                                                    ErrorLogs.ImportLog(message + " - Skipped due to no mapped stereotype");
                                                    SkipCount += 1;
                                                }
                                                else
                                                {
                                                    Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + message + " - Failed");
                                                    ErrorLogs.ImportLog(message + " - Failed");
                                                    FailCount += 1;
                                                }
                                                if (Abort)
                                                    return null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // These run for every row, including the rows filtered out above, so
                        // Processed counts all rows of the page.
                        elementCount -= 1;
                        ProcessedCount += 1;

                        Action labProcessed = new Action(() => { Session.Cpg1.labelProcessed.Text = ProcessedCount.ToString(); });
                        Session.Cpg1.labelProcessed.Invoke(labProcessed);

                        Action labSuccess = new Action(() => { Session.Cpg1.labelSuccess.Text = SuccessCount.ToString(); });
                        Session.Cpg1.labelSuccess.Invoke(labSuccess);

                        Action labFail = new Action(() => { Session.Cpg1.labelFail.Text = FailCount.ToString(); });
                        Session.Cpg1.labelFail.Invoke(labFail);

                        Action labSkip = new Action(() => { Session.Cpg1.labelSkip.Text = SkipCount.ToString(); });
                        Session.Cpg1.labelSkip.Invoke(labSkip);
                    }
                }

                if (gb.connList.Count != 0)
                {
                    // Connectors are created only after all elements of the page, because their
                    // ends resolve through MShapeNameToEAID.
                    foreach (ConnectorList connlist in gb.connList.Where(n => n.PageName == (DiagName ?? "")))
                    {
                        xYPoints = new List<DiagramLink_double>();
                        var pageName = connlist.PageName;
                        xYPoints = connlist.GbxYPoints;
                        if (DiagName == pageName)
                        {
                            if (!BpmnCreateConnectorCollection(connlist, eADiagram, xYPoints, ref count, ref incrementedvalue))
                            {
                                // False means an abort or an exception, and the page returns null
                                // before its links are routed.
                                return null;
                            }
                        }
                    }
                }

                // to adjust connectors to Align Link thats based on visio line
                eADiagram = DiagramLinkAlign(eADiagram);

                return eADiagram;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return eADiagram;
            }
        }


        // Add the EA-GUID user-data property to a single Visio shape and write the GUID value.
        private void AddEaGuidToShape(Shape shape, DataTable dt)
        {
            // Recurse into child shapes first so group children are covered
            if (shape.Type == (short)VisShapeTypes.visTypeGroup)
            {
                foreach (Shape child in shape.Shapes)
                    AddEaGuidToShape(child, dt);
            }

            var name = shape.NameU;

            // Look up the EA GUID from the data table
            var rows = dt.Select($"[ShapeName] = '{name.Replace("'", "''")}'");
            if (rows.Length == 0)
                return; // not an imported BPMN element

            string eaGuid = rows[0]["EA GUID"].ToString();

            if (!HasShapeDataProperty(shape))
            {
                shape.AddNamedRow((short)VisSectionIndices.visSectionProp, "EAGUID", (short)VisRowTags.visTagDefault);
                shape.CellsU["Prop.EAGUID.Label"].FormulaU = "\"EA GUID\"";
            }

            shape.CellsU["Prop.EAGUID"].FormulaU = "=GUARD(\"" + eaGuid + "\")";
            shape.CellsU["LockCustProp"].FormulaU = "TRUE";
        }

        private bool HasShapeDataProperty(Shape shape)
        {
            try { return shape.CellsU["Prop.EAGUID"] != null; } catch { return false; }
        }

        /// <summary>
        /// Creates or updates the EA element for one shape row, applies its tagged values,
        /// registers its shape key and places it on the diagram. Returns null when no element type
        /// can be derived or on an exception.
        /// </summary>
        private EA.Element BpmnCreateElement(DataRow ele, int overallCount, EA.Package package, string DiagName, EA.Diagram eADiagram, string unMappedText, string unMappedType, string unMappedStereo, Visio.Colors documentColours, int sequence)
        {
            try
            {
                EA.Element eaElement = null;
                string elementName = ele["Name"].ToString();
                string elementType = ele["Type"].ToString();
                string sPageName = ele["PageName"].ToString();
                string stereotype = ele["StereoType"].ToString();
                string shapeName = ele["ShapeName"].ToString();
                string _uniqueGuid = ele["uniqueGuid"].ToString();
                string sMasterName = ele["MasterName"].ToString();
                string elementNote = ele["Note"].ToString();
                string parentName = ele["parentName"].ToString().Trim('\'');
                bool haveParent = Convert.ToBoolean(ele["haveParent"]);
                string originalName = ele["originalShapeName"].ToString();
                int cffcontainer = Convert.ToInt32(ele["cffContainerValue"]);
                string eaGuid = Regex.Match(ele["EAGuid"].ToString(), GuidPattern).Value;
                string mappedType = string.Empty;

                // Values from the unmapped table win: shape text replaces the name, and when
                // either a type or a stereotype is given both replace the row's values, even if
                // one of them is empty.
                if (!string.IsNullOrEmpty(unMappedText))
                {
                    elementName = unMappedText;
                }

                if (unMappedType != string.Empty || unMappedStereo != string.Empty)
                {
                    mappedType = unMappedType;
                    stereotype = unMappedStereo;
                }

                if (!string.IsNullOrEmpty(mappedType))
                {
                    elementType = mappedType;
                }

                // Container for Pool or Lane
                if (sMasterName == "Pool / Lane" && cffcontainer == 1)
                {
                    stereotype = "BPMN2.0::Pool";
                    elementType = "Pool";
                }

                // The element is updated when the row's EAGuid holds a braced GUID that the
                // repository resolves; otherwise, or when the lookup throws, a new one is added.
                if (!string.IsNullOrEmpty(eaGuid))
                {
                    try { eaElement = EABPMNVisioImporter.Common.Session.Repository.GetElementByGuid(eaGuid); CreateorUpdate = "Updating "; } catch { eaElement = null; CreateorUpdate = "Adding New "; }
                }
                else
                {
                    eaElement = null;
                    CreateorUpdate = "Adding New ";
                }
                // Convert BPMN2 stereotype to EA metatype name for AddNew()
                if (stereotype.StartsWith("BPMN2.0::"))
                {
                    string stereotypeName = stereotype.Substring("BPMN2.0::".Length);
                    elementType = BPMNElementTypes.ContainsKey(stereotypeName) ? BPMNElementTypes[stereotypeName] : stereotypeName;
                }
                else
                {
                    elementType = stereotype;
                }

                if (!string.IsNullOrEmpty(elementType))
                {
                    EA.Element embeddedElement = null;
                    int parentEa;
                    // A child becomes an embedded element of its parent only when the parent's
                    // shape key is already registered, which needs the parent row earlier on the
                    // same page; otherwise it is added to the package.
                    if (haveParent && MShapeNameToEAID.TryGetValue(sPageName + "/" + parentName, out parentEa))
                    {
                        try { embeddedElement = EABPMNVisioImporter.Common.Session.Repository.GetElementByID(parentEa); } catch { embeddedElement = null; }
                    }

                    if (eaElement == null)
                    {
                        eaElement = embeddedElement == null ? package.Elements.AddNew(elementName, elementType) as EA.Element :
                            embeddedElement.EmbeddedElements.AddNew(elementName, elementType) as EA.Element;
                    }

                    eaElement.Name = string.IsNullOrEmpty(elementName) ? string.Empty : elementName;

                    eaElement.Stereotype = stereotype;

                    // Notes are written for Note elements even when empty, and for other types
                    // only when non-blank, so an empty cell leaves existing notes in place.
                    if (elementType == "Note" || !string.IsNullOrWhiteSpace(elementNote))
                        eaElement.Notes = elementNote ?? string.Empty;

                    eaElement.Update();

                    // Stamp the EA GUID onto the Visio shape.
                    if (Globals.IsSynced)
                    {
                        CreateSyncShapeProper(shapeName, eaElement.ElementGUID, sPageName);
                    }

                    // The row's uniqueGuid links the element row to its tag rows and its
                    // diagram-object rows.
                    foreach (DataRow dr in gb.eleTagTable.Select("uniqueGuid = '" + _uniqueGuid + "'"))
                    {
                        setElementTag(dr, _uniqueGuid, eaElement, sMasterName);
                    }

                    foreach (DataRow drDiagObj in gb.diaObjTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "' and uniqueGuid = '" + _uniqueGuid + "'"))
                    {
                        string pageNameProp = drDiagObj["PageName"].ToString();
                        string uniqueGuid = drDiagObj["uniqueGuid"].ToString();

                        if (pageNameProp == DiagName && uniqueGuid == _uniqueGuid)
                        {
                            string key = sPageName + "/" + shapeName;
                            // The key is registered only when a diagram-object row exists for this
                            // page, so a shape without one can be neither a connector end nor a
                            // parent.
                            MShapeNameToEAID[key] = eaElement.ElementID;

                            BpmnDiagramObject(drDiagObj, eADiagram, eaElement, shapeName, overallCount, elementType, documentColours, sequence);
                        }
                    }
                }

                return eaElement;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Creates one connector and reports it. Returns false only on an abort or an exception; a
        /// connector that could not be created still returns true, is written to the summary and
        /// log as Failed, and is not added to the counters.
        /// </summary>
        public bool BpmnCreateConnectorCollection(Common.Globals.ConnectorList connlist, EA.Diagram eADiagram, List<DiagramLink_double> xYPoints, ref decimal count, ref decimal incrementedvalue)
        {
            try
            {
                count = count + incrementedvalue;
                string conn = connlist.ConnectorName;
                string connType = connlist.ConnectorType;
                string failureReason = string.Empty;

                EA.Connector eaConnector = BpmnCreateConnector(eADiagram, connlist, xYPoints, ref failureReason);
                if (eaConnector != null)
                {
                    connlist.EAGuid = eaConnector.ConnectorGUID;

                    string message = eaConnector.Type;
                    if (eaConnector.Name != string.Empty)
                    {
                        message = eaConnector.Type + " - " + eaConnector.Name;
                    }

                    if (count > 100)
                        Progress(100, message, "");
                    else
                        Progress(count, message, "");

                    Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + message + " - Success");
                    ErrorLogs.ImportLog(message + " - Success");

                    if (Abort)
                        return false;
                }
                else
                {
                    string message = connType;
                    if (conn != string.Empty)
                    {
                        message = connType + " - " + conn;
                    }

                    if (count > 100)
                        Progress(100, message, "");
                    else
                        Progress(count, message, "");

                    string suffix = " - Failed";
                    if (!string.IsNullOrEmpty(failureReason))
                        suffix = " - Failed (" + failureReason + ")";

                    // This update moves the bar back to 0 until the next item sets it again.
                    Progress(0, string.Empty, ProgresstxtSummary + CreateorUpdate + message + suffix);
                    ErrorLogs.ImportLog(message + suffix);
                    if (Abort)
                        return false;
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
            return true;

        }

        /// <summary>
        /// Resolves both ends through FindEAID, maps the Visio connector type to an EA type, then
        /// creates or updates the connector on the source element, copies its tags and stores its
        /// route points for DiagramLinkAlign. failureReason is set only when an end's shape name is
        /// empty or an exception occurs; ends that have names but no registered element give null
        /// with an empty reason.
        /// </summary>
        private EA.Connector BpmnCreateConnector(EA.Diagram eADiagram, Common.Globals.ConnectorList connlist, List<DiagramLink_double> xYPoints, ref string failureReason)
        {
            EA.Connector eaConnector = null;
            try
            {
                string shapeName = connlist.ConnectorShapeName;
                string connName = connlist.ConnectorName;
                string connType = connlist.ConnectorType;
                string sourceShapeName = connlist.SourceShapeName;
                string targetShapeName = connlist.TargetShapeName;
                string steroType = connlist.SteroType;
                string pageName = connlist.PageName;
                string connuniqueGuid = connlist.ConnuniqueGuid;
                string connectorGuid = Regex.Match(connlist.EAGuid, GuidPattern).Value;
                int sourceId = FindEAID(pageName + "/" + sourceShapeName);
                int targetId = FindEAID(pageName + "/" + targetShapeName);

                if (sourceId != 0 && targetId != 0)
                {
                    // Sequence flow, dynamic connector and message flow become ControlFlow and
                    // association becomes Dependency, compared case-insensitively; any other type
                    // is logged and also becomes ControlFlow.
                    if (connType.ToLower() == "sequence flow")
                    {
                        connType = "ControlFlow";
                    }
                    else if (connType.ToLower() == "dynamic connector")
                    {
                        connType = "ControlFlow";
                    }
                    else if (connType.ToLower() == "association")
                    {
                        connType = "Dependency";
                    }
                    else if (connType.ToLower() == "message flow")
                    {
                        connType = "ControlFlow";
                    }
                    else
                    {
                        // Unknown connector type — log and default to ControlFlow rather than silently skipping
                        ErrorLogs.ImportLog("Unknown connector type '" + connType + "' defaulted to ControlFlow for connector '" + connName + "'");
                        connType = "ControlFlow";
                    }

                    // As with elements, a braced GUID that the repository resolves means update;
                    // anything else, including a lookup that throws, adds a new connector.
                    if (!string.IsNullOrEmpty(connectorGuid))
                    {
                        try { eaConnector = EABPMNVisioImporter.Common.Session.Repository.GetConnectorByGuid(connectorGuid); CreateorUpdate = "Updating "; } catch { eaConnector = null; CreateorUpdate = "Adding New "; }
                    }
                    else
                    {
                        eaConnector = null;
                        CreateorUpdate = "Adding New ";
                    }
                    EA.Element sourceEle = Repository.GetElementByID(sourceId);
                    if (eaConnector == null)
                    {
                        eaConnector = sourceEle.Connectors.AddNew(connName, connType) as EA.Connector;
                    }
                    // Ends, stereotype and update apply to reused connectors as well, so a
                    // re-import points them at the current source and target.
                    eaConnector.SupplierID = targetId;
                    eaConnector.ClientID = sourceId;
                    eaConnector.Stereotype = steroType;
                    eaConnector.Update();

                    if (Globals.IsSynced)
                    {
                        CreateSyncShapeProper(shapeName, eaConnector.ConnectorGUID, pageName);
                    }

                    if (gb.connTagTable != null)
                    {
                        foreach (DataRow dr in gb.connTagTable.Select("uniqueGuid = '" + connuniqueGuid + "'"))
                        {
                            setConnectorProperties(dr, connuniqueGuid, eaConnector);
                        }
                    }
                    // The points are stored under the connector ID, which is how DiagramLinkAlign
                    // finds them after all connectors of the page exist.
                    gb.AddConnectortoDiagramLink(eaConnector.ConnectorID, xYPoints);
                }
                else
                {
                    bool srcMissing = string.IsNullOrEmpty(sourceShapeName);
                    bool tgtMissing = string.IsNullOrEmpty(targetShapeName);
                    if (srcMissing && tgtMissing)
                        failureReason = "Source and Target element not found";
                    else if (srcMissing)
                        failureReason = "Source element not found";
                    else if (tgtMissing)
                        failureReason = "Target element not found";
                    ErrorLogs.ImportLog("Connector '" + connName + "' skipped: " + failureReason);
                }
            }
            catch (Exception ex)
            {
                failureReason = ex.Message;
                ErrorLogs.LogException(ex);
            }
            return eaConnector;
        }

        /// <summary>
        /// Places an element on the diagram at the row's rectangle, reusing the element's existing
        /// diagram object when there is one, and sets its style from the row's color and font
        /// strings.
        /// </summary>
        private EA.DiagramObject BpmnDiagramObject(DataRow diagObjRow, EA.Diagram eADiagram, EA.Element e, string eleshape, int overallCount, string ElementType, Visio.Colors documentColours, int sequence)
        {
            EA.DiagramObject d_obj = null;
            try
            {
                int left = Convert.ToInt32(diagObjRow["Left"]);
                int right = Convert.ToInt32(diagObjRow["Right"]);
                int top = Convert.ToInt32(diagObjRow["Top"]);
                int bottom = Convert.ToInt32(diagObjRow["Bottom"]);
                string sColor = diagObjRow["sColor"].ToString();
                string sFont = diagObjRow["sFont"].ToString();
                string sPageName = diagObjRow["PageName"].ToString();
                string uniqueGuid = diagObjRow["uniqueGuid"].ToString();
                string eType = e.Type;
                string eStey = e.Stereotype;

                // For type Synchronization, vertical connectors
                if (e.Type == "Synchronization")
                {
                    // Example: left 100, right 110, top 300, bottom 100 gives width 10 and height
                    // 200, so the synchronization element is set to subtype 1.
                    if (right - left < top - bottom) //bigger height than width?
                    {
                        e.Subtype = 1;
                        e.Update();
                    }
                }

                // Matching by ElementID keeps a re-imported page from getting a second object for
                // the same element.
                d_obj = eADiagram.DiagramObjects.Cast<EA.DiagramObject>().FirstOrDefault(o => o.ElementID == e.ElementID)
                    ?? eADiagram.DiagramObjects.AddNew("", "") as EA.DiagramObject;
                d_obj.ElementID = e.ElementID;

                string textColor = string.Empty;
                d_obj.top = top;
                d_obj.left = left;
                d_obj.right = right;
                d_obj.bottom = bottom;
                d_obj.Sequence = sequence;

                if (e.Type == "Boundary")
                {
                    // The style assignment further down replaces the whole string, so this rounded
                    // setting remains only for shapes skipped by that check.
                    d_obj.Style = d_obj.Style + "shape=rounded;";
                }

                string headerText = eType;

                if (eStey != string.Empty)
                {
                    headerText = eType + " «" + eStey + "»";
                }

                if (ElementType == "ObjectNode")
                {
                    textColor = @"HideIcon=0;LBL=CX=91:CY=15:OX=0:OY=0:HDN=0:BLD=0:ITA=0:UND=0:CLR=-1:ALN=1:ALT=0:ROT=0;";
                }

                // Swimlane, phase, separator and CFF container shapes keep their current style;
                // all others get the row's color and font, plus the label string for the
                // ObjectNode type.
                if (!eleshape.StartsWith("Swimlane") && !eleshape.StartsWith("Phase") && !eleshape.StartsWith("Separator") && !eleshape.StartsWith("CFF Container"))
                {
                    d_obj.Style = sColor + sFont + textColor;
                }

                d_obj.Update();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

            return d_obj;
        }

        /// <summary>
        /// Writes a tag row's value into a tagged value that already exists on the element; a tag
        /// name the element lacks is ignored. A documentation tag is stored as a memo, with the
        /// text in Notes.
        /// </summary>
        private void setElementTag(DataRow eleTagRow, string uniqueGuid, EA.Element e, string sMasterName)
        {
            try
            {
                string originalName = eleTagRow["originalShapeName"].ToString();
                string tagName = eleTagRow["TagName"].ToString();
                string tagVal = eleTagRow["TagValue"].ToString();

                if (eleTagRow["uniqueGuid"].ToString() == uniqueGuid)
                {
                    EA.TaggedValue ETag = e.TaggedValuesEx.GetByName(tagName);// Get the tagged value object for updating the tagged value

                    if (ETag != null)
                    {
                        if (tagName == "documentation")
                        {
                            ETag.Value = "<memo>";
                            ETag.Notes = tagVal;
                        }
                        else
                        {
                            ETag.Value = tagVal;
                        }

                        ETag.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Applies one connector tag row. For sequence flow and dynamic connector rows the value
        /// goes into an existing conditionType tag; for associations, Direction None, One and Both
        /// map to Unspecified, Source -&gt; Destination and Bi-Directional. A Documentation row
        /// fills the documentation memo in any case.
        /// </summary>
        public void setConnectorProperties(DataRow connTagRow, string ConnuniqueGuid, EA.Connector con)
        {
            try
            {
                string _ConnuniqueGuid = connTagRow["uniqueGuid"].ToString();
                string connType = connTagRow["ConnectorType"].ToString();
                string sConnTagName = connTagRow["ConnectorTagName"].ToString();
                string sConnTagValue = connTagRow["ConnectorTagValue"].ToString();

                if (_ConnuniqueGuid == ConnuniqueGuid)
                {
                    switch (connType)
                    {
                        case "Sequence Flow":
                        case "Dynamic Connector":
                            EA.ConnectorTag CTag = con.TaggedValues.GetByName("conditionType");
                            if (CTag != null)
                            {
                                CTag.Value = sConnTagValue;
                                CTag.Update();
                            }
                            break;

                        case "Association":
                            if (sConnTagName == "Direction" && sConnTagValue == "None")
                                con.Direction = "Unspecified";
                            else if (sConnTagName == "Direction" && sConnTagValue == "One")
                                con.Direction = "Source -> Destination";
                            else if (sConnTagName == "Direction" && sConnTagValue == "Both")
                                con.Direction = "Bi-Directional";
                            break;
                    }

                    if (sConnTagName == "Documentation")
                    {
                        EA.ConnectorTag ETag = con.TaggedValues.GetByName("documentation");
                        if (ETag != null)
                        {
                            ETag.Value = "<memo>";
                            ETag.Notes = sConnTagValue;
                            ETag.Update();
                        }
                    }

                    con.Update();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

        }

        #endregion

        #region Exposed Property Procedures

        /// <summary>
        /// Reports one step. With cancellation support on, any call below 100 sets Abort and
        /// returns without updating, which is how the loops learn to stop. Otherwise it updates the
        /// bound value and the bar, capped at the bar's maximum, and appends a non-empty summary
        /// line on the UI thread.
        /// </summary>
        private void Progress(decimal percentage, string text, string summary = "")
        {
            if (Worker.WorkerSupportsCancellation && percentage != 100)
            {
                Abort = true;
                return;
            }

            // Convert.ToInt32 rounds to the nearest integer with ties to even, e.g. 12.5 gives 12
            // and 37.5 gives 38.
            int progressVal = Convert.ToInt32(percentage);
            ProgressValue = progressVal;

            // Clamp to the progress bar's maximum
            Action action = new Action(() =>
            {
                var pb = Session.Cpg1.progressBar1;
                if (pb != null)
                    pb.Value = Math.Min(pb.Maximum, progressVal);
            });
            // Invoke marshals the update onto the UI thread when called from the worker; a call
            // already on the UI thread runs inline.
            if (Session.Cpg1.progressBar1.InvokeRequired)
                Session.Cpg1.progressBar1.Invoke(action);
            else
                action();

            if (!string.IsNullOrEmpty(summary))
            {
                Action action1 = new Action((() =>
                {
                    Session.Cpg1.RtxtSummary.AppendText(summary + Environment.NewLine);
                    Session.Cpg1.RtxtSummary.ScrollToCaret();
                }));
                if (Session.Cpg1.RtxtSummary.InvokeRequired)
                    Session.Cpg1.RtxtSummary.Invoke(action1);
                else
                    action1();
                // Each summary line adds a 375 ms pause on the calling thread, so a run with 200
                // reported items spends about 75 seconds waiting here.
                System.Threading.Thread.Sleep(375);
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property when a handler is attached; it runs on the
        /// calling thread, which during the import is the worker thread.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
