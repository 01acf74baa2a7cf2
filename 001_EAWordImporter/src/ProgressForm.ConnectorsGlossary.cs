/*
 * Writes rows from an imported table into the open model repository as connectors, connector
 * tagged values, glossary terms and tests. Each method takes one DataRow and reports progress
 * through UpdateProcessStatus. AddConnector creates or updates a connector between two elements
 * found by GUID, then walks the row's columns: it maps PROPERTY_ columns to connector fields or
 * end settings through the session's property map, and passes tagged-value columns to
 * AddConnectorTag. AddGlossaryTerm upserts a term by its text, and AddTestcase upserts a test on a
 * parent element found by GUID, using returnTestClass to turn class names into numbers. Connector
 * results go back through Session.WordGuid as 'GUID*name', and errors are logged through ErrorLogs
 * rather than rethrown.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using EA;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Windows.Forms;

namespace EAWordImporter
{
    public partial class ProgressForm : Form
    {
        /// <summary>
        /// Returns 1 when the connector was created or updated. Returns 0 when an end element or
        /// the existing connector is missing, when source equals target, or when the create or
        /// update step throws. Source and Target are element GUIDs. A non-empty GUID cell in the
        /// row switches from create to update mode, and that choice also decides how the constraint
        /// columns below behave.
        /// </summary>
        private int AddConnector(string Source, string Target, DataRow dr)
        {
            string SGUID = "";
            // The row's GUID cell picks the branch below; ToString on a DBNull cell gives an empty
            // string, so a null cell also leads to creation.
            SGUID = dr[this.SGUID].ToString();
            // Stays 0 on every early return, so callers see failure unless the whole create or
            // update path finishes.
            int Result = 0;
            Connector eaCon = null;
            Element eaTargetEle = null;
            Element eaSourceEle = null;
            // getting from cached (optimized)
            List<string> AllTypes = GetCachedConnectorTypes();


            // Exceptions from lookup, creation or the final StyleEx trim land in the outer catch
            // and give 0; property errors are caught per column before they reach it.
            try
            {
                if (SGUID == "")
                {
                    eaSourceEle = Session.Repository.GetElementByGuid(Source);
                    eaTargetEle = Session.Repository.GetElementByGuid(Target);
                    // Both ends must resolve and their GUID strings must differ, so a row pointing
                    // an element at itself is reported as a failure instead of creating a
                    // connector.
                    if (eaSourceEle != null && eaTargetEle != null && Source != Target)
                    {
                        // The connector type comes from the row and is normalised in three steps
                        // so it can match a name in the cached type list.
                        string ctype = dr["EAConnectorType"].ToString();
                        // 'Abstraction' in any letter case is imported as a Trace connector.
                        ctype = (ctype.ToLower() == "abstraction") ? "Trace" : ctype;
                        // Whitespace is stripped, so 'Information Flow' becomes 'InformationFlow'
                        // before matching.
                        ctype = new string((from c in ctype
                                            where !char.IsWhiteSpace(c)
                                            select c).ToArray());
                        // The match ignores case but returns the cached list's own spelling; if
                        // nothing matches, FirstOrDefault makes ctype null and that null is what
                        // AddNew receives.
                        ctype = AllTypes.Where(x => x.ToLower().Equals(ctype.ToLower())).Select(x => x).FirstOrDefault();
                        // The connector is added through the source element's collection, and the
                        // client and supplier IDs are then set explicitly from the two elements
                        // before the first Update writes it.
                        eaCon = (Connector)eaSourceEle.Connectors.AddNew("", ctype);
                        eaCon.ClientID = eaSourceEle.ElementID;
                        eaCon.SupplierID = eaTargetEle.ElementID;
                        eaCon.Update();
                        UpdateProcessStatus("Adding Connector(" + eaSourceEle.Name + ")", true);
                        UpdateProcessStatus(" - Success");
                        // Publishes the connector GUID and source name joined by '*', the same
                        // layout the update branch uses; AddTestcase's failure path writes '0*0'
                        // here instead.
                        Session.WordGuid = eaCon.ConnectorGUID + "*" + eaSourceEle.Name;
                    }
                    else
                    {
                        // A missing end element, or a source equal to the target, stops the row
                        // here without writing anything to the repository.
                        UpdateProcessStatus("Adding Connector", true);
                        UpdateProcessStatus(" - Fail");
                        return Result;
                    }
                }
                else
                {
                    // Update mode reattaches an existing connector: both its ends are reset to the
                    // given elements, whatever they were before.
                    eaCon = Session.Repository.GetConnectorByGuid(SGUID);
                    eaSourceEle = Session.Repository.GetElementByGuid(Source);
                    eaTargetEle = Session.Repository.GetElementByGuid(Target);
                    if (eaCon != null && eaSourceEle != null && eaTargetEle != null  && Source != Target)
                    {
                        eaCon.ClientID = eaSourceEle.ElementID;
                        eaCon.SupplierID = eaTargetEle.ElementID;
                        eaCon.Update();
                        UpdateProcessStatus("Updating Connector(" + eaSourceEle.Name + ")", true);
                        UpdateProcessStatus(" - Success");
                        Session.WordGuid = eaCon.ConnectorGUID + "*" + eaSourceEle.Name;
                    }
                    else
                    {
                        UpdateProcessStatus("Updating Connector", true);
                        UpdateProcessStatus(" - Fail");
                        return Result;
                    }
                }
              
                // From here both branches share one property pass over every column of the row's
                // table.
                if (eaCon != null)
                {
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        // Each column has its own try, so a bad value such as non-numeric text for
                        // an Ordered column is logged and the remaining columns are still applied.
                        try
                        {
                            string ColName = dc.ColumnName;
                            // Looked up for every column so that mapped columns flagged as tagged
                            // values go to AddConnectorTag instead of the property switch.
                            bool bln = Session.GetIsTaggedValueByTempId(ColName);

                            //for Properties--PROPERTY_
                            if (ColName.StartsWith("PROPERTY_") || ColName == "EAConnectorType")
                            {
                                //for Property ID
                                string PropertyID = Session.GetPropertyIdByTempId(ColName);
                                //column values for mapped properties
                                string ColVal = dr[ColName].ToString();

                                //Remove Unwanted characters EXCEPT when converting MultiLine Notes
                                if (!Session.sMultiLineProps.Contains(PropertyID))
                                {
                                    // Multi-line properties keep their raw text; every other value
                                    // goes through CleanPropertyValue first.
                                    ColVal = CleanPropertyValue(ColVal);
                                }

                                //skip tagged values
                                if (!bln)
                                {
                                    // Empty cells leave the connector field unchanged and skip the
                                    // Update, so a blank column never clears an existing value.
                                    if (!string.IsNullOrEmpty(ColVal))
                                    {
                                        // PropertyID is the mapped property name, not the column
                                        // name; names not listed here fall through to the
                                        // reflection default.
                                        switch (PropertyID)
                                        {
                                            case "Name":
                                                eaCon.Name = ColVal;
                                                break;
                                            case "Alias":
                                                eaCon.Alias = ColVal;
                                                break;
                                            case "Notes":
                                                eaCon.Notes = ColVal;
                                                break;
                                            case "Stereotype":
                                                try
                                                {
                                                    // A comma list is applied from last to first with an
                                                    // Update after each, so the stereotype left at the
                                                    // end is the first entry; for 'a,b' it is set to 'b'
                                                    // and then to 'a'.
                                                    string[] strTest = ColVal.Split(',');
                                                    for (int i = strTest.Length - 1; i > -1; i--)
                                                    {
                                                        eaCon.Stereotype = strTest[i].ToString();
                                                        eaCon.Update();
                                                    }
                                                }
                                                catch (Exception error)
                                                {
                                                    // Errors here are only logged; the break still runs
                                                    // and the Update after the switch follows.
                                                    ErrorLogs.LogException(error);
                                                }
                                                break;
                                            case "Style":
                                                // Style text is appended, not replaced, so each
                                                // Style value adds to the existing StyleEx;
                                                // semicolons at its ends are trimmed once all
                                                // columns are done.
                                                eaCon.StyleEx += ColVal;
                                                break;
                                            case "Constraint_Precondition":
                                                // A new connector has no constraints yet, so one is
                                                // added directly; an existing connector is searched
                                                // first so a reimport does not add a second copy.
                                                if (SGUID == "")
                                                {
                                                    // The name 'Pre-Condition 1' with type
                                                    // 'Pre-condition' is the key that later imports
                                                    // search for in the update branch.
                                                    ConnectorConstraint eaPre = eaCon.Constraints.AddNew("Pre-Condition 1", "Pre-condition");
                                                    eaPre.Notes = ColVal;
                                                    eaPre.Update();
                                                    eaCon.Constraints.Refresh();
                                                }
                                                else
                                                {
                                                    bool IsPreUpdated = false;
                                                    // Every constraint with this exact name and type
                                                    // gets the new notes, and the collection is
                                                    // refreshed after each write.
                                                    foreach (ConnectorConstraint cnt in eaCon.Constraints)
                                                    {
                                                        if (cnt.Name == "Pre-Condition 1" && cnt.Type == "Pre-condition")
                                                        {
                                                            cnt.Notes = ColVal;
                                                            cnt.Update();
                                                            eaCon.Constraints.Refresh();
                                                            IsPreUpdated = true;
                                                        }
                                                    }
                                                    // A fresh pre-condition is added only when no match
                                                    // was found, so this case adds at most one
                                                    // constraint per row.
                                                    if (!IsPreUpdated)
                                                    {
                                                        ConnectorConstraint eaPre = eaCon.Constraints.AddNew("Pre-Condition 1", "Pre-condition");
                                                        eaPre.Notes = ColVal;
                                                        eaPre.Update();
                                                        eaCon.Constraints.Refresh();
                                                    }
                                                }
                                                break;
                                            case "Constraint_Postcondition":
                                                // Same create-or-reuse scheme as the pre-condition
                                                // case, keyed on the name 'Post-Condition 1' and the
                                                // type 'Post-condition'.
                                                if (SGUID == "")
                                                {
                                                    ConnectorConstraint eaPost = eaCon.Constraints.AddNew("Post-Condition 1", "Post-condition");
                                                    eaPost.Notes = ColVal;
                                                    eaPost.Update();
                                                    eaCon.Constraints.Refresh();
                                                }
                                                else
                                                {
                                                    bool IsPostUpdated = false;
                                                    foreach (ConnectorConstraint cnt in eaCon.Constraints)
                                                    {
                                                        if (cnt.Name == "Post-Condition 1" && cnt.Type == "Post-condition")
                                                        {
                                                            cnt.Notes = ColVal;
                                                            cnt.Update();
                                                            eaCon.Constraints.Refresh();
                                                            IsPostUpdated = true;
                                                        }
                                                    }
                                                    if (!IsPostUpdated)
                                                    {
                                                        ConnectorConstraint eaPost = eaCon.Constraints.AddNew("Post-Condition 1", "Post-condition");
                                                        eaPost.Notes = ColVal;
                                                        eaPost.Update();
                                                        eaCon.Constraints.Refresh();
                                                    }
                                                }
                                                break;
                                            //For Source Object
                                            case "Connector_Source_Multiplicity":
                                                // ClientEnd is the source end and SupplierEnd the
                                                // target end, matching the ClientID and SupplierID
                                                // set above.
                                                eaCon.ClientEnd.Cardinality = ColVal;
                                                break;
                                            case "Connector_Source_Role":
                                                eaCon.ClientEnd.Role = ColVal;
                                                break;
                                            case "Connector_Source_RoleNote":
                                                eaCon.ClientEnd.RoleNote = ColVal;
                                                break;
                                            case "Connector_Source_RoleType":
                                                eaCon.ClientEnd.RoleType = ColVal;
                                                break;
                                            case "Connector_Source_Ordered":
                                                // Convert.ToInt32 throws on text such as 'yes'; the
                                                // per-column catch logs it and this column is
                                                // skipped.
                                                eaCon.ClientEnd.Ordering = Convert.ToInt32(ColVal);
                                                break;
                                            case "Connector_Source_Allow Duplicates":
                                                // Flags are read as integers and then as booleans,
                                                // so '0' gives false and any other whole number,
                                                // such as '1' or '2', gives true; the text 'true'
                                                // fails the integer parse and is logged.
                                                eaCon.ClientEnd.AllowDuplicates = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            case "Connector_Source_Stereotype":
                                                eaCon.ClientEnd.Stereotype = ColVal;
                                                break;
                                            case "Connector_Source_Alias":
                                                eaCon.ClientEnd.Alias = ColVal;
                                                break;
                                            case "Connector_Source_Access":
                                                eaCon.ClientEnd.Visibility = ColVal;
                                                break;
                                            case "Connector_Source_Navigability":
                                                eaCon.ClientEnd.Navigable = ColVal;
                                                break;
                                            case "Connector_Source_Aggregation":
                                                // The match is case-sensitive: 'Shared' or any
                                                // unknown word falls to the default and sets 0, the
                                                // same as 'none'.
                                                switch (ColVal)
                                                {
                                                    case "none":
                                                        eaCon.ClientEnd.Aggregation = 0;
                                                        break;
                                                    case "shared":
                                                        eaCon.ClientEnd.Aggregation = 1;
                                                        break;
                                                    case "composite":
                                                        eaCon.ClientEnd.Aggregation = 2;
                                                        break;
                                                    default:
                                                        eaCon.ClientEnd.Aggregation = 0;
                                                        break;
                                                }
                                                break;
                                            case "Connector_Source_Constraints":
                                                eaCon.ClientEnd.Constraint = ColVal;
                                                break;
                                            case "Connector_Source_Qualifiers":
                                                eaCon.ClientEnd.Qualifier = ColVal;
                                                break;
                                            case "Connector_Source_Changeable":
                                                eaCon.ClientEnd.IsChangeable = ColVal;
                                                break;
                                            case "Connector_Source_Containment":
                                                eaCon.ClientEnd.Containment = ColVal;
                                                break;
                                            case "Connector_Source_Derived":
                                                eaCon.ClientEnd.Derived = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            case "Connector_Source_Derived Union":
                                                eaCon.ClientEnd.DerivedUnion = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            case "Connector_Source_Owned":
                                                eaCon.ClientEnd.OwnedByClassifier = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            //For Target Object
                                            case "Connector_Target_Multiplicity":
                                                // Target-end cases mirror the source-end ones above,
                                                // with the same conversions applied to SupplierEnd.
                                                eaCon.SupplierEnd.Cardinality = ColVal;
                                                break;
                                            case "Connector_Target_Role":
                                                eaCon.SupplierEnd.Role = ColVal;
                                                break;
                                            case "Connector_Target_RoleNote":
                                                eaCon.SupplierEnd.RoleNote = ColVal;
                                                break;
                                            case "Connector_Target_RoleType":
                                                eaCon.SupplierEnd.RoleType = ColVal;
                                                break;
                                            case "Connector_Target_Ordered":
                                                eaCon.SupplierEnd.Ordering = Convert.ToInt32(ColVal);
                                                break;
                                            case "Connector_Target_Allow Duplicates":
                                                eaCon.SupplierEnd.AllowDuplicates = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            case "Connector_Target_Stereotype":
                                                eaCon.SupplierEnd.Stereotype = ColVal;
                                                break;
                                            case "Connector_Target_Alias":
                                                eaCon.SupplierEnd.Alias = ColVal;
                                                break;
                                            case "Connector_Target_Access":
                                                eaCon.SupplierEnd.Visibility = ColVal;
                                                break;
                                            case "Connector_Target_Navigability":
                                                eaCon.SupplierEnd.Navigable = ColVal;
                                                break;
                                            case "Connector_Target_Aggregation":
                                                // Same case-sensitive mapping as the source end:
                                                // none 0, shared 1, composite 2, anything else 0.
                                                switch (ColVal)
                                                {
                                                    case "none":
                                                        eaCon.SupplierEnd.Aggregation = 0;
                                                        break;
                                                    case "shared":
                                                        eaCon.SupplierEnd.Aggregation = 1;
                                                        break;
                                                    case "composite":
                                                        eaCon.SupplierEnd.Aggregation = 2;
                                                        break;
                                                    default:
                                                        eaCon.SupplierEnd.Aggregation = 0;
                                                        break;
                                                }
                                                break;
                                            case "Connector_Target_Constraints":
                                                eaCon.SupplierEnd.Constraint = ColVal;
                                                break;
                                            case "Connector_Target_Qualifiers":
                                                eaCon.SupplierEnd.Qualifier = ColVal;
                                                break;
                                            case "Connector_Target_Changeable":
                                                eaCon.SupplierEnd.IsChangeable = ColVal;
                                                break;
                                            case "Connector_Target_Containment":
                                                eaCon.SupplierEnd.Containment = ColVal;
                                                break;
                                            case "Connector_Target_Derived":
                                                eaCon.SupplierEnd.Derived = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            case "Connector_Target_Derived Union":
                                                eaCon.SupplierEnd.DerivedUnion = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            case "Connector_Target_Owned":
                                                eaCon.SupplierEnd.OwnedByClassifier = Convert.ToBoolean(Convert.ToInt32(ColVal));
                                                break;
                                            default:
                                                // Any other mapped name is set by reflection as a
                                                // property of that name with the string value; if
                                                // the name is unknown or the property cannot take a
                                                // string, the call throws and the per-column catch
                                                // logs it.
                                                eaCon.GetType().InvokeMember(PropertyID, BindingFlags.SetProperty, null, eaCon, new object[] { ColVal });
                                                break;
                                        }
                                      // Written after each applied column rather than once at the
                                      // end, so values set before a later failing column are
                                      // already saved.
                                      eaCon.Update();

                                    }

                                }
                                //For Tagged Values
                                else
                                {
                                    // Tagged-value columns are passed on as 'name:value' even when
                                    // the cleaned value is empty, which gives a tag with an empty
                                    // value.
                                    AddConnectorTag(PropertyID + ":" + ColVal, eaCon);
                                }
                            }
                            
                        }
                        catch (Exception error)
                        {
                            // Logged, and the loop moves on to the next column.
                            ErrorLogs.LogException(error);
                        }
                    }
                    // Runs once after all columns and removes the leading and trailing semicolons
                    // that appended Style values can leave.
                    eaCon.StyleEx = eaCon.StyleEx.Trim(';');
                }
                // Reached even when some columns failed, since those errors were already caught
                // per column.
                Result = 1;
            }
            catch (Exception)
            {
                // Only the status line is written here; unlike the per-column failures, this
                // exception is not passed to ErrorLogs.
                UpdateProcessStatus(" - Fail");
                Result = 0;
            }

            return Result;

        }

        /// <summary>
        /// Parses CTag as comma-separated 'name:value' pairs and upserts each one as a tagged value
        /// on the connector, matching existing tags by name. Empty input does nothing.
        /// </summary>
        private void AddConnectorTag(string CTag, Connector Connector)
        {
            if (CTag != "")
            {
                // Splitting on commas first breaks a value that contains commas into pieces; the
                // merge loop below rebuilds it.
                string[] strTags = CTag.Split(',');
                // A part with no ':' is treated as a continuation of the value before it, and is
                // joined on with its comma into its own slot, so the next part can join on too. For
                // example "A:x,y,z" becomes "A:x,y,z". A part at index 0 with no ':' stays as it is.
                for (int j = 0; j < strTags.Length; j++)
                {
                    if (!strTags[j].Contains(':'))
                    {
                        if (j - 1 >= 0)
                        {
                            strTags[j] = strTags[j - 1] + "," + strTags[j];
                            // The earlier slot is blanked so the same text is not applied twice,
                            // and blank slots are skipped below.
                            strTags[j - 1] = "";
                        }
                    }
                }
                foreach (string str in strTags)
                {
                    bool IsAssigned = false;
                    // Only exactly two parts are accepted, so a value that itself holds a colon,
                    // such as 'Time:10:30', splits into three parts and is skipped.
                    string[] strTag = str.Split(':');
                    if (strTag.Length == 2)
                    {
                        if (str != "")
                        {
                            // Every existing tag with this name is updated, not just the first
                            // one.
                            foreach (ConnectorTag ConnectorTag in Connector.TaggedValues)
                            {
                                if (ConnectorTag.Name == strTag[0])
                                {
                                    // Values longer than 255 characters are stored as the '<memo>'
                                    // marker in Value with the full text kept in Notes; Notes
                                    // receives the full text in every case.
                                    if (strTag[1].Length > 255)
                                        ConnectorTag.Value = "<memo>";
                                    else
                                        ConnectorTag.Value = strTag[1];
                                    ConnectorTag.Notes = strTag[1];
                                    ConnectorTag.Update();
                                    Connector.TaggedValues.Refresh();
                                    IsAssigned = true;
                                }
                            }
                            // When the connector has no tag of that name, a new one is added using
                            // the same 255-character memo rule and the same notes.
                            if (!IsAssigned)
                            {
                                ConnectorTag eaEleTag = (ConnectorTag)Connector.TaggedValues.AddNew(strTag[0], ((strTag[1].Length > 255) ? "<memo>" : strTag[1]));
                                eaEleTag.ConnectorID = Connector.ConnectorID;
                                eaEleTag.Notes = strTag[1];
                                eaEleTag.Update();
                                Connector.TaggedValues.Refresh();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds or updates a repository glossary term from the row's term, type and meaning
        /// columns. Returns an empty string on success and in debug mode, and INSERT_FAILED when a
        /// repository call throws.
        /// </summary>
        private string AddGlossaryTerm(DataRow dr)
        {
            string term = "";
            string type = "";
            string meanig = "";
            // Each column is optional; a missing column leaves its field as an empty string.
            if (dr.Table.Columns.Contains(this.SGlossary_Term))
            {
                term = dr[this.SGlossary_Term].ToString();
            }
            if (dr.Table.Columns.Contains(this.SGlossary_Type))
            {
                type = dr[this.SGlossary_Type].ToString();
            }
            if (dr.Table.Columns.Contains(this.SGlossary_Meaning))
            {
                meanig = dr[this.SGlossary_Meaning].ToString();
            }
          
            // In debug mode the row is read but nothing is written to the repository.
            if (Globals.DEBUG_MODE)
            {
                return "";
            }
            try
            {
                bool updated = false;
                // Each field longer than 255 characters goes through TrimName before it is stored.
                if (type.Length > 255)
                    type = TrimName(type);
                if (term.Length > 255)
                    term = TrimName(term);
                if (meanig.Length > 255)
                    meanig = TrimName(meanig);
                // Refreshed before the search so terms added by earlier rows in the same import
                // are seen.
                Session.Repository.Terms.Refresh();
                if (Session.Repository.Terms.Count > 0)
                {

                    // Matching is by exact, case-sensitive term text, and every term with that
                    // text gets the new type and meaning.
                    foreach (Term eaTerm in Session.Repository.Terms)
                    {
                        if (eaTerm.Term == term)
                        {
                            UpdateProcessStatus("Updating Glossary Term(" + term + ")", true);
                            updated = true;
                            eaTerm.Type = type;
                            eaTerm.Meaning = meanig;
                            eaTerm.Update();

                        }
                    }
                }
                // A new term is added only when no existing one matched, so reimporting the same
                // row updates instead of duplicating.
                if (!updated)
                {
                    UpdateProcessStatus("Adding New Glossary Term(" + term + ")", true);
                    Term eaTerm = (Term)Session.Repository.Terms.AddNew(term, type);
                    eaTerm.Term = term;
                    eaTerm.Type = type;
                    eaTerm.Meaning = meanig;
                    eaTerm.Update();
                }
                Session.Repository.Terms.Refresh();
                UpdateProcessStatus(" - Success");
            }
            catch (Exception error)
            {
                UpdateProcessStatus(" - Fail");
                ErrorLogs.LogException(error);
                return INSERT_FAILED;
            }
            return "";
        }

        /// <summary>
        /// Maps a test class name to its numeric code: Unit 1, Integration 2, System 3, Acceptance
        /// 4, Scenario 5, Inspection 6. Matching is case-sensitive, so any other text, including
        /// null or 'unit', returns 1.
        /// </summary>
        public int returnTestClass(string testClass)
        {
            switch (testClass)
            {
                case "Unit":
                    return 1;
                case "Integration":
                    return 2;
                case "System":
                    return 3;
                case "Acceptance":
                    return 4;
                case "Scenario":
                    return 5;
                case "Inspection":
                    return 6;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Adds or updates a test on an element, matched by test name, and then applies the mapped
        /// test properties. Returns an empty string on success, a new random GUID string in debug
        /// mode, and INSERT_FAILED when no parent element is found.
        /// </summary>
        private string AddTestcase(DataRow dr, string ParentGuid)
        {
            try
            {
                bool isExistingTest = false;
                Test eaTest;
                string strParent = ParentGuid;
                // The element type text is used only in the status messages below.
                string eleType = CommonUtilities.GetObjectTypeCaseInsensitive(dr["EAElementType"].ToString());
                string Name = dr[SName].ToString();
                if (Name.Length > 255)
                    Name = TrimName(Name);
                string Notes = dr[SNotes].ToString();
                string parenteleType = "";
                if (dr.Table.Columns.Contains("EAElementParentType"))
                    parenteleType = dr["EAElementParentType"].ToString();

                // The row's own GUID is tried first as the parent element, and the classifier
                // column is the fallback.
                string strGuid = dr[this.SGUID].ToString();
                string strParentGuid = dr[this.SClassifier].ToString();
                string strParentGuid6 = "";
                // A value already in braces is taken as a GUID; other non-empty text is resolved
                // through ToGetElementParentGuid, with single quotes doubled before the call.
                if (strParentGuid.StartsWith("{") && strParentGuid.EndsWith("}"))
                {
                    strParentGuid6 = strParentGuid;
                }
                else if (strParentGuid != "")
                {
                    strParentGuid6 = ToGetElementParentGuid(strParentGuid.Replace("'", "''"), dr, ParentGuid);

                }

                eaTest = null;
                Element eaParentEle = null;
                RepositotyDetails RD = null;


                // Lookup order: the cached structure by the row GUID, then the repository by the
                // row GUID, then the same two steps with the classifier GUID.
                if (strGuid != "")
                {
                    // getting cached list
                    RD = RepStrut(strGuid, "GUID");
                    if (RD != null)
                        eaParentEle = RD.Eletype;
                    else
                    {
                        // Excel and Word imports both fetch by the GUID exactly as given; any
                        // other import type leaves the parent null here.
                        if (Session.currentImport == Globals.ImportType.itExcel)
                            eaParentEle = Session.Repository.GetElementByGuid(strGuid);
                        else if (Session.currentImport == Globals.ImportType.itWord)
                            eaParentEle = Session.Repository.GetElementByGuid(strGuid);
                    }

                }
                if (eaParentEle == null)
                {
                    // getting cached list
                    RD = RepStrut(strParentGuid6, "GUID");
                    if (RD != null)
                        eaParentEle = RD.Eletype;
                    else
                    {
                        if (Session.currentImport == Globals.ImportType.itExcel)
                            eaParentEle = Session.Repository.GetElementByGuid(strParentGuid6);
                        else if (Session.currentImport == Globals.ImportType.itWord)
                            eaParentEle = Session.Repository.GetElementByGuid("{" + strParentGuid6.Trim('{', '}') + "}");
                    }
                }

                if (eaParentEle != null)
                {
                    // Tests are scanned by exact name; the first match is reused and the loop
                    // stops there.
                    for (short j = 0; j < eaParentEle.Tests.Count; j += 1)
                    {
                        eaTest = (Test)eaParentEle.Tests.GetAt(j);
                        if (eaTest.Name == Name)
                        {
                            eaTest.Update();
                            isExistingTest = true;
                            break;
                        }
                    }
                    string taskType = "";
                    if (dr.Table.Columns.Contains(this.STestType))
                        taskType = dr[this.STestType].ToString();

                    // A missing or empty test type column gives a new test the type 'Load'.
                    if (taskType == "")
                        taskType = "Load";
                    // A test is created only when none has the same name, so reimporting a row
                    // updates the existing test.
                    if (!isExistingTest)
                    {
                        eaTest = (Test)eaParentEle.Tests.AddNew(Name, taskType);
                        eaTest.Update();
                    }

                    eaParentEle.Tests.Refresh();
                    if (RD != null)
                        RD.Eletype.Elements.Refresh();
                }

                // The message is chosen before the debug check, so debug runs still show whether
                // the test was added or updated.
                if (isExistingTest)
                    UpdateProcessStatus("Updating " + eleType + "(" + Name + ")", true);
                else
                    UpdateProcessStatus("Adding New " + eleType + "(" + Name + ")", true);

                // Generated on every call but returned only in debug mode, before any property is
                // written.
                string strEleadded = Guid.NewGuid().ToString();
                if (Globals.DEBUG_MODE)
                {
                    return strEleadded;
                }

                string strActivityGuid = string.Empty;
                string objectType = eleType;

                // eaTest is not reset after the search loop. If no name matched, it still holds
                // the last test examined until AddNew replaces it. When no parent element is found
                // it stays null, the property block is skipped, and the row fails.
                if (!(eaTest == null))
                {

                    // Notes come from the fixed notes column and the name from the name column,
                    // which is why the property loop below skips those two IDs.
                    eaTest.Notes = Notes;
                    eaTest.Update();
                    UpdateProcessStatus(" - Success");
                    ErrorLogs.ImportLog(eaTest.Name + " - " + LanguageUtilities.GetStringValue("NOTIFY_ELEMENT_ADDED_SUCCESSFULLY"));


                    // updating for element properties
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        try
                        {
                            string ColName = dc.ColumnName;
                            bool bln = Session.GetIsTaggedValueByTempId(ColName);

                            //for Properties
                            if (ColName.StartsWith("PROPERTY_"))
                            {

                                //for Property ID
                                string PropertyID = Session.GetPropertyIdByTempId(ColName);
                                //skip name and notes
                                if (PropertyID != "Name" && PropertyID != "Notes")
                                {
                                    //column values for mapped properties
                                    string ColVal = dr[ColName].ToString();
                                    // Empty cells are skipped, so a blank column leaves the test's
                                    // stored value as it is.
                                    if (!string.IsNullOrEmpty(ColVal))
                                    {
                                        switch (PropertyID)
                                        {
                                            // 'Test Status' and 'Status' both write the same
                                            // field; if both columns are filled, the later column
                                            // wins.
                                            case "Test Status":
                                                eaTest.Status = ColVal;
                                                break;
                                            case "Status":
                                                eaTest.Status = ColVal;
                                                break;
                                            case "Class Type":
                                                int testClass;
                                                // A numeric value is used as the class code
                                                // directly, such as '3'; text such as 'System' goes
                                                // through returnTestClass and also gives 3.
                                                bool WASInt = int.TryParse(ColVal, out testClass);
                                                if (WASInt)
                                                    eaTest.Class = Convert.ToInt32(ColVal);
                                                else
                                                    eaTest.Class = returnTestClass(ColVal);
                                                break;
                                            case "Run By":
                                                eaTest.RunBy = ColVal;
                                                break;
                                            case "Checked By":
                                                eaTest.CheckedBy = ColVal;
                                                break;
                                            case "Last Run":
                                                double OADate;
                                                // Last Run is accepted only as an OLE Automation
                                                // date number, where the whole part counts days from
                                                // 1899-12-30 and '.5' means noon; other text leaves
                                                // the date unchanged.
                                                bool isOADate = double.TryParse(ColVal, out OADate);
                                                if (isOADate)
                                                {
                                                    double OAVall = double.Parse(ColVal);
                                                    try
                                                    {
                                                        // The date goes through its string form and back, so
                                                        // the current culture is used in both directions.
                                                        ColVal = DateTime.FromOADate(OAVall).ToString();
                                                        eaTest.DateRun = Convert.ToDateTime(ColVal);
                                                    }
                                                    catch (Exception error)
                                                    {
                                                        ErrorLogs.LogException(error);
                                                        // On a conversion failure the method returns ColVal
                                                        // at once, leaving the later columns unapplied.
                                                        return ColVal;
                                                    }
                                                }
                                                break;
                                            case "Input":
                                                eaTest.Input = ColVal;
                                                break;

                                            case "Acceptance Criteria":
                                                eaTest.AcceptanceCriteria = ColVal;
                                                break;
                                            case "Results":
                                                eaTest.TestResults = ColVal;
                                                break;

                                            case "Test Type":
                                                eaTest.Type = ColVal;
                                                break;
                                        }
                                        // Written after each applied column, and the cached
                                        // parent's elements are refreshed when the cache supplied
                                        // the parent.
                                        eaTest.Update();
                                        if (RD != null)
                                            RD.Eletype.Elements.Refresh();
                                    }
                                }
                            }
                        }
                        catch (Exception error)
                        {
                            ErrorLogs.LogException(error);
                        }
                    }

                    // A final Update and a refresh of the parent's tests finish the row.
                    eaTest.Update();
                    eaParentEle.Tests.Refresh();

                }
                else
                {
                    UpdateProcessStatus(" - Fail");
                    return INSERT_FAILED;
                }
                return "";
            }
            catch (Exception error)
            {
                // Any exception ends the row as a failure, and a null-reference message is also
                // written to the import log as a missing parent.
                ErrorLogs.LogException(error);
                UpdateProcessStatus(" - Fail");
                if (error.Message == "Object reference not set to an instance of an object.")
                    ErrorLogs.ImportLog(eleName + " - " + LanguageUtilities.GetStringValue("ERROR_NOTIFY_PARENT_OBJECT_NOT_FOUND"));
                // Sets WordGuid to '0*0', the same 'GUID*name' layout AddConnector writes on
                // success.
                Session.WordGuid = "0" + "*" + "0";
                return INSERT_FAILED;

            }
        }

    }
}
