/*
 * Prepares a BPMN import from a Visio file. It loads lookup maps from embedded XML: stencil
 * defaults, stereotypes keyed namespace::name, and links from masters to stereotypes. It then
 * opens a temporary copy of the chosen drawing in an invisible Visio instance, classifies the
 * shapes on every page, and maps each kept shape to an element type and stereotype. ShapesList and
 * the list of page names that result feed a profile, which can be saved as XML or read back to
 * overwrite those mappings. LoadTypeMaps has to run before shapes are classified, because the
 * mapping lookups read the Session maps it fills. A WinForms multi-select picker lists the page
 * names under an All entry.
 */
using EABPMNVisioImporter.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Visio = Microsoft.Office.Interop.Visio;
using Node = EAObdatoVisioImporter.Common.Node;

namespace EABPMNVisioImporter.Common
{
    /// <summary>
    /// Holds one import's working state (the Visio application and document, shape lists and data
    /// tables) next to static paths and flags shared by all instances. Methods that read
    /// ShapesList, UpdatedShapesList, FinalElementTypeDataTable or columnList rely on earlier calls
    /// on the same instance having filled them.
    /// </summary>
    public class Globals
    {
        public const string UserAppDataSuiteBPMN = "BPMN Visualizer";
        public const string UserAppDataSuiteImporter = "Visio BPMN Importer";
        public const string UserAppDataFolderName = "MDG Integration for Microsoft Office";
        public const string TmpDirectoryName = "Temp";
        /// <summary>
        /// Starts with no columns. GetProfileXml writes rows using the lower-case names from
        /// FinalElementDtColumns, so this table needs that layout first. Rows are appended there
        /// and never cleared here, so repeated saves on one instance carry earlier rows forward.
        /// </summary>
        public DataTable FinalElementTypeDataTable = new DataTable();
        /// <summary>
        /// Holds the profile XML last read by ToLoadElemenTypeFromProfilesToUI, and ResetAll
        /// empties it. When the profile name is empty, the earlier value is kept and used again.
        /// </summary>
        public string ProfileXML = string.Empty;
        /// <summary>
        /// Column captions shared by the tables built below. All of them except OriginalShapeName
        /// contain a space, so DataTable.Select filters must wrap them in brackets, as
        /// LoadElementTypeFromProfile does.
        /// </summary>
        public string VisioShapeType = "Visio Shape Type";
        public string ShapeName = "Shape Name";
        public string ShapeText = "Shape Text";
        public string ObjectType = "Object Type";
        public string Stereotype = "Stereotype";
        public string ChangeProperty = "Change Property";
        public string OriginalShapeName = "OriginalShapeName";
        public string PageName = "Page Name";
        public string HyperLink = "HyperLink";
        public static bool IsSynced = false;
        public static bool LogFile = false;
        public readonly static String PROFILE_TYPE_SYSTEM_DEFINED_DG = "System Defined Profile";
        public readonly static String PROFILE_TYPE_USER_DEFINED_DG = "User Defined Profile";
        public static string UserSpecificApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Static initializers run in textual order, so UserSpecificApplicationDataPath is already
        /// set here. The result is the roaming application-data folder, then four constant
        /// segments, then a trailing backslash, so a file or folder name can be appended directly.
        /// </summary>
        public static readonly string ETmpDirPath = UserSpecificApplicationDataPath + "\\" + UserAppDataFolderName + "\\" + UserAppDataSuiteBPMN + "\\" + UserAppDataSuiteImporter + "\\" + TmpDirectoryName + "\\";
        /// <summary>
        /// Set by SetupMultiSelectComboBox to the borderless form that hosts the page checklist.
        /// Because the field is static, each later setup call replaces the form held for any
        /// earlier ComboBox.
        /// </summary>
        public static System.Windows.Forms.Form dropdownFormGlobal;
        public enum ImportType { itBPMN = 0, itEmbBPMN = 1 }
        /// <summary>
        /// Result of GetProcessShapeType. StElement covers 2-D shapes and constraints. StConnector
        /// covers 1-D shapes with a free end or with both ends on non-connectors.
        /// StConnectorstoConnector applies when either glued end lands on another 1-D shape. StNone
        /// means the inspection threw.
        /// </summary>
        public enum ProcessShapeType
        {
            StElement,
            StConnector,
            StConnectorstoConnector,
            StNone
        }
        public Visio.Application MVisioApp;
        public Visio.Document Doc;
        /// <summary>
        /// Rebuilt by ToLoadValuesIndefaultPropertiesGridView with one entry per kept shape.
        /// Entries are matched on Name plus PageName when a profile is applied, because the same
        /// shape name can occur on different pages.
        /// </summary>
        public List<VisioShape> ShapesList = new List<VisioShape>();
        /// <summary>
        /// GetProfileXml reads this list, not ShapesList, when it builds the element entries of a
        /// saved profile.
        /// </summary>
        public List<VisioShape> UpdatedShapesList = new List<VisioShape>();
        public string VisioTemplate;
        public DataSet ds = new DataSet();
        public DataTable diagramTable;
        public DataTable elementTable;
        public DataTable eleTagTable;
        public DataTable connTagTable;
        public DataTable diaObjTable;
        public static DataTable dtDiag = null;
        /// <summary>
        /// Connector routes keyed by connector ID. AddConnectortoDiagramLink keeps the first entry
        /// per ID, and ResetAll replaces the whole list.
        /// </summary>
        public List<DiagramLink> Diaglink = new List<DiagramLink>();
        public List<DiagramLink_double> xYPoints = new List<DiagramLink_double>();
        public List<ConnectorList> connList = new List<ConnectorList>();
        public class DiagramLink
        {
            public int ConnectorID;
            public List<DiagramLink_double> LinkXYProperties;
        }

        public class ConnectorList
        {
            public string ConnectorShapeName;
            public string EAGuid;
            public string ConnectorName;
            public string ConnectorType;
            public string SourceShapeName;
            public string TargetShapeName;
            public string SteroType;
            public string PageName;
            public string ConnuniqueGuid;
            public List<DiagramLink_double> GbxYPoints;
        }

        public class DiagramLink_double
        {
            public double ShapeX;
            public double ShapeY;
            public double PageX;
            public double PageY;
            public int EAX;
            public int EAY;
        }

        public struct EABPMNDefaultType
        {
            public string SDefaultElement;
            public string SDefaultStereotype;
            public string SDefaultConnector;
            public string SDefaultDiagram;
        }

        public class EABPMNStereotype
        {
            public string Sname;
            public string SapplyType;
        }

