using EAObdatoVisioImporter.Model;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using static EAObdatoVisioImporter.Common.Globals;

namespace EAObdatoVisioImporter.Common
{
    /// <summary>
    /// Raises PropertyChanged for ProgressValue and ProgresstxtSummary; the four counters below
    /// belong to the instance and keep running totals across every diagram of one import.
    /// </summary>
    public class Importer : INotifyPropertyChanged
    {
        Globals gb;
        /// <summary>
        /// Set to true by Progress when WorkerSupportsCancellation is true; element, connector and
        /// diagram loops check it after their Progress calls and return early. Both completion
        /// branches reset it to false.
        /// </summary>
        public bool Abort;
        /// <summary>
        /// Incremented once for every row of each page's element table, whether or not an element
        /// was created.
        /// </summary>
        private int ProcessedCount = 0;
        /// <summary>
        /// Counts created or updated elements only; connector outcomes are logged but never
        /// counted.
        /// </summary>
        private int SuccessCount = 0;
        /// <summary>
        /// Counts elements whose row or unmapped data carried a stereotype but for which
        /// BpmnCreateElement returned null.
        /// </summary>
        private int FailCount = 0;
        /// <summary>
        /// Counts elements returning null when neither the row nor the unmapped data supplied a
        /// stereotype.
        /// </summary>
        private int SkipCount = 0;
        EAProgressForm _form;
        /// <summary>
        /// Opened only by DoImport when Globals.IsSynced is true; CreateSyncDiagProper and
        /// CreateSyncShapeProper enumerate its pages, so they are only called under that same flag.
        /// </summary>
        public Microsoft.Office.Interop.Visio.Document doc;
        public Microsoft.Office.Interop.Visio.Application visioApp;
        int progressValue;
        /// <summary>
        /// Set to "Updating " or "Adding New " by BpmnCreateElement and BpmnCreateConnector and
        /// read right after to prefix the summary line; being static, every Importer instance
        /// shares it.
        /// </summary>
        public static string CreateorUpdate;
        string progressSummary;
        /// <summary>
        /// Replaced for each diagram with a copy of the filtered element rows of that page.
        /// </summary>
        public DataTable Singlepageelement;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Matches a braced run of exactly 36 hex digits or hyphens, so
        /// "x{12345678-1234-1234-1234-123456789ABC}y" yields the braced part.
        /// Regex.Match(...).Value is an empty string when nothing matches, which callers read as no
        /// existing repository item.
        /// </summary>
        public static string GuidPattern = @"\{[0-9A-Fa-f\-]{36}\}";

        // Maps BPMN 2.0 stereotype names to EA element types
        public static Dictionary<string, string> BPMNElementTypes = new Dictionary<string, string>
        {
            { "StartEvent", "Event" },
            { "IntermediateEvent", "Event" },
            { "EndEvent", "Event" },
            { "Message", "Class" },
            { "DataStore", "Artifact" },
            { "DataObject", "Artifact" },
            { "Pool", "ActivityPartition" },
            { "Lane", "ActivityPartition" },
            { "Activity", "Activity" },
            { "TextAnnotation", "Note" },
            { "Group", "Boundary" },
            { "Gateway", "Decision" }
        };

