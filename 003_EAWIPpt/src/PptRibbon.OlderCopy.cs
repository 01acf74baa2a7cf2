/*
 * Drives a PowerPoint ribbon that opens an EA model (a local .eap file or a server database picked
 * in the OLE DB data link dialog), shows a Project Browser task pane, and refreshes model-linked
 * content in the active presentation. Model links are stored as click-hyperlink addresses of
 * '*'-separated parts whose first part is a kind letter: E for text, D for diagram pictures and T
 * for tables. Opening a model goes through ToOpenConnection, which replaces the shared
 * Session.Repository and enables the ribbon only on success. Refresh reloads the project, rebuilds
 * the pane, then runs ToRefreshText, ToRefreshDiagrams and ToRefreshTable in turn, and each of the
 * three saves the presentation. ToRefreshTable sets dt and the two include flags before package1,
 * element1 and subelements read them.
 */
#pragma warning disable CS1591

namespace EAWIPpt
{
    using Microsoft.Office.Tools.Ribbon;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using EA;
    using EAWordImporter;
    using System.IO;
    using System.Linq;
    using System.Data;
    using Office = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using ADODB;



    public partial class PptRibbon : RibbonBase
    {
        /// <summary>
        /// Content of the Project Browser pane, replaced by a new instance whenever the pane is
        /// rebuilt. btnProjectBrowser and btnRefresh act only when this is not null, that is after
        /// a model was opened through the file or server button.
        /// </summary>
        public Taskpanel myUserControl1;
        /// <summary>
        /// Latest pane added to CustomTaskPanes. A rebuild hides the previous pane and adds a new
        /// one, so this field always points at the most recently added pane.
        /// </summary>
        public Microsoft.Office.Tools.CustomTaskPane myCustomTaskPane;
        /// <summary>
        /// Table built during a table refresh. ToRefreshTable creates it for each linked table
        /// before package1, element1 or subelements add rows, so those three methods need it set
        /// first.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Parsed from the third and fourth parts of a T link address in ToRefreshTable. element1
        /// reads enableIncludeSubElements to decide whether it recurses into child elements.
        /// </summary>
        bool enableIncludeSubPackage, enableIncludeSubElements;

        private System.ComponentModel.IContainer components;
        internal RibbonGroup group1;
        internal RibbonBox box1;
        internal RibbonEditBox ModelNameTextBox;
        internal RibbonButton btnCOnnectToServe;
        internal RibbonButton btnCHooseModelPath;
        internal RibbonButton btnProjectBrowser;
        internal RibbonButton btnRefresh;
        internal RibbonGroup group2;
        internal RibbonButton btnAbout;
        internal RibbonButton btnHelp;

        /// <summary>
        /// The base class takes the ribbon factory of the add-in, and InitializeComponent creates
        /// the controls declared below.
        /// </summary>
        public PptRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer's component container before base disposal, but only on an
        /// explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads and initializes ribbon.
        /// </summary>
        private void PptRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            // Labels are set first, then every control is disabled except About and Help until
            // ToOpenConnection succeeds.
            SetLanguageDefaults();
            DisableAllFields();
        }

        /// <summary>
        /// Sets language xml value in ribbon controls.
        /// </summary>
        private void SetLanguageDefaults()
        {
            // Each label comes from the language resources by key. The file and server buttons and
            // group2 are not relabelled here.
            ModelNameTextBox.Label = LanguageUtilities.GetStringValue("SELECT_MODEL");
            btnProjectBrowser.Label = LanguageUtilities.GetStringValue("RIBBON_SHOW_PROJECTBROWSER");
            btnRefresh.Label = LanguageUtilities.GetStringValue("RIBBON_REFRESH");
            group1.Label = LanguageUtilities.GetStringValue("RIBBON_SELECTION_GROUPBOX");
            btnAbout.Label = LanguageUtilities.GetStringValue("ABOUT");
            btnHelp.Label = LanguageUtilities.GetStringValue("HELP");
        }

        /// <summary>
        /// Checks that the active presentation is saved
        /// before a model is opened
        /// </summary>
        private bool Validation()
        {
            // Returns true only when the add-in, the application and an active presentation all
            // exist, the presentation has been saved to disk, and it has no unsaved edits. A
            // missing add-in, application or presentation returns false with no message. Each of
            // the two save checks shows its own message.
            if (Globals.ThisAddIn != null)
            {
                if (Globals.ThisAddIn.Application != null)
                {
                    if (Globals.ThisAddIn.Application.ActivePresentation != null)
                    {
                        PowerPoint.Presentation presentation = Globals.ThisAddIn.Application.ActivePresentation;
                        if (presentation!=null)
                        {

                            //check document is saved or not
                            if (presentation.Path == "")
                            {
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_PPT"));
                                return false;

                            }
                            else if (presentation.Saved == Office.MsoTriState.msoFalse)
                            {
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_EDITED_PPT"));
                                return false;

                            }
                        }
                        return true;
                    }
                   
                }
            }

            return false;

        }

