using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static EABPMNVisioImporter.Common.Globals;
using FileSystem = EAWordImporter.FileSystem;

namespace EABPMNVisioImporter.Common
{
    /// <summary>
    /// Profile helpers of the BPMN importer. The profile folders are this add-in's own (Session);
    /// the rest is the Obdato importer's (006), which holds the same helpers.
    /// </summary>
    public static class CommonUtilities
    {
        public static string EscapeXmlSpecialCharacters(string data)
        {
            return EAObdatoVisioImporter.Common.CommonUtilities.EscapeXmlSpecialCharacters(data);
        }

        /// <summary>
        /// Writes a profile (encrypted) into the user's profile folder.
        /// </summary>
        public static bool CreateProfile(string profileName, string profileContent)
        {
            try
            {
                if (!Directory.Exists(Session.VisioProfileDirPath))
                {
                    Directory.CreateDirectory(Session.VisioProfileDirPath);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return FileSystem.WriteFile(Session.VisioProfileDirPath + profileName + Session.ProfileFileExtension, profileContent, false, true);
        }

        /// <summary>
        /// The profile's XML: the given definition, else the user's profile file, else the
        /// all-users one.
        /// </summary>
        public static string GetProfileMetaDeta(string profileName, string profileDefintion = "")
        {
            string profileContent = string.Empty;
            try
            {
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
    }

    /// <summary>
    /// Message boxes, object types, the licence and the About box, shared with the Obdato importer
    /// (006); the bulk mapping works on this add-in's own shape list.
    /// </summary>
    public static class EAVI
    {
        public static bool CallMessage(string title, string text, MessageBoxButtons buttons)
        {
            return EAObdatoVisioImporter.Common.EAVI.CallMessage(title, text, buttons);
        }

        public static DataTable ToGetEAObjectType()
        {
            return EAObdatoVisioImporter.Common.EAVI.ToGetEAObjectType();
        }

        public static ObservableCollection<string> DataTableColumnToList(DataTable dt, int columnIndex = 0, bool insertFirstColumnEmpty = true)
        {
            return EAObdatoVisioImporter.Common.EAVI.DataTableColumnToList(dt, columnIndex, insertFirstColumnEmpty);
        }

        /// <summary>
        /// Releases a COM object; anything else is left to the garbage collector.
        /// </summary>
        public static bool ReleaseObject(object obj)
        {
            if (obj == null || !Marshal.IsComObject(obj))
            {
                return true;
            }
            return EAObdatoVisioImporter.Common.EAVI.ReleaseObject(obj);
        }

        public static void ShowAbout(int nTrialDays)
        {
            EAObdatoVisioImporter.Common.EAVI.ShowAbout(nTrialDays);
        }

        public static int CheckLicense(EA.Repository Repository)
        {
            return EAObdatoVisioImporter.Common.EAVI.CheckLicense(Repository);
        }

        /// <summary>
        /// Fills the bulk-mapping combos through the Obdato importer's: the distinct shape types of
        /// the drawing and the object types, each under its placeholder caption.
        /// </summary>
        public static void PopulateBulkMappingCombos(List<VisioShape> shapesList, ComboBox cmbBulkVisioShapeType, ComboBox cmbBulkObjectType, Button btnBulkApply = null)
        {
            EAObdatoVisioImporter.Common.EAVI.PopulateBulkMappingCombos(shapesList.Select(s => new EAObdatoVisioImporter.Common.Globals.VisioShape { ShapeOriginalName = s.ShapeOriginalName }).ToList(), cmbBulkVisioShapeType, cmbBulkObjectType, btnBulkApply);
        }

        /// <summary>
        /// Sets the object type on every shape of the given Visio type; returns how many changed.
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
    /// Error and import logs of the BPMN importer, in its own log folder.
    /// </summary>
    public static class ErrorLogs
    {
        public static void LogException(Exception ex)
        {
            string strDesc = Environment.NewLine + "Timestamp:\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                + "\nMessage:\n" + ex.Message
                + "\nSource:\n" + ex.Source
                + "\nInnerException:\n" + ex.InnerException?.ToString()
                + "\nStackTrace:\n" + ex.StackTrace
                + "\n\n\n" + Environment.NewLine;
            if (!Directory.Exists(Session.VisioLogDirPath))
            {
                Directory.CreateDirectory(Session.VisioLogDirPath);
            }
            FileSystem.WriteFile(Session.VisioLogDirPath + "Error.log", strDesc, true, false);
        }

        /// <summary>
        /// Appends a time-stamped note to the import log while Globals.LogFile is set.
        /// </summary>
        public static void ImportLog(string notes)
        {
            if (Globals.LogFile == true)
            {
                string notewithTimeStamp = Environment.NewLine + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + notes + Environment.NewLine;
                if (!Directory.Exists(Session.VisioLogDirPath))
                {
                    Directory.CreateDirectory(Session.VisioLogDirPath);
                }
                FileSystem.WriteFile(Session.VisioLogDirPath + "VisioImportLog.log", notewithTimeStamp, true, false);
            }
        }
    }
}
