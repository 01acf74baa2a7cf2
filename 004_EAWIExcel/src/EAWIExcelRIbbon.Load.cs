using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        // The workbook and the sheets the ribbon works on.
        static Excel.Workbook xlWorkbook;
        static Excel.Worksheet xlWorkSheet, xlWorkMatrixSheet, xlBpmnWorksheet, CredentialsSheet;

        // The value of the cell being edited, kept so that a refused edit can be undone.
        static string TargetData;
        static object TargetRMData;
        static bool ISBPMNWarns, IsRequirementWarns, RequirementMatrixWarns, isEditing;
        static int BorderRow;

        bool IsfeapBool, IsFileRead;
        string tempData, DocumentPath, cloudurl;

        static Excel.DocEvents_ChangeEventHandler EventDel_BPMNCellsChange;
        static Excel.DocEvents_SelectionChangeEventHandler EventBPMNSelectionChange;

        /// <summary>
        /// Labels the ribbon in the current language, offers the three modes and starts in the
        /// first, and follows the workbooks Excel opens and the sheets it activates.
        /// </summary>
        private void EAWIExcelRIbbon_Load(object sender, RibbonUIEventArgs e)
        {
            SetLanguageDefaults();
            foreach (string mode in new[] { CommonUtilities.ExportToEA, CommonUtilities.SysMLReqtManager, CommonUtilities.BPMNVisualizer })
            {
                RibbonDropDownItem item = Factory.CreateRibbonDropDownItem();
                item.Label = mode;
                SwitchExcelFunctionality.Items.Add(item);
            }
            SwitchExcelFunctionality.Text = CommonUtilities.ExportToEA;
            SwitchExcelFunctionality_TextChanged(SwitchExcelFunctionality, null);
            Globals.ThisAddIn.Application.WorkbookOpen += new Excel.AppEvents_WorkbookOpenEventHandler(OpenworkbookHandler);
            Globals.ThisAddIn.Application.SheetActivate += new Excel.AppEvents_SheetActivateEventHandler(AppEvents_SheetActivateEvent);
        }
    }

    /// <summary>The type of the ribbon's CheckBoxData field, which nothing reads.</summary>
    class CheckBoxData
    {
    }
}
