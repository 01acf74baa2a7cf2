/*
 * Adds an Enterprise Architect ribbon to PowerPoint that opens a repository from a local file, a
 * server connection or a cloud connection, shows a project browser task pane, and refreshes
 * presentation content from the model. Each open path first checks that the active presentation is
 * saved and that the license is valid, then calls ToOpenConnection, which closes any repository
 * held in Session.Repository before opening the new one and enables or disables the ribbon
 * controls to match. Refresh reloads the project, then rewrites linked text boxes, then linked
 * diagram pictures, then linked tables; each kind of shape keeps its link as a '*'-separated click
 * hyperlink address. Table rebuilding shares the fields dt, ConnGuid, Dlinks, Isincludesubpackage
 * and Isincludesubelements across Builddt, the element and package walkers and AddtableAddress, so
 * these run in that order for one table at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ADODB;
using EA;
using EAWIPpt.Properties;
using EAWordImporter;
using MSDASC;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;

namespace EAWIPpt
{
    public partial class PptRibbon : RibbonBase
    {
        /// <summary>
        /// Runs when the ribbon loads. It applies the localised labels, disables every control and
        /// turns log writing off. Only the Open split button stays usable, and its Local, Server
        /// and Cloud group stays hidden until the button is clicked.
        /// </summary>
        private void PptRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            SetLanguageDefaults();
            DisableAllFields();
            Session.LogFile = false;
            OpenRepositoryBtn.Enabled = true;
            OpenRepository.Visible = false;
        }

        /// <summary>Open shows the group of Local, Server and Cloud, enabled.</summary>
        private void OpenRepositoryBtn_Click(object sender, RibbonControlEventArgs e)
        {
            OpenRepository.Visible = true;
            // The buttons are re-enabled here because both load and a failed open disable every
            // item in every group, this group included.
            foreach (RibbonControl fld in OpenRepository.Items)
            {
                fld.Enabled = true;
            }
        }

        /// <summary>
        /// Replaces the designer's fixed labels with strings looked up by key through
        /// LanguageUtilities, so the ribbon text follows the configured language.
        /// </summary>
        private void SetLanguageDefaults()
        {
            ModelNameTextBox.Label = LanguageUtilities.GetStringValue("SELECT_MODEL_PPT");
            btnProjectBrowser.Label = LanguageUtilities.GetStringValue("RIBBON_SHOW_PROJECTBROWSER");
            btnRefresh.Label = LanguageUtilities.GetStringValue("RIBBON_REFRESH");
            group1.Label = LanguageUtilities.GetStringValue("RIBBON_SELECTION_GROUPBOX");
            btnAbout.Label = LanguageUtilities.GetStringValue("ABOUT");
            btnHelp.Label = LanguageUtilities.GetStringValue("HELP");
            chkLogFile.Label = LanguageUtilities.GetStringValue("SELECT_WRITELOG");
            OpenRepositoryBtn.Label = LanguageUtilities.GetStringValue("SELECT_PROJECT");
            btnCHooseModelPath.Label = LanguageUtilities.GetStringValue("LOCAL_PROJECT_SELECTION");
            btnCOnnectToServe.Label = LanguageUtilities.GetStringValue("SERVER_CONNECTION_SELECTION");
            CloudConnection.Label = LanguageUtilities.GetStringValue("CLOUD_CONNECTION_SELECTION");
        }

        /// <summary>
        /// Returns true only when a presentation is active, has been saved to a file at least once
        /// and has no unsaved edits. Every other case shows a message where one applies and returns
        /// false. The open paths and refresh all depend on this check, and the refresh steps save
        /// the presentation when they finish.
        /// </summary>
        private bool Validation()
        {
            try
            {
                if (Globals.ThisAddIn != null && Globals.ThisAddIn.Application != null && Globals.ThisAddIn.Application.ActivePresentation != null)
                {
                    var currentDoc = Globals.ThisAddIn.Application.ActivePresentation;

                    // An empty Path means the presentation has never been saved to a file.
                    if (currentDoc.Path == "")
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_PPT"), Session.ProductName);
                        return false;
                    }
                    if (currentDoc.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_EDITED_PPT"), Session.ProductName);
                        return false;
                    }
                    else
                        return true;
                }
                else
                    return false;
            }
            catch (Exception er)
            {
                // Reading ActivePresentation throws when no presentation is open. That case is
                // recognised by its message text; any other exception is swallowed and the method
                // falls through to false.
                if (er.Message.Contains("There is no active presentation"))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_PRESENTATION"), Session.ProductName);
                }
            }

            return false;
        }

        /// <summary>
        /// Opens a local model file chosen by the user. The steps run in this order: validate the
        /// presentation, check the license, pick the file, open the repository, then replace the
        /// project browser pane with a new one bound to it.
        /// </summary>
        private void btnCHooseModelPath_Click(object sender, RibbonControlEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (Validation())
            {
                if (EAWI.ValidLicense())
                {
                    // The wait cursor is cleared before the file dialog so the user does not see a
                    // busy pointer while choosing a file.
                    Cursor.Current = Cursors.Default;
                    var fileDialog = new OpenFileDialog();
                    fileDialog.Title = "Select EA file";

                    // The filter holds one entry: the text before the bar is what the dialog
                    // shows, and the text after it is the semicolon-separated list of accepted
                    // patterns.
                    fileDialog.Filter =
                        "Enterprise Architect Projects (*.eap,*.eapx,*.qea,*.qeax,*.feap,*.eadb)|*.eap;*.eapx;*.qea;*.qeax;*.feap;*.eadb";


                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // A local file is not a server connection; the server path sets this
                            // flag to true instead.
                            EAWordImporter.Globals.Is_Connected_to_Server = false;
                            var am = new AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_OPENING_EA_MODEL"), null);
                            am.Show();

                            // On failure ToOpenConnection logs the error and resets the ribbon
                            // itself, so execution still goes on to build the pane here.
                            ToOpenConnection(fileDialog.FileName.ToString());

                            Cursor.Current = Cursors.WaitCursor;
                            // The old pane is hidden before a new one is made, because
                            // projectbrowsercreation adds a fresh pane on each call instead of
                            // reusing one.
                            if (myCustomTaskPane != null)
                            {
                                myCustomTaskPane.Visible = false;
                            }
                            projectbrowsercreation();
                            Cursor.Current = Cursors.Default;
                            am.Close(); 
                        }
                        catch (Exception exp)
                        {
                            ErrorLogs.LogException(exp);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                }
            }
        }

        /// <summary>
        /// Creates a new Taskpanel and adds it as another custom task pane titled Project Browser,
        /// visible at once. The previous pane is not removed here, which is why callers hide it
        /// first. After the call, myUserControl1 and myCustomTaskPane refer to the newest pair.
        /// </summary>
        public void projectbrowsercreation()
        {
            myUserControl1 = null;
            myUserControl1 = new Taskpanel();
            myCustomTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(myUserControl1, "Project Browser");
            myCustomTaskPane.Visible = true;
        }

        /// <summary>
        /// Shows the project browser again for the model already opened. Nothing happens while
        /// myUserControl1 is null, that is, before a pane was created in this session. A hidden
        /// pane is replaced by a new one, and a visible pane just has its window activated.
        /// </summary>
        private void btnProjectBrowser_Click(object sender, RibbonControlEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (EAWI.ValidLicense())
                {
                    if (myUserControl1 != null)
                    {
                        // ModelNameTextBox holds the connection string of the open model, so empty
                        // text means no model is selected.
                        if (ModelNameTextBox.Text != "")
                        {
                            try
                            {
                                if (myCustomTaskPane.Visible == false)
                                {
                                    projectbrowsercreation();
                                }
                                else
                                {
                                    myCustomTaskPane.Window.Activate();
                                }
                            }
                            catch (Exception exp)
                            {
                                // If showing or activating the pane throws, the model is reopened
                                // from the stored connection string and a new pane is built, so
                                // the browser recovers from a pane or repository that no longer
                                // works.
                                ToOpenConnection(ModelNameTextBox.Text);
                                this.projectbrowsercreation();
                                ErrorLogs.LogException(exp);
                            }
                        }
                        else
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_MODEL"), Session.ProductName);
                    }
                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens a model on a database server. The OLE DB Data Link dialog from MSDASC lets the
        /// user build a connection; its string is converted into the repository connection format
        /// and passed to ToOpenConnection.
        /// </summary>
        private void btnCOnnectToServe_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Validation())
                {
                    if (EAWI.ValidLicense())
                    {
                        DataLinks dlinks = new DataLinks();
                        Connection objConnection = new Connection();
                        // PromptNew returns the configured connection object. When it returns
                        // null, the null check below skips the rest and nothing further happens.
                        objConnection = ((Connection)(dlinks.PromptNew()));

                        if (objConnection != null)
                        {
                            string result = objConnection.ConnectionString;
                            var am = new AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_OPENING_EA_MODEL"), null);
                            am.Show();
                            // The raw OLE DB string is shown first; after a successful open,
                            // ToOpenConnection replaces it with the converted string.
                            ModelNameTextBox.Text = result;
                            ModelNameTextBox.SuperTip = result;
                            Cursor.Current = Cursors.WaitCursor;
                            string initialCatalog = "";
                            // ToIdentifyServerType returns a database type number, or -1 when it
                            // does not recognise the string, and writes the connection part into
                            // initialCatalog through the ref parameter.
                            var databaseType = EAWI.ToIdentifyServerType(result, ref initialCatalog);
                            if (databaseType != -1)
                            {
                                // A trailing semicolon keeps the catalog apart from the LazyLoad
                                // key that follows. For example, type 3 with catalog "abc" becomes
                                // "abc;" and yields "DBType=3;Connect=abc;LazyLoad=1;".
                                if (!initialCatalog.EndsWith(";"))
                                    initialCatalog = initialCatalog + ";";

                                ToOpenConnection("DBType=" + databaseType + ";" + "Connect=" + initialCatalog + "LazyLoad=1;");

                                EAWordImporter.Globals.Is_Connected_to_Server = true;
                                if (myCustomTaskPane != null)
                                {
                                    myCustomTaskPane.Visible = false;
                                }
                                this.projectbrowsercreation();
                                Cursor.Current = Cursors.Default;
                                am.Close();
                            }
                            else
                            {
                                am.Close();
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_CONNECTION_FAILED"), Session.ProductName);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                    } 
                }
            }
            catch (Exception exp)
            {
                // Unlike the other open paths, failures here are shown to the user in full as well
                // as logged.
                MessageBox.Show(exp.ToString(), Session.ProductName);
                ErrorLogs.LogException(exp);
            }
        }

        /// <summary>
        /// Opens a model through a cloud connection entered in the CloudConnectionEA dialog. The
        /// dialog leaves its result in CommonUtilities.CloudCredentialsEA; while that is null, no
        /// connection is attempted.
        /// </summary>
        private void CloudConnection_Click(object sender, RibbonControlEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (Validation())
            {
                if (EAWI.ValidLicense())
                {
                    var currentDoc = Globals.ThisAddIn.Application.ActivePresentation;
                    if (currentDoc != null && currentDoc.Path != "")
                    {
                        var cc = new CloudConnectionEA();
                        cc.ShowDialog();
                        if (CommonUtilities.CloudCredentialsEA != null)
                        {
                            cloudurl = CommonUtilities.CloudCredentialsEA.ConnectionName + " --- " +
                      ";Connect=Cloud=protocol:"
                      + CommonUtilities.CloudCredentialsEA.Protocol.Replace("://", "") + ",address:" + CommonUtilities.CloudCredentialsEA.ServerAddress + ",port:" + CommonUtilities.CloudCredentialsEA.Port + ";"
                      + "Data Source=" + CommonUtilities.CloudCredentialsEA.ModelName + ";"
                      + "DSN=" + CommonUtilities.CloudCredentialsEA.ModelName + ";";

                            // cloudurl is kept in a field; after a successful open it also becomes
                            // the text of ModelNameTextBox.
                            ToOpenConnection(cloudurl);
                            Cursor.Current = Cursors.WaitCursor;
                            if (myCustomTaskPane != null)
                            {
                                myCustomTaskPane.Visible = false;
                            }
                            this.projectbrowsercreation();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The open routine used by the local, server and cloud paths and by the project browser
        /// recovery. It first closes any repository in Session.Repository, shuts its add-ins and
        /// exits it, then clears the reference, so only one repository is held at a time; after
        /// that, EAWI.OpenEARepository opens conn. Exceptions are logged and not rethrown, so
        /// callers carry on.
        /// </summary>
        public void ToOpenConnection(string conn)
        {
            try
            {
                if (Session.Repository != null)
                {
                    Session.Repository.CloseFile();
                    Session.Repository.CloseAddins();
                    Session.Repository.Exit();
                    Session.Repository = null;
                }
                Cursor.Current = Cursors.WaitCursor;
                // On success, every group item is enabled and the connection string is shown as
                // the selected model, with the same text as its tooltip.
                if (EAWI.OpenEARepository(conn))
                {
                    Cursor.Current = Cursors.Default;
                    enableAllFields();
                    ModelNameTextBox.Text = conn;
                    ModelNameTextBox.SuperTip = conn;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    // Forcing a collection and waiting for finalizers releases COM wrappers left
                    // over from the failed attempt before the ribbon returns to its start state.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    // These steps match the state after load: everything disabled except Open,
                    // About and Help, the open group hidden, and no model shown.
                    DisableAllFields();
                    OpenRepositoryBtn.Enabled = true;
                    OpenRepository.Visible = false;
                    ModelNameTextBox.Text = "";
                    ModelNameTextBox.SuperTip = "";
                }
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
            }
        }

        /// <summary>
        /// Brings the whole presentation in line with the current model. After validation it
        /// reloads the project, replaces the browser pane, then refreshes linked text, diagrams and
        /// tables in that order. Each of those three methods saves the presentation when it
        /// finishes, which keeps it in the saved state Validation requires next time.
        /// </summary>
        private void btnRefresh_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Validation())
                {
                    // Refresh needs an opened model, shown by a non-empty ModelNameTextBox.
                    if (ModelNameTextBox.Text != "")
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        AlertMessages am = new AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_REFRESHING"), null);
                        am.Show();
                        am.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_REFRESHING");
                        try
                        {
                            // This runs only when a browser pane exists, which is the case only
                            // after a model was opened in this session.
                            if (myUserControl1 != null)
                            {
                                // Reloading first lets the lookups by GUID that follow see the
                                // latest repository content.
                                Session.Repository.GetProjectInterface().ReloadProject();
                             

                                if (myCustomTaskPane != null)
                                {
                                    myCustomTaskPane.Visible = false;
                                }
                                this.projectbrowsercreation();
                                this.ToRefreshText();
                                this.ToRefreshDiagrams();
                                this.ToRefreshTable();


                            }
                        }
                        catch (Exception exp)
                        {
                            // A failure in any refresh step is logged and its message shown, and
                            // the progress alert is closed.
                            ErrorLogs.LogException(exp);
                            
                            am.Close();
                            MessageBox.Show(exp.Message, Session.ProductName);
                        }

                        am.Text = @"Connected to EA Repository";
                        am.Close();
                        Cursor.Current = Cursors.Default;
                    }
                    else
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_MODEL"), Session.ProductName);
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        #region RibbonOperatios

        /// <summary>
        /// Appends the names of the child elements of subne, depth first, one line each, formatted
        /// by AppendEleNames. The recursion runs only while Isincludesubelements is true. It writes
        /// into the StringBuilder passed in and returns that same builder.
        /// </summary>
        public StringBuilder subPackelementTxt(Element subne, StringBuilder elementNames)
        {
            if (Isincludesubelements || (Isincludesubpackage && Isincludesubelements))
            {
                foreach (Element ele in subne.Elements)
                {
                    elementNames = AppendEleNames(ele.Stereotype, ele.Name, elementNames);
                    subPackelementTxt(ele, elementNames);
                }
            }

            return elementNames;
        }
        /// <summary>
        /// Works like subPackelementTxt, but for each child element it appends connector names
        /// through AppendConnNames. The caller must therefore clear ConnGuid before building a
        /// fresh list.
        /// </summary>
        public StringBuilder subPackRelpTxt(Element ele, StringBuilder elementNames)
        {
            if (Isincludesubelements || (Isincludesubpackage && Isincludesubelements))
            {
                foreach (Element ine in ele.Elements)
                {
                    elementNames = AppendConnNames(ine, elementNames);
                    subPackRelpTxt(ine, elementNames);
                }
            }

            return elementNames;
        }

        /// <summary>
        /// Builds the text for a package according to Type, the lower-cased selected column. For
        /// "element", each element of pck is listed, with its children when Isincludesubelements is
        /// set. For "relationships", their connectors are listed once each. For "package", elements
        /// are skipped.
        /// </summary>
        public StringBuilder subPackTxt(Package pck, StringBuilder elementNames, string Type)
        {
            if (!Type.Equals("package"))
            {
                foreach (Element ele in pck.Elements)
                {
                    if (Type.Equals("element"))
                    {
                        elementNames = AppendEleNames(ele.Stereotype, ele.Name, elementNames);
                        if (Isincludesubelements)
                        {
                            elementNames = subPackelementTxt(ele, elementNames);
                        }
                    }
                    else if (Type.Equals("relationships"))
                    {
                        elementNames = AppendConnNames(ele, elementNames);
                        if (Isincludesubelements)
                        {
                            elementNames = subPackRelpTxt(ele, elementNames);
                        }
                    }
                }
            }
            // Nested packages are visited, depth first and with the same Type, only when
            // Isincludesubpackage is true. For "package" without sub-elements, each nested
            // package's own name is added before descending.
            if (Isincludesubpackage || (Isincludesubpackage && Isincludesubelements))
            {
                foreach (Package np in pck.Packages)
                {
                    if (!Isincludesubelements && Type.Equals("package"))
                    {
                        elementNames = AppendEleNames(np.StereotypeEx, np.Name, elementNames);
                    }
                    elementNames = subPackTxt(np, elementNames, Type);
                }

            }
            return elementNames;
        }

        /// <summary>
        /// Appends one line with the name, prefixed by the first stereotype in angle brackets when
        /// one is set. For example, Stereo "block,extra" and Name "Pump" give
        /// "&lt;&lt;block&gt;&gt;Pump"; an empty or null Stereo gives just "Pump".
        /// </summary>
        public StringBuilder AppendEleNames(string Stereo, string Name, StringBuilder elementNames)
        {
            string stype = !string.IsNullOrEmpty(Stereo)
                    ? Stereo.Split(',').FirstOrDefault()
                    : "";

            elementNames = !string.IsNullOrEmpty(Stereo) ? elementNames.AppendLine("<<" + stype + ">>" + Name) : elementNames.AppendLine(Name);

            return elementNames;
        }
        /// <summary>
        /// Appends the name of each connector of ele that is not yet listed. ConnGuid holds the
        /// GUIDs already written, so a connector reached from both of its ends appears once;
        /// callers clear it before each new list.
        /// </summary>
        public StringBuilder AppendConnNames(Element ele, StringBuilder elementNames)
        {
            foreach (Connector conn in ele.Connectors)
            {
                if (!ConnGuid.Contains(conn.ConnectorGUID))
                {
                    elementNames.AppendLine(conn.Name);
                    ConnGuid.Add(conn.ConnectorGUID);
                }
            }
            return elementNames;
        }

        /// <summary>
        /// Rewrites the text of each text box whose click hyperlink starts with "E*", using the
        /// element, package, diagram, attribute or method named by the GUID in the link. The link
        /// is written back in the same form, and the presentation is saved once at the end.
        /// </summary>
        public void ToRefreshText()
        {
            try
            {
                StringBuilder elementNames = new StringBuilder();

                var activeDoc = Globals.ThisAddIn.Application.ActivePresentation;
                int slidecount = activeDoc.Slides.Count;
                for (int i = 0; i < slidecount; i++)
                {
                    // PowerPoint slide indexes start at 1, hence i + 1 for the zero-based counter.
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in activeDoc.Slides[i + 1].Shapes)
                    {
                        if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            if (shape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                var shpRange = shape.TextFrame.TextRange;
                                var test = shpRange.Text;

                                var shHlink = shpRange.ActionSettings[Microsoft.Office.Interop.PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink;
                                if (shHlink.Address != null && shHlink.Address.StartsWith("E*"))
                                {
                                    // Text links have the form "E*guid" or
                                    // "E*guid*type*column*includeSubPackages*includeSubElements".
                                    // Part 0 is the marker, part 1 is the GUID, and parts 2 to 5
                                    // appear only in the long form. Other links, such as a web
                                    // address, are not the add-in's and are left alone.
                                    string[] splitaddress = shHlink.Address.Split('*');
                                    // The short form "E*guid" splits into two parts, so only the
                                    // fallback lookup in the else branch below is used.
                                    var guid = splitaddress[1];
                                    if (splitaddress.Length > 2)
                                    {
                                        string type = splitaddress[2];
                                        var selectedcolumn = splitaddress[3];
                                        // The flags arrive as "True" or "False" text and are
                                        // stored in the shared fields that the list builders read.
                                        this.Isincludesubpackage = Convert.ToBoolean(splitaddress[4]);
                                        this.Isincludesubelements = Convert.ToBoolean(splitaddress[5]);

                                        // type picks the kind of model item the GUID names, and
                                        // selectedcolumn picks which list of it is written. Both
                                        // are compared lower-cased, so the stored case does not
                                        // matter.
                                        if (type.ToLower() == "package")
                                        {
                                            Package pck = Session.Repository.GetPackageByGuid(guid);
                                            if (pck != null)
                                            {
                                                // The builder is shared across shapes, so it is
                                                // cleared before each new list.
                                                elementNames.Clear();
                                                // For the package column, the package's own name
                                                // comes first, followed by the nested package names
                                                // from subPackTxt.
                                                if (selectedcolumn.ToLower() == "package")
                                                {
                                                    elementNames = AppendEleNames(pck.StereotypeEx, pck.Name, elementNames);
                                                }
                                                else if (selectedcolumn.ToLower() == "relationships")
                                                {
                                                    // A relationships list starts with an empty ConnGuid
                                                    // so connectors listed for an earlier shape are not
                                                    // skipped.
                                                    ConnGuid.Clear();
                                                }
                                                elementNames = subPackTxt(pck, elementNames, selectedcolumn.ToLower());
                                                // AppendLine writes a carriage return and line feed;
                                                // removing the carriage returns leaves one line feed
                                                // between names in the text box.
                                                shpRange.Text = elementNames.ToString().Replace("\r", string.Empty);
                                            }
                                        }
                                        else if (type.ToLower() == "diagram")
                                        {
                                            // A diagram link shows the diagram name, the names of
                                            // its element objects, or the connectors of those
                                            // elements, depending on the selected column. A
                                            // failure in the lookup or the listing is logged, and
                                            // the shape keeps its old text.
                                            EA.Diagram diag = null;
                                            try
                                            {
                                                diag = Session.Repository.GetDiagramByGuid(guid);
                                                elementNames.Clear();
                                                if (selectedcolumn.ToLower() == "diagram links")
                                                {
                                                    ConnGuid.Clear();
                                                }
                                                if (selectedcolumn.ToLower() == "diagram")
                                                {
                                                    shpRange.Text = diag.Name;
                                                }
                                                else
                                                {
                                                    foreach (DiagramObject DiagObj in diag.DiagramObjects)
                                                    {
                                                        // Each diagram object is resolved to its element by
                                                        // ID before its name or connectors are added.
                                                        Element ele = Session.Repository.GetElementByID(DiagObj.ElementID);
                                                        if (selectedcolumn.ToLower() == "diagram objects")
                                                        {
                                                            elementNames = AppendEleNames(ele.Stereotype, ele.Name, elementNames);
                                                        }
                                                        else if (selectedcolumn.ToLower() == "diagram links")
                                                        {
                                                            elementNames = AppendConnNames(ele, elementNames);
                                                        }
                                                    }
                                                    shpRange.Text = elementNames.ToString().Replace("\r", string.Empty);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                diag = null; ErrorLogs.LogException(ex);
                                            }
                                        }
                                        else if (type.ToLower() == "elements")
                                        {
                                            Element ele = Session.Repository.GetElementByGuid(guid);
                                            if (ele != null)
                                            {
                                                elementNames.Clear();
                                                // For an element, relationships lists its own
                                                // connectors and then those of its child elements,
                                                // attribute and method list those members, and any
                                                // other column lists the element and its children.
                                                if (selectedcolumn.ToLower() == "relationships")
                                                {
                                                    ConnGuid.Clear();
                                                    elementNames = AppendConnNames(ele, elementNames);
                                                    elementNames = subPackRelpTxt(ele, elementNames);
                                                }
                                                else if (selectedcolumn.ToLower() == "attribute")
                                                {
                                                    foreach (EA.Attribute att in ele.Attributes)
                                                    {
                                                        elementNames = AppendEleNames(att.Stereotype, att.Name, elementNames);

                                                    }
                                                }
                                                else if (selectedcolumn.ToLower() == "method")
                                                {
                                                    // Each method is written as its name with its
                                                    // parameter types in order, comma separated. For
                                                    // example, a method Add with parameters int and
                                                    // string and stereotype "op" gives
                                                    // "<<op>>Add(int,string)".
                                                    foreach (Method op in ele.Methods)
                                                    {
                                                        var sb = new StringBuilder();
                                                        // Parameters.GetAt takes a short index, so the loop
                                                        // counter is Int16.
                                                        for (Int16 var = 0; var < op.Parameters.Count; var++)
                                                        {
                                                            EA.Parameter pt = op.Parameters.GetAt(var);
                                                            sb.Append(pt.Type);
                                                            if (var < op.Parameters.Count - 1)
                                                            {
                                                                sb.Append(",");
                                                            }
                                                        }
                                                        var stype = !string.IsNullOrEmpty(op.Stereotype) ? op.Stereotype.Split(',').FirstOrDefault() : "";

                                                        elementNames = !string.IsNullOrEmpty(op.Stereotype)
                                                                              ? elementNames.AppendLine("<<" + stype + ">>" + op.Name + "(" + sb.ToString() + ")")
                                                                              : elementNames.AppendLine(op.Name + "(" + sb.ToString() + ")");
                                                    }
                                                }
                                                else
                                                {
                                                    elementNames = AppendEleNames(ele.Stereotype, ele.Name, elementNames);
                                                    elementNames = subPackelementTxt(ele, elementNames);
                                                }
                                                shpRange.Text = elementNames.ToString().Replace("\r", string.Empty);
                                            }
                                        }
                                        else if (type.ToLower() == "attribute")
                                        {
                                            // A single attribute is written as one line, using its
                                            // whole Stereotype string without taking only the
                                            // first entry as AppendEleNames does.
                                            EA.Attribute attr = Session.Repository.GetAttributeByGuid(guid);
                                            if (attr != null)
                                            {
                                                shpRange.Text = !string.IsNullOrEmpty(attr.Stereotype) ? "<<" + attr.Stereotype + ">>" + attr.Name : attr.Name;
                                            }
                                        }
                                        else if (type.ToLower() == "method")
                                        {
                                            // A single method is written the same way as in the
                                            // element's method list, with only its first
                                            // stereotype.
                                            Method op = Session.Repository.GetMethodByGuid(guid);
                                            if (op != null)
                                            {
                                                var sb = new StringBuilder();
                                                for (Int16 var = 0; var < op.Parameters.Count; var++)
                                                {
                                                    EA.Parameter pt = op.Parameters.GetAt(var);
                                                    sb.Append(pt.Type);
                                                    if (var < op.Parameters.Count - 1)
                                                    {
                                                        sb.Append(",");
                                                    }
                                                }
                                                var stype = !string.IsNullOrEmpty(op.Stereotype)
                                                        ? op.Stereotype.Split(',').FirstOrDefault()
                                                        : "";

                                                shpRange.Text = !string.IsNullOrEmpty(op.Stereotype) ? "<<" + stype + ">>" + op.Name + "(" + sb.ToString() + ")" : op.Name + "(" + sb.ToString() + ")";
                                            }
                                        }
                                        // The link is rewritten in the long form. The booleans are
                                        // written as "True" or "False", which Convert.ToBoolean
                                        // reads back on the next refresh.
                                        shHlink.Address = "E" + "*" + guid + "*" + type + "*" + selectedcolumn + "*" + Isincludesubpackage + "*" + Isincludesubelements;
                                    }
                                    else
                                    {
                                        // The short form carries no type, so the GUID is tried as
                                        // an element, then as a package, then as a diagram, and
                                        // the first match supplies the text. An element found here
                                        // keeps its whole stereotype string.
                                        Element ele = Session.Repository.GetElementByGuid(guid);
                                        if (ele != null)
                                        {
                                            shpRange.Text = !string.IsNullOrEmpty(ele.Stereotype) ? "<<" + ele.Stereotype + ">>" + ele.Name : ele.Name;
                                        }
                                        else
                                        {
                                            Package pck = Session.Repository.GetPackageByGuid(guid);
                                            if (pck != null)
                                            {
                                                shpRange.Text = pck.Name;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    EA.Diagram diag = Session.Repository.GetDiagramByGuid(guid);
                                                    if (diag != null)
                                                    {
                                                        shpRange.Text = diag.Name;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    ErrorLogs.LogException(ex);
                                                }
                                            }
                                        }
                                        shHlink.Address = "E" + "*" + guid;
                                    }
                                    ErrorLogs.ImportLog("Text refreshed --> " + shHlink.Address);


                                }


                            }

                        }
                    }
                }
                // Saving at the end leaves the presentation in the saved state that Validation
                // requires for the next open or refresh.
                activeDoc.Save();
            }
            catch (Exception ex)
            {
                // An error outside the per-shape handling stops the whole text refresh; the slide
                // view case is recognised by its message text.
                Cursor.Current = Cursors.Default;
                ErrorLogs.LogException(ex);
                if (ex.Message.Contains("No slide is currently in view."))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SLIDE_VIEW"), Session.ProductName);
                }
            }
        }

        /// <summary>
        /// Replaces each linked diagram picture with a fresh image from the model. A picture
        /// qualifies when it is named DIAGRAM, has no text frame, table or chart, and its click
        /// link has the form "D*guid*name". The image is saved under
        /// EAWordImporter.Globals.PPTDiagPath and inserted as a new picture at the old bounds with
        /// the same name and link; then the old shape is deleted.
        /// </summary>
        public void ToRefreshDiagrams()
        {
            var activeDoc = Globals.ThisAddIn.Application.ActivePresentation;
            try
            {
                int slidecount = activeDoc.Slides.Count;
                foreach (Slide sld in activeDoc.Slides)
                {
                    try
                    {
                        int shapecount = sld.Shapes.Count;

                        // The shapes are copied to a list first, because new pictures are added
                        // and old ones deleted while the loop runs.
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape item in sld.Shapes.Cast<Microsoft.Office.Interop.PowerPoint.Shape>().ToList())
                        {
                            // Each shape has its own try block, so one failing diagram does not
                            // stop the rest of the slide.
                            try
                            {
                                if (item.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue && item.HasTable != Microsoft.Office.Core.MsoTriState.msoTrue && item.HasChart != Microsoft.Office.Core.MsoTriState.msoTrue)
                                {
                                    string[] splitaddress = new string[0];
                                    var shHlink = item.ActionSettings[Microsoft.Office.Interop.PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink;
                                    if (item.Name.Equals("DIAGRAM", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        if (shHlink.Address != null)
                                        {
                                            // A link with fewer than three parts makes the
                                            // indexing below throw, and the per-shape catch logs
                                            // it.
                                            splitaddress = shHlink.Address.Split('*');
                                            var type = splitaddress[0];
                                            var guid = splitaddress[1];
                                            var name = splitaddress[2];
                                            if (type == "D")
                                            {
                                                // Session.path is set to the diagram folder, which
                                                // is created if missing, before images are written
                                                // into it.
                                                Session.path = EAWordImporter.Globals.PPTDiagPath;
                                                if (!Directory.Exists(Session.path))
                                                    Directory.CreateDirectory(Session.path);
                                               

                                                // The project is reloaded and open diagrams are
                                                // refreshed for each linked diagram, so each image
                                                // reflects the repository at the moment it is drawn.
                                                Session.Repository.GetProjectInterface().ReloadProject();

                                                Session.Repository.RefreshOpenDiagrams(true);
                                                EA.Diagram diag;
                                                bool isDiagram = false;
                                                try
                                                {
                                                    // A GUID that does not resolve throws here, and
                                                    // continue skips the shape, leaving the old picture
                                                    // in place.
                                                    diag = Session.Repository.GetDiagramByGuid(guid);
                                                    isDiagram = true;
                                                }
                                                catch
                                                {
                                                    continue;
                                                }



                                                // The image is written only when a folder path is
                                                // set. The diagram is opened, saved to a file named
                                                // from the GUID and the third link part, then closed
                                                // again.
                                                if (Session.path != "")
                                                {
                                                    Session.Repository.OpenDiagram(diag.DiagramID);
                                                    Session.Repository.GetProjectInterface().SaveDiagramImageToFile(Session.path + "\\" + splitaddress[1] + name);
                                                    Session.Repository.CloseDiagram(diag.DiagramID);
                                                }
                                                if (isDiagram)
                                                {

                                                    // The old shape's position and size are read before
                                                    // it is deleted, so the new picture can take its
                                                    // place.
                                                    var l = item.Left;
                                                    var t = item.Top;
                                                    var w = item.Width;
                                                    var h = item.Height;
                                                    var z = item.ZOrderPosition;
                                                    var shps = sld.Shapes;
                                                    // The picture is embedded rather than linked, so the
                                                    // image file can be removed afterwards.
                                                    var sNew = sld.Shapes.AddPicture(Session.path + guid + name, MsoTriState.msoFalse, MsoTriState.msoTrue, l, t, w, h);
                                                    // The name and link are copied from the old shape so
                                                    // that the next refresh finds this picture again.
                                                    sNew.Name = "DIAGRAM";
                                                    sNew.ActionSettings[Microsoft.Office.Interop.PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink.Address = "D" + "*" + guid + "*" + name;
                                                    var newZOrder = sNew.ZOrderPosition;
                                                    sNew.Left = l;
                                                    sNew.Top = t;
                                                    sNew.Height = h;
                                                    sNew.Width = w;
                                                    // Image files in the folder whose names are a braced
                                                    // GUID followed by the same name part are deleted
                                                    // after the picture is embedded.
                                                    foreach (string f in Directory.GetFiles(Session.path, "*" + name))
                                                    {
                                                        var fOnly = Path.GetFileName(f);
                                                        if (fOnly.StartsWith("{") && fOnly.EndsWith("}" + name))
                                                        {
                                                            File.Delete(f);
                                                        }
                                                    }
                                                    // The old shape is removed last, once the new one is
                                                    // in place.
                                                    item.Delete();
                                                    ErrorLogs.ImportLog("Diagram refreshed --> " + guid);
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogs.LogException(ex);
                                
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                         
                    }
                }
                // The presentation is saved once, after all slides are processed.
                activeDoc.Save();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ErrorLogs.LogException(ex);
                if (ex.Message.Contains("No slide is currently in view."))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SLIDE_VIEW"), Session.ProductName);
                }
            }
        }

        /// <summary>
        /// Adds a table row, through element1, for each element in np and in each package nested
        /// under it; nested packages are visited first, depth first.
        /// </summary>
        public void package1(Package np)
        {
            foreach (Package npk in np.Packages)
            {
                package1(npk);
            }
            foreach (Element ne in np.Elements)
            {
                element1(ne);
            }
        }

        /// <summary>
        /// Adds one row to dt for ne unless EAWIImageList.IncludeListInTreeNode returns true for
        /// its type. A column whose name starts with "tag_" is filled from a tagged value, and any
        /// other column from an element property. Child elements are then processed the same way
        /// when Isincludesubelements is true, whether or not ne itself was added.
        /// </summary>
        public void element1(Element ne)
        {
            var newRowNew = dt.NewRow();
            if (!EAWIImageList.IncludeListInTreeNode(ne.Type))
            {
                foreach (DataColumn col in dt.Columns)
                {
                    var columname = col.ColumnName;
                    if (columname.StartsWith("tag_"))
                    {
                        newRowNew[columname] = CommonUtilities.taggedValue(columname, ne);
                    }
                    else
                    {
                        newRowNew[columname] = CommonUtilities.elementProperties(columname, ne);
                    }
                }
                dt.Rows.Add(newRowNew);
                dt.AcceptChanges();
            }
            if ((Isincludesubelements && Isincludesubpackage) || Isincludesubelements)
            {
                foreach (Element er in ne.Elements)
                {
                    element1(er);
                }
            }
        }

        /// <summary>
        /// Follows the same walk as package1, but passes each element to element2, which produces
        /// relationship rows instead of element rows.
        /// </summary>
        public void package2(Package np)
        {
            foreach (Package npk in np.Packages)
            {
                package2(npk);
            }
            foreach (Element ne in np.Elements)
            {
                element2(ne);
            }
        }

        /// <summary>
        /// Adds one row to dt for each connector of ne whose GUID is not yet in ConnGuid, then
        /// records that GUID, so a connector shared by two walked elements is listed once. Elements
        /// whose type IncludeListInTreeNode accepts get no rows, but their children are still
        /// walked when Isincludesubelements is set.
        /// </summary>
        public void element2(Element ne)
        {
            if (!EAWIImageList.IncludeListInTreeNode(ne.Type))
            {

                foreach (Connector con in ne.Connectors)
                {
                    if (!ConnGuid.Contains(con.ConnectorGUID))
                    {
                        var newRowIR = dt.NewRow();
                        foreach (DataColumn col in dt.Columns)
                        {
                            var columnName = col.ColumnName;
                            newRowIR[columnName] = CommonUtilities.RelationshipProperties(columnName, con);
                            // For a View column, a connector found in Dlinks replaces the property
                            // value: IsHidden text "False" becomes Visible and anything else
                            // becomes Hidden. Dlinks is rebuilt only when a DR table is refreshed.
                            if (columnName == "View")
                            {
                                if (Dlinks.Count > 0 && Dlinks.ContainsKey(con.ConnectorID))
                                {
                                    if (Dlinks[con.ConnectorID] == "False")
                                    {
                                        newRowIR[columnName] = "Visible";
                                    }
                                    else
                                    {
                                        newRowIR[columnName] = "Hidden";
                                    }
                                }
                            }

                        }
                        dt.Rows.Add(newRowIR);
                        dt.AcceptChanges();
                        ConnGuid.Add(con.ConnectorGUID);
                    }
                }
            }
            if ((Isincludesubelements && Isincludesubpackage) || Isincludesubelements)
            {
                foreach (Element er in ne.Elements)
                {
                    element2(er);
                }
            }
        }

        /// <summary>
        /// Rebuilds each linked table. AddtableAddress writes the link as
        /// projectGuid*type*guid*includeSubPackages*includeSubElements*columns. For each linked
        /// table, Builddt creates dt with a header row, the branch for the type fills the rows, and
        /// AddtableAddress swaps in a new table that carries the same link.
        /// </summary>
        public void ToRefreshTable()
        {

            var activeDoc = Globals.ThisAddIn.Application.ActivePresentation;
            try
            {
                int slidecount = activeDoc.Slides.Count;
                foreach (Slide sld in activeDoc.Slides)
                {
                    List<int> removeIndex = new List<int>();
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape item in sld.Shapes.Cast<Microsoft.Office.Interop.PowerPoint.Shape>().ToList())
                    {
                        if (item.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            string[] splitaddress = new string[0];
                            var shHlink = item.ActionSettings[Microsoft.Office.Interop.PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink;
                            // Only the add-in's own table links, of five or six parts, are read.
                            if (shHlink.Address != null && shHlink.Address.Split('*').Length >= 5)
                            {
                                string selectedcolumn = "";
                                splitaddress = shHlink.Address.Split('*');
                                var type = splitaddress[1];
                                var guid = splitaddress[2];
                                // With six parts, the last holds the comma-separated column list,
                                // which may be empty; with five, Builddt falls back to default
                                // columns.
                                if (splitaddress.Length == 6)
                                {
                                    selectedcolumn = splitaddress[5];
                                }
                                // The flags are parsed from "True" or "False" text. Any other text
                                // makes Convert.ToBoolean throw, which ends the whole refresh
                                // through the outer catch.
                                this.Isincludesubpackage = Convert.ToBoolean(splitaddress[3]);
                                this.Isincludesubelements = Convert.ToBoolean(splitaddress[4]);
                                removeIndex.Add(item.Id);

                                // dt is rebuilt before the branch below, because every row builder
                                // writes into the columns that Builddt creates.
                                this.Builddt(item, selectedcolumn, type);

                                // By the calls made: T and PR list a package's elements or
                                // connectors, TE and ER one element's, DRT and DR the objects or
                                // connectors of a diagram, EAT and AT an element's attributes or
                                // one attribute, and EMT and MT an element's methods or one
                                // method.
                                if (type == "T")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    Package pck = Session.Repository.GetPackageByGuid(guid);
                                    if (pck != null)
                                    {
                                        // With both flags set, package1 walks nested packages and
                                        // child elements. With neither, only the package's direct
                                        // elements are added, since element1 does not recurse
                                        // while sub-elements are off. With only sub-packages,
                                        // package1 covers the package and its nested packages
                                        // without child elements. With only sub-elements, the
                                        // direct elements are added with their children.
                                        if (Isincludesubpackage && Isincludesubelements)
                                        {
                                            package1(pck);
                                        }
                                        else if (!Isincludesubpackage && !Isincludesubelements)
                                        {
                                            foreach (Element ne in pck.Elements)
                                            {
                                                element1(ne);
                                            }
                                        }
                                        else
                                        {
                                            if (Isincludesubpackage)
                                            {
                                                package1(pck);
                                            }
                                            if (Isincludesubelements)
                                            {
                                                foreach (Element ne in pck.Elements)
                                                {
                                                    element1(ne);
                                                }
                                            }
                                        }

                                    }
                                }
                                else if (type == "TE")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    Element ele = Session.Repository.GetElementByGuid(guid);
                                    if (ele != null)
                                    {
                                        element1(ele);
                                    }
                                }
                                else if (type == "PR")
                                {
                                    // ConnGuid starts empty for each relationship table, so each
                                    // connector of this table is listed once.
                                    ConnGuid = new List<string>();
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    Package pck = Session.Repository.GetPackageByGuid(guid);
                                    if (pck != null)
                                    {
                                        if (Isincludesubpackage && Isincludesubelements)
                                        {
                                            package2(pck);
                                        }
                                        else if (!Isincludesubpackage && !Isincludesubelements)
                                        {
                                            foreach (Element ne in pck.Elements)
                                            {
                                                element2(ne);
                                            }
                                        }
                                        else
                                        {
                                            if (Isincludesubpackage)
                                            {
                                                package2(pck);
                                            }
                                            if (Isincludesubelements)
                                            {
                                                foreach (Element ne in pck.Elements)
                                                {
                                                    element2(ne);
                                                }
                                            }
                                        }

                                    }

                                }
                                else if (type == "ER")
                                {

                                    ConnGuid = new List<string>();

                                    Session.Repository.GetProjectInterface().ReloadProject();

                                    Element ele = Session.Repository.GetElementByGuid(guid);
                                    if (ele != null)
                                    {
                                        element2(ele);
                                        // ToTable(true) keeps only distinct rows, so identical
                                        // rows collapse into one and the header row stays first.
                                        dt = dt.DefaultView.ToTable(true);
                                    }

                                }
                                else if (type == "DR")
                                {
                                    ConnGuid = new List<string>();
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    EA.Diagram diag = Session.Repository.GetDiagramByGuid(guid);
                                    // Dlinks maps each connector ID on the diagram to its IsHidden
                                    // flag as text, which element2 reads to fill a View column.
                                    Dlinks = new Dictionary<int, string>();
                                    if (diag != null)
                                    {
                                        foreach (DiagramLink dln in diag.DiagramLinks)
                                        {
                                            Dlinks.Add(dln.ConnectorID, dln.IsHidden.ToString());
                                        }

                                        // Objects on the diagram are resolved to elements by ID,
                                        // and their connectors are added through element2.
                                        foreach (DiagramObject diobj in diag.DiagramObjects)
                                        {
                                            Element ele = Session.Repository.GetElementByID(diobj.ElementID);
                                            element2(ele);
                                        }
                                        dt = dt.DefaultView.ToTable(true);
                                    }
                                }
                                else if (type == "DRT")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    EA.Diagram diag = Session.Repository.GetDiagramByGuid(guid);
                                    if (diag != null)
                                    {
                                        // Each diagram object contributes one element row, and
                                        // duplicates are then removed by the distinct copy below.
                                        foreach (DiagramObject diobj in diag.DiagramObjects)
                                        {
                                            Element ele = Session.Repository.GetElementByID(diobj.ElementID);
                                            element1(ele);
                                        }
                                        dt = dt.DefaultView.ToTable(true);
                                    }
                                }
                                else if (type == "EAT")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    Element ele = Session.Repository.GetElementByGuid(guid);
                                    if (ele != null)
                                    {
                                        // Each attribute of the element becomes one row through
                                        // attributeelement.
                                        foreach (EA.Attribute attr in ele.Attributes)
                                        {
                                            attributeelement(attr);
                                        }
                                    }
                                }
                                else if (type == "AT")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    EA.Attribute attr = Session.Repository.GetAttributeByGuid(guid);
                                    if (attr != null)
                                    {
                                        attributeelement(attr);
                                    }
                                }
                                else if (type == "EMT")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    Element ele = Session.Repository.GetElementByGuid(guid);
                                    if (ele != null)
                                    {
                                        // Each method of the element becomes one row through
                                        // methodelement.
                                        foreach (Method omethod in ele.Methods)
                                        {
                                            methodelement(omethod);
                                        }
                                    }
                                }
                                else if (type == "MT")
                                {
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    Method omethod = Session.Repository.GetMethodByGuid(guid);
                                    if (omethod != null)
                                    {
                                        methodelement(omethod);
                                    }

                                }

                                // This adds a new table shape to the slide and deletes the old
                                // one; the loop walks a copy of the shape list taken before.
                                this.AddtableAddress(sld, item, selectedcolumn, guid, type);
                                ErrorLogs.ImportLog("Table refreshed --> " + type + "*" + guid);

                            }

                        }

                    }

                    // The presentation is saved after each slide's tables have been replaced.
                    activeDoc.Save();
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ErrorLogs.LogException(ex);
                if (ex.Message.Contains("No slide is currently in view."))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SLIDE_VIEW"), Session.ProductName);
                }
            }

        }

        /// <summary>
        /// Starts dt fresh with one header row. A column list such as "Name,tag_Owner" gives
        /// columns Name and tag_Owner, skipping repeats, and a header row reading Name and Owner,
        /// because the four-character tag_ prefix is dropped. With no list, PR, ER, DR and DRT
        /// tables get Source and Target columns, and all other types get Name and Notes.
        /// </summary>
        private void Builddt(Microsoft.Office.Interop.PowerPoint.Shape shape, string SelectedColumn, string Type)
        {
            dt = new DataTable();
            var dr = dt.NewRow();

            if (SelectedColumn != "")
            {
                var columnlist = SelectedColumn.Split(',');
                foreach (var column in columnlist)
                {
                    if (!dt.Columns.Contains(column))
                    {
                        dt.Columns.Add(column);
                    }
                    if (column.StartsWith("tag_"))
                    {
                        dr[column] = column.Substring(4);
                    }
                    else
                    {
                        dr[column] = column;
                    }
                }
                dt.Rows.Add(dr);
            }
            else
            {
                List<string> relationsTypes = new List<string>() { "PR", "ER", "DR", "DRT" };
                if (!relationsTypes.Contains(Type))
                {
                    dt.Columns.Add("Name");
                    dt.Columns.Add("Notes");
                    dr["Name"] = "Name";
                    dr["Notes"] = "Notes";
                    dt.Rows.Add(dr);
                }
                else
                {
                    dt.Columns.Add("Source");
                    dt.Columns.Add("Target");
                    dr["Source"] = "Source";
                    dr["Target"] = "Target";
                    dt.Rows.Add(dr);
                }


            }
            dt.AcceptChanges();

        }

        /// <summary>
        /// Creates a table with one row per dt row, header included, and one column per dt column,
        /// then copies the text in and writes the link. It then moves the table to the old shape's
        /// position and size and deletes the old shape.
        /// </summary>
        private void AddtableAddress(Slide slide, Microsoft.Office.Interop.PowerPoint.Shape shape, string SelectedColumn, string Guid, string Type)
        {
            var pl = shape.Left;
            var pt = shape.Top;
            var pw = shape.Width;
            var ph = shape.Height;
            Microsoft.Office.Interop.PowerPoint.Shape oShape = slide.Shapes.AddTable(dt.Rows.Count, dt.Columns.Count, -1, -1, -1, -1);
            int tableRow;
            tableRow = 1; // refers to the table's row
            for (int dataTableRow = 0; dataTableRow < dt.Rows.Count; dataTableRow++)
            {
                int s = 1; // refers to th eslide's column
                for (int dataTableCol = 0; dataTableCol < dt.Columns.Count; dataTableCol++)
                {
                    // PowerPoint cell indexes start at 1, so dt row 0, the header, lands in table
                    // row 1 and dt column 0 in table column 1.
                    oShape.Table.Cell(tableRow, s).Shape.TextFrame.TextRange.Text = dt.Rows[dataTableRow][dataTableCol].ToString();

                    s = s + 1;
                }
                tableRow = tableRow + 1;
            }
            // This is the link format that ToRefreshTable parses, with the project GUID first and
            // the booleans written as "True" or "False". For example, type TE with both flags off
            // and columns "Name" gives "<projectGuid>*TE*<guid>*False*False*Name".
            oShape.ActionSettings[Microsoft.Office.Interop.PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink.Address = Session.Repository.ProjectGUID + "*" + Type + "*" + Guid + "*" + Isincludesubpackage + "*" + Isincludesubelements + "*" + SelectedColumn;
            oShape.Left = pl;
            oShape.Top = pt;
            oShape.Height = ph;
            oShape.Width = pw;
            shape.Delete();
        }

        /// <summary>
        /// Returns true when the list contains the Id of shpe, and false otherwise, including for
        /// an empty list.
        /// </summary>
        public bool ispreviousShape(List<int> list, Microsoft.Office.Interop.PowerPoint.Shape shpe)
        {
            if (list.Where(ls => ls.Equals(shpe.Id)).ToList().Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion RibbonOperatios

        #region Ribbons Controls Enablse or Disable
        /// <summary>
        /// Disables each item placed directly in a group of the tab, then turns About and Help back
        /// on. ModelNameTextBox sits inside box1 rather than directly in a group, so it is disabled
        /// explicitly.
        /// </summary>
        private void DisableAllFields()
        {
            foreach (RibbonGroup rt in this.tabPPT.Groups)
            {
                foreach (RibbonControl fld in rt.Items)
                {
                    fld.Enabled = false;
                }
            }

            ModelNameTextBox.Enabled = false;
            btnAbout.Enabled = true;
            btnHelp.Enabled = true;
        }

        /// <summary>
        /// Enables each item placed directly in a group of the tab. Controls nested in box1 keep
        /// their own state, so ModelNameTextBox is not enabled by this loop.
        /// </summary>
        private void enableAllFields()
        {
            foreach (RibbonGroup rt in this.tabPPT.Groups)
            {
                foreach (RibbonControl fld in rt.Items)
                {
                    fld.Enabled = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows the About box with the license state. When no repository is open, a temporary one
        /// is created with EA dialogs suppressed for the license check, then exited, and its COM
        /// wrappers are collected.
        /// </summary>
        private void btnAbout_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                bool _newRep = false;
                var _repo = Session.Repository;
                if (_repo == null)
                {
                    _repo = new Repository();
                    _repo.SuppressEADialogs = true;
                    _newRep = true;
                }
                EAWI.ShowAbout(EAWI.CheckLicense(_repo));
                if (_newRep)
                {
                    _repo.Exit();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
            }
        }

        private void btnHelp_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                EAWI.DoHelp("index.html#PPTPLugin");
            }
            catch (Exception exp)
            {
                ErrorLogs.LogException(exp);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNABLE_TO_OPEN_HELP"), Session.ProductName);
            }
        }

        /// <summary>
        /// Turns log writing on or off to match the checkbox; Load starts it off.
        /// </summary>
        private void chkLogFile_Click(object sender, RibbonControlEventArgs e)
        {
            Session.LogFile = chkLogFile.Checked;
        }

        private void PptRibbon_Close(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Adds one row to dt for the attribute unless IncludeListInTreeNode accepts its type.
        /// Columns starting with "tag_" take attribute tagged values, and other columns take
        /// attribute properties.
        /// </summary>
        public void attributeelement(EA.Attribute a)
        {
            var newRowNe = dt.NewRow();

            if (!EAWIImageList.IncludeListInTreeNode(a.Type))
            {

                foreach (DataColumn col in dt.Columns)
                {
                    var columnsname = col.ColumnName;
                    if (columnsname.StartsWith("tag_"))
                    {
                        newRowNe[columnsname] = CommonUtilities.AttributetaggedValue(columnsname, a);
                    }
                    else
                    {
                        newRowNe[columnsname] = CommonUtilities.attributeProperties(columnsname, a);
                    }
                }
                dt.Rows.Add(newRowNe);
                dt.AcceptChanges();
            }
        }
        /// <summary>
        /// Adds one row to dt for the method in the same way as attributeelement; here the type
        /// filter is applied to the method's return type.
        /// </summary>
        public void methodelement(Method me)
        {
            var newRowNe = dt.NewRow();
            if (!EAWIImageList.IncludeListInTreeNode(me.ReturnType))
            {
                foreach (DataColumn col in dt.Columns)
                {
                    var columnsname = col.ColumnName;
                    if (columnsname.StartsWith("tag_"))
                    {
                        newRowNe[columnsname] = CommonUtilities.OperationtaggedValue(columnsname, me);
                    }
                    else
                    {
                        newRowNe[columnsname] = CommonUtilities.operationProperties(columnsname, me);
                    }
                }
                dt.Rows.Add(newRowNe);
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// When disposing from code, disposes the designer's component container, then lets the
        /// base class release the ribbon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Microsoft.Office.Tools.Ribbon.RibbonDialogLauncher group1_DialogLauncher = this.Factory.CreateRibbonDialogLauncher();
            this.tabPPT = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.box1 = this.Factory.CreateRibbonBox();
            this.ModelNameTextBox = this.Factory.CreateRibbonEditBox();
            this.chkLogFile = this.Factory.CreateRibbonCheckBox();
            this.OpenRepositoryBtn = this.Factory.CreateRibbonSplitButton();
            this.OpenRepository = this.Factory.CreateRibbonGroup();
            this.btnCHooseModelPath = this.Factory.CreateRibbonButton();
            this.btnCOnnectToServe = this.Factory.CreateRibbonButton();
            this.CloudConnection = this.Factory.CreateRibbonButton();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.btnProjectBrowser = this.Factory.CreateRibbonButton();
            this.btnRefresh = this.Factory.CreateRibbonButton();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.btnAbout = this.Factory.CreateRibbonButton();
            this.btnHelp = this.Factory.CreateRibbonButton();
            this.tabPPT.SuspendLayout();
            this.group1.SuspendLayout();
            this.box1.SuspendLayout();
            this.OpenRepository.SuspendLayout();
            this.group3.SuspendLayout();
            this.group2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPPT
            // 
            this.tabPPT.Groups.Add(this.group1);
            this.tabPPT.Groups.Add(this.OpenRepository);
            this.tabPPT.Groups.Add(this.group3);
            this.tabPPT.Groups.Add(this.group2);
            this.tabPPT.Label = "Enterprise Architect";
            this.tabPPT.Name = "tabPPT";
            // 
            // group1
            // 
            this.group1.DialogLauncher = group1_DialogLauncher;
            this.group1.Items.Add(this.box1);
            this.group1.Items.Add(this.chkLogFile);
            this.group1.Items.Add(this.OpenRepositoryBtn);
            this.group1.Label = "Settings";
            this.group1.Name = "group1";
            // 
            // box1
            // 
            this.box1.Items.Add(this.ModelNameTextBox);
            this.box1.Name = "box1";
            // 
            // ModelNameTextBox
            // 
            this.ModelNameTextBox.Enabled = false;
            this.ModelNameTextBox.Label = "Select Model      ";
            this.ModelNameTextBox.Name = "ModelNameTextBox";
            this.ModelNameTextBox.ScreenTip = "Project Name";
            this.ModelNameTextBox.SizeString = "qqqqqqqqqqxxxxxxxxx";
            this.ModelNameTextBox.Text = null;
            // 
            // chkLogFile
            // 
            this.chkLogFile.Label = "Write Log File";
            this.chkLogFile.Name = "chkLogFile";
            this.chkLogFile.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.chkLogFile_Click);
            // 
            // OpenRepositoryBtn
            // 
            this.OpenRepositoryBtn.ButtonType = Microsoft.Office.Tools.Ribbon.RibbonButtonType.ToggleButton;
            this.OpenRepositoryBtn.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.OpenRepositoryBtn.Image = global::EAWIPpt.Properties.Resources.IconOpen;
            this.OpenRepositoryBtn.Label = "Open";
            this.OpenRepositoryBtn.Name = "OpenRepositoryBtn";
            this.OpenRepositoryBtn.ScreenTip = "Open Repository";
            this.OpenRepositoryBtn.SuperTip = "Used to open a existing repository";
            this.OpenRepositoryBtn.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.OpenRepositoryBtn_Click);
            // 
            // OpenRepository
            // 
            this.OpenRepository.Items.Add(this.btnCHooseModelPath);
            this.OpenRepository.Items.Add(this.btnCOnnectToServe);
            this.OpenRepository.Items.Add(this.CloudConnection);
            this.OpenRepository.Label = "OpenRepository";
            this.OpenRepository.Name = "OpenRepository";
            // 
            // btnCHooseModelPath
            // 
            this.btnCHooseModelPath.Image = global::EAWIPpt.Properties.Resources.IconBrowse;
            this.btnCHooseModelPath.Label = "&Local Project";
            this.btnCHooseModelPath.Name = "btnCHooseModelPath";
            this.btnCHooseModelPath.ScreenTip = "Open Local EA model";
            this.btnCHooseModelPath.ShowImage = true;
            this.btnCHooseModelPath.SuperTip = "Used to open EA model";
            this.btnCHooseModelPath.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCHooseModelPath_Click);
            // 
            // btnCOnnectToServe
            // 
            this.btnCOnnectToServe.Image = global::EAWIPpt.Properties.Resources.IconServer;
            this.btnCOnnectToServe.Label = "&Server Connection";
            this.btnCOnnectToServe.Name = "btnCOnnectToServe";
            this.btnCOnnectToServe.ScreenTip = "Connect to Server";
            this.btnCOnnectToServe.ShowImage = true;
            this.btnCOnnectToServe.SuperTip = "Used to connect to the server.";
            this.btnCOnnectToServe.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCOnnectToServe_Click);
            // 
            // CloudConnection
            // 
            this.CloudConnection.Image = global::EAWIPpt.Properties.Resources.IconCloudConnection;
            this.CloudConnection.Label = "&Cloud Connection";
            this.CloudConnection.Name = "CloudConnection";
            this.CloudConnection.ScreenTip = "Connect to Cloud";
            this.CloudConnection.ShowImage = true;
            this.CloudConnection.SuperTip = "Used to Open Cloud Connection";
            this.CloudConnection.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CloudConnection_Click);
            // 
            // group3
            // 
            this.group3.Items.Add(this.btnProjectBrowser);
            this.group3.Items.Add(this.btnRefresh);
            this.group3.Name = "group3";
            // 
            // btnProjectBrowser
            // 
            this.btnProjectBrowser.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnProjectBrowser.Image = global::EAWIPpt.Properties.Resources.Package;
            this.btnProjectBrowser.Label = "Show ProjectBrowser";
            this.btnProjectBrowser.Name = "btnProjectBrowser";
            this.btnProjectBrowser.ScreenTip = "Show Project Browser in Task Panel";
            this.btnProjectBrowser.ShowImage = true;
            this.btnProjectBrowser.SuperTip = "Used to show \'SelectedModel\' in project browser";
            this.btnProjectBrowser.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnProjectBrowser_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnRefresh.Image = global::EAWIPpt.Properties.Resources.Syncicon;
            this.btnRefresh.Label = "Refresh ";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.ScreenTip = "Sync EA with PowerPoint";
            this.btnRefresh.ShowImage = true;
            this.btnRefresh.SuperTip = "used to sync and get the latest stuffs into powerpoint";
            this.btnRefresh.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRefresh_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.btnAbout);
            this.group2.Items.Add(this.btnHelp);
            this.group2.Name = "group2";
            // 
            // btnAbout
            // 
            this.btnAbout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAbout.Image = global::EAWIPpt.Properties.Resources.IconAbout;
            this.btnAbout.Label = "About";
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.ShowImage = true;
            this.btnAbout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAbout_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnHelp.Image = global::EAWIPpt.Properties.Resources.IconHelp;
            this.btnHelp.Label = "Help";
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.ShowImage = true;
            this.btnHelp.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHelp_Click);
            // 
            // PptRibbon
            // 
            this.Name = "PptRibbon";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.tabPPT);
            this.Close += new System.EventHandler(this.PptRibbon_Close);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.PptRibbon_Load);
            this.tabPPT.ResumeLayout(false);
            this.tabPPT.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.box1.ResumeLayout(false);
            this.box1.PerformLayout();
            this.OpenRepository.ResumeLayout(false);
            this.OpenRepository.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion



    }
}
