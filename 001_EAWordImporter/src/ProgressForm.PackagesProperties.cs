/*
 * Turns rows of an imported table into a parent hierarchy and into packages in the EA repository.
 * setMultipleParent walks the "Parent Name n" columns level by level. It writes a "::"-joined path
 * into each row's DocNameSpace and returns a lookup table of parent names with their namespace and
 * style parent. During Excel imports, GETPGUID looks a row's parent GUID up in a table of that
 * shape held in dtMPN. DualAddPackage finds a package by GUID (first through RepStrut's cached
 * RepositoryStructure, then in the repository), then moves and updates it or adds a new one under
 * the parent; SetElementProperties then writes the row's mapped PROPERTY_ columns onto the
 * package's element, and results go back through the returned GUID and Session.WordGuid.
 */
using EA;
using EAWordImporter;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Notify progression of import process to User
    /// </summary>
    public partial class ProgressForm : Form
    {
        #region MultipleParentImport

        /// <summary>
        /// Resolves the GUID of a row's parent from dtMPN. It only searches during Excel imports
        /// when dtMPN has rows. It returns "" when the search is skipped, when nothing matches, or
        /// when the lookup throws, in which case the exception is logged.
        /// </summary>
        public string GETPGUID(DataRow dr, string Parameter = "")
        {
            if (Session.currentImport == Globals.ImportType.itExcel && dtMPN.Rows.Count > 0)
            {
                try
                {
                    if (dtMPN.Columns.Contains("HierarchyNamespace"))
                    {
                        // Outer colons are trimmed and single quotes are doubled for the Select
                        // filter syntax. For example, "::Root::O'Neil::" becomes the filter value
                        // "Root::O''Neil". This matches how setMultipleParent stores
                        // HierarchyNamespace.
                        DataRow[] drb = dtMPN.Select("HierarchyNamespace = '" + Parameter.TrimStart(':').TrimEnd(':').Replace("'", "''") + "'");
                        if (drb.Length > 0)
                        {
                            // When several rows share the namespace, the first match wins.
                            return drb[0]["EAGuid"].ToString();
                        }
                    }
                    else
                    {
                        // Without a namespace column, the lookup follows a chain. It finds the row
                        // for col, takes its Parent, and finds the row whose DocumentColumnName
                        // equals that Parent. It maps that row's ColumnName to a temp id, reads
                        // the parent's name from that column of dr, and returns the EAGuid of the
                        // row with that Name.
                        DataRow[] drc = dtMPN.Select("ColumnName = '" + col + "'");
                        if (drc.Length > 0)
                        {
                            string parentp = drc[0]["Parent"].ToString();
                            DataRow[] drd = dtMPN.Select("DocumentColumnName = '" + parentp + "'");
                            if (drd.Length > 0)
                            {
                                var clmn = GetPropertyTempIdById(drd[0]["ColumnName"].ToString());
                                // If dr has no such column, nothing is returned here and the
                                // method falls through to "".
                                if (dr.Table.Columns.Contains(clmn))
                                {
                                    var parentName = dr[clmn].ToString();
                                    DataRow[] dre = dtMPN.Select("Name = '" + parentName.Replace("'", "''") + "'");
                                    if (dre.Length > 0)
                                    {
                                        return dre[0]["EAGuid"].ToString();
                                    }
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
            // The empty string is the only not-found result callers can test for.
            return "";
        }

        /// <summary>
        /// Builds one hierarchy level per style row. It fills DocNameSpace on every row of dtFinal
        /// and collects the distinct parent names of each level. Any exception is logged, and an
        /// empty DataTable with no columns is returned instead.
        /// </summary>
        public DataTable setMultipleParent(DataTable dtFinal, string topParentGuid, DataTable dtStyles, DataTable dtTableProperties)
        {
            try
            {
                // These columns are the ones GETPGUID reads: HierarchyNamespace for the direct
                // lookup, and ColumnName, Parent and DocumentColumnName for the chained one.
                DataTable dtms = new DataTable();
                dtms.Columns.Add("DocumentColumnName");
                dtms.Columns.Add("ColumnName");
                dtms.Columns.Add("Name");
                dtms.Columns.Add("Parent");
                dtms.Columns.Add("EAGuid");
                dtms.Columns.Add("HierarchyNamespace");

                // The column is created here so that each row can be given its path further down.
                if (dtFinal.Columns.Contains("DocNameSpace") == false)
                    dtFinal.Columns.Add("DocNameSpace");
                DataRow drlast = null;
                // With three style rows, count becomes 2 and drlast is the third style. The loop
                // below then handles levels 1 to 3.
                int count = dtStyles.Rows.Count;
                // With at least one style row, the last style gives the deepest level and count
                // becomes its index. With zero style rows, count stays as it is and no last
                // style is picked.
                if (count > 0)
                {
                    count = count - 1;
                    drlast = dtStyles.Rows[count];
                }
                string prp = "";
                var name = drlast != null ? drlast["name"].ToString() : "";
                // prp is the element property mapped to the deepest style's name. If any table
                // property maps to ParentName, prp is overridden to "ParentName", and that
                // switches off the parent-type block further down.
                var drprp = dtTableProperties.Select("name='" + name + "'").FirstOrDefault();
                prp = drprp != null ? drprp["elementProperty"].ToString() : "";
                DataRow[] dr34 = dtTableProperties.Select("elementProperty='ParentName'");
                if (dr34.Length > 0) prp = "ParentName";
                // This loop runs once even with zero style rows, because count stays 0 in that
                // case.
                for (int i = 0; i <= count; i++)
                {
                    string ds = "Parent Name " + Convert.ToInt32(i + 1).ToString();
                    string clname = GetPropertyTempIdById(ds);
                    int position = -1;
                    // hierarchyFormat is rebuilt for each level. At i = 1 it holds "Parent Name 1"
                    // and "Parent Name 2", the columns that make up that level's path.
                    hierarchyFormat = new List<string>();
                    string[] ns;
                    for (int pn = 1; pn <= Convert.ToInt32(i + 1); pn++)
                    {
                        if (!hierarchyFormat.Contains("Parent Name " + pn.ToString()))
                            hierarchyFormat.Add("Parent Name " + pn.ToString());
                    }
                    // position is the ordinal of this level's column. While it stays -1, the level
                    // adds no paths and no names.
                    if (dtFinal.Columns.Contains(clname))
                        position = dtFinal.Columns[clname].Ordinal;
                    else
                    {
                        // When the level's own column is absent, the single ParentName column
                        // stands in, if a table property maps to it. ds then names that property,
                        // or is empty if none does.
                        DataRow[] drp = dtTableProperties.Select("elementProperty = 'ParentName'");
                        if (drp.Length > 0)
                        {
                            if (dtFinal.Columns.Contains(SParentName))
                                position = dtFinal.Columns[SParentName].Ordinal;
                            ds = "ParentName";
                        }
                        else
                            ds = string.Empty;
                        // This only matches at the deepest level, where i + 1 equals the style
                        // count. That entry is moved to the end as ds. For example, with three
                        // styles and no "Parent Name 3" column, the list becomes "Parent Name 1",
                        // "Parent Name 2", "ParentName".
                        if (hierarchyFormat.Contains("Parent Name " + dtStyles.Rows.Count.ToString()))
                        {
                            hierarchyFormat.Remove("Parent Name " + dtStyles.Rows.Count.ToString());
                            hierarchyFormat.Add(ds);
                        }
                    }
                    // ns has one slot per style row, and hierarchyFormat never holds more entries
                    // than that, so count1 stays in range. With zero style rows ns is empty, and
                    // the ns.Count() > 0 check prevents any write.
                    ns = new string[dtStyles.Rows.Count];
                    if (position != -1)
                    {
                        var Namespaceset = new List<string>();
                        var Names = CommonUtilities.DataTableColumnToList(dtFinal, position);
                        foreach (DataRow dr in dtFinal.Rows)
                        {
                            int count1 = 0;
                            foreach (string split in hierarchyFormat)
                            {
                                string clmnname = null;
                               
                                    var clm = GetPropertyTempIdById(split);
                                    // Slots whose column is missing from the row are not written.
                                    // count1 still advances, so each level keeps its own slot.
                                    if (dr.Table.Columns.Contains(clm) && ns.Count() > 0)
                                    {
                                        clmnname = dr[GetPropertyTempIdById(split)].ToString();
                                       ns[count1] =clmnname;
                                    }
                                count1++;
                            }
                            // string.Join writes null slots as empty text. With three styles at
                            // level 2, ["A", "B", null] gives "A::B::", which is later trimmed to
                            // "A::B".
                            string NameSpacePath = string.Join("::", ns);
                            Namespaceset.Add(NameSpacePath);
                            dr["DocNameSpace"] = NameSpacePath;
                            // This block is skipped when prp resolves to "ParentName". Otherwise
                            // an empty parent value marks the row as sitting directly under a
                            // package with id "0".
                            if (dtFinal.Columns.Contains(GetPropertyTempIdById(prp)) && prp != "ParentName")
                            {
                                var p = 0;
                                var par = dr[GetPropertyTempIdById(prp)].ToString();
                                if (par == "")
                                {
                                    dr["EAElementParentId"] = "0";
                                    dr["EAElementParentType"] = "Package";
                                }
                                else
                                {
                                    // A parent value "Sales" yields the type
                                    // "Sales*FromEARepository", and the id is p, which is always
                                    // 0.
                                    dr["EAElementParentType"] = par + "*FromEARepository";
                                    dr["EAElementParentId"] = p;
                                }
                            }
                        }
                        // Names and Namespaceset are indexed together by j, so entry j of each
                        // must come from the same row of dtFinal.
                        for (var j = 0; j <= Names.Count - 1; j++)
                        {
                            DataRow[] drcheck;
                            if (dtms.Columns.Contains("HierarchyNamespace"))
                                drcheck = dtms.Select("Name = '" + Names[j].Replace("'", "''") + "' and HierarchyNamespace = '" + Namespaceset[j].TrimStart(':').TrimEnd(':').Replace("'", "''") + "'");
                            else
                                drcheck = dtms.Select("Name='" + Names[j].Replace("'", "''") + "'");
                            // Empty names are skipped, and a name is added only once per
                            // namespace. The same name can therefore appear under two different
                            // paths.
                            if (drcheck.Length == 0 && Names[j] != "")
                            {

                                // dm is the table property mapped to ds. If none exists, dm is
                                // null, and the outer catch returns an empty table.
                                DataRow dm = dtTableProperties.Select("elementProperty='" + ds + "'").FirstOrDefault();
                                // dn is the style whose name equals the column's document name.
                                // Its parent is recorded as Parent, which is the link GETPGUID's
                                // chained lookup follows.
                                DataRow dn = dtStyles.Select("name='" + dm["Name"]?.ToString() + "'").FirstOrDefault();
                                DataRow newrow = dtms.NewRow();
                                newrow["DocumentColumnName"] = dm["Name"];
                                newrow["ColumnName"] = ds;
                                newrow["Name"] = Names[j];
                                if (dn != null) newrow["Parent"] = dn["parent"];
                                if (dtms.Columns.Contains("HierarchyNamespace"))
                                    newrow["HierarchyNamespace"] = Namespaceset[j].TrimStart(':').TrimEnd(':');
                                dtms.Rows.Add(newrow);
                            }
                        }
                    }
                }
                // EAGuid is left unset in every row added here.
                return dtms;
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the first 225 characters. For a 300-character name, Weak is 75 and the substring
        /// length is 300 - 75 = 225. The only caller passes names longer than 255 characters, so
        /// the length is always in range.
        /// </summary>
        public string TrimName(string Name)
        {
            int Weak = Name.Length - 225;
            return Name.Substring(0, Name.Length - Weak);
        }

        public string GetPropertyTempIdById(string PropertyId)
        {
            // The lookup has one body for the suite, in Session.
            return Session.GetPropertyTempIdById(PropertyId);
        }

        #endregion MultipleParentImport

        #region MethodToProcess_Packages,Element

        /// <summary>
        /// Searches the cached RepositoryStructure and returns its first match, or null when
        /// nothing matches or Type is not one of the four cases.
        /// </summary>
        public RepositotyDetails RepStrut(string Name, string Type = "GUID")
        {
            RepositotyDetails FirstRepositoryStructure = null;
            switch (Type)
            {
                // The otModel case matches on GUID alone, whatever the object's type.
                case "otModel":
                    {
                        FirstRepositoryStructure = RepositoryStructure.AsEnumerable()
                                                        .Where(Objrow => Objrow.ObjGuid == Name)
                                                        .FirstOrDefault();
                        break;
                    }
                // The otPackage and otElement cases match on name and type. When names repeat, the
                // first cached entry wins.
                case "otPackage":
                    {
                        FirstRepositoryStructure = RepositoryStructure.AsEnumerable()
                                                        .Where(Objrow => Objrow.ObjName == Name)
                                                        .Where(Objrow => Objrow.ObjType == "otPackage")
                                                        .FirstOrDefault();
                        break;
                    }
                case "otElement":
                    {
                        FirstRepositoryStructure = RepositoryStructure.AsEnumerable()
                                                        .Where(Objrow => Objrow.ObjName == Name)
                                                        .Where(Objrow => Objrow.ObjType == "otElement")
                                                        .FirstOrDefault();
                        break;
                    }
                // The default GUID case also matches on GUID but excludes model rows, so a package
                // and a model sharing a GUID resolve to the package.
                case "GUID":
                    {
                        FirstRepositoryStructure = RepositoryStructure.AsEnumerable()
                                                        .Where(Objrow => Objrow.ObjGuid == Name)
                                                        .Where(Objrow => Objrow.ObjType != "otModel")
                                                        .FirstOrDefault();
                        break;
                    }
            }
            return FirstRepositoryStructure;
        }

        /// <summary>
        /// Adds a package for the row or updates an existing one, and returns its GUID. On any
        /// failure it returns INSERT_FAILED. ParentGuid names the package to add under, or to move
        /// to when havingparent is set.
        /// </summary>
        private string DualAddPackage(DataRow dr, string ParentGuid, int TreePos, bool havingparent)
        {
            string NewGUID = "";
            string ProcessName = "";
            bool Update = false;
            EA.Package NewPack = null;
            var PriorParentGUID = ParentGuid;
            try
            {
                #region GetData

                // subType is the last comma-separated stereotype. "A,B" gives "B", and an empty
                // cell gives "".
                var Type = dr[Session.GetPropertyTempIdById("Stereotype")].ToString();
                string subType = Type.Split(',').LastOrDefault();
                var Name = dr[SName].ToString();
                var Notes = dr[SNotes].ToString();
                var Version = dr[SVersion].ToString();
                string GUID = null;
                // GUID stays null when the table has no GUID column. Neither the cache nor the
                // repository lookup then finds a package, and a new one is added.
                if (dr.Table.Columns.Contains(SGUID)) GUID = dr[SGUID].ToString();

                #region Check GUID's for Update.

                EA.Package EAPackage = null;
                RepositotyDetails ReStrut = RepStrut(GUID);
                if (ReStrut != null)
                    EAPackage = ReStrut.Pactype;
                else
                {
                    // Word imports hold GUIDs without braces, so "X" is looked up as "{X}". Excel
                    // GUIDs are used as they are.
                    if (Session.currentImport == Globals.ImportType.itExcel)
                        EAPackage = Session.Repository.GetPackageByGuid(GUID);
                    else if (Session.currentImport == Globals.ImportType.itWord)
                        EAPackage = Session.Repository.GetPackageByGuid("{" + GUID + "}");
                }

                if (EAPackage != null)
                {
                    // The package is moved only when a parent is given, the parent is not the
                    // package itself, and the parent is not the model.
                    if (PriorParentGUID != GUID && havingparent && ModelGuid != PriorParentGUID)
                    {
                        EA.Package PARENTPkg = null;
                        RepositotyDetails ReStrut1 = RepStrut(PriorParentGUID);
                        if (ReStrut1 != null)
                            PARENTPkg = ReStrut1.Pactype;
                        else
                            PARENTPkg = Session.Repository.GetPackageByGuid(PriorParentGUID);
                        if (PARENTPkg != null)
                        {
                            int Parentid = PARENTPkg.PackageID;
                            // ParentID changes only for a parent with a nonzero id, but Update is
                            // saved either way.
                            if (Parentid != 0)
                                EAPackage.ParentID = PARENTPkg.PackageID;
                            EAPackage.Update();
                            // Only the new parent's cached package collection is refreshed, so
                            // that it lists the moved package.
                            if (ReStrut1 != null) ReStrut1.Pactype.Packages.Refresh();
                        }
                    }
                    NewGUID = EAPackage.PackageGUID;
                    Update = true;
                }

                #endregion Check GUID's for Update.

                #endregion GetData

                #region Add/Update Package

                if (Update)
                    UpdateProcessStatus("Updating Package", true);
                else
                    UpdateProcessStatus("Adding New Package", true);
                // packName keeps the row's name for the failure message in the catch block.
                packName = Name;
                // In debug mode a random GUID is returned, and nothing is added or updated. A move
                // done above has already been saved, though.
                if (Globals.DEBUG_MODE)
                {
                    return Guid.NewGuid().ToString();
                }

                {
                    #region Find Parent Package

                    EA.Package parentPkg = null;
                    // If the parent is found in neither place, parentPkg is null. AddNew then
                    // throws, and the catch blocks report the parent as not found.
                    RepositotyDetails ReStrut2 = RepStrut(PriorParentGUID);
                    if (ReStrut2 != null)
                        parentPkg = ReStrut2.Pactype;
                    else
                        parentPkg = Session.Repository.GetPackageByGuid(PriorParentGUID);

                    #endregion Find Parent Package

                    #region AddPackage

                    if (!Update)
                    {
                        try
                        {
                            #region Clears Data and Inserts it.

                            //Added try catch for AddNew with subtype, Since Package type is lost otherwise.
                            try { NewPack = parentPkg.Packages.AddNew("", string.IsNullOrEmpty(subType) ? "Package" : subType); }
                            catch
                            { NewPack = parentPkg.Packages.AddNew("", ""); }

                            //Trim Excel Name length - better do this when capturing it from the docuemnt, but no (.net) clue how that works
                            String workName = Name;

                            // EA names are cut to 225 characters once they exceed 255, so a
                            // 256-character name also drops to 225.
                            if (workName.Length > 255)
                                workName = TrimName(workName);

                            // An empty name is replaced by a placeholder, so a new package always
                            // has a name.
                            if (workName == "")
                                workName = "_missingPackageName";

                            // The auto counter only names packages whose source name is empty. The
                            // placeholder is passed as the fallback, and it is also used if the
                            // counter returns "".
                            if (Session.applyAutoCounterForName && Session.isAutoCounterEnabledinRepository && string.IsNullOrEmpty(Name))
                            {
                                string val = AutoNumberData.GetNextNameAuto("Package", subType, workName);
                                if (val != "")
                                    NewPack.Name = val;
                                else
                                    NewPack.Name = workName;
                            }
                            else
                            {
                                NewPack.Name = workName;
                            }
                            ProcessName = NewPack.Name;
                            // Bare line feeds become CRLF, so "a\nb" is stored as "a\r\nb".
                            NewPack.Notes = Notes.Replace("\n", "\r\n");
                            NewPack.Version = Version;
                            NewPack.TreePos = TreePos;
                            NewPack.Update();

                            #endregion Clears Data and Inserts it.
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                            // The exception is rethrown so that the outer catch sets WordGuid to
                            // "0*0" and returns INSERT_FAILED.
                            throw;
                        }
                        // The cached parent's package list is refreshed so it includes the new
                        // package.
                        if (ReStrut2 != null) ReStrut2.Pactype.Packages.Refresh();
                        if (Session.currentImport == Globals.ImportType.itExcel)
                            getSelectedObjects(NewPack, RepositoryStructure);
                        NewGUID = NewPack.PackageGUID;
                        ErrorLogs.ImportLog(NewPack.Name + " - " + LanguageUtilities.GetStringValue("NOTIFY_PACKAGE_ADDED_SUCCESSFULLY"));
                        UpdateProcessStatus("(" + ProcessName + ") - Success");
                    }

                    #endregion AddPackage

                    #region UpdatePackage

                    else
                    {
                        // The existing name is kept only when the auto counter is on and the row's
                        // name is empty. In that case ProcessName stays "".
                        if (!Session.applyAutoCounterForName || (Session.applyAutoCounterForName && !string.IsNullOrEmpty(Name)))
                        {
                            ProcessName = EAPackage.Name = Name;
                        }
                        EAPackage.Notes = Notes.Replace("\n", "\r\n");
                        EAPackage.Version = Version;
                        EAPackage.TreePos = TreePos;
                        EAPackage.Update();
                        NewGUID = EAPackage.PackageGUID;
                        UpdateProcessStatus("(" + EAPackage.Name + ") - Success");
                    }

                    #endregion UpdatePackage

                    // The GUID is recorded for both the add and update paths, and only after the
                    // package has been saved.
                    Isdiagram = true;
                    packageGuidlist.Add(NewGUID);

                    #region Element operation

                    //Element Creation
                    EA.Element element = null;
                    // The package's own element shares its GUID, so the element is found by the
                    // same value, first in the cache and then in the repository.
                    RepositotyDetails ReStrut3 = RepStrut(NewGUID);
                    if (ReStrut3 != null)
                    {
                        if (ReStrut3.Eletype != null)
                            element = ReStrut3.Eletype;
                        else
                            element = Session.Repository.GetElementByGuid(NewGUID);
                    }
                    else
                        element = Session.Repository.GetElementByGuid(NewGUID);
                    // These counters are reset to 1 for each package before the row's properties
                    // are written.
                    altcount = 1;
                    basiccount = 1;
                    excepcount = 1;
                    precount = 1;
                    postcount = 1;

                    // element may be null here. SetElementProperties catches the resulting
                    // exceptions column by column, and Update is skipped below.
                    SetElementProperties(dr, element, Update, "Package", subType);

                    if (element != null)
                        element.Update();

                    #endregion Element operation

                    // WordGuid is "guid*name", for example "{G}*Orders". For an updated package
                    // whose name was kept, the part after the "*" is empty.
                    Session.WordGuid = NewGUID + "*" + ProcessName;
                    return NewGUID;
                }

                #endregion Add/Update Package
            }
            catch (Exception ex)
            {
                // "0*0" marks a failure for readers of WordGuid.
                Session.WordGuid = 0.ToString() + "*" + 0.ToString();
                ErrorLogs.LogException(ex);
                UpdateProcessStatus("(" + packName + ") - Fail");
                // This message is the null-reference text, which here most often comes from a
                // missing parent package.
                if (ex.Message == "Object reference not set to an instance of an object.")
                    ErrorLogs.ImportLog(packName + " - " + LanguageUtilities.GetStringValue("ERROR_NOTIFY_PARENT_OBJECT_NOT_FOUND"));
                return INSERT_FAILED;
            }
        }
        /// <summary>
        /// Writes a row's mapped properties onto an element (a package's own element or an
        /// imported element): scenarios, constraints, resources, the element's fields, its
        /// stereotypes and its tagged values. Name and Notes are set by the caller.
        /// </summary>
        private void SetElementProperties(DataRow dr, EA.Element element, bool Update, string objectType, string subType)
        {
            // Each column has its own try block, so a failing property is logged and the remaining
            // columns are still written.
            foreach (DataColumn column in dr.Table.Columns)
            {
                try
                {
                    string ColumnName = column.ColumnName;
                    // Whether a column is a tagged value comes from the session's mapping of temp
                    // ids. Only columns whose names start with "PROPERTY_" are handled.
                    bool ISTaggedvalue = Session.GetIsTaggedValueByTempId(ColumnName);
                    if (ColumnName.StartsWith("PROPERTY_"))
                    {
                        string PropName = Session.GetPropertyIdByTempId(ColumnName);
                        // Parent Name columns are never written as tagged values. As plain
                        // properties they reach the default branch.
                        if (PropName.StartsWith("Parent Name")) ISTaggedvalue = false;
                        // Name and Notes were already set on the package or element by the
                        // caller, and a connector's column is joined after the elements, so they
                        // are skipped here.
                        if (PropName != "Name" && PropName != "Notes" && PropName != "Connector")
                        {
                            string ColumnValue = dr[ColumnName].ToString();
                            //Method to clean a property value depending on sub text/formatting from copying data from excel
                            if (!ISTaggedvalue)
                            {
                                // Non-empty values go through the switch. Empty values only reach
                                // the Alias handling in the else branch.
                                if (!(string.IsNullOrEmpty(ColumnValue)))
                                {
                                    // Properties listed in sMultiLineProps keep their text
                                    // uncleaned.
                                    if (!Session.sMultiLineProps.Contains(PropName))
                                        ColumnValue = CleanPropertyValue(ColumnValue);

                                    // Structured scenario names are passed with the plain scenario
                                    // type as the second value. For example,
                                    // Scenario_Exception_Structured uses type "Exception".
                                    switch (PropName)
                                    {
                                        case "Scenario_Exception":
                                            AddElementScenario(element.ElementGUID, "Exception", "Exception", ColumnValue);
                                            break;

                                        case "Scenario_Exception_Structured":
                                            AddElementScenario(element.ElementGUID, "Scenario_Exception_Structured", "Exception", ColumnValue);
                                            break;

                                        case "Scenario_Alternate":
                                            AddElementScenario(element.ElementGUID, "Alternate", "Alternate", ColumnValue);
                                            break;

                                        case "Scenario_Alternate_Structured":
                                            AddElementScenario(element.ElementGUID, "Scenario_Alternate_Structured", "Alternate", ColumnValue);
                                            break;

                                        case "Scenario_BasicPath":
                                            AddElementScenario(element.ElementGUID, "Basic Path", "Basic Path", ColumnValue);
                                            break;

                                        case "Scenario_BasicPath_Structured":
                                            AddElementScenario(element.ElementGUID, "Scenario_BasicPath_Structured", "Basic Path", ColumnValue);
                                            break;

                                        case "Constraint_Precondition":
                                            AddElementConstraint(element.ElementGUID, "Pre-condition", "Pre-condition", ColumnValue);
                                            break;

                                        case "Constraint_Postcondition":
                                            AddElementConstraint(element.ElementGUID, "Post-condition", "Post-condition", ColumnValue);
                                            break;

                                        case "Constraint_Process":
                                            AddElementConstraint(element.ElementGUID, "Process", "Process", ColumnValue);
                                            break;

                                        case "Constraint_Invariant":
                                            AddElementConstraint(element.ElementGUID, "Invariant", "Invariant", ColumnValue);
                                            break;

                                        case "Complexity":
                                            element.Complexity = ToAssignComplexity(ColumnValue);
                                            break;

                                        case "Resources":
                                            AddElementResources(element.ElementGUID, ColumnValue);
                                            break;

                                        case "Tag":
                                            element.Tag = ColumnValue;
                                            break;

                                        case "GenType":
                                            element.Gentype = ColumnValue;
                                            break;

                                        case "Phase":
                                            element.Phase = ColumnValue;
                                            break;

                                        // On an update, a differing stereotype is confirmed with
                                        // the user before the element is changed.
                                        case "Stereotype":
                                            try
                                            {
                                                if (Update)
                                                {
                                                    string stereo = element.Stereotype;
                                                    // Splitting on ':' keeps the last part, so
                                                    // "Profile::Req" compares as "Req". A qualified
                                                    // column value is compared with FQStereotype
                                                    // instead.
                                                    if (stereo.Contains("::"))
                                                        stereo = stereo.Split(':').LastOrDefault();
                                                    if (ColumnValue.Contains("::"))
                                                        stereo = element.FQStereotype;
                                                    // The dialog appears only when the "apply to all"
                                                    // check box is off, the element already has a
                                                    // stereotype, and the names differ ignoring case.
                                                    if (!CommonUtilities.StereotypeCheckBox && element.Stereotype != "" && stereo.ToLower() != ColumnValue.ToLower())
                                                    {
                                                        using (StereotypeForm s = new StereotypeForm(element, ColumnValue, objectType))
                                                        {
                                                            // The abort button is disabled through Invoke, on
                                                            // the form's own thread, while the modal dialog is
                                                            // open, and re-enabled after it closes.
                                                            this.labelSuccess.Invoke(new Action(() => this.buttonAbort.Enabled = false));
                                                            s.ShowDialog();
                                                            this.labelSuccess.Invoke(new Action(() => this.buttonAbort.Enabled = true));
                                                            if (s.DialogResult == DialogResult.Abort)
                                                            {
                                                                this.labelSuccess.Invoke(new Action(() => this.buttonAbort.PerformClick()));
                                                                if (this.AbortSignal)
                                                                {
                                                                    // This break leaves the switch, so on an abort no
                                                                    // stereotype is written for this element.
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                    }
                                                    // When CommonUtilities.Ok is set, all stereotypes
                                                    // are cleared before the new ones are written.
                                                    if (CommonUtilities.Ok)
                                                    {
                                                        element.StereotypeEx = "";
                                                        element.Update();

                                                    }
                                                }

                                                // The stereotypes are assigned from last to first,
                                                // saving after each. For "A,B,C" the order is C, B,
                                                // then A, leaving the first listed stereotype as the
                                                // last one set.
                                                string[] Stereotype = ColumnValue.Split(',');
                                                for (int iter = Stereotype.Length - 1; iter > -1; iter--)
                                                {
                                                    element.Stereotype = Stereotype[iter].ToString();
                                                    element.Update();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                ErrorLogs.LogException(ex);
                                            }
                                            break;

                                        case "Status":
                                            element.Status = ColumnValue;
                                            break;

                                        // Any other property is set by reflection on the member of
                                        // the same name, so PropName must match an element
                                        // property exactly.
                                        default:
                                            try
                                            {
                                                element.GetType().InvokeMember(PropName, BindingFlags.SetProperty, null, element, new object[] { ColumnValue });
                                            }
                                            catch (Exception ex)
                                            {
                                                ErrorLogs.LogException(ex);
                                                // After logging, the set is tried once more, but
                                                // only if the member is visible as a property.
                                                if (element.GetType().GetProperty(PropName) != null)
                                                    element.GetType().InvokeMember(PropName, BindingFlags.SetProperty, null, element, new object[] { ColumnValue });
                                            }

                                            break;
                                    }
                                }
                                else
                                {
                                    // On a new element with an empty Alias cell, the auto counter
                                    // is applied when enabled, and the result is saved at once.
                                    if (PropName == "Alias" && !Update)
                                    {
                                        if (Session.isAutoCounterEnabledinRepository && Session.applyAutoCounterForAlias)
                                        {
                                            string val = AutoNumberData.GetNextAliasAuto(objectType, subType, ColumnValue);
                                            if (val != "")
                                                element.Alias = val;
                                            else
                                                element.Alias = ColumnValue;
                                        }
                                        else
                                            element.Alias = ColumnValue;
                                        element.Update();
                                    }
                                    else if ((PropName == "Alias" && !Session.applyAutoCounterForAlias) || (Session.applyAutoCounterForAlias && !string.IsNullOrEmpty(ColumnValue)))
                                    {
                                        element.Alias = ColumnValue;
                                    }
                                }
                            }
                            else
                            {
                                bool Istaggedvaluepresent = false;
                                bool refresh = false;
                                // Tag names match ignoring case, and every matching tag is
                                // updated, duplicates included.
                                foreach (TaggedValue t in element.TaggedValues)
                                {
                                    if (t.Name.ToLower() == PropName.ToLower())
                                    {
                                        Istaggedvaluepresent = true;
                                        // Values over 255 characters are stored as "<memo>", with
                                        // the full text in Notes. A 300-character value is kept
                                        // only in Notes.
                                        if (ColumnValue.Length > 255)
                                        { t.Value = "<memo>"; }
                                        else
                                            t.Value = ColumnValue;
                                        t.Notes = ColumnValue;
                                        t.Update();
                                        refresh = true;
                                    }
                                }
                                if (refresh) element.TaggedValues.Refresh();

                                // A tag is added only when none matched. It goes through the same
                                // 255-character rule, and the collection is refreshed after each
                                // add.
                                if (!(Istaggedvaluepresent))
                                {
                                    TaggedValue TV = element.TaggedValues.AddNew("", "");
                                    try
                                    {
                                        TV.Name = PropName;
                                        if (ColumnValue.Length > 255)
                                        { TV.Value = "<memo>"; }
                                        else
                                            TV.Value = ColumnValue;
                                        TV.Notes = ColumnValue;
                                        TV.Update();
                                        element.TaggedValues.Refresh();
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLogs.LogException(ex);
                                    }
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
        }

        #endregion MethodToProcess_Packages,Element
    }
}
