/*
 * Pushes worksheet edits back through the export routines for the mode chosen in the
 * SwitchExcelFunctionality ribbon control, and holds the static state the ribbon shares. syncToEA
 * clears the change and color flags and repaints the editable cell area white. It then calls
 * ExportRequirement for the requirement mode, or, for each matching BPMN sheet, calls ExportBPMN
 * and reloads that sheet's table. A BPMN sheet is chosen by the suffix after the last underscore
 * in its name: that suffix must appear in cell C3 of the credentials sheet, and it is also used as
 * the diagram ID. The static DataTables, lists and flags below are shared by every ribbon instance
 * and method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EAWIExcel.Properties;
using EAWordImporter;

using Core = Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Tools.Excel;

namespace EAWIExcel
{
    // This file holds the implementation of your custom Ribbon control.
    // The methods and properties of this object are called by the Ribbon designer.
    // For more information, see "Visual Studio Tools for Office - using the Ribbon Designer"
    // at http://msdn.microsoft.com/en-us/library/ee692172.aspx
    [ComVisible(true)]
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        static bool recreateBorder = false;
        static CheckBoxData CheckBoxData = null;

        

        static MultiselectForm multiSelectForm = null;

        class RequirementRGuidName
        {
        }
        
        static List<RequirementRGuidName> RequirementRGuidNames = new List<RequirementRGuidName>();

        public void syncToEA()
        {
            SetCursorToWaiting();


            // Both flags stay cleared for the whole sync unless Ischangerestrict is set, in which
            // case they are raised again right after the matrix sync.
            Ischangeset = false;
            Iscolorset = false;
            
            if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
            {
                // In requirement mode the relationship matrix is synced before the flags are
                // restored and before any cell is repainted.
                RelationShipMatrixSync();
            }
            
            if (Ischangerestrict)
            {
                Ischangeset = true;
                Iscolorset = true;
            }
            if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
            {
                // The counts and the Cells indexes are relative to UsedRange, so if the used area
                // does not start at A1, row 3 here is not sheet row 3.
                int rows = xlWorkSheet.UsedRange.Rows.Count;
                int cols = xlWorkSheet.UsedRange.Columns.Count;

                for (int r = 3; r <= rows; r++)
                {
                    for (int c = 2; c <= cols; c++)
                    {
                        var celldata = (Core.Range)xlWorkSheet.UsedRange.Cells[r, c];
                        // Only columns 2 to 7 of the used range are painted white from row 3 down;
                        // with 10 used columns, columns 8 to 10 keep their color.
                        if (c < 8)
                        {
                            celldata.Interior.Color = System.Drawing.Color.White;
                        }

                    }
                }
                ExportRequirement();
            }

            else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
            {
                // If the workbook or its Sheets collection is null, the lifted comparison is false
                // and no sheet is processed.
                for (int i = 1; i <= xlWorkbook?.Sheets?.Count; i++)
                {
                    Core.Worksheet bpmnsheet = (Core.Worksheet)xlWorkbook?.Sheets[i];


                    CredentialsSheet = xlWorkbook.Worksheets.OfType<Core.Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);

                    // C3 holds the sheet IDs as text; the test is a substring match on that text,
                    // and a sheet name with no underscore is tested whole.
                    if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                    {
                        string sheetIds = (string)CredentialsSheet.Cells[3, 3].Value;
                        if (sheetIds.Contains(bpmnsheet.Name.Split('_').LastOrDefault().ToString()))
                        {
                            xlBpmnWorksheet = bpmnsheet;
                            int rows = xlBpmnWorksheet.UsedRange.Rows.Count;
                            int cols = xlBpmnWorksheet.UsedRange.Columns.Count;
                            for (int r = 2; r <= rows; r++)
                            {
                                for (int c = 2; c <= cols; c++)
                                {
                                    var celldata = (Core.Range)xlBpmnWorksheet.UsedRange.Cells[r, c];
                                    // Columns 2 and 4 are never whitened; every other column below
                                    // columnDGuidIndex is, and column 4 instead gets the
                                    // workbook's style at index 15 when it lies below that limit.
                                    switch (c)
                                    {
                                        case 2:
                                            break;
                                        case 4:
                                            break;
                                        default:
                                            if (c < CommonUtilities.columnDGuidIndex)
                                            {
                                                celldata.Interior.Color = System.Drawing.Color.White;
                                            }
                                            break;
                                    }
                                    if (c == 4)
                                    {
                                        if (c < CommonUtilities.columnDGuidIndex)
                                        {
                                            celldata.Style = xlWorkbook.Styles[15];
                                        }
                                    }
                                }
                            }


                            // The suffix after the last underscore is the diagram ID, e.g. a sheet
                            // named Flow_42 loads diagram 42; a non-numeric suffix makes
                            // Convert.ToInt32 throw.
                            int DiagramID = Convert.ToInt32(xlBpmnWorksheet.Name.Split('_').LastOrDefault());

                            Session.diagram = Session.Repository.GetDiagramByID(DiagramID);
                            ExportBPMN();
                            if (Session.diagram != null)
                            {
                                // Ischangeset is held false while the BPMN table is reloaded and
                                // rewritten into the sheet, then set true whatever
                                // Ischangerestrict was.
                                Ischangeset = false;
                                CommonUtilities.dtBPMN = CommonUtilities.LoadPredefinedBPMNExcelTable(xlBpmnWorksheet.Name);
                                CommonUtilities.BpmnTable(xlWorkbook, xlBpmnWorksheet, CommonUtilities.dtBPMN);

                                Ischangeset = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Static tables and lists shared across the ribbon's partial class; they live for the
        /// process, not per call.
        /// </summary>
        public static DataTable dtUpdatedRequirements = new DataTable();
        public static DataTable dtUpdatedBPMN = new DataTable();
        public static DataTable dtConnectorDelete = new DataTable();
        public static DataTable dtBPMNConnectorDelete = new DataTable();
        public static DataTable dtCurrentRequirements = new DataTable();
        public static DataTable dtCurrentBPMN = new DataTable();
        static bool warns = true;
        public static List<CommonUtilities.RMatrixMapping> RemovedConnectorMap = new List<CommonUtilities.RMatrixMapping>();
        public static List<CommonUtilities.BpmnMapping> BPMNRemovedConnectorMap = new List<CommonUtilities.BpmnMapping>();
        public static List<CommonUtilities.diaglists> diagList = new List<CommonUtilities.diaglists>();
        public static bool diaContains = false;

        private static bool isNxtActCheck = false;
        public static DataTable fulldtCurrentBPMN = new DataTable();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public static bool Iscolorset { get; set; } = true;
        public static bool Ischangeset { get; set; } = false;
        public static bool Ischangerestrict { get; set; } = false;
        public static bool IsUpdated { get; set; } = true;
        public static Core.Range MTarget { get; set; } = null;
        public static bool Isrefresh { get; set; } = true;
        public static bool isOracle { get; set; } = false;



        public static int bpmnindex = 0;
        
        public static string currentsheetName = string.Empty;
    }
}
