/*
 * Pushes requirement rows edited in Excel back into an EA repository. For each row in
 * dtUpdatedRequirements with a non-empty GUID, it looks the element up. If none exists, it creates
 * a new Requirement in Session.Package. It then replaces the old GUID with EA's generated one in
 * the data tables, the requirement sheet, the matrix sheet, dtReqMatrix and both mapping lists,
 * before syncing the element through ElementSync. Next, deriveReqt connectors listed in
 * RemovedConnectorMap are deleted and those in lstConnectedEnds are created if absent. Finally,
 * dtCurrentRequirements becomes the shared dtRequirement.
 */
#pragma warning disable CS1591

using System;
using System.Linq;
using EAWordImporter;

namespace EAWIExcel
{
    
    
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Reads dtUpdatedRequirements, Session.Repository, Session.Package and xlWorkSheet, so
        /// these must be set before the call.
        /// </summary>
        private void ExportRequirement()
        {
            ErrorLogs.ImportLog("ExportRequirement From Excel to EA Started --> ExportRequirement");
            try
            {
                foreach (System.Data.DataRow dr in dtUpdatedRequirements.Rows)
                {
                    // Rows with an empty GUID are skipped entirely: they are neither created in EA
                    // nor synced.
                    if (dr[CommonUtilities.CRGuid].ToString() != "")
                    {
                        EA.Element element = Session.Repository.GetElementByGuid(dr[CommonUtilities.CRGuid].ToString());
                        // A null lookup means the row's GUID is not in the repository, so the
                        // element is created here and every stored copy of the old value is
                        // redirected to the new GUID.
                        if (element == null)
                        {
                            element = (EA.Element)Session.Package.Elements.AddNew(dr[CommonUtilities.CName].ToString(), "Requirement");
                            element.Stereotype = "SysML1.4::requirement";
                            // Update saves the new element before its GUID is copied into the
                            // tables and sheets below.
                            element.Update();
                            string oldG = dr[CommonUtilities.CRGuid].ToString();
                            // Apostrophes are doubled so the GUID forms a valid string literal in
                            // the DataTable.Select filter. Every matching row is rewritten,
                            // including dr itself, so ElementSync later receives the new GUID.
                            foreach (System.Data.DataRow drs in dtUpdatedRequirements.Select(CommonUtilities.CRGuid+" = '" + oldG.Replace("'", "''") + "'"))
                            {
                                drs[CommonUtilities.CRGuid] = element.ElementGUID;
                            }
                            // Only the first matching row is rewritten in dtRequirement, and
                            // likewise in dtCurrentRequirements below.
                            var drReq = CommonUtilities.dtRequirement.Select(CommonUtilities.CRGuid + " = '" + oldG.Replace("'", "''") + "'").FirstOrDefault();
                            if (drReq != null)
                            {
                                drReq[CommonUtilities.CRGuid] = element.ElementGUID;
                            }
                            var drCurrReqReq = dtCurrentRequirements.Select(CommonUtilities.CRGuid+" = '" + oldG.Replace("'", "''") + "'").FirstOrDefault();
                            if (drCurrReqReq != null)
                            {
                                drCurrReqReq[CommonUtilities.CRGuid] = element.ElementGUID;
                            }
                            warns = false;
                            // Requirement data starts at sheet row 3, and GUIDs are in column 1.
                            // Every matching cell is replaced, and warns stays false while these
                            // writes happen.
                            for (int j = 3; j <= xlWorkSheet.UsedRange.Rows.Count; j++)
                            {
                                Microsoft.Office.Interop.Excel.Range range = xlWorkSheet.UsedRange.Cells[j, 1];
                                if (range.Value2 != null && range.Value.ToString() == oldG)
                                {
                                    range.Value2 = element.ElementGUID;
                                }
                            }
                            warns = true;
                            if (xlWorkMatrixSheet != null)
                            {
                                // In the matrix, requirement GUIDs run down column 2 and across
                                // row 2, both starting at index 4. The +1 extends each scan one
                                // past the range reported by the helpers, and only the first match
                                // in each direction is replaced.
                                int line = CommonUtilities.GetRowRange(xlWorkMatrixSheet)+1;
                                int column = CommonUtilities.GetColumnRange(xlWorkMatrixSheet)+1;
                                // Events are switched off so that writing header cells does not
                                // fire workbook change handlers. The finally block turns them back
                                // on even if a write throws.
                                Globals.ThisAddIn.Application.EnableEvents = false;
                                try
                                {
                                    for (int j = 4; j <= line; j++)
                                    {
                                        Microsoft.Office.Interop.Excel.Range range = xlWorkMatrixSheet.Cells[j, 2];
                                        if (range.Value2 != null && range.Value.ToString() == oldG)
                                        {
                                            range.Value2 = element.ElementGUID;
                                            break;
                                        }
                                    }
                                    for (int j = 4; j <= column; j++)
                                    {
                                        Microsoft.Office.Interop.Excel.Range range = xlWorkMatrixSheet.Cells[2, j];
                                        if (range.Value2 != null && range.Value.ToString() == oldG)
                                        {
                                            range.Value2 = element.ElementGUID;
                                            break;
                                        }
                                    }
                                }
                                finally
                                {
                                    Globals.ThisAddIn.Application.EnableEvents = true;
                                }
                
                                // Renaming the dtReqMatrix column keeps the matrix table keyed by
                                // the new GUID.
                                if (CommonUtilities.dtReqMatrix.Columns.Contains(oldG))
                                {
                                    CommonUtilities.dtReqMatrix.Columns[oldG].ColumnName = element.ElementGUID;
                                }
                            }
                            // Both mapping lists are rewritten so the connector passes below can
                            // resolve the new element. A mapping with the old GUID at both ends
                            // has both ends updated.
                            foreach (CommonUtilities.RMatrixMapping mapping in CommonUtilities.lstConnectedEnds)
                            {
                                if (mapping.Source == oldG)
                                {
                                    mapping.Source = element.ElementGUID;
                                }
                                if (mapping.Target== oldG)
                                {
                                    mapping.Target = element.ElementGUID;
                                }
                            }
                            foreach (CommonUtilities.RMatrixMapping mapping in RemovedConnectorMap)
                            {
                                if (mapping.Source == oldG)
                                {
                                    mapping.Source = element.ElementGUID;
                                }
                                if (mapping.Target == oldG)
                                {
                                    mapping.Target = element.ElementGUID;
                                }
                            }
                        }
                        // Runs for existing elements as well as newly created ones.
                        ElementSync(element, dr);
                        ErrorLogs.ImportLog(element.Name + " --> Element Reflected");
                    }
                }
                // Removals run before additions; a link removed in the matrix is not queued for
                // addition again (ElementSync skips it), so it stays removed.
                foreach(CommonUtilities.RMatrixMapping map in RemovedConnectorMap)
                {
                    EA.Element srcElement = Session.Repository.GetElementByGuid(map.Source);
                    EA.Element trgElement = Session.Repository.GetElementByGuid(map.Target);
                    // A mapping is skipped if either end is not found in the repository.
                    if(trgElement != null && srcElement != null)
                    {
                        // Only the source element's connectors are searched, matching on supplier
                        // and stereotype. The loop breaks after the first deletion, so at most one
                        // connector is removed per mapping.
                        for(short j = 0; j < srcElement.Connectors.Count; j++)
                        {
                            EA.Connector connector = (EA.Connector)srcElement.Connectors.GetAt(j);
                            if(connector.SupplierID == trgElement.ElementID && connector.Stereotype== "deriveReqt")
                            {
                                srcElement.Connectors.Delete(j);
                                ErrorLogs.ImportLog("Removed Connector --> "+srcElement.ElementGUID);
                                break;
                            }
                        }
                    }
                }
                foreach (CommonUtilities.RMatrixMapping mapping in CommonUtilities.lstConnectedEnds)
                {
                    EA.Element connectingelement = Session.Repository.GetElementByGuid(mapping.Source);
                    EA.Element connectedelement = Session.Repository.GetElementByGuid(mapping.Target);
                    if (connectedelement != null && connectingelement != null)
                    {
                        try
                        {
                            // A connector counts as a duplicate only when client, supplier and
                            // stereotype all match, so a deriveReqt link in the reverse direction
                            // does not stop creation.
                            bool alreadyExists = false;
                            foreach (EA.Connector connector in connectingelement.Connectors)
                            {
                                if (connector.ClientID == connectingelement.ElementID&&
                                    connector.SupplierID == connectedelement.ElementID &&
                                    connector.Stereotype=="deriveReqt")
                                {
                                    alreadyExists = true;
                                }
                            }
                            if (!alreadyExists)
                            {
                                // The connector is created with an empty name and type, then given
                                // the deriveReqt stereotype, the target as supplier and a
                                // source-to-destination direction.
                                EA.Connector connectorvalue = (EA.Connector)connectingelement.Connectors.AddNew("", "");
                                connectorvalue.Stereotype = "deriveReqt";
                                connectorvalue.SupplierID = connectedelement.ElementID;
                                connectorvalue.Direction = "Source -> Destination";
                                connectorvalue.ClientEnd.Navigable = "True";
                                connectorvalue.Update();
                                // Refresh reloads the collection after Update, so a later mapping
                                // from the same element sees this connector in its duplicate
                                // check.
                                connectingelement.Connectors.Refresh();
                                ErrorLogs.ImportLog("Connector Created Between " + connectingelement.ElementGUID + " --> " + connectedelement.ElementGUID);
                            }
                        }
                        catch(Exception e)
                        {
                            // A failure on one mapping is logged, and the loop continues with the
                            // next mapping.
                            ErrorLogs.LogException(e);
                        }
                    }
                }
                // Reference assignment, so dtRequirement and dtCurrentRequirements afterwards
                // refer to the same table object.
                CommonUtilities.dtRequirement = dtCurrentRequirements;
            }
            catch (Exception ex)
            {
                // Any other exception ends the export early. Elements and connectors already
                // updated in EA stay as they are.
                ErrorLogs.LogException(ex);
            }
            // Logged whether or not an exception was caught above.
            ErrorLogs.ImportLog("ExportRequirement From Excel to EA ended --> ExportRequirement");
        }
    }
}
#pragma warning restore CS1591
