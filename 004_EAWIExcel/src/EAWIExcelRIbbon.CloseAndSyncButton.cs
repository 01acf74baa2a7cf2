using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private void EAWIExcelRIbbon_Close(object sender, System.EventArgs e)
        {
            if (IsUpdated == false)
            {
                if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                {
                    if (dtUpdatedRequirements?.Rows.Count == 0)
                    {
                        LoadRequirementData(false);
                    }
                }
                else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                {
                    fulldtCurrentBPMN = new System.Data.DataTable();
                    if (dtUpdatedRequirements?.Rows.Count == 0)
                    {
                        for (int i = 1; i <= xlWorkbook?.Sheets?.Count; i++)
                        {
                            Microsoft.Office.Interop.Excel.Worksheet worksheet = xlWorkbook?.Sheets[i];

                            CredentialsSheet = xlWorkbook.Worksheets
                                .OfType<Microsoft.Office.Interop.Excel.Worksheet>()
                                .FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
                            if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                            {
                                string value = CredentialsSheet.Cells[3, 3].Value;

                                string splitvalue = worksheet.Name.Split('_').LastOrDefault();
                                if (value.Contains(splitvalue.ToString()))
                                {
                                    LoadBPMNData(false);

                                    var dtDifferentCurrent = fulldtCurrentBPMN.AsEnumerable()
                                                       .Except(CommonUtilities.fulldtBPMN.AsEnumerable(),
                                                              System.Data.DataRowComparer.Default);

                                    // Convert the result to a List<DataRow>
                                    List<System.Data.DataRow> differentList = dtDifferentCurrent.ToList();

                                    // Check if the list has any values
                                    if (differentList.Count > 0)
                                    {
                                        // Convert the list back to a DataTable
                                        dtUpdatedRequirements = differentList.CopyToDataTable();
                                    }
                                    else
                                    {
                                        // If there are no values, set it to an empty DataTable
                                        dtUpdatedRequirements = new DataTable();
                                    }
                                }
                            }
                        }
                    }
                    
                }
                if (dtUpdatedRequirements?.Rows.Count > 0)
                {
                    var result = MessageBox.Show(LanguageUtilities.GetStringValue("SYNC_AND_CLOSE_CHANGES"), "Confirm Sync", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        Sync();
                    }
                    else
                    {
                        Globals.ThisAddIn.Application.Quit();
                    }
                }
            }
            if (Session.Repository != null)
            {
                Session.Repository.CloseAddins();
                Session.Repository?.CloseFile();
                Session.Repository?.Exit();
                Session.Repository = null;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Globals.ThisAddIn.Application.Quit();
        }

        private void BtnSync_Click(object sender, RibbonControlEventArgs e)
        {
            ErrorLogs.ImportLog($"Sync to EA Process Started --> BtnSync_Click");
            try
            {
                CommonUtilities.FeatureCheck = SwitchExcelFunctionality.Text;
                try
                {
                    if (xlWorkbook.ActiveSheet.Name == CommonUtilities.RequirementMatrixSheet)
                    {
                        xlWorkSheet.Activate();
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
                if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                {
                    LoadRequirementData(true);
                }
                else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                {
                    Chkcredentialsheet();

                    var dtDifferentCurrent = fulldtCurrentBPMN.AsEnumerable()
                                  .Except(CommonUtilities.fulldtBPMN.AsEnumerable(),
                                         DataRowComparer.Default);

                    // Convert the result to a List<DataRow>
                    List<DataRow> differentList = dtDifferentCurrent.ToList();

                    // Check if the list has any values
                    if (differentList.Count > 0)
                    {
                        // Convert the list back to a DataTable
                        dtUpdatedBPMN = differentList.CopyToDataTable();
                    }
                    else
                    {
                        // If there are no values, set it to an empty DataTable
                        dtUpdatedBPMN = new DataTable();
                    }
                    CommonUtilities.lstBPMNConnectedEnds = new List<CommonUtilities.BpmnMapping>();
                    dtBPMNConnectorDelete = new DataTable();
                    dtBPMNConnectorDelete = CommonUtilities.fulldtBPMN.Clone();
                    foreach (var item in BPMNRemovedConnectorMap)
                    {
                        string sourceFilter = item.Source?.Replace("'", "''");
                        string targetFilter = item.Target?.Replace("'", "''");
                        var matchingRow = CommonUtilities.fulldtBPMN.Select($"GUID = '{sourceFilter}' and  Target = '{targetFilter}'").FirstOrDefault();
                        if (matchingRow != null)
                        {
                            if (dtUpdatedBPMN.Columns.Count > 0)
                            {
                                var matchingRow2 = dtUpdatedBPMN.Select($"GUID = '{sourceFilter}' and  Target = '{targetFilter}'").FirstOrDefault();
                                if (matchingRow2 == null)
                                {
                                    DataRow matchingRowDelEx = dtBPMNConnectorDelete.NewRow();
                                    matchingRowDelEx.ItemArray = matchingRow.ItemArray;
                                    matchingRowDelEx[CommonUtilities.BTarget] = "Removed";
                                    matchingRowDelEx[CommonUtilities.BConnector_Types] = "Removed";
                                    matchingRowDelEx[CommonUtilities.BConnector_Names] = "Removed";
                                    dtBPMNConnectorDelete.Rows.Add(matchingRowDelEx);
                                }
                                else
                                {
                                    matchingRow2[CommonUtilities.BConnector_Types] = "Removed";
                                    matchingRow2[CommonUtilities.BConnector_Names] = "Removed";
                                    matchingRow2[CommonUtilities.BTarget] = "Removed";
                                }
                            }
                            else
                            {
                                DataRow matchingRowDel = dtBPMNConnectorDelete.NewRow();
                                matchingRowDel.ItemArray = matchingRow.ItemArray;
                                matchingRowDel[CommonUtilities.BTarget] = "Removed";
                                matchingRowDel[CommonUtilities.BConnector_Types] = "Removed";
                                matchingRowDel[CommonUtilities.BConnector_Names] = "Removed";
                                dtBPMNConnectorDelete.Rows.Add(matchingRowDel);
                            }
                        }
                    }
                    foreach (DataRow row in dtUpdatedBPMN.Rows)
                    {
                        if (row[CommonUtilities.BTarget].ToString() != string.Empty)
                        {
                            var source = Session.Repository.GetElementByGuid(row[CommonUtilities.BPguid].ToString());
                            var target = Session.Repository.GetElementByGuid(row[CommonUtilities.BTarget].ToString());
                            EA.Connector connector;
                            string connguid = string.Empty;

                            if (source != null && target != null)
                            {
                                for (short j = 0; j < source.Connectors.Count; j++)
                                {
                                    connector = source.Connectors.GetAt(j);

                                    if (connector.SupplierID == target.ElementID && connector.ClientID == source.ElementID)
                                    {
                                        connguid = connector.ConnectorGUID;
                                    }
                                }
                            }
                            CommonUtilities.lstBPMNConnectedEnds.Add(new CommonUtilities.BpmnMapping
                            {
                                Source = row[CommonUtilities.BPguid].ToString(),
                                Target = row[CommonUtilities.BTarget].ToString(),
                                ConName = row[CommonUtilities.BConnector_Names].ToString(),
                                ConStero = row[CommonUtilities.BConnector_Types].ToString(),
                                ConnGuid = connguid,
                                SheetName = row[CommonUtilities.BSheetName].ToString(),
                            });
                        }
                    }
                }

                if (!isEditing)
                {
                    if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                    {
                        dtUpdatedRequirements = dtUpdatedBPMN;
                        dtConnectorDelete = dtBPMNConnectorDelete;
                    }
                    if (!skpPreview.Checked)
                    {
                        var preview = new PreviewForm(dtUpdatedRequirements, dtConnectorDelete, Session.Package.Name);
                        preview.ShowDialog();

                        if (preview.DialogResult == DialogResult.OK)
                        {
                            syncToEA();
                            SetCursorToDefault();
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SYNCHRONIZATION"), Session.ProductName);
                            IsUpdated = true;
                            CommonUtilities.fulldtBPMN = fulldtCurrentBPMN;
                        }
                    }
                    else
                    {
                        if (dtUpdatedRequirements.Rows.Count != 0 || dtConnectorDelete.Rows.Count != 0)
                        {
                            syncToEA();
                            SetCursorToDefault();
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SYNCHRONIZATION"), Session.ProductName);
                            IsUpdated = true;
                            CommonUtilities.fulldtBPMN = fulldtCurrentBPMN;
                        }
                        else
                        {
                            SetCursorToDefault();
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_NO_ELEMENTS_FOR_IMPORTING"), Session.ProductName);
                        }
                    }
                    if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                    {
                        xlBpmnWorksheet = (Microsoft.Office.Interop.Excel.Worksheet)xlWorkbook.ActiveSheet;
                        xlBpmnWorksheet.Cells[1, 1].Select();
                        Event_unsubscribe();
                        LoadingBPMNSheet();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                SetCursorToDefault();
            }
            ErrorLogs.ImportLog($"Sync to EA Process ended --> BtnSync_Click");
        }
    }
}
