/*
 * A dialog that lists the profile files found in two folders in a read-only grid and lets the user
 * add, copy, edit, view, delete, import and export them. Proflemanagerload rebuilds the grid from
 * disk each time it runs: rows from the user-defined folder come first, then rows from the
 * system-defined folder, each tagged with its type in the third column. The constructor calls it
 * once, and the add, save-as, delete, import and edit handlers call it again after they change
 * files. Handlers read the selected row's name and type cells to find a file, refuse edit and
 * delete for system-defined rows, and log any exception through ErrorLogs.
 */
using EAObdatoVisioImporter.Common;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FileSystem = EAWordImporter.FileSystem;

namespace EAObdatoVisioImporter.Model
{
    /// <summary>
    /// Form for managing the import profiles
    /// </summary>
    public partial class EAObdatoProfileManager : Form
    {
        #region Variable Declaration        
        /// <summary>
        /// Shared document used only by Import_profile_Click, which reloads it on each import. The
        /// other handlers parse into their own local documents of the same name.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Holds the documentPath attribute of the root element of the last imported file. Its
        /// presence is the only test that decides whether a file is accepted as a profile.
        /// </summary>
        private XmlAttribute profileDocPath;

        private Globals gb = new Globals();

        #endregion Variable Declaration

        #region Default Constructor
        /// <summary>
        /// The profile folders the manager lists and writes, and the create-profile form it opens:
        /// this importer's; another importer's manager gives its own. Messages are titled with
        /// ProductName, the product of the manager's own assembly.
        /// </summary>
        protected virtual string VisioProfileDirPath => Session.VisioProfileDirPath;
        /// <summary>
        /// Folder whose files are listed as system-defined. Delete and Edit refuse them, and
        /// save-as and export read from it.
        /// </summary>
        protected virtual string UVisioProfileDirPath => Session.UVisioProfileDirPath;
        /// <summary>
        /// A null grid opens the form for a new profile. Otherwise the form gets the grid, so it
        /// can read the selected row, and a mode string: the handlers here pass "Edit Profile" or
        /// "View Profile".
        /// </summary>
        protected virtual Form CreateProfileForm(DataGridView dataGrid, string mode) =>
            dataGrid == null ? new EAObdatoCreateProfile() : new EAObdatoCreateProfile(dataGrid, mode);

        /// <summary>
        /// Constructor for the EAObdatoProfileManager class
        /// </summary>
        public EAObdatoProfileManager()
        {
            // This must run before Proflemanagerload, which binds data to the grid that this
            // creates.
            InitializeComponent();
            Proflemanagerload();
            // The designer sets KeyPreview, so the form sees Escape before the focused grid or
            // button does.
            this.KeyDown += this.HandleEsc;
        }
        
        /// <summary>
        /// Handle Esc Key Event
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">KeyEventArgs event</param>
        private void HandleEsc(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape closes the dialog the same way the Close button does.
                this.Close();
            }
        }

        #endregion Default Constructor

        #region Events