        /// <summary>
        /// Asks for an .eap file, closes any open repository, opens the chosen file, marks the
        /// session as file based and rebuilds the Project Browser pane. Nothing happens unless
        /// Validation passes and the dialog returns OK.
        /// </summary>
        private void btnCHooseModelPath_Click(object sender, RibbonControlEventArgs e)
        {
          
            if (Validation())
            {
                OpenFileDialog openfile = new OpenFileDialog();
                openfile.Title = "Select EAP file";
                openfile.Filter = "EAP Files (.eap files)|*.eap";
                if (openfile.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Non-modal progress notice, shown while the model opens and closed at the
                        // end of the success path.
                        AlertMessages alertmess = new AlertMessages();
                        alertmess.label1.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_LABEL");
                        alertmess.Show();
                        alertmess.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_OPENING_EA_MODEL");

                        // The text box is the record of the chosen model. Refresh and Project
                        // Browser test it for emptiness, and Project Browser passes it back to
                        // ToOpenConnection.
                        ModelNameTextBox.Text = openfile.FileName.ToString();
                        // ToOpenConnection repeats this close sequence, so whichever runs first
                        // releases the old repository and sets the field to null.
                        if (Session.Repository != null)
                        {
                            Session.Repository.CloseFile();
                            Session.Repository.CloseAddins();
                            Session.Repository.Exit();
                            Session.Repository = null;

                        }
                        ToOpenConnection(ModelNameTextBox.Text);
                        // False marks a file-based model. The server button sets the same flag to
                        // true.
                        EAWordImporter.Globals.Is_Connected_to_Server = false;
                        Cursor.Current = Cursors.WaitCursor;
                        // The pane is null before the first model is opened, so it is only hidden
                        // when one already exists.
                        if (myCustomTaskPane != null)
                        {
                            myCustomTaskPane.Visible = false;

                        }

                        myUserControl1 = null;
                        myUserControl1 = new Taskpanel();
                        // The new Taskpanel is created after ToOpenConnection has replaced
                        // Session.Repository.
                        myCustomTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(myUserControl1, "Project Browser");
                        myCustomTaskPane.Visible = true;

                        Cursor.Current = Cursors.Default;
                        alertmess.Text = "Connected to EA Repository";
                        alertmess.Close();
                    }
                    catch (Exception ex)
                    {

                        // Failures are only logged. No message is shown, and the progress notice
                        // is not closed on this path.
                        ErrorLogs.LogException(ex);
                    }
                }

            }
           

        }
        /// <summary>
        /// In this loads created values in Task pane from EA
        /// </summary>

        private void btnProjectBrowser_Click(object sender, RibbonControlEventArgs e)
        {
            // Rebuilds the Project Browser pane for the model already opened. It needs a valid
            // license, an existing pane control and a non-empty model text. With no pane control
            // it does nothing and shows no message.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (EAWI.ValidLicense())
                {
                    if (myUserControl1 != null)
                    {
                        if (ModelNameTextBox.Text != "")
                        {
                            try
                            {
                                // The old pane is hidden and a new Taskpanel is added over it.
                                myCustomTaskPane.Visible = false;
                                myUserControl1 = null;
                                myUserControl1 = new Taskpanel();
                                myCustomTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(myUserControl1, "Project Browser");
                                myCustomTaskPane.Visible = true;
                            }
                            catch (Exception ex)
                            {

                                // If the rebuild throws, the model is reopened from the text box
                                // and the rebuild is tried once more. A second failure is not
                                // caught here, so the outer handler logs it.
                                ToOpenConnection(ModelNameTextBox.Text);

                                myUserControl1 = null;
                                myUserControl1 = new Taskpanel();
                                myCustomTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(myUserControl1, "Project Browser");
                                myCustomTaskPane.Visible = true;
                                ErrorLogs.LogException(ex);

                            }
                        }
                        else
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_MODEL"));

                        }
                    }

                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"));
                }
            }
            catch (Exception ex)
            {

                ErrorLogs.LogException(ex);
                
            }
            
            // Reached after every outcome, because both catch blocks only log.
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Connects to a server repository chosen through the data link dialog
        /// and opens it with the matching database type.
        /// </summary>

        private void btnCOnnectToServe_Click(object sender, RibbonControlEventArgs e)
        {
            // Shows the data link dialog, opens the chosen connection and identifies the server
            // type. It then reopens the repository through ToOpenConnection with a DBType/Connect
            // string, marks the session as server based and rebuilds the pane. It requires a valid
            // license and a saved presentation.
            try
            {
                if (EAWI.ValidLicense())
                {
                    if (Validation())
                    {
                        MSDASC.DataLinks linkc = new MSDASC.DataLinks();
                        var connection = new ADODB.Connection();

                        // PromptNew returns null when the dialog is cancelled, and then nothing
                        // further happens.
                        connection = linkc.PromptNew();

                        if (connection != null)
                        {
                            // Open is called with empty arguments, so it uses the connection
                            // string the dialog filled in. That string is then copied for the
                            // repository.
                            connection.Open("", "", "", -1);
                            string connString = connection.ConnectionString;
                            // Only a connection that reports State 1 after Open goes on. Any other
                            // state shows the connection-failed message.
                            if (connection.State == 1)
                            {


                                AlertMessages alertmess = new AlertMessages();
                                alertmess.label1.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_LABEL");
                                alertmess.Show();
                                alertmess.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_OPENING_EA_MODEL");
                                // The text box now holds the raw connection string instead of a
                                // file path.
                                ModelNameTextBox.Text = connString;

                                Cursor.Current = Cursors.WaitCursor;
                                // The previous repository is closed before the server type is
                                // identified. If identification fails, Session.Repository stays
                                // null.
                                if (Session.Repository != null)
                                {
                                    Session.Repository.CloseFile();
                                    Session.Repository.CloseAddins();
                                    Session.Repository.Exit();
                                    Session.Repository = null;

                                }
                                // EAWI.ToIdentifyServerType returns -1 for an unrecognised
                                // connection string, and that case takes the failure branch.
                                int ident = EAWI.ToIdentifyServerType(connString);
                                if (ident != -1)
                                {
                                    // The repository string joins the identified type number, the
                                    // data link connection string and a LazyLoad setting.
                                    ToOpenConnection("DBType=" + ident.ToString() + ";Connect=" + connString + "LazyLoad=1;");
                                    EAWordImporter.Globals.Is_Connected_to_Server = true;
                                if (myCustomTaskPane!=null)
                                {
                                        myCustomTaskPane.Visible = false;

                                }
                                myUserControl1 = null;
                                myUserControl1 = new Taskpanel();
                                myCustomTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(myUserControl1, "Project Browser");
                                myCustomTaskPane.Visible = true;

                                Cursor.Current = Cursors.Default;
                                alertmess.Text = "Connected to EA Repository";
                                alertmess.Close();
                                }
                                else
                                {
                                    // The progress notice is closed before the failure message so
                                    // it does not stay on screen.
                                    alertmess.Close();
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_CONNECTION_FAILED"));

                                }
                              
                            }
                            else
                            {
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_CONNECTION_FAILED"));
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"));
                }
            }
            catch (Exception ex)
            {

                // This handler shows the exception text to the user as well as logging it, which
                // the other handlers do not do.
                MessageBox.Show("3");
                MessageBox.Show(ex.ToString());
                ErrorLogs.LogException(ex);
            }

        }

    
        /// <summary>
        /// Closes any open repository, then calls EAWI.OpenEARepository with the given file path or
        /// connection string. On success every ribbon control is enabled. On failure the ribbon is
        /// disabled except the file button, About and Help, so the server button cannot be used
        /// again until a file model opens.
        /// </summary>
        public void ToOpenConnection(string conn)
        {
            try
            {
                // The sequence is CloseFile, CloseAddins, Exit, then null. After it the old
                // repository object is no longer reachable through Session.
                if (Session.Repository != null)
                {
                    Session.Repository.CloseFile();
                    Session.Repository.CloseAddins();
                    Session.Repository.Exit();
                    Session.Repository = null;

                }
                Cursor.Current = Cursors.WaitCursor;
                bool flag = EAWI.OpenEARepository(conn);


                if (flag)
                {

                    Cursor.Current = Cursors.Default;
                    enableAllFields();
                }
                else
                {
                    Cursor.Current = Cursors.Default;

                    // A full garbage collection and a wait for pending finalizers are forced
                    // before the ribbon is disabled.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    DisableAllFields();
                    btnCHooseModelPath.Enabled = true;

                }
            }
            catch (Exception ex)
            {

                // On an exception the ribbon is left as it was and the cursor is not reset here.
                ErrorLogs.LogException(ex);
            }
        }


        /// <summary>
        /// Opens Form1 as a modal dialog and returns after it closes.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            Form1 settings = new Form1();
            settings.ShowDialog();

        }

        /// <summary>
        /// Validates the presentation, requires a model text and shows a progress notice. When a
        /// pane exists, it reloads the project, rebuilds the pane, then refreshes linked text,
        /// diagrams and tables in that order. When no pane exists, the notice is shown and closed
        /// without any refresh.
        /// </summary>
        private void btnRefresh_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Validation())
                {
                    if (this.ModelNameTextBox.Text != "")
                    {

                        Cursor.Current = Cursors.WaitCursor;
                        AlertMessages alertmess = new AlertMessages();
                        alertmess.label1.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_LABEL");
                        alertmess.Show();
                        alertmess.Text = LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_REFRESHING");

                        if (myUserControl1 != null)
                        {
                            try
                            {
                                
                                    // ReloadProject runs first, so the GUID lookups in the three
                                    // refresh methods read the current model.
                                    Session.Repository.GetProjectInterface().ReloadProject();
                                    
                                    myCustomTaskPane.Visible = false;
                                    myUserControl1 = null;
                                    myUserControl1 = new Taskpanel();
                                    
                                    myCustomTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(myUserControl1, "Project Browser");
                                    myCustomTaskPane.Visible = true;
                                    // Each refresh walks every slide on its own and saves the
                                    // presentation. ToRefreshDiagrams also reloads the project
                                    // again for each diagram link.
                                    ToRefreshText();
                                    ToRefreshDiagrams();
                                    ToRefreshTable();
                            }
                            catch (Exception ex)
                            {
                                ErrorLogs.LogException(ex);
                                // The notice is closed and the error shown here. Execution then
                                // continues to the lines after this block.
                                alertmess.Close();
                                MessageBox.Show(ex.Message);
                                
                            }
                        }
                        alertmess.Text = "Connected to EA Repository";
                        alertmess.Close();
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_MODEL"));

                    }
                }
            }
            catch (Exception ex)
            {

                ErrorLogs.LogException(ex);
            }
        }


        /// <summary>
        /// For every shape with text whose click hyperlink holds a '*', looks up the element by the
        /// GUID in the second part. When the element is found, it replaces the whole text of the
        /// shape with the element name and rewrites the link as E*guid. The kind part is read but
        /// not checked. Example: "E*{abc}" with element name Order becomes the text "Order" and
        /// keeps the link "E*{abc}".
        /// </summary>
        public void ToRefreshText()
        {
            try
            {
                if (Globals.ThisAddIn != null)
                {
                    if (Globals.ThisAddIn.Application != null)
                    {
                        if (Globals.ThisAddIn.Application.ActivePresentation != null)
                        {
                            PowerPoint.Presentation presentation = Globals.ThisAddIn.Application.ActivePresentation;
                            PowerPoint.Slides slides = presentation.Slides;
                            int slidescount = slides.Count;

                            for (int j = 0; j < slidescount; j++)
                            {
                                // PowerPoint collections are 1-based, so slide j+1 is fetched. The
                                // Slides collection is read again on every pass.
                                PowerPoint.Slides slides1 = presentation.Slides;
                                PowerPoint.Slide slide = slides1[j + 1];
                                PowerPoint.Shapes shapes = slide.Shapes;

                                foreach (PowerPoint.Shape shape in shapes)
                                {
                                    PowerPoint.Shape s = shape;
                                    if (s.HasTextFrame == Office.MsoTriState.msoTrue)
                                    {
                                        if (s.TextFrame.HasText == Office.MsoTriState.msoTrue)
                                        {
                                            PowerPoint.TextFrame textFrame = s.TextFrame;
                                            PowerPoint.TextRange textRange = textFrame.TextRange;
                                            string textval = textRange.Text;
                                            PowerPoint.ActionSetting actionSetting = textRange.ActionSettings[PowerPoint.PpMouseActivation.ppMouseClick];
                                            PowerPoint.Hyperlink objHyperlink = actionSetting.Hyperlink;
                                            if (objHyperlink.Address != null && objHyperlink.Address.Contains("*"))
                                            {
                                                // The link address has the form "<kind>*<guid>". Any
                                                // address without a '*' is not a model link and
                                                // the text is left as it is.
                                                string[] spstr2 = objHyperlink.Address.Split('*');

                                                // spstr2[1] always exists here, because the address
                                                // contains at least one '*'.
                                                string kind = spstr2[0];
                                                string guid = spstr2[1];
                                                Element ele = Session.Repository.GetElementByGuid(guid);
                                                if (ele != null)
                                                {
                                                    // The whole text range is replaced, so any text
                                                    // around the name in that shape is lost.
                                                    textRange.Text = ele.Name;
                                                    objHyperlink.Address = "E*" + guid;

                                                }



                                            }
                                        }
                                    }
                                }
                            }

                            // Saved once after all slides. An exception anywhere skips the save
                            // and is only logged.
                            presentation.Save();
                        }
                    }
                }
            }
            catch (Exception e)
            {

                ErrorLogs.LogException(e);
            }
        }

        /// <summary>
        /// For each slide, replaces every picture-like shape named DIAGRAM that has a D*guid link
        /// with a fresh image of that diagram, exported from the model. The new picture takes the
        /// same position and size. Old shapes are collected in dels and deleted after the shape
        /// loop. Each shape and each slide has its own catch, so one bad link does not stop the
        /// others.
        /// </summary>
        public void ToRefreshDiagrams()
        {
            if (Globals.ThisAddIn != null)
            {
                if (Globals.ThisAddIn.Application != null)
                {
                    if (Globals.ThisAddIn.Application.ActivePresentation != null)
                    {
                        PowerPoint.Presentation Presentation = Globals.ThisAddIn.Application.ActivePresentation;
                        try
                        {
                            PowerPoint.Slides slides = Presentation.Slides;
                            int slidescount = slides.Count;
                            int slidenumber = 1;

                            foreach (PowerPoint.Slide slide in Presentation.Slides)
                            {
                                try
                                {
                                    int shapenumber = 1;
                                    int shpecount = slide.Shapes.Count;
                                    // dels holds ids of replaced shapes. presvshpelist holds ids
                                    // of candidate shapes found before any change, and
                                    // presvshpelist1 holds the candidates handled so far.
                                    List<int> dels = new List<int>();
                                    List<int> presvshpelist = new List<int>();
                                    List<int> presvshpelist1 = new List<int>();

                                    foreach (PowerPoint.Shape shape in slide.Shapes)
                                    {
                                        try
                                        {
                                            // Candidates are shapes with no text frame, table or
                                            // chart, such as pictures.
                                            if (shape.HasTextFrame != Office.MsoTriState.msoTrue && shape.HasTable != Office.MsoTriState.msoTrue && shape.HasChart != Office.MsoTriState.msoTrue)
                                            {
                                                presvshpelist.Add(shape.Id);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorLogs.LogException(ex);
                                        }
                                    }

                                    foreach (PowerPoint.Shape shape in slide.Shapes)
                                    {
                                        int shped = slide.Shapes.Count;
                                        try
                                        {
                                            // Pictures added during this loop have ids outside
                                            // presvshpelist, so ispreviousShape skips them. The
                                            // count comparison stops handling shapes once every
                                            // earlier candidate has been seen.
                                            if (ispreviousShape(presvshpelist, shape) && presvshpelist.Count != presvshpelist1.Count)
                                            {
                                                presvshpelist1.Add(shape.Id);
                                                if (shape.HasTextFrame != Office.MsoTriState.msoTrue && shape.HasTable != Office.MsoTriState.msoTrue && shape.HasChart != Office.MsoTriState.msoTrue)
                                                {
                                                    PowerPoint.Slide slde = slide;
                                                    string[] spstr1 = new string[] { };
                                                    PowerPoint.ActionSetting actionSetting = shape.ActionSettings[PowerPoint.PpMouseActivation.ppMouseClick];
                                                    PowerPoint.Hyperlink objHyperlink = actionSetting.Hyperlink;
                                                    // Shape names are matched to DIAGRAM ignoring case.
                                                    // A link without '*' makes spstr1[1] throw, and the
                                                    // per-shape catch logs it.
                                                    if (shape.Name.Equals("DIAGRAM", StringComparison.InvariantCultureIgnoreCase) && objHyperlink.Address != null)
                                                    {

                                                        spstr1 = objHyperlink.Address.Split('*');
                                                        string kind = spstr1[0];
                                                        string guid = spstr1[1];
                                                        if (kind == "D")
                                                        {
                                                            // The image is exported into the presentation folder
                                                            // as <folder>\<guid>.jpg. For example, link
                                                            // "D*{1234}" gives the file {1234}.jpg there. The
                                                            // project is reloaded and open diagrams refreshed
                                                            // before each export.
                                                            Session.path = Presentation.Path;
                                                            Session.Repository.GetProjectInterface().ReloadProject();
                                                            Session.Repository.RefreshOpenDiagrams(true);
                                                            if (Session.path != "")
                                                            {
                                                                Session.Repository.GetProjectInterface().PutDiagramImageToFile(spstr1[1], Session.path + "\\" + spstr1[1] + ".jpg", 1);
                                                            }
                                                            bool hascurId = false;
                                                            try
                                                            {
                                                                // GetDiagramByGuid is only used as an existence
                                                                // test. If it throws, the shape is skipped with
                                                                // continue and keeps its old picture.
                                                                Diagram curdiag = Session.Repository.GetDiagramByGuid(guid);
                                                                hascurId = true;
                                                            }
                                                            catch
                                                            {
                                                                continue;

                                                            }
                                                            if (hascurId)
                                                            {
                                                                dels.Add(shape.Id);
                                                                var pcLeft = shape.Left;
                                                                var pcTop = shape.Top;
                                                                var pcWidth = shape.Width;
                                                                var pcHeight = shape.Height;
                                                                var pzorder = shape.ZOrderPosition;
                                                                var pshapes = slde.Shapes;
                                                                // AddPicture with LinkToFile false and
                                                                // SaveWithDocument true embeds the image, so
                                                                // deleting the file afterwards leaves the slide
                                                                // picture intact.
                                                                var pshape = slde.Shapes.AddPicture(Session.path + "\\" + guid + ".jpg", Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue, pcLeft, pcTop, pcWidth, pcHeight);
                                                                // The new picture gets the same name and D*guid link
                                                                // as the old one, so the next refresh finds it
                                                                // again.
                                                                pshape.Name = "DIAGRAM";
                                                                pshape.ActionSettings[PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink.Address = "D*" + guid;
                                                                var plOrder = pshape.ZOrderPosition;
                                                                // Position and size are set again after adding, so
                                                                // the picture covers exactly the area of the
                                                                // replaced shape.
                                                                pshape.Left = pcLeft;
                                                                pshape.Top = pcTop;
                                                                pshape.Height = pcHeight;
                                                                pshape.Width = pcWidth;


                                                                // Every .jpg in the presentation folder whose name
                                                                // starts with '{' and ends with '}.jpg' is deleted,
                                                                // not only the file exported here.
                                                                string[] files =System.IO.Directory.GetFiles(Session.path, "*.jpg");
                                                                foreach (string file in files)
                                                                {
                                                                    string filename = file.Split('\\').LastOrDefault();
                                                                    if (filename.StartsWith("{" ) && filename.EndsWith("}.jpg"))
                                                                    {
                                                                        File.Delete(file);
                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }
                                                }
                                                shapenumber++;
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                            ErrorLogs.LogException(ex);
                                        }
                                    }

                                    // Deletion waits until after the enumeration, because deleting
                                    // inside the foreach would change the collection being
                                    // enumerated.
                                    for (int shpes = 1; shpes <= slide.Shapes.Count; shpes++)
                                    {
                                        foreach (int s in dels)
                                        {
                                            if (slide.Shapes[shpes].Id == s)
                                            {
                                                slide.Shapes[shpes].Delete();
                                            }

                                        }
                                    }
                                    slidenumber++;
                                }
                                catch (Exception ex)
                                {

                                    ErrorLogs.LogException(ex);
                                }
                            }

                            // Saved once after all slides have been processed.
                            Presentation.Save();
                        }
                        catch (Exception ex)
                        {

                            ErrorLogs.LogException(ex);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Walks a package depth first: all child packages recursively, then the package's own
        /// elements through element1. Example: package A holding package B with element b1, and its
        /// own element a1, adds rows b1 then a1.
        /// </summary>
        public void package1(Package np)
        {
            foreach (Package p1 in np.Packages)
            {
                package1(p1);


            }
            foreach (EA.Element obj in np.Elements)
            {
                element1(obj);
            }
        }
        /// <summary>
        /// Adds the element's Name and Notes as a row of dt. When enableIncludeSubElements is true,
        /// it recurses into the element's child elements, so every nested level is added after its
        /// parent.
        /// </summary>
        public void element1(Element ne)
        {
            DataRow row = dt.NewRow();
            row = dt.NewRow();
            row["Name"] = ne.Name;
            row["Notes"] = ne.Notes;
            dt.Rows.Add(row);
            dt.AcceptChanges();

            // The condition is true exactly when enableIncludeSubElements is true, whatever
            // enableIncludeSubPackage holds.
            if ((enableIncludeSubElements == true && enableIncludeSubPackage == true) || enableIncludeSubElements == true)
            {
                foreach (EA.Element se in ne.Elements)
                {
                    element1(se);
                }
            }
        }
        /// <summary>
        /// Adds each direct child element through element1, which recurses further when
        /// enableIncludeSubElements is set.
        /// </summary>
        public void subelements(EA.Element subne)
        {

            foreach (EA.Element suse in subne.Elements)
            {

                string sn = suse.Name;
                element1(suse);
            }
        }

        /// <summary>
        /// For each slide, rebuilds every table shape whose click link has the form
        /// T*guid*subpackages*subelements with the rows of that package. The new table takes the
        /// same position, size and link, and the old tables are deleted after the shape loop. This
        /// method has no per-slide or per-shape catch, so an exception ends the whole refresh and
        /// Presentation.Save is not reached.
        /// </summary>
        public void ToRefreshTable()
        {
            if (Globals.ThisAddIn != null)
            {
                if (Globals.ThisAddIn.Application != null)
                {
                    if (Globals.ThisAddIn.Application.ActivePresentation != null)
                    {
                        PowerPoint.Presentation Presentation = Globals.ThisAddIn.Application.ActivePresentation;
                        try
                        {
                            PowerPoint.Slides slides = Presentation.Slides;
                            int slidescount = slides.Count;
                            int slidenumber = 1;

                            foreach (PowerPoint.Slide slide in Presentation.Slides)
                            {
                                int shapenumber = 1;
                                List<int> presvshpelist = new List<int>();
                                List<int> dels = new List<int>();
                                List<int> presvshpelist1 = new List<int>();
                                // Ids of tables present before any change are recorded, so tables
                                // added later in the loop are skipped by ispreviousShape.
                                foreach (PowerPoint.Shape shape in slide.Shapes)
                                {
                                    if (shape.HasTable == Office.MsoTriState.msoTrue)
                                    {
                                        presvshpelist.Add(shape.Id);
                                    }
                                }
                                foreach (PowerPoint.Shape shape in slide.Shapes)
                                {
                                    var shped = slide.Shapes.Count;


                                    if (ispreviousShape(presvshpelist, shape) && presvshpelist.Count != presvshpelist1.Count)
                                    {
                                        presvshpelist1.Add(shape.Id);
                                        if (shape.HasTable == Office.MsoTriState.msoTrue)
                                        {
                                            PowerPoint.Slide slde = slide;
                                            string[] spstr1 = new string[] { };
                                            PowerPoint.ActionSetting actionSetting = shape.ActionSettings[PowerPoint.PpMouseActivation.ppMouseClick];
                                            PowerPoint.Hyperlink objHyperlink = actionSetting.Hyperlink;
                                            if (objHyperlink.Address != null)
                                            {

                                                // The link must have at least four '*'-separated
                                                // parts. Convert.ToBoolean takes the "True" and
                                                // "False" text that the link rewrite below produces.
                                                spstr1 = objHyperlink.Address.Split('*');
                                                string kind = spstr1[0];
                                                string guid = spstr1[1];
                                                string subpk = spstr1[2];
                                                string subele = spstr1[3];

                                                // The flags are stored in fields because package1
                                                // and element1 read them.
                                                enableIncludeSubPackage = Convert.ToBoolean(subpk);
                                                enableIncludeSubElements = Convert.ToBoolean(subele);
                                                if (kind == "T")
                                                {
                                                    // The project is reloaded before each package
                                                    // lookup. A GUID with no package leaves the table as
                                                    // it is.
                                                    Session.Repository.GetProjectInterface().ReloadProject();
                                                    Package pkgid = Session.Repository.GetPackageByGuid(guid);
                                                    if (pkgid != null)
                                                    {
                                                        dels.Add(shape.Id);
                                                        var pcLeft = shape.Left;
                                                        var pcTop = shape.Top;
                                                        var pcWidth = shape.Width;
                                                        var pcHeight = shape.Height;
                                                        var pzorder = shape.ZOrderPosition;

                                                         // A new table is created for each linked package.
                                                         // Its first data row holds the literal column
                                                         // titles, so the slide table starts with a header
                                                         // row.
                                                         dt = new DataTable();
                                                        dt.Columns.Add("Name");
                                                        dt.Columns.Add("Notes");
                                                        dt.AcceptChanges();
                                                        DataRow row = dt.NewRow();

                                                        row["Name"] = "Name";
                                                        row["Notes"] = "Notes";
                                                        dt.Rows.Add(row);
                                                        dt.AcceptChanges();
                                                        // Both flags set: every nested package is walked,
                                                        // and every element is expanded into its child
                                                        // elements.
                                                        if (enableIncludeSubPackage == true && enableIncludeSubElements == true)
                                                        {
                                                            package1(pkgid);

                                                        }
                                                        else if (enableIncludeSubPackage == false && enableIncludeSubElements == false)
                                                        {
                                                            foreach (EA.Element ne in pkgid.Elements)
                                                            {
                                                                row = dt.NewRow();
                                                                row["Name"] = ne.Name;
                                                                row["Notes"] = ne.Notes;
                                                                dt.Rows.Add(row);
                                                                dt.AcceptChanges();

                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Exactly one flag is set here. Subpackages alone
                                                            // walk nested packages without expanding child
                                                            // elements. Subelements alone add the direct
                                                            // elements, each followed by all of its nested
                                                            // children.
                                                            if (enableIncludeSubPackage ==true)
                                                            {
                                                                package1(pkgid);
                                                            }
                                                            if (enableIncludeSubElements == true)
                                                            {
                                                                foreach (EA.Element ne in pkgid.Elements)
                                                                {
                                                                    row = dt.NewRow();
                                                                    row["Name"] = ne.Name;
                                                                    row["Notes"] = ne.Notes;
                                                                    dt.Rows.Add(row);
                                                                    dt.AcceptChanges();
                                                                    subelements(ne);

                                                                }
                                                            }

                                                        }

                                                        // The table size equals the row count of dt,
                                                        // including the header row, by its two columns.
                                                        var slidenew = slde.Shapes.AddTable(dt.Rows.Count, dt.Columns.Count, -1f, -1f, -1f, -1f);
                                                        // row1 and col are the 1-based cell positions that
                                                        // match the 0-based r and c of dt.
                                                        int row1 = 1;
                                                        int col = 1;
                                                        // For each row and column, set the cell text
                                                        for (int r = 0; r < dt.Rows.Count; r++)
                                                        {
                                                            col = 1;
                                                            for (int c = 0; c < dt.Columns.Count; c++)
                                                            {
                                                                slidenew.Table.Cell(row1, col).Shape.TextFrame.TextRange.Text = dt.Rows[r][c].ToString();
                                                                col++;
                                                            }
                                                            row1++;
                                                        }
                                                        // The booleans format as "True" or "False". For
                                                        // example, with flags true and false the link
                                                        // becomes T*guid*True*False, which the next refresh
                                                        // parses back.
                                                        slidenew.ActionSettings[PowerPoint.PpMouseActivation.ppMouseClick].Hyperlink.Address = "T*" + guid + "*" + enableIncludeSubPackage + "*" + enableIncludeSubElements;
                                                        slidenew.Left = pcLeft;
                                                        slidenew.Top = pcTop;
                                                        slidenew.Height = pcHeight;
                                                        slidenew.Width = pcWidth;


                                                    }
                                                }

                                            }
                                        }
                                    }
                                }

                                // Replaced tables are deleted after the enumeration, in the same
                                // way as in ToRefreshDiagrams.
                                for (int shpes = 1; shpes <= slide.Shapes.Count; shpes++)
                                {
                                    foreach (int s in dels)
                                    {
                                        if (slide.Shapes[shpes].Id == s)
                                        {
                                            slide.Shapes[shpes].Delete();
                                        }

                                    }
                                }
                                slidenumber++;
                            }

                            // Saved once, and only when every slide finished without an exception.
                            Presentation.Save();
                        }
                        catch (Exception ex)
                        {

                            ErrorLogs.LogException(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the shape's Id appears in the list, and false for an empty list.
        /// </summary>
        public bool ispreviousShape(List<int> list, PowerPoint.Shape shpe)
        {
            List<int> filtersShape = list.Where(ls => ls.Equals(shpe.Id)).ToList();
            if (filtersShape.Count > 0)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// To Disable Button controls and fields untill connect to EA repository
        /// </summary>
        private void DisableAllFields()
        {
            // Turns off every control in each group of tabPPT. The model text box is then turned
            // off again explicitly, and About and Help are turned back on, so only those two stay
            // usable.
            foreach (RibbonGroup group in tabPPT.Groups)
            {
                foreach (RibbonControl btns in group.Items)
                {

                    btns.Enabled = false;
                }
            }
            ModelNameTextBox.Enabled = false;
            btnAbout.Enabled = true;
            btnHelp.Enabled = true;

        }
        /// <summary>
        /// Turns on every control in each group of tabPPT, including the model text box, About and
        /// Help.
        /// </summary>
        private void enableAllFields()
        {
            foreach (RibbonGroup group in tabPPT.Groups)
            {
                foreach (RibbonControl btns in group.Items)
                {

                    btns.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Opens the help page at the add-in's anchor. Any failure is logged and a message is
        /// shown.
        /// </summary>
        private void btnHelp_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                EAWI.DoHelp("index.html#PPTPLugin");

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNABLE_TO_OPEN_HELP"));
            }
            
        }
    }
}



#pragma warning restore CS1591
