using EAWordImporter.Models.Exceptions;
using EAWordImporter.Parsers;
using EAWordImporter.Scripting.DTO;
using EAWordImporter.Scripting.Global;
using EAWordImporter.Scripting.ScriptEngines;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using OfficeRibbonX;
using System.Windows.Forms;

namespace EAWIExcel
{
    public class EAWIExcelRIbbon : RibbonBase
    {
        public EAWIExcelRIbbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
        }

        private static void SetCursorToWaiting()
        {
            // Sets the pointer for the whole Excel application, not just this ribbon.
            Globals.ThisAddIn.Application.Cursor = XlMousePointer.xlWait;
        }

        private static void SetCursorToDefault()
        {
            // Excel keeps a pointer set through Application.Cursor until it is set again, so this
            // must run after every wait, including failed ones, or the wait cursor stays.
            Globals.ThisAddIn.Application.Cursor = XlMousePointer.xlDefault;
        }
    }
}