        /// <summary>
        /// Method for Creating new profile
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e">event</param>
        private void Create_profile_Click(object sender, EventArgs e)
        {
            try
            {
                // Called with no grid, so the form starts empty instead of from the selected row.
                Form frmprofile = CreateProfileForm(null, null);
                // ShowDialog blocks until the create form closes, so the reload below already sees
                // any file it saved.
                frmprofile.ShowDialog();
                // The grid is rebuilt from disk to show the new profile.
                Proflemanagerload();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Profile Manager Window
        /// </summary>
        public void Proflemanagerload()
        {
            // A failure before or while the folders are listed is logged here and leaves the grid
            // as it was. Failures for single files are handled inside LoadProfilesFromDirectory.
            try
            {
                //Get the user define Profile path 
                string userProfilePath = VisioProfileDirPath;

                //Get the system define Profile path 
                string sessionUVisioProfileDirPath = UVisioProfileDirPath;

                // Both lists start empty, so a missing folder adds no rows instead of throwing.
                object[] sProfilePath = new object[0];
                object[] uProfilePath = new object[0];

                // Every file in the folder is listed, whatever its extension, newest creation time
                // first. Files that don't parse as profiles are dropped later, one at a time.
                if (Directory.Exists(UVisioProfileDirPath))
                {
                    // This list is read into sProfilePath, which is later tagged as system
                    // defined.
                    var files = (from f in new DirectoryInfo(sessionUVisioProfileDirPath).GetFiles()
                                 orderby f.CreationTime descending
                                 select f).ToArray();
                    // The FileInfo array is stored as object[], and each item is turned back into
                    // a name through ToString later.
                    sProfilePath = files;
                }

                //Check user define Profile path exist or not
                if (Directory.Exists(VisioProfileDirPath))
                {
                    //Get the user define Profile path files
                    var ufiles = (from f in new DirectoryInfo(userProfilePath).GetFiles()
                                  orderby f.CreationTime descending
                                  select f).ToArray();
                    
                    // User-defined files, newest first, are shown above all system-defined rows.
                    uProfilePath = ufiles;
                }
                // Assigned here and never read later in the method.
                string filepath = string.Empty;

                // A new table is built on every call, so each reload replaces the rows instead of
                // adding to them.
                DataTable dt = new DataTable();
                DataColumn DC = new DataColumn("Profile Name");
                DataColumn DC1 = new DataColumn("Profile Description");
                DataColumn DC2 = new DataColumn("Profile Type");

                dt.Columns.Add(DC);
                dt.Columns.Add(DC1);
                dt.Columns.Add(DC2);

                // The grid is bound before rows are added. The view follows the table, so rows
                // added later still appear.
                this.ProfileManagerGridView.DataSource = dt.DefaultView;

                ProfileManagerGridView.RowsDefaultCellStyle.BackColor = Color.White;
                ProfileManagerGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.AliceBlue;

                // Order matters: user rows go first, so row 0, which is selected below, is the
                // newest user profile whenever one loads.
                LoadProfilesFromDirectory(uProfilePath, VisioProfileDirPath, Globals.PROFILE_TYPE_USER_DEFINED_DG, dt);
                // System-defined rows follow. If a name exists in both folders, two rows with the
                // same name appear.
                LoadProfilesFromDirectory(sProfilePath, UVisioProfileDirPath, Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG, dt);

                // With no rows there is nothing to select. AllowUserToAddRows is off, so no blank
                // entry row is counted.
                if (ProfileManagerGridView.Rows.Count > 0)
                {
                    ProfileManagerGridView.ClearSelection();
                    ProfileManagerGridView.Rows[0].Selected = true;
                    // The current cell is moved too, not only the selection, so keyboard focus and
                    // SelectedRows agree on row 0 for the handlers.
                    ProfileManagerGridView.CurrentCell = ProfileManagerGridView.Rows[0].Cells[0];
                    ProfileManagerGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    ProfileManagerGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                }
            }
            catch (Exception exe)
            {
                // Exceptions are logged only. The dialog stays open with whatever the grid last
                // held.
                ErrorLogs.LogException(exe);
            }
        }

        /// <summary>
        /// LoadProfilesFromDirectory method
        /// </summary>
        /// <param name="files">files</param>
        /// <param name="dirPath"> DirPath</param>
        /// <param name="profileType">profileType</param>
        private void LoadProfilesFromDirectory(object[] files, string dirPath, string profileType, DataTable dt)
        {
            // Each file is handled on its own, so one bad file costs only its own row.
            foreach (object filePath in files)
            {
                try
                {
                    // Replace removes every ".profile" in the text, not only the extension. The
                    // result becomes the displayed profile name. A listed FileInfo prints its bare
                    // name under .NET but its full path under Mono, so only the name is taken.
                    string fileName = Path.GetFileName(filePath.ToString()).Replace(".profile", string.Empty);
                    // dirPath is joined by plain concatenation, so it must end with a directory
                    // separator. For example, "Sales.profile" gives the name "Sales", and the code
                    // reads dirPath + "Sales.profile".
                    string profileContents = FileSystem.ReadFile(dirPath + Path.GetFileName(fileName + ".profile"), true);

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(profileContents);

                    // The file must have a root Profile element with a description attribute. If
                    // either is missing, the chained access throws and the catch below skips the
                    // file.
                    string description = doc.SelectSingleNode("/Profile").Attributes["description"].Value;
                    DataRow dRow = dt.NewRow();
                    // Column order matches the table: name, description, type. Handlers later read
                    // cells 0 and 2 by position.
                    dRow[0] = fileName;
                    dRow[1] = description;
                    dRow[2] = profileType;
                    dt.Rows.Add(dRow);
                    ProfileManagerGridView.DataSource = dt.DefaultView;
                }
                catch (Exception exe)
                {
                    // Unreadable, non-XML or incomplete files are logged and left out of the grid,
                    // and the loop moves on.
                    ErrorLogs.LogException(exe);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnClose control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">EventArgs instance containing the event data.</param>        
        private void Close_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing the form ends its ShowDialog call.
                Close();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the HelpButtonClicked event of the EAProfileManager control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">EventArgs instance containing the event data.</param>
        private void EAProfileManager_HelpButtonClicked(object sender, EventArgs e)
        {
            // The wait cursor shows while the help topic opens.
            Cursor.Current = Cursors.WaitCursor;
            // Opens the help page at the anchor for this dialog.
            CommonUtilities.DoHelp("index.html#BPMNProfileManager");
        }

        /// <summary>
        /// Method for saving profile in specified path
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e">event</param>
        private void save_as_Click(object sender, EventArgs e)
        {
            // With no selection, only the notice runs, but the reload at the end of the method
            // still happens.
            if (ProfileManagerGridView.SelectedRows.Count > 0)
            {
                //Collect the Selected Profile Name and get the profile extension
                DataGridViewRow selectedRow = ProfileManagerGridView.SelectedRows[0];
                // Cells 0 and 2 hold the profile name and type that Proflemanagerload put there.
                string profileName = selectedRow.Cells[0].Value.ToString();
                string profileType = selectedRow.Cells[2].Value.ToString();
                //Showing 'Save as' form to get the file name and location to save
                EAObdatoBPMNSaveAs frmSaveAs = new EAObdatoBPMNSaveAs { VisioProfileDirPath = VisioProfileDirPath, UVisioProfileDirPath = UVisioProfileDirPath, Product = ProductName };
                // The Save As form gets both folders so it can check the new name against them.
                // Its name and Result are read only after it closes.
                frmSaveAs.ShowDialog();
                string fileName = frmSaveAs.BPMNSave;
                try
                {
                    // Result false means the user cancelled, and no file is read or written.
                    if (frmSaveAs.Result)
                    {
                        string fileContents = "";
                        // The system folder is checked first, and the user folder is the fallback.
                        // When both hold the same name, the system copy is the one duplicated.
                        string selectedFilePath = Path.Combine(UVisioProfileDirPath, profileName + Session.ProfileFileExtension);
                        string sessionfilePath = Path.Combine(VisioProfileDirPath, profileName + Session.ProfileFileExtension);
                        if (File.Exists(selectedFilePath))
                        {
                            // If this read or the XML parse throws, the outer catch reports that
                            // the source profile could not be found.
                            fileContents = FileSystem.ReadFile(selectedFilePath, true);
                        }
                        else
                        {
                            fileContents = FileSystem.ReadFile(sessionfilePath, true);
                        }

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(fileContents);
                        XmlNode node = doc.DocumentElement.SelectSingleNode("/Profile");

                        // Loaded rows always carry one of these two types, so for them this branch
                        // always runs.
                        if (profileType == Globals.PROFILE_TYPE_USER_DEFINED_DG || profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                        {
                            try
                            {
                                XmlAttribute Typeattr = node.Attributes["type"];
                                XmlAttribute nameattr = node.Attributes["name"];
                                if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG && Typeattr != null)
                                {
                                    // Marks the copy of a system profile by setting its type
                                    // attribute to "2". Copies of user profiles keep their type.
                                    Typeattr.Value = "2";
                                }
                                if (nameattr != null)
                                {
                                    // The internal name attribute is set to the new file name, so
                                    // the copy does not carry the source's name. Files with no
                                    // name attribute are saved unchanged.
                                    nameattr.Value = fileName;
                                }

                                // Every copy is written to VisioProfileDirPath, the user-defined
                                // folder, so after the reload it can be edited and deleted. The
                                // Save As form has refused a name either folder already holds.
                                if (!Directory.Exists(VisioProfileDirPath))
                                {
                                    System.IO.Directory.CreateDirectory(VisioProfileDirPath);
                                }

                                string filePath = Path.Combine(VisioProfileDirPath, fileName + Session.ProfileFileExtension);
                                // XmlDocument.Save writes the edited XML. The text is then read
                                // back and rewritten through FileSystem.WriteFile.
                                doc.Save(filePath);

                                string contents = System.IO.File.ReadAllText(filePath);
                                FileSystem.WriteFile(filePath, contents, false, true);

                                EAVI.CallMessage(ProductName, "The " + fileName + " profile has been saved", MessageBoxButtons.OK);
                            }
                            catch (Exception excp)
                            {
                                // A failure while writing gets its own message, separate from the
                                // missing-source message below.
                                EAVI.CallMessage(ProductName, "Unable to Save " + fileName + ".", MessageBoxButtons.OK);
                                ErrorLogs.LogException(excp);
                            }
                        }
                    }
                }
                catch (Exception sexcp)
                {
                    EAVI.CallMessage(ProductName, "Could not find the source profile " + profileName + ".", MessageBoxButtons.OK);
                    ErrorLogs.LogException(sexcp);
                }
            }
            else
            {
                EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
            }
            // Runs on every path, including cancel and no selection, so the grid always matches
            // the folders afterwards.
            Proflemanagerload();
        }

        /// <summary>
        /// Method for Delete profile
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        private void Delete_profile_Click(object sender, EventArgs e)
        {
            try
            {
                if (ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    #region Profile delete

                    DataGridViewRow selectedRow = ProfileManagerGridView.SelectedRows[0];
                    string profileName = selectedRow.Cells[0].Value.ToString();

                    // System-defined rows are turned away before any file path is built, so only
                    // the user folder can lose files here.
                    if (selectedRow.Cells[2].Value.ToString() == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                    {
                        EAVI.CallMessage("Delete Profile", LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_DELETED"), MessageBoxButtons.OK);
                        return;
                    }
                    string fileName = Path.Combine(VisioProfileDirPath, profileName + Session.ProfileFileExtension);
                    // If the file is gone already, nothing is asked or shown, and the reload just
                    // drops the stale row.
                    if (File.Exists(fileName))
                    {
                        // CallMessage with YesNo returns true for Yes. Only then is the file
                        // deleted.
                        if (EAVI.CallMessage("Delete Profile", LanguageUtilities.GetStringValue("DELETE_PROFILE_CONFIRMATION"), MessageBoxButtons.YesNo))
                        {
                            File.Delete(fileName);
                            EAVI.CallMessage("Delete Profile", "Profile \"" + profileName + "\" has been deleted!", MessageBoxButtons.OK);
                        }                        
                    }
                    // Runs whether or not the file was deleted, so the grid matches the folder.
                    Proflemanagerload();
                    #endregion
                }
                else
                {
                    EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
                }

            }
            catch (Exception exc)
            {
                ErrorLogs.LogException(exc);
            }
        }

        /// <summary>
        /// method for Importing profile
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        private void Import_profile_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter shows only .profile files, but a picked file is still checked below
                // for a documentPath attribute.
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.Title = "Open Profiles";
                openFile.Filter = "Import Profiles (*.profile)|*.profile";

                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    var ProfileFilePath = openFile.FileName.ToString();

                    // A clash is judged only by file name, in either folder, and the contents are
                    // not compared. Both paths are built by concatenation, like the save path
                    // below.
                    if (File.Exists(VisioProfileDirPath + Path.GetFileName(ProfileFilePath)) || File.Exists(UVisioProfileDirPath + Path.GetFileName(ProfileFilePath)))
                    {
                        EAVI.CallMessage("Import Profile!", LanguageUtilities.GetStringValue("NOTIFY_PROFILE_ALREADY_EXISTS"), MessageBoxButtons.OK);
                        return;

                    }
                    else if (!File.Exists(VisioProfileDirPath + Path.GetFileName(ProfileFilePath)))
                    {
                        string fileContents = FileSystem.ReadFile(ProfileFilePath, true);
                        // Parses into the shared field. A parse failure goes to the outer catch
                        // and is only logged.
                        doc.LoadXml(fileContents);
                        XmlNode node = doc.DocumentElement;
                        XmlNode profile = node.SelectSingleNode("/Profile");

                        // The attribute is read from the root element itself. A file without it is
                        // refused with the message below.
                        profileDocPath = node.Attributes["documentPath"];

                        if (profileDocPath != null)
                        {
                            if (doc != null)
                            {
                                if (!Directory.Exists(VisioProfileDirPath))
                                {
                                    System.IO.Directory.CreateDirectory(VisioProfileDirPath);
                                }

                                if (Directory.Exists(VisioProfileDirPath))
                                {
                                    // The import keeps the source file's name and goes into the
                                    // user-defined folder, where it can then be edited and
                                    // deleted.
                                    doc.Save(VisioProfileDirPath + Path.GetFileName(ProfileFilePath));

                                    string contents = System.IO.File.ReadAllText(VisioProfileDirPath + Path.GetFileName(ProfileFilePath));
                                    // The saved text is read back and rewritten through
                                    // FileSystem.WriteFile, the same way save-as does.
                                    FileSystem.WriteFile(VisioProfileDirPath + Path.GetFileName(ProfileFilePath), contents, false, true);

                                    EAVI.CallMessage("Import Profile!", LanguageUtilities.GetStringValue("IMPORT_SUCCESSFULLY"), MessageBoxButtons.OK);
                                    // Reloads only after a successful import. The refusal paths
                                    // leave the grid as it is.
                                    Proflemanagerload();
                                }
                            }
                        }
                        else
                        {
                            EAVI.CallMessage("Import Profile!", "Invalid Profile,Unable to import", MessageBoxButtons.OK);
                        }
                    }
                }
            }
            catch (Exception lexcp)
            {
                // Read, parse and write failures are logged with no message to the user.
                ErrorLogs.LogException(lexcp);
            }
        }
        /// <summary>
        /// Method for Exporting profile
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e">event</param>
        private void Export_profile_Click(object sender, EventArgs e)
        {
            try
            {
                //get the current index which is highlighted
                if (ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    // DataBoundItem is a DataRowView because the grid is bound to the table's
                    // DefaultView.
                    DataRowView view = ProfileManagerGridView.SelectedRows[0].DataBoundItem as DataRowView;

                    //If the row is not bound to data do nothing
                    if (view != null)
                    {
                        //retrieve the profile name
                        var profile = view[0].ToString();
                        // The type column decides which folder the source file is read from.
                        string profileType = view[2].ToString();
                        //creating the save dialog to save the profile as an export
                        SaveFileDialog SFD = new SaveFileDialog();

                        // The dialog suggests the profile's own file name by default.
                        SFD.FileName = profile + Session.ProfileFileExtension;
                        SFD.Filter = "PROFILE file (*.profile)|*.profile";

                        //if results is ok export to the specified location
                        if (SFD.ShowDialog() == DialogResult.OK)
                        {
                            string sourceProfile = string.Empty;
                            if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                            {
                                // System-defined rows are read from the system folder.
                                sourceProfile = Path.Combine(UVisioProfileDirPath, profile + Session.ProfileFileExtension);                               
                            }
                            else
                            {
                                sourceProfile = Path.Combine(VisioProfileDirPath, profile + Session.ProfileFileExtension);                                
                            }
                            // Compares full paths without regard to case. If the user picks the
                            // source file itself, it is neither deleted nor copied, yet the
                            // success message below still appears.
                            if (!string.Equals(Path.GetFullPath(sourceProfile), Path.GetFullPath(SFD.FileName), StringComparison.OrdinalIgnoreCase))
                            {
                                // File.Copy without its overwrite flag throws when the target
                                // exists, so an existing target is deleted first.
                                if (File.Exists(SFD.FileName))
                                {
                                    File.Delete(SFD.FileName);
                                }
                                File.Copy(sourceProfile, SFD.FileName);
                            }

                            // Shown after any confirmed save, whether or not a copy was made.
                            EAVI.CallMessage("Export Profile!", LanguageUtilities.GetStringValue("EXPORT_SUCCESSFULLY"), MessageBoxButtons.OK);
                        }
                    }
                }
                else
                {
                    EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

        }
        /// <summary>
        /// Edit_Profile_Click method
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        private void Edit_Profile_Click(object sender, EventArgs e)
        {
            try
            {
                if (ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    // Cell 2 holds the type. System-defined profiles may only be viewed, copied or
                    // exported.
                    if (ProfileManagerGridView.SelectedRows[0].Cells[2].Value.ToString() == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                    {
                        EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_EDIT"), MessageBoxButtons.OK);
                        return;
                    }

                    string pMode = "Edit Profile";
                    // The grid is passed so the form can load the selected row's profile for
                    // editing.
                    Form createProf = CreateProfileForm(ProfileManagerGridView, pMode);

                    createProf.ShowDialog();
                    // Reloads after the editor closes, since the editor may have changed the
                    // profile's file.
                    Proflemanagerload();
                }
                else
                {
                    EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// btnView_Click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        private void btnView_Click(object sender, EventArgs e)
        {
            try
            {

                // Unlike Edit, View is allowed for system-defined rows too.
                if (ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    string pMode = "View Profile";
                    // No reload follows, because viewing does not change any file.
                    Form createProf = CreateProfileForm(ProfileManagerGridView, pMode);

                    // The view form closes (and is disposed) in its constructor when the sample document
                    // is missing; showing it then would fail (under Mono it breaks the modal loop).
                    if (!createProf.IsDisposed) createProf.ShowDialog();
                }
                else
                {
                    EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
                }


            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion Events

        private void ProfileManagerGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A negative row index means the header was double-clicked, so there is no profile
                // to open.
                if (e.RowIndex < 0)
                    return;

                // A double-click opens the same view form as the View button.
                if (ProfileManagerGridView.SelectedRows.Count > 0)
                {
                    string pMode = "View Profile";
                    // Same check as in btnView_Click: a form already disposed in its constructor
                    // is not shown.
                    Form createProf = CreateProfileForm(ProfileManagerGridView, pMode);
                    // The view form closes (and is disposed) in its constructor when the sample document
                    // is missing; showing it then would fail (under Mono it breaks the modal loop).
                    if (!createProf.IsDisposed) createProf.ShowDialog();
                }
                else
                {
                    EAVI.CallMessage(ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Only logged, like the other handlers, and the grid stays as it was.
                ErrorLogs.LogException(ex);
            }
        }
    }
}
