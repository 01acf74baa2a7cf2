/*
 * Reads a worksheet's used range into a DataTable: the first row gives the column names and each
 * later row becomes a table row. While reading, it writes a new braced, uppercase GUID into column
 * 1 of any row that has column 2 filled but column 1 empty. It also adds each non-empty column-5
 * value, paired with that row's column-2 value, to CommonUtilities.lstNxtAction. When syncing, the
 * last row's pass also formats each sheet column. If the table has neither the target column nor
 * the sheet-name column, both are added and filled by matching action IDs.
 */
using System;
using System.Linq;
using System.Data;
using System.Security;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Excel;
using System.Runtime.InteropServices;
using EAWordImporter;
using DataTable = System.Data.DataTable;

namespace EAWIExcel
{
    /// <summary>
    /// Excel Ribbon add-in for EA Word Importer
    /// </summary>
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        #region Import to Bpmn Data

        private static DataTable Import_to_BpmnGrid(Microsoft.Office.Interop.Excel.Worksheet worksheet, bool IsSyncing = false)
        {
            try
            { //Stores the worksheet data into the DataTable dtContent
                DataTable dtContent = new DataTable();
                if (worksheet != null)
                {
                    Microsoft.Office.Interop.Excel.Range usedRange = worksheet.UsedRange;
                    object[,] valueArray = (object[,])usedRange.get_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault);

                    //Proposed Header Row can be empty at times.
                    for (int i = 1; i <= worksheet.UsedRange?.Columns.Count; i++)
                    {
                        if (valueArray != null)
                        {
                            dtContent.Columns.Add(valueArray[1, i]?.ToString());
                        }
                    }

                    // j is the first sheet column read, and values go to table column col - j, so
                    // with j = 1 sheet column 1 fills table column 0.
                    int j = 1;
                    isEditing = false;
                    for (int row = 2; row <= worksheet.UsedRange.Rows.Count; row++)
                    {
                        // Data starts at sheet row 2, so sheet row 2 fills table row 0, which is
                        // why the index below is row - 2.
                        dtContent.Rows.Add();
                        for (int col = j; col <= worksheet.UsedRange.Columns.Count; col++)
                        {
                            Microsoft.Office.Interop.Excel.Range values = worksheet.UsedRange.Cells[row, col];
                            if (values != null)
                            {
                                // A GUID is generated only for a row that already has a column-2
                                // value, so fully blank rows stay without an ID; the new value is
                                // then read back by the next lines.
                                if (col == 1 && string.IsNullOrEmpty(values.Value?.ToString()) && !string.IsNullOrEmpty(worksheet.UsedRange.Cells[row, 2].Value?.ToString()))
                                {
                                    values.Value2 = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                                    isEditing = false;
                                }
                                var data = values.Value;
                                string cellValue = data != null ? data.ToString() : null;
                                // Empty cells are stored as null rather than as empty strings.
                                dtContent.Rows[row - 2][col - j] = string.IsNullOrEmpty(cellValue) ? null : cellValue;

                                if (col == 5 && !string.IsNullOrEmpty(values.Value?.ToString()))
                                {
                                    // TargetRowIndex is offset from the sheet row, e.g. sheet row
                                    // 3 gives 5.
                                    CommonUtilities.lstNxtAction.Add(new CommonUtilities.NxtAction { NextActionID = values.Value?.ToString(), ActionID = worksheet.UsedRange.Cells[row, 2].Value?.ToString(), TargetRowIndex = row + 2 });
                                }
                            }

                            // Running this only on the last row formats each column once, not once
                            // per row.
                            if (row == worksheet.UsedRange.Rows.Count && IsSyncing)
                            {
                                try
                                {
                                    //Autofit is not needed For ID and Status columns
                                    if (col != 1 && col != CommonUtilities.columnDGuidIndex - 1) { values.EntireColumn.AutoFit(); }
                                    values.EntireColumn.VerticalAlignment = XlVAlign.xlVAlignTop;
                                    values.EntireColumn.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                }
                                catch (Exception excelEx)
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EDITING_CONTINUE"), Session.ProductName);
                                    ErrorLogs.LogException(excelEx);
                                    // After a formatting failure, break leaves the column loop;
                                    // because this is the last row, reading ends too.
                                    isEditing = true;
                                    Isrefresh = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (dtContent.Columns.Count > 0)
                {
                    //Support old format, ID Headers & "Next ActionID" Headers (0.9.12)
                    RenameColumnifExists(dtContent, "Action ID", "Action_ID");
                    RenameColumnifExists(dtContent, "Next Action IDs", "Next_Action_IDs");

                    // Both columns are added and filled only when neither exists yet.
                    if (!dtContent.Columns.Contains(CommonUtilities.BTarget) && !dtContent.Columns.Contains(CommonUtilities.BSheetName))
                    {
                        dtContent.Columns.Add(CommonUtilities.BTarget);
                        dtContent.Columns.Add(CommonUtilities.BSheetName);
                        for (int i = 0; i < dtContent.Rows.Count; i++)
                        {
                            DataRow dr = dtContent.Rows[i];
                            string strPGUID = "";
                            // The whole Next_Action_IDs text is compared with each row's
                            // Action_ID, and the first match wins; the underscore names come from
                            // the renames above and are changed back below.
                            DataRow tgtRow = dtContent.AsEnumerable().FirstOrDefault(row => row.Field<string>("Action_ID") == dr["Next_Action_IDs"].ToString());
                            if (tgtRow != null) { strPGUID = tgtRow[CommonUtilities.BPguid].ToString(); }

                            // With no matching row, the target stays null instead of an empty
                            // string.
                            dr[CommonUtilities.BTarget] = strPGUID == string.Empty ? null : strPGUID;
                            // Every row records the name of the worksheet it came from.
                            dr[CommonUtilities.BSheetName] = worksheet.Name;
                        }
                    }

                    RenameColumnifExists(dtContent, "Action_ID", "Action ID");
                    RenameColumnifExists(dtContent, "Next_Action_IDs", "Next Action IDs");
                }

                return dtContent;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                // Callers get an empty table, never null, when reading fails.
                return new DataTable();
            }
        }

        #endregion
    }
}
