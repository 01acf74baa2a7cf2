/*
 * Adds one row to the BPMN worksheet under a given row for one checked item. It inserts the row,
 * writes the item and "SequenceFlow" with workbook style 11, then copies columns 2–5 and 9 from
 * the row above.
 */
namespace EAWIExcel
{
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Tools.Ribbon;
    using System.CodeDom.Compiler;
    using System;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Reflection;
    using System.Windows.Forms;

    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        /// TargetRowcount is the source row and the new row becomes TargetRowcount + 1. For
        /// example, 7 yields row 8, which is filled from row 7. x must be a valid index into the
        /// checked items.
        /// </summary>
        private static void CommonmethodforNewrow(int TargetRowcount, int x)
        {
            ISBPMNWarns = true;
            TargetData = null;
            isNxtActCheck = true;
            (xlBpmnWorksheet.Rows[TargetRowcount + 1, Type.Missing] as Range).Insert(Type.Missing, Type.Missing);
            isNxtActCheck = false;
            // Before each cell write, TargetData is set to the value that cell is about to
            // receive.
            TargetData = multiSelectForm.multiSelectedListBox.CheckedItems[x].ToString();
            isNxtActCheck = true;
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 6].Value = multiSelectForm.multiSelectedListBox.CheckedItems[x].ToString();
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 6].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];
            isNxtActCheck = false;
            TargetData = "SequenceFlow";
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 8].Value = "SequenceFlow";
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 8].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];
            Iscolorset = false;
            // Iscolorset stays false only while the five source columns are copied.
            TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 2].Value;
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 2].Value = xlBpmnWorksheet.Cells[TargetRowcount, 2].Value;
            TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 3].Value;
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 3].Value = xlBpmnWorksheet.Cells[TargetRowcount, 3].Value;
            TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 4].Value;
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 4].Value = xlBpmnWorksheet.Cells[TargetRowcount, 4].Value;
            TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 5].Value;
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 5].Value = xlBpmnWorksheet.Cells[TargetRowcount, 5].Value;
            TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 9].Value;
            xlBpmnWorksheet.Cells[TargetRowcount + 1, 9].Value = xlBpmnWorksheet.Cells[TargetRowcount, 9].Value;
            Iscolorset = true;
            ISBPMNWarns = false;
        }
    }
}
