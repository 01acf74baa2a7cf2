/*
 * Shared helpers for the Visio importer, grouped in static classes plus one bindable Node type.
 * CommonUtilities handles XML escaping, profile files under the Session profile folders, help
 * pages opened in the user's default browser, and a registry probe that reports 64-bit or 32-bit
 * from where the add-in's key is found. EAVI wraps message boxes, builds the fixed list of object
 * types, fills the bulk-mapping combos from it and applies a mapping to a shape list, and also
 * holds COM release, the About box and a license check against the repository. ErrorLogs writes
 * exceptions and optional import notes to files in Session.ObdatoLogDirPath.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.IO;
using System.Windows.Forms;
using static EAObdatoVisioImporter.Common.Globals;
using FileSystem = EAWordImporter.FileSystem;
using EAObdatoVisioImporter.Model;
using Microsoft.Win32;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace EAObdatoVisioImporter.Common
{
    public static class CommonUtilities
    {
        /// <summary>
        /// Escape special XML characters
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string EscapeXmlSpecialCharacters(string data)
        {
            // Null becomes an empty string rather than failing.
            if (data == null)
            {
                return string.Empty;
            }

            // The ampersand is replaced first; otherwise the ampersands of entities added after it
            // would be escaped again, turning < into &amp;lt; instead of &lt;.
            return data.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>
        /// Creates a profile
        /// </summary>
        /// <param name="profileName"></param>
        /// <param name="profileContent"></param>
        /// <returns>True or False</returns>
        public static bool CreateProfile(string profileName, string profileContent)
        {
            try
            {
                // A failure to create the folder is only logged; the write below is attempted
                // anyway and its result returned.
                if (!Directory.Exists(Session.VisioProfileDirPath))
                {
                    Directory.CreateDirectory(Session.VisioProfileDirPath);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            // The path is built by concatenation, so VisioProfileDirPath must end with a directory
            // separator.
            return FileSystem.WriteFile(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension, profileContent, false, true);
        }

        /// <summary>
        /// Build URL for Help
        /// </summary>
        public static void DoHelp(string Util)
        {
            string uRL;
            // Util may be a bare page such as index.html#VisioSync, which is placed under the
            // user-guide folder in the common application data folder, or a path already inside
            // that folder, which is used as given.
            if (!Util.Contains(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\MDG Integration for Microsoft Office\\UserGuide\\"))
                uRL = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\MDG Integration for Microsoft Office\\UserGuide\\" + Util;
            else
                uRL = Util;
            LaunchBrowser(uRL);
        }

        /// <summary>
        /// Lunch browser
        /// </summary>
        public static void LaunchBrowser(string url)
        {
            try
            {
                // Any address not starting with "https" is treated as a local path and turned into
                // a file URL with forward slashes. Spaces are encoded, and an anchor such as "#VisioSync" is kept.
                if (!url.StartsWith("https"))
                {
                    url = "file:///" + HttpUtility.UrlPathEncode(url.Replace('\\', '/'));
                }
                // Internet Explorer is used when no user choice for http is registered or its
                // ProgId matches none of the names below.
                string browser = "iexplore.exe";
                const string _oRegPath = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
                using (var key = Registry.CurrentUser.OpenSubKey(_oRegPath))
                {
                    if (key != null)
                    {
                        // The ProgId of the user's chosen http handler is matched by substring,
                        // ignoring case, to pick an executable; Opera is started from its per-user
                        // install path.
                        var _oValue = key.GetValue("Progid");
                        if (_oValue != null)
                        {
                            if (_oValue.ToString().ToLower().Contains("chrome"))
                            {
                                browser = "chrome.exe";
                            }
                            else if (_oValue.ToString().ToLower().Contains("firefox"))
                            {
                                browser = "firefox.exe";
                            }
                            else if (_oValue.ToString().ToLower().Contains("safari"))
                            {
                                browser = "safari.exe";
                            }
                            else if (_oValue.ToString().ToLower().Contains("opera"))
                            {
                                string win_Username = Environment.UserName;
                                browser = "C:\\Users\\" + win_Username + "\\AppData\\Local\\Programs\\Opera\\launcher.exe";
                            }
                            else if (_oValue.ToString().ToLower().Contains("edge"))
                            {
                                browser = "msedge.exe";
                            }
                        }
                    }
                }
                // If building or starting the process throws, for example because the chosen
                // executable cannot be found, the catch hands the URL to the shell to open with
                // its default handler; an error there is not caught.
                ProcessStartInfo pro = new ProcessStartInfo(browser, url);
                Process.Start(pro);
            }
            catch (Exception)
            {
                // open browser
                Process.Start(url);
            }
        }

        /// <summary>
        /// Get Profile MetaDeta(Name,GUID,Info)
        /// </summary>
        public static string GetProfileMetaDeta(string profileName, string profileDefintion = "")
        {
            string profileContent = string.Empty;
            try
            {
                // A supplied definition is returned as it is without touching disk. Otherwise the
                // profile is read from VisioProfileDirPath, then from UVisioProfileDirPath if that
                // read throws; if both throw, the result is an empty string.
                if (string.IsNullOrEmpty(profileDefintion))
                {
                    try
                    {
                        profileContent = FileSystem.ReadFile(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension, true);
                    }
                    catch (Exception ex1)
                    {
                        ErrorLogs.LogException(ex1);
                        profileContent = FileSystem.ReadFile(Session.UVisioProfileDirPath + profileName + Session.ProfileFileExtension, true);
                    }
                }
                else
                {
                    profileContent = profileDefintion;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return profileContent;
        }

        /// <summary>
        /// Method to get the system is in 32-bit or 64-bit
        /// </summary>
        public static string GetInstalledVersionBit()
        {
            // The 64-bit registry view is checked first, so a machine where both keys exist
            // reports 64-bit; an empty string means neither was found.
            var key_64 = @"SOFTWARE\Microsoft\Office\Excel\AddIns\EAWIExcel";
            var key_32 = @"SOFTWARE\WOW6432Node\Microsoft\Office\Excel\AddIns\EAWIExcel";
            using (RegistryKey registryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(key_64))
            {
                if (registryKey != null)
                {
                    return "64-bit";
                }
            }
            using (RegistryKey registryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(key_32))
            {
                if (registryKey != null)
                {
                    return "32-bit";
                }
            }

            return "";

        }
    }

    /// <summary>
    /// A titled, indexed, selectable item for data binding. Each setter raises PropertyChanged with
    /// the property's name, even when the new value equals the old one.
    /// </summary>
    public class Node : INotifyPropertyChanged
    {
        private string _title;
        private bool _isSelected;
        private int _index;

        public Node(string title, int index)
        {
            Title = title;
            Index = index;
        }

        public string Title { get { return _title; } set { _title = value; this.NotifyPropertyChanged("Title"); } }

        public int Index { get { return _index; } set { _index = value; this.NotifyPropertyChanged("Index"); } }

        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; this.NotifyPropertyChanged("IsSelected"); } }

        /// <summary>The title, as lists of nodes are shown (002's page list joins the nodes' text).</summary>
        public override string ToString() => Title;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // Subscribers are checked first, so the property sets in the constructor raise
            // nothing.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class EAVI
    {
        /// <summary>
        /// Call message box
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="text">Text of message</param>
        /// <param name="buttons">Message box buttons</param>
        /// <returns></returns>
        public static bool CallMessage(string title, string text, MessageBoxButtons buttons)
        {
            // True only for Yes or OK; any other result gives false.
            DialogResult result = MessageBox.Show(text, title, buttons, MessageBoxIcon.Asterisk);
            return result == DialogResult.Yes || result == DialogResult.OK;
        }

        /// <summary>
        /// To get EAObjectType data table
        /// </summary>
        /// <returns></returns>
        public static DataTable ToGetEAObjectType()
        {
            DataTable ObjectTypes = new DataTable();
            try
            {
                // One column named ObjectType with twelve fixed rows in this order; these become
                // the choices of the bulk-mapping object-type combo.
                ObjectTypes.Columns.Add("ObjectType");
                foreach (string str in new List<string> { "Activity", "DataStore", "DataObject", "Message", "Gateway", "StartEvent", "IntermediateEvent", "EndEvent", "Group", "TextAnnotation", "Pool", "Lane" })
                {
                    DataRow dr = ObjectTypes.NewRow();
                    dr["ObjectType"] = str;
                    ObjectTypes.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return ObjectTypes;

        }

        /// <summary>
        /// Method to get the data from a specified datatable and store it in a list of type <see cref="ObservableCollection{T}"/>
        /// <paramref name="dt">DataTable with which the data to be got </paramref>
        /// <paramref name="columnIndex">columnIndex from which the data must be fetched</paramref>
        /// <paramref name="insertFirstColumnEmpty">If to empty the first column</paramref>
        /// </summary>
        public static ObservableCollection<string> DataTableColumnToList(DataTable dt, int columnIndex = 0, bool insertFirstColumnEmpty = true)
        {
            ObservableCollection<string> List = new ObservableCollection<string>();
            try
            {
                // With insertFirstColumnEmpty the list starts with an empty string, so a three-row
                // table gives four entries. Errors are logged and whatever was added so far is
                // returned.
                if (insertFirstColumnEmpty) { List.Add(string.Empty); }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    List.Add(dt.Rows[i][columnIndex].ToString());
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return List;
        }

        /// <summary>
        /// Release memory
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True or False</returns>
        public static bool ReleaseObject(object obj)
        {
            try
            {
                // Releases a COM reference when obj is one; any other object passes through and
                // still returns true.
                if (Marshal.IsComObject(obj)) Marshal.ReleaseComObject(obj);
                obj = null;
                return true;
            }
            catch (Exception exc)
            {
                obj = null;
                // On failure the exception text is shown after the UNABLE_TO_RELEASE message and
                // false is returned.
                CallMessage("Exception!", LanguageUtilities.GetStringValue("UNABLE_TO_RELEASE") + exc.ToString(), MessageBoxButtons.OK);
                return false;
            }

            finally
            {
                // Runs on both paths: forces a collection and waits for finalizers, blocking the
                // caller until they finish.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }


        /// <summary>
        /// Show EA Obdato About
        /// </summary>
        /// <param name="nTrialDays"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowAbout(int nTrialDays)
        {
            // The NoInlining attribute on this method keeps GetCallingAssembly reporting the
            // assembly that called ShowAbout rather than this one.
            EAObdatoAboutForm aboutform = new EAObdatoAboutForm(nTrialDays, System.Reflection.Assembly.GetCallingAssembly());
            aboutform.ShowDialog();
        }

        /// <summary>
        /// Method to Check License
        /// </summary>
        public static int CheckLicense(EA.Repository Repository)
        {
            // Returns -2 without a repository.
            if (Repository == null)
                return -2;
            DateTime curTime = new DateTime(2005, 11, 1);
            int nPram;
            // The repository call fills nPram and returns an integer that is combined with a fixed
            // key below.
            int LicenseTime = Repository.__TempDebug(0x26, curTime, out nPram);
            int _key = -624055075;
            int _integratedlicense = LicenseTime ^ _key;
            // Minutes since system start from Environment.TickCount, which turns negative after
            // about 24.9 days of uptime; that case returns -1.
            int nMin = System.Environment.TickCount / 60 / 1000;
            // Otherwise the combined value must lie between five minutes before and the current
            // minute: at nMin 10 only 5 to 10 pass, and anything else returns 0.
            if (nMin < 0)
                return -1;
            else if (_integratedlicense < (nMin - 5) || _integratedlicense > nMin)
                return 0;
            // Once the time check passes, a positive nPram is the result; zero or less gives -1.
            if (nPram > 0)
                return nPram;
            return -1;
        }

        /// <summary>
        /// Method to populate Combos in BulkMapping Tab in Mapping Modal
        /// </summary>
        public static void PopulateBulkMappingCombos(List<VisioShape> shapesList,System.Windows.Forms.ComboBox cmbBulkVisioShapeType,System.Windows.Forms.ComboBox cmbBulkObjectType,System.Windows.Forms.Button btnBulkApply = null)
        {
            try
            {
                // Shape names are stripped of blanks, de-duplicated and sorted before a
                // placeholder goes in at index 0, so index 0 of either combo is never a real
                // choice.
                var uniqueShapeTypes = shapesList
                    .Select(s => s.ShapeOriginalName)
                    .Where(s => !string.IsNullOrEmpty(s))
                    .Distinct()
                    .OrderBy(s => s)
                    .ToList();

                // Insert Select Default Typr at index 0
                uniqueShapeTypes.Insert(0, "Select Visio Shape Type");
                cmbBulkVisioShapeType.DataSource = uniqueShapeTypes;

                // Populate combo with object types with 'Select EA Object Type' as default selection
                ObservableCollection<string> ObjectTypes = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType());
                // DataTableColumnToList adds an empty first entry by default; that entry becomes
                // the object-type placeholder.
                if (ObjectTypes.Count > 0 && string.IsNullOrEmpty(ObjectTypes[0]))
                {
                    ObjectTypes[0] = "Select EA Object Type";
                }
                cmbBulkObjectType.DataSource = ObjectTypes;
                cmbBulkVisioShapeType.Enabled = true;
                cmbBulkObjectType.Enabled = true;

                // Enable Apply button
                if (btnBulkApply != null)
                {
                    btnBulkApply.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only, leaving the combos in whatever state they reached.
                ErrorLogs.LogException(ex);
            }
        }


        /// <summary>
        /// Sets the default stereotype of every shape whose original name equals selectedVisioType
        /// exactly and returns how many were changed; zero means no shape matched.
        /// </summary>
        public static int ApplyBulkMapping(List<VisioShape> shapesList, string selectedVisioType, string selectedObjectType)
        {
            int updatedCount = 0;
            
            foreach (var shape in shapesList)
            {
                if (shape.ShapeOriginalName == selectedVisioType)
                {
                    shape.ShapeDefaultStereotype = selectedObjectType;
                    updatedCount++;
                }
            }
            return updatedCount;
        }

    }

    /// <summary>
    /// EA WI Image List
    /// Required only by the Export / Sync Intersect dialog
    /// </summary>
    public static class EAWIImageList
    {
        /// <summary>
        /// Shared by all callers and filled only by BuildObjectTypeMap.
        /// </summary>
        static public Dictionary<string, int> ObjectTypeMap = new Dictionary<string, int>();
        /// <summary>
        /// Dictionary.Add throws on an existing key, so a second call throws ArgumentException at
        /// the first entry; the map must be built once. Several names share a value, such as Pool
        /// and Lane, or Constraint and Text. Always returns 0.
        /// </summary>
        static public int BuildObjectTypeMap()
        {
            ObjectTypeMap.Add("Pool", 116);
            ObjectTypeMap.Add("Lane", 116);
            ObjectTypeMap.Add("DataStore", 25);
            ObjectTypeMap.Add("Package", 4);
            ObjectTypeMap.Add("Artifact", 82);
            ObjectTypeMap.Add("Activity", 21);
            ObjectTypeMap.Add("Model", 208);
            ObjectTypeMap.Add("BPMNDiagram", 189);
            ObjectTypeMap.Add("Property", 117);
            ObjectTypeMap.Add("Boundary", 174);
            ObjectTypeMap.Add("Constraint", 96);
            ObjectTypeMap.Add("Note", 26);
            ObjectTypeMap.Add("Text", 96);
            ObjectTypeMap.Add("Unidentified", 24);
            return 0;
        }
    }

    /// <summary>
    /// Obdato Error Logs
    /// </summary>
    public static class ErrorLogs
    {
        /// <summary>
        /// Log an exception into Error.log file
        /// </summary>
        /// <param name="ex">Exception object</param>
        public static void LogException(Exception ex)
        {
            // Each entry starts with a line break and holds labelled sections for time, message,
            // source, inner exception and stack trace; a missing inner exception leaves its
            // section empty.
            string strDesc = Environment.NewLine + "Timestamp:\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                + "\nMessage:\n" + ex.Message
                + "\nSource:\n" + ex.Source
                + "\nInnerException:\n" + ex.InnerException?.ToString()
                + "\nStackTrace:\n" + ex.StackTrace
                + "\n\n\n" + Environment.NewLine;
            // Nothing here is caught, so a failure to create the folder or write the file reaches
            // the caller, which in the shown code is usually itself a catch block.
            if (!Directory.Exists(Session.ObdatoLogDirPath))
            {
                Directory.CreateDirectory(Session.ObdatoLogDirPath);
            }
            FileSystem.WriteFile(Session.ObdatoLogDirPath + "Error.log", strDesc, true, false);
        }

        public static void ImportLog(string notes)
        {
            // Notes are written only when Globals.LogFile is true; otherwise the call does
            // nothing.
            if (Globals.LogFile == true)
            {
                // One line per note: timestamp, a tab, then the text, with a line break before and
                // after.
                string notewithTimeStamp = Environment.NewLine + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + notes + Environment.NewLine;
                if (!Directory.Exists(Session.ObdatoLogDirPath))
                {
                    Directory.CreateDirectory(Session.ObdatoLogDirPath);
                }
                FileSystem.WriteFile(Session.ObdatoLogDirPath + "VisioImportLog.log", notewithTimeStamp, true, false);
            }
        }

    }

}
