/*
 * Reads worksheets of the open Excel workbook into DataTables that the rest of the ribbon class
 * uses. Chkcredentialsheet resets the combined BPMN table and then walks every sheet. For each
 * sheet whose name suffix appears in the credentials sheet, it points xlBpmnWorksheet at that
 * sheet and calls LoadBPMNData, which appends that sheet's rows to fulldtCurrentBPMN.
 * LoadRequirementData compares the requirement sheet with CommonUtilities.dtRequirement to find
 * changed rows. When syncing, it also marks connectors listed in RemovedConnectorMap as "Removed".
 */
using EAWordImporter;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataTable = System.Data.DataTable;
namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        public void Chkcredentialsheet()
        {

            // Both collections are reset here so that each full scan starts empty and LoadBPMNData
            // rebuilds the combined table from scratch.
            fulldtCurrentBPMN = new DataTable();

            CommonUtilities.lstBPMNConnectedEnds = new List<CommonUtilities.BpmnMapping>();
            int i = 1;

            // Sheets are indexed from 1. If the workbook or its sheets are null, the comparison
            // against the null count is false and no sheet is visited.
            while (i <= xlWorkbook?.Sheets?.Count)
            {
                Worksheet worksheet = xlWorkbook?.Sheets[i];


                CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>()
                                        .FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);


                if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                {
                    string credentialValue = CredentialsSheet.Cells[3, 3].Value;
                    // Split always returns at least one element, so a name with no underscore is
                    // compared whole. For example, "BPMN_Order" gives "Order", which matches when
                    // C3 contains "Order".
                    string lastPart = worksheet.Name.Split('_').LastOrDefault();
                    if (credentialValue.Contains(lastPart.ToString()))
                    {
                        xlBpmnWorksheet = worksheet;
                        LoadBPMNData(true);
                    }

                }


                i++;

            }

        }


        private void LoadRequirementData(bool IsSyncing)
        {
            try {
                // The imported grid is assigned before the comparison, so it is kept even if the
                // comparison below throws and is logged.
                dtCurrentRequirements = Import_To_Grid(xlWorkSheet, IsSyncing);

                try
                {
                    // Except with DataRowComparer compares rows by column values and yields
                    // distinct current rows that have no identical stored row, meaning new or
                    // edited rows.
                    var getUpdatedRecords = dtCurrentRequirements.AsEnumerable().Except(CommonUtilities.dtRequirement.AsEnumerable(),DataRowComparer.Default).ToList();

                    // CopyToDataTable throws on an empty sequence, so an empty result gets a
                    // column-less table instead.
                    if (getUpdatedRecords.Count > 0)
                    {
                        dtUpdatedRequirements = getUpdatedRecords.CopyToDataTable();

                    }
                    else
                    {
                        dtUpdatedRequirements = new DataTable();


                    }

                    if (IsSyncing)
                    {
                        dtConnectorDelete = new DataTable();
                        // Clone copies the stored table's schema without its rows, so imported
                        // rows fit its columns.
                        dtConnectorDelete = CommonUtilities.dtRequirement.Clone();

                        foreach (var connector in RemovedConnectorMap)
                        {
                            var matchingRow = CommonUtilities.dtRequirement
                                                            .Select($"{CommonUtilities.CRGuid} = '{connector.Source}' and {CommonUtilities.CDGuid} = '{connector.Target}'")
                                                            .FirstOrDefault();
                            if (matchingRow != null)
                            {
                                // Select on a table with no columns would fail on the column names
                                // in the filter, so a column-less table counts as having no match.
                                var matchRecord = dtUpdatedRequirements.Columns.Count > 0
                                                  ? dtUpdatedRequirements
                                                  .Select($"{CommonUtilities.CRGuid} = '{connector.Source}' and {CommonUtilities.CDGuid} = ''")
                                                  .FirstOrDefault()
                                                  : null;
                                // With no updated row for this source that has an empty target,
                                // the stored row is copied in as a removal. Otherwise that updated
                                // row takes the removed target's GUID and name.
                                if (matchRecord == null)
                                {
                                    var getRemovedRecord = dtConnectorDelete.NewRow();
                                    getRemovedRecord = matchingRow;
                                    getRemovedRecord[CommonUtilities.CDNote] = "Removed";
                                    getRemovedRecord[CommonUtilities.CDStatus] = "Removed";
                                    getRemovedRecord[CommonUtilities.CDVersion] = "Removed";
                                    dtConnectorDelete.ImportRow(getRemovedRecord);
                                }
                                else
                                {
                                    matchRecord[CommonUtilities.CDGuid] = matchingRow[CommonUtilities.CDGuid];
                                    matchRecord[CommonUtilities.CDName] = matchingRow[CommonUtilities.CDName];
                                    matchRecord[CommonUtilities.CDNote] = "Removed";
                                    matchRecord[CommonUtilities.CDStatus] = "Removed";
                                    matchRecord[CommonUtilities.CDVersion] = "Removed";
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void LoadBPMNData(bool IsSyncing)
        {

            dtCurrentBPMN = Import_to_BpmnGrid(xlBpmnWorksheet, IsSyncing);

             if (xlBpmnWorksheet.UsedRange.Rows.Count>2)
             {
                // The columns are added only once per scan, so every sheet merged afterwards
                // shares one schema.
                if (fulldtCurrentBPMN.Columns.Count ==0)
                {
                    foreach(var item in CommonUtilities.emptyFullBPMNTable())
                    {
                    fulldtCurrentBPMN.Columns.Add(item);
                    }
                    
                }
                 fulldtCurrentBPMN.Merge(dtCurrentBPMN);
             } 
            
        }


    }


}
