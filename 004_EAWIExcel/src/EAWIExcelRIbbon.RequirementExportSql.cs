/*
 * Loads requirement and BPMN worksheets into DataTables and pushes requirement changes into the EA
 * repository. Chkcredentialsheet scans the workbook for sheets whose name suffix appears in the
 * credentials cell, and merges each matching sheet's BPMN grid into fulldtCurrentBPMN through
 * LoadBPMNData. LoadRequirementData compares the freshly imported requirement grid with the
 * snapshot in CommonUtilities.dtRequirement to fill dtUpdatedRequirements. When syncing, it also
 * collects removed connectors in dtConnectorDelete. ExportRequirement then reads
 * dtUpdatedRequirements, RemovedConnectorMap and CommonUtilities.lstConnectedEnds to create or
 * sync elements and to delete or add deriveReqt connectors, and it finally replaces the snapshot,
 * so LoadRequirementData must run before it.
 */
using EA;
using EAWordImporter;
using EAWordImporter.Bpmn.Bpmn2_0;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using useCaseDiagram_NS;
using ExcelTools = Microsoft.Office.Tools.Excel;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {
        /// <summary>
        /// Resets the BPMN accumulators, then visits each sheet by its 1-based Excel index. A null
        /// workbook makes the loop condition false, because comparing an int with a null int?
        /// yields false.
        /// </summary>
        public void Chkcredentialsheet()
        {
            // fulldtCurrentBPMN starts with no columns here; LoadBPMNData adds them on its first
            // merge.
            fulldtCurrentBPMN = new DataTable();
            CommonUtilities.lstBPMNConnectedEnds = new List<CommonUtilities.BpmnMapping>();
            int i = 1;
            while (i <= xlWorkbook?.Sheets?.Count)
            {
                Worksheet sheet = xlWorkbook?.Sheets[i];
                // The credentials sheet is looked up by name on every iteration; if it is absent,
                // no sheet is loaded.
                CredentialsSheet = xlWorkbook?.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
               
                // Cell C3 (row 3, column 3) holds the text that decides which sheets are treated
                // as BPMN sheets.
                if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                {
                    string EACredVal = CredentialsSheet.Cells[3, 3].Value.ToString();
                    // Takes the text after the last underscore, so a sheet named "Flow_Billing"
                    // yields "Billing", and a name without underscores yields the whole name.
                    string sheetValue = sheet.Name.Split('_').LastOrDefault();
                    // The suffix only has to occur somewhere inside the C3 text, so several sheets
                    // can match, and each one is merged in turn.
                    if (EACredVal.Contains(sheetValue.ToString()))
                    {
                        // LoadBPMNData reads xlBpmnWorksheet, so the sheet must be assigned before
                        // the call.
                        xlBpmnWorksheet = sheet;
                        LoadBPMNData(true);
                    }
                }
                i++;
            }
           
        }
        /// <summary>
        /// Imports the requirement sheet and works out which rows differ from the snapshot of the
        /// last export. Both steps log and swallow exceptions, so after a failure the tables keep
        /// whatever was assigned before the throw.
        /// </summary>
        private void LoadRequirementData(bool IsSyncing)
        {
            try
            {

                dtCurrentRequirements = Import_To_Grid(xlWorkSheet, IsSyncing);
                try
                {
                    // DataRowComparer.Default compares every column value, so a row is kept if it
                    // is new or if any of its cells changed. Except also yields distinct rows, so
                    // identical duplicate rows appear only once.
                    var rows = dtCurrentRequirements.AsEnumerable()
                        .Except(CommonUtilities.dtRequirement.AsEnumerable(), DataRowComparer.Default)
                        .ToList();

                    // CopyToDataTable throws on an empty sequence, hence the separate branch that
                    // creates an empty table with no columns.
                    if (rows.Count > 0)
                    {
                        dtUpdatedRequirements = rows.CopyToDataTable();
                    }
                    else
                    {
                        dtUpdatedRequirements = new DataTable();
                    }
                    // When syncing, dtConnectorDelete gets the snapshot's schema; Clone copies the
                    // columns but no rows.
                    if (IsSyncing)
                    {
                        dtConnectorDelete = new DataTable();
                        dtConnectorDelete = CommonUtilities.dtRequirement.Clone();

                        foreach (var item in RemovedConnectorMap)
                        {
                            // Finds the snapshot row for the removed pair by matching the
                            // requirement GUID and the derived GUID.
                            var EAConnectorRow = CommonUtilities.dtRequirement
                                .Select(CommonUtilities.CRGuid + " = '" + item.Source + "' and " + CommonUtilities.CDGuid + " = '" + item.Target + "'").FirstOrDefault();
                            if (EAConnectorRow != null)
                            {
                                // A column-less dtUpdatedRequirements means nothing changed, so
                                // Select is skipped and the snapshot row goes straight to the
                                // delete table.
                                if (dtUpdatedRequirements.Columns.Count > 0){
                                    // Looks for a changed Excel row with the same source whose
                                    // target GUID was left empty.
                                    var ExcelNewConnector = dtUpdatedRequirements.Select(CommonUtilities.CRGuid + " = '" + item.Source + "' and " + CommonUtilities.CDGuid + " = ''").FirstOrDefault();
                                    if(ExcelNewConnector == null)
                                    {
                                        DataRow dr = dtConnectorDelete.NewRow();
                                        // This assignment replaces the new row with the snapshot
                                        // row, so the "Removed" markers are written into
                                        // CommonUtilities.dtRequirement itself before ImportRow
                                        // copies the row into dtConnectorDelete.
                                        dr = EAConnectorRow;
                                        dr[CommonUtilities.CDNote] = "Removed";
                                        dr[CommonUtilities.CDStatus] = "Removed";
                                        dr[CommonUtilities.CDVersion] = "Removed";
                                        dtConnectorDelete.ImportRow(dr);
                                    }
                                    else
                                    {
                                        // Otherwise the changed Excel row is reused: it gets the
                                        // old target GUID and name back and is flagged "Removed"
                                        // in place.
                                        ExcelNewConnector[CommonUtilities.CDGuid] = EAConnectorRow[CommonUtilities.CDGuid];
                                        ExcelNewConnector[CommonUtilities.CDName] = EAConnectorRow[CommonUtilities.CDName];
                                        ExcelNewConnector[CommonUtilities.CDNote] = "Removed";
                                        ExcelNewConnector[CommonUtilities.CDStatus] = "Removed";
                                        ExcelNewConnector[CommonUtilities.CDVersion] = "Removed";
                                    }
                                }
                                else
                                {
                                    DataRow dr = dtConnectorDelete.NewRow();
                                    dr = EAConnectorRow;
                                    dr[CommonUtilities.CDNote] = "Removed";
                                    dr[CommonUtilities.CDStatus] = "Removed";
                                    dr[CommonUtilities.CDVersion] = "Removed";
                                    dtConnectorDelete.ImportRow(dr);
                                }

                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    ErrorLogs.LogException(exc);
                }

            }
            catch (Exception exception)
            {
                ErrorLogs.LogException(exception);
            }
        }
        /// <summary>
        /// Imports one BPMN sheet, and appends it to fulldtCurrentBPMN only when the sheet's used
        /// range spans more than two rows.
        /// </summary>
        private void LoadBPMNData(bool IsSyncing)
        {
            dtCurrentBPMN = Import_to_BpmnGrid(xlBpmnWorksheet, IsSyncing);
            if (xlBpmnWorksheet.UsedRange.Rows.Count > 2) {
                // On the first merge after Chkcredentialsheet reset the table, the full column set
                // from emptyFullBPMNTable is added so that merged rows line up with it.
                if(fulldtCurrentBPMN.Columns.Count==0)
                {
                    foreach (string column in CommonUtilities.emptyFullBPMNTable())
                    {
                        fulldtCurrentBPMN.Columns.Add(column);
                    }
                }
                fulldtCurrentBPMN.Merge(dtCurrentBPMN);
            }
        }
        /// <summary>
        /// Applies the Excel changes to the repository in three passes: create or sync changed
        /// requirements, delete removed deriveReqt connectors, then add missing ones. An exception
        /// outside the per-connector try aborts the remaining passes and skips the snapshot update
        /// at the end.
        /// </summary>
        private void ExportRequirement()
        {
            ErrorLogs.ImportLog("ExportRequirement From Excel to EA Started --> ExportRequirement");
            try
            {
                foreach (DataRow UpdatedRow in dtUpdatedRequirements.Rows) //Update/New requirement creation
                {
                    // Rows without a requirement GUID are skipped entirely.
                    if (UpdatedRow[CommonUtilities.CRGuid].ToString() != "")
                    {
                        Element requirementElement = Session.Repository.GetElementByGuid(UpdatedRow[CommonUtilities.CRGuid].ToString());
                        if (requirementElement == null)
                        {
                            int Requirement_Id = 0;
                            StringBuilder sb = new StringBuilder();
                            // Outside Oracle, the row is inserted without an Object_ID, leaving
                            // the key to the database, and then re-read by GUID. Single quotes are
                            // doubled for the SQL literal, so Req's becomes Req''s.
                            if (!isOracle)
                            {
                                sb = new StringBuilder();
                                sb.Append("insert into t_object (Name,Object_Type,Package_ID,ea_guid,Complexity,Backcolor,Fontcolor,Bordercolor,Status,Abstract,GenType) Values ");
                                sb.Append("('" + UpdatedRow[CommonUtilities.CName].ToString().Replace("'", "''") + "','Requirement'," + Session.Package.PackageID + ",'" + UpdatedRow[CommonUtilities.CRGuid].ToString().Replace("'", "''") + "',1,'-1','-1','-1','Proposed',0,'Java')");
                                sb.Append(";");
                                Session.Repository.Execute(sb.ToString());
                                requirementElement = Session.Repository.GetElementByGuid(UpdatedRow[CommonUtilities.CRGuid].ToString());

                            }
                            // The Oracle path, also used when the first insert produced no
                            // element, reads the highest Object_ID and inserts with the next one;
                            // for example, a highest ID of 4711 gives 4712.
                            if (isOracle || requirementElement == null)
                            {
                                string sqlquery = "SELECT Object_ID FROM (SELECT Object_ID FROM t_Object ORDER BY Object_ID DESC) WHERE ROWNUM <= 1";
                                var xmlFile = Session.Repository.SQLQuery(sqlquery);
                                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                                // load the XML document
                                doc.LoadXml(xmlFile);
                                System.Xml.XmlReader xmlReader = new System.Xml.XmlNodeReader(doc);
                                DataSet dataSet = new DataSet();
                                dataSet.ReadXml(xmlReader);
                                DataTable dataTable = new DataTable();
                                // SQLQuery returns XML whose result rows are read into a table
                                // named "Row". If that table is missing, the empty table makes
                                // Rows[0] throw, and the outer catch logs it and ends the export.
                                dataTable = dataSet.Tables.Contains("Row") ? dataSet.Tables["Row"] : new DataTable();
                                Requirement_Id = Convert.ToInt32(dataTable.Rows[0][0]);
                                Requirement_Id++;
                                sb = new StringBuilder();
                                sb.Append("INSERT into t_object (Object_ID,Name,Object_Type,Package_ID,ea_guid,Complexity,Backcolor,Fontcolor,Bordercolor,Status,Abstract,GenType) Values ");
                                sb.Append("('" + Requirement_Id + "' , '" + UpdatedRow[CommonUtilities.CName].ToString().Replace("'", "''") + "','Requirement'," + Session.Package.PackageID + ",'" + UpdatedRow[CommonUtilities.CRGuid].ToString().Replace("'", "''") + "',1,'-1','-1','-1','Proposed',0,'Java')");
                                sb.Append(";");
                                Session.Repository.Execute(sb.ToString());
                                requirementElement = Session.Repository.GetElementByGuid(UpdatedRow[CommonUtilities.CRGuid].ToString());

                            }
                            // Only newly inserted elements get this stereotype; existing elements
                            // keep theirs.
                            requirementElement.Stereotype = "SysML1.4::requirement";
                            requirementElement.Update();
                        }
                        // ElementSync runs for both existing and newly created elements.
                        ElementSync(requirementElement, UpdatedRow);
                        DataRow HistoryRow = CommonUtilities.dtRequirement
                            .Select(CommonUtilities.CRGuid + " = '" + UpdatedRow[CommonUtilities.CRGuid].ToString() + "'").FirstOrDefault();
                        ErrorLogs.ImportLog(requirementElement.Name + " --> Element Reflected");
                    }
                }

                // For each removed pair, deletes the first source connector that points at the
                // target with the deriveReqt stereotype. The break stops after one deletion, so
                // the index loop never continues over a shifted collection.
                foreach (CommonUtilities.RMatrixMapping RmappingInfo in RemovedConnectorMap )
                {
                    Element SourceElement = Session.Repository.GetElementByGuid(RmappingInfo.Source);
                    Element TargetElement = Session.Repository.GetElementByGuid(RmappingInfo.Target);
                    if (TargetElement != null && SourceElement != null)
                    {
                        for (short i = 0; i < SourceElement.Connectors.Count; i++)
                        {
                            Connector existingConnector = SourceElement.Connectors.GetAt(i);
                            if (existingConnector.SupplierID == TargetElement.ElementID && existingConnector.Stereotype == "deriveReqt") {
                                SourceElement.Connectors.Delete(i);
                                ErrorLogs.ImportLog("Removed Connector --> " + SourceElement.ElementGUID);
                                break;
                            }
                        }
                    }
                }
                    // Adds a deriveReqt connector for each listed pair unless one from this source
                    // to this target already exists. Each pair has its own try, so one failure
                    // does not stop the rest.
                    foreach (CommonUtilities.RMatrixMapping mappingInfo in CommonUtilities.lstConnectedEnds)
                {


                    Element connSource = Session.Repository.GetElementByGuid(mappingInfo.Source);
                    Element connTarget = Session.Repository.GetElementByGuid(mappingInfo.Target);
                    if (connTarget != null && connSource != null)
                    {
                        // Handling requirement derivation
                        try
                        {
                            bool ConAvail = false;
                            foreach (Connector aConnector in connSource.Connectors)
                            {

                                if (aConnector.ClientID == connSource.ElementID && aConnector.SupplierID == connTarget.ElementID
                                   && aConnector.Stereotype == "deriveReqt")
                                {
                                    ConAvail = true;
                                }
                            }
                            if (!ConAvail)
                            {
                                // The connector is created with an empty name and type; Update
                                // writes it, and Refresh reloads the source's connector
                                // collection.
                                Connector newConnector = connSource.Connectors.AddNew("", "");
                                newConnector.Stereotype = "deriveReqt";
                                newConnector.SupplierID = connTarget.ElementID;
                                newConnector.Direction = "Source -> Destination";
                                newConnector.ClientEnd.Navigable = "True";
                                newConnector.Update();
                                connSource.Connectors.Refresh();
                                ErrorLogs.ImportLog("Connector Created Between " + connSource.ElementGUID + " --> " + connTarget.ElementGUID);
                            }
                        }
                        catch (Exception e)
                        {
                            ErrorLogs.LogException(e);
                        }
                    }
                }
               // Makes the imported grid the new snapshot, so the next LoadRequirementData
               // comparison counts only later edits. This line is skipped when an earlier
               // exception reaches the outer catch, which leaves the old snapshot in place.
               CommonUtilities.dtRequirement = dtCurrentRequirements;
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
            }
            ErrorLogs.ImportLog("ExportRequirement From Excel to EA ended --> ExportRequirement");
        }
    }
}
