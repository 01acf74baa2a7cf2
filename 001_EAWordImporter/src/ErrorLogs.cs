/*
 * Appends timestamped text entries to log files whose directory depends on the current import
 * kind, creating that directory first when it does not exist. Exception details go to Error.log
 * and usage actions to Usage.log. Import notes go to a per-kind log file, and only while
 * Session.LogFile is set. Each path is formed by plain string concatenation of a directory value
 * and a file name, so the directory values must end with a path separator for the file to land
 * inside them.
 */
using System;
using System.Web;
using System.IO;

namespace EAWordImporter
{
    public static class ErrorLogs
    {
        /// <summary>
        /// Saves errors to Error.log file.
        /// </summary>
        /// <param name="ex">Exception.</param>
        public static void LogException(Exception ex)
        {
            // Builds a multi-line block with a labelled section for each field, mixing
            // Environment.NewLine and "\n". When there is no inner exception, the null-conditional
            // call yields null, which concatenates as an empty string, leaving that section blank.
            string message = Environment.NewLine +
                            "Timestamp:\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n" +
                            "Message:\n" + ex.Message + "\n" +
                            "Source:\n" + ex.Source + "\n" +
                            "InnerException:\n" + ex.InnerException?.ToString() + "\n" +
                            "StackTrace:\n" + ex.StackTrace + "\n\n\n" +
                            Environment.NewLine;

            // Excel and ExcelConnector imports share the Excel log directory; each later branch
            // maps one import kind to its own directory.
            if (Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector)
            {
                if (!System.IO.Directory.Exists(Globals.ELogDirPath)) System.IO.Directory.CreateDirectory(Globals.ELogDirPath);
                FileSystem.WriteFile(Globals.ELogDirPath + "Error.log", message, true, false);
            }
            else if (Session.currentImport == Globals.ImportType.itWord)
            {
                if (!System.IO.Directory.Exists(Globals.WLogDirPath)) System.IO.Directory.CreateDirectory(Globals.WLogDirPath);
                FileSystem.WriteFile(Globals.WLogDirPath + "Error.log", message, true, false);
            }
            else if (Session.currentImport == Globals.ImportType.itExpexcel)
            {
                if (!System.IO.Directory.Exists(Globals.ExpexcelLogDirPath)) System.IO.Directory.CreateDirectory(Globals.ExpexcelLogDirPath);
                FileSystem.WriteFile(Globals.ExpexcelLogDirPath + "Error.log", message, true, false);
            }
            else if (Session.currentImport == Globals.ImportType.itPowerPoint)
            {
                if (!System.IO.Directory.Exists(Globals.PPTLogDirPath)) System.IO.Directory.CreateDirectory(Globals.PPTLogDirPath);
                FileSystem.WriteFile(Globals.PPTLogDirPath + "Error.log", message, true, false);
            }
            else if (Session.currentImport == Globals.ImportType.itVisio)
            {
                if (!System.IO.Directory.Exists(Globals.VisioLogDirPath)) System.IO.Directory.CreateDirectory(Globals.VisioLogDirPath);
                FileSystem.WriteFile(Globals.VisioLogDirPath + "Error.log", message, true, false);
            }
            else if (Session.currentImport == Globals.ImportType.itBPMN)
            {
                if (!System.IO.Directory.Exists(Globals.EBPMNExcelLogDirPath)) System.IO.Directory.CreateDirectory(Globals.EBPMNExcelLogDirPath);
                FileSystem.WriteFile(Globals.EBPMNExcelLogDirPath + "Error.log", message, true, false);
            }
            else
            {
                // Any kind not matched above, for example a requirement import, falls back to
                // Session.RequirementLogDirPath. ImportLog's fallback instead reads
                // Globals.ERequirementExcelLogDirPath.
                if (!System.IO.Directory.Exists(Session.RequirementLogDirPath)) System.IO.Directory.CreateDirectory(Session.RequirementLogDirPath);
                FileSystem.WriteFile(Session.RequirementLogDirPath + "Error.log", message, true, false);
            }
        }

