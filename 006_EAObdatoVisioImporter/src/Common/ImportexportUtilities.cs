/*
 * Builds and parses the XML text of an import/export profile and holds the process-wide state of
 * the Visio importer. Profile.Create writes a complete document: a Profile root whose attributes
 * come from the profile's properties, with the ElementTypes block from ElementType.Create nested
 * inside it. On the way back, Profile.Read takes only the root attributes, and ElementType.Read
 * takes the mapping rows from the same full document. Session keeps static fields shared by all
 * callers: repository objects, folder paths under the application data folders, shape-to-ID maps,
 * and properties that forward to EAWordImporter.Session. The EA.ObjectType enum is declared
 * locally with COM identity attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace EAObdatoVisioImporter.Common
{

    /// <summary>
    /// Profile class with list of Element types for import export visio settings
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// Closes the quote of the name attribute and opens the description attribute, so it must
        /// sit between the escaped Name and Description in Profile.Create.
        /// </summary>
        private const string DescriptionAttributePrefix = "\" description=\"";

        //To create other export properties
        public class ElementType
        {
            //Property name || Element Stereotype
            //ServiceType   || LK_ServiceType

            //To keep track the original property name
            public string OriginalProperty { get; set; }

            //Updated property name which user selected during import or export
            public string PropertyName { get; set; }

            public string OriginalShapeName { get; set; }

            public string ShapeName { get; set; }

            //To keep track the original property elemnt type
            public string ElementType1 { get; set; }

             //Updated elemnt type which user selected during import or export
            public string Streotype { get; set; }

            public string PageName { get; set; }

            /// <summary>
            /// Writes one self-closing ElementType element per list item, in list order, with the
            /// attributes in a fixed order and every value passed through
            /// EscapeXmlSpecialCharacters. An empty list gives
            /// "&lt;ElementTypes&gt;&lt;/ElementTypes&gt;". There is no XML declaration, so the
            /// result can be nested inside the Profile root.
            /// </summary>
            public string Create(List<ElementType> properties)
            {
                var xmlString = new StringBuilder();
                xmlString.Append("<ElementTypes>");
                foreach (var property in properties)
                {
                    xmlString.Append("<ElementType originalProperty=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.OriginalProperty) + "\" originalShapeName=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.OriginalShapeName) + "\" shapeName=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.ShapeName) + "\" propertyName=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.PropertyName) + "\" elementType=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.ElementType1) + "\" streotype=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.Streotype) + "\" pageName=\"" +
                            CommonUtilities.EscapeXmlSpecialCharacters(property.PageName) + "\"/>");
                }
                xmlString.Append("</ElementTypes>");

                return xmlString.ToString();
            }

            /// <summary>
            /// Expects the whole Profile document, because it looks for ElementTypes children of
            /// the root. Passing only the fragment from Create makes ElementTypes the root itself,
            /// whose children are named ElementType, so the result is an empty list. Attributes
            /// that are missing become empty strings, and text that is not well-formed makes
            /// XElement.Parse throw.
            /// </summary>
            public List<ElementType> Read(string xml)
            {
                var elements = XElement.Parse(xml).Elements("ElementTypes");
                var elementTypes = new List<ElementType>();

                // Elements on the sequence collects ElementType children from every ElementTypes
                // block, so several blocks are merged into one list in document order.
                foreach (var element in elements.Elements("ElementType"))
                {
                    elementTypes.Add(new ElementType
                    {
                        OriginalProperty = element.Attribute("originalProperty") != null ? element.Attribute("originalProperty").Value : string.Empty,
                        OriginalShapeName = element.Attribute("originalShapeName") != null ? element.Attribute("originalShapeName").Value : string.Empty,
                        ShapeName = element.Attribute("shapeName") != null ? element.Attribute("shapeName").Value : string.Empty,
                        PropertyName = element.Attribute("propertyName") != null ? element.Attribute("propertyName").Value : string.Empty,
                        ElementType1 = element.Attribute("elementType") != null ? element.Attribute("elementType").Value : string.Empty,
                        Streotype = element.Attribute("streotype") != null ? element.Attribute("streotype").Value : string.Empty,
                        PageName = element.Attribute("pageName") != null ? element.Attribute("pageName").Value : string.Empty
                    });
                }
                return elementTypes;
            }
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DocumentPath { get; set; }

        public string Diagrams { get; set; }

        public string SheetID { get; set; }

        public string Type { get; set; }

        public string Version { get; set; }

        public string AppVersion { get; set; }

        /// <summary>
        /// Create ignores this property and always writes profileType="Visio". Read falls back to
        /// "Visio" when the attribute is absent.
        /// </summary>
        public string ProfileType { get; set; }

        /// <summary>
        /// Kept as text rather than bool. Create escapes it, and Read uses "false" when the
        /// attribute is absent.
        /// </summary>
        public string SkipUnmappedObject { get; set; }

        public string ShowUnmappedObject { get; set; }


        /// <summary>
        /// Yields the full document: the declaration, a Profile root carrying this instance's
        /// properties, the nested ElementTypes block and the closing tag. This is the text that
        /// both Read methods expect.
        /// </summary>
        public string Create(List<ElementType> profileElementypes)
        {
            ElementType elementType = new ElementType();
            var xmlString = new StringBuilder();

            xmlString.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            string mSkipUnmappedObject = CommonUtilities.EscapeXmlSpecialCharacters(SkipUnmappedObject);

            xmlString.Append("<Profile name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(Name) + DescriptionAttributePrefix + CommonUtilities.EscapeXmlSpecialCharacters(Description) + "\" documentPath=\"" +
                CommonUtilities.EscapeXmlSpecialCharacters(DocumentPath) + "\" Diagrams=\"" + CommonUtilities.EscapeXmlSpecialCharacters(Diagrams) + "\" sheetID=\"" +
                CommonUtilities.EscapeXmlSpecialCharacters(SheetID) + "\" appVersion=\"" + CommonUtilities.EscapeXmlSpecialCharacters(AppVersion) + "\" version=\"" +
                CommonUtilities.EscapeXmlSpecialCharacters(Version) + "\" type=\"" +
                CommonUtilities.EscapeXmlSpecialCharacters(Type) + "\" profileType=\"Visio\" SkipUnmappedObject=\"" + mSkipUnmappedObject + "\" ShowUnmappedObject=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ShowUnmappedObject) + "\">");

            // The nested element types are written after the root's attributes are closed, so they
            // become children of Profile, where ElementType.Read looks for them.
            xmlString.Append(elementType.Create(profileElementypes));

            xmlString.Append("</Profile>");

            return xmlString.ToString();
        }

        /// <summary>
        /// Returns a list holding exactly one Profile, built from the root's attributes only. The
        /// root's name is not checked, and the element types must be read separately with
        /// ElementType.Read on the same text. Defaults: ProfileType "Visio", the two
        /// unmapped-object flags "false", and every other property empty.
        /// </summary>
        public List<Profile> Read(string xml)
        {
            List<Profile> profiles = new List<Profile>();

            var element = XElement.Parse(xml);

            profiles.Add(new Profile
            {
                Name = element.Attribute("name") != null ? element.Attribute("name").Value : string.Empty,
                Description = element.Attribute("description") != null ? element.Attribute("description").Value : string.Empty,
                DocumentPath = element.Attribute("documentPath") != null ? element.Attribute("documentPath").Value : string.Empty,
                Diagrams = element.Attribute("Diagrams") != null ? element.Attribute("Diagrams").Value : string.Empty,
                SheetID = element.Attribute("sheetID") != null ? element.Attribute("sheetID").Value : string.Empty,
                Type = element.Attribute("type") != null ? element.Attribute("type").Value : string.Empty,
                Version = element.Attribute("version") != null ? element.Attribute("version").Value : string.Empty,
                ProfileType = element.Attribute("profileType") != null ? element.Attribute("profileType").Value : "Visio",
                AppVersion = element.Attribute("appVersion") != null ? element.Attribute("appVersion").Value : string.Empty,
                SkipUnmappedObject = element.Attribute("SkipUnmappedObject") != null ? element.Attribute("SkipUnmappedObject").Value : "false",
                ShowUnmappedObject = element.Attribute("ShowUnmappedObject") != null ? element.Attribute("ShowUnmappedObject").Value : "false"
            });
            return profiles;
        }
    }

    /// <summary>
    /// All members are static, so their values are shared by every caller in the process and last
    /// between imports.
    /// </summary>
    public static class Session
    {
        #region Static Fields

        /// <summary>
        /// Sparx Repository EA.Repository object reference.
        /// </summary>
        public static EA.Repository Repository;

        public static EA.Package RootPackage;

        public static readonly string ProductName = "OBDATO BPMN Visualizer";

        public static readonly string AppLanguageDefault = "en";

        public static readonly string LanguageFileExtension = ".lang";

        /// <summary>
        /// Static initializers run in textual order, so this value and the next are set before the
        /// readonly paths below are built from them. Assigning these fields later does not change
        /// those paths.
        /// </summary>
        public static string UserSpecificApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static string UserApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        public readonly static string ProfileFileExtension = ".profile";

        public readonly static string ObdatoLogDirPath = UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" + @"BPMN Visualizer\" + @"Obdato Visio BPMN Importer" + @"\Logs\";

        public readonly static string VisioTmpDirPath = UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" + @"BPMN Visualizer\" + @"Obdato Visio BPMN Importer" + @"\Temp\";

        /// <summary>
        /// Unlike the profile, log and temp folders, the language folder hangs off the machine-wide
        /// CommonApplicationData path. LanguageUtilities reads its files from here.
        /// </summary>
        public readonly static string LanguageDirPath = UserApplicationDataPath + @"\MDG Integration for Microsoft Office\Languages\";

        public readonly static string VisioProfileDirPath = UserSpecificApplicationDataPath + @"\MDG Integration for Microsoft Office\" + @"BPMN Visualizer\" + @"Obdato Visio BPMN Importer" + @"\Profiles\";

        /// <summary>
        /// Same subfolders as VisioProfileDirPath, but under the machine-wide data folder instead
        /// of the per-user one.
        /// </summary>
        public readonly static string UVisioProfileDirPath = UserApplicationDataPath + @"\MDG Integration for Microsoft Office\" + @"BPMN Visualizer\" + @"Obdato Visio BPMN Importer" + @"\Profiles\";

        public static EAObdatoVisioImporter.Model.EAProgressForm Profrom = null;

        /// <summary>
        /// These name constants repeat the segments that are typed inline in the paths above, and
        /// those paths do not use them, so editing a constant leaves the paths unchanged.
        /// </summary>
        public const string LanguageDirectoryName = "Languages";

        /// <summary>
        /// Application data directory name
        /// </summary>
        public const string UserAppDataFolderName = "MDG Integration for Microsoft Office";


        /// <summary>
        /// Obdato directory name
        /// </summary>
        public const string UserAppDataSuiteBPMN = @"BPMN Visualizer\Obdato Visio BPMN Importer";

        /// <summary>
        /// Log directory name
        /// </summary>
        public const string LogDirectoryName = "Logs";

        public const string LogTempName = "Temp";

        public const string LogProfilesName = "Profiles";

        #endregion

        /// <summary>
        /// Maps a shape name to an integer ID. It is created empty once, at type initialization,
        /// and nothing here clears it.
        /// </summary>
        public static Dictionary<string, int> MShapeNameToEAID = new Dictionary<string, int>();

        public static Dictionary<string, int> DiagramEAID = new Dictionary<string, int>();

        /// <summary>
        /// Reads and writes go straight to EAWordImporter.Session, so both importers share one
        /// value. The same holds for writeGuidinBackupDocument and BackUpPath.
        /// </summary>
        public static string syncFilePath { get => EAWordImporter.Session.syncFilePath; set => EAWordImporter.Session.syncFilePath = value; }

        /// <summary>
        /// Profile Name User requirement
        /// </summary>
        public static string ProfileName;

        /// <summary>
        /// Profile description User requirement
        /// </summary>
        public static string ProfileDescription;

        /// <summary>
        /// Page Height of EA Document
        /// </summary>
        public static double PageHeight;

        /// <summary>
        /// Document package
        /// </summary>
        public static EA.Package DocPackage;

        /// <summary>
        /// Indicate that the writing GUID in Back-up Document or not
        /// </summary>
        public static bool writeGuidinBackupDocument { get => EAWordImporter.Session.writeGuidinBackupDocument; set => EAWordImporter.Session.writeGuidinBackupDocument = value; }

        /// <summary>
        /// In bpmn2.0 while exporting and importing to EA. This GUID of the model package blongs to EA BPMN file. 
        /// While Importing to EA, We need to create a new package with name "Model", and need to create MDGs pointing 
        /// to root package. While creating a package we assigning "GUID" to this package.
        /// While exporting from EA to Visio this GUID will be placed in BPMN Definations tag. so that import would be easeir.
        /// 
        /// On the other hand Visio2010 diagram is imported in EA, It will be also considered as BPMN file, Since we named 
        /// EA.Package to "Model", create diagrams with name of VIsio drawings, and link those Diagrams to required Elements. 
        /// </summary>
        public static string sPackageGUID = string.Empty;

        public static string ObjectGuid = string.Empty;

        /// <summary>
        /// Source Document Path of Backup document
        /// </summary>
        public static string BackUpPath { get => EAWordImporter.Session.BackUpPath; set => EAWordImporter.Session.BackUpPath = value; }

        /// <summary>
        /// Hold the Unmapped objects
        /// </summary>
        public static System.Data.DataTable UnMappedData = new System.Data.DataTable();

        public static int nDaysRemaining = 0;

        public static string ImportSessionId;

        /// <summary>
        /// EA Document FileName
        /// </summary>
        public static string FileName;
    }
}
namespace EA
{
	/// <summary>
	/// The Guid and TypeIdentifier attributes give this enum the identity of the EA COM type, so
	/// values can pass between it and EA. Members take implicit values from 0 in declaration order,
	/// for example otNone = 0 and otPackage = 5. Inserting or reordering members would shift every
	/// later value.
	/// </summary>
	[System.Runtime.InteropServices.Guid("5E1E504C-95C7-4B14-A0F6-70329F70084A")]
	[System.Runtime.InteropServices.TypeIdentifier("64FB2BF4-9EFA-11D2-8307-C45586000000", "EA.ObjectType")]
	public enum ObjectType
	{
		otNone,
		otProject,
		otRepository,
		otCollection,
		otElement,
		otPackage,
		otModel,
		otConnector,
		otDiagram,
		otRequirement,
		otScenario,
		otConstraint,
		otTaggedValue,
		otFile,
		otEffort,
		otMetric,
		otIssue,
		otRisk,
		otTest,
		otDiagramObject,
		otDiagramLink,
		otResource,
		otConnectorEnd,
		otAttribute,
		otMethod,
		otParameter,
		otClient,
		otAuthor,
		otDatatype,
		otStereotype,
		otTask,
		otTerm,
		otProjectIssues,
		otAttributeConstraint,
		otAttributeTag,
		otMethodConstraint,
		otMethodTag,
		otConnectorConstraint,
		otConnectorTag,
		otProjectResource,
		otReference,
		otRoleTag,
		otCustomProperty,
		otPartition,
		otTransition,
		otEventProperty,
		otEventProperties,
		otPropertyType,
		otProperties,
		otProperty,
		otSwimlaneDef,
		otSwimlanes,
		otSwimlane,
		otModelWatcher,
		otScenarioStep,
		otScenarioExtension,
		otParamTag,
		otProjectRole,
		otDocumentGenerator,
		otMailInterface,
		otSimulation,
		otTemplateBinding,
		otTemplateParameter,
		otSearchWindow,
		otSelection,
		otContext,
		otTypeInfoProperties,
		otTypeInfoProperty,
		otFeatureLink
	}
}
