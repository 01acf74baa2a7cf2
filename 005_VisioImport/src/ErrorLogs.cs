/*
 * Appends plain-text records to log files in the per-user Visio log folder and creates that folder
 * when it is missing. Each method writes only while the current import is a Visio import, and
 * ImportLog also requires Session.LogFile. Entries are written unencrypted and in append mode
 * through FileSystem.WriteFile, which catches its own write errors.
 */
using System;
using System.IO;

namespace VisioImport
{
    public static class ErrorLogs
    {
        /*
        Method Name: LogException
        Description: Function that takes the exception object and write the error information 
        in the Error.log file in the users appdata folder.

        The final path/error file looks like %AppData%\MDG Integration for Microsoft Office\Visio\Logs\Error.log.
        
        Scope of contribution:
        • Global function
        */
        public static void LogException(Exception ex)
        {
            // InnerException is concatenated through its string form, so when there is no inner
            // exception that section stays empty.
            string sExceptionDetails = Environment.NewLine +
                "Timestamp:\n" +
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                "\nMessage:\n" +
                ex.Message +
                "\nSource:\n" +
                ex.Source +
                "\nInnerException:\n" +
                ex.InnerException +
                "\nStackTrace:\n" +
                ex.StackTrace + "\n\n\n" +
                Environment.NewLine;

            if (Session.CurrentImport == Globals.ImportType.itVisio)
            {
                if (!Directory.Exists(Globals.VisioLogDirPath)) Directory.CreateDirectory(Globals.VisioLogDirPath);
                // VisioLogDirPath already ends in a backslash, so the file name is appended
                // directly; true and false select append mode and no encryption.
                EAWordImporter.FileSystem.WriteFile(Globals.VisioLogDirPath + "Error.log", sExceptionDetails, true, false);
            }
        }

        public static void LogUsage(string action)
        {
            try
            {
                // Each usage line is tab-separated: a fresh GUID, the timestamp and the action, so
                // repeated actions stay distinguishable.
                var sExceptionDetails = Environment.NewLine +
                    Guid.NewGuid() + "\t" +
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" +
                    action + Environment.NewLine;

                if (Session.CurrentImport == Globals.ImportType.itVisio)
                {
                    if (!Directory.Exists(Globals.VisioLogDirPath)) Directory.CreateDirectory(Globals.VisioLogDirPath);
                    EAWordImporter.FileSystem.WriteFile(Globals.VisioLogDirPath + "Usage.log", sExceptionDetails, true, false);
                }
            }
            catch (Exception exception)
            {
                // LogException creates the folder outside any try, so if that step fails here
                // again, the exception leaves LogUsage.
                LogException(exception);
            }
        }

        public static void ImportLog(string notes)
        {
            if (Session.LogFile)
            {
                var sExceptionDetails = Environment.NewLine +
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" +
                    notes + Environment.NewLine;

                if (Session.CurrentImport == Globals.ImportType.itVisio)
                {
                    if (!Directory.Exists(Globals.VisioLogDirPath)) Directory.CreateDirectory(Globals.VisioLogDirPath);
                    EAWordImporter.FileSystem.WriteFile(Globals.VisioLogDirPath + "VisioImportLog.log", sExceptionDetails, true, false);
                }
            }
        }
    }
}
