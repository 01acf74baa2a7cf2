using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Excel;
using Rectangle = System.Drawing.Rectangle;
using System.Data;
using System.Data.OleDb;
using Drawing = System.Drawing.Color;
using DataTable = System.Data.DataTable;
using System.Reflection;
using System.Web;
using System.IO;
using System.Xml.Serialization;

namespace EAWordImporter
{
    /// <summary>
    ///     Common Utilities static class is build in such way, to have a member of frequent usage functions it also contains
    ///     the data flow connectors ACTION_ID,ACTION_TYPE,CONNECTOR_TYPE, PARENT_ID,TARGET_ID etc, These connectors are used
    ///     to represent the process flow. for example: ACTION_ID is the representation of process flow ID. ACTION_TYPE
    ///     describes the element type,CONNECTOR_TYPE is used to connect the element connector type, PARENT_ID describes the
    ///     parent ID of the element, TARGET_ID describes the connection connector target etc.
    /// </summary>
    public static partial class CommonUtilities
    {
        /// <summary>
        ///     BpmnTable function is Used to Draw BPMN_PROCESS_Sheet in Excel and Generate BPMN Executable Excel/Json Files
        ///     It is used to Export the selected BPMN diagram to Excel.
        /// </summary>
        /// <param name="oWB">Workbook of the Active Excel</param>
        /// <param name="BPMNProcessSheet">Active BPMN Process Sheet</param>
        /// <param name="Dt">
        ///     It will Pass the Selected BPMN Diagram to this function
        ///     <remarks>
        ///         and as conversion in EA is meaning full make sure to send the correct formatted data available in the
        ///         variable commonutilities of Action_id,ParentAction etc without which EA to Excel conversion is not
        ///         possible.
        ///     </remarks>
        /// </param>
        public static void BpmnTable(Workbook oWB, Worksheet BPMNProcessSheet, DataTable Dt)
        {
            ErrorLogs.ImportLog("Collecting Requirements from EA to Excel Started --> BpmnTable");
            try
            {
                oWB.Unprotect();

                if (Dt.Rows.Count > 0)
                {
                    writeBPMNExcelSheet(Dt, oWB, BPMNProcessSheet);
                }
                else
                {
                    // On an empty table the fixed column set from NoBPMNPredefinedProperty is
                    // added, along with one blank row, so the sheet still gets its headers and
                    // dropdowns. This runs only when Dt has no rows, and Columns.Add would throw
                    // on a name that is already present.
                    foreach (string item in NoBPMNPredefinedProperty())
                    {
                        Dt.Columns.Add(item);
                    }
                    // This blank row lets the row loop run once, so the validation lists are
                    // attached to the first data row.
                    Dt.Rows.Add();
                    writeBPMNExcelSheet(Dt, oWB, BPMNProcessSheet);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        ///     It used to write the process Flow Data to Excel Sheet.
        /// </summary>
        /// <param name="Dt">
        ///     It will Pass the Selected BPMN Diagram to this function
        ///     <remarks>
        ///         and as conversion in EA is meaning full make sure to send the correct formatted data available in the
        ///         variable commonutilities of Action_id,ParentAction etc without which EA to Excel conversion is not
        ///         possible.
        ///     </remarks>
        /// </param>
        /// <param name="oWB">Workbook of the Active Excel</param>
        /// <param name="BPMNProcessSheet">Active BPMN Process Sheet</param>
        public static void writeBPMNExcelSheet(DataTable Dt, Workbook oWB, Worksheet BPMNProcessSheet)
        {
            BPMNProcessSheet.Unprotect(Session._filePassword);
            // Any earlier "DIAGRAM" picture is removed before a new one is added further down
            // under the same name, so repeated exports don't stack images.
            foreach (Microsoft.Office.Interop.Excel.Shape s in BPMNProcessSheet.Shapes)
            {
                if (s.Name == "DIAGRAM")
                {
                    s.Delete();
                }
            }
            for (int k = 0; k < Dt.Columns.Count; k++)
            {
                // Columns named BTarget or BSheetName are skipped here and in the row loop, which
                // leaves their sheet columns empty while the others keep position k + 2.
                if (Dt.Columns[k].ColumnName != BTarget && Dt.Columns[k].ColumnName != BSheetName)
                {
                    BPMNProcessSheet.Cells[3, k + 2].Style = oWB.Styles[19];
                    if (Dt.Columns[k].ToString() == BPguid)
                    {
                        Microsoft.Office.Interop.Excel.Range hidden = (Microsoft.Office.Interop.Excel.Range)BPMNProcessSheet.Cells[3, k + 2];
                        hidden.EntireColumn.Hidden = true;
                        BPMNProcessSheet.Cells[3, k + 2] = BPguid;
                    }
                    else
                    {
                        BPMNProcessSheet.Cells[3, k + 2] = Dt.Columns[k].ToString();
                    }
                    BPMNProcessSheet.Cells[3, k + 2].Font.Bold = true;
                }
            }
            // Row i of the sheet maps to data row i - 2 and is written at sheet row i + 2, so data
            // starts at sheet row 4, right under the header in row 3.
            for (int i = 2; i <= Dt.Rows.Count + 1; i++)
            {
                for (int j = 0; j < Dt.Columns.Count; j++)
                {
                    if (Dt.Columns[j].ColumnName != BTarget && Dt.Columns[j].ColumnName != BSheetName)
                    {
                        if (Dt.Columns[j].ColumnName == BAction_Type)
                        {
                            BPMNProcessSheet.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                            Microsoft.Office.Interop.Excel.Range ActionType = (Microsoft.Office.Interop.Excel.Range)BPMNProcessSheet.Cells[i + 2, j + 2];
                            ActionType.Validation.Delete();
                            // Cell values are written again after the validation is added, so they
                            // are in place once the list applies; the same happens for connector
                            // types.
                            ActionType.Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, string.Join(",", elementLists), Type.Missing);
                            ActionType.Style = oWB.Styles[15];
                            BPMNProcessSheet.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                        }
                        else if (Dt.Columns[j].ColumnName == BConnector_Types)
                        {
                            BPMNProcessSheet.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                            Microsoft.Office.Interop.Excel.Range ConnectorType = (Microsoft.Office.Interop.Excel.Range)BPMNProcessSheet.Cells[i + 2, j + 2];
                            ConnectorType.Validation.Delete();
                            ConnectorType.Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, string.Join(",", connectorList), Type.Missing);
                            BPMNProcessSheet.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                        }
                        else if (Dt.Columns[j].ColumnName == BAction_ID)
                        {
                            Microsoft.Office.Interop.Excel.Range Actionid = (Microsoft.Office.Interop.Excel.Range)BPMNProcessSheet.Cells[i + 2, j + 2];
                            Actionid.Style = oWB.Styles[15];
                            // The ID cell is grey and bold to mark it as a generated key rather
                            // than an editable field.
                            Actionid.Font.Color = ColorTranslator.ToOle(Drawing.Gray);
                            Actionid.Font.Bold = true;
                            BPMNProcessSheet.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                        }
                        else if (Dt.Columns[j].ColumnName == BParent)
                        {
                            BPMNProcessSheet.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                            Microsoft.Office.Interop.Excel.Range ActionParent = (Microsoft.Office.Interop.Excel.Range)BPMNProcessSheet.Cells[i + 2, j + 2];
                            ActionParent.Validation.Delete();
                            // The parent dropdown always offers "--" ahead of the values from
                            // parentID(Dt), so a row can be set to have no parent.
                            ActionParent.Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, "--," + parentID(Dt), Type.Missing);
                        }
                        else
                        {
                            BPMNProcessSheet.Cells[i + 2, j + 2].ClearFormats();
                            // The "@" text format stops Excel from turning values such as numbers
                            // or dates into other types.
                            BPMNProcessSheet.Cells[i + 2, j + 2].NumberFormat = "@";
                            BPMNProcessSheet.Cells[i + 2, j + 2].Value = Dt.Rows[i - 2][j].ToString();
                        }
                    }

                }
            }
            Microsoft.Office.Interop.Excel.Range usedrange;
            // The filter range is fixed at eight columns, B to I, no matter how many columns Dt
            // has.
            usedrange = BPMNProcessSheet.Range["B3:I3"];
            try
            {
                BPMNProcessSheet.EnableOutlining = true;
                BPMNProcessSheet.UsedRange.Borders.Color = ColorTranslator.ToOle(Drawing.Black);
                BPMNProcessSheet.UsedRange.Borders.LineStyle = XlLineStyle.xlContinuous;
                BPMNProcessSheet.UsedRange.Borders.Weight = XlBorderWeight.xlThin;
                // The autofilter is applied on the header row B3:I3 with field 2 and no criteria,
                // so it sets up dropdown arrows without hiding any rows.
                usedrange.AutoFilter(2, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, true);
                BPMNProcessSheet.EnableAutoFilter = true;

                // The search goes backwards by columns from the first cell, so it lands on the
                // rightmost column holding any value. Find returns null on an empty sheet, and
                // reading .Column would then throw into the catch below.
                int lastCol = BPMNProcessSheet.Cells.Find("*", Type.Missing,
                       Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlPrevious,
                       false, Type.Missing, Type.Missing).Column;

                for (int col = 2; col <= lastCol; col++)
                {
                    var columnPosition = ((Microsoft.Office.Interop.Excel.Range)BPMNProcessSheet.Cells[2, col]);

                    // Column B is left at its width and only gets alignment, while every later
                    // column up to lastCol is auto-fitted.
                    if (col != 2)
                    {
                        columnPosition.EntireColumn.AutoFit();
                    }
                    columnPosition.EntireColumn.VerticalAlignment = XlVAlign.xlVAlignTop;
                    columnPosition.EntireColumn.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                }

                // adding diagram to the process sheet
                Microsoft.Office.Interop.Excel.Shape picture = null;
                if (Session.diagram != null)
                {
                    diagGuid = Session.diagram.DiagramGUID;
                    // The diagram is reloaded before export so the saved image matches the
                    // diagram's current state.
                    Session.Repository.ReloadDiagram(Session.diagram.DiagramID);
                    Session.path = Globals.ExcelBPMNdiagPath;
                    if (!System.IO.Directory.Exists(Session.path)) System.IO.Directory.CreateDirectory(Session.path);
                    // Session.path is joined directly to the GUID, so Globals.ExcelBPMNdiagPath
                    // has to end in a path separator.
                    string img_fullpath = Session.path + diagGuid + ".jpg";
                    Session.Repository.GetProjectInterface().PutDiagramImageToFile(diagGuid, img_fullpath, 0);
                    // The image is placed at 650 by 30 points, to the right of the table. Width
                    // and height of -1 keep its own size.
                    picture = BPMNProcessSheet.Shapes.AddPicture(img_fullpath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, 650.0f, 30.0f, -1, -1);
                    picture.Name = "DIAGRAM";
                    picture.Fill.BackColor.RGB = System.Drawing.Color.White.ToArgb();
                    // deleting bpmn images after opening the Excel

                    string[] image_files = System.IO.Directory.GetFiles(Session.path, "*.jpg");

                    foreach (string image_file in image_files)
                    {
                        string cleaned_diaggrguid = System.IO.Path.GetFileName(image_file);
                        // Only files named like a braced GUID with ".jpg", such as "{...}.jpg",
                        // are deleted. The picture was already embedded, since AddPicture was
                        // called with LinkToFile false and SaveWithDocument true.
                        if (cleaned_diaggrguid.StartsWith("{") && cleaned_diaggrguid.EndsWith("}.jpg"))
                        {
                            File.Delete(image_file);
                        }
                    }
                }
                // The workbook is protected again only when every step succeeds. If an exception
                // reaches the catch, the workbook and the sheet stay unprotected.
                oWB.Protect();
                ErrorLogs.ImportLog("BPMN Elements and Connectors data is Imported From EA to Excel ");
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        ///     This Function Takes Xml to Get all Requirement Status Type
        /// </summary>
        /// <returns>List of Requirement Status</returns>
        public static string GetValuesFromXML()
        {
            try
            {
                // The status names are read straight from the repository table through SQLQuery,
                // which returns the result as XML.
                var SQLQuery = "select Status as REQSTATUS from t_statustypes ";
                var appData = Session.Repository.SQLQuery(SQLQuery);

                var reqStatusList = new List<string>();

                using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(appData)))
                {
                    reader.MoveToContent();

                    while (reader.Read())
                    {
                        // Once a Row element is found, the reader moves ahead to its REQSTATUS
                        // element, takes the text and stops, so each row adds one status.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Row")
                        {
                            while (reader.Read())
                            {
                                //Get The Value
                                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(string.Format("REQSTATUS"), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    reqStatusList.Add(reader.ReadString());
                                    break;
                                }
                            }
                        }
                    }
                }
                // This returns a comma-joined list for use as a validation source. A query with no
                // rows gives an empty string rather than the fallback.
                return String.Join(",", reqStatusList);
            }
            catch (Exception)
            {
                // If the query or the XML parse fails, a fixed default list of statuses is
                // returned instead of an error.
                return "Approved,Implemented,Mandatory,Proposed,Validated";
            }
        }

        /// <summary>
        ///     This Functions Take Data To Get ChechedTag Details
        /// </summary>
        public static void GetCheckedTag()
        {
            lstCheckedtag = new List<string>();
            lstCheckedtag.Add("id");
            lstCheckedtag.Add("text");
        }

        /// <summary>
        ///     This Fuction shows Warning Message on the Diagram
        /// </summary>
        public static void WorkCellChangeWarningMessage()
        {
            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_CANNOT_CHANGE_CELL"), Session.ProductName);
        }
    }
}
