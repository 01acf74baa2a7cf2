/*
 * Builds a table of SysML requirements, a matrix of derive links between them and a list of those
 * links, all from repository SQL queries. Each query returns XML, which is read into a DataSet.
 * When ReadXml turns an element into a child table, that element's text is copied back into a
 * column of the main Row table. LoadPredefinedExcelTable runs three queries in order: requirements
 * in the packages from ReadPackage, their checked tag values, and deriveReqt connectors between
 * them. It widens the requirement table with one column per tag and a block of derived-requirement
 * columns, then writes into the shared fields dtRequirement, dtReqMatrix, lstConnectedEnds and
 * columnDGuidIndex. ChildTextByRowId pairs a child row with its parent through the Row_Id column
 * that ReadXml infers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace EAWordImporter
{
    public static partial class CommonUtilities
    {
        /// <summary>
        /// Returns the widened requirement table, or an empty DataTable if any step throws. The
        /// flag picks how column names are quoted in the first query. It can switch to true inside
        /// the method, and then the tag and connector queries use the quoted form as well.
        /// </summary>
        public static DataTable LoadPredefinedExcelTable(Boolean IsFeapBool)
        {
            ErrorLogs.ImportLog("Data Collection From EA Started --> LoadPredefinedExcelTable");

            // These three shared fields are replaced at the start of every call, so they only ever
            // hold this run's data. After a failure they keep whatever was built before it.
            dtRequirement = new DataTable();
            dtReqMatrix = new DataTable();
            lstConnectedEnds = new List<RMatrixMapping>();
            // Filled with the Object_ID of each requirement that passes the SysML filter; it
            // limits both the tag query and the connector query to those elements.
            List<string> ListOfObjIds = new List<string>();
            try
            {
                //For Select SQL Command
                GetCheckedTag();


                //Start Body
                string sSQL = "";
                // Holds the XML text returned by Session.Repository.SQLQuery; each of the three
                // queries reuses it.
                string sXML = "";
                try
                {
                    // The unquoted form runs only when the caller did not already ask for the
                    // quoted one; its result decides which form every later query uses.
                    if (IsFeapBool == false)
                    {
                        // Selects named Requirement elements with the requirement stereotype in
                        // the listed packages. The inner join drops any element without a t_xref
                        // row, and the xref Description is kept only so the SysML filter below can
                        // test it.
                        sSQL = "select obj.Object_ID,obj.ea_guid as RGuid,obj.Name,obj.Note,obj.Status,obj.Version,xref.Description as DESCRIPTION from t_object obj inner join t_xref xref on (xref.Client = obj.ea_guid) where obj.Object_Type ='Requirement' and obj.Stereotype = 'requirement' and (obj.Name is NOT NULL) and  obj.Package_ID in (" + string.Join(",", ReadPackage(Session.Package)) + " )";
                        sXML = Session.Repository.SQLQuery(sSQL);
                        if (string.IsNullOrEmpty(sXML))
                            IsFeapBool = true; //When Database is FEAP instead of No SysML we will do the workaround
                    }
                }
                catch
                {
                    // An exception from the unquoted form is handled the same way as an empty
                    // result.
                    IsFeapBool = true;
                }

                //Used for FEAP Database
                if (IsFeapBool == true)
                {
                    // Same query with Version written as a double-quoted identifier, the standard
                    // SQL way to quote a column name.
                    sSQL = "select obj.Object_ID,obj.ea_guid as RGuid,obj.Name,obj.Note,obj.Status,obj.\"Version\",xref.Description as DESCRIPTION from t_object obj inner join t_xref xref on (xref.Client = obj.ea_guid) where obj.Object_Type ='Requirement' and obj.Stereotype = 'requirement' and (obj.Name is NOT NULL) and obj.Package_ID in (" + string.Join(",", ReadPackage(Session.Package)) + " )";
                    sXML = Session.Repository.SQLQuery(sSQL);
                }

                // ReadXml infers the schema from the XML. Result rows land in a table named Row.
                // An element it turns into a table keeps its text in a column named after it plus
                // _Text, and links back to Row through a Row_Id column.
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(sXML);
                XmlReader xmlReader = new XmlNodeReader(xmlDocument);

                DataSet dataSet = new DataSet();
                dataSet.ReadXml(xmlReader);
                // A result with no rows has no Row table, so an empty table is used and the steps
                // below see zero rows.
                dtRequirement = (dataSet.Tables.Contains("Row") ? dataSet.Tables["Row"] : new DataTable());

                if (dataSet.Tables.Contains("DESCRIPTION")) //This should be sysml on the xref.Description to avoid null referenced error
                {
                    DataTable dtRequirementDescription = new DataTable();
                    dtRequirementDescription = dataSet.Tables["DESCRIPTION"];


                    if (!dtRequirement.Columns.Contains("Description"))
                        dtRequirement.Columns.Add("Description");

                    // Description text is paired by position: row i of the DESCRIPTION table is
                    // taken as belonging to row i of the Row table.
                    if (dtRequirementDescription.Columns.Contains("DESCRIPTION_Text"))
                        dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("Description", dtRequirementDescription.Rows[(dtRequirement.Rows.IndexOf(r))]["DESCRIPTION_Text"]));
                    else
                        dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("Description", ""));
                }
                // Keeps only rows whose description contains FQName=SysML. If no row matches,
                // CopyToDataTable throws InvalidOperationException and the catch at the end
                // returns an empty table.
                dtRequirement = dtRequirement.Select("DESCRIPTION LIKE '%FQName=SysML%'").CopyToDataTable();

                //std column names
                foreach (DataColumn dc in dtRequirement.Columns)
                {
                    string st = dc.ColumnName.ToLower();
                    // Each column whose name matches CRGuid, CName, CNote, CStatus or CVersion,
                    // ignoring case, is renamed to that exact spelling. Later lookups such as
                    // _drows[CRGuid] use those names.
                    if (st.ToLower() == CRGuid.ToLower())
                        dc.ColumnName = CRGuid;
                    else if (st.ToLower() == CName.ToLower())
                        dc.ColumnName = CName;
                    else if (st.ToLower() == CNote.ToLower())
                        dc.ColumnName = CNote;
                    else if (st.ToLower() == CStatus.ToLower())
                        dc.ColumnName = CStatus;
                    else if (st.ToLower() == CVersion.ToLower())
                        dc.ColumnName = CVersion;
                }
                // Column lookups here ignore case, so this removes the Description column added
                // above once filtering is done.
                if (dtRequirement.Columns.Contains("DESCRIPTION"))
                    dtRequirement.Columns.Remove("DESCRIPTION");
                DataTable dtRequirementNotes = null, dtRequirementStatus = null, dtRequirementVersion = null;
                // More than one table means ReadXml split at least one field into a child table.
                // The Note, Status and Version steps below fold that text back into the Row table.
                if (dataSet.Tables.Count > 1)
                {
                    if (dataSet.Tables.Contains("Note"))
                        dtRequirementNotes = dataSet.Tables["Note"];
                    if (dataSet.Tables.Contains("Status"))
                        dtRequirementStatus = dataSet.Tables["Status"];
                    if (dataSet.Tables.Contains("Version"))
                        dtRequirementVersion = dataSet.Tables["Version"];

                    if (dtRequirementNotes != null)
                    {
                        if (!dtRequirement.Columns.Contains("NoteData"))
                            dtRequirement.Columns.Add("NoteData");

                        // Note, Status and Version text is matched to each row by Row_Id
                        // from the child tables into the *Data columns.
                        if (dtRequirementNotes.Columns.Contains("Note_Text"))
                            dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("NoteData", ChildTextByRowId(dtRequirementNotes, r, "Note_Text")));
                        else
                            dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("NoteData", ""));
                    }
                    if (dtRequirementStatus != null)
                    {
                        if (!dtRequirement.Columns.Contains("StatusData"))
                            dtRequirement.Columns.Add("StatusData");
                        if (dtRequirementStatus.Columns.Contains("Status_Text"))
                            dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("StatusData", ChildTextByRowId(dtRequirementStatus, r, "Status_Text")));
                        else
                            dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("StatusData", ""));

                    }
                    if (dtRequirementVersion != null)
                    {
                        if (!dtRequirement.Columns.Contains("VersionData"))
                            dtRequirement.Columns.Add("VersionData");
                        if (dtRequirementVersion.Columns.Contains("Version_Text"))
                            dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("VersionData", ChildTextByRowId(dtRequirementVersion, r, "Version_Text")));
                        else
                            dtRequirement.AsEnumerable().ToList().ForEach(r => r.SetField("VersionData", ""));
                    }

                    // Marks the filled values as unchanged before the table is copied.
                    dtRequirement.AcceptChanges();
                    // PrimaryKey yields an empty array rather than null, so this block runs
                    // whenever this branch is reached. The copy sits outside the DataSet that
                    // links it to the child tables. Row_Id is dropped, and the temporary *Data
                    // columns take the plain names Note, Status and Version that later code reads.
                    if (dtRequirement.PrimaryKey != null)
                    {
                        dtRequirement = dtRequirement.Copy();
                        dtRequirement.PrimaryKey = null;
                        if (dtRequirement.Columns.Contains("Row_Id"))
                            dtRequirement.Columns.Remove("Row_Id");
                        if (dtRequirement.Columns.Contains("NoteData"))
                            dtRequirement.Columns["NoteData"].ColumnName = "Note";
                        if (dtRequirement.Columns.Contains("StatusData"))
                            dtRequirement.Columns["StatusData"].ColumnName = "Status";
                        if (dtRequirement.Columns.Contains("VersionData"))
                            dtRequirement.Columns["VersionData"].ColumnName = "Version";
                    }
                }
                //Filtering Tag properties
                if (dtRequirement.Rows.Count > 0)
                {
                    //Get List of ObjId in DataTable dtRequirement
                    ListOfObjIds = dtRequirement.AsEnumerable().Select(x => x[CObject_ID].ToString()).ToList();

                    // Reads the checked tags of the kept requirements. In each tag name a null
                    // becomes empty and every single quote is doubled, so for example it's becomes
                    // 'it''s' and stays one SQL literal. The flag again decides whether Value is
                    // quoted.
                    string strTagProperty;
                    if (IsFeapBool == false)
                        strTagProperty = "Select Object_ID,Property,Value,Notes from t_objectproperties where Object_ID in (" + string.Join(",", ListOfObjIds) + ")  and Property in ('" + string.Join("','", lstCheckedtag.Select(t => (t ?? "").Replace("'", "''"))) + "')";
                    else
                        strTagProperty = "Select Object_ID,Property,\"Value\",Notes from t_objectproperties where Object_ID in (" + string.Join(",", ListOfObjIds) + ") and Property in ('" + string.Join("','", lstCheckedtag.Select(t => (t ?? "").Replace("'", "''"))) + "')";

                    sXML = Session.Repository.SQLQuery(strTagProperty);

                    xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(sXML);
                    xmlReader = new XmlNodeReader(xmlDocument);

                    dataSet = new DataSet();
                    dataSet.ReadXml(xmlReader);
                    // With no matching tags this table is empty. No tag values are filled, but the
                    // checked tags still become columns below.
                    DataTable dtTagProperty = (dataSet.Tables.Contains("Row") ? dataSet.Tables["Row"] : new DataTable());

                    // Tag rows are parsed like the requirement rows; Notes and Value text split
                    // into child tables is folded back in below.
                    DataTable dtTagPropertyNotes = null, dtTagPropertyValue = null;
                    if (dataSet.Tables.Count > 1)
                    {
                        if (dataSet.Tables.Contains("Notes"))
                            dtTagPropertyNotes = dataSet.Tables["Notes"];
                        if (dataSet.Tables.Contains("Value"))
                            dtTagPropertyValue = dataSet.Tables["Value"];

                        if (dtTagPropertyNotes != null)
                        {
                            if (!dtTagProperty.Columns.Contains("NoteData"))
                                dtTagProperty.Columns.Add("NoteData");

                            // Unlike the requirement fields, tag Notes and Value text is paired by
                            // position, so row i of the child table must belong to row i of
                            // dtTagProperty.
                            if (dtTagPropertyNotes.Columns.Contains("Notes_Text"))
                                dtTagProperty.AsEnumerable().ToList().ForEach(r => r.SetField("NoteData", dtTagPropertyNotes.Rows[(dtTagProperty.Rows.IndexOf(r))]["Notes_Text"]));
                            else
                                dtTagProperty.AsEnumerable().ToList().ForEach(r => r.SetField("NoteData", ""));
                        }
                        if (dtTagPropertyValue != null)
                        {
                            if (!dtTagProperty.Columns.Contains("ValueData"))
                                dtTagProperty.Columns.Add("ValueData");

                            if (dtTagPropertyValue.Columns.Contains("Value_Text"))
                                dtTagProperty.AsEnumerable().ToList().ForEach(r => r.SetField("ValueData", dtTagPropertyValue.Rows[(dtTagProperty.Rows.IndexOf(r))]["Value_Text"]));
                            else
                                dtTagProperty.AsEnumerable().ToList().ForEach(r => r.SetField("ValueData", ""));
                        }

                        dtTagProperty.AcceptChanges();
                        // The fill loop below reads the Note and Value names set in this block.
                        if (dtTagProperty.PrimaryKey != null)
                        {
                            dtTagProperty = dtTagProperty.Copy();
                            dtTagProperty.PrimaryKey = null;
                            if (dtTagProperty.Columns.Contains("Notes"))
                                dtTagProperty.Columns["Notes"].ColumnName = "Note";
                            if (dtTagProperty.Columns.Contains("Row_Id"))
                                dtTagProperty.Columns.Remove("Row_Id");
                            if (dtTagProperty.Columns.Contains("NoteData"))
                                dtTagProperty.Columns["NoteData"].ColumnName = "Note";
                            if (dtTagProperty.Columns.Contains("ValueData"))
                                dtTagProperty.Columns["ValueData"].ColumnName = "Value";
                        }
                    }

                    // One column is added per distinct tag that appears on these requirements, and
                    // one per checked tag that none carries, since the sheets read Id and Text.
                    string[] tagDistinctArray = dtTagProperty.AsEnumerable().Select(x => x.Field<string>("Property")).Concat(lstCheckedtag).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                    //Adding columns to dtRequirements
                    for (int counter = 0; counter < tagDistinctArray.Count(); counter++)
                    {
                        var dtpropertycol = new DataColumn();
                        // Each tag name is lower-cased and then title-cased, so REQ TEXT becomes
                        // the column Req Text. Names that differ only in case were already merged
                        // by the case-insensitive Distinct above.
                        dtpropertycol.ColumnName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(tagDistinctArray[counter].ToLower());
                        dtpropertycol.DataType = typeof(string);
                        // Tag cells default to empty text and refuse DBNull, so a requirement
                        // without a tag reads as an empty string, not null; existing rows receive
                        // the default when the column is added.
                        dtpropertycol.DefaultValue = "";
                        dtpropertycol.AllowDBNull = false;
                        dtRequirement.Columns.Add(dtpropertycol);
                    }

                    string strDerivedReq;

                    // Lists deriveReqt connectors whose both ends are kept requirements. Each row
                    // carries the start element's Object_ID and the end element's guid, name,
                    // note, status and version.
                    if (IsFeapBool == false)
                        strDerivedReq = "select o.Object_ID,ob.ea_guid,ob.Name,ob.Note,ob.Status,ob.Version from ((t_object o inner join t_connector c on c.Start_Object_ID = o.Object_ID) inner join t_object ob on ob.Object_ID = c.End_Object_ID) where o.Object_ID in (" + string.Join(",", ListOfObjIds) + ") and  ob.Object_ID in (" + string.Join(",", ListOfObjIds) + ")  and c.Stereotype = 'deriveReqt'";
                    else
                        strDerivedReq = "select o.Object_ID,ob.ea_guid,ob.Name,ob.Note,ob.Status,ob.\"Version\"from ((t_object o inner join t_connector c on c.Start_Object_ID = o.Object_ID) inner join t_object ob on ob.Object_ID = c.End_Object_ID) where o.Object_ID in (" + string.Join(",", ListOfObjIds) + ") and  ob.Object_ID in (" + string.Join(",", ListOfObjIds) + ")  and c.Stereotype = 'deriveReqt'";
                    sXML = Session.Repository.SQLQuery(strDerivedReq);

                    xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(sXML);
                    xmlReader = new XmlNodeReader(xmlDocument);

                    dataSet = new DataSet();
                    dataSet.ReadXml(xmlReader);
                    // With no such connectors the result has no Row table and no columns, which
                    // later leaves the connector lookup null.
                    DataTable dtDerivedReq = (dataSet.Tables.Contains("Row") ? dataSet.Tables["Row"] : new DataTable());

                    DataTable dtDerivedReqNotes = null, dtDerivedReqStatus = null, dtDerivedReqVersion = null;
                    if (dataSet.Tables.Count > 1)
                    {
                        if (dataSet.Tables.Contains("Note"))
                            dtDerivedReqNotes = dataSet.Tables["Note"];
                        if (dataSet.Tables.Contains("Status"))
                            dtDerivedReqStatus = dataSet.Tables["Status"];
                        if (dataSet.Tables.Contains("Version"))
                            dtDerivedReqVersion = dataSet.Tables["Version"];

                        if (dtDerivedReqNotes != null)
                        {
                            if (!dtDerivedReq.Columns.Contains("NoteData"))
                                dtDerivedReq.Columns.Add("NoteData");

                            // Derived note, status and version text is paired by position, as in
                            // the tag table.
                            if (dtDerivedReqNotes.Columns.Contains("Note_Text"))
                                dtDerivedReq.AsEnumerable().ToList().ForEach(r => r.SetField("NoteData", dtDerivedReqNotes.Rows[(dtDerivedReq.Rows.IndexOf(r))]["Note_Text"]));
                            else
                                dtDerivedReq.AsEnumerable().ToList().ForEach(r => r.SetField("NoteData", ""));
                        }
                        if (dtDerivedReqStatus != null)
                        {
                            if (!dtDerivedReq.Columns.Contains("StatusData"))
                                dtDerivedReq.Columns.Add("StatusData");

                            if (dtDerivedReqStatus.Columns.Contains("Status_Text"))
                                dtDerivedReq.AsEnumerable().ToList().ForEach(r => r.SetField("StatusData", dtDerivedReqStatus.Rows[(dtDerivedReq.Rows.IndexOf(r))]["Status_Text"]));
                            else
                                dtDerivedReq.AsEnumerable().ToList().ForEach(r => r.SetField("StatusData", ""));

                        }
                        if (dtDerivedReqVersion != null)
                        {
                            if (!dtDerivedReq.Columns.Contains("VersionData"))
                                dtDerivedReq.Columns.Add("VersionData");

                            if (dtDerivedReqVersion.Columns.Contains("Version_Text"))
                                dtDerivedReq.AsEnumerable().ToList().ForEach(r => r.SetField("VersionData", dtDerivedReqVersion.Rows[(dtDerivedReq.Rows.IndexOf(r))]["Version_Text"]));
                            else
                                dtDerivedReq.AsEnumerable().ToList().ForEach(r => r.SetField("VersionData", ""));
                        }

                        dtDerivedReq.AcceptChanges();
                        if (dtDerivedReq.PrimaryKey != null)
                        {
                            dtDerivedReq = dtDerivedReq.Copy();
                            dtDerivedReq.PrimaryKey = null;
                            if (dtDerivedReq.Columns.Contains("Row_Id"))
                                dtDerivedReq.Columns.Remove("Row_Id");
                            if (dtDerivedReq.Columns.Contains("NoteData"))
                                dtDerivedReq.Columns["NoteData"].ColumnName = "Note";
                            if (dtDerivedReq.Columns.Contains("StatusData"))
                                dtDerivedReq.Columns["StatusData"].ColumnName = "Status";
                            if (dtDerivedReq.Columns.Contains("VersionData"))
                                dtDerivedReq.Columns["VersionData"].ColumnName = "Version";
                        }
                    }

                    //Adding columns to dtRequirements
                    if (!dtRequirement.Columns.Contains(CDGuid))
                    {
                        // Adds one string column per name from PredefinedProperty, all defaulting
                        // to empty text, with ea_guid mapped to CDGuid. From here on, an empty
                        // CDGuid marks a requirement's own row, and a filled one marks a row
                        // holding a derived link.
                        foreach (var plist in PredefinedProperty())
                        {
                            var dpcol = new DataColumn();
                            if (plist == "ea_guid")
                                dpcol.ColumnName = CDGuid;
                            else
                                dpcol.ColumnName = "D" + plist; //"D" could be denoted as the Prefix for Derived
                            dpcol.DataType = typeof(string);
                            dpcol.DefaultValue = "";
                            dpcol.AllowDBNull = false;
                            dtRequirement.Columns.Add(dpcol);
                        }
                    }

                    //Filling DataSet
                    //Req Table
                    var dicTagPropValues = dtTagProperty.AsEnumerable().ToLookup(row => row["Object_ID"].ToString());
                    // The count is taken once because this loop adds no rows.
                    int tableCount = dtRequirement.Rows.Count;
                    for (int counter = 0; counter < tableCount; counter++)
                    {
                        DataRow _drows = dtRequirement.Rows[counter];

                        if (_drows[CDGuid].ToString() == "")
                        {
                            string objectId = _drows[CObject_ID].ToString();

                            foreach (var item in dicTagPropValues[objectId])
                            {
                                // DataRow lookup by name ignores case when it is unambiguous, so a
                                // tag stored as REQ TEXT fills the Req Text column. When Value is
                                // the literal <memo>, the Note text is stored instead.
                                _drows[item.Field<string>("Property")] = (item.Field<string>("Value") == "<memo>" ? item.Field<string>("Note") : item.Field<string>("Value"));
                            }
                        }
                    }

                    //Sorting by Id
                    dtRequirement = dtRequirement.AsEnumerable().OrderBy(r => string.IsNullOrWhiteSpace(r.Field<string>("Id")) ? double.MinValue : double.TryParse(r.Field<string>("Id"), out double v) ? v : double.MaxValue).ThenBy(r => string.IsNullOrWhiteSpace(r.Field<string>("Id")) ? "" : double.TryParse(r.Field<string>("Id"), out double v) ? "" : r.Field<string>("Id")).CopyToDataTable();
                    // The Id sort just above puts blank Ids first, then numeric Ids in numeric
                    // order, then other Ids in string order: blank, 2, 10, A1, B. It needs an Id
                    // column, which can only come from a tag. It runs before derived rows are
                    // inserted, so those rows stay next to their source.
                    var derivedReqQueryTable = dtDerivedReq.Columns.Count > 0 ? dtDerivedReq.AsEnumerable().ToLookup(row => row["Object_ID"].ToString()) : null;

                    // Rows.Count is read on every pass because copies are inserted during the
                    // loop. Each copy goes directly under its source row, so all rows of one
                    // requirement stay adjacent, and the matrix pass below relies on that.
                    for (int counter = 0; counter < dtRequirement.Rows.Count; counter++)
                    {
                        DataRow _drows = dtRequirement.Rows[counter];

                        // A copy holding a derived guid is skipped when the loop reaches it, so it
                        // neither takes links nor adds a matrix column.
                        if (_drows[CDGuid].ToString() == "")
                        {
                            if (derivedReqQueryTable != null)
                            {
                                // This requirement's outgoing derive links, in the order the
                                // connector query returned them.
                                var derivedRows = derivedReqQueryTable[_drows[CObject_ID].ToString()].ToArray();
                                if (derivedRows.Count() > 0)
                                {
                                    //Insert the derived requirements in the right row not end of dt
                                    for (int innercounter = 0; innercounter < derivedRows.Count(); innercounter++)
                                    {
                                        DataRow idrows = derivedRows[innercounter];
                                        // The first link is written into the requirement's own
                                        // row, so a requirement with one link keeps a single row.
                                        if (innercounter == 0)
                                        {
                                            _drows[CDGuid] = idrows[Cea_guid];
                                            _drows[CDName] = idrows[CName];
                                            _drows[CDNote] = idrows[CNote];
                                            _drows[CDStatus] = idrows[CStatus];
                                            _drows[CDVersion] = idrows[CVersion];
                                        }
                                        else
                                        {
                                            // Every copy is inserted at counter + 1, so each later
                                            // link pushes the earlier copies down: with links A, B
                                            // and C the rows read A, then C, then B.
                                            DataRow newRow = dtRequirement.NewRow();
                                            // The copy starts from all of the source row's cells,
                                            // tag values included; only the derived cells are
                                            // replaced next.
                                            newRow.ItemArray = _drows.ItemArray;
                                            //derived requirements GUID
                                            newRow[CDGuid] = (idrows[Cea_guid].ToString() != "" ? idrows[Cea_guid].ToString() : "");
                                            //derived requirements Name
                                            newRow[CDName] = (idrows[CName].ToString() != "" ? idrows[CName].ToString() : "");
                                            //derived requirements Note
                                            newRow[CDNote] = (idrows[CNote].ToString() != "" ? idrows[CNote].ToString() : "");
                                            //derived requirements Status
                                            newRow[CDStatus] = (idrows[CStatus].ToString() != "" ? idrows[CStatus].ToString() : "");
                                            //derived requirements Version
                                            newRow[CDVersion] = (idrows[CVersion].ToString() != "" ? idrows[CVersion].ToString() : "");
                                            dtRequirement.Rows.InsertAt(newRow, counter + 1);
                                        }
                                    }
                                }
                            }

                            // Each requirement adds one matrix column named by its guid. Row 0 of
                            // the matrix holds its label: with Id 3 and name Brake the label is
                            // (3)Brake, and without an Id it is just the name.
                            if (!dtReqMatrix.Columns.Contains(_drows[CRGuid].ToString()))
                            {
                                dtReqMatrix.Columns.Add(_drows[CRGuid].ToString());
                                if (dtReqMatrix.Rows.Count == 0)
                                    dtReqMatrix.Rows.Add();
                                if (_drows[CId].ToString() != "")
                                    dtReqMatrix.Rows[0][_drows.Field<string>(CRGuid)] = ("(" + _drows[CId].ToString() + ")" + _drows.Field<string>(CName));
                                else
                                    dtReqMatrix.Rows[0][_drows.Field<string>(CRGuid)] = _drows.Field<string>("Name");
                            }
                        }
                    }
                    //Matrix Table

                    DataRow _tempdr = dtRequirement.NewRow();
                    // _tempdr is the requirement row that last opened a matrix row, and _tempdc is
                    // that matrix row. Both start as blank rows that belong to no table. Because a
                    // requirement's rows are adjacent, a change of CRGuid means the next
                    // requirement has started.
                    DataRow _tempdc = dtReqMatrix.NewRow();
                    foreach (DataRow dr in dtRequirement.Rows)
                    {
                        // Further rows of the same requirement add X marks to the matrix row
                        // already opened for it.
                        if (_tempdr[CRGuid].ToString() == dr[CRGuid].ToString())  //while requirement guid didn't change
                        {
                            if (!string.IsNullOrEmpty(dr[CDGuid].ToString()))  //if received derived requirement guid is not empty
                            {
                                if (dtReqMatrix.Columns.Contains(dr[CDGuid].ToString()))    //if matrix table has the derived requirement
                                {
                                    // Each X also adds one source-to-target pair to
                                    // lstConnectedEnds, so that list holds one entry per marked
                                    // link.
                                    _tempdc[dr[CDGuid].ToString()] = "X";  //assign "X" where ever connections on the table
                                    //Add Green arrow graph lines logic - following lines
                                    lstConnectedEnds.Add(new RMatrixMapping { Source = dr[CRGuid].ToString(), Target = dr[CDGuid].ToString() });
                                }
                            }
                        }
                        else
                        {
                            // A new requirement opens its own matrix row under the label row, with
                            // an X at once in its first link's column.
                            if (!string.IsNullOrEmpty(dr[CDGuid].ToString()))  //if row is not empty
                            {
                                if (dtReqMatrix.Columns.Contains(dr[CDGuid].ToString()))    //if the table has the derived reqs
                                {
                                    DataRow _tempdr1 = dtReqMatrix.NewRow();
                                    _tempdr1[dr[CDGuid].ToString()] = "X";
                                    dtReqMatrix.Rows.Add(_tempdr1);
                                    _tempdr = dr;           //assign new row
                                    _tempdc = _tempdr1;
                                    //Add Green arrow graph lines logic on else & above if - following lines
                                    lstConnectedEnds.Add(new RMatrixMapping { Source = dr[CRGuid].ToString(), Target = dr[CDGuid].ToString() });
                                }
                            }
                            else
                            {
                                // A requirement without links still gets a blank matrix row, which
                                // keeps the matrix rows in the same order as the requirements.
                                DataRow dataRow = dtReqMatrix.NewRow();
                                dtReqMatrix.Rows.Add(dataRow);
                                _tempdr = dr;           //assign new row
                                _tempdc = dataRow;
                            }
                        }
                    }

                    // Stores the position of CDGuid in the shared columnDGuidIndex field.
                    columnDGuidIndex = dtRequirement.Columns.IndexOf(CDGuid); //Assigning columnIndex of Guid
                    // Note and Status come from the query columns or from the renamed NoteData and
                    // StatusData. If either is missing, Columns returns null, the call throws, and
                    // the catch below takes over.
                    dtRequirement.Columns["Note"].SetOrdinal(3);
                    dtRequirement.Columns["Status"].SetOrdinal(4);
                }

                // The logged row count includes the inserted derived copies.
                ErrorLogs.ImportLog("Datatable Created with rows - " + dtRequirement.Rows.Count.ToString() + " and columns - " + dtRequirement.Columns.Count.ToString() + ".\n \t\t\tData Collection From EA ended --> LoadPredefinedExcelTable");
                return dtRequirement;
            }
            catch (Exception ex)
            {
                // Any failure, such as no row passing the SysML filter or a missing Id column, is
                // logged, and the caller receives an empty table.
                ErrorLogs.LogException(ex);
                return new DataTable();
            }
        }

        /// <summary>
        /// Looks up the child row whose Row_Id equals the parent row's, scanning the whole child
        /// table on every call.
        /// </summary>
        private static object ChildTextByRowId(DataTable child, DataRow row, string column)
        {
            // Equals compares the boxed Row_Id values by value, so equal numbers match even though
            // each cell is a separate object.
            DataRow match = child.AsEnumerable().FirstOrDefault(c => Equals(c["Row_Id"], row["Row_Id"]));
            // A parent without a matching child row gets empty text instead of DBNull.
            return match == null ? (object)"" : match[column];
        }
    }
}
