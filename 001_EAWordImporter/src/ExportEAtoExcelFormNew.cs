/*
 * Fills DataTables for the operations and test cases of EA elements, builds delimited connector
 * column values from rule rows kept in dtPreviousConnectorDefinition, and keeps the workbook's
 * sheet list in step with the form. GetResultsTable adds connector rules and gives the table its
 * columns on first use. dumpConnectors then reads those rules for each connector of an element,
 * and btnDelete_Click removes rules through the grid. addSheets appends a worksheet through Excel
 * interop. It then re-reads the sheet names through Open XML, and the add-sheet buttons rebind
 * every sheet dropdown to that list. The flags changesMade, loading and
 * ExportEAtoExcelFormCompenentsChanges are shared with ddlTemplate_Click, which uses them to
 * decide whether to offer a save.
 */
using System;
using System.Data;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace EAWordImporter
{
    public partial class ExportEAtoExcelFormNew : Form
    {
        //Operation
        public void exportOperation(EA.Element ChildElement)
        {
            // An element with no methods adds no rows.
            if (ChildElement.Methods.Count > 0)
            {
                foreach (EA.Method operation in ChildElement.Methods)
                {
                    // One row per operation, and each column is filled by its name, so the table's
                    // column set decides what is exported.
                    DataRow drExcelClassOperationProperty = dtExcelClassOperationProperty.NewRow();
                    foreach (DataColumn dcClassProperty in dtExcelClassOperationProperty.Columns)
                    {
                        string strPropertyName = dcClassProperty.ColumnName;
                        // Columns prefixed tag_ take the operation's tagged value of that name
                        // through CommonUtilities.
                        if (strPropertyName.StartsWith("tag_"))
                        {
                            drExcelClassOperationProperty[strPropertyName] = CommonUtilities.OperationtaggedValue(strPropertyName, operation);
                        }
                        else
                        {
                            // Every other column first gets the generic operation property, and
                            // two columns are then overwritten: ELEMENT NAME with the owning
                            // element's name and "GUID:" with the method GUID.
                            drExcelClassOperationProperty[strPropertyName] = CommonUtilities.operationProperties(strPropertyName, operation);
                            if (strPropertyName == "ELEMENT NAME")
                            {
                                drExcelClassOperationProperty[strPropertyName] = ChildElement.Name;
                            }
                            else if (strPropertyName == "GUID:")
                            {
                                drExcelClassOperationProperty[strPropertyName] = operation.MethodGUID;
                            }
                        }
                    }
                    // The row is added only after every column has a value.
                    dtExcelClassOperationProperty.Rows.Add(drExcelClassOperationProperty);
                }
            }
        }

        //TestCase
        public void exportTestCases(EA.Element ChildElement)
        {
            // One row per EA.Test of the element. With no tests, nothing is added.
            foreach (EA.Test testCase in ChildElement.Tests)
            {
                DataRow drExcelClassTestCaseProperty = dtExcelClassTestCaseProperty.NewRow();
                foreach (DataColumn dcClassProperty in dtExcelClassTestCaseProperty.Columns)
                {
                    string strPropertyName = dcClassProperty.ColumnName;
                    if (strPropertyName.StartsWith("tag_"))
                    {
                        // For test cases, tag_ columns are always written as empty strings and no
                        // tagged value is read.
                        drExcelClassTestCaseProperty[strPropertyName] = "";
                    }
                    else
                    {
                        // The value comes from TestCaseProperties keyed by column name. ELEMENT
                        // NAME is then replaced by the owning element's name.
                        drExcelClassTestCaseProperty[strPropertyName] = TestCaseProperties(strPropertyName, testCase);
                        if (strPropertyName == "ELEMENT NAME")
                        {
                            drExcelClassTestCaseProperty[strPropertyName] = ChildElement.Name;
                        }
                    }
                }
                dtExcelClassTestCaseProperty.Rows.Add(drExcelClassTestCaseProperty);
            }
        }

        /// <summary>
        /// Two modes. With prompt true, it collects each comma-separated part, untrimmed and
        /// without duplicates, into the lstElementStereotypes field and always returns false. With
        /// prompt false, it returns true when any trimmed part matches lstStereotype ignoring case.
        /// Example: "A, b" against ["B"] gives parts "A" and " b"; the second trims to "b", matches
        /// "B", and the result is true.
        /// </summary>
        public bool StereotypeExists(string Stereotype, List<string> lstStereotype, bool prompt = false)
        {
            if (prompt)
            {
                // An empty stereotype string adds nothing in collecting mode.
                if (Stereotype != "")
                {
                    string[] arrStereotypes = Stereotype.Split(',');
                    foreach (string strOne in arrStereotypes)
                    {
                        if (!lstElementStereotypes.Contains(strOne))
                            lstElementStereotypes.Add(strOne);
                    }
                }
            }
            else
            {
                // In matching mode an empty Stereotype splits to one empty part, so it matches
                // only if lstStereotype contains "". The lists built in dumpConnectors never do,
                // which is why its callers also accept an empty list.
                string[] arrStereotypes = Stereotype.Split(',');

                foreach (string strOne in arrStereotypes)
                {
                    string trimmedString= strOne.TrimStart(' ').TrimEnd(' ');
                    if (lstStereotype.Contains(trimmedString, StringComparer.OrdinalIgnoreCase))
                        return true;
                    
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns, for one export column, the names or aliases of elements linked to ele by
        /// connectors that match a rule in dtPreviousConnectorDefinition, joined by the rule's
        /// delimiter. Each connector's ends are resolved by ID. The other end is the one that is
        /// not ele. An exact rule is tried first, then a rule matched only by column name with
        /// "All" wildcards, and the stereotype filters must pass before anything is appended.
        /// </summary>
        public string dumpConnectors(EA.Element ele, string columnName)
        {
            StringBuilder sb = new StringBuilder();
            // The delimiter keeps the last value a matching rule assigned across all connectors,
            // and the final trim uses it.
            string delimeter = "";
            foreach (EA.Connector c in ele.Connectors)
            {
                EA.Element eleFrom = GetCachedElement(c.ClientID);
                EA.Element eleTo = GetCachedElement(c.SupplierID);

                string fromElementName = eleFrom.Name;
                string fromElementAlias = eleFrom.Alias;
                string toElementName = eleTo.Name;
                string toElementAlias = eleTo.Alias;

                string parentElementName = ele.Name;
                string connectorDirection = c.Direction;
                string connectorType = c.Type;
                string connectorStereotype = c.StereotypeEx;
                bool isFrom = false;
                bool isTo = false;
                string otherElementStereotype = "";

                // Ends are compared by GUID. A connector from ele to itself counts as outgoing
                // (isFrom).
                if (ele.ElementGUID == eleFrom.ElementGUID)
                {
                    isTo = false;
                    isFrom = true;
                    otherElementStereotype = eleTo.StereotypeEx;
                }
                else
                {
                    isFrom = false;
                    isTo = true;
                    otherElementStereotype = eleFrom.StereotypeEx;
                }

                // Connector type names are renamed before the rule lookups and comparisons below,
                // so rules must use Realisation and Trace for these types.
                if (connectorType == "Realization") connectorType = "Realisation";
                if (connectorType == "Abstraction") connectorType = "Trace";

                // Only the text after the last '-' is the rule's column name; for example
                // "Sheet1-Depends On" gives "Depends On".
                var ColumnNameConsolidated = columnName.Split(new char[] { '-' }).Last();
                // Single quotes are doubled for the DataTable.Select filter, so a column named
                // O'Neil becomes O''Neil inside the quoted literal.
                string filterColumnName = ColumnNameConsolidated.Replace("'", "''");
                List<string> lstToFilteredElementStereotype = new List<string>();
                // Only the first rule row for this column is read. Its comma list is trimmed,
                // blanks and duplicates are dropped, and an empty list means no filter on the
                // other end's stereotype.
                if (dtPreviousConnectorDefinition.Columns.Contains("ToElementStereotype"))
                {
                    DataRow[] excelPropRow1 = dtPreviousConnectorDefinition.Select(string.Format("ColumnName = '{0}'", filterColumnName));
                    if (excelPropRow1.Length > 0)
                    {
                        string[] arrToFilteredElementStereotypes = excelPropRow1[0]["ToElementStereotype"].ToString().Split(',');
                        foreach (string strOne in arrToFilteredElementStereotypes)
                        {
                            string trimmedString= strOne.TrimStart(' ').TrimEnd(' ');
                            if (!lstToFilteredElementStereotype.Contains(trimmedString) && trimmedString != "") lstToFilteredElementStereotype.Add(trimmedString);
                        }
                    }
                }

                List<string> lstConnStereotype = new List<string>();
                // Same parsing for the connector stereotype filter. An empty list again means any
                // connector stereotype passes.
                if (dtPreviousConnectorDefinition.Columns.Contains("ConnectorStereotype"))
                {
                    DataRow[] excelPropRow1 = dtPreviousConnectorDefinition.Select(string.Format("ColumnName = '{0}'", filterColumnName));
                    if (excelPropRow1.Length > 0)
                    {
                        string[] arrToFilteredElementStereotypes = excelPropRow1[0]["ConnectorStereotype"].ToString().Split(',');
                        foreach (string strOne in arrToFilteredElementStereotypes)
                        {
                            string trimmedString = strOne.TrimStart(' ').TrimEnd(' ');
                            if (!lstConnStereotype.Contains(trimmedString) && trimmedString != "") lstConnStereotype.Add(trimmedString);
                        }
                    }
                }

                // Exact lookup on parent type, connector type, column name and the type of the
                // other end. Exactly one of isFrom and isTo is true, so excelPropRow is always
                // assigned before use.
                DataRow[] excelPropRow = null;
                if (isFrom) excelPropRow = dtPreviousConnectorDefinition.Select(string.Format("ParentElementType = '{0}' and ConnectorType = '{1}' and ColumnName = '{3}' and ToElementType = '{2}'", ele.Type, connectorType, eleTo.Type, filterColumnName));
                if (isTo) excelPropRow = dtPreviousConnectorDefinition.Select(string.Format("ParentElementType = '{0}' and ConnectorType = '{1}' and ColumnName = '{3}' and ToElementType = '{2}'", ele.Type, connectorType, eleFrom.Type, filterColumnName));

                // Only the first matching rule (i = 0) is applied even if several rows match.
                if (excelPropRow.Length > 0)
                {
                    int i = 0;
                    delimeter = excelPropRow[i]["ConnectorDelimiter"].ToString();
                    // A rule with an empty delimiter uses a comma.
                    if (delimeter == "") delimeter = ",";
                    // Both filters must pass: the other end's stereotype and the connector's
                    // stereotype are each tested with StereotypeExists in matching mode, unless
                    // the filter list is empty.
                    if (StereotypeExists(otherElementStereotype, lstToFilteredElementStereotype) || lstToFilteredElementStereotype.Count == 0)
                    {
                        if (StereotypeExists(connectorStereotype, lstConnStereotype) || lstConnStereotype.Count == 0)
                        {
                            // ColumnValueAttribute picks Name or Alias. Any other value writes
                            // nothing for this connector.
                            if (excelPropRow[i]["ColumnValueAttribute"].ToString() == "Name")
                            {
                                if (excelPropRow[i]["Direction"].ToString() == "Outgoing")
                                {
                                    // toElementName is read from the supplier element, so an
                                    // outgoing connector writes the name of the element it points
                                    // to.
                                    if (isFrom) sb.Append(toElementName).Append(delimeter);
                                }
                                else if (excelPropRow[i]["Direction"].ToString() == "Incoming")
                                    if (isTo) sb.Append(fromElementName).Append(delimeter);
                            }
                            else if (excelPropRow[i]["ColumnValueAttribute"].ToString() == "Alias")
                            {
                                // Alias columns follow the same direction rule as names: outgoing
                                // writes the supplier's alias when ele is the client, and incoming
                                // writes the client's alias when ele is the supplier.
                                if (excelPropRow[i]["Direction"].ToString() == "Outgoing")
                                {
                                    if (isFrom) sb.Append(toElementAlias).Append(delimeter);
                                }
                                else if (excelPropRow[i]["Direction"].ToString() == "Incoming")
                                    if (isTo) sb.Append(fromElementAlias).Append(delimeter);
                            }
                        }
                    }
                }
                else
                {
                    // Fallback when no exact rule exists: take the first rule for this column name
                    // and test parent type, other-end type and connector type one by one, each of
                    // which may be the wildcard "All".
                    excelPropRow = dtPreviousConnectorDefinition.Select(string.Format("ColumnName = '{0}'", filterColumnName));

                    if (excelPropRow.Length > 0)
                    {
                        int i = 0;
                        delimeter = excelPropRow[i]["ConnectorDelimiter"].ToString();
                        if (delimeter == "") delimeter = ",";
                        // These three values are tested in the conditions below, each against
                        // ele's or the other end's value, or against "All".
                        string ConnectorParent = excelPropRow[i]["ParentElementType"].ToString();
                        string ConnectorToElement = excelPropRow[i]["ToElementType"].ToString();
                        string ParentConnectorType = excelPropRow[i]["ConnectorType"].ToString();

                        if (StereotypeExists(otherElementStereotype, lstToFilteredElementStereotype) || lstToFilteredElementStereotype.Count == 0)
                        {
                            if (StereotypeExists(connectorStereotype, lstConnStereotype) || lstConnStereotype.Count == 0)
                            {
                                if (excelPropRow[i]["ColumnValueAttribute"].ToString() == "Name")
                                {
                                    if (excelPropRow[i]["Direction"].ToString() == "Outgoing")
                                    {
                                        // This compares against the renamed connectorType above and
                                        // c.Type as read, matching the names stored in the definitions.
                                        if (isFrom && (ConnectorParent == ele.Type || ConnectorParent == "All") && (ConnectorToElement == eleTo.Type || ConnectorToElement == "All") && (ParentConnectorType == connectorType || ParentConnectorType == c.Type || ParentConnectorType == "All")) sb.Append(toElementName).Append(delimeter);
                                    }
                                    else if (excelPropRow[i]["Direction"].ToString() == "Incoming")
                                        if (isTo && (ConnectorParent == ele.Type || ConnectorParent == "All") && (ConnectorToElement == eleFrom.Type || ConnectorToElement == "All") && (ParentConnectorType == connectorType || ParentConnectorType == c.Type || ParentConnectorType == "All")) sb.Append(fromElementName).Append(delimeter);
                                }
                                else if (excelPropRow[i]["ColumnValueAttribute"].ToString() == "Alias")
                                {
                                    // Alias variant of the wildcard test above. It appends the
                                    // other end's alias instead of its name.
                                    if (excelPropRow[i]["Direction"].ToString() == "Outgoing")
                                    {
                                        if (isFrom && (ConnectorParent == ele.Type || ConnectorParent == "All") && (ConnectorToElement == eleTo.Type || ConnectorToElement == "All") && (ParentConnectorType == connectorType || ParentConnectorType == c.Type || ParentConnectorType == "All")) sb.Append(toElementAlias).Append(delimeter);
                                    }
                                    else if (excelPropRow[i]["Direction"].ToString() == "Incoming")
                                        if (isTo && (ConnectorParent == ele.Type || ConnectorParent == "All") && (ConnectorToElement == eleFrom.Type || ConnectorToElement == "All") && (ParentConnectorType == connectorType || ParentConnectorType == c.Type || ParentConnectorType == "All")) sb.Append(fromElementAlias).Append(delimeter);
                                }
                            }
                        }
                    }
                }
            }
            // Whitespace is trimmed, then every character of the delimiter is trimmed from both
            // ends. For example, with delimiter "," the text "A,B," becomes "A,B"; a delimiter ";
            // " would strip both ';' and ' '. If no rule ever matched, only whitespace is trimmed.
            var ret = sb.ToString().Trim();
            if (!string.IsNullOrEmpty(delimeter))
                ret = ret.Trim(delimeter.ToCharArray());
            
            return ret;
        }

        /// <summary>
        /// Returns the value of the connector tagged value named by str without its tag_ text, or
        /// "" when no tag has that exact, case-sensitive name.
        /// </summary>
        public string ConnectortaggedValue(string str, EA.Connector Conn)
        {
            string tagValue = "";
            string strPropertyType = "";
            // Replace removes every occurrence of "tag_", not only a leading one.
            str = str.Replace("tag_", "");
            foreach (EA.ConnectorTag cTag in Conn.TaggedValues)
            {
                if (str == cTag.Name)
                {
                    strPropertyType = CommonUtilities.taggedValueType(cTag.Name);
                    // Memo-typed tags, and tags whose value is "<memo>", store their text in Notes
                    // rather than Value.
                    if (strPropertyType == "Memo" || cTag.Value == "<memo>")
                    {
                        tagValue = cTag.Notes;
                    }
                    else if (strPropertyType == "CheckList")
                    {
                        // A CheckList tag reads "Complete" only when its value is exactly "1,1,1".
                        // Any other value, including an empty one, reads "Incomplete".
                        if (cTag.Value == "1,1,1")
                        {
                            tagValue = "Complete";
                        }
                        else
                        {
                            tagValue = "Incomplete";
                        }
                    }
                    else
                    {
                        tagValue = cTag.Value;
                    }
                    // The first tag with the name wins, and later duplicates are ignored.
                    break;
                }
            }
            return tagValue;
        }

        /// <summary>
        /// Returns the ea_guid of each repository object placed on the given diagram, in the order
        /// the SQL result lists them.
        /// </summary>
        public static List<string> ToGetEADiagramObjects(int diagramId)
        {
            string strCmd = "";
            //--------------SQL Queries for Repository objects (To find GUID of elements used in Diagram)---------------
            strCmd = "select  t_object.ea_guid,t_object.Name  from t_object where t_object.Object_ID in (select t_diagramobjects.Object_ID from t_diagramobjects where t_diagramobjects.Object_ID = t_object.Object_ID and t_diagramobjects.Diagram_ID=" + diagramId + ")";
            // SQLQuery returns the result set as XML text, which is parsed below with a
            // forward-only XmlReader.
            string repositorySQLObjects = Session.Repository.SQLQuery(strCmd);
            List<string> diagramObjects = new List<string>();
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StringReader(repositorySQLObjects)))
            {
                try
                {
                    //-------------------------GETTING Element GUIDS from SQLQuery Results--------------------------
                    string guidName = null;
                    reader.MoveToContent();
                    // Each Row element starts an inner scan that reads forward to the first
                    // ea_guid element, with the name compared ignoring case, and takes its text.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Row")
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("ea_guid", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    guidName = reader.ReadString();
                                    break;
                                }
                            }
                            // A Row whose ea_guid text is empty adds nothing.
                            if (guidName != "")
                            {
                                diagramObjects.Add(guidName);
                            }
                        }
                    }
                    return diagramObjects;
                }
                catch (Exception ex)
                {
                    // On a parse error the exception is logged and the GUIDs read so far are
                    // returned rather than thrown.
                    ErrorLogs.LogException(ex);
                    return diagramObjects;
                }
            }
        }

        /// <summary>
        /// Appends one connector rule to dtPreviousConnectorDefinition and returns that same table,
        /// not a copy. On first use it creates the nine rule columns that dumpConnectors reads.
        /// </summary>
        public System.Data.DataTable GetResultsTable(string parentElementType, string ColumnName, string connectorType, string Direction, string ToElementType, string ColumnValueAttribute, string connectorStereotype, string ToElementStereotype, string connectorDelimiter)
        {
            if (dtPreviousConnectorDefinition.Columns.Count == 0)
            {
                dtPreviousConnectorDefinition.Columns.Add("ParentElementType".ToString());
                dtPreviousConnectorDefinition.Columns.Add("ColumnName".ToString());
                dtPreviousConnectorDefinition.Columns.Add("ConnectorType".ToString());
                dtPreviousConnectorDefinition.Columns.Add("Direction".ToString());
                dtPreviousConnectorDefinition.Columns.Add("ToElementType".ToString());
                dtPreviousConnectorDefinition.Columns.Add("ColumnValueAttribute".ToString());
                dtPreviousConnectorDefinition.Columns.Add("connectorStereotype".ToString());
                dtPreviousConnectorDefinition.Columns.Add("ToElementStereotype".ToString());
                dtPreviousConnectorDefinition.Columns.Add("ConnectorDelimiter".ToString());
            }
            // A table that already has columns but lacks either stereotype column gets it here, so
            // the row assignments below do not fail.
            if (!dtPreviousConnectorDefinition.Columns.Contains("ConnectorStereotype")) dtPreviousConnectorDefinition.Columns.Add("ConnectorStereotype".ToString());
            if (!dtPreviousConnectorDefinition.Columns.Contains("ToElementStereotype")) dtPreviousConnectorDefinition.Columns.Add("ToElementStereotype".ToString());

            DataRow dr = dtPreviousConnectorDefinition.NewRow();
            dr["ParentElementType"] = parentElementType;
            dr["ColumnName"] = ColumnName;
            dr["ConnectorType"] = connectorType;
            dr["Direction"] = Direction;
            dr["ToElementType"] = ToElementType;
            dr["ColumnValueAttribute"] = ColumnValueAttribute;
            dr["ConnectorStereotype"] = connectorStereotype;
            dr["ToElementStereotype"] = ToElementStereotype;
            // An empty delimiter is stored as ",", matching the default dumpConnectors applies
            // when reading.
            if (connectorDelimiter == "") connectorDelimiter = ",";
            dr["ConnectorDelimiter"] = connectorDelimiter;
            // After a rule is stored, Save is disabled and Delete enabled.
            this.btnSaveCon.Enabled = false;

            dtPreviousConnectorDefinition.Rows.Add(dr);
            // False here marks unsaved changes. ddlTemplate_Click sets the flag back to true once
            // changes are saved or discarded.
            ExportEAtoExcelFormCompenentsChanges = false;
            this.btnDelete.Enabled = true;
            return dtPreviousConnectorDefinition;
        }

        /// <summary>
        /// Deletes the selected connector rules from the grid after a confirmation, then refreshes
        /// the editor, the list box and the button states.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected, the user is told to select a row and nothing is removed.
                if (dataGridView1.SelectedRows.Count == 0)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_ROW_TO_DELETE"), Session.ProductName);
                    return;
                }
                DialogResult Delete = MessageBox.Show("Are you sure you want to delete this connector?", "Confirm Save", MessageBoxButtons.YesNo);
                if (Delete == DialogResult.Yes)
                {
                    foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                    {
                        int rowIndex = row.Index;
                        dataGridView1.Rows.RemoveAt(row.Index);
                        if (dataGridView1.Rows.Count > 0)
                        {
                            selectedConColumn = "";
                            // AcceptChanges commits the table's pending row changes before the
                            // editor is refreshed.
                            dtPreviousConnectorDefinition.AcceptChanges();
                            // When rows remain, the editor is reloaded from the selected row
                            // through the grid's RowEnter handler.
                            dataGridView1_RowEnter(this, new DataGridViewCellEventArgs(0, dataGridView1.SelectedRows[0].Index));
                        }
                        else
                        {
                            selectedConColumn = "";
                            dtPreviousConnectorDefinition.AcceptChanges();
                            // When the last row is gone, the editor fields are cleared instead.
                            clearConValues();
                        }
                    }
                    toAddConnectorValueInListBox();
                    // changesMade makes ddlTemplate_Click offer to save later.
                    changesMade = true;
                }
                // This runs even when the user answers No. An empty rule table disables Delete and
                // sets CreateNew.
                if (dtPreviousConnectorDefinition.Rows.Count > 0)
                    btnDelete.Enabled = true;
                else
                {
                    CreateNew = true;
                    btnDelete.Enabled = false;
                }
                btnSaveCon.Enabled = false;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Returns every item except the one equal to the combo's current text. When the text is
        /// empty, all items are kept. Example: items "", "S1", "S2" with text "S1" give "", "S2";
        /// with text "" all three are returned.
        /// </summary>
        public List<string> ToGetSheetNamefromdropdown(System.Windows.Forms.ComboBox comboBox)
        {
            List<string> lstSheet = new List<string>();
            for (int j = 0; j <= comboBox.Items.Count - 1; j++)
            {
                if (comboBox.Text != comboBox.Items[j].ToString())
                    lstSheet.Add(comboBox.Items[j].ToString());
                else if (comboBox.Text == "" && comboBox.Text == comboBox.Items[j].ToString())
                    lstSheet.Add(comboBox.Items[j].ToString());
            }
            return lstSheet;
        }

        /// <summary>
        /// Owner-draws template entries. The system-defined and user-defined profile labels are
        /// drawn maroon on light gray with no focus rectangle, as group headings, and other entries
        /// are drawn normally in black.
        /// </summary>
        private void ddlTemplate_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // An index of -1 means no item is being drawn, so nothing is painted.
            if (e.Index > -1)
            {
                var dropdownTemplate = ((System.Windows.Forms.ComboBox)sender).Items[e.Index].ToString();
                if (dropdownTemplate == Globals.PROFILE_TYPE_SYSTEM_DEFINED || dropdownTemplate == Globals.PROFILE_TYPE_USER_DEFINED)
                {
                    e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                    e.Graphics.DrawString(dropdownTemplate, ddlTemplate.Font, Brushes.Maroon, e.Bounds.X, e.Bounds.Y);
                }
                else
                {
                    e.DrawBackground();
                    e.Graphics.DrawString(dropdownTemplate, ddlTemplate.Font, Brushes.Black, e.Bounds.X, e.Bounds.Y);
                    e.DrawFocusRectangle();
                }
            }
        }
        /// <summary>
        /// Before the template choice changes, this offers to save pending work in one of three
        /// cases, checked in order: an unsaved template with a file chosen, unsaved connector
        /// editor fields, or other pending changes.
        /// </summary>
        private void ddlTemplate_Click(object sender, EventArgs e)
        {
            // For an unsaved template, Yes asks for a name in SaveAs mode, saves under it, reloads
            // the profile list and selects the new template.
            if (isunsavedTemplate() && FileNameTextBox.Text != "")
            {
                if (MessageBox.Show("Do you want to save the template?", "Confirm Save", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ExportExcelTemplateName ExportExcelTemplateName = new ExportExcelTemplateName();
                    ExportExcelTemplateName.ExportExcelTemplateNameCompenents.value = "SaveAs";
                    ExportExcelTemplateName.ShowDialog();
                    Cursor.Current = Cursors.Default;
                    if (ExportExcelTemplateName.DialogResult == DialogResult.OK)
                    {
                        saveTemplate(ExportExcelTemplateName.templateName);
                        EAWI.LoadProfilesList(ddlTemplate);
                        // lstSavedTemplates is rebuilt from the reloaded dropdown with empty
                        // entries left out.
                        lstSavedTemplates = new List<string>();
                        if (ddlTemplate.Items.Count > 0)
                        {
                            int ProfilesCount = ddlTemplate.Items.Count;
                            for (int i = 0; i < ProfilesCount; i++)
                            {
                                if (ddlTemplate.Items[i].ToString() != "")
                                    lstSavedTemplates.Add(ddlTemplate.Items[i].ToString());
                            }
                            ddlTemplate.SelectedItem = ExportExcelTemplateName.templateName;
                        }
                    }
                }
                else
                {
                    // Declining sets loading, which keeps the third branch from prompting later
                    // while it stays set.
                    loading = true;
                }
            }
            else if (btnSaveCon.Enabled && ((!(string.IsNullOrEmpty(txtColumnName.Text.ToString()) && string.IsNullOrEmpty(ddlParentElementType.SelectedItem.ToString()) && string.IsNullOrEmpty(ddlConnectorType.SelectedItem.ToString()) && string.IsNullOrEmpty(ddlDirection.SelectedItem.ToString()) && string.IsNullOrEmpty(ddlElement.SelectedItem.ToString())) || !string.IsNullOrEmpty(ddlColumnValueAttribute.SelectedItem.ToString()))))
            {
                if (MessageBox.Show("Do you wish to save these changes?", "Confirm Save", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The connector save runs first. If Save is still enabled afterwards, that
                    // save did not complete and the template is not updated.
                    btnSaveCon_Click(this, new EventArgs());
                    if (btnSaveCon.Enabled)
                        return;
                    if (updateTemplate())
                    {
                        changesMade = false;
                        ExportEAtoExcelFormCompenentsChanges = true;
                    }
                }
                else
                {
                    // Declining clears the template selection and marks the state as clean.
                    ddlTemplate.SelectedItem = "";
                    changesMade = false;
                    ExportEAtoExcelFormCompenentsChanges = true;
                }
            }
            else if ((changesMade || (!loading && !ExportEAtoExcelFormCompenentsChanges)) && (Convert.ToString(ddlTemplate.SelectedItem) != "Quick Export - Project Model"))
            {
                if (MessageBox.Show("Do you wish to save these changes?", "Confirm Save", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if (updateTemplate())
                    {
                        ExportEAtoExcelFormCompenentsChanges = true;
                        changesMade = false;
                    }
                }
                else
                {
                    ddlTemplate.SelectedItem = "";
                    ExportEAtoExcelFormCompenentsChanges = true;
                    changesMade = false;
                }
            }
        }

        /// <summary>
        /// Appends one worksheet to the workbook named in FileNameTextBox and returns the refreshed
        /// sheet list. An empty list means nothing changed, and the add-sheet buttons then skip
        /// rebinding.
        /// </summary>
        public List<string> addSheets()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                List<string> sheetsList = new List<string>();
                // When isFileOpen reports the file as open, nothing is done and an empty list is
                // returned.
                if (!isFileOpen())
                {
                    if (!loading)
                        ExportEAtoExcelFormCompenentsChanges = false;
                    string excelToOpen = this.FileNameTextBox.Text;
                    Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();
                    Microsoft.Office.Interop.Excel.Workbook excelWorkbook = excelApp.Workbooks.Open(excelToOpen);
                    // The new sheet takes Excel's default name and position. The workbook is saved
                    // and closed, Excel is quit, and the COM objects are released before the file
                    // is read again.
                    excelWorkbook.Worksheets.Add();
                    excelWorkbook.Save();
                    excelWorkbook.Close(true);
                    excelApp.Quit();
                    releaseObject(excelWorkbook);
                    releaseObject(excelApp);

                    // Names are re-read from disk after saving, so the list includes the new sheet
                    // and always starts with the empty entry.
                    sheetsList = loadSheetNames();
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SHEET_ADDED"), Session.ProductName);
                    Cursor.Current = Cursors.Default;
                }
                return sheetsList;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                // Missing-file and access-denied errors get their own messages, matched by the
                // start of the exception message. Any other error shows the generic not-added
                // message.
                if (ex.Message.StartsWith("Could not find file"))
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECTED_FILE_STATUS1"), Session.ProductName);
                
               else if (ex.Message.StartsWith("Access to the path") && ex.Message.Contains("is denied")) MessageBox.Show(ex.Message + "Select valid accessible document", Session.ProductName);

                else MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SHEET_NOT_ADDED"), Session.ProductName);
                return new List<string>();
            }
        }
        /// <summary>
        /// The sheet names of the chosen workbook, after an empty entry, and Session.excelSheets
        /// (sheet name to relationship id) for them.
        /// </summary>
        public List<string> loadSheetNames()
        {
            List<string> sheetsList = new List<string>();
            // The workbook is copied over the session's temp file and the copy is opened
            // read-only, so Open XML never opens the chosen file itself.
            File.Copy(FileNameTextBox.Text, Globals.ExpexcelTmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpExcelFileName, true);
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(Globals.ExpexcelTmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpExcelFileName, false))
            {
                WorkbookPart wbPart = doc.WorkbookPart;
                sheetsList.Add("");

                // Session.excelSheets is replaced on each call. Excel sheet names are unique in a
                // workbook, so Add does not meet a duplicate key.
                Session.excelSheets = new Dictionary<string, string>();
                foreach (OpenXmlElement sheet in wbPart.Workbook.Sheets)
                {
                    var sheetItem = (DocumentFormat.OpenXml.Spreadsheet.Sheet)sheet;
                    sheetsList.Add(sheetItem.Name);
                    Session.excelSheets.Add(sheetItem.Name, sheetItem.Id);
                }
            }
            return sheetsList;
        }
        /// <summary>
        /// Rebinds every sheet dropdown only when a sheet was added.
        /// </summary>
        private void btnAddSheet_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> addedSheet = new List<string>();
                addedSheet = addSheets();
                if (addedSheet.Count > 0)
                    loadSheetForAllDropdowns(addedSheet);
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
        /// <summary>
        /// Each combo gets a fresh BindingContext before rebinding. Combos bound to the same list
        /// in one context share a CurrencyManager, so choosing a sheet in one would change the
        /// others. Setting DataSource to null first drops the old binding.
        /// </summary>
        public void loadSheetForAllDropdowns(List<string> lstSheetsname)
        {
            try
            {
                ddlSheetName.DataSource = null;
                ddlSheetName.DataSource = lstSheetsname;
                ddlAttributeSelectedSheet.BindingContext = new BindingContext();
                ddlAttributeSelectedSheet.DataSource = null;
                ddlAttributeSelectedSheet.DataSource = lstSheetsname;
                ddlOperationSelectedSheet.BindingContext = new BindingContext();
                ddlOperationSelectedSheet.DataSource = null;
                ddlOperationSelectedSheet.DataSource = lstSheetsname;
                ddltestCaseSelectedSheet.BindingContext = new BindingContext();
                ddltestCaseSelectedSheet.DataSource = null;
                ddltestCaseSelectedSheet.DataSource = lstSheetsname;
                ddlGlossarySelectedSheet.BindingContext = new BindingContext();
                ddlGlossarySelectedSheet.DataSource = null;
                ddlGlossarySelectedSheet.DataSource = lstSheetsname;
                UsCsShtCmbBox.BindingContext = new BindingContext();
                UsCsShtCmbBox.DataSource = null;
                UsCsShtCmbBox.DataSource = lstSheetsname;
                ddlConnectorPropertiesSelectedSheet.BindingContext = new BindingContext();
                ddlConnectorPropertiesSelectedSheet.DataSource = null;
                ddlConnectorPropertiesSelectedSheet.DataSource = lstSheetsname;

                // ddlSheetName is enabled only when the list has items.
                if (ddlSheetName.Items.Count > 0)
                    ddlSheetName.Enabled = true;
                else ddlSheetName.Enabled = false;
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }

        /// <summary>
        /// Same rebinding as loadSheetForAllDropdowns, but the attribute tab's own combo is rebound
        /// first and keeps its BindingContext. Only that combo's Enabled state is updated.
        /// </summary>
        private void btnAttriAddSheet_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> addedSheet = new List<string>();
                addedSheet = addSheets();
                if (addedSheet.Count == 0)
                    return;
                ddlAttributeSelectedSheet.DataSource = null;
                ddlAttributeSelectedSheet.DataSource = addedSheet;
                ddlSheetName.BindingContext = new BindingContext();
                ddlSheetName.DataSource = null;
                ddlSheetName.DataSource = addedSheet;
                ddlOperationSelectedSheet.BindingContext = new BindingContext();
                ddlOperationSelectedSheet.DataSource = null;
                ddlOperationSelectedSheet.DataSource = addedSheet;
                ddltestCaseSelectedSheet.BindingContext = new BindingContext();
                ddltestCaseSelectedSheet.DataSource = null;
                ddltestCaseSelectedSheet.DataSource = addedSheet;
                ddlGlossarySelectedSheet.BindingContext = new BindingContext();
                ddlGlossarySelectedSheet.DataSource = null;
                ddlGlossarySelectedSheet.DataSource = addedSheet;
                UsCsShtCmbBox.BindingContext = new BindingContext();
                UsCsShtCmbBox.DataSource = null;
                UsCsShtCmbBox.DataSource = addedSheet;
                ddlConnectorPropertiesSelectedSheet.BindingContext = new BindingContext();
                ddlConnectorPropertiesSelectedSheet.DataSource = null;
                ddlConnectorPropertiesSelectedSheet.DataSource = addedSheet;

                if (ddlAttributeSelectedSheet.Items.Count > 0)
                    ddlAttributeSelectedSheet.Enabled = true;
                else ddlAttributeSelectedSheet.Enabled = false;
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }

        /// <summary>
        /// Operation tab variant. Its own combo is rebound without a new BindingContext, and the
        /// other combos each get a fresh one.
        /// </summary>
        private void btnOperAddSHeet_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> addedSheet = new List<string>();
                addedSheet = addSheets();

                if (addedSheet.Count == 0)
                    return;
                ddlOperationSelectedSheet.DataSource = null;
                ddlOperationSelectedSheet.DataSource = addedSheet;
                ddlSheetName.BindingContext = new BindingContext();
                ddlSheetName.DataSource = null;
                ddlSheetName.DataSource = addedSheet;
                ddlAttributeSelectedSheet.BindingContext = new BindingContext();
                ddlAttributeSelectedSheet.DataSource = null;
                ddlAttributeSelectedSheet.DataSource = addedSheet;
                ddltestCaseSelectedSheet.BindingContext = new BindingContext();
                ddltestCaseSelectedSheet.DataSource = null;
                ddltestCaseSelectedSheet.DataSource = addedSheet;
                ddlGlossarySelectedSheet.BindingContext = new BindingContext();
                ddlGlossarySelectedSheet.DataSource = null;
                ddlGlossarySelectedSheet.DataSource = addedSheet;
                UsCsShtCmbBox.BindingContext = new BindingContext();
                UsCsShtCmbBox.DataSource = null;
                UsCsShtCmbBox.DataSource = addedSheet;
                ddlConnectorPropertiesSelectedSheet.BindingContext = new BindingContext();
                ddlConnectorPropertiesSelectedSheet.DataSource = null;
                ddlConnectorPropertiesSelectedSheet.DataSource = addedSheet;

                if (ddlOperationSelectedSheet.Items.Count > 0)
                    ddlOperationSelectedSheet.Enabled = true;
                else ddlOperationSelectedSheet.Enabled = false;
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }

        /// <summary>
        /// Test case tab variant of the same pattern. An empty result from addSheets leaves every
        /// dropdown unchanged.
        /// </summary>
        private void btnTestAddSheet_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> addedSheet = new List<string>();
                addedSheet = addSheets();

                if (addedSheet.Count == 0)
                    return;
                ddltestCaseSelectedSheet.DataSource = null;
                ddltestCaseSelectedSheet.DataSource = addedSheet;
                ddlSheetName.BindingContext = new BindingContext();
                ddlSheetName.DataSource = null;
                ddlSheetName.DataSource = addedSheet;
                ddlAttributeSelectedSheet.BindingContext = new BindingContext();
                ddlAttributeSelectedSheet.DataSource = null;
                ddlAttributeSelectedSheet.DataSource = addedSheet;
                ddlOperationSelectedSheet.BindingContext = new BindingContext();
                ddlOperationSelectedSheet.DataSource = null;
                ddlOperationSelectedSheet.DataSource = addedSheet;
                ddlGlossarySelectedSheet.BindingContext = new BindingContext();
                ddlGlossarySelectedSheet.DataSource = null;
                ddlGlossarySelectedSheet.DataSource = addedSheet;
                UsCsShtCmbBox.BindingContext = new BindingContext();
                UsCsShtCmbBox.DataSource = null;
                UsCsShtCmbBox.DataSource = addedSheet;
                ddlConnectorPropertiesSelectedSheet.BindingContext = new BindingContext();
                ddlConnectorPropertiesSelectedSheet.DataSource = null;
                ddlConnectorPropertiesSelectedSheet.DataSource = addedSheet;

                if (ddltestCaseSelectedSheet.Items.Count > 0)
                    ddltestCaseSelectedSheet.Enabled = true;
                else ddltestCaseSelectedSheet.Enabled = false;
            }
            catch (Exception ex) { ErrorLogs.LogException(ex); }
        }
    }
}
