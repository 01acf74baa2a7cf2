using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The import's push into the model: each processed row becomes a package, an element, an
    /// attribute, an operation, a parameter, a test or a glossary term under its parent (the row it
    /// stands under in the document, else the selected package); each connector row joins its two
    /// elements. The counts and the progress bar follow the rows.
    /// </summary>
    public partial class ProgressForm
    {
        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.ProcessRunning = false;
            buttonAbort.Enabled = false;
            buttonClose.Enabled = true;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Pushes the rows of the processed table under the package ParentGuid. A row's parent is
        /// the row whose EAElementId its EAElementParentId names; the new object's GUID is kept in
        /// the column EAElementGuid, where the parent lookups of the Add* helpers read it.
        /// </summary>
        private void DualPushEAElements(System.Data.DataTable dt, string ParentGuid, string PackageName)
        {
            try
            {
                CommonUtilities.ToGetObjectTypeCaseinsensitive();
                EASelectedPackage = Session.Repository.GetPackageByGuid(ParentGuid);
                if (EASelectedPackage.ParentID == 0)
                    ModelGuid = ParentGuid;
                getSelectedObjects(EASelectedPackage, RepositoryStructure);
                if (!dt.Columns.Contains("EAElementGuid"))
                    dt.Columns.Add("EAElementGuid");
                int total = dt.Rows.Count;
                labelTotal.Invoke(new System.Action(() => labelTotal.Text = total.ToString()));

                for (int i = 0; i < total && !AbortSignal; i++)
                {
                    DataRow dr = dt.Rows[i];
                    eleName = dr[SName].ToString();
                    DataRow parentRow = dt.Select("EAElementId = '" + dr["EAElementParentId"].ToString().Replace("'", "''") + "'").FirstOrDefault();
                    // A row that names its parent (an Excel sheet's ParentName column) goes under
                    // the row of that name, else under the element of that name in the package's tree.
                    string parentName = dt.Columns.Contains(SParentName) ? dr[SParentName].ToString() : "";
                    if (parentRow == null && parentName != "")
                        parentRow = dt.Select("[" + SName + "] = '" + parentName.Replace("'", "''") + "'").FirstOrDefault();
                    RepositotyDetails namedParent = parentRow == null && parentName != "" ? RepStrut(parentName, "otElement") : null;
                    string parentGuid = parentRow != null ? parentRow["EAElementGuid"].ToString() : namedParent != null ? namedParent.ObjGuid : ParentGuid;
                    string type = CommonUtilities.GetObjectTypeCaseInsensitive(dr["EAElementType"].ToString()) ?? dr["EAElementType"].ToString();
                    string result;
                    switch (type)
                    {
                        case "Package":
                            result = DualAddPackage(dr, parentGuid, i, parentRow != null);
                            break;
                        case "Attribute":
                            result = AddAttributeTerm(SetParentColumn(dr, SClassifier, parentRow), parentGuid);
                            break;
                        case "Method":
                        case "Operation":
                            result = AddMethodTerm(SetParentColumn(dr, SClassifier, parentRow), parentGuid);
                            break;
                        case "MethodParameter":
                            result = AddMethodParameter(SetParentColumn(dr, SMethodName, parentRow), parentGuid);
                            break;
                        case "TestScript":
                            result = AddTestcase(SetParentColumn(dr, SClassifier, parentRow), parentGuid);
                            break;
                        case "Glossary":
                            result = AddGlossaryTerm(dr);
                            break;
                        default:
                            result = DualAddElement(dr, type, parentGuid);
                            break;
                    }
                    ProcessedCount++;
                    if (result == INSERT_FAILED)
                        FailCount++;
                    else
                    {
                        SuccessCount++;
                        dr["EAElementGuid"] = result;
                    }
                    ShowCounts();
                    SetProgressBarValue(ProcessedCount * 100.0 / total);
                }

                if (Session.currentImport == Globals.ImportType.itWord && Session.isContainconnectors)
                    PushWordConnectors(dt);
                if (Isdiagram && Session.AddDIagramForPackage)
                    AddPackageDiagrams();
                Session.Repository.RefreshModelView(EASelectedPackage.PackageID);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Names the row's parent in the column the Add* helper reads it from (the classifier, or
        /// the operation of a parameter) when the document gave none: the GUID of the parent row.
        /// </summary>
        private DataRow SetParentColumn(DataRow dr, string column, DataRow parentRow)
        {
            if (parentRow != null && dr.Table.Columns.Contains(column) && dr[column].ToString() == "")
                dr[column] = parentRow["EAElementGuid"].ToString();
            return dr;
        }

        private void ShowCounts()
        {
            labelProcessed.Invoke(new System.Action(() =>
            {
                labelProcessed.Text = ProcessedCount.ToString();
                labelSuccess.Text = SuccessCount.ToString();
                labelFail.Text = FailCount.ToString();
            }));
        }

        /// <summary>
        /// Creates or updates the element of a row under its parent package or element and writes
        /// the row's properties onto it. Returns the element's GUID, or INSERT_FAILED.
        /// </summary>
        private string DualAddElement(DataRow dr, string Type, string ParentGuid)
        {
            try
            {
                string Name = dr[SName].ToString();
                string Notes = dr[SNotes].ToString();
                string subType = dr[Session.GetPropertyTempIdById("Stereotype")].ToString().Split(',').LastOrDefault();
                string GUID = dr.Table.Columns.Contains(SGUID) ? dr[SGUID].ToString() : "";

                // A row whose GUID names an element of the model updates that element. As for
                // packages, Word keeps GUIDs without braces.
                EA.Element element = null;
                if (GUID != "")
                {
                    RepositotyDetails rd = RepStrut(GUID);
                    element = rd != null ? rd.Eletype : Session.Repository.GetElementByGuid(Session.currentImport == Globals.ImportType.itWord ? "{" + GUID + "}" : GUID);
                }
                bool Update = element != null;
                UpdateProcessStatus((Update ? "Updating " : "Adding New ") + Type, true);
                if (Globals.DEBUG_MODE)
                    return Guid.NewGuid().ToString();

                if (Name.Length > 255)
                    Name = TrimName(Name);
                if (!Update)
                {
                    RepositotyDetails rdParent = RepStrut(ParentGuid);
                    EA.Package parentPkg = rdParent != null ? rdParent.Pactype : Session.Repository.GetPackageByGuid(ParentGuid);
                    if (parentPkg != null)
                        element = parentPkg.Elements.AddNew(Name, Type);
                    else
                        element = (rdParent != null ? rdParent.Eletype : Session.Repository.GetElementByGuid(ParentGuid)).Elements.AddNew(Name, Type);
                    if (Session.applyAutoCounterForName && Session.isAutoCounterEnabledinRepository && string.IsNullOrEmpty(Name))
                    {
                        string val = AutoNumberData.GetNextNameAuto(Type, subType, Name);
                        if (val != "")
                            element.Name = val;
                    }
                }
                else if (!Session.applyAutoCounterForName || !string.IsNullOrEmpty(Name))
                    element.Name = Name;
                element.Notes = Notes.Replace("\n", "\r\n");
                element.Update();

                altcount = 1;
                basiccount = 1;
                excepcount = 1;
                precount = 1;
                postcount = 1;
                SetElementProperties(dr, element, Update, Type, subType);
                element.Update();

                UpdateProcessStatus("(" + element.Name + ") - Success");
                ErrorLogs.ImportLog(element.Name + " - " + LanguageUtilities.GetStringValue("NOTIFY_ELEMENT_ADDED_SUCCESSFULLY"));
                Session.WordGuid = element.ElementGUID + "*" + element.Name;
                return element.ElementGUID;
            }
            catch (Exception ex)
            {
                Session.WordGuid = 0.ToString() + "*" + 0.ToString();
                ErrorLogs.LogException(ex);
                UpdateProcessStatus("(" + eleName + ") - Fail");
                if (ex is NullReferenceException)
                    ErrorLogs.ImportLog(eleName + " - " + LanguageUtilities.GetStringValue("ERROR_NOTIFY_PARENT_OBJECT_NOT_FOUND"));
                return INSERT_FAILED;
            }
        }

        /// <summary>A diagram for each package the import wrote, showing the package's elements.</summary>
        private void AddPackageDiagrams()
        {
            foreach (string packageGuid in packageGuidlist.Distinct())
            {
                try
                {
                    EA.Package package = Session.Repository.GetPackageByGuid(packageGuid);
                    diagramName = package.Name;
                    diagram = package.Diagrams.AddNew(diagramName, "Logical");
                    diagram.Update();
                    int top = 20;
                    foreach (EA.Element element in package.Elements)
                    {
                        EA.DiagramObject obj = diagram.DiagramObjects.AddNew("", "");
                        obj.ElementID = element.ElementID;
                        obj.left = 20;
                        obj.right = 180;
                        obj.top = top;
                        obj.bottom = top + 60;
                        obj.Update();
                        top += 80;
                    }
                    diagramGuid.Add(diagram.DiagramGUID);
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Pushes the rows of a connector import: each row joins the element of its source to the
        /// element of its target (by GUID, else by name in the selected package's tree).
        /// </summary>
        private void DualPushEAConnector(System.Data.DataTable dt, string ParentGuid, string PackageName)
        {
            try
            {
                EASelectedPackage = Session.Repository.GetPackageByGuid(ParentGuid);
                getSelectedObjects(EASelectedPackage, RepositoryStructure);
                int total = dt.Rows.Count;
                labelTotal.Invoke(new System.Action(() => labelTotal.Text = total.ToString()));
                for (int i = 0; i < total && !AbortSignal; i++)
                {
                    DataRow dr = dt.Rows[i];
                    int result = AddConnector(ConnectorEndGuid(dr, SConnectorSourceGUID, SConnectorSource), ConnectorEndGuid(dr, SConnectorTargetGUID, SConnectorTarget), dr);
                    ProcessedCount++;
                    if (result == 1)
                        SuccessCount++;
                    else
                        FailCount++;
                    ShowCounts();
                    SetProgressBarValue(ProcessedCount * 100.0 / total);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// The connectors the document's rows name (Session.dtconnectorDefnition): from the element
        /// of each row's name to each element its link names (split on the row's delimiter, found as
        /// its link type says: by name or alias among the imported rows, or by GUID), of the row's
        /// type and stereotype, added as the connector import adds them.
        /// </summary>
        private void PushWordConnectors(System.Data.DataTable dt)
        {
            System.Data.DataTable connectors = new System.Data.DataTable();
            connectors.Columns.Add(SGUID);
            connectors.Columns.Add("EAConnectorType");
            connectors.Columns.Add(Session.GetPropertyTempIdById("Stereotype"));
            foreach (DataRow row in Session.dtconnectorDefnition.Rows)
            {
                string source = ImportedElementGuid(dt, SName, row["Name"].ToString());
                foreach (string link in row["Link"].ToString().Split(new[] { row["ConnectorDelimiter"].ToString() }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string target = row["LinkType"].ToString() == "Guid" ? "{" + CleanPropertyValue(link).Trim('{', '}') + "}"
                        : ImportedElementGuid(dt, row["LinkType"].ToString() == "Alias" ? Session.GetPropertyTempIdById("Alias") : SName, link);
                    AddConnector(source, target, connectors.Rows.Add("", row["ConnectorType"], row["ConnectorStereotype"]));
                }
            }
        }

        private string ImportedElementGuid(System.Data.DataTable dt, string column, string value)
        {
            DataRow row = dt.Rows.Cast<DataRow>().FirstOrDefault(r => r["EAElementGuid"].ToString() != "" && CleanPropertyValue(r[column].ToString()) == CleanPropertyValue(value));
            return row != null ? row["EAElementGuid"].ToString() : "";
        }

        private string ConnectorEndGuid(DataRow dr, string guidColumn, string nameColumn)
        {
            if (dr.Table.Columns.Contains(guidColumn) && dr[guidColumn].ToString() != "")
                return dr[guidColumn].ToString();
            RepositotyDetails rd = dr.Table.Columns.Contains(nameColumn) ? RepStrut(dr[nameColumn].ToString(), "otElement") : null;
            return rd != null ? rd.ObjGuid : "";
        }

        /// <summary>
        /// A property value without the markup the document reader wraps around formatted runs
        /// (Session.lstStyle) and without the blanks and line breaks around it.
        /// </summary>
        private string CleanPropertyValue(string value)
        {
            foreach (string tag in Session.lstStyle)
                value = value.Replace(tag, "");
            return value.Trim(' ', '\t', '\r', '\n');
        }

        /// <summary>
        /// Adds a package and everything below it (packages, elements and their child elements)
        /// to the cached repository structure.
        /// </summary>
        private void getSelectedObjects(EA.Package package, List<RepositotyDetails> structure)
        {
            structure.Add(new RepositotyDetails { Pactype = package, ObjName = package.Name, ObjGuid = package.PackageGUID, ObjType = package.ParentID == 0 ? "otModel" : "otPackage" });
            foreach (EA.Element element in package.Elements)
                AddElementToStructure(element, structure);
            foreach (EA.Package child in package.Packages)
                getSelectedObjects(child, structure);
        }

        private void AddElementToStructure(EA.Element element, List<RepositotyDetails> structure)
        {
            structure.Add(new RepositotyDetails { Eletype = element, ObjName = element.Name, ObjGuid = element.ElementGUID, ObjType = "otElement", ObjMethdCount = element.Methods.Count });
            foreach (EA.Element child in element.Elements)
                AddElementToStructure(child, structure);
        }

        /// <summary>
        /// Adds or updates the element's constraints of one kind: one constraint for each
        /// '*'-separated part of the text. Pre- and post-conditions are numbered ("Pre-condition1").
        /// </summary>
        private void AddElementConstraint(string ElementGUID, string Name, string Type, string Notes)
        {
            try
            {
                RepositotyDetails rd = RepStrut(ElementGUID, "GUID");
                EA.Element ele = rd != null && rd.Eletype != null ? rd.Eletype : Session.Repository.GetElementByGuid(ElementGUID);
                foreach (string part in Notes.Split('*'))
                {
                    string constraintName = Name;
                    if (Type == "Pre-condition")
                        constraintName = Name + precount++;
                    else if (Type == "Post-condition")
                        constraintName = Name + postcount++;
                    EA.Constraint constraint = null;
                    foreach (EA.Constraint existing in ele.Constraints)
                        if (existing.Name == constraintName && existing.Type == Type)
                            constraint = existing;
                    UpdateProcessStatus((constraint == null ? "Adding New" : "Updating") + " Constraint (" + constraintName + ")", true);
                    if (constraint == null)
                        constraint = ele.Constraints.AddNew(constraintName, Type);
                    constraint.Notes = part.Trim('\t', '\n', '\r');
                    constraint.Update();
                    UpdateProcessStatus(" - Success", false);
                }
                ele.Constraints.Refresh();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                UpdateProcessStatus(" - Fail", false);
            }
        }

        /// <summary>Allocates the ','-separated resources to the element (those it has not yet).</summary>
        private void AddElementResources(string ElementGUID, string Resources)
        {
            try
            {
                RepositotyDetails rd = RepStrut(ElementGUID, "GUID");
                EA.Element ele = rd != null && rd.Eletype != null ? rd.Eletype : Session.Repository.GetElementByGuid(ElementGUID);
                foreach (string resource in Resources.Split(',').Select(r => r.Trim()).Where(r => r != ""))
                {
                    if (ele.Resources.GetByName(resource) != null)
                        continue;
                    EA.Resource newResource = ele.Resources.AddNew(resource, "");
                    newResource.Update();
                }
                ele.Resources.Refresh();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>Releases an Office object the import held (a COM object; others need nothing).</summary>
        private void releaseObject(object obj)
        {
            try
            {
                if (obj != null && Marshal.IsComObject(obj))
                    Marshal.ReleaseComObject(obj);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
    }
}
