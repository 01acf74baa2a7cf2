/*
 * Serializes a mapping profile to an XML string and parses it back, field by field.
 * EAXIConnectorProfile.Create writes the Profile root and hands off to Document.Create, which
 * writes the Document element and then asks Style, Property and TableProperty to append their
 * child blocks in that order. Each Read method takes the whole profile XML string and parses it
 * again, so the readers can be called independently and in any order. The Property and
 * TableProperty readers do not take isPropertyFromOthers from the XML; they recompute it through
 * FindUseCase, which can query the connector-type table and the open repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EAWordImporter
{
	/// <summary>
	/// Holds the attributes of the profile's root element; Document and its nested classes carry
	/// everything below that root.
	/// </summary>
	public class EAXIConnectorProfile
	{
		/// <summary>
		/// Each of these six values is written as an attribute of the Profile element by Create; on
		/// Read, all but profileType must be present.
		/// </summary>
		public string name { get; set; }
		public string description { get; set; }
		public string type { get; set; }
		public string version { get; set; }
		public string appVersion { get; set; }
		public string profileType { get; set; }
		/// <summary>
		/// Builds the profile by plain string concatenation rather than an XML writer, so the
		/// result is exactly the XML declaration, the opening Profile tag, the Document block, and
		/// the closing tag, in that order.
		/// </summary>
		public string Create(Document document, List<Document.Style> styles, List<Document.Property> properties, List<Document.TableProperty> tableProperties)
		{
			StringBuilder createXML = new StringBuilder();
			Document doc = document;
			createXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			// Every attribute value goes through CommonUtilities.EscapeXmlSpecialCharacters before
			// being placed between the double quotes, because the markup is assembled as raw text.
			createXML.Append("<Profile version=\"" + CommonUtilities.EscapeXmlSpecialCharacters(version) + "\" appVersion=\"" + CommonUtilities.EscapeXmlSpecialCharacters(appVersion) + "\" name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(name) + "\" description=\"" + CommonUtilities.EscapeXmlSpecialCharacters(description) + "\" type=\"" + CommonUtilities.EscapeXmlSpecialCharacters(type) + "\" profileType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(profileType) + "\">");
			// The Document block is nested directly under Profile; every Read method in this file
			// looks for Document as a direct child of the root, so this nesting must be kept.
			createXML.Append(document.Create(styles, properties, tableProperties));
			createXML.Append("</Profile>");
			return createXML.ToString();
		}
		/// <summary>
		/// Read the profile attributes from the root element of the profile XML
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public List<EAXIConnectorProfile> Read(string xml)
		{
			// The result holds either zero or one profile; callers get a list rather than a single
			// object.
			List<EAXIConnectorProfile> profiles = new List<EAXIConnectorProfile>();
			// XElement.Parse throws an XmlException on malformed input; nothing here catches it.
			XElement xelement = XElement.Parse(xml);
			// All five of name, description, type, version and appVersion are required; if any is
			// missing, the list comes back empty instead of throwing. profileType is optional and
			// becomes "" when absent.
			if (xelement.Attribute("name") != null && xelement.Attribute("description") != null && xelement.Attribute("type") != null && xelement.Attribute("version") != null && xelement.Attribute("appVersion") != null)
			{
				profiles.Add(new EAXIConnectorProfile { name = xelement.Attribute("name").Value, description = xelement.Attribute("description").Value, type = xelement.Attribute("type").Value, version = xelement.Attribute("version").Value, appVersion = xelement.Attribute("appVersion").Value, profileType = xelement.Attribute("profileType") != null ? xelement.Attribute("profileType").Value : "" });
			}
			return profiles;
		}
		/// <summary>
		/// Check whether the name is a built-in property, a connector type or a repository property type
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static bool FindUseCase(string data)
		{
			// Reports whether a name is a known built-in property, a connector type or a
			// repository property type, checking those three sources in that order and stopping at
			// the first hit. The fixed list is checked first, with exact, case-sensitive string
			// equality, so "glossary_term" does not match "Glossary_Term".
			string[] arrusecase = new string[] { "Scenario_BasicPath", "Scenario_BasicPath_Structured", "Scenario_Alternate", "Scenario_Alternate_Structured", "Scenario_Exception", "Scenario_Exception_Structured", "Constraint_Precondition", "Constraint_Postcondition", "Constraint_Process", "Constraint_Invariant", "Glossary_Term", "Glossary_Type", "Glossary_Meaning", "IsCollection", "IsID", "IsDerived", "Containment", "ContainerType", "Length", "IsStatic", "Style", "Default", "Attribute_Type", "Code", "Behavior", "Concurrency", "Abstract", "ReturnType", "Modifiers", "MethodName", "MethodParameter_Type", "MethodParameter_DefaultValue", "MethodParameter_FixedValue", "MethodParameter_Direction", "Test Status", "Test Type", "Class Type", "Run By", "Checked By", "Last Run", "Input", "Acceptance Criteria", "Results", "Connector_Source_Multiplicity", "Connector_Source_Ordered", "Connector_Source_Allow Duplicates", "Connector_Source_Stereotype", "Connector_Source_Alias", "Connector_Source_Access", "Connector_Source_Navigability", "Connector_Source_Aggregation", "Connector_Source_Scope", "Connector_Source_Constraints", "Connector_Source_Qualifiers", "Connector_Source_Member Type", "Connector_Source_Changeable", "Connector_Source_Containment", "Connector_Source_Derived", "Connector_Source_Derived Union", "Connector_Source_Owned", "Connector_Target_Multiplicity", "Connector_Target_Ordered", "Connector_Target_Allow Duplicates", "Connector_Target_Stereotype", "Connector_Target_Alias", "Connector_Target_Access", "Connector_Target_Navigability", "Connector_Target_Aggregation", "Connector_Target_Scope", "Connector_Target_Constraints", "Connector_Target_Qualifiers", "Connector_Target_Member Type", "Connector_Target_Changeable", "Connector_Target_Containment", "Connector_Target_Derived", "Connector_Target_Derived Union", "Connector_Target_Owned", "Connector_Source_Role", "Connector_Source_RoleNote", "Connector_Source_RoleType", "Connector_Target_Role", "Connector_Target_RoleNote", "Connector_Target_RoleType" };
			// A null argument matches nothing here, because Equals(null) is false for every entry,
			// and falls through to the next checks.
			string tempdata = arrusecase.Where(arr => arr.Equals(data)).SingleOrDefault();
			if (tempdata != null)
			{
				return true;
			}
			else
			{
				// The connector-type table is fetched again on every call; only its first column
				// is compared against the name.
				DataTable connectorTypes = EAWI.ToGetConnectorType();
				List<string> keyColumn = new List<string>();

				foreach (DataRow r in connectorTypes.Rows)
				{
					keyColumn.Add(r[0].ToString());
				}
				// Comparison uses string ==, so it is exact and case-sensitive like the fixed
				// list; for example, a connector type whose first column is "Association" matches
				// only "Association".
				foreach (var i in keyColumn)
				{
					if (i == data)
					{
						return true;
					}
				}
				// When no repository is open, this last stage is skipped and any name not found
				// above yields false.
				if (Session.Repository != null)
				{
					// Refreshing first makes property types added to the repository since the
					// collection was last loaded visible to the lookup below.
					Session.Repository.PropertyTypes.Refresh();
					// SingleOrDefault throws InvalidOperationException if two property types share
					// the same Tag, so duplicate tags surface as an exception rather than true.
					string eaType = Session.Repository.PropertyTypes.Cast<EA.PropertyType>().Where(pt => pt.Tag.Equals(data)).Select(pt => pt.Tag).SingleOrDefault();
					if (eaType != null)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// To Initialize App_TableProperties Table
		/// </summary>
		/// <returns></returns>
		public static DataTable DocumentTableProperties()
		{
			// Returns an empty DataTable whose columns mirror the TableProperty fields, apart from
			// elementType and stereoType; callers fill the rows themselves.
			DataTable pTable = new DataTable("App_TableProperties");

			pTable.Columns.Add("DocumentPropertyName");
			pTable.Columns.Add("EAConnectorType");
			pTable.Columns.Add("EAElementProperty");
			pTable.Columns.Add("TableStyleId");
			// These two columns are typed as bool, while the other four keep the default string
			// type.
			pTable.Columns.Add("IsTaggedValue", typeof(bool));
			pTable.Columns.Add("IsPropertyFromOthers", typeof(bool));

			return pTable;
		}
		///<Summary>
		///To store sample document path and sheet settings
		///</Summary>
		public class Document
		{
			/// <summary>
			/// All settings, including the yes/no style flags, are held as strings and written to
			/// the attributes verbatim, so their format is whatever the caller stored.
			/// </summary>
			public string sampleDocumentPath { get; set; }
			public string sheetName { get; set; }
			public string hasElementProperties { get; set; }
			public string hasElementDefinitionsTable { get; set; }
			public string propertyDelimiter { get; set; }
			public string elementDefinitionsTableType { get; set; }
			public string hasExcelContainsElementType { get; set; }
			public string hasExcelContainsHeaders { get; set; }
			public string LimitParentAsPackage { get; set; }
			public string ElementTypeColumnNameInExcel { get; set; }
			/// <summary>
			/// Create Document details in the profile XML
			/// </summary>
			/// <returns></returns>
			public string Create(List<Style> styles, List<Property> properties, List<TableProperty> tableProperties)
			{
				StringBuilder createXML = new StringBuilder();
				// These three instances exist only to call the instance Create methods; their own
				// fields are not used, and the lists passed in supply all the content.
				Style style = new Style();
				Property property = new Property();
				TableProperty tableProperty = new TableProperty();
				createXML.Append("<Document sampleDocumentPath=\"" + CommonUtilities.EscapeXmlSpecialCharacters(sampleDocumentPath) + "\" sheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(sheetName) + "\" hasElementProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasElementProperties) + "\" hasElementDefinitionsTable=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasElementDefinitionsTable) + "\" propertyDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(propertyDelimiter) + "\" elementDefinitionsTableType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementDefinitionsTableType) + "\" hasExcelContainsElementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasExcelContainsElementType) + "\" hasExcelContainsHeaders=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasExcelContainsHeaders) + "\" LimitParentAsPackage=\"" + CommonUtilities.EscapeXmlSpecialCharacters(LimitParentAsPackage) + "\" ElementTypeColumnNameInExcel=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ElementTypeColumnNameInExcel) + "\">");
				// The child blocks are written in the order Styles, Properties,
				// TableHeaderProperties; each is emitted even when its list is empty, for example
				// "<Styles></Styles>".
				createXML.Append(style.Create(styles));
				createXML.Append(property.Create(properties));
				createXML.Append(tableProperty.Create(tableProperties));
				createXML.Append("</Document>");
				return createXML.ToString();
			}
			/// <summary>
			/// Read Document details from the profile XML
			/// </summary>
			/// <param name="xml"></param>
			/// <returns></returns>
			public List<Document> Read(string xml)
			{
				List<Document> Documents = new List<Document>();
				XElement parentxelement = XElement.Parse(xml);
				// Element returns null when there is no Document child, in which case the
				// attribute checks below throw NullReferenceException.
				XElement xelement = parentxelement.Element("Document");
				// sheetName is the only Document attribute that may be absent (it defaults to "");
				// if any of the other nine is missing, the list is returned empty.
				if (xelement.Attribute("sampleDocumentPath") != null && xelement.Attribute("hasElementProperties") != null && xelement.Attribute("hasElementDefinitionsTable") != null && xelement.Attribute("propertyDelimiter") != null && xelement.Attribute("elementDefinitionsTableType") != null && xelement.Attribute("hasExcelContainsElementType") != null && xelement.Attribute("hasExcelContainsHeaders") != null && xelement.Attribute("LimitParentAsPackage") != null && xelement.Attribute("ElementTypeColumnNameInExcel") != null)
				{
					Documents.Add(new Document { sampleDocumentPath = xelement.Attribute("sampleDocumentPath").Value, sheetName = xelement.Attribute("sheetName") != null ? xelement.Attribute("sheetName").Value : "", hasElementProperties = xelement.Attribute("hasElementProperties").Value, hasElementDefinitionsTable = xelement.Attribute("hasElementDefinitionsTable").Value, propertyDelimiter = xelement.Attribute("propertyDelimiter").Value, elementDefinitionsTableType = xelement.Attribute("elementDefinitionsTableType").Value, hasExcelContainsElementType = xelement.Attribute("hasExcelContainsElementType").Value, hasExcelContainsHeaders = xelement.Attribute("hasExcelContainsHeaders").Value, LimitParentAsPackage = xelement.Attribute("LimitParentAsPackage").Value, ElementTypeColumnNameInExcel = xelement.Attribute("ElementTypeColumnNameInExcel").Value });
				}
				return Documents;
			}
			///<Summary>
			///Style mapping of a document in the profile XML
			///</Summary>
			public class Style
			{
				/// <summary>
				/// One Style element per instance; name, elementType and parent are required on
				/// read, and styleName is optional.
				/// </summary>
				public string name { get; set; }
				public string elementType { get; set; }
				public string parent { get; set; }
				public string styleName { get; set; }
				/// <summary>
				/// Create Styles details dynamically in the profile XML under Document
				/// </summary>
				/// <returns></returns>
				public string Create(List<Style> styles)
				{
					// Writes a single Styles wrapper whose children follow the order of the list;
					// an empty list still yields the wrapper.
					StringBuilder createXML = new StringBuilder();
					createXML.Append("<Styles>");
					foreach (var style in styles)
					{
						createXML.Append("<Style name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.name) + "\" elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.elementType) + "\" parent=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.parent) + "\" styleName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.styleName) + "\"/>");
					}
					createXML.Append("</Styles>");
					return createXML.ToString();
				}
				/// <summary>
				/// Read Styles of the Document
				/// </summary>
				/// <param name="xml"></param>
				/// <returns></returns>
				public List<Style> Read(string xml)
				{
					XElement parentxelement = XElement.Parse(xml);
					XElement doc = parentxelement.Element("Document");
					// Elements("Styles") returns a sequence, and the Elements("Style") call below
					// walks the Style children of every Styles block, so several blocks would be
					// merged in document order.
					IEnumerable<XElement> style = doc.Elements("Styles");
					List<Style> styles = new List<Style>();
					foreach (XElement styleitem in style.Elements("Style"))
					{
						// Entries missing name, parent or elementType are skipped silently, not
						// reported.
						if (styleitem.Attribute("name") != null && styleitem.Attribute("parent") != null && styleitem.Attribute("elementType") != null)
						{
							// styleName starts as "" so that a Style without that attribute still
							// loads.
							string stylenameprob = "";
							if (styleitem.Attribute("styleName") != null)
							{
								stylenameprob = styleitem.Attribute("styleName").Value;
							}
							styles.Add(new Style { name = styleitem.Attribute("name").Value, elementType = styleitem.Attribute("elementType").Value, parent = styleitem.Attribute("parent").Value, styleName = stylenameprob });
						}
					}
					return styles;
				}
			}
			///<Summary>
			///Property mapping of a document in the profile XML
			///</Summary>
			public class Property
			{
				/// <summary>
				/// isTaggedValue and isPropertyFromOthers are written as bool.ToString() text,
				/// "True" or "False".
				/// </summary>
				public string name { get; set; }
				public string elementProperty { get; set; }
				public bool isTaggedValue { get; set; }
				public bool isPropertyFromOthers { get; set; }
				/// <summary>
				/// Create Properties details dynamically in the profile XML under Document
				/// </summary>
				/// <returns></returns>
				public string Create(List<Property> properties)
				{
					StringBuilder createXML = new StringBuilder();
					createXML.Append("<Properties>");
					foreach (var property in properties)
					{
						// Convert.ToBoolean parses the "True"/"False" text written here
						// case-insensitively, so Read can turn it back into a bool.
						createXML.Append("<Property name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.name) + "\" elementProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.elementProperty) + "\" isTaggedValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.isTaggedValue.ToString()) + "\" isPropertyFromOthers=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.isPropertyFromOthers.ToString()) + "\"/>");
					}
					createXML.Append("</Properties>");
					return createXML.ToString();
				}
				/// <summary>
				/// Read Properties of the Document
				/// </summary>
				/// <param name="xml"></param>
				/// <returns></returns>
				public List<Property> Read(string xml)
				{
					XElement parentxelement = XElement.Parse(xml);
					XElement doc = parentxelement.Element("Document");
					IEnumerable<XElement> property = doc.Elements("Properties");
					List<Property> properties = new List<Property>();

					foreach (XElement propertyitem in property.Elements("Property"))
					{
						// Only name and elementProperty are checked; isTaggedValue must also be
						// present, since a missing attribute makes the Value access throw
						// NullReferenceException.
						if (propertyitem.Attribute("name") != null && propertyitem.Attribute("elementProperty") != null)
						{
							// isPropertyFromOthers is recomputed from elementProperty through
							// FindUseCase, not read from the XML: "Glossary_Term" gives true from
							// the fixed list, while a name found in none of the three sources
							// gives false.
							if (FindUseCase(propertyitem.Attribute("elementProperty").Value))
								properties.Add(new Property { name = propertyitem.Attribute("name").Value, elementProperty = propertyitem.Attribute("elementProperty").Value, isTaggedValue = Convert.ToBoolean(propertyitem.Attribute("isTaggedValue").Value), isPropertyFromOthers = true });
							else
								properties.Add(new Property { name = propertyitem.Attribute("name").Value, elementProperty = propertyitem.Attribute("elementProperty").Value, isTaggedValue = Convert.ToBoolean(propertyitem.Attribute("isTaggedValue").Value), isPropertyFromOthers = false });
						}
					}
					return properties;
				}
			}
			///<Summary>
			///Table header property mapping of a document, with TableStyleId, in the profile XML
			///</Summary>
			public class TableProperty
			{
				/// <summary>
				/// Like Property, but also carries the target elementType, the TableStyleId of the
				/// Word table it belongs to, and a stereotype.
				/// </summary>
				public string name { get; set; }
				public string elementType { get; set; }
				public string elementProperty { get; set; }
				public bool isTaggedValue { get; set; }
				public bool isPropertyFromOthers { get; set; }
				public string TableStyleId { get; set; }
				public string stereoType { get; set; }

				/// <summary>
				/// Create TableHeaderProperties details dynamically in the profile XML under Document
				/// </summary>
				/// <returns></returns>
				public string Create(List<TableProperty> tableProperties)
				{
					StringBuilder createXML = new StringBuilder();
					// The wrapper is named TableHeaderProperties, but each entry reuses the
					// element name Property; Read relies on that pairing.
					createXML.Append("<TableHeaderProperties>");
					foreach (var property in tableProperties)
					{
						// stereoType is written last; Read treats it as optional and maps a
						// missing value to "".
						createXML.Append("<Property name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.name) + "\" elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.elementType) + "\" TableStyleId=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.TableStyleId) + "\" elementProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.elementProperty) + "\" isTaggedValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.isTaggedValue.ToString()) + "\" isPropertyFromOthers=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.isPropertyFromOthers.ToString()) + "\" stereoType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.stereoType.ToString()) + "\"/>");
					}
					createXML.Append("</TableHeaderProperties>");
					return createXML.ToString();
				}
				/// <summary>
				/// Read TableStyleId and table header Properties of the Document
				/// </summary>
				/// <param name="xml"></param>
				/// <returns></returns>
				public List<TableProperty> Read(string xml)
				{
					XElement parentxelement = XElement.Parse(xml);
					XElement doc = parentxelement.Element("Document");
					// Reads from TableHeaderProperties only, so ordinary Properties entries never
					// appear in this list even though they share the element name Property.
					IEnumerable<XElement> property = doc.Elements("TableHeaderProperties");
					List<TableProperty> tableProperties = new List<TableProperty>();
					foreach (XElement propertyitem in property.Elements("Property"))
					{
						// The check covers name, elementType and elementProperty, but TableStyleId
						// and isTaggedValue are also read unconditionally and must exist to avoid
						// NullReferenceException.
						if (propertyitem.Attribute("name") != null && propertyitem.Attribute("elementType") != null && propertyitem.Attribute("elementProperty") != null)
						{
							// As with Property, isPropertyFromOthers comes from FindUseCase on
							// elementProperty each time the profile is read, so editing that
							// attribute in the XML has no effect.
							if (FindUseCase(propertyitem.Attribute("elementProperty").Value))
								tableProperties.Add(new TableProperty { name = propertyitem.Attribute("name").Value, elementType = propertyitem.Attribute("elementType").Value, elementProperty = propertyitem.Attribute("elementProperty").Value, isTaggedValue = Convert.ToBoolean(propertyitem.Attribute("isTaggedValue").Value), isPropertyFromOthers = true, TableStyleId = propertyitem.Attribute("TableStyleId").Value, stereoType = propertyitem.Attribute("stereoType") != null ? propertyitem.Attribute("stereoType").Value : "" });
							else
								tableProperties.Add(new TableProperty { name = propertyitem.Attribute("name").Value, elementType = propertyitem.Attribute("elementType").Value, elementProperty = propertyitem.Attribute("elementProperty").Value, isTaggedValue = Convert.ToBoolean(propertyitem.Attribute("isTaggedValue").Value), isPropertyFromOthers = false, TableStyleId = propertyitem.Attribute("TableStyleId").Value, stereoType = propertyitem.Attribute("stereoType") != null ? propertyitem.Attribute("stereoType").Value : "" });
						}
					}
					return tableProperties;
				}
			}
			/// <summary>
			/// Connector mapping of a document in the profile XML
			/// </summary>
			public class ConnectorProperty
			{
				/// <summary>
				/// Each instance links an element name to a link value, a connector type and a
				/// direction, all held as strings.
				/// </summary>
				public string elename { get; set; }
				public string linkValue { get; set; }
				public string connectorType { get; set; }
				public string direction { get; set; }
				public string Create(List<ConnectorProperty> ConnectorProperties)
				{
					StringBuilder createXML = new StringBuilder();
					// Writes a Connector wrapper with one Property child per entry, in list order.
					createXML.Append("<Connector>");
					foreach (var property in ConnectorProperties)
					{
						createXML.Append("<Property elename=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.elename) + "\" linkValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.linkValue) + "\" connectorType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.connectorType) + "\" direction=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.direction.ToString()) + "\"/>");
					}
					createXML.Append("</Connector>");
					return createXML.ToString();
				}
				/// <summary>
				/// Read Connector Properties of the Document
				/// </summary>
				/// <returns></returns>
				public List<ConnectorProperty> Read(string xml)
				{
					XElement parentxelement = XElement.Parse(xml);
					XElement doc = parentxelement.Element("Document");
					// Entries are looked up under a Connector element that sits directly under
					// Document.
					IEnumerable<XElement> property = doc.Elements("Connector");
					List<ConnectorProperty> Conproperties = new List<ConnectorProperty>();

					foreach (XElement propertyitem in property.Elements("Property"))
					{
						// elename, linkValue and connectorType are checked, and direction is read
						// unconditionally, so it must also be present.
						if (propertyitem.Attribute("elename") != null && propertyitem.Attribute("linkValue") != null && propertyitem.Attribute("connectorType") != null)
						{
							// FindUseCase is called with the connector type, so this loop may
							// query the connector-type table and the repository once per entry.
							if (FindUseCase(propertyitem.Attribute("connectorType").Value))
								Conproperties.Add(new ConnectorProperty { elename = propertyitem.Attribute("elename").Value, linkValue = propertyitem.Attribute("linkValue").Value, connectorType = propertyitem.Attribute("connectorType").Value, direction = propertyitem.Attribute("direction").Value });
							else
								Conproperties.Add(new ConnectorProperty { elename = propertyitem.Attribute("elename").Value, linkValue = propertyitem.Attribute("linkValue").Value, connectorType = propertyitem.Attribute("connectorType").Value, direction = propertyitem.Attribute("direction").Value });
						}
					}
					return Conproperties;
				}
			}

		}
	}
}
