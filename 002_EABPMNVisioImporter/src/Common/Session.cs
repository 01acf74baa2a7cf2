/*
 * Holds process-wide state for the importer as static members. These include folder names and
 * paths under the machine-wide and per-user application data folders, product and language
 * defaults, the current EA repository, package and diagram, and the lookup tables used during an
 * import. Each path field ends with a backslash, so callers append a file name directly. The
 * mutable fields are plain statics, so every caller in the process reads and changes the same
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace EABPMNVisioImporter.Common
{
    public static class Session
    {
        public const string UserAppDataFolderName = "MDG Integration for Microsoft Office";
        public const string LogDirectoryName = "Logs";
        public const string LogProfilesName = "Profiles";
        public const string LogTempName = "Temp";
        public const string LanguageDirectoryName = "Languages";

        public const string UserAppDataSuiteBPMN = @"BPMN Visualizer\Visio BPMN Importer";

        public const string UserAppDataSuiteEmbeddedExcel = @"BPMN Visualizer\Embedded BPMN Spreadsheet";

        /// <summary>
        /// CommonApplicationData is the machine-wide folder shared by all users, and
        /// ApplicationData is the current user's roaming folder. The paths below are built from one
        /// or the other.
        /// </summary>
        public static string UserApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        public static string UserSpecificApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static readonly string ProductName = "BPMN Visualizer";
        public static readonly string AppLanguageDefault = "en";
        public static readonly string LanguageFileExtension = ".lang";

        /// <summary>
        /// The product folder name is written out here instead of using UserAppDataFolderName, so
        /// changing that constant does not move these paths. UVisioProfileDirPath is built on the
        /// machine-wide folder, while the other Visio paths use the per-user folder.
        /// </summary>
        public static readonly string VisioLogDirPath = UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" +  UserAppDataSuiteBPMN + @"\" + LogDirectoryName + @"\";
        public static readonly string VisioTmpDirPath = (UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" +  UserAppDataSuiteBPMN + @"\" + LogTempName + @"\");
        public static readonly string VisioProfileDirPath = (UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" + UserAppDataSuiteBPMN + @"\" + LogProfilesName + @"\");
        public static readonly string UVisioProfileDirPath = (UserApplicationDataPath + @"\MDG Integration for Microsoft Office\" + UserAppDataSuiteBPMN + @"\" + LogProfilesName + @"\");

        /// <summary>
        /// Language files live in the machine-wide folder. LanguageUtilities appends the language
        /// code and extension, for example "...\Languages\en.lang".
        /// </summary>
        public static readonly string LanguageDirPath = (UserApplicationDataPath + @"\MDG Integration for Microsoft Office\" + LanguageDirectoryName + @"\");


        public static readonly string EmbeddedBPMNLogDirPath = UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" +  UserAppDataSuiteEmbeddedExcel + @"\" + LogDirectoryName + @"\";


        public static readonly string ProfileFileExtension = ".profile";

        public static int nDaysRemaining = 0;


        public static EA.Repository Repository;
        public static EA.Package RootPackage;
        public static EA.Diagram Diagram;
        public static string FileName;
        public static string ProfileName;
        public static string ProfileDescription;

        public static EA.Package DocPackage;

        public static double PageHeight;

        public static Globals.ImportType currentImport;


        public static string ImportSessionId;

        public const string VisioFileType = "Visio.vsdx";


        /// <summary>
        /// These dictionaries are created once per process and are not reset by this class, so
        /// their entries remain until a caller clears them.
        /// </summary>
        public static Dictionary<string, Globals.EABPMNStereotype> EATypes = new Dictionary<string, Globals.EABPMNStereotype>();

        public static Dictionary<string, Globals.EABPMNDefaultType> DefaultTypeMap = new Dictionary<string, Globals.EABPMNDefaultType>();

        public static Dictionary<string, Globals.EAStereotypeInst> MasterToEATypeMap = new Dictionary<string, Globals.EAStereotypeInst>();

        public static Dictionary<string, int> MShapeNameToEAID = new Dictionary<string, int>();

        public static Dictionary<string, int> DiagramEAID = new Dictionary<string, int>();

        public static string SDocumentTemplate = "BPMN";

        public static string ObjectGuid = string.Empty;

        public static DataTable UnMappedData = new DataTable();

        public static EAProgressForm Cpg1 = null;


    }
}
