using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EAWordImporter
{
    /// <summary>
    /// Builds the table an import fills from a document: one row per element to create, with its
    /// id, type and parent in the document, and one column per property (named by the property's
    /// PropertyTempId in Session.EAElementProperties).
    /// </summary>
    public class Bootstrap
    {
        /// <summary>
        /// The columns EAElementId, EAElementType and EAElementParentId, then a column for each
        /// property of the catalogue, a tagged value only where the profile maps it (the catalogue
        /// also holds the tags of profiles used before in the session). Properties the profile maps that the catalogue does not know
        /// (user-defined tags, "Parent Name n") are added to the catalogue first.
        /// </summary>
        public DataTable EAElements(DataTable property, DataTable tableProperty)
        {
            if (Session.EAElementProperties == null)
                Session.CreateEAElementProperties();

            var mapped = new HashSet<string>();
            foreach (DataTable profileTable in new[] { property, tableProperty })
            {
                if (profileTable == null || !profileTable.Columns.Contains("elementProperty")) continue;
                foreach (DataRow row in profileTable.Rows)
                {
                    string propertyId = row["elementProperty"].ToString();
                    mapped.Add(propertyId);
                    if (string.IsNullOrEmpty(propertyId) || propertyId == "EMPTY") continue;
                    if (Session.GetPropertyTempIdById(propertyId) != string.Empty) continue;
                    bool isTaggedValue = profileTable.Columns.Contains("isTaggedValue") && row["isTaggedValue"].ToString().ToLowerInvariant() == "true";
                    bool isPropertyFromOthers = profileTable.Columns.Contains("isPropertyFromOthers") && row["isPropertyFromOthers"].ToString().ToLowerInvariant() == "true";
                    Session.EAElementProperties.Rows.Add(propertyId, propertyId, false, isTaggedValue, isPropertyFromOthers, "PROPERTY_" + System.Guid.NewGuid().ToString());
                }
            }

            DataTable dt = new DataTable("EAElements");
            dt.Columns.Add("EAElementId");
            dt.Columns.Add("EAElementType");
            dt.Columns.Add("EAElementParentId");
            // A connector sheet's rows carry the connector type.
            if (Session.currentImport == Globals.ImportType.itExcelConnector)
                dt.Columns.Add("EAConnectorType");
            foreach (string tempId in Session.EAElementProperties.Rows.Cast<DataRow>()
                         .Where(r => !(r["IsTaggedValue"] is bool tag && tag) || mapped.Contains(r["PropertyId"].ToString()))
                         .Select(r => r["PropertyTempId"].ToString())
                         .Where(t => t != string.Empty && !dt.Columns.Contains(t)))
                dt.Columns.Add(tempId);
            return dt;
        }
    }
}
