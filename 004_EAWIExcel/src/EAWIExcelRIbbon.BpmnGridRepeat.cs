/*
 * Copies a worksheet's used range into a DataTable, with row 1 as column headings and each later
 * row as one data row. While reading, it writes a new braced uppercase GUID into an empty first
 * cell whose second cell has a value, and adds each non-empty column-5 value to the shared
 * CommonUtilities.lstNxtAction. When syncing, it also aligns and auto-fits the columns while
 * reading the last row. It then adds Target and Sheet_Name columns and links each row to the row
 * its next-action ID names. It sets the static isEditing and Isrefresh flags, and any uncaught
 * exception is logged and gives an empty table.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using EAWordImporter.Common.AutoUpdate;
using EAWordImporter.Helpers;
using EAWordImporter.Common.Utilities;
using System.Net.NetworkInformation;
using Microsoft.Office.Tools.Ribbon;
using EAWordImporter.Common.Interface;
using System.Runtime.InteropServices;
using EAWordImporter.Common.Classes;
using Excel = Microsoft.Office.Interop.Excel;
using EAWordImporter.BpmnWordDocGenrator;


namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {

        private static DataTable Import_to_BpmnGrid(Excel.Worksheet? worksheet,bool IsSyncing = false)
        {
            try
            {
                DataTable dataTable = new DataTable();
                if (worksheet != null)
                {
                    Excel.Range range = worksheet.UsedRange;
                    // Add columns
                    object[,]? range_headings = (object[,])range.Value[Excel.XlRangeValueDataType.xlRangeValueDefault];
                    // Each heading comes from row 1 of the value array, so column order in the
                    // table matches the sheet.
                    for (int i = 1; i <= worksheet.UsedRange?.Columns.Count; i++)
                    {
                        if (range_headings != null)
                            dataTable.Columns.Add(range_headings[1, i]?.ToString());
                    }

                    int startColumn = 1;
                    isEditing = false;
                    // Add rows
                    int rowCount = worksheet.UsedRange!.Rows.Count;
                    int colCount = worksheet.UsedRange!.Columns.Count;
                    // Sheet row i fills table row i - 2, so sheet row 2 becomes table row 0.
                    for (int i = 2; i <= rowCount; i++)
                    {
                        dataTable.Rows.Add();
                        for (int j = startColumn; j <= colCount; j++)
                        {
                            Excel.Range cell = worksheet.UsedRange.Cells[i, j];

                            if (cell != null)
                            {
                                // The GUID is written before the cell is read below, so the new ID
                                // goes into the table as well as the sheet.
                                if (j == 1 && string.IsNullOrEmpty(cell.Value?.ToString()) && !string.IsNullOrEmpty(worksheet.UsedRange.Cells[i, 2].Value?.ToString()))
                                {
                                    cell.Value2 = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                                    isEditing = false;
                                }
                                string? cellValue = cell.Value?.ToString();
                                dataTable.Rows[i - 2][j - startColumn] = string.IsNullOrEmpty(cellValue) ? null : cellValue;

                                // TargetRowIndex is the sheet row plus 2, so sheet row 3 gives 5.
                                if (j == 5 && !string.IsNullOrEmpty(cell.Value?.ToString()))
                                {
                                    CommonUtilities.lstNxtAction.Add(new CommonUtilities.NxtAction
                                    {
                                        NextActionID = cell.Value?.ToString(),
                                        ActionID = worksheet.UsedRange.Cells[i, 2].Value?.ToString(),
                                        TargetRowIndex = i + 2
                                    });
                                }
                            }
                            // Formatting runs once per column, only while the last row is read and
                            // only when syncing.
                            if (i == rowCount && IsSyncing)
                            {
                                try
                                {
                                    // AutoFit is skipped for column 1 and for column
                                    // columnDGuidIndex - 1.
                                    if (j != 1 && j != CommonUtilities.columnDGuidIndex - 1)
                                    cell.EntireColumn.AutoFit();
                                    cell.EntireColumn.VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
                                    cell.EntireColumn.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                                }
                                catch(Exception ex)
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EDITING_CONTINUE"), Session.ProductName);
                                    ErrorLogs.LogException(ex);
                                    isEditing = true;
                                    Isrefresh = false;
                                    // Leaving the column loop on the last row also leaves that
                                    // row's later columns unformatted and unread.
                                    break;
                                }
                                
                            }
                        }
                    }
                }
                if (dataTable.Columns.Count > 0)
                {
                    // The temporary underscore names let the lookup below use "Action_ID" and
                    // "Next_Action_IDs".
                    RenameColumnifExists(dataTable, "Action ID", "Action_ID");
                    RenameColumnifExists(dataTable, "Next Action IDs", "Next_Action_IDs");

                    // The link columns are added only if neither exists yet.
                    if (!dataTable.Columns.Contains(CommonUtilities.BTarget) && !dataTable.Columns.Contains(CommonUtilities.BSheetName))
                    {
                        dataTable.Columns.Add(CommonUtilities.BTarget); // Add "Target"
                        dataTable.Columns.Add(CommonUtilities.BSheetName); // Add "Sheet_Name"
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            var dr = dataTable.Rows[i];
                            var targetGuid = "";
                            // A linear search per row takes the first row whose Action_ID exactly
                            // equals this row's Next_Action_IDs; if this row's Next_Action_IDs is
                            // "A2", the BPguid of the row with Action_ID "A2" becomes its Target.
                            DataRow foundIDs = dataTable.AsEnumerable().FirstOrDefault(row => row.Field<string>("Action_ID") == dr["Next_Action_IDs"]?.ToString());
                            if (foundIDs != null)
                            {
                                targetGuid = foundIDs![CommonUtilities.BPguid]?.ToString()!;
                            }
                            // An empty or missing match is stored as null rather than an empty
                            // string.
                            dr![CommonUtilities.BTarget] = targetGuid == string.Empty ? null : targetGuid;
                            dr![CommonUtilities.BSheetName] = worksheet!.Name;
                        }
                    }
                    // Restoring the spaced headings keeps the returned column names the same as
                    // the sheet's.
                    RenameColumnifExists(dataTable, "Action_ID", "Action ID");
                    RenameColumnifExists(dataTable, "Next_Action_IDs", "Next Action IDs");
                }

                return dataTable;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return new DataTable();
            }
        }

    }
}
