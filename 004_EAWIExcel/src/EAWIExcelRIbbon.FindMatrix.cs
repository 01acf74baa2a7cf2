/*
 * Returns the list index of the mapping whose source and target labels match the selected matrix
 * cell, or -1 when none does.
 */
using System.Collections.Generic;
using System.Linq;
using _Excel = Microsoft.Office.Interop.Excel;
using static EAWordImporter.CommonUtilities;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {
        #region ExportMatrix
        private int FindSelectedMatrix(List<RMatrixMapping> matrixList, _Excel.Range Target)
        {
            // The source label is read from column 2 of the cell's row and the target label from
            // row 2 of its column; an empty label cell reads as null.
            var res = matrixList.Where(x => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value?.ToString() && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value?.ToString());
            if (!res.Any())
            {
                return -1;
            }
            return matrixList.FindIndex(x => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value?.ToString() && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value?.ToString());
        }
        #endregion
    }
}
