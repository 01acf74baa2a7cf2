/*
 * Pushes the rows of one BPMN worksheet into the model repository and its current diagram, in four
 * passes inside a single try block. The first pass creates each element whose GUID is not yet in
 * the repository. It inserts a t_object row with raw SQL, sets a BPMN2.0 stereotype and places a
 * diagram object, creating a missing parent first. The second pass reparents elements and lays
 * them out relative to their parent's diagram object. The third creates or updates connectors from
 * CommonUtilities.lstBPMNConnectedEnds, and the fourth deletes the connectors listed in
 * BPMNRemovedConnectorMap.
 */
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using EA;
using EAWordImporter;

namespace EAWIExcel
{
	public partial class EAWIExcelRIbbon : RibbonBase
	{
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
		/// it's becomes it''s. Null passes through as null, which string concatenation then renders
		/// as empty text.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Any exception stops the remaining rows and passes and goes to ErrorLogs.LogException;
		/// the closing log line is still written afterwards.
		/// </summary>
		private void ExportBPMN()
		{
			ErrorLogs.ImportLog("ExportBPMN From Excel to EA Started --> ExportBPMN");
			try
			{
				// Only rows whose SheetName equals the current worksheet's name are processed; the
				// name is spliced into the DataTable filter expression between single quotes.
				foreach (DataRow dataRow in dtUpdatedRequirements.Select("SheetName = '" +
				                                                         xlBpmnWorksheet.Name +
				                                                         "'"))
				{
					// Rows with an empty GUID are skipped entirely, so they never reach
					// ElementSync.
					if (dataRow[CommonUtilities.BPguid].ToString() != "")
					{
						var element = Session.Repository.GetElementByGuid(dataRow[CommonUtilities.BPguid].ToString());
						// Creation runs only when the GUID is unknown to the repository; existing
						// elements go straight to ElementSync below.
						if (element == null)
						{
							var objectId = 0;
							// ElementTypes maps the sheet's action type to the object type written
							// into t_object, while actionType keeps the raw sheet value for
							// building the stereotype.
							var elementType = CommonUtilities.ElementTypes[dataRow[CommonUtilities.BAction_Type].ToString()];
							var actionType = dataRow[CommonUtilities.BAction_Type].ToString();
							var sqlQuery = new StringBuilder();
							// On non-Oracle repositories the insert leaves Object_ID to the
							// database, and the element is read back by GUID to confirm the row
							// was created.
							if (!isOracle)
							{
								sqlQuery = new StringBuilder();
								sqlQuery.Append(
									"insert into t_object (Name,Object_Type,Package_ID ,ea_guid,Complexity,Backcolor,Fontcolor,Bordercolor,Status,Abstract,GenType) Values ");
								sqlQuery.Append("('" + EscapeSql(dataRow[CommonUtilities.BAction_Name].ToString()) + "','" + EscapeSql(elementType) + "'," +
								                Session.Package.PackageID + ",'" + EscapeSql(dataRow[CommonUtilities.BPguid].ToString()) +
								                "',1,'-1','-1','-1','Proposed',0,'Java')");
								sqlQuery.Append(";");
								Session.Repository.Execute(sqlQuery.ToString());
								element = Session.Repository.GetElementByGuid(dataRow[CommonUtilities.BPguid].ToString());
							}

							// This fallback runs for Oracle, or when the first insert gave no
							// readable element, and writes Object_ID explicitly as one more than
							// the current highest ID.
							if (isOracle || element == null)
							{
								// The inner query sorts IDs in descending order and ROWNUM keeps
								// the first row, so the result is the highest Object_ID; for
								// example 4120 becomes a new ID of 4121.
								string query = "SELECT Object_ID FROM (SELECT Object_ID FROM t_Object ORDER BY Object_ID DESC) WHERE ROWNUM <= 1";
								string xmlsearch = Session.Repository.SQLQuery(query);
								XmlDocument xmlsearch_data = new XmlDocument();
								// SQLQuery returns XML, and loading it into a DataSet exposes the
								// result rows as a table named Row; an empty DataTable stands in
								// when there are none.
								xmlsearch_data.LoadXml(xmlsearch);
								XmlReader xmlsearch_reader = new XmlNodeReader(xmlsearch_data);
								DataSet dataset_xmlsearch = new DataSet();
								dataset_xmlsearch.ReadXml(xmlsearch_reader);
								DataTable dt_xmlsearch = dataset_xmlsearch.Tables.Contains("Row")
																		 ? dataset_xmlsearch.Tables["Row"]
																		 : new DataTable();
								// Rows[0] expects at least one row; on an empty result this throws
								// and the catch block ends the export.
								objectId = Convert.ToInt32(dt_xmlsearch.Rows[0][0]);
								objectId++;
								sqlQuery = new StringBuilder();
								sqlQuery.Append(
									"INSERT into t_object (Object_ID,Name,Object_Type,Package_ID ,ea_guid,Complexity,Backcolor,Fontcolor,Bordercolor,Status,Abstract,GenType) Values ");
								sqlQuery.Append("('" + objectId + "' ,'" + EscapeSql(dataRow[CommonUtilities.BAction_Name].ToString()) + "','" +
								                EscapeSql(elementType) + "'," + Session.Package.PackageID + ",'" +
								                EscapeSql(dataRow[CommonUtilities.BPguid].ToString()) +
								                "',1,'-1','-1','-1','Proposed',0,'Java')");
								sqlQuery.Append(";");
								Session.Repository.Execute(sqlQuery.ToString());
								element = Session.Repository.GetElementByGuid(dataRow[CommonUtilities.BPguid].ToString());
							}

							// A Task row, for example, gets the stereotype "BPMN2.0::Task".
							// Setting PackageID moves the element from Session.Package, where it
							// was inserted, into the diagram's package.
							element.Stereotype = "BPMN2.0::" + actionType;
							element.PackageID = Session.diagram.PackageID;
							element.Update();
							// Reads the diagram's objects ordered by RectBottom ascending; the
							// first row becomes the anchor below which new pools and lanes are
							// stacked.
							string xmlQuery = "select diagObj.Object_ID,diagObj.Diagram_ID ,diagObj.RectBottom from t_diagramobjects diagObj where diagObj.Diagram_ID  = " +
							                  Session.diagram.DiagramID + " ORDER BY diagObj.RectBottom";
							string xmlData = Session.Repository.SQLQuery(xmlQuery);
							XmlDocument xml_data = new XmlDocument();
							xml_data.LoadXml(xmlData);
							XmlReader xml_reader = new XmlNodeReader(xml_data);
							DataSet dataset = new DataSet();
							dataset.ReadXml(xml_reader);
							DataTable dt = dataset.Tables.Contains("Row") ? dataset.Tables["Row"] : new DataTable();
							// When the diagram has no objects yet, the else branch below adds the
							// element with default placement.
							if (dt.Rows.Count > 0)
							{
								int lastElementId = Convert.ToInt32(dt.Rows[0][0]);
								Element lastelement = Session.Repository.GetElementByID(lastElementId);
								DiagramObject lastdiagramObject =
									Session.diagram.GetDiagramObjectByID(lastelement.ElementID, "");
								// The parent column holds an action ID, resolved against rows of
								// the same sheet in fulldtCurrentBPMN; each FirstOrDefault yields
								// null when no such row exists.
								if (dataRow[CommonUtilities.BParent].ToString() != string.Empty)
								{
									string parentID = dataRow[CommonUtilities.BParent].ToString();
									string parentguid = fulldtCurrentBPMN.AsEnumerable()
										.Where(x => x[CommonUtilities.BAction_ID].ToString() == parentID &&
										            x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
										.Select(y => y[CommonUtilities.BPguid].ToString()).FirstOrDefault();
									string parentTypeCat = fulldtCurrentBPMN.AsEnumerable()
										.Where(x => x[CommonUtilities.BAction_ID].ToString() == parentID &&
										            x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
										.Select(y => y[CommonUtilities.BAction_Type].ToString()).FirstOrDefault();
									string parentName = fulldtCurrentBPMN.AsEnumerable()
										.Where(x => x[CommonUtilities.BAction_ID].ToString() == parentID &&
										            x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
										.Select(y => y[CommonUtilities.BAction_Name].ToString()).FirstOrDefault();
									Element parentelement = Session.Repository.GetElementByGuid(parentguid);
									// A parent not yet in the repository is created here with the
									// same two-step insert, so the child can then be placed
									// relative to it.
									if (parentelement == null)
									{
										string parentActionType = fulldtCurrentBPMN.AsEnumerable()
											.Where(x => x[CommonUtilities.BAction_ID].ToString() == parentID &&
											            x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
											.Select(y => y[CommonUtilities.BAction_Type].ToString()).FirstOrDefault();
										if (!isOracle)
										{
											sqlQuery = new StringBuilder();
											sqlQuery.Append(
												"insert into t_object (Name,Object_Type,Package_ID ,ea_guid,Complexity,Backcolor,Fontcolor,Bordercolor,Status,Abstract,GenType) Values ");
											sqlQuery.Append("('" + EscapeSql(parentName) + "','" + EscapeSql(parentTypeCat) +
											                "'," + Session.Package.PackageID + ",'" + EscapeSql(parentguid) +
											                "',1,'-1','-1','-1','Proposed',0,'Java')");
											sqlQuery.Append(";");
											Session.Repository.Execute(sqlQuery.ToString());
											parentelement = Session.Repository.GetElementByGuid(parentguid);
										}

										if (isOracle || parentelement == null)
										{
											// Steps past the ID the fallback gave the child, so
											// when the child took that path with 4121 the parent
											// gets 4122.
											objectId++;
											sqlQuery = new StringBuilder();
											sqlQuery.Append(
												"INSERT into t_object (Object_ID,Name,Object_Type,Package_ID ,ea_guid,Complexity,Backcolor,Fontcolor,Bordercolor,Status,Abstract,GenType) Values ");
											sqlQuery.Append("('" + objectId + "' ,'" + EscapeSql(parentName) +
											                "','" +
											                EscapeSql(parentTypeCat) + "'," + Session.Package.PackageID + ",'" +
											                EscapeSql(parentguid) +
											                "',1,'-1','-1','-1','Proposed',0,'Java')");
											sqlQuery.Append(";");
											Session.Repository.Execute(sqlQuery.ToString());
											parentelement = Session.Repository.GetElementByGuid(parentguid);
										}

										parentelement.Stereotype = "BPMN2.0::" + parentActionType;
										parentelement.PackageID = Session.diagram.PackageID;
										parentelement.Update();
									}

									DiagramObject parentdgobj = Session.diagram.GetDiagramObjectByID(parentelement.ElementID, "");
									// The parent is added to the diagram only if absent. Pool and
									// lane parents get a band 700 wide and 180 high, 50 below the
									// anchor; an anchor bottom of -300 gives top -350, bottom
									// -530, left 55 and right 755.
									if (parentdgobj == null)
									{
										parentdgobj = Session.diagram.DiagramObjects.AddNew("", "");
										if (parentTypeCat == "Pool" || parentTypeCat == "Lane")
										{
											parentdgobj.top = lastdiagramObject.bottom - 50;
											parentdgobj.bottom = parentdgobj.top - 180;
											parentdgobj.left = 55;
											parentdgobj.right = 755;
										}

										parentdgobj.ElementID = parentelement.ElementID;
										parentdgobj.Update();
									}

									DiagramObject dgobj = Session.diagram.GetDiagramObjectByID(element.ElementID, "");
									if (dgobj == null)
									{
										dgobj = Session.diagram.DiagramObjects.AddNew("", "");
									}

									// A lane in a pool shares the pool's top and right edge, is
									// inset 20 from its left, and its bottom is 70 above the
									// pool's; a pool at left 55 and bottom -530 gives left 75 and
									// bottom -460.
									if (parentTypeCat == "Pool" && dataRow[CommonUtilities.BAction_Type].ToString() == "Lane")
									{
										dgobj.top = parentdgobj.top;
										dgobj.left = parentdgobj.left + 20;
										dgobj.bottom = parentdgobj.bottom + 70;
										dgobj.right = parentdgobj.right;
									}

									dgobj.ElementID = element.ElementID;
									dgobj.Update();
								}
								else if (dataRow[CommonUtilities.BAction_Type].ToString() == "Pool" ||
								         dataRow[CommonUtilities.BAction_Type].ToString() == "Lane")
								{
									// A pool or lane without a parent gets the same 700 by 180
									// band, 50 below the anchor object.
									DiagramObject containerDiagram = Session.diagram.DiagramObjects.AddNew("", "");
									containerDiagram.top = lastdiagramObject.bottom - 50;
									containerDiagram.bottom = containerDiagram.top - 180;
									containerDiagram.left = 55;
									containerDiagram.right = 755;
									containerDiagram.ElementID = element.ElementID;
									containerDiagram.Update();
								}
								else
								{
									// Other element types without a parent are added with no
									// explicit coordinates.
									DiagramObject diagramObject = Session.diagram.DiagramObjects.AddNew("", "");
									diagramObject.ElementID = element.ElementID;
									diagramObject.Update();
								}
							}
							else
							{
								DiagramObject diagramObject = Session.diagram.DiagramObjects.AddNew("", "");
								diagramObject.ElementID = element.ElementID;
								diagramObject.Update();
							}
						}

						// Runs for every row with a GUID, whether the element was created above or
						// already existed.
						ElementSync(element, dataRow);
						ErrorLogs.ImportLog(element.Name + " --> Element Reflected");
					}
				}

				// The second pass runs after every element of the sheet exists, so a parent listed
				// after its child can still be linked.
				foreach (DataRow dataRow in dtUpdatedRequirements.Select("SheetName = '" +
				                                                         xlBpmnWorksheet.Name +
				                                                         "'"))
				{
					Element element = Session.Repository.GetElementByGuid(dataRow[CommonUtilities.BPguid].ToString());
					if (element != null)
					{
						DiagramObject dgObj = Session.diagram.GetDiagramObjectByID(element.ElementID, "");
						if (dataRow[CommonUtilities.BParent].ToString() != string.Empty)
						{
							string parentID = dataRow[CommonUtilities.BParent].ToString();
							string parentguid = fulldtCurrentBPMN.AsEnumerable()
								.Where(x => x[CommonUtilities.BAction_ID].ToString() == parentID && x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
								.Select(y => y[CommonUtilities.BPguid].ToString()).FirstOrDefault();

							Element parentelement = Session.Repository.GetElementByGuid(parentguid);


							string ctElemType = fulldtCurrentBPMN.AsEnumerable()
								.Where(x => x[CommonUtilities.BAction_ID].ToString() == parentID && x[CommonUtilities.BSheetName].ToString() == xlBpmnWorksheet.Name)
								.Select(y => y[CommonUtilities.BAction_Type].ToString()).FirstOrDefault();

							// Acts only when the parent exists and is not already the element's
							// parent, so elements already nested keep their position.
							if (parentelement != null && parentelement.ElementID != element.ParentID)
							{
								element.ParentID = parentelement.ElementID;
								element.Update();
								// The layout below reads and writes both diagram objects, so
								// parent and child are both expected to be on the diagram already.
								DiagramObject parentdgobj = Session.diagram.GetDiagramObjectByID(parentelement.ElementID, "");
								DiagramObject dgobj = Session.diagram.GetDiagramObjectByID(element.ElementID, "");

								// An event whose parent is activity-like becomes an ObjectNode
								// through a direct SQL update, and is reloaded by ID to pick up
								// the changed row. It is then drawn as a 30 by 30 box straddling
								// the parent's top-right corner; parent top -100 and right 300
								// give top -115, left 285, bottom -145 and right 315.
								if (dataRow[CommonUtilities.BAction_Type].ToString().Contains("Event"))
								{
									if (ctElemType == "Activity" || ctElemType == "BusinessProcess" ||
										ctElemType == "BPELProcess" || ctElemType == "GlobalTask")
									{
										string uQuery = "Update t_object SET Object_Type='ObjectNode', " + "Stereotype='"
											+ EscapeSql(dataRow[CommonUtilities.BAction_Type].ToString()) + "', " + "ParentID=" + parentelement.ElementID + " WHERE Object_ID=" + element.ElementID;
										Session.Repository.Execute(uQuery);
										element = Session.Repository.GetElementByID(element.ElementID);
										element.Update();
										element.Refresh();
										dgobj.top = parentdgobj.top - 15;
										dgobj.left = parentdgobj.right - 15;
										dgobj.bottom = dgobj.top - 30;
										dgobj.right = dgobj.left + 30;
									}
								}

								// Inside a pool or lane each child type gets a fixed size, placed
								// 100 from the parent's left edge (105 for the process types). An
								// Activity in a lane at top -350, left 75 gets top -399, bottom
								// -459, left 175 and right 285.
								if (ctElemType == "Pool" || ctElemType == "Lane")
								{
									if (dataRow[CommonUtilities.BAction_Type].ToString() == "Activity")
									{
										dgobj.top = parentdgobj.top - 49;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 60;
										dgobj.right = dgobj.left + 110;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString().Contains("Event"))
									{
										dgobj.top = parentdgobj.top - 65;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 30;
										dgobj.right = dgobj.left + 30;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "DataObject")
									{
										dgobj.top = parentdgobj.top - 52;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 50;
										dgobj.right = dgobj.left + 35;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "DataStore")
									{
										dgobj.top = parentdgobj.top - 52;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 50;
										dgobj.right = dgobj.left + 50;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "Gateway")
									{
										dgobj.top = parentdgobj.top - 68;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 42;
										dgobj.right = dgobj.left + 42;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "Message")
									{
										dgobj.top = parentdgobj.top - 72;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 25;
										dgobj.right = dgobj.left + 40;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "BPELProcess")
									{
										dgobj.top = parentdgobj.top - 48;
										dgobj.left = parentdgobj.left + 105;
										dgobj.bottom = dgobj.top - 75;
										dgobj.right = dgobj.left + 135;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "BusinessProcess")
									{
										dgobj.top = parentdgobj.top - 48;
										dgobj.left = parentdgobj.left + 105;
										dgobj.bottom = dgobj.top - 75;
										dgobj.right = dgobj.left + 135;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "GlobalTask")
									{
										dgobj.top = parentdgobj.top - 49;
										dgobj.left = parentdgobj.left + 100;
										dgobj.bottom = dgobj.top - 60;
										dgobj.right = dgobj.left + 110;
									}
									else if (dataRow[CommonUtilities.BAction_Type].ToString() == "Lane")
									{
										dgobj.top = parentdgobj.top;
										dgobj.left = parentdgobj.left + 20;
										dgobj.bottom = parentdgobj.bottom + 70;
										dgobj.right = parentdgobj.right;
									}
								}

								// The ElementID is set again before Update so the diagram object
								// stays bound to this element.
								dgobj.ElementID = element.ElementID;
								dgobj.Update();
							}
						}
					}
				}
				// The third pass reads connectors recorded for this sheet; a null worksheet name
				// is compared as an empty string.
				foreach (var item in CommonUtilities.lstBPMNConnectedEnds.Where(n => n.SheetName == (xlBpmnWorksheet.Name ?? "")))
				{
					Element sourceelement = Session.Repository.GetElementByGuid(item.Source);
					Element targetelement = Session.Repository.GetElementByGuid(item.Target);
					Connector connector = Session.Repository.GetConnectorByGuid(item.ConnGuid);
					// An entry whose source or target does not resolve is skipped without logging.
					if (targetelement != null && sourceelement != null)
					{
						string connTypeColName = item.ConStero;
						string connName = item.ConName;
						// BPMNConnectorTypes maps the sheet's stereotype value to the connector
						// type passed to AddNew.
						string connType = CommonUtilities.BPMNConnectorTypes[connTypeColName];
						if (connector == null)
						{
							// The new connector is added to the source's collection, SupplierID
							// sets the target end, and the stereotype carries the profile prefix.
							connector = sourceelement.Connectors.AddNew(connName, connType);
							connector.SupplierID = targetelement.ElementID;
							connector.Stereotype = "BPMN2.0::" + connTypeColName;
							connector.Update();
							ErrorLogs.ImportLog("Connector Created Between " + sourceelement.ElementGUID + " --> " + targetelement.ElementGUID);
						}
						else
						{
							if (connector.Name != item.ConName)
							{
								connector.Name = item.ConName;
								connector.Update();
							}
							// StereotypeEx is compared without the "BPMN2.0::" prefix, so a stored
							// "BPMN2.0::SequenceFlow" matches a sheet value of SequenceFlow.
							string dConnStr = connector.StereotypeEx;
							if (dConnStr.StartsWith("BPMN2.0::"))
							{
								dConnStr = dConnStr.Replace("BPMN2.0::", string.Empty);
							}

							// On a mismatch the type and the stereotype are each cleared and saved
							// before the new value is set and saved.
							if (dConnStr != item.ConStero)
							{
								connector.Type = "";
								connector.Update();
								connector.Type = connType;
								connector.Update();
								connector.StereotypeEx = "";
								connector.Update();
								connector.Stereotype = "BPMN2.0::" + item.ConStero;
								connector.Update();
							}
							connector.Update();
						}
					}
				}

				// The fourth pass deletes at most one connector per removed-map entry of this
				// sheet, from its source to its target.
				foreach (var item in BPMNRemovedConnectorMap.Where(n => n.SheetName == xlBpmnWorksheet.Name))
				{
					Element delSourceElement = Session.Repository.GetElementByGuid(item.Source);
					Element delTargetElement = Session.Repository.GetElementByGuid(item.Target);
					if (delTargetElement != null && delSourceElement != null)
					{
						// The scan looks for a connector whose client is the source and whose
						// supplier is the target; it stops at the first match, right after
						// deleting it by index.
						for (short connectorIndex = 0; connectorIndex < delSourceElement.Connectors.Count; connectorIndex++)
						{
							Connector connector = delSourceElement.Connectors.GetAt(connectorIndex);
							if (connector.SupplierID == delTargetElement.ElementID && connector.ClientID == delSourceElement.ElementID)
							{
								delSourceElement.Connectors.Delete(connectorIndex);
								ErrorLogs.ImportLog("Removed Connector --> " + delSourceElement.ElementGUID);
								break;
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				// Nothing is rolled back, so rows already inserted or updated by the SQL
				// statements remain in the repository.
				ErrorLogs.LogException(exception);
			}

			ErrorLogs.ImportLog("ExportBPMN From Excel to EA ended --> ExportBPMN");
		}
	}
}
