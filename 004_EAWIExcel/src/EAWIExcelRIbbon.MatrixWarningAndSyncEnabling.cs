/*
 * Decides whether a cell edit needs a change-set warning, and sets which ribbon controls are shown
 * and enabled for requirement sync. WarningCheckForRequirementMatrix reads the shared Ischangeset
 * flag and the used range of xlWorkMatrixSheet. EnableorDisableRequirementSync sets visibility
 * from its two flags, then calls DefaultEnableSync to set enabled states based on whether a model
 * name is present.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        /// Warning Check for EARequirement Controls
        /// </summary>
        private static bool WarningCheckForRequirementMatrix(Excel.Range Target)
        {
            // When Ischangeset is not true, no warning is raised, whatever the target.
            if (Ischangeset == true)
            {
                // The +1 also accepts the row and column just past the used range; with 10 used
                // rows, target rows 4 through 11 count as inside.
                int WorkMatrixRowsCount = xlWorkMatrixSheet.UsedRange.Rows.Count + 1;
                int WorkMatrixColumnsCount = xlWorkMatrixSheet.UsedRange.Columns.Count + 1;
                if (Target.Cells.Row >= 4 && Target.Cells.Row <= WorkMatrixRowsCount && Target.Cells.Column >= 4 && Target.Cells.Column <= WorkMatrixColumnsCount)
                {
                    // Edits inside the matrix block from row 4 and column 4 give false; any other
                    // cell gives true.
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Enable Or Disable EARequirement
        /// </summary>
        private void DefaultEnableSync(bool DefaultEnable)
        {
            btnCHooseModelPath.Enabled = btnCOnnectToServe.Enabled = DefaultEnable;
            CloudConnection.Enabled = DefaultEnable;
            // These controls end up the same whatever the argument: About, Help and import-log are
            // enabled, and the model name box is disabled.
            btnAbout.Enabled = btnHelp.Enabled = true;
            ModelNameTextBox.Enabled = false;
            ProfileComboBox.Enabled = DefaultEnable;
            btnProfileManager.Enabled = DefaultEnable;
            btnAddProfile.Enabled = DefaultEnable;
            chkEnableSync.Enabled = DefaultEnable;
            chkPreserveHierarchy.Enabled = DefaultEnable;
            CheckBoxDiagramNeeded.Enabled = DefaultEnable;
            chkLogFile.Enabled = DefaultEnable;
            btnPreview.Enabled = DefaultEnable;
            chkImportLogFile.Enabled = true;
            BtnSync.Enabled = DefaultEnable;
            BtnRefresh.Enabled = DefaultEnable;
            PackageNameTextBox.Enabled = DefaultEnable;
            SelectPackage.Enabled = DefaultEnable;
            // These later assignments replace the ones at the top, so both buttons and
            // CloudConnection finish enabled.
            btnCHooseModelPath.Enabled = true;
            btnCOnnectToServe.Enabled = true;
            CloudConnection.Enabled = true;
            skpPreview.Enabled = true;
        }

        /// <summary>
        /// Enable or Disable Requirement Sync
        /// </summary>
        private void EnableorDisableRequirementSync(bool SyncEnableRequirement, bool SyncDisableRequirement)
        {
            SelectEAPackage.Visible = SyncEnableRequirement;
            PackageNameTextBox.Visible = SyncDisableRequirement;
            SelectPackage.Visible = SyncEnableRequirement;
            // DefaultEnableSync, called below, sets SelectPackage.Enabled again and replaces this
            // value.
            SelectPackage.Enabled = SyncEnableRequirement;
            ProfileComboBox.Visible = SyncDisableRequirement;
            group3.Visible = SyncDisableRequirement;
            group2.Visible = SyncDisableRequirement;
            EAFunction.Visible = SyncEnableRequirement;
            box3.Visible = SyncEnableRequirement;
            chkImportLogFile.Visible = SyncEnableRequirement;
            BtnSync.Visible = SyncEnableRequirement;
            BtnRefresh.Visible = SyncEnableRequirement;
            skpPreview.Visible = SyncEnableRequirement;
            // A null or empty model name disables the sync controls.
            if (!string.IsNullOrEmpty(ModelNameTextBox.Text))
            {
                DefaultEnableSync(true);
            }
            else
            {
                DefaultEnableSync(false);
            }
        }
    }
}
