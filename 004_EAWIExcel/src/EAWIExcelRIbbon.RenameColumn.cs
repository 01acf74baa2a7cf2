/*
 * Renames a DataTable column in place when the old name exists; if the name is missing, the table
 * is left unchanged.
 */
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;


namespace EAWIExcel
{
public partial class EAWIExcelRIbbon : RibbonBase
	{
	public static void RenameColumnifExists(DataTable datatable, string existingColumnname, string newColumnname)
		{
		// Without this check, looking up a missing name returns null and the rename would throw.
		if (datatable.Columns.Contains(existingColumnname))
			{
			datatable.Columns[existingColumnname].ColumnName = newColumnname;
			}
		}
	}
}
