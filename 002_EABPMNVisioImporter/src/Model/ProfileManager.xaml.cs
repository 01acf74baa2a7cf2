/*
 * A WPF window that lists the BPMN import profiles stored in two directories and lets the user
 * create, edit, delete, import, export, copy under a new name and view them. Proflemanagerload
 * rebuilds a three-column table from the profile files and binds it to the grid. Each action reads
 * the selected row's name (column 0) and type (column 2) and builds file paths as directory plus
 * name plus Session.ProfileFileExtension. Edit and view load the profile XML into the shared gb
 * instance and the static Session values before filling their child windows. Most actions end by
 * calling Proflemanagerload so the grid shows what is now on disk.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using EABPMNVisioImporter.Common;
using Microsoft.Win32;
using System.IO;
using System.Windows.Media;
using System.Data;
using MahApps.Metro.Controls;
namespace EABPMNVisioImporter.Model
{
    public partial class ProfileManager : MetroWindow
    {
        /// <summary>
        /// Holds the documentPath attribute of the profile being imported; when it is null, the
        /// import is rejected as invalid.
        /// </summary>
        XmlAttribute profileDocPath;
        #region **************** Variable Declaration and Constructor ********************
        /// <summary>
        /// Display label strings exposed as public fields; nothing in this window reads them.
        /// </summary>
        public string ShapeName = "Shape Name";
        public string ShapeText = "Shape Text";
        public string ObjectType = "Object Type";
        public string Stereotype = "Stereotype";
        public string ChangeProperty = "Change Property";
        public string OriginalShapeName = "OriginalShapeName";
        public string PageName = "Page Name";
        /// <summary>
        /// A single XmlDocument reused by every import; each LoadXml replaces whatever an earlier
        /// import left in it.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Shared by edit and view. Both store the profile XML in gb.ProfileXML and load type maps
        /// into it before handing that XML to their child windows.
        /// </summary>
        Globals gb = new Globals();
        #endregion
        #region ********************* Create an instance of ProfileManage class.************************
        public ProfileManager()
        {
            InitializeComponent();
            // PreviewKeyDown is a tunnelling event, so the window sees Escape before whichever
            // child control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc); //Handlling Esc key press event
        }

        //Method : To handle Esc key press
        private void HandleEsc(object sender, KeyEventArgs e)
        {

            // Only Escape closes the window; every other key continues to the focused control.
            if (e.Key == Key.Escape)
                base.Close();
        }

        #endregion
        #region ********************* Method to Handle Profile Manager Create Profile Button click ***********************

        private void Create_profile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateProfile frmCreateProfile = new CreateProfile();
                // ShowDialog blocks until CreateProfile closes, so the reload below sees any
                // profile that window saved.
                frmCreateProfile.ShowDialog();
                // Call method to refresh meta profiles
                Proflemanagerload();
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion
        #region ********************* Method to Handle Profile Manager Edit Profile Button click ***********************

        /// <summary>
        /// Refuses system-defined profiles. For any other row it reads the profile file from the
        /// user directory, copies its fields into Session, fills EditProfile, shows it modally and
        /// then refreshes the grid.
        /// </summary>
        private void Edit_Profile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ProfileManagerGridView.SelectedItems.Count > 0)
                {
                    DataRowView drView = (DataRowView)ProfileManagerGridView.SelectedItem;
                    // Column indexes follow the order in Proflemanagerload: 0 is the profile name,
                    // 1 the description and 2 the type label.
                    string profileName = drView[0].ToString();
                    string profileType = drView[2].ToString();
                    EditProfile frmEditProfile = new EditProfile();
                    string profileDiagrams = string.Empty;
                    if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                    {
                        EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_EDIT"), "OK");
                        return;
                    }
                    else
                    {
                        // The edit controls are enabled here before the form is shown.
                        frmEditProfile.btnBrowse.IsEnabled = true;
                        frmEditProfile.btnSave.IsEnabled = true;
                        frmEditProfile.chkskipUnmappedObjects.IsEnabled = true;
                        frmEditProfile.chkshowUnmappedObjects.IsEnabled = true;
                        frmEditProfile.chkGroupBy.IsEnabled = true;
                    }
                    // gb is shared between actions, so it is reset and its type maps are reloaded
                    // before this profile's XML is read into it.
                    gb.ResetAll();
                    gb.LoadTypeMaps();
                    // Only the user profile directory is checked. If the file is not there,
                    // gb.ProfileXML and Session are not set here, yet the edit form is still
                    // filled and shown.
                    if (File.Exists(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension))
                    {
                        if (profileName != string.Empty)
                        {
                            gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(profileName, string.Empty);
                        }
                        if (!string.IsNullOrEmpty(gb.ProfileXML))
                        {
                            Profile profileObj = new Profile();
                            // Read returns a sequence and only its first profile is used. If the
                            // sequence is empty, profileData is null, the next line throws, and
                            // the outer catch logs the exception.
                            Profile profileData = Enumerable.Select(profileObj.Read(gb.ProfileXML), doc => doc).FirstOrDefault();
                            Session.FileName = profileData.DocumentPath;
                            Session.ProfileName = profileData.Name;
                            Session.ProfileDescription = profileData.Description;
                            // The stored flags are converted to bool to set the three checkboxes.
                            frmEditProfile.chkskipUnmappedObjects.IsChecked = Convert.ToBoolean(profileData.SkipUnmappedObject);
                            frmEditProfile.chkshowUnmappedObjects.IsChecked = Convert.ToBoolean(profileData.ShowUnmappedObject);
                            frmEditProfile.chkGroupBy.IsChecked = Convert.ToBoolean(profileData.GroupByType);
                            profileDiagrams = profileData.Diagrams;
                            // A missing sample document only raises a warning here; editing
                            // continues with the path shown as it is.
                            if (!System.IO.File.Exists(Session.FileName))
                            {
                                EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_EXISTING_PATH_MISSING"), "OK");
                            }
                        }
                    }
                    // The wait cursor covers the whole population step, which includes loading the
                    // edit grid.
                    using (new WaitCursor())
                    {

                        frmEditProfile.txtDesc.Text = Session.ProfileDescription;
                        frmEditProfile.txtProfileName.Text = Session.ProfileName;
                        frmEditProfile.txtFileName.Text = Session.FileName;
                        // FinalElementTypeDataTable gets a new table from FinalElementDtColumns
                        // before the edit grid is loaded.
                        gb.FinalElementTypeDataTable = gb.FinalElementDtColumns();
                        frmEditProfile.LoadEditprofileGridView(gb.ProfileXML, profileName, false, profileDiagrams);
                    }
                    // Modal, so the refresh below runs only after the edit window closes.
                    frmEditProfile.ShowDialog();
                    // Call method to refresh meta profiles
                    Proflemanagerload();
                }
                else
                {
                    // Reached when no row is selected, for example when the grid is empty.
                    EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), "Ok");
                }
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion
        #region ********************* Method to Handle Profile Manager Delete Profile Button click ***********************

        /// <summary>
        /// Deletes only user-defined profile files, and only after confirmation. System-defined
        /// rows are refused with a message.
        /// </summary>
        private void Delete_profile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ProfileManagerGridView.SelectedItems.Count > 0)
                {
                    DataRowView drView = (DataRowView)ProfileManagerGridView.SelectedItem;
                    string profileName = drView[0].ToString();
                    // Check if MetaProfile is SystemDefined
                    if (drView[2].ToString() == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                    {
                        EAVI.CallMessage("Delete Profile", LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_DELETED"), "OK");
                        return;
                    }
                    // If no matching file exists in the user directory, nothing is deleted, but
                    // the grid is still refreshed.
                    if (File.Exists(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension))
                    {
                        // The file is deleted only when this confirmation call returns true.
                        if (EAVI.CallMessage("Delete Profile", LanguageUtilities.GetStringValue("DELETE_PROFILE_CONFIRMATION"), "Hidden"))
                        {
                            File.Delete(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension);
                            EAVI.CallMessage("Delete Profile", "Profile \"" + profileName + "\" has been deleted!", "Ok");
                        }
                    }
                    // Call method to refresh meta profiles
                    Proflemanagerload();
                }
                else
                {
                    EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), "Ok");
                }
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion
        #region ********************* Method to Handle Profile Manager Import Profile Button click ***********************

        /// <summary>
        /// Lets the user pick a .profile file, rejects it if a file with the same name already
        /// exists in either directory, parses it as XML, requires a documentPath attribute on the
        /// root, saves it into the user directory and refreshes the grid.
        /// </summary>
        private void Import_profile_Click(object sender, RoutedEventArgs e)
        {
            string realPath, metaDoc;
            try
            {
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.Title = "Open Profiles";
                openFile.Filter = "Import Profiles (*.profile)|*.profile";
                bool? retRes = openFile.ShowDialog();
                // FileName is read before the dialog result is checked. On cancel it is an empty
                // string and is never used.
                realPath = openFile.FileName.ToString();
                if (retRes == true)
                {
                    //Check profile Metadata exisitng or not! 
                    if (File.Exists(Session.VisioProfileDirPath + Path.GetFileName(realPath)) || File.Exists(Session.UVisioProfileDirPath + Path.GetFileName(realPath)))
                    {
                        EAVI.CallMessage("Import Profile!", LanguageUtilities.GetStringValue("NOTIFY_PROFILE_ALREADY_EXISTS"), "OK");
                    }
                    else if (File.Exists(Session.VisioProfileDirPath + Path.GetFileName(realPath)) == false)
                    {
                        // Malformed XML makes LoadXml throw; the outer catch logs it and no
                        // message is shown to the user.
                        metaDoc = FileSystem.ReadFile(realPath, true);
                        doc.LoadXml(metaDoc);
                        # region ******* Getting Document path from the profile to import ********
                        XmlNode root = doc.DocumentElement;
                        root.SelectSingleNode("/Profile");
                        // The attribute is read from the document element itself. For a file such
                        // as <Profile documentPath="..."> that element is the Profile node.
                        profileDocPath = root.Attributes["documentPath"];
                        # endregion
                        # region **** Import profiles to visio path if no file path inside the profile to import ***
                        // A root without documentPath is not treated as a profile, and nothing is
                        // written.
                        if (profileDocPath == null)
                        {
                            EAVI.CallMessage("Import Profile!", "Invalid Profile,Unable to import", "OK");
                        }
                        else if (doc != null)
                        {
                            if (!Directory.Exists(Session.VisioProfileDirPath))
                            {
                                // The user profile directory is created on first import if it does
                                // not exist.
                                Directory.CreateDirectory(Session.VisioProfileDirPath);
                            }
                            if (Directory.Exists(Session.VisioProfileDirPath))
                            {
                                // The file written by XmlDocument.Save is read back as text and
                                // rewritten through FileSystem.WriteFile with the flags false and
                                // true. Save As uses the same sequence, so both paths store
                                // profiles the same way.
                                doc.Save(Session.VisioProfileDirPath + Path.GetFileName(realPath));
                                string data = File.ReadAllText(Session.VisioProfileDirPath + Path.GetFileName(realPath));
                                FileSystem.WriteFile(Session.VisioProfileDirPath + Path.GetFileName(realPath), data, false, true);
                                EAVI.CallMessage("Import Profile!", LanguageUtilities.GetStringValue("IMPORT_SUCCESSFULLY"), "OK");
                                // Call method to refresh meta profiles
                                Proflemanagerload();
                            }
                        }
                        # endregion
                    }
                }
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion
        #region ********************** Method to handle Profile Manger ExportProfile Button click *************************
        /// <summary>
        /// Copies the selected profile's file to a user-chosen path. The source is the system
        /// directory for system-defined rows and the user directory for all others.
        /// </summary>
        private void Export_profile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ProfileManagerGridView.SelectedItems.Count > 0)
                {
                    DataRowView drView = (DataRowView)ProfileManagerGridView.SelectedItem;
                    string profileName = drView[0].ToString();
                    string profileType = drView[2].ToString();
                    SaveFileDialog saveFileAs = new SaveFileDialog();
                    saveFileAs.FileName = profileName + Session.ProfileFileExtension;
                    saveFileAs.Filter = "PROFILE file (*.profile)|*.profile";
                    bool? result = saveFileAs.ShowDialog();
                    if (result == true)
                    {
                        // File.Copy without the overwrite flag throws when the target exists, so
                        // an existing target is handled in the branch below.
                        if (!File.Exists(saveFileAs.FileName))
                        {
                            if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                            {
                                File.Copy(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension, saveFileAs.FileName);
                            }
                            else
                            {
                                File.Copy(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension, saveFileAs.FileName);
                            }
                        }
                        else if (!string.Equals(Path.GetFullPath(saveFileAs.FileName), Path.GetFullPath((profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG ? Session.UVisioProfileDirPath : Session.VisioProfileDirPath) + profileName + Session.ProfileFileExtension), StringComparison.OrdinalIgnoreCase))
                        {
                            // Reached only when the target is not the profile's own stored file;
                            // full paths are compared case-insensitively. If the user picks the
                            // stored file itself, it is neither deleted nor copied, and only the
                            // success message appears.
                            File.Delete(saveFileAs.FileName);
                            if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                            {
                                File.Copy(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension, saveFileAs.FileName);
                            }
                            else
                            {
                                File.Copy(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension, saveFileAs.FileName);
                            }
                        }
                        // Shown whenever the save dialog was accepted, including the case where
                        // the target was the source file.
                        EAVI.CallMessage("Export Profile!", LanguageUtilities.GetStringValue("EXPORT_SUCCESSFULLY"), "OK");
                    }
                }
                else
                {
                    EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), "Ok");
                }
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion
        #region  ********************* Method to Handle Profile Manager Close Button click ***********************

        /// <summary>
        /// Closes this window only; any child window opened from it was modal and is already
        /// closed.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close Profile Manager Window
                base.Close();
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion
        #region *************method to fill data  in the Profile Gridview ********************
        /// <summary>
        /// Rebuilds the grid from disk. Every file in the user directory is added first, then every
        /// file in the system directory. Each file is parsed for the description attribute of its
        /// root Profile element. A failure on one file is logged and skips only that row. The first
        /// row is then selected.
        /// </summary>
        public void Proflemanagerload()
        {
            try
            {
                string visioMetaPath = Session.VisioProfileDirPath;
                string uvisioMetaPath = Session.UVisioProfileDirPath;
                // Starting with empty arrays lets the loops below do nothing when a directory is
                // missing.
                FileInfo[] filesInfo1 = new FileInfo[0], filesInfo2 = new FileInfo[0];


                #region **** Getting all profiles from the Profiles Directory *************
                if (Directory.Exists(Session.UVisioProfileDirPath))
                {
                    // GetFiles has no pattern, so every file in the directory is parsed. A file
                    // that is not profile XML fails inside its own try and is left out of the
                    // grid.
                    filesInfo1 = (new DirectoryInfo(uvisioMetaPath).GetFiles()).ToArray();
                }
                if (Directory.Exists(Session.VisioProfileDirPath))
                {
                    filesInfo2 = (new DirectoryInfo(visioMetaPath).GetFiles()).ToArray();
                }
                #endregion
                string profileType = string.Empty;
                DataTable dtCreateprofilegridview = new DataTable();
                DataColumn Clabelname = new DataColumn("Profile Name");
                DataColumn Cmetatype = new DataColumn("Description");
                DataColumn Cprofiletype = new DataColumn("Profile Type");
                dtCreateprofilegridview.Columns.Add(Clabelname);
                dtCreateprofilegridview.Columns.Add(Cmetatype);
                dtCreateprofilegridview.Columns.Add(Cprofiletype);
                // The view is bound before rows are added; the DataView shows rows added to its
                // table afterwards.
                ProfileManagerGridView.ItemsSource = dtCreateprofilegridview.DefaultView;

                #region *********** User Defined Profile data **********************

                foreach (var file in filesInfo2)
                {
                    try
                    {
                        // Every ".profile" in the name is removed, e.g. "Sales.profile" gives
                        // "Sales". Path.GetFileName on the next line keeps only the name part, so
                        // the read always targets the user directory.
                        string profileName = file.ToString().Replace(".profile", string.Empty);
                        string profileData = FileSystem.ReadFile(Session.VisioProfileDirPath + Path.GetFileName(profileName + ".profile"), true);
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.LoadXml(profileData);
                        XmlNode root = xmldoc.DocumentElement;
                        // A root without a description attribute makes .Value throw a
                        // NullReferenceException, and this file is skipped.
                        string MetaDesc = root.SelectSingleNode("/Profile").Attributes["description"].Value;
                        // The type label is set when a file named the profile name plus
                        // Session.ProfileFileExtension exists in the user directory.
                        if (File.Exists(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension))
                        {
                            profileType = Globals.PROFILE_TYPE_USER_DEFINED_DG;
                        }
                        DataRow drCreateprofilegridview = dtCreateprofilegridview.NewRow();
                        drCreateprofilegridview[0] = profileName;
                        drCreateprofilegridview[1] = MetaDesc;
                        drCreateprofilegridview[2] = profileType;
                        dtCreateprofilegridview.Rows.Add(drCreateprofilegridview);
                        ProfileManagerGridView.ItemsSource = dtCreateprofilegridview.DefaultView;

                    }
                    catch (Exception ex) { ErrorLogs.LogException(ex); }
                }
                #endregion
                #region ************** System Defined Profile data ************************

                // Mirrors the user loop but reads from the system directory and labels rows
                // system-defined. These rows are appended after all user rows.
                foreach (var file in filesInfo1)
                {
                    try
                    {
                        string profileName = file.ToString().Replace(".profile", string.Empty);
                        string profileData = FileSystem.ReadFile(Session.UVisioProfileDirPath + Path.GetFileName(profileName + ".profile"), true);
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.LoadXml(profileData);
                        XmlNode root = xmldoc.DocumentElement;
                        string MetaDesc = root.SelectSingleNode("/Profile").Attributes["description"].Value;
                        if (File.Exists(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension))
                        {
                            profileType = Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG;
                        }
                        DataRow drCreateprofilegridview = dtCreateprofilegridview.NewRow();
                        drCreateprofilegridview[0] = profileName;
                        drCreateprofilegridview[1] = MetaDesc;
                        drCreateprofilegridview[2] = profileType;
                        dtCreateprofilegridview.Rows.Add(drCreateprofilegridview);
                        ProfileManagerGridView.ItemsSource = dtCreateprofilegridview.DefaultView;
                    }
                    catch (Exception ex) { ErrorLogs.LogException(ex); }
                }

                #endregion
                // Selecting the first row gives the action buttons a default selection. With an
                // empty table, no row is selected.
                ProfileManagerGridView.SelectedIndex = 0; //Set default selection in the grid.
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion
        #region **************** Profile Manager Loaded  ******************
        private void ProfileManagerGridView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fills the grid the first time the DataGrid is loaded.
                Proflemanagerload();
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion

        #region  ********************* Method to Handle Help Button click ************************
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                // Opens the Profile Manager topic of the help. The wait cursor lasts until DoHelp
                // returns.
                EAVI.DoHelp("index.html#BPMNProfileManager");
            }
        }
        #endregion
        #region ***** Method to Handle Save As Button of Profile Manager ******
        /// <summary>
        /// Copies the selected profile under a new name into the user directory, rewriting the root
        /// name attribute. For a system-defined source it also rewrites the type attribute. The
        /// grid is refreshed on every path, even when nothing was saved.
        /// </summary>
        private void save_as_Click(object sender, RoutedEventArgs e)
        {
            if (ProfileManagerGridView.SelectedItems.Count > 0)
            {
                DataRowView drView = (DataRowView)ProfileManagerGridView.SelectedItem;
                string profileName = drView[0].ToString();
                string profileType = drView[2].ToString();
                BPMNSaveAs window = new BPMNSaveAs();
                // Modal. BPMNSave holds the name the user entered, and the copy is made only when
                // Result is true.
                window.ShowDialog();
                string saveprofileName = window.BPMNSave;
                try
                {
                    if (window.Result == true)
                    {
                        string profileData = "";

                        // The system directory is checked first, so when both directories hold the
                        // same name, the system file is the source.
                        if (File.Exists(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension))
                        {
                            profileData = FileSystem.ReadFile(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension, true);
                        }
                        else
                        {
                            profileData = FileSystem.ReadFile(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension, true);
                        }

                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.LoadXml(profileData);
                        XmlNode root = xmldoc.DocumentElement;
                        XmlNode titleToUpdate = root.SelectSingleNode("/Profile");

                        // Rows whose type label is neither user-defined nor system-defined are not
                        // copied, and no message is shown.
                        if (profileType == Globals.PROFILE_TYPE_USER_DEFINED_DG || profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG)
                        {
                            try
                            {
                                // Get the list node (Profile) so we can easily work with it's properties
                                XmlAttribute typeAttribute = titleToUpdate.Attributes["type"];
                                // A missing name attribute leaves the copy with the source's name
                                // inside, although the file gets the new name.
                                XmlAttribute nameAttribute = titleToUpdate.Attributes["name"];
                                if (profileType == Globals.PROFILE_TYPE_SYSTEM_DEFINED_DG && typeAttribute != null)
                                {
                                    // Converting Type attribute value to User Defined to avoid problems when loading profile manager.
                                    typeAttribute.Value = "2";
                                }
                                if (nameAttribute != null)
                                {
                                    // Update Name attribute value
                                    nameAttribute.Value = saveprofileName;
                                }

                                // XmlDocument.Save on the line below overwrites any user profile
                                // that already has the new name.
                                if (!Directory.Exists(Session.VisioProfileDirPath))//If metaDirPath doesn't exist,create the directory
                                {
                                    Directory.CreateDirectory(Session.VisioProfileDirPath);
                                }

                                // Save profile to user profile directory
                                xmldoc.Save(Session.VisioProfileDirPath + saveprofileName + Session.ProfileFileExtension);
                                // Same save, read-back and WriteFile sequence as import, so copied
                                // profiles are stored the same way as imported ones.
                                string data = File.ReadAllText(Session.VisioProfileDirPath + saveprofileName + Session.ProfileFileExtension);
                                FileSystem.WriteFile(Session.VisioProfileDirPath + saveprofileName + Session.ProfileFileExtension, data, false, true);
                                EAVI.CallMessage(Session.ProductName, "The " + saveprofileName + " profile has been saved", "OK");
                            }
                            catch (Exception ex)
                            {
                                // Catches failures in the attribute update and the write, reports
                                // the target name and keeps the window open.
                                EAVI.CallMessage(Session.ProductName, "Unable to Save " + saveprofileName + ".", "OK");
                                ErrorLogs.LogException(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures while reading or parsing the source, such as a file missing
                    // from both directories or XML that does not parse.
                    EAVI.CallMessage(Session.ProductName, "Could not found the source profile " + drView[0].ToString() + ".", "Ok");
                    ErrorLogs.LogException(ex);
                }
            }
            else
            {
                EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), "Ok");
            }

            // Runs after every outcome, including no selection, a cancelled dialog and a failed
            // save.
            Proflemanagerload();

        }
        #endregion

        #region ********* Method to Handle View Profile Button of Profile Manager ******

        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ProfileManagerGridView.SelectedItems.Count > 0)
                {
                    // Selection is checked here because Commonviewmethod casts SelectedItem
                    // without a null check.
                    Commonviewmethod();
                }
                else
                {
                    EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NO_PROFILE"), "Ok");
                }
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        #endregion

        #region ********* Datagrid double click to open View profile ************

        /// <summary>
        /// Walks up the visual tree from the element under the mouse until it finds a DataGridCell.
        /// It returns null when the walk reaches the root without one, for example on a column
        /// header or an empty area below the rows.
        /// </summary>
        private DataGridCell GetCellFromMouseClick(MouseButtonEventArgs e)
        {
            DependencyObject originalSource = (DependencyObject)e.OriginalSource;
            while ((originalSource != null) && !(originalSource is DataGridCell))
            {
                originalSource = VisualTreeHelper.GetParent(originalSource);
            }
            return originalSource as DataGridCell;
        }

        //Method: Condition For grid double click 
        private void ProfileManagerGridView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click opens the view only when it lands inside a cell and a row is
            // selected; clicks on headers or empty space are ignored.
            try
            {
                #region Null Check & Doubleclick Cell / Row empty checking
                //Get the selected cell from the grid
                DataGridCell cell = GetCellFromMouseClick(e);

                //Only continue if SelectedItem is NOT NULL
                if (ProfileManagerGridView.SelectedItem == null)
                {
                    //Exit this function here
                    return;
                }
                #endregion

                //Only continue if SelectedItems.Count is greater than 0
                if (ProfileManagerGridView.SelectedItems.Count > 0 && cell != null)
                {
                    // Same path as the View button.
                    Commonviewmethod();
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion

        #region ********* Method to fill the labals in view profile manager ****** 

        /// <summary>
        /// Shows the selected profile read-only. The profile is accepted from either directory. Its
        /// XML is loaded through GetProfileMetaDeta and copied into Session, and BpmnViewProfile is
        /// filled and shown modally. The caller must ensure a row is selected. A missing sample
        /// document ends the method before any window appears, whereas a profile file missing from
        /// both directories still shows an empty view window.
        /// </summary>
        public void Commonviewmethod()
        {
            DataRowView drView = (DataRowView)ProfileManagerGridView.SelectedItem;
            string profileName = drView[0].ToString();
            string profileType = drView[2].ToString();
            BpmnViewProfile frmViewprofileWindow = new BpmnViewProfile();
            bool showUnmapped = false;
            bool groupByType = false;
            string ProfileDiag = string.Empty;
            // Unlike edit, this accepts a profile from either directory, so system-defined
            // profiles can be viewed.
            if (File.Exists(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension) || File.Exists(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension))
            {
                #region ********* Getting profile meta XML from the Document Sting ********
                if (profileName != string.Empty)
                {
                    gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(profileName, string.Empty);
                }
                if (!string.IsNullOrEmpty(gb.ProfileXML))
                {
                    Profile profileObj = new Profile();
                    // Takes the first profile in the parsed sequence; an empty sequence leaves
                    // profileData null, and the next line then throws to the caller's handler.
                    Profile profileData = Enumerable.Select(profileObj.Read(gb.ProfileXML), doc => doc).FirstOrDefault();
                    Session.FileName = profileData.DocumentPath;
                    Session.ProfileName = profileData.Name;
                    Session.ProfileDescription = profileData.Description;
                    Convert.ToBoolean(profileData.SkipUnmappedObject);
                    showUnmapped = Convert.ToBoolean(profileData.ShowUnmappedObject);
                    groupByType = Convert.ToBoolean(profileData.GroupByType);
                    ProfileDiag = profileData.Diagrams;
                    # region ******* Check for sample file existing ******
                    // Unlike edit, a missing sample document stops the view here, and the window
                    // is never shown.
                    if (!System.IO.File.Exists(Session.FileName))
                    {
                        EAVI.CallMessage("View Profile!", LanguageUtilities.GetStringValue("NOTIFY_EXISTING_PATH_MISSING"), "OK");
                        return;
                    }
                    # endregion
                }
                # endregion
                using (new WaitCursor())
                {
                    // Type maps are reloaded into gb here without the ResetAll call that edit
                    // makes first.
                    gb.LoadTypeMaps();
                    frmViewprofileWindow.txtProfileDesc.Text = Session.ProfileDescription;
                    frmViewprofileWindow.txtProfileName.Text = Session.ProfileName;
                    frmViewprofileWindow.txtSampleDoc.Text = Session.FileName;
                    frmViewprofileWindow.txtProfileType.Text = profileType;
                    // Passes the show-unmapped and group-by flags along with true, where edit
                    // passes false in its call.
                    frmViewprofileWindow.LoadEditprofileGridView(gb.ProfileXML, showUnmapped, groupByType, profileName, true, ProfileDiag);
                }
            }
            // Modal; the view window is shown even when the profile file was not found and its
            // fields were never filled.
            frmViewprofileWindow.ShowDialog();
        }
        #endregion
    }
}
