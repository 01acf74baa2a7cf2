/*
 * Builds the tables behind spreadsheet imports and exports, and manages the profile files that
 * drive them. LoadPredefinedBPMNExcelTable queries the repository for BPMN elements on the current
 * diagram and for their connectors. It flattens them into rows with generated action IDs and
 * merges the result, per worksheet, into the shared fulldtBPMN table; UpdateDataRow supplies the
 * per-connector columns for that flattening. loadDtReqMatrixEAExcel turns the shared dtRequirement
 * rows into a matrix in dtReqMatrix and records each mark in lstConnectedEnds. The profile methods
 * choose their directories from Session.currentImport, so that value must be set before any of
 * them is called; the rest are small helpers for cross-reference XML, Excel process IDs, list
 * conversion and opening a browser.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2013.Word;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Web;

namespace EAWordImporter
{
    public static partial class CommonUtilities
    {
        /// <summary>
        /// Returns the flattened BPMN table for one worksheet name and, as a side effect, replaces
        /// that worksheet's rows in fulldtBPMN. Any exception is logged and an empty table is
        /// returned, while dtBPMN and fulldtBPMN keep whatever state they had reached before the
        /// failure.
        /// </summary>
        public static DataTable LoadPredefinedBPMNExcelTable(string xlBpmnWorksheet)
        {
            ErrorLogs.ImportLog("Data Collection From EA Started --> LoadPredefinedBPMNExcelTable");

            try
            {
                // The static dtBPMN is replaced on every call, so after this line the field no
                // longer refers to a table returned by an earlier call.
                dtBPMN = new DataTable();
                List<Swimlanes> swimlanes = new List<Swimlanes>();
                List<string> itemsids = new List<string>();
                string str = string.Empty;

                // Only named objects placed on the current session diagram are selected. Each
                // stereotype in elementLists is accepted both with and without the BPMN2.0::
                // prefix, so elements stored either way are found.
                string bpmnSql = "select obj.Object_ID ,obj.ea_guid as BGUID ,obj.Name as ActionName , obj.Stereotype as ActionType, " +
                    " obj.ParentID  from t_object " +
                    " obj inner join t_diagramobjects diagobj on obj.Object_ID = diagobj.Object_ID where obj.Stereotype in ('BPMN2.0::" + string.Join("','BPMN2.0::", elementLists) + "','" +
                    string.Join("','", elementLists) + "') and (obj.Name is NOT NULL) and diagobj.Diagram_ID in (" + Session.diagram.DiagramID.ToString() + ")";

                // The repository returns the result set as XML text. The prefix is stripped from
                // that text so every ActionType holds the bare stereotype, which the Pool and Lane
                // test below relies on.
                str = Session.Repository.SQLQuery(bpmnSql);
                string oldStringValue = "BPMN2.0::";
                if (str.Contains(oldStringValue))
                {
                    str = Regex.Replace(str, "BPMN2.0::", string.Empty);
                }

                // The XML text is loaded into a DataSet whose Row table, if present, becomes the
                // working BPMN table.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(str);

                XmlNodeReader xmlReader = new XmlNodeReader(xmlDoc);
                DataSet ds = new DataSet();
                ds.ReadXml(xmlReader);

                // With no Row table an empty table is used, and the whole connector stage below is
                // skipped.
                if (ds.Tables.Contains("Row"))
                    dtBPMN = ds.Tables["Row"];
                else
                    dtBPMN = new DataTable();

                if (dtBPMN.Columns.Contains("BGUID"))
                {
                    // The GUID column takes the name held in BPguid, so the target lookup and the
                    // final column ordering can find it under that name.
                    dtBPMN.Columns["BGUID"].ColumnName = BPguid;
                }

                // Connector lookup, ID generation and column layout run only when elements were
                // found; an empty table goes straight to the cleanup and merge steps.
                if (dtBPMN.Rows.Count > 0)
                {
                    // Convert Datatable into List
                    itemsids = dtBPMN.AsEnumerable().Select(x => x["Object_ID"].ToString()).ToList();
                    // Connectors are fetched only when both their start and end objects are among
                    // the selected diagram elements and their stereotype is in connectorList,
                    // again with or without the prefix. The object IDs are joined unquoted into
                    // both IN clauses.
                    var connectorquery = "select o.Object_ID,c.Stereotype as ConnectorType ,c.End_Object_ID as TargetID," +
                        "c.Name as ConnectorName from ((t_object o inner join t_connector c on c.Start_Object_ID = o.Object_ID) inner join t_object ob on ob.Object_ID = c.End_Object_ID) where o.Object_ID in (" +
                        string.Join(",", itemsids) + ") and  ob.Object_ID in (" + string.Join(",", itemsids) + ") and (c.Stereotype in ('BPMN2.0::" + string.Join("','BPMN2.0::", connectorList) + "" +
                        "','" + string.Join("','", connectorList) + "')) ";

                    str = Session.Repository.SQLQuery(connectorquery);

                    // The connector XML is normalised as text before parsing: this attribute pair
                    // and the stereotype prefix are removed, and the data association variants are
                    // rewritten.
                    const string toRemoveValue = "xmlns:dt=\"urn:schemas-microsoft-com:datatypes\" dt:dt=\"bin.base64\"";

                    if (str.Contains(toRemoveValue))
                    {
                        str = Regex.Replace(str, toRemoveValue, string.Empty);
                    }
                    oldStringValue = "BPMN2.0::";
                    if (str.Contains(oldStringValue))
                    {
                        str = Regex.Replace(str, oldStringValue, "");
                    }

                    // Input and output data associations are both renamed to DataAssociation, so
                    // downstream the two directions share one connector type.
                    if (str.Contains("DataInputAssociation"))
                    {
                        str = Regex.Replace(str, "DataInputAssociation", "DataAssociation");
                    }
                    if (str.Contains("DataOutputAssociation"))
                    {
                        str = Regex.Replace(str, "DataOutputAssociation", "DataAssociation");
                    }

                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(str);

                    xmlReader = new XmlNodeReader(xmlDoc);
                    ds = new DataSet();
                    ds.ReadXml(xmlReader);

                    // dt holds one row per connector, keyed by its source Object_ID and carrying
                    // its TargetID.
                    DataTable dt = new DataTable();

                    if (ds.Tables.Contains("Row"))
                        dt = ds.Tables["Row"];
                    else
                        dt = new DataTable();

                    // Start - DataTable check for Action_ID
                    if (!dtBPMN.Columns.Contains(BAction_ID))
                    {
                        // Action IDs are generated only when the column is new. If the XML already
                        // supplied the column, no IDs are assigned and no swimlanes are collected
                        // for reordering.
                        dtBPMN.Columns.Add(BAction_ID);
                        int actionCount = 0;

                        for (int i = 0; i < dtBPMN.Rows.Count; i++)
                        {
                            DataRow dr = dtBPMN.Rows[i];
                            // Pool and Lane rows are set aside with their positions and take no E
                            // number, so the action numbering counts only the other elements.
                            if (dr["ActionType"].ToString() == "Pool" || dr["ActionType"].ToString() == "Lane")
                            {
                                swimlanes.Add(new Swimlanes() { arryaItems = dtBPMN.Rows[i].ItemArray, rowIndex = i });
                                continue;
                            }
                            // Example: rows Task, Pool, Gateway get E100, nothing yet, E101.
                            dr[BAction_ID] = "E" + (100 + actionCount).ToString();
                            actionCount++;
                        }
                    }

                    // Each set-aside swimlane row is moved to the top in its original order and
                    // numbered SL100, SL101 and so on. Positions were recorded in ascending order,
                    // and each row moves to a position at or before its old one, so the rows below
                    // it keep their indices and later recorded positions stay valid. Example:
                    // Task, Pool, Lane becomes Pool SL100, Lane SL101, Task E100.
                    int swipCount = 0;
                    foreach (var item in swimlanes)
                    {
                        DataRow dr = dtBPMN.Rows[item.rowIndex];
                        dtBPMN.Rows.Remove(dr);
                        DataRow newdr = dtBPMN.NewRow();
                        newdr.ItemArray = (object[])item.arryaItems;
                        dtBPMN.Rows.InsertAt(newdr, swipCount);
                        newdr[BAction_ID] = "SL" + (100 + swipCount).ToString();
                        swipCount++;
                    }

                    // End - DataTable check for Action_ID
                    if (!dtBPMN.Columns.Contains(BNext_Action_IDs))
                    {
                        // These columns are added empty so that UpdateDataRow and the parent and
                        // sheet steps can write to them on every row.
                        dtBPMN.Columns.Add(BNext_Action_IDs);
                    }
                    if (!dtBPMN.Columns.Contains(BTarget))
                    {
                        dtBPMN.Columns.Add(BTarget);
                    }
                    // Start - DataTable check for Next_Action_ID

                    if (!dtBPMN.Columns.Contains("ConnectorName"))
                    {
                        dtBPMN.Columns.Add("ConnectorName");
                    }
                    if (!dtBPMN.Columns.Contains("ConnectorType"))
                    {
                        dtBPMN.Columns.Add("ConnectorType");
                    }
                    if (!dtBPMN.Columns.Contains(BParent))
                    {
                        dtBPMN.Columns.Add(BParent);
                    }
                    if (!dtBPMN.Columns.Contains(BSheetName))
                    {
                        dtBPMN.Columns.Add(BSheetName);
                    }
                    // Each connector row is given the Action ID and the GUID of its target
                    // element, found by matching TargetID against the element table's Object_ID; a
                    // target with no match gets empty strings. This happens only when neither
                    // column came from the connector XML.
                    if (!dt.Columns.Contains(BNext_Action_IDs) && !dt.Columns.Contains(BTarget))
                    {
                        dt.Columns.Add(BNext_Action_IDs);
                        dt.Columns.Add(BTarget);
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            DataRow dr = dt.Rows[i];
                            var nextaction = "";
                            var nextactionobj = dtBPMN.AsEnumerable().FirstOrDefault(row => row.Field<string>("Object_ID") == dr["TargetID"].ToString());
                            if (nextactionobj != null)
                            {
                                nextaction = nextactionobj[BAction_ID].ToString();
                            }

                            dr[BNext_Action_IDs] = nextaction;

                            var destguid = "";
                            // Same search as above, this time copying the target element's GUID
                            // into the target column.
                            var destactionobj = dtBPMN.AsEnumerable().FirstOrDefault(row => row.Field<string>("Object_ID") == dr["TargetID"].ToString());
                            if (destactionobj != null)
                            {
                                destguid = destactionobj[BPguid].ToString();
                            }

                            dr[BTarget] = destguid;
                        }
                    }

                    // End - DataTable check for Next_Action_ID
                    for (int i = 0; i < dtBPMN.Rows.Count; i++)
                    {
                        // The loop bound is re-read on each pass, so rows inserted below the
                        // current one are visited too and receive their parent and sheet values.
                        DataRow drBPMN = dtBPMN.Rows[i];

                        if (dt.Rows.Count > 0)
                        {
                            // Only rows without a next action are expanded. On a freshly built
                            // table every row starts empty here, while a copy inserted below
                            // carries the next action copied from its connector.
                            if (drBPMN[BNext_Action_IDs].ToString() == "")
                            {
                                // The quoted filter selects every connector whose source is this
                                // element.
                                DataRow[] drNew = dt.Select("Object_ID = '" + drBPMN["Object_ID"].ToString() + "'");
                                if (drNew.Count() > 0)
                                {
                                    for (int m = 0; m < drNew.Count(); m++)
                                    {
                                        DataRow cDrNew = drNew[m];

                                        // The first connector fills this row in place; each
                                        // further connector gets a full copy of the row with its
                                        // own connector values. Every copy is inserted directly
                                        // below the original, so the later connectors end up in
                                        // reverse order. Example: a gateway with connectors to
                                        // E105, E106 and E107 becomes rows naming E105, E107 and
                                        // E106, all sharing one GUID and Action ID.
                                        if (m == 0)
                                            UpdateDataRow(cDrNew, drBPMN);
                                        else
                                        {
                                            DataRow newBpmnDr = dtBPMN.NewRow();
                                            newBpmnDr.ItemArray = drBPMN.ItemArray;
                                            UpdateDataRow(cDrNew, newBpmnDr);

                                            dtBPMN.Rows.InsertAt(newBpmnDr, i + 1);
                                        }
                                    }
                                }
                            }
                        }
                        var parentobj = "";
                        // ParentID is translated to the parent element's generated Action ID, so
                        // an element inside a lane points at that lane's SL number. An unknown
                        // parent stores null instead of an empty string.
                        var parentactionobj = dtBPMN.AsEnumerable().FirstOrDefault(row => row.Field<string>("Object_ID") == drBPMN["ParentID"].ToString());
                        if (parentactionobj != null)
                        {
                            parentobj = parentactionobj[BAction_ID].ToString();
                        }
                        drBPMN[BParent] = parentobj == string.Empty ? null : parentobj;
                        // Every row, copies included, is stamped with the worksheet name, which
                        // the merge below uses to replace this worksheet's earlier rows.
                        drBPMN[BSheetName] = xlBpmnWorksheet;
                    }

                    // The working column names are swapped for the configured output names only
                    // after UpdateDataRow has run, because it writes ConnectorName and
                    // ConnectorType by those literal names.
                    if (dtBPMN.Columns.Contains("ActionName"))
                    {
                        dtBPMN.Columns["ActionName"].ColumnName = BAction_Name;
                    }
                    if (dtBPMN.Columns.Contains("ActionType"))
                    {
                        dtBPMN.Columns["ActionType"].ColumnName = BAction_Type;
                    }
                    if (dtBPMN.Columns.Contains("ConnectorName"))
                    {
                        dtBPMN.Columns["ConnectorName"].ColumnName = BConnector_Names;
                    }
                    if (dtBPMN.Columns.Contains("ConnectorType"))
                    {
                        dtBPMN.Columns["ConnectorType"].ColumnName = BConnector_Types;
                    }
                    // Fixes the first eight columns in the order GUID, Action ID, name, type, next
                    // action IDs, connector names, connector types, parent; any remaining columns
                    // follow.
                    dtBPMN.Columns[BPguid].SetOrdinal(0);
                    dtBPMN.Columns[BAction_ID].SetOrdinal(1);
                    dtBPMN.Columns[BAction_Name].SetOrdinal(2);
                    dtBPMN.Columns[BAction_Type].SetOrdinal(3);
                    dtBPMN.Columns[BNext_Action_IDs].SetOrdinal(4);
                    dtBPMN.Columns[BConnector_Names].SetOrdinal(5);
                    dtBPMN.Columns[BConnector_Types].SetOrdinal(6);
                    dtBPMN.Columns[BParent].SetOrdinal(7);
                }

                // Relations and constraints are cleared first because ADO.NET refuses to remove a
                // column that takes part in either, and the ID columns removed next may do so.
                dtBPMN.ParentRelations.Clear();
                dtBPMN.Constraints.Clear();
                if (dtBPMN.Columns.Contains("Data_Id"))
                {
                    dtBPMN.Columns.Remove("Data_Id");
                }
                // Object_ID and ParentID were needed only for matching rows and are dropped from
                // the output.
                if (dtBPMN.Columns.Contains("Object_ID"))
                {
                    dtBPMN.Columns.Remove("Object_ID");
                }
                if (dtBPMN.Columns.Contains("ParentID"))
                {
                    dtBPMN.Columns.Remove("ParentID");
                }
                if (dtBPMN.Columns.Count > 0)
                {
                    // After the element rows, appends a row that carries only the worksheet name.
                    DataRow sheetdr = dtBPMN.NewRow();
                    sheetdr[BSheetName] = xlBpmnWorksheet;
                    dtBPMN.Rows.Add(sheetdr);
                }

                // fulldtBPMN gets its column set from emptyFullBPMNTable only on first use.
                if (fulldtBPMN.Columns.Count == 0)
                {
                    var columNames = emptyFullBPMNTable();
                    foreach (var name in columNames)
                    {
                        fulldtBPMN.Columns.Add(name);
                    }
                }

                // Rows merged earlier for this worksheet are marked deleted, so reloading a
                // worksheet replaces its rows instead of duplicating them. Single quotes are
                // doubled for the filter, so a sheet named Order's Flow becomes the literal
                // 'Order''s Flow'.
                DataRow[] rowToDelete = fulldtBPMN.Select(" [SheetName] = '" + (xlBpmnWorksheet ?? string.Empty).Replace("'", "''") + "' ");
                foreach (var row in rowToDelete)
                {
                    row.Delete();
                }

                // Merge adds this worksheet's rows to fulldtBPMN, while the method returns dtBPMN
                // itself, which holds only this worksheet.
                fulldtBPMN.Merge(dtBPMN);
                ErrorLogs.ImportLog("Datatable Created with rows - " + dtBPMN.Rows.Count.ToString() + " and columns - "
                    + dtBPMN.Columns.Count.ToString() + ".\n \t\t\tData Collection From EA ended --> LoadPredefinedBPMNExcelTable");
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return new DataTable();
            }
            return dtBPMN;
        }

        /// <summary>
        /// Copies the four per-connector values from a connector row onto a BPMN row. The source
        /// needs ConnectorName, ConnectorType and the next-action and target columns. The target is
        /// written by the literal names ConnectorName and ConnectorType, so this must run before
        /// those columns are renamed.
        /// </summary>
        public static void UpdateDataRow(DataRow source, DataRow target)
        {
            target["ConnectorName"] = source["ConnectorName"] == (object)string.Empty ? null : source["ConnectorName"];
            target["ConnectorType"] = source["ConnectorType"] == (object)string.Empty ? null : source["ConnectorType"];
            target[BNext_Action_IDs] = source[BNext_Action_IDs] == (object)string.Empty ? null : source[BNext_Action_IDs];
            target[BTarget] = source[BTarget] == (object)string.Empty ? null : source[BTarget];
        }

        /// <summary>
        /// Fills dtReqMatrix from dtRequirement in two passes. The first makes one column per
        /// requirement GUID; the second walks the requirement rows and marks an X wherever a row's
        /// CDGuid names one of those columns, adding each mark to lstConnectedEnds. Exceptions are
        /// logged, and both tables stay as far as they had been filled.
        /// </summary>
        public static void loadDtReqMatrixEAExcel()
        {
            try
            {
                #region Req Matrix Header Preparation

                foreach (DataRow drRequirement in dtRequirement.Rows)
                {
                    // A GUID is skipped when it is empty or equals a column name of dtRequirement
                    // itself; a duplicate GUID produces one column.
                    if (!string.IsNullOrEmpty(drRequirement[CRGuid].ToString()) && !dtRequirement.Columns.Contains(drRequirement[CRGuid].ToString()))
                    {
                        if (!dtReqMatrix.Columns.Contains(drRequirement[CRGuid].ToString())) dtReqMatrix.Columns.Add(drRequirement[CRGuid].ToString());
                        // The first matrix row is added empty, once, ahead of all data rows.
                        if (dtReqMatrix.Rows.Count == 0) dtReqMatrix.Rows.Add(new object[] { });
                    }
                }

                #endregion Req Matrix Header Preparation

                #region Req Matrix Data Preperation

                // The tracked requirement row and its matrix row start as fresh detached rows.
                // They record which matrix row receives marks while consecutive requirement rows
                // share a GUID.
                DataRow dtRequirementRow = dtRequirement.NewRow(), dtReqMatrixRow = dtReqMatrix.NewRow();

                foreach (DataRow drRequirement in dtRequirement.Rows)
                {
                    // A row with the same CRGuid as the tracked one adds its mark to the tracked
                    // matrix row. The links of one requirement therefore land on one row only when
                    // its rows are adjacent in dtRequirement.
                    if (dtRequirementRow[CRGuid].ToString() == drRequirement[CRGuid].ToString())
                    {
                        if (!string.IsNullOrEmpty(drRequirement[CDGuid].ToString()))
                        {
                            if (dtReqMatrix.Columns.Contains(drRequirement[CDGuid].ToString()))
                            {
                                dtReqMatrixRow[drRequirement[CDGuid].ToString()] = "X";
                                lstConnectedEnds.Add(new RMatrixMapping()
                                {
                                    Source = drRequirement[CRGuid].ToString(),
                                    Target = drRequirement[CDGuid].ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        // A new CRGuid starts a new matrix row. Example: rows (R1,R2), (R1,R3),
                        // (R2,R1), with R1 to R3 as columns, give one row marked under R2 and R3,
                        // then a row marked under R1.
                        if (!string.IsNullOrEmpty(drRequirement[CDGuid].ToString()))
                        {
                            // When CDGuid is not a matrix column the row adds nothing and the
                            // tracked requirement does not change, so a later row with the
                            // previous GUID still marks the previous matrix row.
                            if (dtReqMatrix.Columns.Contains(drRequirement[CDGuid].ToString()))
                            {
                                var drMatrix = dtReqMatrix.NewRow();
                                drMatrix[drRequirement[CDGuid].ToString()] = "X";
                                dtReqMatrix.Rows.Add(drMatrix);
                                dtRequirementRow = drRequirement;
                                dtReqMatrixRow = drMatrix;
                                lstConnectedEnds.Add(new RMatrixMapping()
                                {
                                    Source = drRequirement[CRGuid].ToString(),
                                    Target = drRequirement[CDGuid].ToString()
                                });
                            }
                        }
                        else
                        {
                            // A requirement without a CDGuid still gets its own blank matrix row
                            // and becomes the tracked requirement.
                            var drMatrix = dtReqMatrix.NewRow();
                            dtReqMatrix.Rows.Add(drMatrix);
                            dtRequirementRow = drRequirement;
                            dtReqMatrixRow = drMatrix;
                        }
                    }
                }
                #endregion Req Matrix Data Preperation
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the cross-reference record named by Session.XrefAddinName, sets Session.XID to its
        /// XrefID, and returns its Description wrapped in a Root element as an XML document string.
        /// An empty query result returns an empty string and leaves Session.XID unchanged; an empty
        /// description returns an empty string and also clears Session.XID.
        /// </summary>
        public static string GetXmlFromXref()
        {
            var xrefxml = "";
            var Description = "DESCRIPTION";
            var XID = "XREFID";
            // Single quotes in the add-in name are doubled, so a name containing an apostrophe
            // stays one SQL literal.
            var result = Session.Repository.SQLQuery("select t_xref.XrefID as XREFID, t_xref.Description as DESCRIPTION from t_xref where t_xref.Name='" + (Session.XrefAddinName ?? string.Empty).Replace("'", "''") + "'");

            if (!string.IsNullOrEmpty(result))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);

                var rows = xmlDoc.SelectNodes("//Row");
                // When several rows match, each overwrites the values, so the last row's
                // description and ID are kept.
                foreach (XmlNode node in rows)
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        if (node1.Name.ToUpper() == Description)
                        {
                            // Asterisks in the stored description are turned back into apostrophes
                            // before wrapping.
                            xrefxml = node1.InnerText.Replace("*", "'");
                        }
                        if (node1.Name.ToUpper() == XID)
                        {
                            Session.XID = node1.InnerText;
                        }
                    }
                }

                if (xrefxml == "")
                {
                    Session.XID = "";
                    return "";
                }

                // The description is inserted without escaping, so it must itself be well-formed
                // XML content for the returned document to parse.
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"windows-1252\"?>");
                sb.Append("<Root>");
                sb.Append("" + xrefxml + "");
                sb.Append("</Root>");

                return sb.ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// Returns the ID of the process that owns the Excel instance's main window, read through
        /// the Win32 GetWindowThreadProcessId call on its Hwnd.
        /// </summary>
        public static int GetExcelProcess(Microsoft.Office.Interop.Excel.Application excelApp)
        {
            int id;

            GetWindowThreadProcessId(excelApp.Hwnd, out id);

            return id;
        }

        /// <summary>
        /// Returns one column's values as strings, row by row, optionally preceded by an empty
        /// entry. Example: rows A and B give "", "A", "B"; a DBNull cell becomes "".
        /// </summary>
        public static List<string> DataTableColumnToList(DataTable dt, int ColumnIndex = 0, bool InsertFirstColumnEmpty = true)
        {
            var values = new List<string>();
            if (InsertFirstColumnEmpty)
            {
                values.Add("");
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                values.Add(dt.Rows[i][ColumnIndex].ToString());
            }
            return values;
        }

        /// <summary>
        /// Anything not starting with "https" is treated as a local path and opened as an encoded
        /// file URL with forward slashes. The browser is chosen from the user's default http handler, with Internet
        /// Explorer used when none is recognised.
        /// </summary>
        public static void LaunchBrowser(string url)
        {
            try
            {
                if (!url.StartsWith("https"))
                {
                    url = "file:///" + HttpUtility.UrlPathEncode(url.Replace('\\', '/'));
                }
                string browserPath = "iexplore.exe";

                // The ProgId under the http UserChoice key names the default browser; a missing
                // key or value leaves Internet Explorer selected.
                using (RegistryKey userChoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
                {
                    if (userChoiceKey != null)
                    {
                        object progIdValue = userChoiceKey.GetValue("Progid");
                        if (progIdValue != null)
                        {
                            // Names are matched as substrings of the lower-cased ProgId in this
                            // order, so the first name found wins.
                            if (progIdValue.ToString().ToLower().Contains("chrome"))
                                browserPath = "chrome.exe";
                            else if (progIdValue.ToString().ToLower().Contains("firefox"))
                                browserPath = "firefox.exe";
                            else if (progIdValue.ToString().ToLower().Contains("safari"))
                                browserPath = "safari.exe";
                            else if (progIdValue.ToString().ToLower().Contains("opera"))
                            {
                                var user = Environment.UserName;
                                // Opera is started from a per-user launcher path built from the
                                // current user name, not by executable name.
                                browserPath = "C:\\Users\\" + user + "\\AppData\\Local\\Programs\\Opera\\launcher.exe";
                            }
                            else if (progIdValue.ToString().ToLower().Contains("edge"))
                                browserPath = "msedge.exe";
                        }
                    }
                }

                // Start the browser process with the specified URL
                Process.Start(new ProcessStartInfo(browserPath, url));
            }
            catch (Exception)
            {
                // Any failure, such as a browser executable that cannot be started, falls back to
                // handing the URL to the shell, which opens it with its registered handler.
                Process.Start(url);
            }
        }

        /// <summary>
        /// Writes the profile content to the directory paired with the current import type and
        /// returns WriteFile's result. Excel and Excel connector imports share UEProfileDirPath;
        /// any other import type writes nothing and returns false.
        /// </summary>
        public static bool CreateProfile(string ProfileName, string ProfileContent)
        {
            if (Session.currentImport == Globals.ImportType.itExcel)
                return FileSystem.WriteFile(Globals.UEProfileDirPath + ProfileName + Globals.ProfileFileExtension, ProfileContent, false, true);
            else if (Session.currentImport == Globals.ImportType.itWord)
                return FileSystem.WriteFile(Globals.UWProfileDirPath + ProfileName + Globals.ProfileFileExtension, ProfileContent, false, true);
            else if (Session.currentImport == Globals.ImportType.itExpexcel)
                return FileSystem.WriteFile(Globals.ExpexcelProfileDirPath + ProfileName + Globals.ProfileFileExtension, ProfileContent, false, true);
            else if (Session.currentImport == Globals.ImportType.itVisio)
                return FileSystem.WriteFile(Globals.VisioProfileDirPath + ProfileName + Globals.ProfileFileExtension, ProfileContent, false, true);
            else if (Session.currentImport == Globals.ImportType.itExcelConnector)
                return FileSystem.WriteFile(Globals.UEProfileDirPath + ProfileName + Globals.ProfileFileExtension, ProfileContent, false, true);
            else
                return false;
        }

        /// <summary>
        /// Builds a table of ProfileName, ProfileDesc and ProfileType for the profiles visible to
        /// the current import type. Directories are created first, so the listing below does not
        /// meet a missing folder. Files ending in ProfileFileExtension are then read from up to two
        /// directories and filtered by the type and profileType stored in each.
        /// </summary>
        public static DataTable GetProfilesList(bool IncludeEmptyRow = true, bool IncludeSystemProfile = false)
        {
            if (Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector)
            {
                if (!Directory.Exists(Globals.EProfileDirPath)) Directory.CreateDirectory(Globals.EProfileDirPath);
                if (!Directory.Exists(Globals.UEProfileDirPath)) Directory.CreateDirectory(Globals.UEProfileDirPath);
                if (!Directory.Exists(Globals.ETmpDirPath)) Directory.CreateDirectory(Globals.ETmpDirPath);
            }
            else if (Session.currentImport == Globals.ImportType.itWord)
            {
                if (!Directory.Exists(Globals.WProfileDirPath)) Directory.CreateDirectory(Globals.WProfileDirPath);
                if (!Directory.Exists(Globals.UWProfileDirPath)) Directory.CreateDirectory(Globals.UWProfileDirPath);
                if (!Directory.Exists(Globals.WTmpDirPath)) Directory.CreateDirectory(Globals.WTmpDirPath);
            }
            else if (Session.currentImport == Globals.ImportType.itExpexcel)
            {
                if (!Directory.Exists(Globals.EEProfileDirPath)) Directory.CreateDirectory(Globals.EEProfileDirPath);
                if (!Directory.Exists(Globals.ExpexcelProfileDirPath)) Directory.CreateDirectory(Globals.ExpexcelProfileDirPath);
                if (!Directory.Exists(Globals.ExpexcelTmpDirPath)) Directory.CreateDirectory(Globals.ExpexcelTmpDirPath);
            }
            else if (Session.currentImport == Globals.ImportType.itVisio)
            {
                if (!Directory.Exists(Globals.VisioProfileDirPath)) Directory.CreateDirectory(Globals.VisioProfileDirPath);
                if (!Directory.Exists(Globals.VisioTmpDirPath)) Directory.CreateDirectory(Globals.VisioTmpDirPath);
            }

            string[] fileEntries = new string[] { };

            DataTable dt = new DataTable();
            dt.Columns.Add("ProfileName");
            dt.Columns.Add("ProfileDesc");
            dt.Columns.Add("ProfileType");

            // For Excel, Excel connector, export and Word imports, the first directory's files are
            // listed before the second's; Visio reads a single directory.
            if (Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector)
            {
                fileEntries = Directory.GetFiles(Globals.EProfileDirPath, "*" + Globals.ProfileFileExtension);

                var epfileEntries = Directory.GetFiles(Globals.UEProfileDirPath, "*" + Globals.ProfileFileExtension);

                fileEntries = fileEntries.Concat(epfileEntries).ToArray();
            }
            else if (Session.currentImport == Globals.ImportType.itExpexcel)
            {
                fileEntries = Directory.GetFiles(Globals.EEProfileDirPath, "*" + Globals.ProfileFileExtension);

                var epfileEntries = Directory.GetFiles(Globals.ExpexcelProfileDirPath, "*" + Globals.ProfileFileExtension);

                fileEntries = fileEntries.Concat(epfileEntries).ToArray();
            }
            else if (Session.currentImport == Globals.ImportType.itVisio)
                fileEntries = Directory.GetFiles(Globals.VisioProfileDirPath, "*" + Globals.ProfileFileExtension);
            else if (Session.currentImport == Globals.ImportType.itWord)
            {
                fileEntries = Directory.GetFiles(Globals.WProfileDirPath, "*" + Globals.ProfileFileExtension);

                var epfileEntries = Directory.GetFiles(Globals.UWProfileDirPath, "*" + Globals.ProfileFileExtension);

                fileEntries = fileEntries.Concat(epfileEntries).ToArray();
            }

            for (int i = 0; i < fileEntries.Length; i++)
            {
                // The profile name is the file name with the extension text removed, and it is
                // also the key GetProfileMetaDeta uses to find the file again.
                var pName = new FileInfo(fileEntries[i]).Name.Replace(Globals.ProfileFileExtension, "");
                try
                {
                    string type = string.Empty;
                    string desc = string.Empty;
                    string pType = string.Empty;

                    // GetProfileMetaDeta looks in the first directory before the second, so a name
                    // present in both is read from the first directory each time it is listed.
                    var profileContent = GetProfileMetaDeta(pName);

                    if (Session.currentImport == Globals.ImportType.itExpexcel)
                    {
                        var fp = new EAExportProfile();
                        // Only the first entry parsed from the content is used. Export imports
                        // parse it with EAExportProfile, and every other import type uses
                        // EAWIProfile.
                        var readprofile = fp.Read(profileContent).Select(pro => pro).FirstOrDefault();
                        type = readprofile.type;
                        desc = readprofile.description;
                        pType = readprofile.profileType;
                    }
                    else
                    {
                        var fp = new EAWIProfile();
                        var readprofile = fp.Read(profileContent).Select(pro => pro).FirstOrDefault();
                        type = readprofile.type;
                        desc = readprofile.description;
                        pType = readprofile.profileType;
                    }

                    // Types 1 and 3 are listed only when IncludeSystemProfile is true, types 2 and
                    // 4 always, and any other type never. Both branches apply the same profileType
                    // filter.
                    if (type == "1" || type == "3")
                    {
                        if (IncludeSystemProfile)
                        {
                            // The profileType must match the current import kind or be empty.
                            // Excel and Excel connector imports accept each other's profiles, and
                            // Visio accepts any profileType. Example: a type 2 profile marked Word
                            // appears for a Word import but not for an Excel one.
                            if ((Session.currentImport == Globals.ImportType.itExcel && (pType == "Excel" || pType == "ExcelConnector" || pType == "")) ||
                                (Session.currentImport == Globals.ImportType.itExcelConnector && (pType == "Excel" || pType == "ExcelConnector" || pType == "")) ||
                                (Session.currentImport == Globals.ImportType.itWord && (pType == "Word" || pType == "")) ||
                                (Session.currentImport == Globals.ImportType.itExpexcel && (pType == "ExportToExcel" || pType == "")) ||
                                Session.currentImport == Globals.ImportType.itVisio)
                                dt.Rows.Add(UnEscapeXmlSpecialCharacters(new FileInfo(fileEntries[i]).Name.Replace(Globals.ProfileFileExtension, "")), UnEscapeXmlSpecialCharacters(desc), type);
                        }
                    }
                    else if (type == "2" || type == "4")
                    {
                        if ((Session.currentImport == Globals.ImportType.itExcel && (pType == "Excel" || pType == "ExcelConnector" || pType == "")) ||
                            (Session.currentImport == Globals.ImportType.itExcelConnector && (pType == "Excel" || pType == "ExcelConnector" || pType == "")) ||
                            (Session.currentImport == Globals.ImportType.itWord && (pType == "Word" || pType == "")) ||
                            (Session.currentImport == Globals.ImportType.itExpexcel && (pType == "ExportToExcel" || pType == "")) ||
                            Session.currentImport == Globals.ImportType.itVisio)
                            dt.Rows.Add(UnEscapeXmlSpecialCharacters(new FileInfo(fileEntries[i]).Name.Replace(Globals.ProfileFileExtension, "")), UnEscapeXmlSpecialCharacters(desc), type);
                    }
                }
                catch (Exception ex)
                {
                    // A profile whose content cannot be read or parsed is logged and left out of
                    // the list, and the loop moves on to the next file.
                    ErrorLogs.LogException(ex);
                }
            }

            return dt;
        }

        /// <summary>
        /// Returns profile definition text. A non-empty ProfileDefintion is returned as given;
        /// otherwise the file named ProfileName plus ProfileFileExtension is read from the
        /// directories of the current import type. An unrecognised import type yields an empty
        /// string.
        /// </summary>
        public static string GetProfileMetaDeta(string ProfileName, string ProfileDefintion = "")
        {
            string pct = string.Empty;
            if (string.IsNullOrEmpty(ProfileDefintion))
            {
                if (Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector)
                {
                    // The first directory is used when the file exists there. Otherwise the second
                    // directory is read without an existence check, so a name found in neither is
                    // handled by FileSystem.ReadFile.
                    if (File.Exists(Globals.EProfileDirPath + ProfileName + Globals.ProfileFileExtension))
                        pct = FileSystem.ReadFile(Globals.EProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                    else
                        pct = FileSystem.ReadFile(Globals.UEProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                }
                else if (Session.currentImport == Globals.ImportType.itWord)
                {
                    if (File.Exists(Globals.WProfileDirPath + ProfileName + Globals.ProfileFileExtension))
                        pct = FileSystem.ReadFile(Globals.WProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                    else
                        pct = FileSystem.ReadFile(Globals.UWProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                }
                else if (Session.currentImport == Globals.ImportType.itExpexcel)
                {
                    if (File.Exists(Globals.EEProfileDirPath + ProfileName + Globals.ProfileFileExtension))
                        pct = FileSystem.ReadFile(Globals.EEProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                    else
                        pct = FileSystem.ReadFile(Globals.ExpexcelProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                }
                else if (Session.currentImport == Globals.ImportType.itVisio)
                {
                    // Visio keeps its profiles in a single directory, so there is no fallback.
                    pct = FileSystem.ReadFile(Globals.VisioProfileDirPath + ProfileName + Globals.ProfileFileExtension);
                }
            }
            else
            {
                pct = ProfileDefintion;
            }
            return pct;
        }
    }
}
