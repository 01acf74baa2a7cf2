/*
 * Static helpers switch Excel's application-wide mouse pointer between the wait pointer and the
 * default one.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Forms;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        private static void SetCursorToWaiting()
        {
            Globals.ThisAddIn.Application.Cursor = XlMousePointer.xlWait;
        }

        /// <summary>
        /// Excel keeps the wait pointer until this runs, so call it after SetCursorToWaiting once
        /// the work ends.
        /// </summary>
        private static void SetCursorToDefault()
        {
            Globals.ThisAddIn.Application.Cursor = XlMousePointer.xlDefault;
        }
    }
}
