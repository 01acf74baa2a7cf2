using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace EAWIExcel
{
    /// <summary>
    /// The sheet jobs' own members: connecting from the workbook's credentials sheet, choosing the
    /// SysML package, and attaching the Change and SelectionChange handlers of the requirement
    /// sheet, the matrix sheet and the diagram sheets.
    /// </summary>
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        /// Connects from the workbook when not connected: the hidden credentials sheet holds the
        /// connection string (B1) and the package's GUID (B2), each as "name*" and the encrypted
        /// value that WriteCredential wrote. The package becomes the session's package.
        /// </summary>
        void FileRead()
        {
            Excel.Workbook workbook = xlWorkbook ?? Globals.ThisAddIn.Application.ActiveWorkbook;
            CredentialsSheet = workbook?.Worksheets.OfType<Excel.Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
            if (CredentialsSheet == null)
            {
                return;
            }
            if (Session.Repository == null)
            {
                // The connect buttons' licence check: the workbook's connection opens only behind it.
                if (!EAWI.ValidLicense())
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                    return;
                }
                ToOpenConnection(Credential(1));
            }
            if (Session.Repository != null)
            {
                Session.Package = Session.Repository.GetPackageByGuid(Credential(2));
            }
        }

        /// <summary>The decrypted value of the credentials sheet's row (column B).</summary>
        static string Credential(int row)
        {
            string cell = Convert.ToString(CredentialsSheet.Cells[row, 2].Value);
            return CommonUtilities.DecryptCipherTextToPlainText(cell.Substring(cell.IndexOf('*') + 1));
        }

        /// <summary>The requirement sheet: selection keeps the cell's value, Change tracks or undoes the edit.</summary>
        void LoadingRequirementSheet(DataTable dtRequirement)
        {
            if (xlWorkSheet == null)
            {
                return;
            }
            xlWorkSheet.SelectionChange -= Worksheet_RequirementSelection;
            xlWorkSheet.Change -= Worksheet_Change;
            xlWorkSheet.SelectionChange += Worksheet_RequirementSelection;
            xlWorkSheet.Change += Worksheet_Change;
        }

        /// <summary>The matrix sheet: selecting a cell toggles its link, Change checks a typed value.</summary>
        void LoadingRequirementMatrixSheet()
        {
            if (xlWorkMatrixSheet == null)
            {
                return;
            }
            xlWorkMatrixSheet.SelectionChange -= Worksheet_SelectionChange;
            xlWorkMatrixSheet.Change -= Worksheet_MatrixChange;
            xlWorkMatrixSheet.SelectionChange += Worksheet_SelectionChange;
            xlWorkMatrixSheet.Change += Worksheet_MatrixChange;
        }

        /// <summary>Each diagram sheet that the credentials sheet lists gets the BPMN handlers.</summary>
        void LoadingBPMNSheet()
        {
            foreach (Excel.Worksheet sheet in DiagramSheets())
            {
                sheet.SelectionChange += Worksheet_BPMNSelection;
                sheet.Change += BPMNWorksheet_Change;
            }
        }

        /// <summary>Takes the BPMN handlers off each diagram sheet that the credentials sheet lists.</summary>
        static void Event_unsubscribe()
        {
            foreach (Excel.Worksheet sheet in DiagramSheets())
            {
                sheet.SelectionChange -= Worksheet_BPMNSelection;
                sheet.Change -= BPMNWorksheet_Change;
            }
        }

        /// <summary>The workbook's sheets whose name ends in an ID that the credentials sheet's C3 holds.</summary>
        static IEnumerable<Excel.Worksheet> DiagramSheets()
        {
            string listed = CredentialsSheet == null ? null : Convert.ToString(CredentialsSheet.Cells[3, 3].Value);
            if (xlWorkbook == null || string.IsNullOrEmpty(listed))
            {
                return Enumerable.Empty<Excel.Worksheet>();
            }
            return xlWorkbook.Worksheets.OfType<Excel.Worksheet>()
                .Where(ws => ws.Name != CommonUtilities.CredentialsSheet && listed.Contains(ws.Name.Split('_').Last())).ToList();
        }

        /// <summary>
        /// Picks the package in the construct picker, writes it with the connection into the
        /// credentials sheet, and fills the requirement and matrix sheets as opening the workbook does.
        /// </summary>
        private void SelectPackage_Click(object sender, RibbonControlEventArgs e)
        {
            if (SwitchExcelFunctionality.Text != CommonUtilities.SysMLReqtManager)
            {
                return;
            }
            using (CustomConstructPicker ccp = new CustomConstructPicker { PickedType = "PACKAGE" })
            {
                if (ccp.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            xlWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            xlWorkbook.Unprotect(Type.Missing);
            CredentialsSheet = xlWorkbook.Worksheets.OfType<Excel.Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
            if (CredentialsSheet == null)
            {
                CredentialsSheet = (Excel.Worksheet)xlWorkbook.Worksheets.Add();
                CredentialsSheet.Name = CommonUtilities.CredentialsSheet;
            }
            Session.diagram = null;
            CommonUtilities.WriteCredential(CredentialsSheet, null);
            SelectEAPackage.Text = Session.Package.Name;
            OpenworkbookHandler(xlWorkbook);
            IsUpdated = true;
        }
    }
}