        /// <summary>
        /// Records one line per user action, choosing the directory first by host (Globals.IsExcel)
        /// and then by import kind.
        /// </summary>
        public static void LogUsage(string action)
        {
            // A failure while building or writing the entry is passed to LogException, so it is
            // recorded in Error.log instead of reaching the caller. An exception thrown by
            // LogException itself is not caught here.
            try
            {
                // A new GUID is generated for every entry, so each usage line carries its own
                // identifier, separated from the timestamp and action by tabs.
                string logBuilder = Environment.NewLine + Guid.NewGuid().ToString() + "\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + action + Environment.NewLine;

                // Under the Excel host, only the Expexcel kind gets its own directory; every other
                // kind, including BPMN and connector imports, writes to the Excel log directory.
                if (Globals.IsExcel)
                {
                    if (Session.currentImport == Globals.ImportType.itExpexcel)
                    {
                        if (!System.IO.Directory.Exists(Globals.ExpexcelLogDirPath)) System.IO.Directory.CreateDirectory(Globals.ExpexcelLogDirPath);
                        FileSystem.WriteFile(Globals.ExpexcelLogDirPath + "Usage.log", logBuilder, true, false);
                    }
                    else
                    {
                        if (!System.IO.Directory.Exists(Globals.ELogDirPath)) System.IO.Directory.CreateDirectory(Globals.ELogDirPath);
                        FileSystem.WriteFile(Globals.ELogDirPath + "Usage.log", logBuilder, true, false);
                    }
                }
                else
                {
                        // Outside Excel, only PowerPoint and Visio are singled out. Every
                        // remaining kind, including BPMN or requirement imports, falls through to
                        // the Word log directory.
                        if (Session.currentImport == Globals.ImportType.itPowerPoint)
                    {
                        if (!System.IO.Directory.Exists(Globals.PPTLogDirPath)) System.IO.Directory.CreateDirectory(Globals.PPTLogDirPath);
                        FileSystem.WriteFile(Globals.PPTLogDirPath + "Usage.log", logBuilder, true, false);
                    }
                    else if (Session.currentImport == Globals.ImportType.itVisio)
                    {
                        if (!System.IO.Directory.Exists(Globals.VisioLogDirPath)) System.IO.Directory.CreateDirectory(Globals.VisioLogDirPath);
                        FileSystem.WriteFile(Globals.VisioLogDirPath + "Usage.log", logBuilder, true, false);
                    }
                    else
                    {
                        if (!System.IO.Directory.Exists(Globals.WLogDirPath)) System.IO.Directory.CreateDirectory(Globals.WLogDirPath);
                        FileSystem.WriteFile(Globals.WLogDirPath + "Usage.log", logBuilder, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // The usage failure is written to the Error.log chosen by Session.currentImport,
                // which can differ from the directory this method targeted.
                LogException(ex);
            }
        }

        /// <summary>
        /// Make logs for import Excel, Word, PPT &amp; Visio - LogFile var
        /// </summary>
        /// <param name="notes"></param>
        public static void ImportLog(string notes)
        {
            // When Session.LogFile is false, the method returns without creating any directory or
            // file, so callers can log unconditionally.
            if (Session.LogFile)
            {
                // Unlike usage entries, import notes carry no GUID, only a timestamp and the
                // tab-separated notes text.
                string logBuilder = Environment.NewLine + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + notes + Environment.NewLine;

                if (Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector)
                {
                    if (!System.IO.Directory.Exists(Globals.ELogDirPath)) System.IO.Directory.CreateDirectory(Globals.ELogDirPath);
                    FileSystem.WriteFile(Globals.ELogDirPath + "ExcelImportLog.log", logBuilder, true, false);
                }
                else if (Session.currentImport == Globals.ImportType.itWord)
                {
                    if (!System.IO.Directory.Exists(Globals.WLogDirPath)) System.IO.Directory.CreateDirectory(Globals.WLogDirPath);
                    FileSystem.WriteFile(Globals.WLogDirPath + "WordImportLog.log", logBuilder, true, false);
                }
                else if (Session.currentImport == Globals.ImportType.itExpexcel)
                {
                    if (!System.IO.Directory.Exists(Globals.ExpexcelLogDirPath)) System.IO.Directory.CreateDirectory(Globals.ExpexcelLogDirPath);
                    // Expexcel is the one kind whose file is named as an export log rather than an
                    // import log.
                    FileSystem.WriteFile(Globals.ExpexcelLogDirPath + "ExcelExportLog.log", logBuilder, true, false);
                }
                else if (Session.currentImport == Globals.ImportType.itPowerPoint)
                {
                    if (!System.IO.Directory.Exists(Globals.PPTLogDirPath)) System.IO.Directory.CreateDirectory(Globals.PPTLogDirPath);
                    FileSystem.WriteFile(Globals.PPTLogDirPath + "PowerPointImportLog.log", logBuilder, true, false);
                }
                else if (Session.currentImport == Globals.ImportType.itVisio)
                {
                    if (!System.IO.Directory.Exists(Globals.VisioLogDirPath)) System.IO.Directory.CreateDirectory(Globals.VisioLogDirPath);
                    FileSystem.WriteFile(Globals.VisioLogDirPath + "VisioImportLog.log", logBuilder, true, false);
                }
                else if (Session.currentImport == Globals.ImportType.itBPMN)
                {
                    if (!System.IO.Directory.Exists(Globals.EBPMNExcelLogDirPath)) System.IO.Directory.CreateDirectory(Globals.EBPMNExcelLogDirPath);
                    // BPMN notes go to a visualizer log in the BPMN Excel directory, the same
                    // directory LogException uses for BPMN errors.
                    FileSystem.WriteFile(Globals.EBPMNExcelLogDirPath + "ExcelBPMNVisualizerLog.log", logBuilder, true, false);
                }
                else
                {
                    // The fallback covers every kind not matched above and writes the SysML
                    // requirement import log under the requirement Excel directory.
                    if (!System.IO.Directory.Exists(Globals.ERequirementExcelLogDirPath)) System.IO.Directory.CreateDirectory(Globals.ERequirementExcelLogDirPath);
                    FileSystem.WriteFile(Globals.ERequirementExcelLogDirPath + "SysMLRequirementImportLog.log", logBuilder, true, false);
                }
            }
        }
    }
}