        /// <summary>
        /// Setting the value also raises a change for the name ProgressText, so bindings on either
        /// name refresh together.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                this.progressValue = value;
                OnPropertyChanged("ProgressValue");
                OnPropertyChanged("ProgressText");
            }
        }

        /// <summary>
        /// Within this class it is only read: callers pass ProgresstxtSummary plus a new line as
        /// the summary argument of Progress, which appends that text to RtxtSummary.
        /// </summary>
        public string ProgresstxtSummary
        {
            get
            {
                return progressSummary;
            }
            set
            {
                progressSummary = value;
                OnPropertyChanged("ProgresstxtSummary");
            }
        }

        /// <summary>
        /// The initializer's worker is replaced in the constructor before any handler is attached.
        /// </summary>
        public BackgroundWorker Worker = new BackgroundWorker();
        /// <summary>
        /// Reassigned for each connector in BpmnImporter to that connector's GbxYPoints list.
        /// </summary>
        List<DiagramLink_double> xYPoints = new List<DiagramLink_double>();
        /// <summary>
        /// Constructing an Importer starts the import at once, so gb and the form must be fully
        /// prepared before this call.
        /// </summary>
        public Importer(Globals gb1, EAProgressForm form)
        {
            try
            {
                gb = gb1;
                _form = form;
                Worker = new BackgroundWorker();
                Worker.WorkerReportsProgress = true;
                Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(DoWork);
                // DoWork runs on a thread-pool thread, which is why every UI update in this class
                // goes through Invoke.
                Worker.RunWorkerAsync();
                Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            }
            catch (Exception ex)
            {
                // A failure while wiring the worker is only logged; the instance then exists
                // without running an import.
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Runs the whole import and, if a synced Visio document was opened, saves and closes it
        /// and quits the hidden Visio instance; this also happens after an abort, since DoImport
        /// simply returns.
        /// </summary>
        private void DoWork(Object sender, DoWorkEventArgs e)
        {
            try
            {
                DoImport();
                // doc is non-null only when DoImport opened the sync file, so unsynced imports
                // skip the save.
                if(doc!=null)
                {
                    doc.Save();
                    doc.Close();
                    visioApp.Quit();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the completed handler runs its normal
                // branches rather than seeing an error.
                ErrorLogs.LogException(ex);
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The branch is chosen by WorkerSupportsCancellation, not by Abort or the event
            // arguments: when that property is true the run is reported as aborted.
            if (Worker.WorkerSupportsCancellation == true)
            {
                // Invoke marshals the button changes onto the form's own thread.
                _form.Invoke(new Action(() =>
                {
                    _form.buttonAbort.Enabled = false;
                    _form.buttonClose.Enabled = true;
                }));
                // Passing 100 lets this call through the early return in Progress, which exempts
                // exactly that percentage.
                Progress(100M, "Aborted", ProgresstxtSummary + "\n"+ "Aborted");
                ErrorLogs.ImportLog("Aborted");
                Abort = false;
            }
            else
            {
                // Invoke on a form without a live handle throws, so the buttons are only touched
                // while the form is still open.
                if (_form != null && _form.IsHandleCreated && !_form.IsDisposed)
                {
                    _form.Invoke(new Action(() =>
                    {
                        _form.buttonAbort.Enabled = false;
                        _form.buttonClose.Enabled = true;
                    }));
                }
                string sMessage = @"Import Completed!";
                Progress(100M, "Completed", ProgresstxtSummary + "\n" + sMessage);
                EAVI.CallMessage(sMessage, LanguageUtilities.GetStringValue("OPEN_SYNC_DOC"), MessageBoxButtons.OK);
                // The totals cover every diagram of this run, because the counters are never reset
                // between diagrams.
                ErrorLogs.ImportLog("Import Summary: Processed=" + ProcessedCount + " Success=" + SuccessCount + " Failed=" + FailCount + " Skipped=" + SkipCount);
                ErrorLogs.ImportLog("Completed");
                Abort = false;
            }
            // Runs after either branch: for a synced import the sync file path becomes the backup
            // path and the OpenSyncDocument dialog is shown modally.
            if (Globals.IsSynced)
            {
                Session.BackUpPath = Session.syncFilePath;
                EAWordImporter.OpenSyncDocument open = new EAWordImporter.OpenSyncDocument();
                open.ShowDialog();
            }
        }

        /// <summary>
        /// Converts the percentage with Convert.ToInt32, which rounds half to even, so 37.6 shows
        /// 38 and 2.5 shows 2; the bar value is then capped at its Maximum.
        /// </summary>
        void Progress(decimal percentage, string text, string summary = "")
        {
            // With WorkerSupportsCancellation set, every call except one at exactly 100 only
            // raises Abort and returns, leaving the UI untouched; callers look at Abort right
            // after.
            if (Worker.WorkerSupportsCancellation == true && percentage != 100)
            {
                Abort = true;
                return;
            }
            // ProgressValue is set on the calling thread, so PropertyChanged handlers run on the
            // worker thread during an import.
            var progressVal = Convert.ToInt32(percentage);
            ProgressValue = progressVal;
            Action a = () =>
           {
               var pb = Session.Profrom.progressBar1;
               if (pb != null)
               {
                   // Math.Min keeps the bar within range when accumulated counts pass 100, for
                   // example 100.03 after seven steps of 14.29.
                   pb.Value = Math.Min(pb.Maximum, progressVal);
               }
           };
            // The InvokeRequired check lets Progress run both from the worker thread and from the
            // UI thread, as the completed handler does.
            if (Session.Profrom.progressBar1.InvokeRequired)
            {
                Session.Profrom.progressBar1.Invoke(a);
            }
            else
            {
                a();
            }
            // Calls with an empty summary update only the bar.
            if (!string.IsNullOrEmpty(summary))
            {
                Action a1 = () =>
                {
                    Session.Profrom.RtxtSummary.AppendText(summary + Environment.NewLine);
                    Session.Profrom.RtxtSummary.ScrollToCaret();
                };
                if (Session.Profrom.RtxtSummary.InvokeRequired)
                {
                    Session.Profrom.RtxtSummary.Invoke(a1);
                }
                else
                {
                    a1();
                }
                // Each summary line pauses the worker 375 ms, so a page with 40 summarised
                // elements spends at least 15 seconds sleeping.
                Thread.Sleep(375);
            }
        }

        /// <summary>
        /// Imports every diagram row in order, then resolves hyperlinks once all diagrams and
        /// elements exist, since hyperlink targets may sit on any page.
        /// </summary>
        public void DoImport()
        {
            try
            {
                EA.Diagram eADiagram;
                decimal count = 0;
                // The wait cursor set here is restored in the finally block on every exit path,
                // including early returns.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;


                if (Globals.IsSynced)
                {
                    // Starts a hidden Visio instance so the repository GUIDs can be written into the
                    // shapes without showing a window.
                    visioApp = new Microsoft.Office.Interop.Visio.InvisibleApp();
                    // Opening the sync file here makes doc non-null, which also tells DoWork to
                    // save and close it afterwards.
                    doc = visioApp.Documents.Open(Session.syncFilePath);
                }
                // Total work counts element rows plus connectors over all pages: 30 rows and 20
                // connectors give 50 and an increment of 2.00 per item.
                int totalcount = 0;
                if (gb.elementTable != null)
                    totalcount += gb.elementTable.Rows.Count;
                if (gb.connList != null)
                    totalcount += gb.connList.Count;
                Thread.Sleep(2000);
                // With nothing to import the increment is 0, avoiding a division by zero.
                decimal incrementedvalue = totalcount != 0 ? 100M / totalcount : 0;
                // Rounds the step to two decimals by formatting and parsing in the current
                // culture: 100/3 becomes 33.33 and 100/7 becomes 14.29, so accumulated counts can
                // end slightly under or over 100.
                incrementedvalue=Convert.ToDecimal(incrementedvalue.ToString("N2"));
                // Both maps start empty for each run; BpmnCreateElement fills the shape map and
                // the diagram loop below fills the diagram map.
                Session.MShapeNameToEAID = new Dictionary<string, int>();
                Session.DiagramEAID = new Dictionary<string, int>();

                //Create BPMN diagrams
                foreach (DataRow dr in gb.diagramTable.Rows)
                {
                    string diagName = dr["Name"].ToString();
                    string diagmguid = dr["EA GUID"].ToString();
                    string pageID = dr["VisioPageID"].ToString();
                    // count is passed by reference, so the percentage keeps rising across diagrams
                    // instead of restarting at zero.
                    eADiagram = BpmnImporter(diagName, ref count, incrementedvalue, diagmguid, pageID);
                    if (eADiagram != null)
                    {
                        // Dictionary.Add throws on a repeated diagram name; the outer catch then
                        // logs it and ends the import, skipping the hyperlink pass.
                        Session.DiagramEAID.Add(eADiagram.Name, eADiagram.DiagramID);
                    }
                    // An abort during any diagram stops the remaining diagrams and the hyperlink
                    // pass.
                    if (Abort)
                    {
                        return;
                    }
                }
                //Hyperlink
                foreach (DataRow hyprLink in gb.elementTable.AsEnumerable().Where(rows => !String.IsNullOrEmpty((rows).Field<string>("HyperLink")) ))
                {
                    // Only element rows with a non-empty HyperLink value reach this loop.
                    var shapeName = hyprLink["ShapeName"].ToString();
                    string sName1;
                    EA.Element eaObj;
                    int sourceID, targetID;
                    var pagename = hyprLink["PageName"].ToString();
                    // Uses the same "page/shape" key format that BpmnCreateElement registers, so a
                    // source is found only if its element got a diagram object.
                    sName1 = pagename + "/" + shapeName;
                    sourceID = FindEAID(sName1);
                    if (sourceID == 0)
                    {
                        ErrorLogs.ImportLog("Hyperlink skipped: source element '" + sName1 + "' not found in EA");
                        continue;
                    }

                    eaObj = Session.Repository.GetElementByID(sourceID);

                    // The stored value is URL-decoded and split on commas:
                    // "Page%202,Page%201/Task" gives the targets "Page 2" and "Page 1/Task".
                    foreach (var hL in Uri.UnescapeDataString(hyprLink["HyperLink"].ToString()).Split(',').ToList())
                    {
                        try
                        {
                            // A target without '/' is taken as a diagram name and becomes the
                            // element's composite diagram; a target with '/' is taken as a
                            // "page/shape" key and gets a sequence-flow connector from the source.
                            // An empty target has no '/' and is skipped as an unknown diagram.
                            if (hL.Split('/').FirstOrDefault() == hL)
                            {
                                if (!Session.DiagramEAID.ContainsKey(hL))
                                {
                                    ErrorLogs.ImportLog("Hyperlink skipped: diagram target '" + hL + "' not found in DiagramEAID");
                                    continue;
                                }
                                EA.Diagram targetDiagram = Session.Repository.GetDiagramByID(Session.DiagramEAID[hL]);
                                if (targetDiagram == null)
                                {
                                    ErrorLogs.ImportLog("Hyperlink skipped: diagram for target '" + hL + "' returned null from EA");
                                    continue;
                                }
                                // Links the element to the target diagram by GUID; Update persists
                                // the change.
                                eaObj.SetCompositeDiagram(targetDiagram.DiagramGUID);
                                eaObj.Update();
                            }
                            else
                            {
                                targetID = FindEAID(hL);
                                if (targetID == 0)
                                {
                                    ErrorLogs.ImportLog("Hyperlink skipped: target element '" + hL + "' not found in EA");
                                    continue;
                                }
                                // Added to the source element's connectors with a single-space
                                // name; client is the source and supplier the target.
                                EA.Connector targetCon = (EA.Connector)eaObj.Connectors.AddNew(" ", "ControlFlow");
                                targetCon.SupplierID = targetID;
                                targetCon.ClientID = sourceID;
                                targetCon.Stereotype = "BPMN2.0::SequenceFlow";
                                targetCon.Update();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure is logged per target, so the remaining targets of the same
                            // hyperlink are still tried.
                            ErrorLogs.ImportLog("Hyperlink processing failed for target '" + hL + "': " + ex.Message);
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Any error outside the per-target try ends the whole import after logging.
                ErrorLogs.LogException(ex);
                return;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads the profile named by selectedItm and applies its element types to gb.elementTable;
        /// a null or empty name stores an empty profile and leaves the table unchanged.
        /// BpmnImporter calls this for every diagram, so the profile is reread and reapplied each
        /// time.
        /// </summary>
        public void LoadProfileValues(string selectedItm)
        {
            try
            {
                string item = string.Empty;
                item = selectedItm;
                string ProName = item != null ? item.ToString() : string.Empty;
                string ProfileXml = String.Empty;
                if (ProName != string.Empty)
                {
                    ProfileXml = CommonUtilities.GetProfileMetaDeta(ProName, String.Empty);
                }
                gb.ProfileXML = ProfileXml;
                if (!String.IsNullOrEmpty(gb.ProfileXML))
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
        /// For each profile entry, finds rows with the same ShapeName and PageName and overwrites
        /// Type and StereoType; an entry with Streotype "Activity" stores "BPMN2.0::Activity".
        /// Returns the same table object, also when an exception stops the loop part way, keeping
        /// the rows already changed.
        /// </summary>
        public DataTable LoadElementTypeFromProfile(string profileXml, DataTable dt)
        {
            try
            {
                Profile.ElementType elementType = new Profile.ElementType();
                foreach (Profile.ElementType doc in elementType.Read(profileXml).Select(doc => doc).ToList())
                {
                    if (gb.elementTable != null)
                    {
                        // Quotes in names are doubled for the filter syntax, so "Order's Task" is
                        // searched as 'Order''s Task'.
                        DataRow[] rows = dt.Select("ShapeName = '" + EscapeFilterValue(doc.PropertyName) + "'and Pagename = '" + EscapeFilterValue(doc.PageName) + "' ");
                        foreach (DataRow p in rows)
                        {
                            string shapename = p["ShapeName"].ToString();
                            // Select compares strings case-insensitively when the table's
                            // CaseSensitive is false, its default; this exact comparison keeps
                            // only rows whose shape name matches in case too.
                            if (doc.PropertyName == shapename)
                            {
                                p["Type"] = doc.ElementType1;
                                p["StereoType"] = "BPMN2.0::" + doc.Streotype;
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
        /// Doubles single quotes for DataTable filter strings; a null input returns null.
        /// </summary>
        static string EscapeFilterValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Looks up a "page/shape" key in Session.MShapeNameToEAID; callers treat the 0 returned
        /// for an empty or unknown key as not found.
        /// </summary>
        int FindEAID(string shapeName)
        {
            if (shapeName != string.Empty)
            {
                if (Session.MShapeNameToEAID.ContainsKey(shapeName))
                    return Session.MShapeNameToEAID[shapeName];
            }
            return 0;
        }
        /// <summary>
        /// Imports one page: finds or creates its diagram, creates the page's elements, then its
        /// connectors, then applies link paths. Returns null on abort or connector failure, which
        /// keeps DoImport from registering the diagram name.
        /// </summary>
        public EA.Diagram BpmnImporter(string DiagName, ref decimal count, decimal incrementedvalue, string diagGuid1, string pageID)
        {
            EA.Package eAPackage = null;
            EA.Diagram eADiagram = null;
            try
            {
                ErrorLogs.ImportLog("BPMN Import Started : " + DiagName);
                // Labels are set to "0" at the start of each diagram, but the counters keep their
                // totals, so the first row update shows the running totals again.
                Action action0 = () => { Session.Profrom.labelProcessed.Text = "0"; };
                Session.Profrom.labelProcessed.Invoke(action0);
                Action action1 = () => { Session.Profrom.labelSuccess.Text = "0"; };
                Session.Profrom.labelSuccess.Invoke(action1);
                Action action2 = () => { Session.Profrom.labelFail.Text = "0"; };
                Session.Profrom.labelFail.Invoke(action2);
                Action action3 = () => { Session.Profrom.labelSkip.Text = "0"; };
                Session.Profrom.labelSkip.Invoke(action3);

                // Keeps only the braced GUID from the EA GUID column; an empty result means the
                // page has no stored diagram.
                string diagGuid = Regex.Match(diagGuid1, GuidPattern).Value;
                int elementcount = 0;

                // Use existing diagram if guid found
                if (!string.IsNullOrEmpty(diagGuid))
                {
                    try
                    {
                        // A throw from the lookup is treated like not found, leading to a new
                        // package and diagram.
                        eADiagram = Session.Repository.GetDiagramByGuid(diagGuid);
                        ErrorLogs.ImportLog("Existing Diagram Found : " + diagGuid);
                    }
                    catch
                    {
                        eADiagram = null;
                    }
                }

                if (eADiagram == null)
                {
                    ErrorLogs.ImportLog("Creating new Package & Diagram : " + eADiagram?.ToString());
                    // New diagrams get their own package, named after the page, under
                    // Session.DocPackage; Update persists the package before its Diagrams
                    // collection is used.
                    eAPackage = (EA.Package)Session.DocPackage.Packages.AddNew(DiagName, "Package");
                    eAPackage.Update();
                    eADiagram = (EA.Diagram)eAPackage.Diagrams.AddNew(DiagName, "BPMN2.0::Business Process");
                }
                else
                {
                    // An existing diagram is renamed to the current page name and its own package
                    // is used, so new elements land beside it.
                    eADiagram = Session.Repository.GetDiagramByGuid(diagGuid);
                    eADiagram.Name = DiagName;
                    eAPackage = Session.Repository.GetPackageByID(eADiagram.PackageID);
                }
                eADiagram.ShowDetails = 0;
                eADiagram.Update();
                if(Globals.IsSynced)
                {
                    // Writes the diagram GUID into the Visio page whose universal name equals
                    // pageID. If no such page exists, the resulting exception is caught below and
                    // the page's elements and connectors are not imported.
                    CreateSyncDiagProper(pageID, eADiagram.DiagramGUID);
                }


                // With WorkerSupportsCancellation set, this 0% call raises Abort, and the check
                // below returns before any element is created.
                Progress(0, DiagName, ProgresstxtSummary + "\n" + DiagName + " - Started importing");
                ErrorLogs.ImportLog(DiagName + " - Started importing");
                if (Abort)
                {
                    return null;
                }
            
                // A page without rows only logs a message; elementcount stays 0, so the row loop
                // creates nothing.
                if (gb.elementTable == null || gb.elementTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "'").Count() == 0)
                {
                    Progress(0, "", ProgresstxtSummary + "\n No Objects were found in this diagram");
                    ErrorLogs.ImportLog("No Objects were found in this diagram");
                }
                else
                {
                    // elementcount is taken before the master filter below, so it is at least the
                    // number of rows left afterwards.
                    elementcount = (gb.elementTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "'")).Count();
                }
                LoadProfileValues(Session.ProfileName);

                if (gb.elementTable != null)
                {
                    // Drops rows whose MasterName contains "Swimlane List", "Separator" or "Phase
                    // List" from the whole table, not only this page. CopyToDataTable throws when
                    // no rows remain, which the catch turns into returning the diagram without
                    // elements or connectors.
                    gb.elementTable = gb.elementTable.AsEnumerable().Where(row =>
                    {
                        var masterName = row.Field<string>("MasterName");
                        return !masterName.Contains("Swimlane List") &&
                               !masterName.Contains("Separator") &&
                               !masterName.Contains("Phase List");
                    }).CopyToDataTable();
                    // The total label shows the filtered row count of all pages, not of this page.
                    Action actiontotal = () => { Session.Profrom.labelTotal.Text = gb.elementTable.Rows.Count.ToString(); };
                    Session.Profrom.labelTotal.Invoke(actiontotal);
                    Singlepageelement = gb.elementTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "'" ).CopyToDataTable(); 
                    Singlepageelement = Singlepageelement.DefaultView.ToTable();
                    foreach (DataRow row in Singlepageelement.Rows)
                    {
                        // elementcount counts down from the unfiltered page total, so it stays
                        // positive through every row: 5 rows of which 1 is a Separator give the
                        // values 5, 4, 3 and 2. The same value becomes the diagram object's
                        // sequence, so earlier rows get higher sequences.
                        if (elementcount > 0)
                        {
                            string sMasterName = row["MasterName"].ToString();
                            string sorgShapeName = row["originalShapeName"].ToString();
                            string sShapeName = row["ShapeName"].ToString();
                            string name = row["Name"].ToString();
                            string type = row["Type"].ToString();
                            string stereotype = row["StereoType"].ToString();
                            string note = row["Note"].ToString();
                            string uniqueGuid = row["uniqueGuid"].ToString();
                            string sPageName = row["PageName"].ToString();
                            string eaGuid = row["EAGuid"].ToString();
                            string sparentName = row["parentName"].ToString().Trim('\'');
                            bool shaveParent = Convert.ToBoolean(row["haveParent"]);

                            // count advances once per row whatever the outcome, keeping progress
                            // aligned with totalcount.
                            count = count + incrementedvalue;
                            String obtainMappVisType = String.Empty;
                            String obtainMappVisTextLbl = String.Empty;
                            String obtainMappVisStereotype = String.Empty;
                            // Unmapped data matched by shape and page name can override the
                            // shape's type, stereotype and text.
                            if (Session.UnMappedData.Columns.Count > 0)
                            {
                                DataRow[] rows = Session.UnMappedData.Select("[Shape Name] ='" + EscapeFilterValue(sShapeName) + "' and [Page Name] = '" + EscapeFilterValue(sPageName) + "'");
                                if (rows.Length != 0)
                                {
                                    obtainMappVisType = rows[0]["Object Type"].ToString();
                                    obtainMappVisStereotype = rows[0]["Stereotype"].ToString();
                                    obtainMappVisTextLbl = rows[0]["Shape Text"].ToString();
                                }
                            }
                            // Rows from Swimlane List or Phase List masters, and Separator rows
                            // without a name, are not imported.
                            if (sMasterName != "Swimlane List" && sMasterName != "Phase List")
                            {
                                if (sMasterName != "Separator" || (sMasterName == "Separator" && name != string.Empty))
                                {
                                    if (DiagName == sPageName)
                                    {
                                        // elementcount is passed both as overallCount and as
                                        // sequence.
                                        EA.Element eAElement = BpmnCreateElement(row, elementcount, eAPackage, DiagName, eADiagram, obtainMappVisTextLbl, obtainMappVisType, obtainMappVisStereotype, gb.Doc.Colors, elementcount);
                                        if (eAElement != null)
                                        {
                                            row["EAGuid"] = eAElement.ElementGUID;
                                            String shname = eAElement.Type;
                                            if (eAElement.Name != string.Empty)
                                            {
                                                shname = eAElement.Type + " - " + eAElement.Name;
                                            }
                                            else
                                            {
                                                shname = eAElement.Type + " - " + sShapeName;
                                            }
                                            // Accumulated rounding can push count past 100, so the
                                            // bar call is capped at 100.
                                            if (count > 100)
                                            { Progress(100, shname, ""); }
                                            else
                                            {
                                                Progress(count, shname, "");
                                            }
                                            // The summary line is prefixed with CreateorUpdate,
                                            // which BpmnCreateElement has just set for this
                                            // element.
                                            Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + shname + " - Success");

                                            ErrorLogs.ImportLog(shname + " - Success");
                                            SuccessCount++;
                                            if (Abort)
                                            {
                                                return null;
                                            }
                                        }
                                        else
                                        {
                                            string fname = sShapeName;
                                            if (name != string.Empty)
                                            {
                                                fname = sShapeName + " - " + name;
                                            }
                                            if (count > 100)
                                            {
                                                Progress(100, fname, "");
                                            }
                                            else
                                            {
                                                Progress(count, fname, "");
                                            }
                                            // Strips the prefix, turning "BPMN2.0::Lane" into
                                            // "Lane".
                                            string bpmnStereotype = stereotype != null && stereotype.StartsWith("BPMN2.0::")
                                                ? stereotype.Substring("BPMN2.0::".Length)
                                                : stereotype;
                                            // A row that gave no stereotype from either source
                                            // counts as skipped; one that did but still produced
                                            // no element counts as failed.
                                            if (string.IsNullOrEmpty(bpmnStereotype) && string.IsNullOrEmpty(obtainMappVisStereotype))
                                            {
                                                Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + fname + " - Skipped");
                                                ErrorLogs.ImportLog(fname + " - Skipped");
                                                SkipCount++;
                                            }
                                            else
                                            {
                                                Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + fname + " - Failed");
                                                ErrorLogs.ImportLog(fname + " - Failed");
                                                FailCount++;
                                            }
                                            if (Abort)
                                            {
                                                return null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Countdown, processed count and all four labels are updated for every
                        // row, including rows that were not imported.
                        elementcount = elementcount - 1;
                        ProcessedCount++;
                        Action actionProcessed = () => { Session.Profrom.labelProcessed.Text = ProcessedCount.ToString(); };
                        Session.Profrom.labelProcessed.Invoke(actionProcessed);
                        Action actionSuccess = () => { Session.Profrom.labelSuccess.Text = SuccessCount.ToString(); };
                        Session.Profrom.labelSuccess.Invoke(actionSuccess);
                        Action actionFail = () => { Session.Profrom.labelFail.Text = FailCount.ToString(); };
                        Session.Profrom.labelFail.Invoke(actionFail);
                        Action actionSkip = () => { Session.Profrom.labelSkip.Text = SkipCount.ToString(); };
                        Session.Profrom.labelSkip.Invoke(actionSkip);
                    }
                }

                // Only connectors whose PageName equals this diagram's name are imported here.
                if (gb.connList.Count != 0)
                {
                    ErrorLogs.ImportLog(DiagName + " - Connector Import Started");
                    foreach (ConnectorList connlist in gb.connList.Where(n => n.PageName == (DiagName ?? "")))
                    {
                        xYPoints = new List<DiagramLink_double>();
                        string epageName = connlist.PageName;
                        xYPoints = connlist.GbxYPoints;
                        if (DiagName == epageName)
                        {
                            // A false result means an abort or an exception; the rest of the
                            // page's connectors and DiagramLinkAlign are skipped and null is
                            // returned.
                            if (!BpmnCreateConnectorCollection(connlist, eADiagram, xYPoints, ref count, ref incrementedvalue))
                            {
                                ErrorLogs.ImportLog("Connector Import Failed - Aborted");
                                return null;
                            }
                        }
                    }
                    ErrorLogs.ImportLog(DiagName + " - Connector Import Completed");
                }
                // Applies bend points and line style to the page's links, then opens and saves the
                // diagram.
                eADiagram = DiagramLinkAlign(eADiagram);

                return eADiagram;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                // On an error the diagram obtained so far is still returned, so DoImport registers
                // it for hyperlinks.
                return eADiagram;
            }
        }


        /// <summary>
        /// Creates or updates one element from a row, then writes its tags, registers it in
        /// Session.MShapeNameToEAID and places it on the diagram. Returns null when an error
        /// occurs, and returns the GUID-found element or null when no type can be derived.
        /// </summary>
        EA.Element BpmnCreateElement(DataRow ele, int overallCount, EA.Package package, string DiagName, EA.Diagram eADiagram, string unMappedText, string unMappedType, string unMappedStereo, Microsoft.Office.Interop.Visio.Colors documentColours, int sequence)
        {
            try
            {
                EA.Element newElement = null;
                string name = ele["Name"].ToString();
                string type = ele["Type"].ToString();

                string pageName = ele["PageName"].ToString();
                string stereotype = ele["StereoType"].ToString();
                string shapename = ele["ShapeName"].ToString();
                string uniqueGuid = ele["uniqueGuid"].ToString();
                string masterName = ele["MasterName"].ToString();
                string noted = ele["Note"].ToString();
                string parentName = ele["parentName"].ToString().Trim('\'');
                bool haveParent = Convert.ToBoolean(ele["haveParent"]);
                // Only a braced GUID from EAGuid counts; an empty match leads to creating a new
                // element.
                string eaGuid = Regex.Match(ele["EAGuid"].ToString(), GuidPattern).Value;
                string tempvartype = string.Empty;
                ErrorLogs.ImportLog("Processing Element: " + shapename + " (Page: " + pageName + ")");

                // Non-empty unmapped shape text replaces the row's name.
                if (!string.IsNullOrEmpty(unMappedText))
                {
                    name = unMappedText;
                }
                // If either unmapped value is given, the row's stereotype is replaced by the
                // unmapped stereotype even when that is empty: unmapped type "Activity" with no
                // stereotype leaves stereotype "".
                if (unMappedType != string.Empty || unMappedStereo != string.Empty)
                {
                    tempvartype = unMappedType;
                    stereotype = unMappedStereo;
                }
                if (!string.IsNullOrEmpty(tempvartype))
                {
                    type = tempvartype;
                }
                // A GUID that resolves means the element is updated in place; a lookup that throws
                // falls back to creating a new one.
                if (!String.IsNullOrEmpty(eaGuid))
                {
                    try
                    {
                        newElement = Session.Repository.GetElementByGuid(eaGuid);
                        CreateorUpdate = @"Updating ";
                    }
                    catch
                    {
                        newElement = null;
                        CreateorUpdate = @"Adding New ";
                    }
                }
                else
                {
                    newElement = null;
                    CreateorUpdate = @"Adding New ";
                }
                // Map stereotype to native BPMN2.0 element type
                if (stereotype.StartsWith("BPMN2.0::"))
                {
                    string bpmnStereoKey = stereotype.Substring("BPMN2.0::".Length);
                    type = BPMNElementTypes.ContainsKey(bpmnStereoKey)
                        ? BPMNElementTypes[bpmnStereoKey]
                        : bpmnStereoKey;
                }
                else
                {
                    type = stereotype;
                }
                if (!string.IsNullOrEmpty(type))
                {
                    EA.Element parentNewElement = null;
                    int parentEAID;
                    // The parent is found only if it was already registered under
                    // "page/parentName" earlier in this run, so a parent row must come before its
                    // children.
                    if (haveParent && Session.MShapeNameToEAID.TryGetValue(pageName + "/" + parentName, out parentEAID))
                    {
                        try
                        {
                            parentNewElement = Session.Repository.GetElementByID(parentEAID);
                            ErrorLogs.ImportLog("Parent Found: " + parentName);
                        }
                        catch
                        {
                            parentNewElement = null;
                            ErrorLogs.ImportLog("Parent Not Found: " + parentName);
                        }
                    }
                    if (newElement == null)
                    {
                        // New elements are embedded in the parent when one was found, otherwise
                        // added to the diagram's package; an element found by GUID keeps its
                        // current owner.
                        newElement = parentNewElement != null
                            ? parentNewElement.EmbeddedElements.AddNew(name, type)
                            : package.Elements.AddNew(name, type);
                        ErrorLogs.ImportLog("New Element Created: " + name + " (" + type + ")");
                    }
                    newElement.Name = string.IsNullOrEmpty(name) ? string.Empty : name;
                    newElement.Stereotype = stereotype;
                    // Notes are written for Note elements or when the row has text, so existing
                    // notes stay otherwise.
                    if (type == "Note" || !String.IsNullOrWhiteSpace(noted))
                        newElement.Notes = noted ?? string.Empty;
                    newElement.Update();
                    if (Globals.IsSynced)
                    {
                        // Writes the element's GUID into the matching Visio shape on the same
                        // page.
                        CreateSyncShapeProper(shapename, newElement.ElementGUID, pageName);
                    }

                    // Applies every tag row sharing this uniqueGuid, updating tags by name or
                    // adding them.
                    DataRow[] rows1 = gb.eleTagTable.Select("uniqueGuid = '" + uniqueGuid + "'");
                    foreach (DataRow row in rows1)
                    {
                        setElementTag(row, uniqueGuid, newElement, masterName);
                    }
                    // Diagram object rows are selected by page and uniqueGuid; the comparison
                    // below repeats the same condition on exact values.
                    DataRow[] rows2 = gb.diaObjTable.Select("PageName = '" + EscapeFilterValue(DiagName) + "' and uniqueGuid = '" + uniqueGuid + "'");
                    foreach (DataRow row in rows2)
                    {
                        string drPageName = row["PageName"].ToString();
                        string drUniqueGuid = row["uniqueGuid"].ToString();
                        if (drPageName == DiagName && drUniqueGuid == uniqueGuid)
                        {
                            // Map shape name -> EA element ID so connectors can be wired later
                            string diagKey = pageName + "/" + shapename;
                            // Elements without a diagram object row are never registered, so
                            // connectors and hyperlinks cannot find them as endpoints.
                            Session.MShapeNameToEAID[diagKey] = newElement.ElementID;

                            BpmnDiagramObject(row, eADiagram, newElement, shapename, overallCount, type, documentColours, sequence);
                        }
                    }
                }
                return newElement;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Places an element on the diagram with the row's bounds, sequence and style, and returns
        /// the diagram object, or null if the step throws before it is obtained.
        /// </summary>
        EA.DiagramObject BpmnDiagramObject(DataRow diagObjRow, EA.Diagram eADiagram, EA.Element e, string eleshape, int overallCount, string ElementType, Microsoft.Office.Interop.Visio.Colors documentColours, int sequence)
        {
            EA.DiagramObject diagObj = null;
            try
            {
                int top, left, right, bottom;
                // Convert.ToInt32 rounds fractional coordinates and throws on non-numeric values,
                // which the catch logs.
                left = Convert.ToInt32(diagObjRow["Left"]);
                right = Convert.ToInt32(diagObjRow["Right"]);
                top = Convert.ToInt32(diagObjRow["Top"]);
                bottom = Convert.ToInt32(diagObjRow["Bottom"]);
                string sColor = diagObjRow["sColor"].ToString();
                string sFont = diagObjRow["sFont"].ToString();

                string sPageName = diagObjRow["PageName"].ToString();
                string uniqueGuid = diagObjRow["uniqueGuid"].ToString();


                string eType = e.Type;
                string eStereotype = e.Stereotype;
                // A Synchronization bar narrower than it is tall gets Subtype 1: left 100, right
                // 110, top 300, bottom 200 gives width 10 against height 100.
                if (e.Type == "Synchronization" && right - left < top - bottom)
                {
                    e.Subtype = 1;
                    e.Update();
                }
                // Reuses the diagram object already showing this element, so re-importing moves it
                // instead of placing it twice.
                diagObj = eADiagram.DiagramObjects.Cast<EA.DiagramObject>().FirstOrDefault(o => o.ElementID == e.ElementID)
                    ?? (EA.DiagramObject)eADiagram.DiagramObjects.AddNew(string.Empty, string.Empty);
                diagObj.ElementID = e.ElementID;
                string sStyleLabel = "";
                diagObj.top = top;
                diagObj.left = left;
                diagObj.right = right;
                diagObj.bottom = bottom;
                diagObj.Sequence = sequence;
                // This rounded style survives only for Boundary shapes named with one of the
                // prefixes below, because the style is replaced for all other names.
                if (e.Type == "Boundary")
                {
                    diagObj.Style = diagObj.Style + "shape=rounded;";
                }
                string shStyleLabel = eStereotype != string.Empty ? eType + " «" + eStereotype + "»" : "";
                // ObjectNode elements get an explicit label style; every other type adds no label
                // style.
                if (ElementType == "ObjectNode")
                {
                    sStyleLabel = "HideIcon=0;LBL=CX=91:CY=15:OX=0:OY=0:HDN=0:BLD=0:ITA=0:UND=0:CLR=-1:ALN=1:ALT=0:ROT=0;";
                }
                else
                {
                    sStyleLabel = "";
                }
                // Shapes whose names start with Swimlane, Phase, Separator or CFF Container keep
                // their existing style; all others get colour, font and label style from the row.
                if (!eleshape.StartsWith("Swimlane") && !eleshape.StartsWith("Phase") && !eleshape.StartsWith("Separator") && !eleshape.StartsWith("CFF Container"))
                {
                    diagObj.Style = sColor + sFont + sStyleLabel;
                }
                diagObj.Update();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return diagObj;
        }

        /// <summary>
        /// Writes one tag row to the element, updating a tag with the same name or adding a new
        /// one; rows with another uniqueGuid are ignored.
        /// </summary>
        void setElementTag(DataRow eleTagRow, string uniqueGuid, EA.Element e, string sMasterName)
        {
            try
            {
                string sShapeName = eleTagRow["originalShapeName"].ToString();
                string TagName = eleTagRow["TagName"].ToString();
                string TagVal = eleTagRow["TagValue"].ToString();
                if (eleTagRow["uniqueGuid"].ToString() == uniqueGuid)
                {
                    EA.TaggedValue tag = e.TaggedValuesEx.GetByName(TagName);
                    if (tag != null)
                    {
                        tag.Value = TagVal;
                        tag.Update();
                    }
                    else
                    {
                        tag = e.TaggedValuesEx.AddNew(TagName, TagVal);
                        tag.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// For each link on the diagram, looks up stored points in gb.Diaglink by connector ID,
        /// builds a path when there are at least two, and sets rounded orthogonal routing on every
        /// matched link. Ends by refreshing, opening and saving the diagram; on an error it returns
        /// the diagram unchanged from that point.
        /// </summary>
        public EA.Diagram DiagramLinkAlign(EA.Diagram eADiagram)
        {
            try
            {
                foreach (EA.DiagramLink eADgmLink in eADiagram.DiagramLinks)
                {
                    int conID = eADgmLink.ConnectorID;
                    DiagramLink linkRow = gb.Diaglink.AsEnumerable().Where(objrow => objrow.ConnectorID == conID).FirstOrDefault();
                    if (linkRow != null)
                    {
                        List<DiagramLink_double> myxpoint = linkRow.LinkXYProperties;
                        if (myxpoint.Count > 1)
                        {
                            StringBuilder tempstr = new StringBuilder();
                            foreach (DiagramLink_double mp in myxpoint)
                            {
                                // Points are written as "x:y;" pairs: (10,20) and (30,40) give
                                // "10:20;30:40;".
                                tempstr.Append(mp.EAX).Append(":").Append(mp.EAY).Append(";");
                            }
                            string str1 = tempstr.ToString();
                            if (str1 != string.Empty)
                            {
                                int lastIndex = str1.LastIndexOf(";");
                                if (lastIndex != -1)
                                {
                                    // The final ';' becomes ',', so the example path ends as
                                    // "10:20;30:40,".
                                    str1 = str1.Remove(lastIndex, 1).Insert(lastIndex, ",");
                                }
                                eADgmLink.Path = str1;
                            }
                        }
                        // Style is set even when fewer than two points leave the path untouched.
                        eADgmLink.LineStyle = EA.LinkLineStyle.LineStyleOrthogonalRounded;
                        eADgmLink.Update();
                    }
                }
                eADiagram.Update();
                eADiagram.DiagramLinks.Refresh();
                // Opening and saving the diagram stores the updated link paths.
                Session.Repository.OpenDiagram(eADiagram.DiagramID);
                Session.Repository.SaveDiagram(eADiagram.DiagramID);
                return eADiagram;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return eADiagram;
            }
        }

        /// <summary>
        /// Creates one connector, advances count, reports success or failure and returns true so
        /// the page loop continues. Returns false only on an abort or an exception, which stops the
        /// page's remaining connectors.
        /// </summary>
        public bool BpmnCreateConnectorCollection(Globals.ConnectorList connlist, EA.Diagram eADiagram, List<DiagramLink_double> xYPoints, ref decimal count, ref decimal incrementedvalue)
        {
            try
            {
                count = count + incrementedvalue;
                string cShapeName = connlist.ConnectorName;
                string ctype = connlist.ConnectorType;
                string failureReason = string.Empty;
                var newCon = BpmnCreateConnector(eADiagram, connlist, xYPoints, ref failureReason);
                if (newCon != null)
                {
                    // The new GUID is stored back on the list item.
                    connlist.EAGuid = newCon.ConnectorGUID;
                    String shname = newCon.Type;
                    if (newCon.Name != string.Empty)
                    {
                        shname = newCon.Type + " - " + newCon.Name;
                    }
                    if (count > 100)
                    { Progress(100, shname, ""); }
                    else
                    {
                        Progress(count, shname, "");
                    }
                    Progress(count, string.Empty, ProgresstxtSummary + CreateorUpdate + shname + " - Success");
                    ErrorLogs.ImportLog(shname + " - Success");
                    if (Abort)
                    {
                        return false;
                    }
                }
                else
                {
                    string shnamef = ctype;
                    if (cShapeName != string.Empty)
                    {
                        shnamef = ctype + " - " + cShapeName;
                    }
                    if (count > 100)
                    { Progress(100, shnamef, ""); }
                    else
                    {
                        Progress(count, shnamef, "");
                    }
                    string reasonSuffix = " - Failed";
                    if (!string.IsNullOrEmpty(failureReason))
                    {
                        reasonSuffix = " - Failed (" + failureReason + ")";
                    }
                    // The failure line goes through Progress at 0%, which with
                    // WorkerSupportsCancellation set raises Abort, and the check below then
                    // returns false.
                    Progress(0, string.Empty, ProgresstxtSummary + CreateorUpdate + shnamef + reasonSuffix);
                    ErrorLogs.ImportLog(shnamef + reasonSuffix);
                    if (Abort)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }


        /// <summary>
        /// Resolves both ends through their "page/shape" keys, maps the Visio type to a connector
        /// type, then creates or updates the connector, writes its tags and records its points.
        /// Returns null when an end is missing or a step throws, with failureReason set when a
        /// cause is known.
        /// </summary>
        EA.Connector BpmnCreateConnector(EA.Diagram eADiagram, Globals.ConnectorList connlist, List<DiagramLink_double> xYPoints, ref string failureReason)
        {
            EA.Connector newCon = null;
            try
            {
                int sID, tID;
                var connShapeName = connlist.ConnectorShapeName;
                var connName = connlist.ConnectorName;
                var connType = connlist.ConnectorType;
                var sourceShapeName = connlist.SourceShapeName;
                var targetShapeName = connlist.TargetShapeName;
                var Sterotype = connlist.SteroType;
                var connPageName = connlist.PageName;
                string eaConnectorGuid = Regex.Match(connlist.EAGuid, GuidPattern).Value;
                var connuniqueGuid = connlist.ConnuniqueGuid;
                string sName1, sName2;
                sName1 = connPageName + "/" + sourceShapeName;
                sName2 = connPageName + "/" + targetShapeName;
                sID = FindEAID(sName1);
                tID = FindEAID(sName2);

                if (sID != 0 && tID != 0)
                {
                    // Case-insensitive mapping: "Sequence Flow", "Dynamic Connector" and "Message
                    // Flow" become ControlFlow, "Association" becomes Dependency, and any other
                    // name is logged and also becomes ControlFlow.
                    if (connType.ToLower() == "sequence flow"
                        || connType.ToLower() == "dynamic connector"
                        || connType.ToLower() == "message flow")
                    {
                        connType = "ControlFlow";
                    }
                    else if (connType.ToLower() == "association")
                    {
                        connType = "Dependency";
                    }
                    else
                    {
                        ErrorLogs.ImportLog("Unknown connector type '" + connType + "' defaulted to ControlFlow for connector '" + connName + "'");
                        connType = "ControlFlow";
                    }
                    // A resolvable braced GUID means updating the existing connector; otherwise a
                    // new one is added.
                    if (!String.IsNullOrEmpty(eaConnectorGuid))
                    {
                        try
                        {
                            newCon = Session.Repository.GetConnectorByGuid(eaConnectorGuid);
                            CreateorUpdate = @"Updating ";
                        }
                        catch
                        {
                            newCon = null;
                            CreateorUpdate = @"Adding New ";
                        }
                    }
                    else
                    {
                        newCon = null;
                        CreateorUpdate = @"Adding New ";
                    }

                    // New connectors are added to the source element's collection; source is the
                    // client and target the supplier, and both ends are reset on existing
                    // connectors too.
                    EA.Element eAElement = Session.Repository.GetElementByID(sID);
                    if (newCon == null)
                        newCon = eAElement.Connectors.AddNew(connName, connType);
                    newCon.SupplierID = tID;
                    newCon.ClientID = sID;
                    newCon.Stereotype = Sterotype;
                    newCon.Update();

                    if (Globals.IsSynced)
                    {
                        CreateSyncShapeProper(connShapeName, newCon.ConnectorGUID, connPageName);
                    }
                    if (gb.connTagTable != null)
                    {
                        DataRow[] rows1 = gb.connTagTable.Select("uniqueGuid = '" + connuniqueGuid + "'");
                        foreach (DataRow row in rows1)
                        {
                            setConnectorProperties(row, connuniqueGuid, newCon);
                        }
                    }
                    // Stores the connector's points so DiagramLinkAlign can build its path.
                    gb.AddConnectortoDiagramLink(newCon.ConnectorID, xYPoints);
                }
                else
                {
                    // The reason names only empty shape-name fields; when names are present but
                    // not registered, failureReason stays empty and the summary shows just " -
                    // Failed".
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
                // The exception message becomes the reason shown in the summary.
                failureReason = ex.Message;
                ErrorLogs.LogException(ex);
            }
            return newCon;
        }

        /// <summary>
        /// Writes one tag row to the connector, handled by the row's Visio connector type, which
        /// must match exactly; rows of other types or another uniqueGuid change no tags.
        /// </summary>
        public void setConnectorProperties(DataRow connTagRow, string ConnuniqueGuid, EA.Connector con)
        {
            try
            {
                string targetuniqueGuid = connTagRow["uniqueGuid"].ToString();
                string conType = connTagRow["ConnectorType"].ToString();
                string conTagName = connTagRow["ConnectorTagName"].ToString();
                string conTagVal = connTagRow["ConnectorTagValue"].ToString();
                if (targetuniqueGuid == ConnuniqueGuid)
                {
                    switch (conType)
                    {
                        // Sequence and dynamic connectors update a tag with the same name or add a
                        // new one.
                        case "Sequence Flow":
                        case "Dynamic Connector":
                            EA.ConnectorTag ecTag = con.TaggedValues.GetByName(conTagName);
                            if (ecTag != null)
                            {
                                ecTag.Value = conTagVal;
                                ecTag.Update();
                            }
                            else
                            {
                                ecTag = con.TaggedValues.AddNew(conTagName, conTagVal);
                                ecTag.Update();
                            }
                            break;
                        // A Direction tag of None, One or Both sets the connector's direction; any
                        // other tag is added as a new tag without looking for an existing one.
                        case "Association":
                            if (conTagName == "Direction" && conTagVal == "None")
                            {
                                con.Direction = "Unspecified";
                            }
                            else if (conTagName == "Direction" && conTagVal == "One")
                            {
                                con.Direction = "Source -> Destination";
                            }
                            else if (conTagName == "Direction" && conTagVal == "Both")
                            {
                                con.Direction = "Bi-Directional";
                            }
                            else
                            {
                                ecTag = con.TaggedValues.AddNew(conTagName, conTagVal);
                                ecTag.Update();
                            }
                            break;
                        // Message flows always add the tag as a new one.
                        case "Message Flow":
                            ecTag = con.TaggedValues.AddNew(conTagName, conTagVal);
                            ecTag.Update();
                            break;
                    }
                    // A Documentation row is also written into a tag named documentation, stored
                    // as a memo with the text in Notes, but only if such a tag already exists on
                    // the connector.
                    if (conTagName == "Documentation")
                    {
                        EA.ConnectorTag tag1 = con.TaggedValues.GetByName("documentation");
                        if (tag1 != null)
                        {
                            tag1.Value = "<memo>";
                            tag1.Notes = conTagVal;
                            tag1.Update();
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
        /// <summary>
        /// Finds the Visio page whose universal name equals targetPageId and, when its page sheet
        /// has no EAGUID property, adds one holding diagGuid. An unmatched id leaves targetPage
        /// null, so reading PageSheet throws to the caller.
        /// </summary>
        public void CreateSyncDiagProper(String targetPageId, String diagGuid)
        {
            Microsoft.Office.Interop.Visio.Page targetPage = null;
            foreach (Microsoft.Office.Interop.Visio.Page page in doc.Pages)
            {
                if (page.NameU == targetPageId)
                {
                    targetPage = page;
                    break;
                }
            }
            Microsoft.Office.Interop.Visio.Shape srcShape = targetPage.PageSheet;
            bool hasGuidRow = false;
            try
            {
                // get_CellsU throws for a missing row; that is logged and the row is added below,
                // while an existing row keeps its value, so a GUID is written only once.
                hasGuidRow = srcShape.get_CellsU("Prop.EAGUID") != null;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            if (!hasGuidRow)
            {
                srcShape.AddNamedRow((short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionProp, "EAGUID", (short)Microsoft.Office.Interop.Visio.VisRowTags.visTagDefault);
                srcShape.get_CellsU("Prop.EAGUID.Label").FormulaU = "\"EA GUID\"";
                // GUARD keeps Visio from replacing the formula that holds the GUID.
                srcShape.get_CellsU("Prop.EAGUID").FormulaU = "=GUARD(\"" + diagGuid + "\")";
            }
        }
        /// <summary>
        /// Finds a foreground shape by name on the page with the given local page name and adds a
        /// guarded EAGUID property holding shapeGuid if none exists. A missing page or shape makes
        /// it return without changes.
        /// </summary>
        public void CreateSyncShapeProper(String targetShapeUniqueId, string shapeGuid, string pagename)
        {
            Microsoft.Office.Interop.Visio.Shape targetShape = null;
            foreach (Microsoft.Office.Interop.Visio.Page page in doc.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().Where(p => p.Name == pagename))
            {
                // Background pages are not searched.
                if (page.Background == 0)
                {
                    foreach (Microsoft.Office.Interop.Visio.Shape shape in page.Shapes)
                    {
                        try
                        {
                            if (shape.Name == targetShapeUniqueId)
                            {
                                targetShape = shape;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                    }
                }
                if (targetShape != null)
                {
                    break;
                }
            }
            if (targetShape == null)
                return;

            bool hasGuidRow = false;
            try
            {
                // As for pages, a missing row throws here and is added below; an existing row
                // keeps its earlier GUID.
                hasGuidRow = targetShape.get_CellsU("Prop.EAGUID") != null;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            if (!hasGuidRow)
            {
                targetShape.AddNamedRow((short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionProp, "EAGUID", (short)Microsoft.Office.Interop.Visio.VisRowTags.visTagDefault);
                targetShape.get_CellsU("Prop.EAGUID.Label").FormulaU = "\"EA GUID\"";
                targetShape.get_CellsU("Prop.EAGUID").FormulaU = "=GUARD(\"" + shapeGuid + "\")";
            }
        }
        /// <summary>
        /// Raises PropertyChanged synchronously on the calling thread, which is the worker thread
        /// when reached through Progress.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
