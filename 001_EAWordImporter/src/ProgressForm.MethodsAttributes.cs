/*
 * Imports one DataRow from a Word or Excel import into the EA repository as an operation
 * parameter, an operation or an attribute. Each method updates an item it finds by GUID
 * (parameters may also match by name) or adds a new one under a parent. Each follows the same
 * path: read the name, notes and GUID cells; resolve the parent; look up an existing item; post a
 * status line; save name and notes; then walk the row's PROPERTY_ columns to set mapped properties
 * or tagged values. Session.currentImport decides how GUID cells are read. Session.WordGuid gets
 * the new GUID plus '*' and the name on success, and "0*0" in the catch paths and when no parent
 * GUID is given.
 */
using System;
using System.Data;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Compression;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.SqlServer.Server;
using Attribute = EA.Attribute;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;

namespace EAWordImporter
{
    public partial class ProgressForm : System.Windows.Forms.Form
    {
        #region NPOI Word Import Code

        /// <summary>
        /// Imports one row as a parameter of an existing operation and returns the parameter GUID.
        /// The owning operation comes from the part of the GUID cell after '_', read as a method
        /// ID, or else from the method-name column. A parameter on it that matches the GUID part
        /// before '_' or the row's name is updated in place; otherwise a new one is added. Name,
        /// type and notes are set first, then the PROPERTY_ columns. Any exception, including one
        /// from a missing owner, ends in the outer catch.
        /// </summary>
        private string AddMethodParameter(System.Data.DataRow dr, string ParentGuid)
        {
            try
            {
                Boolean bExist = false;

                EA.Parameter thisElement = null;
                string thisParentGuid = ParentGuid;
                // The type name is normalised by GetObjectTypeCaseInsensitive and used for the
                // status text.
                string strETypeProperty = CommonUtilities.GetObjectTypeCaseInsensitive(dr["EAElementType"].ToString());
                string strNameProperty = dr[SName].ToString();
                // Names longer than 255 characters go through TrimName before they are used for
                // matching, for adding and in the WordGuid value.
                if (strNameProperty.Length > 255)
                    strNameProperty = TrimName(strNameProperty);
                string strNotesProperty = dr[SNotes].ToString();
                string strEAElementType = "";
                if (dr.Table.Columns.Contains("EAElementParentType"))
                    strEAElementType = dr["EAElementParentType"].ToString();
                string strEAElementGUID = dr[SGUID].ToString();
                string ParentsMethodParentGuid = dr[SMethodName].ToString();
                string strMethodParentGuid = "";
                // The method-name cell can hold a braced GUID, which is used as it stands. It can
                // also hold a name, which is passed to ToGetMethodParentGuid with single quotes
                // doubled. An empty cell leaves the parent GUID empty.
                if (ParentsMethodParentGuid.StartsWith("{") && ParentsMethodParentGuid.EndsWith("}"))
                    strMethodParentGuid = ParentsMethodParentGuid;
                else if (ParentsMethodParentGuid != "")
                    strMethodParentGuid = ToGetMethodParentGuid(ParentsMethodParentGuid.Replace("'", "''"), dr.Table);

                thisElement = null;
                EA.Method ownerMethod = null;

                // The two-slot default keeps ss[0] usable in the parameter comparison below when
                // the GUID cell is empty.
                string[] ss = new string[2];
                if (strEAElementGUID != "")
                {
                    // The GUID cell is split on '_'. For "G_17", ss[0] is "G" and ss[1] is "17",
                    // so method ID 17 is fetched. Both import types use the same ID lookup here.
                    ss = strEAElementGUID.Split('_');
                    if (Session.currentImport == Globals.ImportType.itExcel)
                        ownerMethod = Session.Repository.GetMethodByID(Convert.ToInt32(ss[1]));
                    else if (Session.currentImport == Globals.ImportType.itWord)
                        ownerMethod =  Session.Repository.GetMethodByID(Convert.ToInt32(ss[1]));
                }

                // Falls back to the method-name column when the GUID cell gave no operation. A
                // Word import wraps the value in braces; an Excel import passes it unchanged. If
                // no operation is found, ownerMethod stays null and the loop below throws into the outer
                // catch.
                if (ownerMethod == null)
                {
                    // Trimming and re-wrapping the braces means "abc" and "{abc}" are both looked
                    // up as "{abc}".
                    if (Session.currentImport == Globals.ImportType.itExcel)
                        ownerMethod = Session.Repository.GetMethodByGuid(strMethodParentGuid);
                    else if (Session.currentImport == Globals.ImportType.itWord)             
                        ownerMethod = Session.Repository.GetMethodByGuid("{" + strMethodParentGuid.Trim('{', '}') + "}");

                }
             
                // The parameter type comes from the optional SMethodParameterType column. When the
                // column is absent or its cell is empty, "int" is used both for updated matches
                // and for new parameters.
                string strMP_DataType = "";
                if (dr.Table.Columns.Contains(SMethodParameterType))
                    strMP_DataType = dr[SMethodParameterType].ToString();
                if (strMP_DataType == "")
                    strMP_DataType = "int";
               
                // Every parameter whose GUID equals ss[0], or whose name equals the row name
                // exactly (case-sensitive), is renamed, retyped and saved. If several match, the
                // last one becomes thisElement.
                foreach (EA.Parameter tel in ownerMethod.Parameters)
                {

                    EA.Parameter thelt = tel;
                    if (thelt.ParameterGUID == ss[0] || thelt.Name == strNameProperty)
                    {
                        thelt.Name = strNameProperty;
                        thelt.Type = strMP_DataType;
                        thelt.Update();
                        thisElement = thelt;
                        bExist = true;
                    }
                }
                // The status text started here is completed later in the method by " - Success" or
                // " - Fail".
                if (bExist)
                    UpdateProcessStatus("Updating " + strETypeProperty + "(" + strNameProperty + ")", true);
                else
                    UpdateProcessStatus("Adding New " + strETypeProperty + "(" + strNameProperty + ")", true);

                // AddNew must be followed by Update before the parameter exists in the repository.
                // The Refresh keeps ownerMethod.Parameters in step with the new entry.
                if (!bExist)
                {
                    thisElement = (EA.Parameter)ownerMethod.Parameters.AddNew(strNameProperty, strMP_DataType);
                    thisElement.Update();
                    ownerMethod.Parameters.Refresh();
                }

                string newGuid = Guid.NewGuid().ToString();

                #region debug skip create code
                // In debug mode a fresh random GUID is returned. Unlike in the operation and
                // attribute importers, the parameter has already been updated or added by this
                // point; notes, properties and WordGuid are left unset.
                if (Globals.DEBUG_MODE)
                {
                    return newGuid;
                }
                #endregion

                string strElementType = string.Empty;
                if (strETypeProperty == "TestCase")
                {
                    strETypeProperty = "UseCase";
                }

                // Notes are written after the match-or-add step, so they go to whichever parameter
                // ended up in thisElement.
                thisElement.Notes = strNotesProperty;
                thisElement.Update();
                UpdateProcessStatus(" - Success", false);
                ErrorLogs.ImportLog(thisElement.Name + " - " + LanguageUtilities.GetStringValue("NOTIFY_ELEMENT_ADDED_SUCCESSFULLY"));


                #region set unmapped field values to ea extended properties table
                // Each column is handled in its own try, so a column whose value cannot be applied
                // is logged and the remaining columns are still processed.
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    try
                    {
                        string columnName = dc.ColumnName;
                        // bUpdateTag decides whether a column's value becomes a tagged value or a
                        // property of the parameter. It is looked up for every column, before the
                        // PROPERTY_ prefix check.
                        bool bUpdateTag = Session.GetIsTaggedValueByTempId(columnName);
                        if (columnName.StartsWith("PROPERTY_"))
                        {
                            string strPropertyId = Session.GetPropertyIdByTempId(columnName);
                            // Name and Notes are skipped here because they were already set from
                            // the SName and SNotes cells.
                            if (strPropertyId != "Name" && strPropertyId != "Notes")
                            {
                                string strPropertyValue = dr[columnName].ToString();
                                // CleanPropertyValue is applied to every property except those
                                // listed in Session.sMultiLineProps, whose text is kept as it is.
                                if (!Session.sMultiLineProps.Contains(strPropertyId))
                                    strPropertyValue = CleanPropertyValue(strPropertyValue);

                                if (!bUpdateTag)
                                {
                                    // Empty values are skipped on the property path, so an empty
                                    // cell never clears an existing property. The tagged-value
                                    // path below has no such check.
                                    if (!string.IsNullOrEmpty(strPropertyValue))
                                    {
                                        switch (strPropertyId)
                                        {
                                            case "Alias":
                                                thisElement.Alias = strPropertyValue;
                                                break;

                                            case "MethodParameter_DefaultValue":
                                                thisElement.Default = strPropertyValue;
                                                break;

                                            case "MethodParameter_FixedValue":
                                                // Fixed-value inputs "1" and "0" become "True" and
                                                // "False", and true or false in any casing is
                                                // converted. Anything else, for example "yes",
                                                // leaves IsConst unchanged.
                                                if (strPropertyValue == "1")
                                                    strPropertyValue = "True";

                                                if (strPropertyValue == "0")
                                                    strPropertyValue = "False";

                                                if (strPropertyValue.ToLower() == "true" || strPropertyValue.ToLower() == "false")
                                                    thisElement.IsConst = Convert.ToBoolean(strPropertyValue);

                                                break;

                                            case "MethodParameter_Direction":
                                                // The direction text is stored in Kind as given,
                                                // without checking.
                                                thisElement.Kind = strPropertyValue;
                                                break;

                                            default:
                                                // Any other property id is set by name through
                                                // reflection with the string value. If that call
                                                // throws, the per-column catch logs it and the loop
                                                // moves on.
                                                thisElement.GetType().InvokeMember(strPropertyId, System.Reflection.BindingFlags.SetProperty, null, thisElement, new object[] { strPropertyValue });
                                                break;
                                        }

                                        // Each applied column is saved at once, so properties set
                                        // before a failing column stay saved.
                                        thisElement.Update();
                                    }
                                }
                                else
                                {
                                    // A property id is written as a tagged value only if
                                    // Session.EAElementProperties has a row with that PropertyId
                                    // and IsTaggedValue true. Single quotes are doubled so an id
                                    // containing an apostrophe still forms a valid filter, and
                                    // true.ToString() yields "True".
                                    DataRow templateProperty = Session.EAElementProperties.Select("PropertyId='" + strPropertyId.Replace("'", "''") + "' and IsTaggedValue = " + true.ToString()).FirstOrDefault();
                                    // Ids starting with "Parent Name " are never written as tags,
                                    // and neither are ids with no tagged-value template row.
                                    if (!strPropertyId.StartsWith("Parent Name ") && templateProperty != null)
                                    {
                                        bool bExistTag = false;
                                        foreach (EA.ParamTag pTag in thisElement.TaggedValues)
                                        {
                                            // Parameter tags are matched by FQName or tag name against the
                                            // property id. Values are cut to their first 255
                                            // characters, so for example a 300-character value
                                            // keeps characters 0 to 254.
                                            if (pTag.FQName == strPropertyId || pTag.Tag == strPropertyId)
                                            {
                                                bExistTag = true;
                                                if (strPropertyValue.Length > 255)
                                                    strPropertyValue = strPropertyValue.Substring(0, 255);

                                                // Every matching tag gets the value and is saved,
                                                // and the collection is refreshed after each one.
                                                pTag.Value = strPropertyValue;
                                                pTag.Update();
                                                thisElement.TaggedValues.Refresh();
                                            }
                                        }
                                        // With no match, a tag named after the property id is
                                        // added, with the value cut to 255 characters as for
                                        // existing tags.
                                        if (!bExistTag)
                                        {
                                            EA.ParamTag aTag = thisElement.TaggedValues.AddNew(strPropertyId, "");

                                            if (strPropertyValue.Length > 255)
                                                strPropertyValue = strPropertyValue.Substring(0, 255);

                                            aTag.Value = strPropertyValue;
                                            aTag.Update();
                                            thisElement.TaggedValues.Refresh();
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
                #endregion

                // WordGuid records the parameter GUID, the owning method ID and the name. A
                // parameter in method 42 named "count" gives "<ParameterGUID>_42*count".
                Session.WordGuid = thisElement.ParameterGUID + "_" + ownerMethod.MethodID.ToString() +"*"+ strNameProperty;

                return thisElement.ParameterGUID;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                UpdateProcessStatus(" - Fail", false);
                // A null-reference message is taken as a missing parent object and is reported in
                // the import log with eleName.
                if (ex.Message == "Object reference not set to an instance of an object.")
                    ErrorLogs.ImportLog(eleName + " - " + LanguageUtilities.GetStringValue("ERROR_NOTIFY_PARENT_OBJECT_NOT_FOUND"));
                // On failure WordGuid becomes "0*0" and INSERT_FAILED is returned.
                Session.WordGuid=0.ToString() + "*" + 0.ToString();
                return INSERT_FAILED;
            }
        }

        /// <summary>
        /// Imports one row as an operation. An existing operation is found through the row's GUID
        /// cell; otherwise a new one is added to the element given by the classifier column. Name
        /// and notes are saved, then the PROPERTY_ columns set operation properties or tagged
        /// values. The operation GUID is returned and, with the name, written into
        /// Session.WordGuid.
        /// </summary>
        private string AddMethodTerm(System.Data.DataRow dr, string ParentGuid)
        {
            try
            {
                Boolean bExist = false;

                EA.Method thisElement = null;
                string thisParentGuid = ParentGuid;
                string strETypeProperty = CommonUtilities.GetObjectTypeCaseInsensitive(dr["EAElementType"].ToString());
                string strNameProperty = dr[SName].ToString();
                string strNotesProperty = dr[SNotes].ToString();

                string strEAElementType = "";
                // "Operation" is shown as "Method" in the status messages.
                if (strETypeProperty == "Operation")
                    strETypeProperty = "Method";
                if (dr.Table.Columns.Contains("EAElementParentType"))
                    strEAElementType = dr["EAElementParentType"].ToString();
                string strEAElementGUID = dr[SGUID].ToString();
                string ParentsParentGuid = dr[SClassifier].ToString();
                string strParentGuid = "";
               
                // The classifier cell is either a braced element GUID, used directly, or a value
                // resolved by ToGetElementParentGuid from the row and ParentGuid after single
                // quotes are doubled.
                if (ParentsParentGuid.StartsWith("{") && ParentsParentGuid.EndsWith("}"))
                    strParentGuid = ParentsParentGuid;
                else if (ParentsParentGuid != "")
                    strParentGuid = ToGetElementParentGuid(ParentsParentGuid.Replace("'", "''"), dr, ParentGuid);
               
                thisElement = null;
                
                // Existing operations are looked up by GUID. Excel passes the cell as it is and
                // Word wraps it in braces, so a Word cell holding "abc" is looked up as "{abc}".
                if (Session.currentImport == Globals.ImportType.itExcel)
                    thisElement =  Session.Repository.GetMethodByGuid(strEAElementGUID);
                else if (Session.currentImport == Globals.ImportType.itWord)
                    thisElement = Session.Repository.GetMethodByGuid("{" + strEAElementGUID + "}");

                if (thisElement != null)
                    bExist = true;
              
                
                if (strETypeProperty == "Operation")
                    strETypeProperty = "Method";

                if (bExist)
                    UpdateProcessStatus("Updating " + strETypeProperty + "(" + strNameProperty + ")", true);
                else
                    UpdateProcessStatus("Adding New " + strETypeProperty + "(" + strNameProperty + ")", true);
              
                string newGuid = Guid.NewGuid().ToString();

                #region debug skip create code
                // In debug mode a random GUID is returned before any operation is created or
                // changed.
                if (Globals.DEBUG_MODE)
                {
                    return newGuid;
                }
                #endregion

                string strElementType = string.Empty;
                string strObjectType = "";
                
                // Trimming happens after the status message, so the status shows the full name
                // while the repository gets the TrimName result.
                if (strNameProperty.Length > 255)
                    strNameProperty = TrimName(strNameProperty);

                if (!bExist)
                {
                    // Creating an operation needs a parent GUID. Without one the row fails at once
                    // and WordGuid is set to "0*0".
                    if (strParentGuid == "")
                    {
                        UpdateProcessStatus(" - Fail", false);
                        Session.WordGuid = 0.ToString() + "*" + 0.ToString();
                        return INSERT_FAILED;
                    }
                    EA.Element actualParentElement = null;

                    // The parent element is taken from RepStrut's result when it returns one;
                    // otherwise it is fetched from the repository by GUID.
                    RepositotyDetails rdetails = RepStrut(strParentGuid, "GUID");
                    if (rdetails != null)
                        actualParentElement = rdetails.Eletype;
                    else
                        actualParentElement = Session.Repository.GetElementByGuid(strParentGuid);

                    if (actualParentElement != null)
                    {
                        // The new operation is added with an empty return type. If no parent
                        // element was found, thisElement stays null and the method ends with
                        // INSERT_FAILED below.
                        thisElement = (EA.Method)actualParentElement.Methods.AddNew(strNameProperty, strObjectType);
                    }

                }

                if (thisElement != null)
                {
                    thisElement.Name = strNameProperty;
                    thisElement.Notes = strNotesProperty;
                    // This Update saves the name and notes and, for a new operation, also commits
                    // the AddNew entry.
                    thisElement.Update();
                    UpdateProcessStatus(" - Success", false);
                    ErrorLogs.ImportLog(thisElement.Name + " - " + LanguageUtilities.GetStringValue("NOTIFY_ELEMENT_ADDED_SUCCESSFULLY"));

                    #region set unmapped field values to ea extended properties table
                    // As for parameters, each column has its own try, so a failing column is
                    // logged and the walk continues.
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        try
                        {
                            string columnName = dc.ColumnName;
                            bool bUpdateTag = Session.GetIsTaggedValueByTempId(columnName);
                            if (columnName.StartsWith("PROPERTY_"))
                            {
                                string strPropertyId = Session.GetPropertyIdByTempId(columnName);
                                if (strPropertyId != "Name" && strPropertyId != "Notes")
                                {
                                    string strPropertyValue = dr[columnName].ToString();

                                    if (!Session.sMultiLineProps.Contains(strPropertyId))
                                        strPropertyValue = CleanPropertyValue(strPropertyValue);

                                    if (!bUpdateTag)
                                    {
                                        if (!string.IsNullOrEmpty(strPropertyValue))
                                        {
                                            // A "Method_" prefix is removed so that ids like
                                            // "Method_Alias" reach the "Alias" case.
                                            if (strPropertyId.StartsWith("Method_"))
                                                strPropertyId = strPropertyId.Replace("Method_", "");

                                            switch (strPropertyId)
                                            {
                                                case "Alias":
                                                    thisElement.Alias = strPropertyValue;
                                                    break;

                                                case "Modifiers":
                                                    // Modifiers are comma-separated and compared
                                                    // exactly, without trimming. "Pure,Const" sets
                                                    // IsPure and IsConst, but in "Pure, Const" the
                                                    // second item " Const" matches nothing. Listed
                                                    // modifiers are only switched on, never off.
                                                    string[] modifiers = strPropertyValue.Split(',');
                                                    foreach (string m in modifiers)
                                                        if (m == "Pure")
                                                            thisElement.IsPure = true;
                                                        else if (m == "Const")
                                                            thisElement.IsConst = true;
                                                        else if (m == "Is Query")
                                                            thisElement.IsQuery = true;
                                                        else if (m == "Return Array")
                                                            thisElement.ReturnIsArray = true;
                                                        else if (m == "Synchronized")
                                                            thisElement.IsSynchronized = true;

                                                    break;

                                                default:
                                                    // Other ids are set by name through reflection; a
                                                    // failure is caught and logged for that column only.
                                                    thisElement.GetType().InvokeMember(strPropertyId, System.Reflection.BindingFlags.SetProperty, null, thisElement, new object[] { strPropertyValue });
                                                    break;
                                            }

                                            thisElement.Update();
                                        }
                                    }
                                    else
                                    {
                                        // No lookup in Session.EAElementProperties is made here,
                                        // so any id without the "Parent Name " prefix becomes a
                                        // tag.
                                        if (!strPropertyId.StartsWith("Parent Name "))
                                        {
                                            bool bExistTag = false;
                                            foreach (EA.MethodTag pTag in thisElement.TaggedValues)
                                            {
                                                // Tags match on name, ignoring case. A value over
                                                // 255 characters is stored as "<memo>" with the full
                                                // text in Notes. A 300-character value gives Value
                                                // "<memo>" and all 300 characters in Notes, while
                                                // shorter values appear in both.
                                                if (pTag.Name.ToLower() == strPropertyId.ToLower())
                                                {
                                                    bExistTag = true;
                                                    if (strPropertyValue.Length > 255)
                                                        pTag.Value = "<memo>";
                                                    else
                                                        pTag.Value = strPropertyValue;
                                                    pTag.Notes = strPropertyValue;
                                                    pTag.Update();
                                                    thisElement.TaggedValues.Refresh();
                                                }
                                            }
                                            if (!bExistTag)
                                            {
                                                // New tags are added unnamed and given the property
                                                // id as their name before Update.
                                                EA.MethodTag aTag = thisElement.TaggedValues.AddNew("", "");
                                                aTag.Name = strPropertyId;
                                                if (strPropertyValue.Length > 255)
                                                    aTag.Value = "<memo>";
                                                else
                                                    aTag.Value = strPropertyValue;
                                                aTag.Notes = strPropertyValue;
                                                aTag.Update();
                                                thisElement.TaggedValues.Refresh();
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
                    #endregion

                    // WordGuid is "<MethodGUID>*<name>", using the name after any trimming.
                    Session.WordGuid = thisElement.MethodGUID + "*" + strNameProperty;

                    return thisElement.MethodGUID;
                }
                // Reached when no existing operation was found and no parent element could be
                // resolved for a new one.
                return INSERT_FAILED;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                UpdateProcessStatus(" - Fail", false);
                // Same handling as in the parameter importer: log the exception, mark the status
                // failed, report a missing parent on a null reference and reset WordGuid to "0*0".
                if (ex.Message == "Object reference not set to an instance of an object.")
                    ErrorLogs.ImportLog(eleName + " - " + LanguageUtilities.GetStringValue("ERROR_NOTIFY_PARENT_OBJECT_NOT_FOUND"));
                Session.WordGuid = 0.ToString() + "*" + 0.ToString();
                return INSERT_FAILED;
            }
        }

        /// <summary>
        /// Imports one row as an attribute, with the same lookup, create, save and property-walk
        /// steps as the operation importer. A new attribute's type is the row's element type, with
        /// TestCase replaced by UseCase. Attribute-specific columns are mapped onto attribute
        /// fields. Returns the attribute GUID or INSERT_FAILED.
        /// </summary>
        private string AddAttributeTerm(System.Data.DataRow dr, string ParentGuid)
        {
            try
            {
                Boolean bExist = false;

                EA.Attribute thisElement = null;
                string thisParentGuid = ParentGuid;
                // Here the normalised element type drives both the status text and the type given
                // to a new attribute.
                string strETypeProperty = CommonUtilities.GetObjectTypeCaseInsensitive(dr["EAElementType"].ToString());
                string strNameProperty = dr[SName].ToString();
                string strNotesProperty = dr[SNotes].ToString();

                string strEAElementType = "";
                if (dr.Table.Columns.Contains("EAElementParentType"))
                    strEAElementType = dr["EAElementParentType"].ToString();
                string strEAElementGUID = dr[SGUID].ToString();

                string ParentsParentGuid = dr[SClassifier].ToString();
                string strParentGuid = "";
                
                if (ParentsParentGuid.StartsWith("{") && ParentsParentGuid.EndsWith("}"))
                    strParentGuid = ParentsParentGuid;
                else if (ParentsParentGuid != "")
                    strParentGuid = ToGetElementParentGuid(ParentsParentGuid.Replace("'", "''"), dr, ParentGuid);
                thisElement = null;
              
                // Same lookup rule as for operations: Excel passes the GUID cell unchanged and
                // Word wraps it in braces.
                if (Session.currentImport == Globals.ImportType.itExcel)
                    thisElement = Session.Repository.GetAttributeByGuid(strEAElementGUID);
                else if (Session.currentImport == Globals.ImportType.itWord)
                    thisElement = Session.Repository.GetAttributeByGuid("{" + strEAElementGUID + "}");
                
                if (thisElement != null)
                    bExist = true;
               
                if (bExist)
                    UpdateProcessStatus("Updating " + strETypeProperty + "(" + strNameProperty + ")", true);
                else
                    UpdateProcessStatus("Adding New " + strETypeProperty + "(" + strNameProperty + ")", true);

                string newGuid = Guid.NewGuid().ToString();

                #region debug skip create code
                if (Globals.DEBUG_MODE)
                {
                    return newGuid;
                }
                #endregion

                string strElementType = string.Empty;
                // "TestCase" is replaced by "UseCase" before the value is passed to AddNew as the
                // attribute type.
                string strObjectType = strETypeProperty;
               
                if (strObjectType == "TestCase")
                {
                    strObjectType = "UseCase";
                }
                
                // As for operations, trimming follows the status message, so only the stored name
                // is shortened.
                if (strNameProperty.Length > 255)
                    strNameProperty = TrimName(strNameProperty);

                if (!bExist)
                {
                    // Without a parent GUID a new attribute cannot be placed, so the row fails and
                    // WordGuid is set to "0*0".
                    if (strParentGuid == "")
                    {
                        UpdateProcessStatus(" - Fail", false);
                        Session.WordGuid = 0.ToString() + "*" + 0.ToString();
                        return INSERT_FAILED;
                    }
                    EA.Element actualParentElement = null;

                    // The parent element is taken from RepStrut's result when it returns one;
                    // otherwise it is fetched from the repository by GUID.
                    RepositotyDetails rdetails = RepStrut(strParentGuid, "GUID");
                    if (rdetails != null)
                        actualParentElement = rdetails.Eletype;
                    else
                        actualParentElement = Session.Repository.GetElementByGuid(strParentGuid);

                    if (actualParentElement != null)
                    {
                        thisElement = (EA.Attribute)actualParentElement.Attributes.AddNew(strNameProperty, strObjectType);
                        // When the parent came from RepStrut, its Elements collection is refreshed
                        // after the attribute is added.
                        if (rdetails != null)
                            rdetails.Eletype.Elements.Refresh();
                    }
                }

                if (thisElement != null)
                {
                    thisElement.Name = strNameProperty;
                    thisElement.Notes = strNotesProperty;
                    // This Update saves name and notes and commits a new attribute created by
                    // AddNew.
                    thisElement.Update();
                    UpdateProcessStatus(" - Success", false);
                    ErrorLogs.ImportLog(thisElement.Name + " - " + LanguageUtilities.GetStringValue("NOTIFY_ELEMENT_ADDED_SUCCESSFULLY"));

                    #region set unmapped field values to ea extended properties table
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        try
                        {
                            string columnName = dc.ColumnName;
                            bool bUpdateTag = Session.GetIsTaggedValueByTempId(columnName);
                            if (columnName.StartsWith("PROPERTY_"))
                            {
                                string strPropertyId = Session.GetPropertyIdByTempId(columnName);
                                if (strPropertyId != "Name" && strPropertyId != "Notes")
                                {
                                    string strPropertyValue = dr[columnName].ToString();

                                    // CleanPropertyValue is skipped only for ids in
                                    // Session.sMultiLineProps.
                                    if (!Session.sMultiLineProps.Contains(strPropertyId))
                                        strPropertyValue = CleanPropertyValue(strPropertyValue);

                                    if (!bUpdateTag)
                                    {
                                        if (!string.IsNullOrEmpty(strPropertyValue))
                                        {
                                            // An "Attribute_" prefix is removed, so
                                            // "Attribute_Visibility" reaches the "Visibility"
                                            // case.
                                            if (strPropertyId.StartsWith("Attribute_"))
                                                strPropertyId = strPropertyId.Replace("Attribute_", "");

                                            switch (strPropertyId)
                                            {
                                                case "Alias":
                                                    thisElement.Alias = strPropertyValue;
                                                    break;

                                                case "Style":
                                                    thisElement.Style = strPropertyValue;
                                                    break;

                                                case "Default":
                                                    thisElement.Default = strPropertyValue;
                                                    break;

                                                case "Visibility":
                                                    thisElement.Visibility = strPropertyValue;
                                                    break;

                                                case "IsCollection":
                                                    // Flag columns are parsed as integers first. "1"
                                                    // gives true, "0" false and any other integer, such
                                                    // as "2", true. Text like "true" throws and is
                                                    // logged by the per-column catch.
                                                    thisElement.IsCollection = Convert.ToBoolean(Convert.ToInt32(strPropertyValue));
                                                    break;

                                                case "IsDerived":
                                                    thisElement.IsDerived = Convert.ToBoolean(Convert.ToInt32(strPropertyValue));
                                                    break;

                                                case "IsID":
                                                    thisElement.IsID = Convert.ToBoolean(Convert.ToInt32(strPropertyValue));
                                                    break;

                                                case "IsStatic":
                                                    thisElement.IsStatic = Convert.ToBoolean(Convert.ToInt32(strPropertyValue));
                                                    break;

                                                case "ContainerType":
                                                    // The ContainerType column feeds the Container
                                                    // field.
                                                    thisElement.Container = strPropertyValue;
                                                    break;

                                                case "Length":
                                                    thisElement.Length = strPropertyValue;
                                                    break;

                                                case "Containment":
                                                    thisElement.Containment = strPropertyValue;
                                                    break;

                                                case "Stereotype":
                                                    thisElement.Stereotype = strPropertyValue;
                                                    break;

                                                case "Type":
                                                    thisElement.Type = strPropertyValue;
                                                    break;

                                                default:
                                                    // Unknown ids are set only when a public property of
                                                    // that name exists on the attribute object's runtime
                                                    // type; otherwise the value is dropped without an
                                                    // error.
                                                    if (thisElement.GetType().GetProperty(strPropertyId) != null)
                                                        thisElement.GetType().InvokeMember(strPropertyId, System.Reflection.BindingFlags.SetProperty, null, thisElement, new object[] { strPropertyValue });
                                                    break;
                                            }

                                            // Each applied column is saved straight away, so
                                            // earlier columns persist even if a later one fails.
                                            thisElement.Update();
                                        }
                                    }
                                    else
                                    {
                                        if (!strPropertyId.StartsWith("Parent Name "))
                                        {
                                            bool bExistTag = false;
                                            foreach (EA.AttributeTag pTag in thisElement.TaggedValues)
                                            {
                                                // Tag matching and the "<memo>" rule for values over
                                                // 255 characters are the same as for operation tags.
                                                if (pTag.Name.ToLower() == strPropertyId.ToLower())
                                                {
                                                    bExistTag = true;
                                                    if (strPropertyValue.Length > 255)
                                                        pTag.Value = "<memo>";
                                                    else
                                                        pTag.Value = strPropertyValue;
                                                    pTag.Notes = strPropertyValue;
                                                    pTag.Update();
                                                    thisElement.TaggedValues.Refresh();
                                                }
                                            }
                                            if (!bExistTag)
                                            {
                                                // New tags are added unnamed and given the property
                                                // id as their name before Update.
                                                EA.AttributeTag aTag = thisElement.TaggedValues.AddNew("", "");
                                                aTag.Name = strPropertyId;
                                                if (strPropertyValue.Length > 255)
                                                    aTag.Value = "<memo>";
                                                else
                                                    aTag.Value = strPropertyValue;
                                                aTag.Notes = strPropertyValue;
                                                aTag.Update();
                                                thisElement.TaggedValues.Refresh();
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
                    #endregion

                    // WordGuid is "<AttributeGUID>*<name>", using the name after any trimming.
                    Session.WordGuid = thisElement.AttributeGUID + "*" + strNameProperty;

                    return thisElement.AttributeGUID;
                }
                // Reached when no existing attribute was found and no parent element could be
                // resolved for a new one.
                return INSERT_FAILED;
            }
            catch (Exception ex)
            {
                // Same failure handling as the other two importers, ending with WordGuid "0*0" and
                // INSERT_FAILED.
                ErrorLogs.LogException(ex);
                UpdateProcessStatus(" - Fail", false);
                if (ex.Message == "Object reference not set to an instance of an object.")
                    ErrorLogs.ImportLog(eleName + " - " + LanguageUtilities.GetStringValue("ERROR_NOTIFY_PARENT_OBJECT_NOT_FOUND"));
                Session.WordGuid = 0.ToString() + "*" + 0.ToString();
                return INSERT_FAILED;
            }
        }
      
        #endregion

    }

}
