/*
 * Imports published sheets into Excel and keeps a BPMN sheet, a matrix sheet and their backups up
 * to date. Import_btn_Click uses ImportSheets to turn each sheet of SEAWI.PublishSheets into a
 * string DataTable keyed by BAction_ID. Map then writes the BPMN table to its sheet, lays out the
 * matrix grid, and fills matrix cells from the CommonUtilities mapping lists through
 * getMapfromListData. Map also stores the whole DataSet as XML in the matrix backup sheet.
 * random_btn_Click reads that XML back, adds or overwrites rows from worksheet cells, calls
 * Lineage and then clears the first sheet. The static sheet fields are shared: Map points them at
 * sheets found by name, and random_btn_Click reads the matrix one.
 */
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using EAWordImporter;
using System.Data;
using System.Windows.Forms;
using System;
using System.Linq;
using RMatrixMapping = EAWordImporter.CommonUtilities.RMatrixMapping;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {
        /// <summary>
        /// Bound once, when the class is first used, to sheets 2 and 1 of NewEAWIWorkBook; Map
        /// later points both at the sheets it looks up by name.
        /// </summary>
        static Excel.Worksheet xlWorkMatrixSheet = Globals.NewEAWIWorkBook.Worksheets[2];
        static Excel.Worksheet xlBpmnWorksheet = Globals.NewEAWIWorkBook.Worksheets[1];

        private void Import_btn_Click(object sender, RibbonControlEventArgs e)
        {

            {
                System.Data.DataSet ds = new System.Data.DataSet();
                ImportSheets(ds);
                string bpmnSheetId;
                string matrixSheetId;
                // Both IDs default to the active sheet's name and keep it when no sheet name
                // matches.
                bpmnSheetId = Globals.EAWIExcel.Startup.Application.ActiveSheet.Name;   
                matrixSheetId = Globals.EAWIExcel.Startup.Application.ActiveSheet.Name;
                

                // Worksheets is 1-based, hence i + 1. Matching uses Contains, so a later sheet
                // whose name also contains the constant, such as a _BackUp copy, overrides the
                // value taken from an earlier sheet's B1.
                for (int i = 0; i < Globals.EAWIExcel.Startup.Application.Worksheets.Count; i++)
                {
                    if (Globals.EAWIExcel.Startup.Application.Worksheets[i+1].Name.Contains(CommonUtilities.BPMNMapSheet))
                    {
                        bpmnSheetId = (string)(Globals.EAWIExcel.Startup.Application.Worksheets[i + 1].Cells[1, 2] as Excel.Range).Value;
                    }
                    else if (Globals.EAWIExcel.Startup.Application.Worksheets[i + 1].Name.Contains(CommonUtilities.RuleMatricsSheet))
                    {
                        matrixSheetId = (Globals.EAWIExcel.Startup.Application.Worksheets[i + 1].Cells[1, 2] as Excel.Range).Value;
                    }
                }

                Map(ds, bpmnSheetId, matrixSheetId);

            }
        }


        /// <summary>
        /// Shared by every ribbon instance; ImportSheets reads its PublishSheets.
        /// </summary>
        public static ConvertEAWI SEAWI = new ConvertEAWI();


        private void ImportSheets(System.Data.DataSet ds)
        {
           foreach (ExportSheet es in SEAWI.PublishSheets)
            {
                // Each published sheet becomes one table. Column 0 is BAction_ID, unique and the
                // primary key, so a duplicate or null ID makes Rows.Add throw.
                System.Data.DataTable t = new System.Data.DataTable();

                System.Data.DataColumn c;
                //ID Column
                c = new System.Data.DataColumn(CommonUtilities.BAction_ID);
                c.DataType = System.Type.GetType("System.String");
                t.Columns.Add(c);
                c.Unique = true;
                System.Data.DataColumn[] PrimaryKeyColumns = new System.Data.DataColumn[1] { t.Columns[CommonUtilities.BAction_ID] };
                t.PrimaryKey = PrimaryKeyColumns;

                // Data columns are counted from the first row only, and with no rows the table
                // keeps just the ID column. Column i takes the i-th BPMN header when the sheet
                // name contains BPMNMapSheet and the i-th back-end header otherwise, so the header
                // array must be at least as long as that row.
                for (int i = 0; i < (es.CellContents.Length > 0 ? es.CellContents[0].Length : 0); i++)
                {
                    if(es.Name.Contains(CommonUtilities.BPMNMapSheet)){
                        c = new System.Data.DataColumn(CommonUtilities.BpmnHeaders[i]);
                    }
                    else
                    {
                        
                        c = new System.Data.DataColumn(CommonUtilities.BackEndHeaders[i]);
                    }
                    c.DataType = System.Type.GetType("System.String");
                    c.AllowDBNull = true;
                    t.Columns.Add(c);
                }

                for (int i = 0; i < es.CellContents.Length; i++)
                {
                    
                    DataRow r = t.NewRow();
                    // The ID goes into column 0 and the row's cells are copied from column 1 on,
                    // so cells {a, b} land in columns 1 and 2. A row longer than the first row has
                    // no room, and Array.Copy throws.
                    r[0] = es.BactionIds[i];
                    object[] items = r.ItemArray;
                    Array.Copy(es.CellContents[i], 0, items, 1, es.CellContents[i].Length);
                    r.ItemArray = items;
                    t.Rows.Add(r);
                }

                // Map finds tables by whether this name contains the sheet constants.
                t.TableName = es.TableName;
                ds.Tables.Add(t);
            }
        }

        /// <summary>
        /// Writes the imported tables into the BPMN, matrix and backup sheets, then calls
        /// InitializeComponents.
        /// </summary>
        private void Map(DataSet parameter, string bpmnSheetId, string matrixSheetId)
        {
            
            // When the mapping sheet does not exist yet, Add inserts one new sheet. The renames
            // below then go by position, so the workbook
            // must have at least four sheets, and existing sheets in those positions lose their
            // names.
            if (!Globals.EAWIExcel.Application.Worksheets.OfType<Excel.Worksheet>().Any(ws => ws.Name == CommonUtilities.BPMNMapSheet))
            {
                Globals.EAWIExcel.Application.Worksheets.Add();
                Globals.EAWIExcel.Application.Worksheets[1].Name = CommonUtilities.BPMNMapSheet;
                Globals.EAWIExcel.Application.Worksheets[2].Name = CommonUtilities.RuleMatricsSheet;
                Globals.EAWIExcel.Application.Worksheets[3].Name = CommonUtilities.BPMNMapSheet + "_BackUp";
                Globals.EAWIExcel.Application.Worksheets[4].Name = CommonUtilities.RuleMatricsSheet + "_BackUp";
            }
            // The lookup is by name, so from here on the static fields follow the named sheets
            // wherever they sit in the workbook.
            xlBpmnWorksheet = Globals.EAWIExcel.Startup.Application.Worksheets[CommonUtilities.BPMNMapSheet];
            xlWorkMatrixSheet = Globals.EAWIExcel.Startup.Application.Worksheets[CommonUtilities.RuleMatricsSheet];
            Excel.Worksheet xlBkpBpmnWorksheet = Globals.EAWIExcel.Startup.Application.Worksheets[CommonUtilities.BPMNMapSheet + "_BackUp"];
            Excel.Worksheet xlBkpWorkMatrixSheet = Globals.EAWIExcel.Startup.Application.Worksheets[CommonUtilities.RuleMatricsSheet + "_BackUp"];

            // Takes the first table whose name contains each constant. With no match the result is
            // null, and the loops below throw NullReferenceException.
            DataTable bpmnTable = (from tab in parameter.Tables.Cast<DataTable>() where tab.TableName.Contains(CommonUtilities.BPMNMapSheet) select tab).FirstOrDefault();
            DataTable matricsTable = (from tab in parameter.Tables.Cast<DataTable>() where tab.TableName.Contains(CommonUtilities.RuleMatricsSheet) select tab).FirstOrDefault();

            //Generate the BPMN sheet
            for (int i = 0; i < CommonUtilities.BpmnHeaders.Length; i++)
            {
                xlBpmnWorksheet.Cells[1, i + 1].Value = CommonUtilities.BpmnHeaders[i];

            }
            // Table rows start at sheet row 2, under the headers. Sheet column k gets table column
            // k, so column A shows the first data column and the ID is not written.
            // Convert.ToString turns DBNull into an empty string.
            for (int mapRowcount = 0; mapRowcount < bpmnTable.Rows.Count; mapRowcount++)
            {
                for (int mapColumncount = 0; mapColumncount < CommonUtilities.BpmnHeaders.Length; mapColumncount++)
                {
                    xlBpmnWorksheet.Cells[mapRowcount + 2, mapColumncount + 1] = Convert.ToString(bpmnTable.Rows[mapRowcount][mapColumncount + 1]);
                }
            }

            //Generate the matrics sheet
            xlWorkMatrixSheet.Cells[1, 1].Value = matricsTable.Rows[0][1].ToString() == "RuleType" ? "Rules Intersection Table" : "R and Is Match";
            // Lays out a square grid, with headers running down column B and across row 2, both
            // starting at position 2, so B2 gets the first header twice. Row 1 from column B on
            // and column A from row 2 on are blanked.
            for (int i = 0; i < CommonUtilities.BackEndHeaders.Length; i++)
            {
                xlWorkMatrixSheet.Cells[1, i + 2].Value = string.Empty;
                xlWorkMatrixSheet.Cells[i + 2, 1].Value = string.Empty;
                xlWorkMatrixSheet.Cells[i + 2, 2].Value = CommonUtilities.BackEndHeaders[i];
                xlWorkMatrixSheet.Cells[2, i + 2].Value = CommonUtilities.BackEndHeaders[i];

            }

            // Called once per list, MatrixInList first and then MatrixContent. A cell matched in
            // both lists ends with the second list's text, while the table field accumulates both
            // values.
            getMapfromListData((RMatrixMapping x) => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString() && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString(), () => CommonUtilities.MatrixInList, xlWorkMatrixSheet, matricsTable);
            getMapfromListData((RMatrixMapping x) => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString() && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString(), () => CommonUtilities.MatrixContent, xlWorkMatrixSheet, matricsTable);


            //Generate the backup sheets
            xlBkpBpmnWorksheet.Cells[1, 1].Value = string.Join(" || ",
                CommonUtilities.BpmnHeaders.
                Select((h, i) =>
                {
                    // Header i is paired with the BAction_ID in column C of sheet row i + 2.
                    // Values of column h from rows with that ID are joined with BAction_Delimiter
                    // and wrapped in parentheses, then all groups are joined with " || "; with a
                    // delimiter of ";" this gives "(x) || (y;z)".
                    int TargetRowcount = i + 2;
                    return bpmnTable.Rows.
                    Cast<DataRow>().
                    Where(row1 => row1.Field<string>(CommonUtilities.BAction_ID) == xlBpmnWorksheet.Cells[TargetRowcount, 3].Value).
                    Select(r => Convert.ToString(r[h]));
                }).
                Select(f => "(" + string.Join(CommonUtilities.BAction_Delimiter, f) + ")")
                );

            // The full DataSet is serialized along row 1 so that random_btn_Click can restore it. A
            // cell holds at most 32767 characters, so each cell takes the next part.
            string backup = parameter.GetXml();
            // A 70000-character XML fills A1 and B1 with 32767 characters each and C1 with the
            // remaining 4466.
            for (int part = 0; part * 32767 < backup.Length; part++)
                xlBkpWorkMatrixSheet.Cells[1, part + 1].Value = backup.Substring(part * 32767, Math.Min(32767, backup.Length - part * 32767));


            // Called only after every sheet has been written.
            InitializeComponents();
        }

        /// <summary>
        /// Rebuilds the DataSet from the matrix backup, then adds table rows from worksheet cells
        /// up to Target's row and column.
        /// </summary>
        private void random_btn_Click(object sender, RibbonControlEventArgs e)
        {
            // This local hides the static field. The matrix reads below still use the static
            // xlWorkMatrixSheet as Map last set it.
            Excel.Worksheet xlBpmnWorksheet = Globals.NewEAWIWorkBook.Worksheets[1];
            Excel.Worksheet xlBkpBpmnWorksheet = Globals.EAWIExcel.Application.Worksheets["BPMN_BackUp"];
            Excel.Worksheet xlBkpWorkMatrixSheet = Globals.EAWIExcel.Application.Worksheets["Matrix_BackUp"];
            DataSet ds = new DataSet();
            // The matrix backup's row 1 holds the whole DataSet as XML in parts, written by Map, so
            // ReadXml rebuilds the same tables and names.
            string backup = "";
            // Concatenation stops at the first empty cell in row 1, which is where Map's chunks
            // end.
            for (int column = 1; xlBkpWorkMatrixSheet.Cells[1, column].Value != null; column++)
                backup += xlBkpWorkMatrixSheet.Cells[1, column].Value;
            ds.ReadXml(new System.IO.StringReader(backup));
            DataTable bpmnTable = (from tab in ds.Tables.Cast<DataTable>() where tab.TableName.Contains(CommonUtilities.BPMNMapSheet) select tab).FirstOrDefault();
            DataTable matricsTable = (from tab in ds.Tables.Cast<DataTable>() where tab.TableName.Contains(CommonUtilities.RuleMatricsSheet) select tab).FirstOrDefault();
            xlBpmnWorksheet = Globals.NewEAWIWorkBook.Worksheets[1];


            // Each sheet row from 2 up to Target's row becomes a new BPMN table row. Column B is
            // split on BAction_Delimiter, every "(" and ")" is removed from each part, and part k
            // goes into table column k, leaving column 0 unset. More parts than data columns
            // throw.
            for (int rowIndex = 2; rowIndex <= Target.Cells.Row; rowIndex++)
            {
                string[] rowData = xlBpmnWorksheet.Cells[rowIndex, 2].Value.Split(new string[] { CommonUtilities.BAction_Delimiter }, System.StringSplitOptions.None).ToList().Select(row => row.Replace("(", "").Replace(")", "")).ToArray();
                DataRow newRow =  bpmnTable.NewRow();
                for (int colIndex = 1; colIndex <= rowData.Length; colIndex++)
                {
                    newRow[colIndex] = rowData[colIndex - 1];
                }
                bpmnTable.Rows.Add(newRow);
                // Commits the added row, so its RowState becomes Unchanged.
                bpmnTable.AcceptChanges();
            }
            
            for (int mapColumncount = 2; mapColumncount <= Target.Cells.Column; mapColumncount++)
            {
                // Reads the static matrix sheet's column B at row mapColumncount, that is rows 2
                // through Target's column number.
                string[] rowData = xlWorkMatrixSheet.Cells[mapColumncount, 2].Value.Split(new string[] { CommonUtilities.BAction_Delimiter }, System.StringSplitOptions.None).ToList().Select(row => row.Replace("(", "").Replace(")", "")).ToArray();

                // Single quotes are doubled so the value stays valid inside the Select filter. The
                // key is Target's value in every pass, so the first pass may add the row and later
                // passes find it and overwrite it.
                var datArray = matricsTable.Select("BAction_ID = '" + Convert.ToString(Target.Cells.Value).Replace("'", "''") + "'");
                if (datArray.Length == 0)
                {
                    // When Target is empty and no row matches, the pass is skipped instead of
                    // adding a row with a null key.
                    if(Target.Cells.Value == null)
                    {
                        continue;
                    }
                    DataRow newRow = matricsTable.NewRow();
                    for (int colIndex = 1; colIndex <= rowData.Length; colIndex++)
                    {
                        newRow[colIndex] = rowData[colIndex - 1];
                    }
                    newRow[CommonUtilities.BAction_ID] = Target.Cells.Value;
                    matricsTable.Rows.Add(newRow);
                    matricsTable.AcceptChanges();
                }
                else
                {
                    for (int colIndex = 1; colIndex <= rowData.Length; colIndex++)
                    {
                        // Only the first matching row is updated, column by column from column 1.
                        datArray[0][colIndex] = rowData[colIndex - 1];
                    }
                }
                matricsTable.AcceptChanges();
            }


            // Called before sheet 1 is cleared.
            Globals.EAWIExcel.Lineage();

            {
                var withBlock = Globals.EAWIExcel.Startup.Application;
                // Deleting every column and then every row empties all cells of sheet 1.
                withBlock.Sheets[1].Cells.EntireColumn.Delete();
            }
            {
                var withBlock = Globals.EAWIExcel.Startup.Application;
                withBlock.Sheets[1].Cells.EntireRow.Delete();
            }
        }
        /// <summary>
        /// Writes each matching mapping's text into the matrix cell two rows down and two columns
        /// right of Target, and merges the same text into excelTable. A mapping matches when its
        /// Source equals the text in column B at Target's row and its Target equals the text in row
        /// 2 at Target's column.
        /// </summary>
        private void getMapfromListData(System.Func<RMatrixMapping, bool> getSourceColumn,
            System.Func<System.Collections.Generic.List<RMatrixMapping>> csvList, Excel.Worksheet xlWorkMatrixSheet, System.Data.DataTable excelTable)
        {
            foreach (RMatrixMapping item in csvList().FindAll((RMatrixMapping x) => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString()
             && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString()).ToList())
            {
                // A blank Map becomes "No Action". Every matching item rewrites the same cell, so
                // the last one stays.
                xlWorkMatrixSheet.Cells[Target.Cells.Row + 2, Target.Cells.Column + 2].Value =  item.Map.Trim() == "" ? "No Action" : item.Map;
                // The table row is found by the BAction_ID in column A of the written cell's row.
                // With no match, row[0] throws IndexOutOfRangeException.
                System.Data.DataRow[] row = excelTable.Select("BAction_ID = '" + Convert.ToString(xlWorkMatrixSheet.Cells[Target.Cells.Row + 2, 1].Value).Replace("'", "''") + "'");
                // The field is addressed by a column name built from Target's column plus one, so
                // Target column 3 reads the column named "4".
                string strLriginalResult = row[0].Field<string>((1 + Target.Cells.Column).ToString());
                string strNewValue = item.Map.Trim() == "" ? "No Action" : item.Map;
                // An empty field takes the new value. A different value not already contained in
                // the field is appended after a comma, so "A" then "B" gives "A,B", and a later
                // "B" leaves it unchanged. The check is by substring, so an existing "AB" also
                // blocks "B".
                if (strLriginalResult == null || strLriginalResult.Trim() == "")
                    row[0].SetField((1 + Target.Cells.Column).ToString(), strNewValue);
                else if (strLriginalResult != strNewValue && !strLriginalResult.Contains(strNewValue))
                    row[0].SetField((1 + Target.Cells.Column).ToString(), strLriginalResult + ',' + strNewValue);

                excelTable.AcceptChanges();
            }
        }
    }
}
