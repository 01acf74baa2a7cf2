/*
 * Copies spreadsheet rows into Enterprise Architect elements, switches the ribbon between the
 * SysML requirement, BPMN and export modes, opens cloud models, and builds the worksheet for a
 * chosen BPMN diagram. The combo box's TextChanged handler sets Session.currentImport and the mode
 * text that ElementSync branches on. Choosing a diagram runs selectDiag_Click, which calls
 * bpmnWorksheetCreation to find or create the diagram's sheet and the hidden credentials sheet. It
 * then takes the active sheet and loads it. The shared flags Ischangeset and Ischangerestrict are
 * cleared while a sheet is built and set again before loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EA;
using EAWordImporter;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Range = Microsoft.Office.Interop.Excel.Range;
using Task = System.Threading.Tasks.Task;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {
        /// <summary>
        /// Writes one DataRow into an EA element, with the columns chosen by the current mode text.
        /// Columns of the table that match no handled name are ignored. In requirement mode, link
        /// columns are not written to the element but queued in CommonUtilities.lstConnectedEnds
        /// for later connector creation.
        /// </summary>
        private void ElementSync(Element element, DataRow datarow)
        {
            // An exception here is logged and ends the column loop early, but the Update and
            // Refresh after the catch still save whatever was assigned before it.
            try
            {
                // for SYSML Requirement Manager
                if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                {
                    // The column names come from dtRequirement, but values are read from datarow
                    // by the same names, so the row must carry every one of those columns.
                    foreach (DataColumn dc in CommonUtilities.dtRequirement.Columns) //Loop in Columns
                    {
                        // For Name of the Element(Object)
                        if (dc.ColumnName == CommonUtilities.CName)
                        {
                            if (element.Name != datarow[dc.ColumnName].ToString())
                            {
                                element.Name = datarow[dc.ColumnName].ToString();
                            }
                        }

                        // For Notes of the Element
                        else if (dc.ColumnName.ToString() == CommonUtilities.CNote)
                        {
                            if (element.Notes != datarow[dc.ColumnName].ToString())
                            {
                                element.Notes = datarow[dc.ColumnName].ToString();
                            }
                        }

                        // For Status of the Element
                        else if (dc.ColumnName.ToString() == CommonUtilities.CStatus)
                        {
                            if (element.Status != datarow[dc.ColumnName].ToString())
                            {
                                element.Status = datarow[dc.ColumnName].ToString();
                            }
                        }

                        // For Version of an Element
                        else if (dc.ColumnName.ToString() == CommonUtilities.CVersion)
                        {
                            if (element.Version != datarow[dc.ColumnName].ToString())
                            {
                                element.Version = datarow[dc.ColumnName].ToString();
                            }
                        }

                        // Creating Connection between the object of class --> Syncfunction
                        else if (dc.ColumnName.ToString() == CommonUtilities.CDGuid)
                        {
                            // A link is only queued when the row names a target GUID, the row's
                            // note is not "Removed" and the link was not removed in the matrix. An
                            // empty target means the requirement has no link to add.
                            if (datarow[dc.ColumnName].ToString() != "" && datarow[CommonUtilities.CDNote].ToString() != "Removed"
                                && !RemovedConnectorMap.Any(x => x.Source == datarow[CommonUtilities.CRGuid].ToString() && x.Target == datarow[dc.ColumnName].ToString()))
                            {
                                // Each Source/Target pair is queued at most once. For example, two
                                // rows that both link requirement GUID A to target GUID B add a
                                // single entry.
                                if (CommonUtilities.lstConnectedEnds.SingleOrDefault(x => x.Source == datarow[CommonUtilities.CRGuid].ToString() && x.Target == datarow[CommonUtilities.CDGuid].ToString()) == null)
                                {
                                    CommonUtilities.lstConnectedEnds.Add(new CommonUtilities.RMatrixMapping() { Source = datarow[CommonUtilities.CRGuid].ToString(), Target = datarow[CommonUtilities.CDGuid].ToString() });
                                }
                            }
                        }

                        // For Text of Element
                        else if (dc.ColumnName.ToString() == CommonUtilities.CText)
                        {
                            // The tagged value is found by the column name in lower case. If the
                            // element has no such tagged value, the text column is skipped for it.
                            TaggedValue TVText = element.TaggedValuesEx.GetByName(dc.ColumnName.ToString().ToLower());
                            if (TVText != null)
                            {
                                // For a 300-character text, Value becomes "<memo>" and Notes holds
                                // all 300 characters. For a 200-character text, Value and Notes
                                // both hold the text.
                                if (datarow[dc.ColumnName].ToString().Length > 255)
                                {
                                    TVText.Value = @"<memo>";
                                }

                                // Notes always gets the full text. Value only gets the full text
                                // when it fits.
                                TVText.Notes = datarow[dc.ColumnName].ToString();
                                if (datarow[dc.ColumnName].ToString().Length <= 255)
                                {
                                    TVText.Value = datarow[dc.ColumnName].ToString();
                                }
                                // Tagged values are saved by their own Update call, separate from
                                // the element's Update.
                                TVText.Update();
                            }
                        }

                        // For ID of Element
                        else if (dc.ColumnName.ToString() == CommonUtilities.CId)
                        {
                            // As with the text column, a missing tagged value of that name means
                            // the ID is not written.
                            TaggedValue TVReqId = element.TaggedValuesEx.GetByName(dc.ColumnName.ToString().ToLower());
                            if (TVReqId != null)
                            {
                                TVReqId.Value = datarow[dc.ColumnName].ToString();
                                TVReqId.Update();
                            }
                        }
                    }
                }
                else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                {
                    // In BPMN mode the full table is walked. Rows carry a sheet name, and only
                    // rows whose sheet name matches the current BPMN worksheet change the element.
                    foreach (DataColumn dc in CommonUtilities.fulldtBPMN.Columns) //Loop in Columns
                    {
                        if (dc.ColumnName == CommonUtilities.BAction_Name)
                        {
                            // Name Changes in an element
                            if (element.Name != datarow[dc.ColumnName].ToString() && datarow[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
                            {
                                element.Name = datarow[dc.ColumnName].ToString();
                            }
                        }

                        // If New element Created then Go Inside 
                        else if (dc.ColumnName == CommonUtilities.BParent && datarow[dc.ColumnName].ToString() == string.Empty && datarow[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
                        {
                            string tempActionType = datarow[CommonUtilities.BAction_Type].ToString();

                            // For New element Created then Parent ID should be updated
                            element.ParentID = Session.diagram.ParentID;

                            // If Element is an Event then Call here
                            if (tempActionType.Contains("Event"))
                            {
                                element.Type = "Event";
                            }
                        }

                        // In BPMN mode the element is saved and refreshed after every column, not
                        // only once at the end.
                        element.Update();
                        element.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

            // This runs in every mode, including when the text matches neither mode and no column
            // was touched.
            element.Update();
            element.Refresh();
        }

        //Sets the Menu and SysML Manager Function
        private void SwitchExcelFunctionality_TextChanged(object sender, RibbonControlEventArgs e)
        {
            RibbonComboBox box = (RibbonComboBox)sender;
            EAFunction.Label = box.Text;
            // tempData keeps the last recognised mode, so text that is not a mode can be reverted
            // to it in the else branch below.
            if (box.Text == CommonUtilities.SysMLReqtManager || box.Text == CommonUtilities.BPMNVisualizer || box.Text == CommonUtilities.ExportToEA)
            {
                SelectEAPackage.Label = "Package :";
                tempData = box.Text;
            }

            if (box.Text == CommonUtilities.SysMLReqtManager)
            {
                SelectEAPackage.Label = "Package :";
                // The diagram picker is only used in BPMN mode, so it is hidden here.
                if (selectDiag.Visible)
                {
                    selectDiag.Visible = false;
                }

                Session.currentImport = EAWordImporter.Globals.ImportType.SysMLReqtManager;
                EnableorDisableRequirementSync(true, false);

                EAFunction.Label = LanguageUtilities.GetStringValue("EA_Functionality_SYSML_MANAGER");
                EAFunction.Label = "SysML Requirement Manager";
                // Package and diagram selection are enabled only when a model name is shown. Until
                // then the controls keep their earlier state.
                if (!string.IsNullOrEmpty(ModelNameTextBox.Text))
                {
                    SelectEAPackage.Enabled = false;
                    SelectPackage.Enabled = true;
                }

                Session.currentImport = EAWordImporter.Globals.ImportType.SysMLReqtManager;
            }
            else if (box.Text == CommonUtilities.BPMNVisualizer)
            {
                // The diagram button is shown but stays disabled until a model name is present.
                // The package control is relabelled to name a diagram instead.
                selectDiag.Visible = true;
                selectDiag.Enabled = false;
                selectDiag.SuperTip = "Select a Diagram";
                SelectEAPackage.Label = "Diagram :";
                Session.currentImport = EAWordImporter.Globals.ImportType.BPMNVisualizer;
                EnableorDisableRequirementSync(true, false);
                EAFunction.Label = "BPMN Visualizer";
                if (!string.IsNullOrEmpty(ModelNameTextBox.Text))
                {
                    SelectEAPackage.Enabled = false;
                    SelectPackage.Enabled = true;
                    selectDiag.Enabled = true;
                }

                Session.currentImport = EAWordImporter.Globals.ImportType.BPMNVisualizer;
            }
            else if (box.Text == CommonUtilities.ExportToEA)
            {
                Session.currentImport = EAWordImporter.Globals.ImportType.XML;
                EnableorDisableRequirementSync(false, true);
                EAFunction.Label = LanguageUtilities.GetStringValue("EA_Functionality_EA_MANAGER");
                if (!string.IsNullOrEmpty(ModelNameTextBox.Text))
                {
                    this.label1.Enabled = true;
                    this.ProfileComboBox.Enabled = true;
                    this.PackageNameTextBox.Enabled = true;
                    this.chkEnableSync.Enabled = true;
                    this.chkLogFile.Enabled = true;
                    this.chkPreserveHierarchy.Enabled = true;
                    this.CheckBoxDiagramNeeded.Enabled = true;
                    this.btnPreview.Enabled = true;
                    this.btnAddProfile.Enabled = true;
                    this.btnProfileManager.Enabled = true;
                    // The profile list is loaded only after the profile controls have been
                    // enabled, and only when a model name is shown.
                    ToLoadProfileList();
                }

                Session.currentImport = EAWordImporter.Globals.ImportType.XML;
            }
            else
            {
                // Any text that is not one of the three modes, such as a partly typed entry, is
                // replaced by the last recognised mode, and that mode's sync state and import type
                // are applied again.
                box.Text = tempData;
                SwitchExcelFunctionality.Text = box.Text;
                if (tempData == CommonUtilities.ExportToEA)
                {
                    EnableorDisableRequirementSync(false, true);
                    EAFunction.Label = LanguageUtilities.GetStringValue("EA_Functionality_EA_MANAGER");
                    Session.currentImport = EAWordImporter.Globals.ImportType.XML;
                }
                else if (tempData == CommonUtilities.SysMLReqtManager)
                {
                    EnableorDisableRequirementSync(true, false);
                    EAFunction.Label = LanguageUtilities.GetStringValue("EA_Functionality_SYSML_MANAGER");
                    Session.currentImport = EAWordImporter.Globals.ImportType.SysMLReqtManager;
                }
                else if (tempData == CommonUtilities.BPMNVisualizer)
                {
                    EnableorDisableRequirementSync(true, false);
                    EAFunction.Label = LanguageUtilities.GetStringValue("EA_Functionality_SYSML_MANAGER");
                    Session.currentImport = EAWordImporter.Globals.ImportType.BPMNVisualizer;
                }
            }

            // The open repository button is enabled after any mode change, whichever branch ran.
            OpenRepositoryBtn.Enabled = true;
        }

        // For Creating Cloud Connection in Cloud Model
        // Cloud Model Credentials Taking and Creating Cloud Connection
        private void CloudConnection_Click(object sender, RibbonControlEventArgs e)
        {
            ErrorLogs.ImportLog("Cloud Connection Started --> CloudConnection_Click");
            Cursor.Current = Cursors.WaitCursor;
            if (EAWI.ValidLicense())
            {
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                // An open workbook is needed. In export mode it must also have been saved, because
                // an unsaved workbook has an empty Path. The SysML and BPMN modes accept unsaved
                // workbooks.
                if (workbook != null && (workbook.Path != "" || SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager || SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer))
                {
                    CloudConnectionEA cloudConnBox = new CloudConnectionEA();
                    cloudConnBox.ShowDialog();
                    // If the dialog left no credentials in CommonUtilities.CloudCredentialsEA, no
                    // connection is attempted.
                    if (CommonUtilities.CloudCredentialsEA != null)
                    {
                        cloudurl = CommonUtilities.CloudCredentialsEA.ConnectionName + " --- " + ";Connect=Cloud=protocol:" +
                                   CommonUtilities.CloudCredentialsEA.Protocol.Replace("://", "") +
                                   ",address:" + CommonUtilities.CloudCredentialsEA.ServerAddress + ",port:" +
                                   CommonUtilities.CloudCredentialsEA.Port + ";Data Source=" +
                                   CommonUtilities.CloudCredentialsEA.ModelName + ";DSN=" +
                                   CommonUtilities.CloudCredentialsEA.ModelName + ";";
                        ToOpenConnection(cloudurl);
                    }
                }
            }
            else
            {
                // This log line is written only when the license check fails, not when the dialog
                // is cancelled.
                ErrorLogs.ImportLog("Cloud Model not Connected");
            }

            // The wait cursor is reset after either branch.
            Cursor.Current = Cursors.Default;
            ErrorLogs.ImportLog("Cloud Connection ended --> CloudConnection_Click");
        }

        // For Menu SwitchFunctionality --> Selecting the Diagram
        private void selectDiag_Click(object sender, RibbonControlEventArgs e)
        {
            // The workbook is captured once. Later calls reuse it even if another workbook has
            // become active.
            if (xlWorkbook == null)
            {
                xlWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            }

            using (CustomConstructPicker ccp = new CustomConstructPicker())
            {
                ccp.ShowDialog();
                // Any result other than OK returns at once, so no sheet is built, selected or
                // loaded.
                if (ccp.DialogResult == DialogResult.OK)
                {
                    bpmnWorksheetCreation();
                }
                else
                {
                    return;
                }
            }

            // The active sheet is taken once the picker was confirmed, so later loading works
            // on the sheet that is active.
            xlBpmnWorksheet = xlWorkbook.ActiveSheet;
            // Selecting A1 moves the view to the top of the sheet before it is loaded.
            Range returnRange = xlBpmnWorksheet.Cells[1, 1];
            returnRange.Select();
            Ischangeset = true;
            Ischangerestrict = true;
            // Workbook events are unsubscribed before LoadingBPMNSheet fills the sheet.
            Event_unsubscribe();
            LoadingBPMNSheet(); // Calling in the beginning only

        }

        // For Creating and Sheet in BPMN Visualizer Window
        public void bpmnWorksheetCreation()
        {
            // The workbook is unprotected so that sheets can be added, renamed and cleared below.
            xlWorkbook.Unprotect(Type.Missing);
            // Both flags stay false while the sheet is being built. They are set true again when a
            // sheet is built here, and always by selectDiag_Click afterwards.
            Ischangerestrict = false;
            Ischangeset = false;
            string diagName = Session.diagram.Name;
            // A name longer than 10 characters is cut down. For example, "OrderProcessFlow" with
            // diagram ID 42 gives the sheet name "OrderProce..._42", while "Orders" gives
            // "Orders_42".
            if (diagName.Length > 10)
            {
                // Concatenate the first 10 characters with "..."
                diagName = diagName.Substring(0, Math.Min(diagName.Length, 10)) + "...";
            }

            // An existing sheet for this diagram is found by the exact name built above, which
            // always ends in "_" and the diagram ID.
            xlBpmnWorksheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == $"{diagName}_{Session.diagram.DiagramID}");
            CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);

            if (xlBpmnWorksheet == null)
            {
                // Creating Worksheet for BPMN Visualizer for Data
                xlBpmnWorksheet = (Worksheet)xlWorkbook.Worksheets.Add();
                xlBpmnWorksheet.Name = $"{diagName}_{Session.diagram.DiagramID}";
                ErrorLogs.ImportLog($"{CommonUtilities.BPMNVisualizer}Sheet Created ");

                // Adding the DiagramID and SheetName to List of Diagrams
                if (CommonUtilities.diagList != null && CommonUtilities.diagList.Count != 0)
                {
                    // The new sheet's name is recorded in diagList only if it is not already
                    // listed there.
                    diaContains = CommonUtilities.diagList.Any(p => p.diagName == xlBpmnWorksheet.Name);
                }

                if (!diaContains)
                {
                    CommonUtilities.diagList.Add(new CommonUtilities.diaglists() { diagName = xlBpmnWorksheet.Name });
                }

                // The credentials sheet is created hidden the first time. If it already exists,
                // the new BPMN sheet is loaded at once, before its table is written.
                if (CredentialsSheet == null)
                {
                    // Creating Credentials Sheet in Workbook
                    CredentialsSheet = (Worksheet)xlWorkbook.Worksheets.Add();
                    CredentialsSheet.Name = CommonUtilities.CredentialsSheet;
                    CredentialsSheet.Visible = XlSheetVisibility.xlSheetHidden;
                    ErrorLogs.ImportLog(CommonUtilities.CredentialsSheet + "Sheet Created");
                }
                else
                {
                    Event_unsubscribe();
                    LoadingBPMNSheet(); // Calling in the beginning only
                }

                // The predefined table for this sheet is loaded first. Then credentials are
                // written and the Excel table is built from CommonUtilities.dtBPMN, which
                // BpmnTable reads.
                CommonUtilities.LoadPredefinedBPMNExcelTable(xlBpmnWorksheet.Name);
                CommonUtilities.WriteCredential(CredentialsSheet, xlBpmnWorksheet);
                CommonUtilities.BpmnTable(xlWorkbook, xlBpmnWorksheet, CommonUtilities.dtBPMN);
                SelectEAPackage.Text = Session.diagram.Name;
                Ischangerestrict = true;
                Ischangeset = true;
                // Once a diagram sheet exists, the repository button and mode switch are disabled
                // and sync and refresh are enabled.
                OpenRepositoryBtn.Enabled = false;
                SwitchExcelFunctionality.Enabled = false;
                BtnSync.Enabled = true;
                BtnRefresh.Enabled = true;
                Iscolorset = true;
                IsUpdated = true;
                ErrorLogs.ImportLog("Selected Diagram Name --> " + SelectEAPackage.Text);
            }
            else
            {
                // Choosing No leaves the existing sheet and its data untouched.
                if (MessageBox.Show($"The Diagram \"{Session.diagram.Name}_{Session.diagram.DiagramID}\" Details was Already Exist in Worksheet. Do you want to overwrite the given Excel sheet?  ", Session.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Clearing the Sheet if User want to rewrite
                    xlBpmnWorksheet.Cells.Clear();
                    // The diagram ID is read from the text after the last underscore. For
                    // "OrderProce..._42" that is 42, even if the diagram name itself contains
                    // underscores.
                    var diagramId = Convert.ToInt32(xlBpmnWorksheet.Name.Split('_').LastOrDefault());
                    Session.diagram = Session.Repository.GetDiagramByID(diagramId);
                    // If no diagram is returned for that ID, the sheet stays cleared and no table
                    // is rebuilt.
                    if (Session.diagram != null)
                    {
                        CommonUtilities.LoadPredefinedBPMNExcelTable(xlBpmnWorksheet.Name);
                        CommonUtilities.BpmnTable(xlWorkbook, xlBpmnWorksheet, CommonUtilities.dtBPMN);
                        Ischangerestrict = true;
                        Ischangeset = true;
                        Iscolorset = true;
                        IsUpdated = true;
                    }
                }
            }
        }
    }
}
