/*
 * Pushes the BPMN rows edited on one Excel worksheet into the open Enterprise Architect diagram,
 * in four passes over shared tables and lists. The first pass creates repository elements for rows
 * whose GUID the repository does not know. It then rewrites that GUID to the new element's GUID in
 * every table and connector list, places the element on the diagram and syncs its fields. The
 * second pass re-parents elements whose parent changed and lays them out inside the parent. The
 * last two passes create or update connectors and then delete removed ones, relying on the
 * rewritten GUIDs. Any exception is logged and ends the remaining passes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml;
using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;


namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        #region BPMN



        /// <summary>
        /// Needs Session's repository, package and diagram, and xlBpmnWorksheet, set before the
        /// call. It also reads dtUpdatedRequirements, fulldtCurrentBPMN, dtConnectorDelete,
        /// CommonUtilities.lstBPMNConnectedEnds and BPMNRemovedConnectorMap, and several of these
        /// are modified in place.
        /// </summary>
        private void ExportBPMN()
        {
            ErrorLogs.ImportLog("ExportBPMN From Excel to EA Started --> ExportBPMN");
            try
            {
                // The sheet name's single quotes are doubled for DataTable expression syntax, so a
                // sheet named Q'1 becomes the filter SheetName = 'Q''1'.
                var result = dtUpdatedRequirements.Select("SheetName = '" + xlBpmnWorksheet.Name.Replace("'", "''") + "'");

                for (var i = 0; i < result.Length; i++)
                {
                    var row = result[i];
                    // Rows with an empty GUID are skipped entirely here: nothing is created,
                    // placed or synced for them.
                    if (row[CommonUtilities.BPguid].ToString() != "")
                    {
                        // A GUID the repository cannot resolve marks the row as new; a resolved
                        // element skips straight to ElementSync.
                        var e = Session.Repository.GetElementByGuid(row[CommonUtilities.BPguid].ToString());
                        if (e == null)
                        {
                            // The dictionary indexer throws for an action type it has no entry
                            // for, and the catch below then ends the whole export.
                            var eaActionType = CommonUtilities.ElementTypes[row[CommonUtilities.BAction_Type].ToString()];
                            var actionType = row[CommonUtilities.BAction_Type].ToString();
                            e = (EA.Element)Session.Package.Elements.AddNew(row[CommonUtilities.BAction_Name].ToString(), eaActionType);
                            e.Stereotype = "BPMN2.0::" + actionType;
                            // The element is added through Session.Package but is assigned to the
                            // diagram's package, so both must point where the element should live.
                            e.PackageID = Session.diagram.PackageID;
                            e.Update();
                            string actionGUIDtoUpdate = row[CommonUtilities.BPguid].ToString();
                            foreach (DataRow dtRow in dtUpdatedRequirements.Select(CommonUtilities.BPguid + " = '" + actionGUIDtoUpdate + "'"))
                            {

                                // This also rewrites the current row, since row comes from the
                                // same table. ElementSync below and the second pass therefore see
                                // the new GUID.
                                dtRow[CommonUtilities.BPguid] = e.ElementGUID;
                            }
                            foreach (DataRow dtRow in dtConnectorDelete.Select(CommonUtilities.BPguid + " = '" + actionGUIDtoUpdate + "'"))
                            {

                                dtRow[CommonUtilities.BPguid] = e.ElementGUID;
                            }

                            // Updates the master copy of this action, so later rows naming it as
                            // parent, and the second pass, resolve it to the created element.
                            fulldtCurrentBPMN.AsEnumerable().FirstOrDefault(x => x[CommonUtilities.BAction_ID].ToString() ==
                                    row[CommonUtilities.BAction_ID].ToString() && x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)[CommonUtilities.BPguid] = e.ElementGUID;

                            // Connector ends still carry the sheet's GUID; rewriting them lets the
                            // connector pass find this element by GUID.
                            foreach (var lstBPMNConnectedEndsObj in CommonUtilities.lstBPMNConnectedEnds)
                            {
                                if (lstBPMNConnectedEndsObj.Source == actionGUIDtoUpdate)
                                {
                                    lstBPMNConnectedEndsObj.Source = e.ElementGUID;
                                }

                                if (lstBPMNConnectedEndsObj.Target == actionGUIDtoUpdate)
                                {
                                    lstBPMNConnectedEndsObj.Target = e.ElementGUID;
                                }
                            }

                            // Same rewrite for the removal list, so the deletion pass can match
                            // this element as source or target.
                            foreach (var bpmnMapping in BPMNRemovedConnectorMap)
                            {
                                if (bpmnMapping.Source == actionGUIDtoUpdate)
                                {
                                    bpmnMapping.Source = e.ElementGUID;
                                }

                                if (bpmnMapping.Target == actionGUIDtoUpdate)
                                {
                                    bpmnMapping.Target = e.ElementGUID;
                                }
                            }

                            // Lists every object on the diagram, ascending by RectBottom. Because
                            // y decreases downward in this layout (bottom = top - 180), the first
                            // row is the lowest object.
                            string full_quer = "select diagObj.Object_ID,diagObj.Diagram_ID ,diagObj.RectBottom from t_diagramobjects diagObj where diagObj.Diagram_ID  = " + Session.diagram.DiagramID + " ORDER BY diagObj.RectBottom";
                            var plist1 = Session.Repository.SQLQuery(full_quer);
                            XmlDocument doc1 = new XmlDocument();
                            // Repository.SQLQuery returns its result as XML. It is loaded into a
                            // DataSet whose "Row" table holds one DataRow per result row.
                            doc1.LoadXml(plist1);
                            XmlNodeReader nr1 = new XmlNodeReader(doc1);
                            DataSet objDataSet1 = new DataSet();
                            objDataSet1.ReadXml(nr1);
                            // An empty diagram yields no "Row" table; the empty substitute sends
                            // control to the plain placement in the else branch.
                            DataTable objDataTable1 = objDataSet1.Tables.Contains("Row") ? objDataSet1.Tables["Row"] : new DataTable();

                            if (objDataTable1.Rows.Count > 0)
                            {
                                // Column 0 is Object_ID, the element id of the lowest object, used
                                // as the anchor for new pools and lanes.
                                var lastEID = Convert.ToInt32(objDataTable1.Rows[0][0]);
                                var lastele = Session.Repository.GetElementByID(lastEID);
                                var lastdiagele = Session.diagram.GetDiagramObjectByID(lastele.ElementID, "");


                                // A row with a parent gets the parent resolved, created and drawn
                                // if needed, then is drawn itself. The parent link itself
                                // (ParentID) is set only in the second pass.
                                if (row[CommonUtilities.BParent].ToString() != string.Empty)
                                {
                                    var parentId = row[CommonUtilities.BParent].ToString();
                                    var parentAction = fulldtCurrentBPMN.AsEnumerable().FirstOrDefault(x => x[CommonUtilities.BAction_ID].ToString() ==
                                        parentId && x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name);
                                    var parentRow = dtUpdatedRequirements.AsEnumerable().FirstOrDefault(x => x[CommonUtilities.BAction_ID].ToString() ==
                                        parentId && x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name);

                                    // A parent id not found on this sheet leaves the GUID and type
                                    // null.
                                    var parentGUID = parentAction != null ? parentAction[CommonUtilities.BPguid].ToString() : null;
                                    var parentActionType = parentAction != null ? parentAction[CommonUtilities.BAction_Type].ToString() : null;

                                    var parentElement = Session.Repository.GetElementByGuid(parentGUID);
                                    if (parentElement == null)
                                    {
                                        // The parent is created under its own name from the sheet.
                                        parentElement = (EA.Element)Session.Package.Elements.AddNew((parentAction ?? row)[CommonUtilities.BAction_Name].ToString(), parentActionType != null ? CommonUtilities.ElementTypes[parentActionType] : null);
                                        parentElement.Stereotype = "BPMN2.0::" + parentActionType;
                                        parentElement.PackageID = Session.diagram.PackageID;
                                        parentElement.Update();

                                        // Recording the new parent GUID in both tables makes later
                                        // rows with the same parent reuse this element instead of
                                        // creating another.
                                        parentAction[CommonUtilities.BPguid] = parentElement.ElementGUID;
                                        parentRow[CommonUtilities.BPguid] = parentElement.ElementGUID;

                                    }

                                    // The parent is drawn if absent. Only Pool and Lane get
                                    // explicit geometry: 50 units under the lowest object, 180
                                    // tall and spanning x 55 to 755. For example, an anchor bottom
                                    // of -400 gives top -450 and bottom -630.
                                    var parentLaneElementDiag = Session.diagram.GetDiagramObjectByID(parentElement.ElementID, "");
                                    if (parentLaneElementDiag == null)
                                    {
                                        parentLaneElementDiag = Session.diagram.DiagramObjects.AddNew("", "");
                                        if (parentActionType == "Pool" || parentActionType == "Lane")
                                        {
                                            parentLaneElementDiag.top = lastdiagele.bottom - 50;
                                            parentLaneElementDiag.bottom = parentLaneElementDiag.top - 180;
                                            parentLaneElementDiag.left = 55;
                                            parentLaneElementDiag.right = 755;
                                        }
                                        parentLaneElementDiag.ElementID = parentElement.ElementID;
                                        parentLaneElementDiag.Update();

                                    }

                                    var elementDiagramObj = Session.diagram.GetDiagramObjectByID(e.ElementID, "");
                                    if (elementDiagramObj == null)
                                    {
                                        elementDiagramObj = Session.diagram.DiagramObjects.AddNew("", "");
                                    }

                                    // A lane inside a pool shares the pool's top and right edge,
                                    // is indented 20 and ends 70 above the pool's bottom. With a
                                    // pool of -450/-630/55/755, the lane is top -450, bottom -560,
                                    // left 75, right 755.
                                    if (parentActionType == "Pool" && row[CommonUtilities.BAction_Type].ToString() == "Lane")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 20;
                                        elementDiagramObj.bottom = parentLaneElementDiag.bottom + 70;
                                        elementDiagramObj.right = parentLaneElementDiag.right;
                                    }


                                    // Other child types get a diagram object with no coordinates
                                    // set here; the second pass positions them once their parent
                                    // link is set.
                                    elementDiagramObj.ElementID = e.ElementID;
                                    elementDiagramObj.Update();

                                }
                                else if (row[CommonUtilities.BAction_Type].ToString() == "Pool" || row[CommonUtilities.BAction_Type].ToString() == "Lane")
                                {
                                    // A top-level pool or lane uses the same 700 by 180 slot, 50
                                    // below the current lowest object, so successive containers
                                    // stack downward.
                                    EA.DiagramObject containerDiagram = Session.diagram.DiagramObjects.AddNew("", "");
                                    containerDiagram.top = lastdiagele.bottom - 50;
                                    containerDiagram.bottom = containerDiagram.top - 180;
                                    containerDiagram.left = 55;
                                    containerDiagram.right = 755;
                                    containerDiagram.ElementID = e.ElementID;
                                    containerDiagram.Update();

                                }
                                else
                                {
                                    // Any other top-level element is added without coordinates.
                                    EA.DiagramObject containerDiagram = Session.diagram.DiagramObjects.AddNew("", "");
                                    containerDiagram.ElementID = e.ElementID;
                                    containerDiagram.Update();
                                }

                            }
                            else
                            {
                                // Reached when the diagram had no objects, so there is no anchor
                                // to place relative to.
                                EA.DiagramObject containerDiagram = Session.diagram.DiagramObjects.AddNew("", "");
                                containerDiagram.ElementID = e.ElementID;
                                containerDiagram.Update();

                            }



                        }
                        // Runs for every row with a GUID, whether the element was found or just
                        // created.
                        ElementSync(e, row);
                        ErrorLogs.ImportLog(e.Name + " --> Element Reflected");
                    }





                }

                // Re-selects the sheet's rows, which now carry the GUIDs of elements created
                // above.
                foreach (var row in dtUpdatedRequirements.Select("SheetName = '" + xlBpmnWorksheet.Name.Replace("'", "''") + "'"))
                {
                    var currentElement = Session.Repository.GetElementByGuid(row[CommonUtilities.BPguid].ToString());

                    if (currentElement != null)
                    {
                        var eleDiag = Session.diagram.GetDiagramObjectByID(currentElement.ElementID, "");
                        if (row[CommonUtilities.BParent].ToString() != string.Empty)
                        {
                            var parentId = row[CommonUtilities.BParent].ToString();
                            var parentAction = fulldtCurrentBPMN.AsEnumerable().FirstOrDefault(x => x[CommonUtilities.BAction_ID].ToString() ==
                                parentId && x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name);
                            var parentGUID = parentAction != null ? parentAction[CommonUtilities.BPguid].ToString() : null;
                            var parentElement = Session.Repository.GetElementByGuid(parentGUID);
                            var parentActionType = parentAction != null ? parentAction[CommonUtilities.BAction_Type].ToString() : null;
                            // Layout is only touched when the parent changed, so manual positions
                            // of elements that kept their parent are preserved. A parent row that
                            // cannot be resolved leaves parentElement null and the layout as it is.
                            if (parentElement != null && parentElement.ElementID != currentElement.ParentID)
                            {
                                currentElement.ParentID = parentElement.ElementID;
                                currentElement.Update();
                                var parentLaneElementDiag = Session.diagram.GetDiagramObjectByID(parentElement.ElementID, "");
                                var elementDiagramObj = Session.diagram.GetDiagramObjectByID(currentElement.ElementID, "");

                                // An event attached to a task or process becomes a boundary event:
                                // it is retyped to ObjectNode and set as a 30 by 30 square on the
                                // parent's top-right corner. A parent with top -100 and right 300
                                // gives top -115, left 285, bottom -145, right 315, straddling the
                                // right edge.
                                if (row[CommonUtilities.BAction_Type].ToString().Contains("Event"))
                                {
                                    if (parentActionType == "Activity" || parentActionType == "BusinessProcess" || parentActionType == "BPELProcess" || parentActionType == "GlobalTask")
                                    {
                                        currentElement.Type = "ObjectNode";
                                        currentElement.Stereotype = "BPMN2.0::" + row[CommonUtilities.BAction_Type].ToString();
                                        currentElement.ParentID = parentElement.ElementID;
                                        currentElement.Update();
                                        elementDiagramObj.top = parentLaneElementDiag.top - 15;
                                        elementDiagramObj.left = parentLaneElementDiag.right - 15;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 30;
                                        elementDiagramObj.right = elementDiagramObj.left + 30;
                                    }
                                }
                                // Only one of these two blocks can apply, since a parent cannot be
                                // both a task or process type and a Pool or Lane.
                                if (parentActionType == "Pool" || parentActionType == "Lane")
                                {
                                    // Each child type is placed 100 in from the lane's left edge
                                    // (105 for processes) with its own size. The vertical offsets
                                    // keep each shape's centre about 77 to 90 below the lane's
                                    // top; an Activity spans top-49 to top-109.
                                    if (row[CommonUtilities.BAction_Type].ToString() == "Activity")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 49;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 60;
                                        elementDiagramObj.right = elementDiagramObj.left + 110;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString().Contains("Event"))
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 65;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 30;
                                        elementDiagramObj.right = elementDiagramObj.left + 30;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "DataObject")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 52;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 50;
                                        elementDiagramObj.right = elementDiagramObj.left + 35;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "DataStore")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 52;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 50;
                                        elementDiagramObj.right = elementDiagramObj.left + 50;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "Gateway")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 68;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 42;
                                        elementDiagramObj.right = elementDiagramObj.left + 42;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "Message")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 72;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 25;
                                        elementDiagramObj.right = elementDiagramObj.left + 40;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "BPELProcess")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 48;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 105;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 75;
                                        elementDiagramObj.right = elementDiagramObj.left + 135;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "BusinessProcess")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 48;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 105;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 75;
                                        elementDiagramObj.right = elementDiagramObj.left + 135;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "GlobalTask")
                                    {
                                        elementDiagramObj.top = parentLaneElementDiag.top - 49;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 100;
                                        elementDiagramObj.bottom = elementDiagramObj.top - 60;
                                        elementDiagramObj.right = elementDiagramObj.left + 110;
                                    }
                                    else if (row[CommonUtilities.BAction_Type].ToString() == "Lane")
                                    {
                                        // A lane moved into a pool or lane uses the same nested
                                        // geometry as in the first pass.
                                        elementDiagramObj.top = parentLaneElementDiag.top;
                                        elementDiagramObj.left = parentLaneElementDiag.left + 20;
                                        elementDiagramObj.bottom = parentLaneElementDiag.bottom + 70;
                                        elementDiagramObj.right = parentLaneElementDiag.right;
                                    }
                                }
                                // Types not listed above keep their current geometry but are still
                                // re-bound and saved.
                                elementDiagramObj.ElementID = currentElement.ElementID;
                                elementDiagramObj.Update();

                            }


                        }
                    }
                }

                // Connector ends for this sheet are matched by GUID after the first pass rewrote
                // them. A connector is created only when both ends resolve; otherwise it is
                // skipped silently.
                foreach (var connector in CommonUtilities.lstBPMNConnectedEnds?.Where(n => n.SheetName == (xlBpmnWorksheet.Name ?? string.Empty)))
                {
                    var source = Session.Repository.GetElementByGuid(connector.Source);
                    var target = Session.Repository.GetElementByGuid(connector.Target);
                    var eaSyncConnector = Session.Repository.GetConnectorByGuid(connector.ConnGuid);
                    if (target != null && source != null)
                    {
                        var connectorType = connector.ConStero;
                        var connectorName = connector.ConName;
                        // The indexer throws for an unmapped connector stereotype, which ends the
                        // export through the catch below.
                        var eaConnectorType = CommonUtilities.BPMNConnectorTypes[connectorType];
                        if (eaSyncConnector == null)
                        {
                            // A connector added through the source's collection has the source as
                            // its client, so only the supplier needs setting.
                            eaSyncConnector = (EA.Connector)source.Connectors.AddNew(connectorName, eaConnectorType);
                            eaSyncConnector.SupplierID = target.ElementID;
                            eaSyncConnector.Stereotype = "BPMN2.0::" + connectorType;
                            eaSyncConnector.Update();
                            ErrorLogs.ImportLog("Connector Created Between " + source.ElementGUID + " --> " + target.ElementGUID);


                        }
                        else
                        {
                            // For an existing connector only the name and type are compared with
                            // the sheet; its ends are not.
                            if (eaSyncConnector.Name != connector.ConName)
                            {
                                eaSyncConnector.Name = connector.ConName;
                                eaSyncConnector.Update();
                            }

                            // StereotypeEx may carry the BPMN2.0:: prefix; it is stripped so that,
                            // for example, BPMN2.0::SequenceFlow compares equal to SequenceFlow.
                            var tempConType = eaSyncConnector.StereotypeEx;
                            if (tempConType.StartsWith("BPMN2.0::"))
                            {
                                tempConType = tempConType.Replace("BPMN2.0::", string.Empty);
                            }

                            if (tempConType != connector.ConStero)
                            {
                                // Retyping saves after each step: the type is cleared and set,
                                // then the old stereotype list is cleared before the new
                                // stereotype is applied. This keeps the old stereotype from
                                // staying alongside the new one.
                                eaSyncConnector.Type = "";
                                eaSyncConnector.Update();
                                eaSyncConnector.Type = eaConnectorType;
                                eaSyncConnector.Update();
                                eaSyncConnector.StereotypeEx = "";
                                eaSyncConnector.Update();
                                eaSyncConnector.Stereotype = "BPMN2.0::" + connector.ConStero;
                                eaSyncConnector.Update();
                            }

                            eaSyncConnector.Update();
                        }


                    }
                }

                // Each entry in the removal list deletes at most one connector from source to
                // target.
                foreach (var connector in BPMNRemovedConnectorMap?.Where(n => n.SheetName == xlBpmnWorksheet.Name))
                {

                    var source = Session.Repository.GetElementByGuid(connector.Source);
                    var target = Session.Repository.GetElementByGuid(connector.Target);
                    if (target != null && source != null)
                    {
                        for (short ix = 0; ix < source.Connectors.Count; ix++)
                        {
                            EA.Connector tmpConnector = source.Connectors.GetAt(ix);
                            // Only the source-to-target direction matches; a connector drawn from
                            // target to source is left in place.
                            if (tmpConnector.SupplierID == target.ElementID && tmpConnector.ClientID == source.ElementID)
                            {
                                // The break stops the scan right after the delete, so the loop
                                // never continues over indexes shifted by the removal.
                                source.Connectors.Delete(ix);
                                ErrorLogs.ImportLog("Removed Connector --> " + source.ElementGUID);
                                break;
                            }

                        }

                    }
                }



            }
            catch (Exception ex)
            {
                // Changes already written to the repository before the failure remain; only the
                // remaining steps are skipped.
                ErrorLogs.LogException(ex);
            }
            // Logged whether or not an exception occurred.
            ErrorLogs.ImportLog("ExportBPMN From Excel to EA ended --> ExportBPMN");


        }


        #endregion
    }
}
