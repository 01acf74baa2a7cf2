/*
 * Builds a hidden Excel workbook of BPMN tables from whatever is selected in the EA project
 * browser, doing all the work in the constructor. For a selected package it queries that package's
 * 'Analysis' diagrams and gives each diagram its own worksheet. For a selected diagram it fills
 * the active sheet. Each sheet is named from its diagram, filled by LoadPredefinedBPMNExcelTable
 * and BpmnTable, and passed with the credentials sheet to WriteCredential. Any other selection
 * type builds no sheets, so the workbook is closed and Excel quits. A loading dialog stays open
 * until the work finishes or an exception is logged.
 */
using EA;
using EAWordImporter;
using System;
using System.Data;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;

namespace EABPMNVisioImporter.Common
{
    public class OpenBPMNExcel
    {
        public OpenBPMNExcel()
        {
            Excel.Application xlApp;
            Excel.Workbook xlWorkBook;
            Excel.Worksheet xlWorkSheet;
            Excel.Worksheet xlCrWorkSheet = null;
            DataTable dtBPMN = null;

            // The repository is copied into EAWordImporter.Session because every later repository
            // call here goes through that session. The tree-selected package is fetched even when
            // a diagram is selected.
            EAWordImporter.Session.Repository = Session.Repository;
            EAWordImporter.Session.Package = EAWordImporter.Session.Repository.GetTreeSelectedPackage();
            ObjectType currentType = EAWordImporter.Session.Repository.GetTreeSelectedItemType();

            if (currentType == ObjectType.otDiagram)
            {
                EAWordImporter.Session.diagram = EAWordImporter.Session.Repository.GetTreeSelectedObject();
            }

            // The dialog is shown before Excel starts and is closed on both the normal path and
            // the exception path.
            EAWordImporter.AlertMessages alertMessages = new EAWordImporter.AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_LABEL_LOADING"), null);
            alertMessages.Show();

            try
            {
                
                //create the Excel app
                xlApp = new Excel.Application();
                // New workbooks default to the .xlsx format. Excel stays hidden while the sheets
                // are built and is only made visible at the end if the last table has data.
                xlApp.DefaultSaveFormat = (Excel.XlFileFormat.xlOpenXMLWorkbook);
                xlApp.Visible = false;

                //create the excel workbook
                xlWorkBook = xlApp.Workbooks.Add(Missing.Value);

                //Check the selected pakcage BPMN diagrams
                if (currentType == ObjectType.otPackage)
                {
                    // The package ID is concatenated into the SQL, and the query matches
                    // Package_ID exactly. Only 'Analysis' diagrams directly in this package are
                    // returned, not those in child packages.
                    string sql = "select t_diagram.ea_guid , t_diagram.Diagram_ID, t_diagram.Name, t_diagram.Diagram_Type from t_diagram where t_diagram.Package_ID = " + EAWordImporter.Session.Package.PackageID + " and t_diagram.Diagram_Type = 'Analysis' ";
                    string xml = EAWordImporter.Session.Repository.SQLQuery(sql);

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);
                    XmlReader xr = new XmlNodeReader(doc);
                    DataSet ds = new DataSet();
                    ds.ReadXml(xr);

                    // SQLQuery returns XML, and DataSet.ReadXml turns each result row into a table
                    // named "Row". When the query returns nothing, that table does not exist, so
                    // an empty table is used, the loop is skipped and diaCount stays 0.
                    DataTable table1 = ds.Tables.Contains("Row") ? ds.Tables["Row"] : new DataTable(); ;
                    int diaCount = 0;
                    foreach (DataRow row in table1.Rows)
                    {
                        xlWorkBook.Unprotect(Missing.Value);
                        EAWordImporter.Session.diagram = EAWordImporter.Session.Repository.GetDiagramByGuid(row["ea_guid"].ToString());

                        //if there is exception (Example : Drag/drop)
                        if (EAWordImporter.Session.diagram != null)
                        {
                            EAWordImporter.CommonUtilities.diagGuid = EAWordImporter.Session.diagram.DiagramGUID;

                            string sheetName = EAWordImporter.Session.diagram.Name;
                            // Long names are cut to 10 characters plus "...", then "_" and the
                            // diagram ID are appended. For example, "Quarterly Order Process" with
                            // ID 42 becomes "Quarterly ..._42". This keeps the name within Excel's
                            // 31-character sheet-name limit, and the ID keeps names distinct.
                            if (sheetName.Length > 10)
                            {
                                sheetName = string.Concat(sheetName.Substring(0, Math.Min(sheetName.Length, 10)), "...");
                            }

                            // The first diagram reuses the workbook's default sheet, and each
                            // later diagram adds a new one.
                            if (diaCount == 0)
                            {
                                xlWorkSheet = (Excel.Worksheet)xlWorkBook.ActiveSheet;
                            }
                            else
                            {
                                xlWorkSheet = (Excel.Worksheet)xlWorkBook.Worksheets.Add();
                            }

                            xlWorkSheet.Name = sheetName + "_" + EAWordImporter.Session.diagram.DiagramID;

                            //Load BPMN Visio attributes from predefined path
                            dtBPMN = EAWordImporter.CommonUtilities.LoadPredefinedBPMNExcelTable(xlWorkSheet.Name);

                            //create the sheet which contains credential stuff
                            if (diaCount == 0)
                            {
                                xlCrWorkSheet = (Excel.Worksheet)xlWorkBook.Worksheets.Add();
                                xlCrWorkSheet.Name = EAWordImporter.CommonUtilities.CredentialsSheet;
                                xlCrWorkSheet.Visible = Excel.XlSheetVisibility.xlSheetHidden;
                            }
                            //Write script stuff
                            EAWordImporter.CommonUtilities.WriteCredential(xlCrWorkSheet, xlWorkSheet);

                            EAWordImporter.CommonUtilities.BpmnTable(xlWorkBook, xlWorkSheet, dtBPMN);
                            diaCount += 1;
                        }
                    }

                    // diaCount counts only diagrams that GetDiagramByGuid actually returned, so a
                    // package whose lookups all fail also shows this message.
                    if (diaCount == 0)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("ALERT_MESSAGE_NO_BPMN_DIAGRAMS"), Session.ProductName);
                    }
                }
                else if (currentType == ObjectType.otDiagram)
                {
                    xlWorkBook.Unprotect(Missing.Value);
                    string sheetName = EAWordImporter.Session.diagram.Name;

                    if (sheetName.Length > 10)
                    {
                        sheetName = string.Concat(sheetName.Substring(0, Math.Min(sheetName.Length, 10)), "...");
                    }

                    xlWorkSheet = (Excel.Worksheet)xlWorkBook.ActiveSheet;
                    xlWorkSheet.Name = sheetName + "_" + EAWordImporter.Session.diagram.DiagramID;

                    //Load BPMN Visio attributes from predefined path
                    dtBPMN = EAWordImporter.CommonUtilities.LoadPredefinedBPMNExcelTable(xlWorkSheet.Name);

                    //create the sheet which contains credential stuff
                    xlCrWorkSheet = (Excel.Worksheet)xlWorkBook.Worksheets.Add();
                    xlCrWorkSheet.Name = EAWordImporter.CommonUtilities.CredentialsSheet;

                    //Write script stuff
                    EAWordImporter.CommonUtilities.WriteCredential(xlCrWorkSheet, xlWorkSheet);

                    EAWordImporter.CommonUtilities.BpmnTable(xlWorkBook, xlWorkSheet, dtBPMN);
                }

                // dtBPMN holds only the last diagram's table, so visibility depends on that
                // diagram alone. Otherwise the workbook is closed unsaved and the application quits.
                if (dtBPMN != null && dtBPMN.Columns.Count > 0 && dtBPMN.Rows.Count > 0)
                {
                    xlApp.Visible = true;
                }
                else
                {
                    xlWorkBook.Close(false, Missing.Value, Missing.Value);
                    xlApp.Quit();
                }
                alertMessages.Close();
            }
            catch (Exception ex)
            {
                // The error is only logged; the user sees no message beyond the dialog closing.
                EAWordImporter.ErrorLogs.LogException(ex);
                alertMessages.Close();
            }
        }
    }
}