        public class EAStereotypeInst
        {
            public string SEAStereotypeName;
        }

        /// <summary>
        /// One kept shape. Name and PageName identify it. ShapeText is the shape's visible text and
        /// ShapeOriginalName is the type label chosen while loading. The two Default properties
        /// hold the mapped element type and stereotype, which a profile can overwrite. Shape is the
        /// COM object taken from the temporary copy.
        /// </summary>
        public class VisioShape
        {
            public string ShapeText { get; set; }
            public string ShapeDefaultStereotype { get; set; }
            public string ShapeDefaultElementtype { get; set; }
            public string Name { get; set; }
            public string ShapeOriginalName { get; set; }
            public Visio.Shape Shape { get; set; }

            public string PageName { get; set; }
        }

        #region Initialize basic object which will be used for import
        /// <summary>
        /// Clears the per-import Session state plus this instance's connector routes and profile
        /// XML. Shape lists, tables and the Visio fields are left as they are. Fresh collections
        /// are assigned rather than cleared, so anything still holding the old ones keeps their
        /// contents.
        /// </summary>
        public void ResetAll()
        {
            try
            {
                Session.MShapeNameToEAID = new Dictionary<string, int>();
                Session.ObjectGuid = string.Empty;
                Session.UnMappedData = new DataTable();
                Diaglink = new List<DiagramLink>();
                ProfileXML = string.Empty;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion
        #region Add connector to XY graph
        public void AddConnectortoDiagramLink(int conID, List<DiagramLink_double> xYPoints)
        {
            try
            {
                // Only the first route registered for a connector ID is kept, and later calls with
                // the same ID do nothing. The caller's list reference itself is stored, so later
                // changes to that list show in the entry.
                if (Diaglink.Where(objrow => objrow.ConnectorID == conID).AsEnumerable().FirstOrDefault() == null)
                {
                    Diaglink.Add(new DiagramLink() { ConnectorID = conID, LinkXYProperties = xYPoints });
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion
        #region Initialize stencils - Diagram,Element,Connector - Types
        /// <summary>
        /// Reads the VisioShapeTypes/Shape entries under a Technology root and maps each Master
        /// attribute to its EAStereotype name in Session.MasterToEATypeMap. Any other root leaves
        /// the map untouched. The first entry for a master wins. An entry with an empty stereotype
        /// adds nothing, so a later entry for the same master can still fill it. A missing
        /// attribute throws, and the exception is caught and logged, which ends the loop with
        /// earlier entries kept.
        /// </summary>
        public void LoadStencilMasters(XmlDocument xmlDoc)
        {
            try
            {
                XmlNode rootNode = xmlDoc.DocumentElement;
                if (rootNode == null || rootNode.Name != "Technology")
                {
                    return;
                }
                XmlNode documentationNode = rootNode.SelectSingleNode("Documentation");
                foreach (XmlNode xmlnode in rootNode.SelectNodes("VisioShapeTypes/Shape"))
                {
                    string strMasterName = xmlnode.Attributes["Master"].Value;
                    if (!Session.MasterToEATypeMap.ContainsKey(strMasterName))
                    {
                        String sEAStreotype = string.Empty;
                        sEAStreotype = xmlnode.Attributes["EAStereotype"].Value;
                        if (sEAStreotype != string.Empty)
                        {
                            EAStereotypeInst oEAStreotypeinst = new EAStereotypeInst();
                            oEAStreotypeinst.SEAStereotypeName = sEAStreotype;
                            Session.MasterToEATypeMap.Add(strMasterName, oEAStreotypeinst);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Fills the three Session lookup maps from embedded resources, in the order stencils,
        /// stereotypes, masters. A map that already has entries is not reloaded.
        /// GetVisioTypeSimilarEaPropMAp reads both MasterToEATypeMap and EATypes, so this should
        /// run before any shapes are loaded.
        /// </summary>
        public void LoadTypeMaps()
        {
            try
            {
                if (Session.DefaultTypeMap.Count == 0)
                {
                    LoadStencils();
                }
                if (Session.EATypes.Count == 0)
                {
                    LoadEAStereotypes();
                }
                if (Session.MasterToEATypeMap.Count == 0)
                {
                    String fileContents = string.Empty;
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    // The mapping resource is parsed outside the inner try, so malformed XML is
                    // caught and logged by the outer handler and the master map stays empty.
                    fileContents = Properties.Resources.BPMNMapping;
                    xmlDoc.LoadXml(fileContents);
                    try
                    {
                        LoadStencilMasters(xmlDoc);
                    }
                    catch (Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the stencil description produced by VisioStencils and stores its four defaults
        /// under the stencil's Name, overwriting any earlier entry with that name. Returns false
        /// after logging if creating or reading the description throws.
        /// </summary>
        public bool LoadStencils()
        {
            try
            {
                VisioStencils objstencils = new VisioStencils();
                string fileContents = objstencils.Create();
                VisioStencils xmlstencilData = objstencils.Read(fileContents);
                var defaultType = new EABPMNDefaultType();
                defaultType.SDefaultElement = xmlstencilData.DefaultElement;
                defaultType.SDefaultConnector = xmlstencilData.DefaultConnector;
                defaultType.SDefaultDiagram = xmlstencilData.DefaultDiagram;
                defaultType.SDefaultStereotype = xmlstencilData.DefaultStereotype;
                string sKey = xmlstencilData.Name;
                Session.DefaultTypeMap[sKey] = defaultType;
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds Session.EATypes from the embedded stereotype XML. Each key is namespace::name, or
        /// the bare name when the profile's namespace is empty; for example, a namespace BPMN2.0
        /// with name Pool would give BPMN2.0::Pool. A key that is already present is skipped, so
        /// the first profile defining it wins. Returns false for a wrong root, a missing
        /// Documentation node or any exception, and entries added before a failure stay in the map.
        /// </summary>
        public bool LoadEAStereotypes()
        {
            try
            {
                String fileContents = string.Empty;
                var xmlDoc = new System.Xml.XmlDocument();
                fileContents = Properties.Resources.EAStereotypes;
                xmlDoc.LoadXml(fileContents);
                String sFullStereotypeName = string.Empty;
                XmlNode rootNode = xmlDoc.DocumentElement;
                if (rootNode == null || rootNode.Name != "EAStereotypes")
                {
                    return false;
                }
                if (rootNode.SelectSingleNode("Documentation") == null)
                {
                    return false;
                }
                foreach (XmlNode xUMLProfile in rootNode.SelectNodes("UMLProfiles/UMLProfile"))
                {
                    string sNamespace = xUMLProfile.SelectSingleNode("Documentation").Attributes["namespace"].Value;
                    foreach (XmlNode xmlNode in xUMLProfile.SelectNodes("Content/Stereotypes/Stereotype"))
                    {
                        sFullStereotypeName = xmlNode.Attributes["name"].Value;
                        string sKey = sFullStereotypeName;
                        if (sNamespace != string.Empty)
                        {
                            sKey = sNamespace + "::" + sFullStereotypeName;
                        }
                        if (!Session.EATypes.ContainsKey(sKey))
                        {
                            var eaStereotypeelement = new EABPMNStereotype();
                            eaStereotypeelement.Sname = sKey;
                            var applyType = xmlNode.SelectSingleNode("AppliesTo/Apply");
                            if (applyType != null)
                            {
                                eaStereotypeelement.SapplyType = applyType.Attributes["type"].Value;
                                // Any apply type containing StartEvent, IntermediateEvent or
                                // EndEvent is folded into Event, so all three event kinds share
                                // one element type.
                                if (eaStereotypeelement.SapplyType.Contains("StartEvent") || eaStereotypeelement.SapplyType.Contains("IntermediateEvent") || eaStereotypeelement.SapplyType.Contains("EndEvent"))
                                {
                                    eaStereotypeelement.SapplyType = "Event";
                                }
                            }
                            else if (xmlNode.Attributes["generalizes"] != null)
                            {
                                // A stereotype without its own AppliesTo takes the apply type of
                                // the stereotype it generalizes. That stereotype is found by name
                                // in the same profile, one level up only, and here the event names
                                // must match exactly rather than as substrings. If neither source
                                // gives a type, SapplyType stays null.
                                var nNode = xUMLProfile.SelectSingleNode("Content/Stereotypes/Stereotype[@name='" + xmlNode.Attributes["generalizes"].Value + "']");
                                if (nNode != null)
                                {
                                    applyType = nNode.SelectSingleNode("AppliesTo/Apply");
                                    if (applyType != null)
                                    {
                                        eaStereotypeelement.SapplyType = applyType.Attributes["type"].Value;
                                        if (eaStereotypeelement.SapplyType == "StartEvent" || eaStereotypeelement.SapplyType == "IntermediateEvent" || eaStereotypeelement.SapplyType == "EndEvent")
                                        {
                                            eaStereotypeelement.SapplyType = "Event";
                                        }
                                    }
                                }
                            }
                            Session.EATypes.Add(sKey, eaStereotypeelement);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the current Session profile to the table. When a profile file of that name
        /// exists in either profile folder, its XML is read into ProfileXML and passed to
        /// LoadElementTypeFromProfile. Otherwise, or when the XML is empty, the table is returned
        /// unchanged, and the input table is also what comes back after an exception.
        /// </summary>
        public DataTable ToLoadElemenTypeFromProfilesToUI(DataTable dt,bool isView)
        {
            using (new WaitCursor())
            {
                try
                {
                    string ProfileName = Session.ProfileName;
                    if (File.Exists(Session.VisioProfileDirPath + ProfileName + Session.ProfileFileExtension) || File.Exists(Session.UVisioProfileDirPath + ProfileName + Session.ProfileFileExtension))
                    {
                        if (ProfileName != string.Empty)
                        {
                            ProfileXML = CommonUtilities.GetProfileMetaDeta(ProfileName, string.Empty);
                        }
                        if (!string.IsNullOrEmpty(ProfileXML))
                        {
                            dt = LoadElementTypeFromProfile(ProfileXML, dt,isView);
                        }
                    }
                    return dt;
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    return dt;
                }
            }
        }
        /// <summary>
        /// Reads the profile's element entries. In view mode it replaces the table with one built
        /// from those entries; otherwise it overwrites the mapped type and stereotype of matching
        /// rows, both in the given table and in ShapesList. A profile entry's PropertyName pairs
        /// with the Shape Name column (the Visio shape name) and its ShapeName pairs with Shape
        /// Text, the same pairing GetProfileXml writes. On failure an empty table is returned, not
        /// the input.
        /// </summary>
        public DataTable LoadElementTypeFromProfile(string profileXml, DataTable dt,bool isView)
        {
            using (new WaitCursor())
            {
                try
                {
                    var o = new Profile.ElementType();
                    List<Profile.ElementType> ret = o.Read(profileXml).Select(doc => doc).ToList();


                    DataTable datatable = new DataTable();
                    datatable.Columns.Add(ShapeName);
                    datatable.Columns.Add(ShapeText);
                    datatable.Columns.Add(ObjectType);
                    datatable.Columns.Add(Stereotype);
                    datatable.Columns.Add(OriginalShapeName);
                    datatable.Columns.Add(PageName);
                    // View mode ignores the incoming table: its rows come only from the profile,
                    // and the table it builds has no Change Property column.
                    if (isView)
                    {

                        List<string> svaluelist = new List<string>();
                        foreach (var item in ret)
                        {
                            svaluelist.Add(item.PropertyName);
                            var _dr = datatable.NewRow();
                            _dr[OriginalShapeName] = item.OriginalShapeName;
                            _dr[ShapeName] = item.PropertyName;
                            _dr[ShapeText] = item.ShapeName;
                            _dr[ObjectType] = item.ElementType1;
                            _dr[Stereotype] = item.Streotype;
                            _dr[PageName] = item.PageName;
                            datatable.Rows.Add(_dr);
                        }
                        dt = datatable;
                        //Check in the data table if any shapes are there whihc is mot match with profile.
                        var rowsToRemove = dt.AsEnumerable().Where(r => !svaluelist.Contains(r.Field<string>(ShapeName))).ToList();

                        // remove them.
                        if (rowsToRemove.Count > 0)
                        {
                            rowsToRemove.ForEach(dt.Rows.Remove);
                            dt.AcceptChanges();
                        }
                    }
                    else
                    {
                        foreach (var item in ret)
                        {
                            // A row matches on both shape name and page name, and only the first
                            // match is used. Single quotes are doubled for the DataTable filter
                            // syntax, so A'B becomes 'A''B'. A null profile value is matched as an
                            // empty string.
                            DataRow dr = dt.Select($"[" + ShapeName + "] = '" + (item.PropertyName ?? string.Empty).Replace("'", "''") + "' and [" + PageName + "] = '" + (item.PageName ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();
                            if (dr != null)
                            {
                                String _shapeSheetItem_value = dr[ShapeName].ToString();
                                string pagename = dr[PageName].ToString();
                                if (item.PropertyName == _shapeSheetItem_value)
                                {
                                    dr[ObjectType] = item.ElementType1;
                                    dr[Stereotype] = item.Streotype;
                                    // For text annotations, the shape text is copied into the Note
                                    // column of the matching elementTable row, whose columns are
                                    // named ShapeName and PageName without spaces. A non-empty
                                    // note is kept as it is. Bare line feeds become CR LF, so a\nb
                                    // is stored as a\r\nb.
                                    if (item.Streotype == "TextAnnotation" && elementTable != null)
                                    {
                                        var udp_txtAnnotation = elementTable.Select($"[ShapeName] = '" + _shapeSheetItem_value.Replace("'", "''") + "' and [PageName] = '" + pagename.Replace("'", "''") + "'");
                                        if (udp_txtAnnotation.Length > 0)
                                        {
                                            string _shapeText = dr[ShapeText] != null ? dr[ShapeText].ToString() : string.Empty;
                                            if (!string.IsNullOrEmpty(_shapeText))
                                            {
                                                if (string.IsNullOrEmpty(udp_txtAnnotation[0]["Note"].ToString()))
                                                {
                                                    udp_txtAnnotation[0]["Note"] = _shapeText.Replace("\n", "\r\n");
                                                }
                                            }
                                        }
                                    }
                                    // ShapesList is updated together with the table so the shape
                                    // entries carry the profile's mapping too. Only the first
                                    // shape with that name and page is changed.
                                    if (ShapesList != null)
                                    {
                                        VisioShape shape = ShapesList.Where(x => x.Name == _shapeSheetItem_value && x.PageName == pagename).FirstOrDefault();
                                        if (shape != null)
                                        {
                                            shape.ShapeDefaultElementtype = item.ElementType1;
                                            shape.ShapeDefaultStereotype = item.Streotype;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return dt;
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    return new DataTable();
                }
            }
        }
        #endregion
        #region Process Connectors - similar to Soltavex EA import Functionality
        /// <summary>
        /// Classifies a shape by its geometry and glue. Names containing Constraint count as
        /// elements before any other test. For a 1-D shape, the Connects collection is read, and
        /// the BeginX or EndX cell of each record tells which sheet that end is glued to. A free
        /// end makes a plain connector; an end glued to another 1-D shape makes
        /// connector-to-connector; otherwise it is a connector. A COM exception is logged and
        /// yields StNone, which the loader handles like an element.
        /// </summary>
        public ProcessShapeType GetProcessShapeType(Visio.Shape shape, Visio.Page page)
        {
            try
            {
                //If Shape is a Constraint, it should be a UML Element
                if (shape.NameU.Contains("Constraint"))
                {
                    return ProcessShapeType.StElement;
                }
                // If the shape is not a connector, it should be a UML element
                if (IsConnector(shape))
                {
                    // Check begin and end points, make sure that it is a connector not a connectable 1-D Shape
                    string beginShape = string.Empty;
                    string endShape = string.Empty;
                    // If one end has several glue records, the last one read sets that end's
                    // sheet.
                    foreach (Visio.Connect conn in shape.Connects)
                    {
                        if (conn.FromCell.Name == "BeginX")
                        {
                            beginShape = conn.ToSheet.NameU;
                        }
                        else if (conn.FromCell.Name == "EndX")
                        {
                            endShape = conn.ToSheet.NameU;
                        }
                    }
                    if (beginShape == string.Empty || endShape == string.Empty)
                    {
                        return ProcessShapeType.StConnector;
                    }
                    // Make sure they do not connect with a connector
                    Visio.Shape tmpShape;
                    // The sheets the ends are glued to are looked up again by universal name on
                    // the same page, ignoring case. A sheet that isn't found is not treated as a
                    // connector.
                    tmpShape = GetShapeByNameU(page, beginShape);
                    if (tmpShape != null)
                    {
                        if (IsConnector(tmpShape) == true)
                        {
                            return ProcessShapeType.StConnectorstoConnector;
                        }
                    }
                    tmpShape = GetShapeByNameU(page, endShape);
                    if (tmpShape != null)
                    {
                        if (IsConnector(tmpShape) == true)
                        {
                            return ProcessShapeType.StConnectorstoConnector;
                        }
                    }
                    return ProcessShapeType.StConnector;
                }
                else
                {
                    return ProcessShapeType.StElement;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return ProcessShapeType.StNone;
            }
        }

        /// <summary>
        /// Scans the page's top-level shapes in order. Shapes nested inside groups are not
        /// searched, and null means no match.
        /// </summary>
        private Visio.Shape GetShapeByNameU(Visio.Page page, string nameU)
        {
            foreach (Visio.Shape shape in page.Shapes)
            {
                if (shape.NameU.Equals(nameU, StringComparison.OrdinalIgnoreCase))
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>
        /// Visio's OneD property is nonzero for 1-D shapes, and that alone decides what counts as a
        /// connector here.
        /// </summary>
        public bool IsConnector(Visio.Shape shape)
        {
            if (shape.OneD != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the master name, or the shape's own name when there is no master or the master
        /// name is empty, cut at the first dot, so Gateway.12 gives Gateway. When the name starts
        /// with a dot, the text before it is empty and the whole name is returned. Errors are
        /// logged, and whatever was found so far is returned.
        /// </summary>
        public string GetName(Visio.Shape shape)
        {
            string retValue = string.Empty;
            try
            {
                if (shape.Master != null)
                {
                    retValue = shape.Master.Name;
                }

                if (retValue == string.Empty || string.IsNullOrEmpty(retValue))
                {
                    retValue = shape.Name;
                }
                var retSplit = retValue.Split('.').First();
                if (retSplit == string.Empty || string.IsNullOrEmpty(retSplit))
                {
                    return retValue;
                }
                else
                {
                    return retSplit;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return retValue;
            }
        }
        //Based on the Visio shape get the EA Stereotype and Element type.
        public string GetVisioTypeSimilarEaPropMAp(Visio.Shape shape, string m_VisioTemplate, ref String elementType, ref String elementStreotype, string shapeNam)
        {
            // Looks up the master name passed in shapeNam in MasterToEATypeMap to get a stereotype
            // key, then looks that key up in EATypes to get its apply type and full name. Both ref
            // outputs receive these values and the apply type is returned. An unknown master or
            // stereotype key sets both outputs to empty strings. A mapped but empty stereotype
            // name returns early and leaves the outputs untouched, so callers keep their prior
            // values.
            try
            {
                String elementAppliesType = string.Empty;
                string sName = string.Empty;
                string sStereotypeFullName = string.Empty;
                String sEAStereotype = string.Empty;
                sName = shapeNam;
                if (Session.MasterToEATypeMap.ContainsKey(sName))
                {
                    sStereotypeFullName = Session.MasterToEATypeMap[sName].SEAStereotypeName;
                    if (sStereotypeFullName == string.Empty)
                    {
                        return string.Empty;
                    }
                    if (Session.EATypes.ContainsKey(sStereotypeFullName))
                    {
                        elementAppliesType = Session.EATypes[sStereotypeFullName].SapplyType;
                        sEAStereotype = Session.EATypes[sStereotypeFullName].Sname;
                    }
                }
                // Pool and Lane stereotypes force element types Pool and Lane whatever apply type
                // the stereotype declares, so BPMN2.0::Lane always yields Lane.
                if (sEAStereotype == "BPMN2.0::Pool")
                {
                    elementAppliesType = "Pool";
                }
                if (sEAStereotype == "BPMN2.0::Lane")
                {
                    elementAppliesType = "Lane";
                }
                elementType = elementAppliesType;
                elementStreotype = sEAStereotype;
                return elementAppliesType;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// Creates the empty layout FinalElementTypeDataTable needs before GetProfileXml runs.
        /// These lower-case names are the ones GetProfileXml fills and then reads back into profile
        /// entries.
        /// </summary>
        public DataTable FinalElementDtColumns()
        {
            var dt = new DataTable();
            try
            {
                dt.Columns.Add("originalProperty");
                dt.Columns.Add("originalShapeName");
                dt.Columns.Add("shapeName");
                dt.Columns.Add("propertyName");
                dt.Columns.Add("elementType");
                dt.Columns.Add("streotype");
                dt.Columns.Add("pageName");
                dt.AcceptChanges();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return dt;
        }

        /// <summary>
        /// Builds the profile XML from UpdatedShapesList and selectedItems, passes it to
        /// CommonUtilities.CreateProfile, and returns that call's result. If building the XML
        /// failed, an empty string is passed on.
        /// </summary>
        public bool SaveTemplate(string name, string fileName, string description, bool skipUnmappedObjects, bool showUnmappedObjects, bool groupBy)
        {
            try
            {
                if (CommonUtilities.CreateProfile(name, GetProfileXml(name, fileName, description, skipUnmappedObjects, showUnmappedObjects, groupBy)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Assembles a Profile header from the arguments and one element entry per row of
        /// FinalElementTypeDataTable. Before that, it appends a row for every UpdatedShapesList
        /// item, going through an intermediate table with the caption columns. Flags are stored
        /// with bool.ToString, so true becomes True. Returns an empty string after logging if any
        /// step throws.
        /// </summary>
        private string GetProfileXml(string templateName, string filePath, string description, bool skipUnmappedObjects, bool showUnmappedObjects, bool gropuBy)
        {
            string retVal = string.Empty;
            try
            {
                var sSelectedItems = new System.Text.StringBuilder();
                // Selected page names are joined with a comma and a space and the trailing
                // separator is trimmed, so Page-1 and Page-2 give Page-1, Page-2. TrimEnd also
                // strips any commas or spaces that end the last name itself.
                foreach (var dg in selectedItems)
                {
                    sSelectedItems.Append(dg);
                    sSelectedItems.Append(", ");
                }
                var instance = new Profile()
                {
                    Name = templateName,
                    DocumentPath = filePath,
                    Description = description,
                    Type = "2",
                    Version = "1.0",
                    AppVersion = "1.0",
                    SheetID = string.Empty,
                    Diagrams = sSelectedItems.ToString().TrimEnd(',', ' '),
                    SkipUnmappedObject = skipUnmappedObjects.ToString(),
                    ShowUnmappedObject = showUnmappedObjects.ToString(),
                    GroupByType= gropuBy.ToString()
                };
                List<Profile.ElementType> oelemnetsList = new List<Profile.ElementType>();

                DataTable etdatatable = new DataTable();
                etdatatable.Columns.Add(ShapeName);
                etdatatable.Columns.Add(ShapeText);
                etdatatable.Columns.Add(ObjectType);
                etdatatable.Columns.Add(Stereotype);
                etdatatable.Columns.Add(ChangeProperty);
                etdatatable.Columns.Add(OriginalShapeName);
                etdatatable.Columns.Add(PageName);
                foreach (var item in UpdatedShapesList)
                {
                    var _dr = etdatatable.NewRow();
                    _dr[ObjectType] = item.ShapeDefaultElementtype;
                    _dr[Stereotype] = item.ShapeDefaultStereotype;
                    _dr[OriginalShapeName] = item.ShapeOriginalName;
                    _dr[ShapeName] = item.Name;
                    _dr[ShapeText] = item.ShapeText;
                    _dr[PageName] = item.PageName;
                    etdatatable.Rows.Add(_dr);
                }
                foreach (DataRow item in etdatatable.Rows)
                {
                    DataRow _dr = FinalElementTypeDataTable.NewRow();
                    // The Visio shape name goes into both originalProperty and propertyName, while
                    // the shape text goes into shapeName. LoadElementTypeFromProfile later matches
                    // PropertyName against the Shape Name column.
                    _dr["originalProperty"] = item[ShapeName];
                    _dr["propertyName"] = item[ShapeName];
                    _dr["shapeName"] = item[ShapeText];
                    _dr["originalShapeName"] = item[OriginalShapeName];
                    _dr["elementType"] = item[ObjectType];
                    _dr["streotype"] = item[Stereotype];
                    _dr["pageName"] = item[PageName];
                    FinalElementTypeDataTable.Rows.Add(_dr);
                }
               
                for (int i = 0; i < FinalElementTypeDataTable.Rows.Count; i++)
                {
                    oelemnetsList.Add(new Profile.ElementType { ShapeName = FinalElementTypeDataTable.Rows[i]["shapeName"].ToString(), PropertyName = FinalElementTypeDataTable.Rows[i]["propertyName"].ToString(), OriginalShapeName = FinalElementTypeDataTable.Rows[i]["originalShapeName"].ToString(), ElementType1 = FinalElementTypeDataTable.Rows[i]["elementType"].ToString(), Streotype = FinalElementTypeDataTable.Rows[i]["streotype"].ToString(), PageName = FinalElementTypeDataTable.Rows[i]["pageName"].ToString() });
                }     
                retVal = instance.Create(oelemnetsList);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            return retVal;
        }
        #region Handle File Conenction to Copy file / Delete temp folder if Exception
        /// <summary>
        /// Returns the formula text of the named cell, not its evaluated result, so a quoted string
        /// formula keeps its quotes and callers strip them. A missing cell or any other COM error
        /// is logged and gives an empty string.
        /// </summary>
        public static string getShapeProperty(string property, Visio.Shape shape)
        {
            string visioShapeType = "";
            try
            {
                visioShapeType = shape.get_CellsU(property).FormulaU;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

            return visioShapeType;
        }
        /// <summary>
        /// Derives a type label from the master name. No master, or the 12pt. text master, gives
        /// empty; that check comes before the numeric test, which would otherwise be handed "
        /// text". A name with a dot followed by a positive number loses the suffix, so Task.23
        /// gives Task. Masters containing Event are split by their event-type formula: list indexes
        /// 0–1 give Start Event, 2–4 Intermediate Event and 5 End Event. An empty result makes
        /// getSheetShape look inside the shape.
        /// </summary>
        public string GetVisioShapeType(Visio.Shape shape)
        {
            if (shape.Master == null)
            {
                return string.Empty;
            }

            if (shape.Master.Name == "12pt. text")
            {
                return string.Empty;
            }

            int num = shape.Master.Name.IndexOf(".");
            if (num > 0 && Convert.ToInt32(shape.Master.Name.Substring(num + 1)) > 0)
            {
                return shape.Master.Name.Substring(0, num);
            }

            if (shape.Master.Name.Contains("Event"))
            {
                switch (getShapeProperty("Prop.BpmnEventType", shape))
                {
                    case "INDEX(0,Prop.BpmnEventType.Format)":
                    case "INDEX(1,Prop.BpmnEventType.Format)":
                        return "Start Event";
                    case "INDEX(2,Prop.BpmnEventType.Format)":
                    case "INDEX(3,Prop.BpmnEventType.Format)":
                    case "INDEX(4,Prop.BpmnEventType.Format)":
                        return "Intermediate Event";
                    case "INDEX(5,Prop.BpmnEventType.Format)":
                        return "End Event";
                    default:
                        return shape.Master.Name;
                }
            }

            return shape.Master.Name;
        }

        /// <summary>
        /// Starts a new session only when none is active: a fresh GUID names the session subfolder,
        /// which is created if it does not exist. With a session already active nothing changes, so
        /// the next copy reuses that folder. Returns true whenever it completes.
        /// </summary>
        public bool ToCreateTmpDir()
        {
            if (string.IsNullOrEmpty(Session.ImportSessionId))
            {
                Session.ImportSessionId = Guid.NewGuid().ToString();
                if (!Directory.Exists(Session.VisioTmpDirPath + Session.ImportSessionId))
                {
                    Directory.CreateDirectory(Session.VisioTmpDirPath + Session.ImportSessionId);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the selected file into the session folder as Visio plus its original extension,
        /// overwriting any earlier copy, then opens that copy, so the selected file itself is never
        /// opened here. For a.vsdx, the copy is Visio.vsdx inside the session folder. Copy and open
        /// failures are not caught and reach the caller.
        /// </summary>
        public string CopyAndOpenVisioFile()
        {
            ToCreateTmpDir();
            String sSessionId = Session.ImportSessionId;
            String destFileName = "Visio" + Path.GetExtension(Session.FileName);
            String destFilePath = Session.VisioTmpDirPath + sSessionId + "\\" + destFileName;
            File.Copy(Session.FileName, destFilePath, true);
            {
                if (MVisioApp == null)
                {
                    // Visio is started as an invisible instance, so nothing is shown to the user.
                    // An existing instance is reused.
                    MVisioApp = new Visio.InvisibleApp();
                }
                Doc = MVisioApp.Documents.Open(destFilePath);
                return destFilePath;
            }
        }

        /// <summary>
        /// Deletes the session folder with its contents, then clears the session ID even if the
        /// delete failed, so the next ToCreateTmpDir starts a new folder.
        /// </summary>
        public bool ToDeleteTmpDir()
        {
            try
            {
                if (Directory.Exists(Session.VisioTmpDirPath + Session.ImportSessionId))
                {
                    Directory.Delete(Session.VisioTmpDirPath + Session.ImportSessionId, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            Session.ImportSessionId = string.Empty;
            return true;
        }

        /// <summary>
        /// Empties the temp root of every session subfolder and loose file but keeps the root
        /// itself. One try covers both loops, so the first failure, such as a file still held open,
        /// stops the rest.
        /// </summary>
        public void DeleteTempFolder()
        {
            if (Directory.Exists(Session.VisioTmpDirPath))
            {
                try
                {
                    string[] childDirectories = Directory.GetDirectories(Session.VisioTmpDirPath);
                    foreach (var childDirectory in childDirectories)
                    {
                        Directory.Delete(childDirectory, true);
                    }

                    string[] files = Directory.GetFiles(Session.VisioTmpDirPath);
                    foreach (var file in files)
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Releases the document reference, quits and releases Visio, then removes the session
        /// folder. MVisioApp is set to null so the next CopyAndOpenVisioFile starts a new instance.
        /// </summary>
        public void ReleaseCOM()
        {
            if (Doc != null)
            {
                EAVI.ReleaseObject(Doc);
            }

            if (MVisioApp != null)
            {
                MVisioApp.Quit();
                EAVI.ReleaseObject(MVisioApp);
                MVisioApp = null;
            }

            ToDeleteTmpDir();
        }
        #endregion
        //Loads the shapes of every page of the Visio document and maps them to EA element types and stereotypes.
        public DataGridView ToLoadValuesIndefaultPropertiesGridView(DataGridView defaultPropertiesGridView, String ProfileName,bool isView)
        {
            using (new WaitCursor())
            {
                // numOfLanes is declared outside both loops, so it keeps the lane count of the
                // last CFF Container read, across pages, until another container changes it. The
                // Pool / Lane and CFF Container tests below therefore depend on shape order.
                // UniqueProperties only gathers the kept rows that columnList is built from, and
                // the grid view passed in is returned as it came.
                int numOfLanes = 0;
                var UniqueProperties = new DataTable();
                UniqueProperties.Columns.Add(ShapeName);
                UniqueProperties.Columns.Add(ShapeText);
                UniqueProperties.Columns.Add(ObjectType);
                UniqueProperties.Columns.Add(Stereotype);
                UniqueProperties.Columns.Add(ChangeProperty);
                UniqueProperties.Columns.Add(OriginalShapeName);
                UniqueProperties.Columns.Add(PageName);
                try
                {
                    // Opens a fresh copy and rebuilds ShapesList, so entries from an earlier load
                    // are dropped.
                    string destFilePath = CopyAndOpenVisioFile();
                    ShapesList = new List<VisioShape>();
                    foreach (Visio.Page page in Doc.Pages)
                    {
                        foreach (Visio.Shape shape in page.Shapes)
                        {
                            try
                            {
                                // Everything except a plain connector goes through the element
                                // path, including connector-to-connector shapes and shapes whose
                                // inspection failed.
                                if (GetProcessShapeType(shape,page) != ProcessShapeType.StConnector)
                                {
                                    // sMasterName is the key into the master map. shapeText, from
                                    // GetName, is the label that the filters below test and that
                                    // is stored as ShapeOriginalName.
                                    string sMasterName = GetVisioShapeType(shape);
                                    string sElementType = string.Empty;
                                    string sElementStereotype = string.Empty;
                                    string sElementName = string.Empty;
                                    string shapeText = GetName(shape);
                                    string _visioType = string.Empty;
                                    
                                    // For Task and Collapsed Sub-Process masters, the label comes
                                    // from the User.msvShapeCategories formula with its double
                                    // quotes removed, so a formula "X" becomes X.
                                    if (((shape != null) && (shape.Master?.Name) == "Task") || ((shape != null) && (shape.Master?.Name) == "Collapsed Sub-Process"))
                                        {
                                            shapeText = getShapeProperty("User.msvShapeCategories", shape).Replace("\"", string.Empty).Trim();
                                        }

                                        // Shapes whose name starts with Sheet take their label and
                                        // mapping from the first shape inside them that
                                        // GetVisioShapeType names, searched depth first. If none
                                        // is found and the label is still Sheet, the shape is
                                        // skipped by the filter below.
                                        if (shape.Name.StartsWith("Sheet"))
                                    {
                                        getSheetShape(shape, VisioTemplate, ref _visioType, ref sElementName, ref sElementType, ref sElementStereotype);
                                        if (_visioType != string.Empty)
                                        {
                                            shapeText = _visioType;
                                        }
                                    }
                                    else
                                    {
                                        GetVisioTypeSimilarEaPropMAp(shape, VisioTemplate, ref sElementType, ref sElementStereotype, sMasterName);
                                    }
                                    if (shapeText == "CFF Container")
                                    {
                                        // User.numLanes is read as formula text and parsed as an
                                        // integer. A non-numeric or empty formula throws, and the
                                        // per-shape handler logs it and skips the shape, leaving
                                        // numOfLanes unchanged.
                                        numOfLanes = Convert.ToInt32(getShapeProperty("User.numLanes", shape));
                                    }
                                    // A shape is kept unless its label is Swimlane List, Phase
                                    // List or Separator, it is a Sheet with no typed inner shape,
                                    // or it is a CFF Container holding exactly one lane. A Pool /
                                    // Lane read while the last container had numOfLanes 1 becomes
                                    // element type Pool with stereotype BPMN2.0::Pool.
                                    if ((shapeText != "Swimlane List") && (shapeText != "Phase List") && (shapeText != "Separator"))
                                    {
                                        if (shapeText != "Sheet" || (shapeText == "Sheet" && _visioType != string.Empty))
                                        {
                                            if (shapeText != "CFF Container" || (shapeText == "CFF Container" && numOfLanes != 1))
                                            {
                                                if (shapeText == "Pool / Lane")
                                                {
                                                    if (numOfLanes == 1)
                                                    {
                                                        sElementStereotype = "BPMN2.0::Pool";
                                                        sElementType = "Pool";
                                                    }
                                                }
                                                // The BPMN2.0:: prefix is stripped from stored
                                                // stereotypes, so BPMN2.0::Pool is kept as Pool.
                                                // Change Property starts out equal to that stripped
                                                // stereotype.
                                                ShapesList.Add(new VisioShape { ShapeText = shape.Text, ShapeDefaultElementtype = sElementType, ShapeDefaultStereotype = sElementStereotype.Replace("BPMN2.0::", string.Empty), Name = shape.Name, Shape = shape, ShapeOriginalName = shapeText, PageName = page.Name });

                                                var _dr = UniqueProperties.NewRow();
                                                _dr[OriginalShapeName] = shapeText;
                                                _dr[ShapeName] = shape.Name;
                                                _dr[ShapeText] = shape.Text;
                                                _dr[ObjectType] = sElementType;
                                                _dr[Stereotype] = sElementStereotype.Replace("BPMN2.0::", string.Empty);
                                                _dr[ChangeProperty] = sElementStereotype.Replace("BPMN2.0::", string.Empty);
                                                _dr[PageName] = page.Name;
                                                UniqueProperties.Rows.Add(_dr);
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
                    // columnList holds the distinct page names of kept shapes, so a page with no
                    // kept shape is not offered in the page picker.
                    columnList = UniqueProperties.AsEnumerable().Select(row => row.Field<string>(PageName)).Distinct().ToList();
                    // The document and Visio are closed here on success and the application field is
                    // released and cleared, but the document field and the temporary folder are kept.
                    // Only the failure path calls ReleaseCOM.
                    Doc.Close();
                    MVisioApp.Quit();
                    EAVI.ReleaseObject(MVisioApp);
                    MVisioApp = null;
                    return defaultPropertiesGridView;
                }
                catch (Exception ex)
                {
                    // On failure the full cleanup runs, which also removes the session folder and
                    // clears the session ID.
                    ReleaseCOM();
                    ErrorLogs.LogException(ex);
                    return defaultPropertiesGridView;
                }
            }
        }
        /// <summary>
        /// Walks a group's sub-shapes depth first. At each level, the loop stops at the first
        /// direct sub-shape that GetVisioShapeType names: that shape's mapping goes into the ref
        /// outputs and its text into elementName. sMasterName is written at each step, so when no
        /// sub-shape at any depth is typed it ends empty, which the loader reads as not found.
        /// </summary>
        public void getSheetShape(Visio.Shape shape,string m_VisioTemplate, ref string sMasterName, ref string elementName, ref string elementType, ref string elementStreotype)
        {
            try
            {
                foreach (Visio.Shape subShape in shape.Shapes)
                {
                    sMasterName = GetVisioShapeType(subShape);
                    if (string.IsNullOrEmpty(sMasterName))
                    {
                        getSheetShape(subShape, m_VisioTemplate, ref sMasterName, ref elementName, ref elementType, ref elementStreotype);
                    }
                    else
                    {
                        GetVisioTypeSimilarEaPropMAp(subShape, m_VisioTemplate, ref elementType, ref elementStreotype, sMasterName);
                        elementName = subShape.Text;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Filled by ToLoadValuesIndefaultPropertiesGridView and read by both Populate methods,
        /// which number its entries in list order.
        /// </summary>
        public List<string> columnList = new List<string>();
        /// <summary>
        /// Page names written, comma-joined, into the Diagrams value of the saved profile.
        /// </summary>
        public List<string> selectedItems = new List<string>();
        //Populates the diagram multi-selector from the loaded page names.
        public void PopulateCheckBoxList(System.Windows.Forms.ComboBox MultiSelectCombo, ref ObservableCollection<Node> _nodeList)
        {
            // Appends one node per page name to the given list, numbered from 0 in columnList
            // order. SetupMultiSelectComboBox then puts the All node, numbered -1, in front.
            int index = 0;
            foreach (var columnName in columnList)
            {
                _nodeList.Add(new Node(columnName, index));
                index++;
            }
            SetupMultiSelectComboBox(MultiSelectCombo, _nodeList);
        }
        //Sets up the ComboBox as a multi-select Visio diagram selector with an "All" item
        public void SetupMultiSelectComboBox(System.Windows.Forms.ComboBox comboBox, ObservableCollection<Node> _nodeList)
        {
            // All is inserted only when it is absent, at position 0. The check handler relies on
            // this, because it treats checklist index 0 as All.
            if (!_nodeList.Any(n => n.Title == "All"))
            {
                _nodeList.Insert(0, new Node("All", -1));
            }

            // DropDownList style with owner drawing and a one-pixel drop-down height keeps the
            // native list out of use. The selection summary is drawn in its place, and choices are
            // made in the separate checklist form.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            comboBox.DropDownHeight = 1;

            comboBox.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                // Only the closed edit area (index -1) gets the summary text; list items are left
                // blank, because the native list is not used.
                if (e.Index >= 0) return;
                string display = GetSelectedItemsText(_nodeList);
                using (var brush = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(display, e.Font, brush, e.Bounds);
                }
                e.DrawFocusRectangle();
            };

            var checkedListBox = new System.Windows.Forms.CheckedListBox
            {
                CheckOnClick = true,
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                Width = comboBox.Width
            };

            foreach (var node in _nodeList)
            {
                checkedListBox.Items.Add(node.Title, node.IsSelected);
            }

            int itemHeight = checkedListBox.ItemHeight;
            // At most eight rows are shown. With 12 pages plus All and a 15-pixel item height, the
            // list is 8 × 15 + 2 = 122 pixels high.
            int totalItems = Math.Min(checkedListBox.Items.Count, 8);
            checkedListBox.Height = itemHeight * totalItems + 2;

             // The checklist sits in a borderless, topmost form stored in the static field. This
             // method creates the form but does not show it.
             dropdownFormGlobal = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                TopMost = true,
                Size = new Size(checkedListBox.Width, checkedListBox.Height),
                Controls = { checkedListBox }
            };

            // Set while the handler changes checks itself, so the ItemCheck events raised by those
            // changes are ignored.
            bool isInternalUpdate = false;

            checkedListBox.ItemCheck += (s, e) =>
            {
                if (isInternalUpdate) return;

                // ItemCheck fires before the item's state changes, so the work is deferred by a
                // one-shot 10 ms timer. By the time it runs, GetItemChecked and CheckedItems
                // reflect the new state.
                var timer = new Timer { Interval = 10 };
                timer.Tick += (sender, args) =>
                {
                    timer.Stop();
                    timer.Dispose();

                    isInternalUpdate = true;

                    // Checking or clearing All sets every page item to match. Changing a page item
                    // clears All when any page is unchecked and sets it when all pages are
                    // checked. For example, with three pages all checked, unchecking one also
                    // unchecks All.
                    if (e.Index == 0)
                    {
                        bool allChecked = e.NewValue == CheckState.Checked;
                        for (int i = 1; i < checkedListBox.Items.Count; i++)
                        {
                            checkedListBox.SetItemChecked(i, allChecked);
                        }
                    }
                    else
                    {
                        bool allChecked = true;
                        for (int i = 1; i < checkedListBox.Items.Count; i++)
                        {
                            if (!checkedListBox.GetItemChecked(i))
                            {
                                allChecked = false;
                                break;
                            }
                        }

                        if (checkedListBox.GetItemChecked(0) && !allChecked)
                        {
                            checkedListBox.SetItemChecked(0, false);
                        }
                        else if (!checkedListBox.GetItemChecked(0) && allChecked)
                        {
                            checkedListBox.SetItemChecked(0, true);
                        }
                    }

                    isInternalUpdate = false;

                    // Nodes are synced by title, so IsSelected mirrors the checklist only while
                    // titles are unique.
                    foreach (var node in _nodeList)
                    {
                        node.IsSelected = checkedListBox.CheckedItems.Contains(node.Title);
                    }

                    UpdateComboBoxText(comboBox, _nodeList);
                };
                timer.Start();
            };
        }
        /// <summary>
        /// Sets the text and forces a repaint, because the owner-drawn edit area shows
        /// GetSelectedItemsText rather than the Text property.
        /// </summary>
        private void UpdateComboBoxText(System.Windows.Forms.ComboBox comboBox, ObservableCollection<Node> _nodeList)
        {
            comboBox.Text = GetSelectedItemsText(_nodeList);
            comboBox.Invalidate();
        }
        //Get the text in multi selector items, including ALL scenario
        private string GetSelectedItemsText(ObservableCollection<Node> nodeList)
        {
            // A selected All wins over individual picks. Otherwise the selected titles are joined,
            // so Page-1 and Page-3 show as Page-1, Page-3, and an empty selection shows the Select
            // options... prompt.
            var all = nodeList.FirstOrDefault(n => n.Title == "All");
            if (all?.IsSelected == true) return "All";
            var selected = nodeList
                .Where(n => n.IsSelected && n.Title != "All")
                .Select(n => n.Title)
                .ToList();

            return selected.Count == 0 ? "Select options..." : string.Join(", ", selected);
        }
        //Fills the node list from the page names and shows them in the TextBox
        public void PopulateCheckBoxListView(System.Windows.Forms.TextBox textBox, ref ObservableCollection<Node> _nodeList)
        {
            // Numbers the nodes the same way as PopulateCheckBoxList but adds no All node. The
            // TextBox shows each node's ToString joined by a comma and a space, including nodes
            // that were already in the list.
            int index = 0;
            foreach (var columnName in columnList)
            {
                _nodeList.Add(new Node(columnName, index));
                index++;
            }
            textBox.Text = string.Join(", ", _nodeList.Select(node => node.ToString()));
        }

    }
}
