/*
 * Turns a profile's settings and its element-type mappings into an XML string, and parses them
 * back. Profile.Create writes a Profile root element whose attributes come from the properties.
 * Its ElementTypes child comes from ElementType.Create, and every value is passed through
 * CommonUtilities.EscapeXmlSpecialCharacters. The readers use LINQ to XML and fill a missing
 * attribute with an empty string, or with a default for a few flags. Profile.Read returns only the
 * root attributes and ElementType.Read returns only the mappings, so rebuilding a full profile
 * takes both calls on the same document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EABPMNVisioImporter.Common
{
    public class Profile
    {
        /// <summary>
        /// Every setting is a string, including the three flags, which Read defaults to "false"
        /// when absent.
        /// </summary>
        public string Name { get; set; }
        public string Description { get; set; }
        public string DocumentPath { get; set; }
        public string Diagrams { get; set; }
        public string SheetID { get; set; }
        public string Type { get; set; }
        public string Version { get; set; }
        public string AppVersion { get; set; }
        public string ProfileType { get; set; }
        public string SkipUnmappedObject { get; set; }
        public string ShowUnmappedObject { get; set; }
        public string GroupByType { get; set; }

        /// <summary>
        /// One mapping row of a profile. Its attribute names, including "streotype", must match
        /// between Create and Read, or values are silently lost on a round trip.
        /// </summary>
        public class ElementType
        {
            public string OriginalProperty { get; set; }
            public string PropertyName { get; set; }
            public string OriginalShapeName { get; set; }
            public string ShapeName { get; set; }
            public string ElementType1 { get; set; }
            public string Streotype { get; set; }
            public string PageName { get; set; }
            /// <summary>
            /// Serializes the list passed in rather than this instance's own fields, producing one
            /// self-closing ElementType element per item inside an ElementTypes wrapper. An empty
            /// list gives "&lt;ElementTypes&gt;&lt;/ElementTypes&gt;".
            /// </summary>
            public string Create(List<Profile.ElementType> properties)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("<ElementTypes>");

                foreach (var property in properties)
                {
                    builder.Append(
                    "<ElementType originalProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.OriginalProperty) +
                    "\" originalShapeName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.OriginalShapeName) +
                    "\" shapeName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.ShapeName) +
                    "\" propertyName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.PropertyName) +
                    "\" elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.ElementType1) +
                    "\" streotype=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.Streotype) +
                    "\" pageName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.PageName) +
                    "\"/>");
                }

                builder.Append("</ElementTypes>");

                return builder.ToString();
            }

            /// <summary>
            /// Expects the whole profile document, because it searches for ElementTypes among the
            /// children of the root. Passing only the fragment from ElementType.Create makes
            /// ElementTypes the root itself, so nothing matches and an empty list is returned.
            /// Missing attributes become empty strings.
            /// </summary>
            public List<ElementType> Read(string xml)
            {
                IEnumerable<XElement> elementTypes = XElement.Parse(xml)
                              .Elements("ElementTypes");
                List<ElementType> types = new List<ElementType>();
                foreach (var subNode in elementTypes.Elements("ElementType"))
                {
                    types.Add(new ElementType()
                    {
                        OriginalProperty = subNode.Attribute("originalProperty") != null ? subNode.Attribute("originalProperty").Value : string.Empty,
                        OriginalShapeName = subNode.Attribute("originalShapeName") != null ? subNode.Attribute("originalShapeName").Value : string.Empty,
                        ShapeName = subNode.Attribute("shapeName") != null ? subNode.Attribute("shapeName").Value : string.Empty,
                        PropertyName = subNode.Attribute("propertyName") != null ? subNode.Attribute("propertyName").Value : string.Empty,
                        ElementType1 = subNode.Attribute("elementType") != null ? subNode.Attribute("elementType").Value : string.Empty,
                        Streotype = subNode.Attribute("streotype") != null ? subNode.Attribute("streotype").Value : string.Empty,
                        PageName = subNode.Attribute("pageName") != null ? subNode.Attribute("pageName").Value : string.Empty
                    });
                }

                return types;
            }
        }

        public string Create(List<Profile.ElementType> profileElementypes)
        {
            // A blank ElementType exists only so that its Create method can serialize the given
            // list; its own fields are never used.
            ElementType elementTypes = new ElementType();

            StringBuilder xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            var skipUnmappedObject = CommonUtilities.EscapeXmlSpecialCharacters(this.SkipUnmappedObject);

            // profileType is always written as "Visio", whatever ProfileType holds. Attribute
            // casing such as "Diagrams" and "SkipUnmappedObject" must stay the same as in Read.
            xml.Append("<Profile name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.Name) +
                "\" description=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.Description) +
                "\" documentPath=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.DocumentPath) +
                "\" Diagrams=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.Diagrams) +
                "\" sheetID=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.SheetID) +
                "\" appVersion=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.AppVersion) +
                "\" version=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.Version) +
                "\" type=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.Type) +
                "\" profileType=\"" + "Visio" +
                "\" SkipUnmappedObject=\"" + skipUnmappedObject +
                "\" ShowUnmappedObject=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.ShowUnmappedObject) +
                "\" GroupByType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(this.GroupByType) + "\">");

            xml.Append(elementTypes.Create(profileElementypes));
            xml.Append("</Profile>");

            return xml.ToString();
        }
        /// <summary>
        /// Reads only the root element's attributes and always returns a list holding exactly one
        /// profile. A missing profileType becomes "Visio", and the three flags become "false".
        /// Malformed XML makes XElement.Parse throw to the caller.
        /// </summary>
        public List<Profile> Read(string xml)
        {
            List<Profile> profiles = new List<Profile>();
            XElement profile = XElement.Parse(xml);
            profiles.Add(new Profile()
            {
                Name = profile.Attribute("name") != null ? profile.Attribute("name").Value : string.Empty,
                Description = profile.Attribute("description") != null ? profile.Attribute("description").Value : string.Empty,
                DocumentPath = profile.Attribute("documentPath") != null ? profile.Attribute("documentPath").Value : string.Empty,
                Diagrams = profile.Attribute("Diagrams") != null ? profile.Attribute("Diagrams").Value : string.Empty,
                SheetID = profile.Attribute("sheetID") != null ? profile.Attribute("sheetID").Value : string.Empty,
                Type = profile.Attribute("type") != null ? profile.Attribute("type").Value : string.Empty,
                Version = profile.Attribute("version") != null ? profile.Attribute("version").Value : string.Empty,
                ProfileType = profile.Attribute("profileType") != null ? profile.Attribute("profileType").Value : "Visio",
                AppVersion = profile.Attribute("appVersion") != null ? profile.Attribute("appVersion").Value : string.Empty,
                SkipUnmappedObject = profile.Attribute("SkipUnmappedObject") != null ? profile.Attribute("SkipUnmappedObject").Value : "false",
                ShowUnmappedObject = profile.Attribute("ShowUnmappedObject") != null ? profile.Attribute("ShowUnmappedObject").Value : "false",
                GroupByType = profile.Attribute("GroupByType") != null ? profile.Attribute("GroupByType").Value : "false"
            });

            return profiles;
        }
    }
}
