/*
 * Runs the ribbon's pre-import checks and manages the profile drop-down and its option check
 * boxes. ValidateBeforeImport stops an import on the first failed check of model, profile, package
 * name or workbook state. ToLoadProfileList fills the profile list, giving four group-heading rows
 * upper-case labels. The selection handler treats those headings and blank entries as not
 * selectable, and sets the hierarchy and diagram check boxes from the chosen profile's type. The
 * remaining click handlers open the sync save-path dialog and copy log-file choices into Session,
 * which these methods share with DocumentPath.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        /// Shows one localized message and returns false at the first failed check, in this order:
        /// model, profile, package name, then workbook state.
        /// </summary>
        bool ValidateBeforeImport()
        {
            if (string.IsNullOrEmpty(this.ModelNameTextBox.Text))    
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_MODEL"), Session.ProductName);
                return false;
            }
            // The selection handler sets SelectedItem to null when a heading is picked, so this
            // null test also catches headings.
            if (ProfileComboBox.SelectedItem == null || ProfileComboBox.SelectedItem.Label == "")    
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_PROFILE"), Session.ProductName);
                return false;
            }
            if (string.IsNullOrEmpty(this.PackageNameTextBox.Text))    
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PACKAGE_NAME_EMPTY"), Session.ProductName);
                return false;
            }
            // With no active workbook, the workbook checks are skipped and validation passes.
            Workbook objWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            if (objWorkbook != null)
            {
                // An empty Path means the workbook has never been saved to disk.
                if (objWorkbook.Path == "")
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_DOCUMENT"), Session.ProductName);
                    return false;
                }
                // DocumentPath is stored before the sync comparison needs it, and it stays set
                // even if a later check fails.
                DocumentPath = objWorkbook.FullName;
                // The workbook being imported may not be the same file already chosen as the sync
                // target.
                if (Session.enableSync == true && DocumentPath == Session.syncFilePath)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_SYNC_DOC"), Session.ProductName);
                    return false;
                }
                // The workbook must have no unsaved edits before import.
                if (!objWorkbook.Saved)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_EDITED_DOCUMENT"), Session.ProductName);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Any exception is logged and swallowed, which can leave the drop-down only partly filled.
        /// </summary>
        void ToLoadProfileList()
        {
            try
            {
                // Clearing first keeps repeated calls from adding duplicate entries.
                ProfileComboBox.Items.Clear();
                foreach (DataRow dr in EAWI.LoadProfilesList().Rows)
                {
                    RibbonDropDownItem profileItem = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();

                    // These four heading labels must match the exact strings the selection handler
                    // tests for, so changes must be made in both places.
                    if (dr["ProfileName"].ToString() == "System Defined Object Profiles")
                    {
                        profileItem.Label = "SYSTEM DEFINED OBJECT PROFILES";
                    }
                    else if (dr["ProfileName"].ToString() == "User Defined Object Profiles")
                    {
                        profileItem.Label = "USER DEFINED OBJECT PROFILES";
                    }
                    else if (dr["ProfileName"].ToString() == "System Defined Connector Profiles")
                    {
                        profileItem.Label = "SYSTEM DEFINED CONNECTOR PROFILES";
                    }
                    else if (dr["ProfileName"].ToString() == "User Defined Connector Profiles")
                    {
                        profileItem.Label = "USER DEFINED CONNECTOR PROFILES";
                    }
                    else
                    {
                        profileItem.Label = dr["ProfileName"].ToString();
                    }

                    ProfileComboBox.Items.Add(profileItem);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void ProfileComboBox_SelectionChanged_1(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Any new profile choice unticks sync here and, on a real profile, also clears
                // Session.enableSync below.
                chkEnableSync.Checked = false;
                // Group headings and blank entries cannot be chosen: the selection is cleared
                // along with the label's Tag.
                if (ProfileComboBox.SelectedItem.Label == "SYSTEM DEFINED OBJECT PROFILES" || ProfileComboBox.SelectedItem.Label == "USER DEFINED OBJECT PROFILES" || ProfileComboBox.SelectedItem.Label == "" || ProfileComboBox.SelectedItem.Label == "SYSTEM DEFINED CONNECTOR PROFILES" || ProfileComboBox.SelectedItem.Label == "USER DEFINED CONNECTOR PROFILES")
                {
                    ProfileComboBox.SelectedItem = null;
                    lblProfName.Tag = null;
                }
                else
                {
                        Session.enableSync = false;
                        btnPreview.Enabled = true;
                        string profileName = ProfileComboBox.SelectedItem.Label;
                        // The profile's metadata XML is parsed, and the type of its first entry
                        // decides which options stay available.
                        string profileXML = CommonUtilities.GetProfileMetaDeta(profileName, "");
                        string profileType = "";
                        var profiles = new EAWIProfile().Read(profileXML).Select(pro => pro);
                        profileType = profiles.FirstOrDefault().type;
                        // Profile types "3" and "4" disable and untick both the hierarchy and
                        // diagram options.
                        if (profileType == "3" || profileType == "4")
                    {
                        chkPreserveHierarchy.Enabled = false;
                        chkPreserveHierarchy.Checked = false;
                        CheckBoxDiagramNeeded.Checked = false;
                        CheckBoxDiagramNeeded.Enabled = false;
                    }
                    else
                    {
                        // When setMultipleParent returns true for this profile, the hierarchy
                        // option is disabled.
                        if (profileName != "" && EAWI.setMultipleParent(profileName, profileXML))
                        {
                            chkPreserveHierarchy.Enabled = false;
                            chkPreserveHierarchy.Checked = false;
                        }
                        else
                        {
                            chkPreserveHierarchy.Enabled = true;
                            // In both branches the hierarchy box starts unticked, and the diagram
                            // option is enabled.
                            chkPreserveHierarchy.Checked = false;
                        }
                        CheckBoxDiagramNeeded.Enabled = true;
                    }
                    }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void ChkEnableSync_Click(object sender, RibbonControlEventArgs e)
        {
            if (chkEnableSync.Checked == true)
            {
                Workbook objWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                // Passes false and the active workbook's full path to the sync save-path dialog.
                SyncDocumentSavePath dlg = new SyncDocumentSavePath(false, objWorkbook.FullName);
                dlg.ShowDialog();

                // Cancelling the dialog unticks the box again. Unticking by hand does not reset
                // Session.enableSync in this handler.
                if (dlg.DialogResult == DialogResult.Cancel)
                {
                    chkEnableSync.Checked = false;
                }
            }
        }

        private void ChkLogFile_Click(object sender, RibbonControlEventArgs e)
        {
            // Both log check boxes write the same Session.LogFile, so the one clicked last decides
            // its value.
            Session.LogFile = this.chkLogFile.Checked;
        }

        private void ChkImportLogFile_Click(object sender, RibbonControlEventArgs e)
        {
            Session.LogFile = this.chkImportLogFile.Checked;
        }
    }
}
