/*
 * Resolves repository GUIDs for the parent of an imported element or method, maps complexity
 * labels to numeric codes, and writes scenarios onto a repository element. The two resolvers look
 * first in the imported DataTable by the SName column, then in the cached RepositoryStructure
 * list, and then in the live repository through Session.Repository and EASelectedPackage; they
 * return an empty string when nothing matches. AddElementScenario splits Notes on '*' into
 * scenario texts. For each text it either updates the scenario whose name is Name plus a running
 * counter, or adds a new one, storing plain notes or steps split on '.'. The counters basiccount,
 * excepcount and altcount are form state that advance as scenarios are written, so generated names
 * depend on the order of calls. Progress is reported through UpdateProcessStatus.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EA;
using DataTable = System.Data.DataTable;

namespace EAWordImporter
{
    public partial class ProgressForm : Form
    {
        /// <summary>
        /// Returns the GUID of the element named elementName under the parent that row dr points
        /// to, or "" when no match is found or any exception is thrown. The GUID argument is read
        /// only in hierarchy format, where it is taken as the parent's GUID.
        /// </summary>
        private string ToGetElementParentGuid(string elementName, DataRow dr, string GUID)
        {
            var repositoryGuid = "";
            EA.Element objRepositorySearch = null;
            try
            {
                // The row's own table is searched so that a sibling row can supply the parent's
                // GUID.
                var dt = dr.Table;

                // Zero or one hierarchy entries selects the simple format, where the single column
                // named by col identifies the parent; more entries switch to the hierarchy format.
                if (hierarchyFormat.Count <= 1)
                {
                    #region Simple Format

                    var PropertyName = col;
                    // The property name is mapped to the temporary column id used in the table;
                    // the parent-based branch runs only if that column exists in the table.
                    var PropertyNameId = GetPropertyTempIdById(PropertyName);

                    if (PropertyName != "" && dt.Columns.Contains(PropertyNameId))
                    {
                        var CheckElement = dr[PropertyNameId].ToString();
                        // Single quotes are doubled so the filter stays a valid DataTable string
                        // literal; for example a parent value of O'Neil becomes 'O''Neil'.
                        var test2 = dt.Select("[" + SName + "] = '" + CheckElement.Replace("'", "''") + "'");

                        if (test2.Length > 0)
                        {
                            // Only the first matching row is used, and its EAElementGuid is taken
                            // as the parent's GUID.
                            var Guid = test2[0]["EAElementGuid"].ToString();
                            // The RepStrut entry for that GUID is checked for a package first and
                            // then an element, and elementName is looked up among that container's
                            // child elements.
                            var ObjRepoData = RepStrut(Guid, "GUID");
                            if (ObjRepoData != null)
                            {
                                if (ObjRepoData.Pactype != null)
                                    objRepositorySearch = ObjRepoData.Pactype.Elements.GetByName(elementName);
                                else if (ObjRepoData.Eletype != null)
                                    objRepositorySearch = ObjRepoData.Eletype.Elements.GetByName(elementName);
                            }

                            // If the cached entry gave nothing, the live repository is asked for a
                            // package with that GUID.
                            if (objRepositorySearch == null)
                            {
                                Package pack = Session.Repository.GetPackageByGuid(Guid);
                                if (pack != null)
                                    objRepositorySearch = pack.Elements.GetByName(elementName);
                            }

                            if (objRepositorySearch != null)
                                repositoryGuid = objRepositorySearch.ElementGUID;

                            // Once a parent row has been found, this returns even when empty, so
                            // the name-only fallbacks below are not tried.
                            return repositoryGuid;
                        }

                        // With no parent row and a ParentName column, the parent is ignored. The
                        // first element entry in RepositoryStructure with the same name wins, and
                        // otherwise a direct child of the selected package.
                        if (PropertyName == "ParentName")
                        {
                            var objRepositorySearchObj = RepositoryStructure.AsEnumerable()
                                .Where(Objrow => Objrow.ObjName == elementName)
                                .Where(Objrow => Objrow.ObjType == "otElement").FirstOrDefault();
                            if (objRepositorySearchObj != null)
                            {
                                repositoryGuid = objRepositorySearchObj.ObjGuid;
                            }
                            else
                            {
                                objRepositorySearch = EASelectedPackage.Elements.GetByName(elementName);
                                if (objRepositorySearch != null)
                                    repositoryGuid = objRepositorySearch.ElementGUID;
                            }

                            return repositoryGuid;
                        }

                        // For columns whose names start with "Parent Name ", a non-empty cell
                        // value is treated as the name of the parent package.
                        if (PropertyName.StartsWith("Parent Name "))
                        {
                            if (CheckElement != "")
                            {
                                // The package is taken from the RepStrut entry for that name, or
                                // else from a direct child package of the selected package with
                                // that name; deeper packages are not searched here.
                                var ObjRepoData = RepStrut(CheckElement, "otPackage");
                                Package parentPackage = null;
                                if (ObjRepoData != null)
                                    parentPackage = ObjRepoData.Pactype;
                                else
                                    parentPackage = EASelectedPackage.Packages.GetByName(CheckElement);
                                if (parentPackage != null)
                                {
                                    objRepositorySearch = parentPackage.Elements.GetByName(elementName);
                                    if (objRepositorySearch != null)
                                        repositoryGuid = objRepositorySearch.ElementGUID;
                                }

                                return repositoryGuid;
                            }

                            // An empty parent cell falls back to the same name-only lookup as the
                            // ParentName case.
                            var objRepositorySearchObj = RepositoryStructure.AsEnumerable()
                                .Where(Objrow => Objrow.ObjName == elementName)
                                .Where(Objrow => Objrow.ObjType == "otElement").FirstOrDefault();
                            if (objRepositorySearchObj != null)
                            {
                                repositoryGuid = objRepositorySearchObj.ObjGuid;
                            }
                            else
                            {
                                objRepositorySearch = EASelectedPackage.Elements.GetByName(elementName);
                                if (objRepositorySearch != null)
                                    repositoryGuid = objRepositorySearch.ElementGUID;
                            }

                            return repositoryGuid;
                        }
                    }
                    else
                    {
                        // Without a parent column, rows with the same name are searched.
                        // Member-level types such as attributes, methods and glossary entries are
                        // excluded, so only element rows can supply the GUID.
                        var matchingRows = dt.Select("[" + SName + "]= '" + (elementName ?? "").Replace("'", "''") + "' and EAElementType not in ('Attribute', 'Method', 'MethodParameter','Operation','TestScript','Glossary')");
                        if (matchingRows.Length == 0)
                        {
                            // No such row: the first cached element entry with this name is
                            // returned, and otherwise a direct child of the selected package is
                            // looked up.
                            var objRepositorySearchObj = RepositoryStructure.AsEnumerable()
                                .Where(Objrow => Objrow.ObjName == elementName)
                                .Where(Objrow => Objrow.ObjType == "otElement").FirstOrDefault();
                            if (objRepositorySearchObj != null)
                                return objRepositorySearchObj.ObjGuid;

                            objRepositorySearch = EASelectedPackage.Elements.GetByName(elementName);
                            if (objRepositorySearch != null)
                                repositoryGuid = objRepositorySearch.ElementGUID;
                        }
                        else
                        {
                            // The loop returns on its first pass, so only the first matching row
                            // counts. A DBNull cell passes the null test and converts to "".
                            foreach (DataRow item in matchingRows)
                            {
                                if (item["EAElementGuid"] != null)
                                    repositoryGuid = item["EAElementGuid"].ToString();
                                return repositoryGuid;
                            }
                        }
                    }

                    #endregion
                }
                else
                {
                    #region Hierarchy Format

                    // flag becomes true if any hierarchy column present in the table has a
                    // non-empty value in this row; for example, hierarchy columns A and B holding
                    // "" and "Pkg" give true.
                    var flag = false;
                    foreach (var prop in hierarchyFormat)
                    {
                        var PropertyNameId = GetPropertyTempIdById(prop).ToString();
                        if (dt.Columns.Contains(PropertyNameId))
                            if (dr[PropertyNameId].ToString() != "")
                                flag = true;
                    }

                    // With no hierarchy value in the row, the element is located by name alone, as
                    // in the simple format.
                    if (!flag)
                    {
                        var objRepositorySearchObj = RepositoryStructure.AsEnumerable()
                            .Where(Objrow => Objrow.ObjName == elementName)
                            .Where(Objrow => Objrow.ObjType == "otElement").FirstOrDefault();
                        if (objRepositorySearchObj != null)
                        {
                            return objRepositorySearchObj.ObjGuid;
                        }

                        objRepositorySearch = EASelectedPackage.Elements.GetByName(elementName);
                    }
                    else
                    {
                        // Otherwise the GUID argument identifies the parent. The lookup tries the
                        // cached entry, then a package with that GUID, then an element with that
                        // GUID, which finds elements nested inside another element.
                        var ObjRepoData = RepStrut(GUID, "GUID");
                        if (ObjRepoData != null)
                        {
                            if (ObjRepoData.Pactype != null)
                            {
                                objRepositorySearch = ObjRepoData.Pactype.Elements.GetByName(elementName);
                            }
                            else if (ObjRepoData.Eletype != null)
                            {
                                objRepositorySearch = ObjRepoData.Eletype.Elements.GetByName(elementName);
                            }
                        }

                        if (objRepositorySearch == null)
                        {
                            Package pack = Session.Repository.GetPackageByGuid(GUID);

                            if (pack != null)
                            {
                                objRepositorySearch = pack.Elements.GetByName(elementName);
                            }
                            else
                            {
                                EA.Element ele = Session.Repository.GetElementByGuid(GUID);
                                if (ele != null)
                                    objRepositorySearch = ele.Elements.GetByName(elementName);
                            }
                        }
                    }

                    // Both hierarchy paths, including the selected-package lookup, end here to
                    // turn the found element into its GUID.
                    if (objRepositorySearch != null)
                        repositoryGuid = objRepositorySearch.ElementGUID;

                    #endregion
                }
            }
            catch (Exception)
            {
            }

            // This is reached when a lookup finds nothing, when the simple-format column matches
            // none of the handled cases, or after a swallowed exception.
            return repositoryGuid;
        }

        /// <summary>
        /// Returns a GUID for the method called MethodName. The first Method or Operation row of
        /// that name in dt supplies it. Otherwise the methods of cached elements that have a
        /// non-zero ObjMethdCount are searched. The result is "" if nothing matches.
        /// </summary>
        private string ToGetMethodParentGuid(string MethodName, DataTable dt)
        {
            EA.Method objRepositorySearch = null;
            var repositoryGuid = "";
            var test2 = dt.Select("[" + SName + "]= '" + (MethodName ?? "").Replace("'", "''") + "' and EAElementType in ('Method', 'Operation')");
            if (test2.Length <= 0)
            {
                // Only element entries with at least one method are scanned, which avoids opening
                // the method collections of every cached object.
                var objRepositorySearchObj = RepositoryStructure.AsEnumerable().Where(Objrow => Objrow.ObjMethdCount != 0)
                    .Where(Objrow => Objrow.ObjType == "otElement");
                foreach (var testObj in objRepositorySearchObj)
                {
                    try
                    {
                        // An exact GetByName match does not end the loop, so a later element with
                        // the same method name overwrites the result and the last exact match
                        // wins.
                        objRepositorySearch = testObj.Eletype.Methods.GetByName(MethodName);
                        if (objRepositorySearch != null)
                        {
                            repositoryGuid = objRepositorySearch.MethodGUID;
                        }
                        else
                        {
                            // When the exact lookup returns null, the methods are compared
                            // ignoring case, and a match returns at once only while no GUID has
                            // been found yet.
                            foreach (EA.Method useMeth in testObj.Eletype.Methods)
                            {
                                if (useMeth.Name.ToLower() == MethodName.ToLower())
                                {
                                    if (repositoryGuid == "")
                                    {
                                        repositoryGuid = objRepositorySearch.MethodGUID;
                                        return repositoryGuid;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // When GetByName throws, the methods are scanned ignoring case, and the
                        // first match returns its GUID if none was found before; for example
                        // "getname" matches a method named "GetName".
                        foreach (EA.Method useMeth in testObj.Eletype.Methods)
                        {
                            if (useMeth.Name.ToLower() == MethodName.ToLower())
                            {
                                if (repositoryGuid == "")
                                {
                                    repositoryGuid = useMeth.MethodGUID;
                                    return repositoryGuid;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Only the first matching row is used. Its EAElementGuid is returned, or "" for a
                // DBNull cell.
                foreach (DataRow item in test2)
                {
                    if (item["EAElementGuid"] != null)
                        repositoryGuid = item["EAElementGuid"].ToString();
                    return repositoryGuid;
                }
            }

            return repositoryGuid;
        }
        /// <summary>
        /// Normalises a complexity value to "1", "2" or "3". Those three codes pass through
        /// unchanged, "Easy", "Medium" and "Difficult" map to 1, 2 and 3, and every other value
        /// falls to "1". That includes null, because a null switch value reaches the default case,
        /// and lowercase labels, because the cases are case-sensitive; for example "medium" gives
        /// "1".
        /// </summary>
        public string ToAssignComplexity(string PropertyValue)
        {
            if (PropertyValue != "1" && PropertyValue != "2" && PropertyValue != "3")
            {
                switch (PropertyValue)
                {
                    case "Easy":
                        PropertyValue = "1";
                        break;
                    case "Medium":
                        PropertyValue = "2";
                        break;
                    case "Difficult":
                        PropertyValue = "3";
                        break;
                    default:
                        PropertyValue = "1";
                        break;
                }
            }

            return PropertyValue;
        }

        /// <summary>
        /// Writes scenarios from Notes onto the element with the given GUID. The "Alternate" name
        /// has its own branch and counter; every other name uses the basic-path or exception
        /// counter chosen by Type.
        /// </summary>
        private void AddElementScenario(string ElementGUID, string Type, string Name, string Notes)
        {
            try
            {
                EA.Element ele = null;

                // The element comes from the cached RepStrut entry when it holds one; otherwise it
                // is fetched from the repository by GUID.
                var elementDetails = RepStrut(ElementGUID, "GUID");
                if (elementDetails != null)
                {
                    if (elementDetails.Eletype != null)
                        ele = elementDetails.Eletype;
                    else
                        ele = Session.Repository.GetElementByGuid(ElementGUID);
                }
                else
                {
                    ele = Session.Repository.GetElementByGuid(ElementGUID);
                }

                
                if (Name != "Alternate")
                {
                    // Each '*'-separated piece becomes one scenario. For example, "Login ok*Retry"
                    // gives two pieces, and a leading '*' gives an empty first piece, which is
                    // still written.
                    var ScenarioValue = Notes.Split('*');
                    foreach (var str in ScenarioValue)
                    {
                        // Only tabs and line breaks are trimmed from both ends; spaces are kept.
                        var TempStr = str.TrimStart('\t', '\n', '\r').TrimEnd('\t', '\n', '\r');
                        var flag = false;
                        foreach (EA.Scenario scenarios in ele.Scenarios)
                        {
                            // The counter is chosen by Type: basiccount for the basic-path types,
                            // excepcount for the exception types, and 0 otherwise. An existing
                            // scenario matches on Name plus that number; for example, Name "Basic
                            // Path" with basiccount 2 looks for "Basic Path2".
                            var BCount = 0;
                            if (Type == "Basic Path" || Type == "Scenario_BasicPath_Structured")
                                BCount = basiccount;
                            else if (Type == "Exception" || Type == "Scenario_Exception_Structured")
                                BCount = excepcount;

                            if (scenarios.Name == Name + BCount)
                            {
                                // Plain types replace the scenario's notes, while structured types
                                // rebuild its step list.
                                if (Type == "Basic Path" || Type == "Exception")
                                {
                                    UpdateProcessStatus("Updating Scenario (" + Name + ")",true);
                                    flag = true;
                                    scenarios.Notes = TempStr;
                                }
                                else if (Type == "Scenario_BasicPath_Structured" || Type == "Scenario_Exception_Structured")
                                {
                                    UpdateProcessStatus("Updating Scenario (" + Name + ")", true);
                                    for (short i = 0; i <= scenarios.Steps.Count - 1; i++)
                                    {
                                        scenarios.Steps.Delete(i);
                                    }


                                    // The text is XML-unescaped and then split on '.', and each
                                    // non-empty piece becomes an actor step. For example, "Open
                                    // form. Save." yields the steps "Open form" and " Save", and
                                    // the trailing empty piece is skipped.
                                    var SteoValues = CommonUtilities.UnEscapeXmlSpecialCharacters(TempStr).Split('.');
                                    for (var j = 0; j < SteoValues.Length; j++)
                                    {
                                        if (SteoValues[j].ToString() != "")
                                        {
                                            EA.ScenarioStep newstep = scenarios.Steps.AddNew(SteoValues[j], "stActor");
                                            newstep.Update();
                                        }
                                    }

                                    scenarios.Steps.Refresh();
                                    flag = true;
                                }

                                // After a successful save, a counter advances only when Name
                                // itself is "Basic Path" or "Exception", and the scan stops. A
                                // failed save is reported, and the scan continues over the
                                // remaining scenarios.
                                if (scenarios.Update())
                                {
                                    if (Name == "Basic Path")
                                        basiccount++;
                                    else if (Name == "Exception")
                                        excepcount++;
                                    ele.Scenarios.Refresh();
                                    UpdateProcessStatus(" - Success", false);
                                    break;
                                }

                                UpdateProcessStatus(" - FAIL :: " + scenarios.GetLastError(), false);
                            }
                        }

                        // No scenario was updated for this piece, so a new one is added for the
                        // handled types.
                        if (!flag)
                        {
                            EA.Scenario newScenario;
                            if (Type == "Basic Path" || Type == "Exception")
                            {
                                // The counter is read and advanced before the scenario is saved,
                                // so it moves on even if the save fails.
                                var BCount = 0;
                                if (Type == "Basic Path")
                                {
                                    UpdateProcessStatus("Adding New Scenario (" + Name + ")", true);
                                    BCount = basiccount;
                                    basiccount++;
                                }
                                else if (Type == "Exception")
                                {
                                    UpdateProcessStatus("Adding New Scenario (" + Name + ")", true);
                                    BCount = excepcount;
                                    excepcount++;
                                }

                                // The scenario is created with Type as its scenario type, and its
                                // name carries the counter value from before the increment.
                                newScenario =
                                    ele.Scenarios.AddNew(Name + BCount, Type);
                                newScenario.Notes = TempStr;

                                if (newScenario.Update())
                                {
                                    ele.Scenarios.Refresh();
                                    UpdateProcessStatus(" - Success", false);
                                }
                                else
                                    UpdateProcessStatus(" - FAIL :: " + newScenario.GetLastError(), false);
                            }
                            else if (Type == "Scenario_BasicPath_Structured" || Type == "Scenario_Exception_Structured")
                            {
                                // Structured types are stored as plain "Basic Path" or "Exception"
                                // scenarios, with the text placed in steps rather than notes.
                                var BCount = 0;
                                var ScenarioType = "";
                                if (Type == "Scenario_BasicPath_Structured")
                                {
                                    ScenarioType = "Basic Path";
                                    UpdateProcessStatus("Adding New Scenario (" + Name + ")", true);
                                    BCount = basiccount;
                                    basiccount++;
                                }
                                else if (Type == "Scenario_Exception_Structured")
                                {
                                    ScenarioType = "Exception";
                                    UpdateProcessStatus("Adding New Scenario (" + Name + ")", true);
                                    BCount = excepcount;
                                    excepcount++;
                                }

                                newScenario =
                                    ele.Scenarios.AddNew(Name + BCount, ScenarioType);
                                var SteoValues =CommonUtilities.UnEscapeXmlSpecialCharacters(TempStr).Split('.');
                                for (var j = 0; j < SteoValues.Length; j++)
                                {
                                    if (SteoValues[j].ToString() != "")
                                    {
                                        EA.ScenarioStep newstep = newScenario.Steps.AddNew(SteoValues[j], "stActor");
                                        newstep.Update();
                                    }
                                }

                                // The step collection is refreshed before the scenario is saved so
                                // the newly added steps are reloaded.
                                newScenario.Steps.Refresh();
                                if (newScenario.Update())
                                {
                                    ele.Scenarios.Refresh();
                                    UpdateProcessStatus(" - Success", false);
                                }
                                else
                                {
                                    UpdateProcessStatus(" - FAIL :: " + newScenario.GetLastError(), false);
                                }
                            }
                        }
                    }
                }

                // Alternate scenarios use altcount for their names, and both the plain and
                // structured forms are stored with the scenario type "Alternate".
                if (Name == "Alternate")
                {
                    var AltScenarioValue = Notes.Split('*');
                    foreach (var str in AltScenarioValue)
                    {
                        var TempStr = str.TrimStart('\t', '\n', '\r').TrimEnd('\t', '\n', '\r');
                        var flag = false;
                        foreach (EA.Scenario scenarios in ele.Scenarios)
                        {
                            // A match needs both the counted name, such as "Alternate0", and an
                            // existing scenario type of "Alternate".
                            if (scenarios.Name == Name + altcount && scenarios.Type == "Alternate")
                            {
                                if (Type == "Alternate")
                                {
                                    UpdateProcessStatus("Updating Scenario (" + Name + ")", true);
                                    flag = true;
                                    scenarios.Notes = TempStr;
                                }
                                else if (Type == "Scenario_Alternate_Structured")
                                {
                                    for (short i = 0; i <= scenarios.Steps.Count - 1; i++)
                                    {
                                        scenarios.Steps.Delete(i);
                                    }

                                    var SteoValues =  CommonUtilities.UnEscapeXmlSpecialCharacters(TempStr).Split('.');
                                    for (var j = 0; j < SteoValues.Length; j++)
                                    {
                                        if (SteoValues[j].ToString() != "")
                                        {
                                            EA.ScenarioStep newstep = scenarios.Steps.AddNew(SteoValues[j], "stActor");
                                            newstep.Update();
                                        }
                                    }

                                    scenarios.Steps.Refresh();
                                    flag = true;
                                }

                                // Here altcount advances on every successful update, whatever the
                                // Type, and the scan stops at the first scenario saved.
                                if (scenarios.Update())
                                {
                                    altcount++;
                                    ele.Scenarios.Refresh();
                                    UpdateProcessStatus(" - Success", false);
                                    break;
                                }

                                UpdateProcessStatus(" - FAIL :: " + scenarios.GetLastError(), false);
                            }
                        }

                        if (!flag)
                        {
                            EA.Scenario newScenario;
                            // In this branch altcount advances only after a successful save, so a
                            // failed add leaves the same name for the next piece.
                            if (Type == "Alternate")
                            {
                                UpdateProcessStatus("Adding New Scenario (" + Name + ")", true);
                                newScenario =
                                    ele.Scenarios.AddNew(Name + altcount, Type);
                                newScenario.Notes = TempStr;
                                if (newScenario.Update())
                                {
                                    altcount++;
                                    ele.Scenarios.Refresh();
                                    UpdateProcessStatus(" - Success", false);
                                }
                                else
                                {
                                    UpdateProcessStatus(" - FAIL :: " + newScenario.GetLastError(), false);
                                }
                            }
                            else if (Type == "Scenario_Alternate_Structured")
                            {
                                UpdateProcessStatus("Adding New Scenario (" + Name + ")", true);
                                newScenario =
                                    ele.Scenarios.AddNew(Name + altcount, "Alternate");
                                var SteoValues =CommonUtilities.UnEscapeXmlSpecialCharacters(TempStr).Split('.');
                                for (var j = 0; j < SteoValues.Length; j++)
                                {
                                    if (SteoValues[j].ToString() != "")
                                    {
                                        EA.ScenarioStep newstep = newScenario.Steps.AddNew(SteoValues[j], "stActor");
                                        newstep.Update();
                                    }
                                }

                                newScenario.Steps.Refresh();
                                if (newScenario.Update())
                                {
                                    altcount++;
                                    ele.Scenarios.Refresh();
                                    UpdateProcessStatus(" - Success", false);
                                }
                                else
                                {
                                    UpdateProcessStatus(" - FAIL :: " + newScenario.GetLastError(), false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the processing of any remaining pieces; it is logged and not
                // rethrown.
                ErrorLogs.LogException(e);
            }
        }
    }
}
