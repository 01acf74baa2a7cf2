/*
 * Writes a requirements DataTable onto one worksheet and a traceability matrix taken from
 * dtReqMatrix onto another, then shows Excel and protects the workbook. On oSheet1, row 3 holds
 * the column headings from column B, data rows start at row 4, and row 2 carries two merged group
 * headings that split at the derived GUID column. DStart and DEnd are found while the headings are
 * written, and they decide both where that split falls and which columns get the shaded style. On
 * oSheet, rows 2–3 and columns B–C hold the matrix labels, and the values start at D4. When the
 * table has no rows, a template with predefined columns and one blank row is built instead, after
 * the user answers Yes, unless the import is itSysMLReqt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using EA = global::EA;
using Excel = Microsoft.Office.Interop.Excel;

namespace EAWordImporter
{
    public static partial class CommonUtilities
    {
        /// <summary>
        /// oSheet1 receives the requirement rows and oSheet receives the matrix. Dt is changed in
        /// place: its relations, constraints and two id columns are removed, or in the empty case
        /// columns and a row are added.
        /// </summary>
        public static void RequirementTable(Excel.Workbook oWB, Excel.Worksheet oSheet1, Excel.Worksheet oSheet, System.Data.DataTable Dt)
        {
            ErrorLogs.ImportLog("Collecting Requirements from EA to Excel Started --> RequirementTable");

            try
            {
                // A table with columns but no rows takes the template branch below.
                if (Dt.Rows.Count > 0)
                {
                    // Removing a column that a constraint or parent relation uses throws, so these
                    // are cleared before the Remove calls.
                    Dt.ParentRelations.Clear();
                    Dt.Constraints.Clear();
                    // The removals must come before the heading loop, because column index j maps
                    // straight to sheet column j + 2; a removed column would otherwise take a
                    // sheet column.
                    if (Dt.Columns.Contains(CObject_ID))
                        Dt.Columns.Remove(CObject_ID);

                    if (Dt.Columns.Contains(CData_Id))
                        Dt.Columns.Remove(CData_Id);

                    // Both values are set only when the CDGuid column is met. If there is no such
                    // column they stay 0, which moves the row-2 split and makes every data column
                    // pass the shading test.
                    int DStart = 0;
                    int DEnd = 0;

                    // This counter equals j + 1 when the CDGuid test runs, so DEnd ends up equal
                    // to the CDGuid column's index.
                    int totalColumw = 0;

                    for (int j = 0; j < Dt.Columns.Count; j++)
                    {
                        //Assining color to column heading
                        oSheet1.Cells[3, (j + 2)].Style = oWB.Styles[CellHeadingColor];
                        totalColumw++;
                        // GUID columns stay in the sheet but are hidden and headed CGuid. Every
                        // column after the CDGuid column has the first character of its name
                        // dropped in its heading.
                        if (Dt.Columns[j].ToString() == CRGuid)
                        {
                            Excel.Range CGrid = (Excel.Range)oSheet1.Cells[3, (j + 2)];
                            CGrid.EntireColumn.Hidden = true;
                            CGrid.EntireColumn.Font.Color = Color.Gray;
                            oSheet1.Cells[3, (j + 2)] = CGuid;

                        }
                        else if (Dt.Columns[j].ToString() == CDGuid)
                        {
                            // Example: CDGuid at index 5 sits in sheet column G, so DStart is 6
                            // and DEnd is 5.
                            DStart = j + 1;
                            DEnd = totalColumw - 1;
                            Excel.Range CDgrid = (Excel.Range)oSheet1.Cells[3, (j + 2)];
                            CDgrid.EntireColumn.Hidden = true;
                            CDgrid.EntireColumn.Font.Color = Color.Gray;
                            oSheet1.Cells[3, (j + 2)] = CGuid;
                        }
                        else if (DStart != 0 && !(j < DStart))
                            oSheet1.Cells[3, (j + 2)] = Dt.Columns[j].ToString().Remove(0, 1);
                        else
                            oSheet1.Cells[3, (j + 2)] = Dt.Columns[j].ToString();

                        oSheet1.Cells[3, (j + 2)].Font.Bold = true;
                    }

                    // The column letter is 'A' (65) plus an offset. With DEnd 5 the letter is F,
                    // so C2:F2 covers the requirement columns up to the one just before the CDGuid
                    // column in G.
                    Excel.Range usedCols = oSheet1.get_Range("C2:" + ((char) (65 + DEnd)) + "2");
                    usedCols.Font.Color = Color.Red;
                    usedCols.Merge();
                    usedCols.Value = CRHeader;
                    usedCols.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                    usedCols.Style = oWB.Styles[ColumnsColor];
                    usedCols.Font.Bold = true;
                    
                    // B2 lies outside the merged range, which starts at C, so it is styled on its
                    // own.
                    oSheet1.Cells[2, 2].Style = oWB.Styles[ColumnsColor]; //Assigning color to 1st Row Heading
                    // The derived group runs from the CDGuid column to the last column. With 10
                    // columns the end letter is K, which is sheet column 11 and holds index 9.
                    usedCols = oSheet1.get_Range((char)(65 + DEnd + 1) + "2:" + ((char)(65 + Dt.Columns.Count)) + "2");
                    usedCols.Font.Color = Color.Red;
                    usedCols.Merge();
                    usedCols.Value = CDHeader;
                    usedCols.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                    usedCols.Style = oWB.Styles[ColumnsColor];
                    usedCols.Font.Bold = true;
                  
                    // Table row i - 2 goes to sheet row i + 2, so table row 0 lands on row 4, just
                    // under the headings.
                    for (int i = 2; i <= Dt.Rows.Count + 1; i++)
                    {
                        for (int j = 0; j < Dt.Columns.Count; j++)
                        {
                            // A failure on one cell is logged and the loop moves on to the next
                            // cell.
                            try
                            {
                                if (Dt.Columns[j].ColumnName == CStatus)
                                {
                                    oSheet1.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                                    Excel.Range w = oSheet1.Cells[i + 2, j + 2];
                                    // Deleting first clears any rule already on the cell, so Add
                                    // starts with no rule in place. The list source comes from
                                    // GetValuesFromXML.
                                    w.Validation.Delete();
                                    w.Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, GetValuesFromXML());
                                }

                                // A leading apostrophe makes Excel keep a version (the
                                // requirement's or the derived one's) as text, so values such as
                                // 1.10 are not turned into numbers.
                                if (Dt.Columns[j].ColumnName == CVersion || Dt.Columns[j].ColumnName == CDVersion) //Appending ' for entire column for number only
                                {
                                    oSheet1.Cells[i + 2, j + 2] = "'" + Dt.Rows[i - 2][j].ToString();
                                }
                                else
                                {
                                    // The status column is written here as well, with the same
                                    // text as above.
                                    oSheet1.Cells[i + 2, j + 2] = Dt.Rows[i - 2][j].ToString();
                                }

                                // Index DStart - 1 is the CDGuid column, so that column and every
                                // later one is shaded gray. With DStart 0 the test is j >= -1 and
                                // holds for all columns.
                                if (j >= DStart - 1)
                                {
                                    Excel.Range wij = oSheet1.Cells[i + 2, j + 2];
                                    wij.Style = oWB.Styles[DGuidShadow];
                                    wij.Font.Color = Color.Gray;
                                }
                                else
                                {
                                    oSheet1.Cells[i + 2, j + 2].Style = oWB.Styles["Normal"];
                                }
                                // On the last data row, the row below it gets the same status list
                                // and shading, so the next row is ready for a new entry.
                                if (i == Dt.Rows.Count + 1)
                                {
                                    if (Dt.Columns[j].ColumnName == CStatus)
                                    {
                                        Excel.Range w = oSheet1.Cells[i + 3, j + 2];
                                        w.Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, GetValuesFromXML());
                                    }

                                    if (j >= DStart - 1)
                                    {
                                        Excel.Range wij = oSheet1.Cells[i + 3, j + 2];
                                        wij.Style = oWB.Styles[DGuidShadow];
                                        wij.Font.Color = Color.Gray;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogs.LogException(ex);
                            }
                        }
                    }

                    // This range is the heading row, from B3 to the last table column.
                    Excel.Range SheetRange;
                    SheetRange = oSheet1.get_Range("B3:" + ((char)(65 + Dt.Columns.Count)) + "3");
                    try
                    {
                        oSheet1.EnableOutlining = true;
                        // UsedRange includes the merged group row and the formatted cells, so all
                        // of them get thin black borders.
                        oSheet1.UsedRange.Borders.Color = Color.Black;
                        oSheet1.UsedRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                        oSheet1.UsedRange.Borders.Weight = Excel.XlBorderWeight.xlThin;

                        // Field 2 with no criteria puts drop-down arrows on the heading row
                        // without filtering anything.
                        SheetRange.AutoFilter(2, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, true); //Adding filter options to cells
                        oSheet1.EnableAutoFilter = true;

                        // A backward search by columns for any value returns the rightmost filled
                        // column. On a blank sheet Find returns null, the access throws, and the
                        // catch below skips the rest of this formatting.
                        int columnCount = oSheet1.Cells.Find("*", Type.Missing, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlPrevious, false, Type.Missing, Type.Missing).Column;
                        
                        for (int i = 3; i <= columnCount; i++)
                        {
                            Excel.Range columnRange = (Excel.Range)oSheet1.Cells[3, i];
                            // Column C and the hidden CDGuid column (sheet column DStart + 1) keep
                            // their widths. Column B is not in this loop at all.
                            if (i != 3 && i != DStart + 1) //adjusting cell width autofit
                            {
                                columnRange.EntireColumn.AutoFit();
                            }
                            columnRange.EntireColumn.VerticalAlignment = XlVAlign.xlVAlignTop;
                            columnRange.EntireColumn.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                        }

                        // Both checks need columns named Note and Text in Dt; if one is missing
                        // the lookup throws and the catch below logs it. DBNull cells render as
                        // empty text, so they count as empty.
                        var DtNoteCheck = Dt.AsEnumerable().Any(column => column["Note"].ToString().ToUpper() != "");
                        var DtTextCheck = Dt.AsEnumerable().Any(column => column["Text"].ToString().ToUpper() != "");

                        // Columns D, K and H are fixed sheet positions; they do not follow where
                        // Note or Text sit in Dt. D and K wrap at width 30 when any note is
                        // present, and H does when any text is present.
                        Excel.Range TextColumnRange = (Excel.Range)oSheet1.Cells[3, 4];
                        Excel.Range NoteColumnRange = (Excel.Range)oSheet1.Cells[3, 11];
                        if (DtNoteCheck)
                        {
                            TextColumnRange.EntireColumn.WrapText = true;
                            TextColumnRange.ColumnWidth = 30;
                            NoteColumnRange.EntireColumn.WrapText = true;
                            NoteColumnRange.ColumnWidth = 30; // change the width of the notes column


                        }
                        else
                        {
                            TextColumnRange.EntireColumn.AutoFit();
                            NoteColumnRange.EntireColumn.AutoFit();



                        }

                        TextColumnRange = (Excel.Range)oSheet1.Cells[3, 8];
                        if (DtTextCheck)
                        {
                            TextColumnRange.EntireColumn.WrapText = true;
                           TextColumnRange.ColumnWidth = 30;
                        }


                        else
                            TextColumnRange.EntireColumn.AutoFit();

                    }
                    catch (Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                    }

                    // The matrix sheet starts here. C3 holds the corner heading and stays visible
                    // after row 2 and column B are hidden.
                    oSheet.Cells[3, 3] = CMatrixHeader;

                    oSheet.Cells[3, 3].Style = oWB.Styles[CellHeadingColor]; //Assigning color to cell
                    oSheet.Cells[3, 3].HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                    oSheet.Cells[3, 3].Font.Bold = true;

                    // For each matrix column i, its name and its row-0 label go to column i + 4 on
                    // rows 2 and 3, and to row i + 4 in columns B and C. Row i + 4 and column i +
                    // 4 therefore name the same element. Example: with 3 columns, the labels fill
                    // D2:F3 and B4:C6.
                    for (int i = 0; i < dtReqMatrix.Columns.Count; i++) //Adding columns to second Sheet
                    {
                        // Rows[0] is read here, so a matrix with no rows throws. The outer catch
                        // then logs it, and the workbook is neither shown nor protected.
                        oSheet.Cells[2, (i + 4)] = dtReqMatrix.Columns[i].ToString();
                        Excel.Range Dtrang = (Excel.Range)oSheet.Cells[2, (i + 4)];
                        Dtrang.Orientation = 90;
                        Dtrang.Style = oWB.Styles[ColumnsColor]; //Assigning color to Column heading
                        Dtrang.EntireColumn.AutoFit();
                        //Adding rows to second Sheet
                        oSheet.Cells[3, (i + 4)] = dtReqMatrix.Rows[0][i].ToString();
                        Dtrang = (Excel.Range)oSheet.Cells[3, (i + 4)];
                        Dtrang.Orientation = 90;
                        Dtrang.Style = oWB.Styles[ColumnsColor]; //Adding color to Rows heading
                        Dtrang.EntireColumn.AutoFit();

                        oSheet.Cells[(i + 4), 2] = dtReqMatrix.Columns[i].ToString();
                        Dtrang = (Excel.Range)oSheet.Cells[(i + 4), 2];
                        Dtrang.Style = oWB.Styles[ColumnsColor];
                        Dtrang.EntireColumn.AutoFit();

                        oSheet.Cells[(i + 4), 3] = dtReqMatrix.Rows[0][i].ToString();
                        Dtrang = (Excel.Range)oSheet.Cells[(i + 4), 3];
                        Dtrang.Style = oWB.Styles[ColumnsColor];
                        Dtrang.EntireColumn.AutoFit();
                    }
                    //Hiding rows and columns with Guids
                    Excel.Range TraceId = (Excel.Range)oSheet.Rows[2, Type.Missing];
                    // Row 2 and column B hold the column names, and they are hidden so only the
                    // row-0 labels show.
                    TraceId.EntireRow.Hidden = true;

                    Excel.Range ElementId = (Excel.Range)oSheet.Columns[2, Type.Missing];
                    ElementId.EntireColumn.Hidden = true;

                    // Matrix row 0 holds labels, so data starts at row 1, which lands on sheet row
                    // 4. Cells line up with the labels when the row count is one more than the
                    // column count, e.g. 4 rows for 3 columns fills D4:F6.
                    for (int i = 1; i < dtReqMatrix.Rows.Count; i++)
                    {
                        for (int j = 0; j < dtReqMatrix.Columns.Count; j++)
                        {
                            oSheet.Cells[i + 3, (j + 4)] = dtReqMatrix.Rows[i][j].ToString();
                            oSheet.Cells[i + 3, (j + 4)].HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        }
                    }
                    oSheet.EnableOutlining = true;
                    oSheet.UsedRange.Borders.Color = Color.Black;
                    oSheet.UsedRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                    oSheet.UsedRange.Borders.Weight = Excel.XlBorderWeight.xlThin;

                    // Excel is shown only after both sheets are filled.
                    if (!(oSheet.Application.Visible))
                        oSheet.Application.Visible = true;
                    // For itSysMLReqt imports the requirement sheet is not brought to the front.
                    if (!(Session.currentImport == Globals.ImportType.itSysMLReqt))
                        oSheet1.Activate();
                    // Protection comes last, with SecurityKey as the password and the other
                    // Protect options left at their defaults.
                    oWB.Protect(SecurityKey, Type.Missing);
                    ErrorLogs.ImportLog("SysMl Requirements Elements and Connectors data is Imported From EA to Excel ");
                }
                else
                {
                    // If the user answers No, only the closing log line below is written.
                    bool Check = false;
                    if (!(Session.currentImport == Globals.ImportType.itSysMLReqt))
                    {
                        if (System.Windows.Forms.MessageBox.Show("No SysML Requirements Found Do you wish to Continue?", "Confirm Opening Excel", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                            Check = true;
                    }
                    else Check = true;
                    if (Check)
                    {
                        // If Dt already has a column with one of these names, Add throws and the
                        // outer catch ends the method.
                        foreach (string Title in NoSysMLPredefinedProperty())
                        {
                            Dt.Columns.Add(Title);
                        }

                        // The single empty row makes the loop below run once, so it formats only
                        // sheet row 4.
                        Dt.Rows.Add();

                        int DStart = 0;
                        int DEnd = 0;

                        int totalColumw = 0;

                        // The headings and the DStart and DEnd values follow the same rules as in
                        // the filled branch.
                        for (int j = 0; j < Dt.Columns.Count; j++)
                        {
                            //Assining color to column heading
                            oSheet1.Cells[3, (j + 2)].Style = oWB.Styles[CellHeadingColor];
                            totalColumw++;
                            if (Dt.Columns[j].ToString() == CRGuid)
                            {
                                Excel.Range CGrid = (Excel.Range)oSheet1.Cells[3, (j + 2)];
                                CGrid.EntireColumn.Hidden = true;
                                CGrid.EntireColumn.Font.Color = Color.Gray;
                                oSheet1.Cells[3, (j + 2)] = CGuid;

                            }
                            else if (Dt.Columns[j].ToString() == CDGuid)
                            {
                                DStart = j + 1;
                                DEnd = totalColumw - 1;
                                Excel.Range CDgrid = (Excel.Range)oSheet1.Cells[3, (j + 2)];
                                CDgrid.EntireColumn.Hidden = true;
                                CDgrid.EntireColumn.Font.Color = Color.Gray;
                                oSheet1.Cells[3, (j + 2)] = CGuid;
                            }
                            else if (DStart != 0 && !(j < DStart))
                                oSheet1.Cells[3, (j + 2)] = Dt.Columns[j].ToString().Remove(0, 1);
                            else
                                oSheet1.Cells[3, (j + 2)] = Dt.Columns[j].ToString();

                            oSheet1.Cells[3, (j + 2)].Font.Bold = true;
                        }

                        // This range starts at B, so B2 lies inside the requirement group merge.
                        Excel.Range usedCols = oSheet1.get_Range("B2:" + ((char)(65 + DEnd)) + "2");
                        usedCols.Font.Color = Color.Red;
                        usedCols.Merge();
                        usedCols.Value = CRHeader;
                        usedCols.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        usedCols.Style = oWB.Styles[ColumnsColor];
                        usedCols.Font.Bold = true;

                        usedCols = oSheet1.get_Range((char)(65 + DEnd + 1) + "2:" + ((char)(65 + Dt.Columns.Count)) + "2");
                        usedCols.Font.Color = Color.Red;
                        usedCols.Merge();
                        usedCols.Value = CDHeader;
                        usedCols.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        usedCols.Style = oWB.Styles[ColumnsColor];
                        usedCols.Font.Bold = true;

                        for (int i = 2; i <= Dt.Rows.Count + 1; i++)
                        {
                            for (int j = 0; j < Dt.Columns.Count; j++)
                            {
                                try
                                {
                                    // There are no values here, so the status cell gets only its
                                    // list rule.
                                    if (Dt.Columns[j].ColumnName == CStatus)
                                    {
                                        oSheet1.Cells[i + 2, j + 2].Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, GetValuesFromXML());
                                    }

                                    // A lone apostrophe leaves the version cell set to take text,
                                    // so a version typed in later stays as text.
                                    if (Dt.Columns[j].ColumnName == CVersion) //Appending ' for entire column for number only
                                        oSheet1.Cells[i + 2, j + 2] = "'";

                                    // The same shading rule applies as for filled rows, from the
                                    // CDGuid column onward.
                                    if (j >= DStart - 1)
                                    {
                                        Excel.Range w = (Excel.Range)oSheet1.Cells[i + 2, j + 2];
                                        w.Style = oWB.Styles[DGuidShadow];
                                        w.Font.Color = Color.Gray;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ErrorLogs.LogException(ex);
                                }
                            }
                        }

                        Excel.Range SheetRange;
                        SheetRange = oSheet1.get_Range("B3:" + ((char)(65 + Dt.Columns.Count)) + "3");
                        try
                        {
                            oSheet1.EnableOutlining = true;
                            oSheet1.UsedRange.Borders.Color = Color.Black;
                            oSheet1.UsedRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                            oSheet1.UsedRange.Borders.Weight = Excel.XlBorderWeight.xlThin;

                            SheetRange.AutoFilter(2, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, true); //Adding filter options to cells
                            oSheet1.EnableAutoFilter = true;

                            // The table is still blank here, but the headings make Find return a
                            // cell.
                            int columnCount = oSheet1.Cells.Find("*", Type.Missing, Type.Missing, Type.Missing, XlSearchOrder.xlByColumns, XlSearchDirection.xlPrevious, false, Type.Missing, Type.Missing).Column;
                            for (int i = 3; i <= columnCount; i++)
                            {
                                Excel.Range columnRange = (Excel.Range)oSheet1.Cells[3, i];
                                // Unlike the filled branch, column C is autofitted here; only the
                                // CDGuid column keeps its width.
                                if (i != DStart + 1) //adjusting cell width autofit
                                {
                                    columnRange.EntireColumn.AutoFit();
                                }
                                columnRange.EntireColumn.VerticalAlignment = XlVAlign.xlVAlignTop;
                                columnRange.EntireColumn.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                            }

                            // With a single blank row both checks are false, so columns D, K and H
                            // are autofitted, provided Note and Text are among the added columns.
                            var DtNoteCheck = Dt.AsEnumerable().Any(column => column["Note"].ToString().ToUpper() != "");
                            var DtTextCheck = Dt.AsEnumerable().Any(column => column["Text"].ToString().ToUpper() != "");

                            Excel.Range TextColumnRange = (Excel.Range)oSheet1.Cells[3, 4];
                            Excel.Range NoteColumnRange = (Excel.Range)oSheet1.Cells[3, 11];
                            if (DtNoteCheck)
                            {
                                TextColumnRange.EntireColumn.WrapText = true;
                                TextColumnRange.ColumnWidth = 30;
                                NoteColumnRange.EntireColumn.WrapText = true;
                                NoteColumnRange.ColumnWidth = 30; // change the width of the notes column


                            }
                            else
                            {

                                TextColumnRange.EntireColumn.AutoFit();
                                NoteColumnRange.EntireColumn.AutoFit();

                            }

                            TextColumnRange = (Excel.Range)oSheet1.Cells[3, 8];
                            if (DtTextCheck)
                            {
                                TextColumnRange.EntireColumn.WrapText = true;
                                TextColumnRange.ColumnWidth = 30;
                            }


                            else
                                TextColumnRange.EntireColumn.AutoFit();


                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }

                        // Only the corner heading and the hidden row and column are set up; no
                        // matrix data is written in this branch.
                        oSheet.Cells[3, 3] = CMatrixHeader;
                        oSheet.Cells[3, 3].Style = oWB.Styles[CellHeadingColor]; //Assigning color to cell
                        oSheet.Cells[3, 3].HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        oSheet.Cells[3, 3].Font.Bold = true;

                        // Hiding rows and columns with Guids
                        Excel.Range TraceId = (Excel.Range)oSheet.Rows[2, Type.Missing];
                        // Row 2 and column B are hidden, the same as on the filled sheet, so
                        // entries added later follow the same layout.
                        TraceId.EntireRow.Hidden = true;
                        Excel.Range ElementId = (Excel.Range)oSheet.Columns[2, Type.Missing];
                        ElementId.EntireColumn.Hidden = true;

                        oSheet.EnableOutlining = true;
                        oSheet.UsedRange.Borders.Color = Color.Black;
                        oSheet.UsedRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                        oSheet.UsedRange.Borders.Weight = Excel.XlBorderWeight.xlThin;

                        if (!(oSheet.Application.Visible))
                            oSheet.Application.Visible = true;
                        if (!(Session.currentImport == Globals.ImportType.itSysMLReqt))
                            oSheet1.Activate();
                        // The template workbook gets the same protection as the filled one.
                        oWB.Protect(SecurityKey, Type.Missing);
                        ErrorLogs.ImportLog("SysMl Requirements Elements and Connectors data is Imported From EA to Excel ");
                    }
                }
            }

            catch (Exception ex)
            {
                // Failures outside the per-cell blocks end here, skipping any formatting, display
                // and protection steps still left.
                ErrorLogs.LogException(ex);
            }
            // The end line is logged on every path, including a No answer and a logged failure.
            ErrorLogs.ImportLog("Collecting Requirements from EA to Excel ended --> RequirementTable");
        }

    }
}
